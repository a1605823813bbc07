using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GPOJack.CLASSES;
using GPOJack.HELPERS;

namespace GPOJack.DIALOGS
{
	public class ADSSecurityEvents : Form
	{
		private readonly SortableBindingList<PolicyEvent> _eventCollection;
		private IContainer components;
		private DataGridView DgvEvents;
		private ContextMenuStrip CtxEventProperties;
		private ToolStripMenuItem askGooglecomToolStripMenuItem;
		private ToolStripMenuItem askBingcomToolStripMenuItem;
		private ToolStripMenuItem askEventidnetToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem copySelectedEventsToolStripMenuItem;
		private ToolStripMenuItem copyAllEventsToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem saveEventlistToTextfileToolStripMenuItem;

		public ADSSecurityEvents(IEnumerable<PolicyEvent> eventCollection)
		{
			InitializeComponent();

			this._eventCollection = new SortableBindingList<PolicyEvent>();

			foreach (PolicyEvent polEvent in eventCollection)
			{
				_eventCollection.Add(polEvent);
			}

			// Columns are generated from PolicyEvent's properties. The handlers below read six
			// columns by position and use index 3 as the event ID.
			this.DgvEvents.DataSource = _eventCollection;
		}

		private void askGooglecomToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Cells are indexed by position in the column collection, not display order, so
			// dragging columns around leaves Cells[3] pointing at the same column. Each selected
			// row opens its own URL.
			IEnumerable<string> links = from DataGridViewRow row in DgvEvents.SelectedRows
					                        select "http://www.google.com/search?aq=1&oq=eventid+&sugexp=chrome,mod=4&sourceid=chrome&ie=UTF-8&q=eventid+" + row.Cells[3].Value;

			foreach (string url in links)
			{
				// A URL passed here opens through the shell in the default browser.
				Process.Start(url);
			}
		}

		private void askBingcomToolStripMenuItem_Click(object sender, EventArgs e)
		{
			IEnumerable<string> links = from DataGridViewRow row in DgvEvents.SelectedRows
					                        select "http://www.bing.com/search?q=eventid+" + row.Cells[3].Value + "&go=&qs=n&form=QBRE&filt=all&pq=eventid+" + row.Cells[3].Value +
					                               "&sc=1-12&sp=-1&sk=";

			foreach (string url in links)
			{
				Process.Start(url);
			}
		}

		private void askEventidnetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			IEnumerable<string> links = from DataGridViewRow row in DgvEvents.SelectedRows
					                        select "http://eventid.net/display.asp?eventid=" + row.Cells[3].Value + "&source=";

