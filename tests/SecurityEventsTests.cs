using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GPOJack.CLASSES;
using GPOJack.DIALOGS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GPOJack.TESTS
{
	public class SecurityEventsTests : IDisposable
	{
		private readonly PolicyEvent[] _events =
		{
			new PolicyEvent { TimeCreated = new DateTime(2026, 12, 1, 9, 0, 0), DomainController = "dc1.example.test", User = @"EXAMPLE\alice", EventId = 5136, Action = "Modified", Object = "Default Domain Policy" },
			new PolicyEvent { TimeCreated = new DateTime(2026, 12, 2, 9, 0, 0), DomainController = "dc2.example.test", User = @"EXAMPLE\bob", EventId = 4624, Action = "Logon", Object = null },
			new PolicyEvent { TimeCreated = new DateTime(2026, 12, 3, 9, 0, 0), DomainController = "dc3.example.test", User = @"EXAMPLE\carol", EventId = 4663, Action = "Accessed", Object = "SYSVOL" }
		};

		private readonly ADSSecurityEvents _form;
		private readonly DataGridView _grid;

		public SecurityEventsTests()
		{
			this._form = new ADSSecurityEvents(this._events);
			this._form.Show();
			this._grid = Dialogs.Find<DataGridView>(this._form, "DgvEvents");
		}

		public void Dispose()
		{
			this._form.Dispose();
		}

		private static string Line(PolicyEvent e)
		{
			return e.TimeCreated + "\t" + e.DomainController + "\t" + e.User + "\t" + e.EventId + "\t" + e.Action + "\t" + e.Object;
		}

		private void Click(string menuItem)
		{
			this._grid.ContextMenuStrip.Items[menuItem].PerformClick();
		}

		private void Select(params int[] rows)
		{
			this._grid.ClearSelection();

			foreach (int row in rows)
			{
				this._grid.Rows[row].Selected = true;
			}
		}

		private int[] EventIds()
		{
			return this._grid.Rows.Cast<DataGridViewRow>().Select(row => (int)row.Cells[3].Value).ToArray();
		}

		[Fact]
		public void GridShowsEventsAndSortsByColumn()
		{
			Assert.Equal(new[] { "TimeCreated", "DomainController", "User", "EventId", "Action", "Object" }, this._grid.Columns.Cast<DataGridViewColumn>().Select(column => column.DataPropertyName));
			Assert.Equal(new[] { 5136, 4624, 4663 }, this.EventIds());

			this._grid.Sort(this._grid.Columns[3], ListSortDirection.Ascending);
			Assert.Equal(new[] { 4624, 4663, 5136 }, this.EventIds());

			this._grid.Sort(this._grid.Columns[3], ListSortDirection.Descending);
			Assert.Equal(new[] { 5136, 4663, 4624 }, this.EventIds());
		}

		[Fact]
		public void CopyPutsSelectedOrAllRowsOnClipboard()
		{
			this.Select(0, 2);
			this.Click("copySelectedEventsToolStripMenuItem");
			Assert.Equal(new[] { Line(this._events[0]), Line(this._events[2]) }.OrderBy(line => line), Clipboard.GetText().TrimEnd('\n').Split('\n').OrderBy(line => line));

			string all = string.Concat(this._events.Select(e => Line(e) + "\n"));
			this.Click("copyAllEventsToolStripMenuItem");
			Assert.Equal(all, Clipboard.GetText());

			this.Select();
			this.Click("copySelectedEventsToolStripMenuItem");
			Assert.Equal(all, Clipboard.GetText());
		}

		[Fact]
		public void SaveWritesOneLinePerRow()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			Dialogs.WhenOpened(this._form, dialog =>
			{
				dialog.Controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				dialog.Controls.OfType<Button>().First(button => button.Text == "Save").PerformClick();
			});

			this.Click("saveEventlistToTextfileToolStripMenuItem");

			Assert.Equal(this._events.Select(Line), File.ReadAllLines(path));
			File.Delete(path);
		}

		[Fact]
		public void AskEventidNetOpensOneUrlPerSelectedRow()
		{
			// Mono opens a URL by running it as a path below the working directory: recorders
			// placed there tell which URLs were opened.
			string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string opened = Path.Combine(directory, "opened");
			string previous = Environment.CurrentDirectory;

			foreach (int eventId in new[] { 4624, 4663 })
			{
				string recorder = Path.Combine(directory, "http:", "eventid.net", "display.asp?eventid=" + eventId + "&source=");
				Directory.CreateDirectory(Path.GetDirectoryName(recorder));
				File.WriteAllText(recorder, "#!/bin/sh\necho " + eventId + " >> \"" + opened + "\"\n");
				Process.Start("chmod", "+x \"" + recorder + "\"").WaitForExit();
			}

			this.Select(1, 2);
			Environment.CurrentDirectory = directory;
			this.Click("askEventidnetToolStripMenuItem");
			Environment.CurrentDirectory = previous;

			for (int i = 0; i < 50 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 2); i++)
			{
				System.Threading.Thread.Sleep(100);
			}

			Assert.Equal(new[] { "4624", "4663" }, File.ReadAllLines(opened).OrderBy(line => line));
			Directory.Delete(directory, true);
		}
	}
}
