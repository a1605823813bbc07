using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Windows.Forms;

namespace GPOJack.DIALOGS
{
	public class ADSOUSelect : Form
	{
		private IContainer components;
		private TreeView TvADDS;
		private ImageList imageList1;
		private Button BtnOK;
		private Button BtnCancel;

		internal string SOM { get; private set; }

		internal ADSOUSelect(string domainName)
		{
			this.InitializeComponent();

			var context = new DirectoryContext(DirectoryContextType.Domain, domainName);
			var domain = Domain.GetDomain(context);

			string defaultAdDomain = domain.GetDirectoryEntry().Properties["DistinguishedName"][0].ToString();
			
			// The node key holds the LDAP path that SearchOneLevel and SOM read. The node text
			// only shows the domain name.
			this.TvADDS.Nodes.Add("LDAP://" + defaultAdDomain, domainName, 0, 1);
		}

		private void TvAdds_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Children load on first selection. A node without child OUs is searched again on
			// every selection, because its count stays zero.
			if (this.TvADDS.SelectedNode.Nodes.Count == 0)
			{
				foreach (AdObject adObject in this.SearchOneLevel(this.TvADDS.SelectedNode.Name))
				{
					this.TvADDS.SelectedNode.Nodes.Add(adObject.Path, adObject.Name, 0, 1);
				}
			}

			this.TvADDS.SelectedNode.Expand();
		}

		private IEnumerable<AdObject> SearchOneLevel(string path)
		{
			using (var entry = new DirectoryEntry(path))
			// OneLevel returns only direct child OUs, so the tree grows one level per selection.
			using (var search = new DirectorySearcher(entry) {Filter = "(objectClass=organizationalUnit)", SearchScope = SearchScope.OneLevel})
			using (SearchResultCollection results = search.FindAll())
			{
				return results.Cast<SearchResult>().Select(result => new AdObject { Name = result.Properties["Name"][0].ToString(), Path = result.Path }).ToList();
			}
		}

		private void BtnOk_Click(object sender, EventArgs e)
		{
			this.SOM = this.TvADDS.SelectedNode.Name;

			this.Close();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			// A null SOM tells the caller the dialog was cancelled.
			this.SOM = null;

			this.Close();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ADSOUSelect));
			this.TvADDS = new TreeView();
			this.imageList1 = new ImageList(this.components);
			this.BtnOK = new Button();
			this.BtnCancel = new Button();
			base.SuspendLayout();
			this.TvADDS.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.TvADDS.ImageIndex = 0;
			this.TvADDS.ImageList = this.imageList1;
			this.TvADDS.Location = new Point(-2, 0);
			this.TvADDS.Name = "TvADDS";
			this.TvADDS.SelectedImageIndex = 0;
			this.TvADDS.Size = new Size(261, 275);
			this.TvADDS.TabIndex = 7;
			this.TvADDS.AfterSelect += new TreeViewEventHandler(this.TvAdds_AfterSelect); 
			this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "bookmark-new-list.png");
			this.imageList1.Images.SetKeyName(1, "document-open.png");
			this.BtnOK.Location = new Point(265, 47);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new Size(67, 26);
			this.BtnOK.TabIndex = 9;
			this.BtnOK.Text = @"OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new System.EventHandler(this.BtnOk_Click);
			this.BtnCancel.DialogResult = DialogResult.Cancel;
			this.BtnCancel.Location = new Point(265, 12);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new Size(67, 29);
			this.BtnCancel.TabIndex = 8;
			this.BtnCancel.Text = @"Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(336, 274);
			base.Controls.Add(this.TvADDS);
			base.Controls.Add(this.BtnOK);
			base.Controls.Add(this.BtnCancel);
			base.DoubleBuffered = true;
			base.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.Fixed3D;
			base.Margin = new Padding(3, 4, 3, 4);
			base.Name = "ADSOUSelect";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = @"Select Organizational Unit";
			base.ResumeLayout(false);
		}

		private class AdObject
		{
			internal string Name;

			internal string Path;
		}
	}
}