			foreach (string url in links)
			{
				Process.Start(url);
			}
		}

		private void copySelectedEventsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Each row becomes six tab-separated fields ending in a newline. For example, cells 1
			// to 6 give "1\t2\t3\t4\t5\t6\n". Null cells become empty fields; with no row
			// selected nothing is copied.
			string clip = DgvEvents.SelectedRows.Cast<DataGridViewRow>().Aggregate(string.Empty, (current, row) => current + row.Cells[0].Value + "\t" + row.Cells[1].Value +
			                                                                                                                               "\t" + row.Cells[2].Value + "\t" +
			                                                                                                                               row.Cells[3].Value + "\t" + row.Cells[4].Value +
			                                                                                                                               "\t" + row.Cells[5].Value + "\n");

			if (clip.Length > 0)
				Clipboard.SetText(clip);
		}

		private void copyAllEventsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string clip = DgvEvents.Rows.Cast<DataGridViewRow>().Aggregate(string.Empty, (current, row) => current + row.Cells[0].Value + "\t" + row.Cells[1].Value + "\t" +
			                                                                                                                              row.Cells[2].Value + "\t" + row.Cells[3].Value +
			                                                                                                                              "\t" + row.Cells[4].Value + "\t" + row.Cells[5].Value + "\n");

			if (clip.Length > 0)
				Clipboard.SetText(clip);
		}

		private void saveEventlistToTextfileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var theDialog = new SaveFileDialog {Filter = @"Textfile (*.csv)|*.csv", RestoreDirectory = true, Title = @"Save GPO Policy Audit to File"};

			if (theDialog.ShowDialog() != DialogResult.OK)
				return;

			// Passing false overwrites an existing file rather than appending to it.
			var file = new StreamWriter(theDialog.FileName, false);

			foreach (DataGridViewRow row in this.DgvEvents.Rows)
			{
				// Uses the same tab layout as the copy handlers. WriteLine ends each line, and
				// null cells become empty fields through concatenation instead of going through
				// ToString.
				file.WriteLine(row.Cells[0].Value + "\t" + row.Cells[1].Value + "\t" + row.Cells[2].Value + "\t" + row.Cells[3].Value + "\t" + row.Cells[4].Value + "\t" + row.Cells[5].Value);
			}

			file.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.DgvEvents = new DataGridView();
			this.CtxEventProperties = new ContextMenuStrip(this.components);
			this.askGooglecomToolStripMenuItem = new ToolStripMenuItem();
			this.askBingcomToolStripMenuItem = new ToolStripMenuItem();
			this.askEventidnetToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.copySelectedEventsToolStripMenuItem = new ToolStripMenuItem();
			this.copyAllEventsToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.saveEventlistToTextfileToolStripMenuItem = new ToolStripMenuItem();
			((ISupportInitialize)(this.DgvEvents)).BeginInit();
			this.CtxEventProperties.SuspendLayout();
			base.SuspendLayout();
			this.DgvEvents.AllowUserToAddRows = false;
			this.DgvEvents.AllowUserToDeleteRows = false;
			this.DgvEvents.AllowUserToOrderColumns = true;
			this.DgvEvents.AllowUserToResizeRows = false;
			this.DgvEvents.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.DgvEvents.BorderStyle = BorderStyle.Fixed3D;
			this.DgvEvents.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DgvEvents.ContextMenuStrip = this.CtxEventProperties;
			this.DgvEvents.Dock = DockStyle.Fill;
			this.DgvEvents.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.DgvEvents.Location = new Point(0, 0);
			this.DgvEvents.Name = "DgvEvents";
			this.DgvEvents.RowHeadersVisible = false;
			this.DgvEvents.RowTemplate.Height = 24;
			this.DgvEvents.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.DgvEvents.Size = new Size(695, 386);
			this.DgvEvents.TabIndex = 2;
			this.CtxEventProperties.Items.AddRange(new ToolStripItem[] {this.askGooglecomToolStripMenuItem, this.askBingcomToolStripMenuItem, this.askEventidnetToolStripMenuItem, this.toolStripMenuItem1, this.copySelectedEventsToolStripMenuItem, this.copyAllEventsToolStripMenuItem, this.toolStripMenuItem2, this.saveEventlistToTextfileToolStripMenuItem});
			this.CtxEventProperties.Name = "contextMenuStrip1";
			this.CtxEventProperties.ShowImageMargin = false;
			this.CtxEventProperties.Size = new Size(179, 170);
			this.askGooglecomToolStripMenuItem.Name = "askGooglecomToolStripMenuItem";
			this.askGooglecomToolStripMenuItem.Size = new Size(178, 22);
			this.askGooglecomToolStripMenuItem.Text = "Ask Google.com";
			this.askGooglecomToolStripMenuItem.Click += new EventHandler(this.askGooglecomToolStripMenuItem_Click);
			this.askBingcomToolStripMenuItem.Name = "askBingcomToolStripMenuItem";
			this.askBingcomToolStripMenuItem.Size = new Size(178, 22);
			this.askBingcomToolStripMenuItem.Text = "Ask Bing.com";
			this.askBingcomToolStripMenuItem.Click += new EventHandler(this.askBingcomToolStripMenuItem_Click);
			this.askEventidnetToolStripMenuItem.Name = "askEventidnetToolStripMenuItem";
			this.askEventidnetToolStripMenuItem.Size = new Size(178, 22);
			this.askEventidnetToolStripMenuItem.Text = "Ask Eventid.net";
			this.askEventidnetToolStripMenuItem.Click += new EventHandler(this.askEventidnetToolStripMenuItem_Click);
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(175, 6);
			this.copySelectedEventsToolStripMenuItem.Name = "copySelectedEventsToolStripMenuItem";
			this.copySelectedEventsToolStripMenuItem.Size = new Size(178, 22);
			this.copySelectedEventsToolStripMenuItem.Text = "Copy selected Events";
			this.copySelectedEventsToolStripMenuItem.Click += new EventHandler(this.copySelectedEventsToolStripMenuItem_Click);
			this.copyAllEventsToolStripMenuItem.Name = "copyAllEventsToolStripMenuItem";
			this.copyAllEventsToolStripMenuItem.Size = new Size(178, 22);
			this.copyAllEventsToolStripMenuItem.Text = "Copy all Events";
			this.copyAllEventsToolStripMenuItem.Click += new EventHandler(this.copyAllEventsToolStripMenuItem_Click);
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new Size(175, 6);
			this.saveEventlistToTextfileToolStripMenuItem.Name = "saveEventlistToTextfileToolStripMenuItem";
			this.saveEventlistToTextfileToolStripMenuItem.Size = new Size(178, 22);
			this.saveEventlistToTextfileToolStripMenuItem.Text = "Save Eventlist to Textfile ";
			this.saveEventlistToTextfileToolStripMenuItem.Click += new EventHandler(this.saveEventlistToTextfileToolStripMenuItem_Click);
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(695, 386);
			base.Controls.Add(this.DgvEvents);
			base.DoubleBuffered = true;
			base.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.Margin = new Padding(3, 4, 3, 4);
			base.Name = "ADSSecurityEvents";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = @"Group Policy Audit for ";
			((ISupportInitialize)(this.DgvEvents)).EndInit();
			this.CtxEventProperties.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
