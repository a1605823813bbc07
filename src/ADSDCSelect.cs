using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Windows.Forms;

namespace GPOJack.DIALOGS
{
	public class ADSDCSelect : Form
	{
		private readonly Domain _domain;
		private IContainer components;
		private CheckedListBox LbDCs;
		private GroupBox groupBox1;
		private RadioButton RbEntireDomain;
		private RadioButton RbCertainDCs;
		private RadioButton RbADSite;
		private RadioButton RbPDC;
		private Button BtnOK;
		private Button BtnCancel;

		internal List<string> DCNames { get; private set; }

		internal bool IsCancelled{ get; private set; }

		public ADSDCSelect(string domain)
		{
			InitializeComponent();

			var context = new DirectoryContext(DirectoryContextType.Domain, domain);

			_domain = Domain.GetDomain(context);

			// Seeds the list for the PDC option. The designer checks that option before attaching
			// its handler, so the handler never fills this at startup.
			DCNames = new List<string> { _domain.PdcRoleOwner.Name };

			// Every domain controller is listed for manual picking. Only the checked ones replace
			// DCNames, and only when OK is pressed.
			foreach (DomainController dc in _domain.DomainControllers)
			{
				this.LbDCs.Items.Add(dc.Name);
			}
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			IsCancelled = true;

			this.Close();
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			// The other options fill DCNames as soon as their button is checked. This option fills
			// it only on OK.
			if (RbCertainDCs.Checked)
			{
				CheckedListBox.CheckedItemCollection checkedItems = this.LbDCs.CheckedItems;

				if (checkedItems.Count == 0)
				{
					// Returning here leaves the dialog open and DCNames unchanged.
					MessageBox.Show(@"Please at least check one Domain Controller or use another option!");
				
					return;
				}

				DCNames.Clear();

				foreach (object item in checkedItems)
				{
					DCNames.Add(item.ToString());
				}
			}

			this.IsCancelled = false;

			this.Close();
		}

		private void RbPDC_CheckedChanged(object sender, EventArgs e)
		{
			DCNames.Clear();

			DCNames.Add(_domain.PdcRoleOwner.Name);
		}

		private void RbADSite_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.RbADSite.Checked)
				return;

			ReadOnlySiteCollection sites = _domain.Forest.Sites;
			string computerSite = ActiveDirectorySite.GetComputerSite().Name;

			// Takes the first site whose name matches this computer's site. With no match, DCNames
			// keeps its previous contents.
			foreach (ActiveDirectorySite site in sites.Cast<ActiveDirectorySite>().Where(site => site.Name == computerSite))
			{
				this.DCNames.Clear();

				foreach (DirectoryServer server in site.Servers)
				{
					this.DCNames.Add(server.Name);
				}

				break;
			}
		}

		private void RbCertainDCs_CheckedChanged(object sender, EventArgs e)
		{
			this.LbDCs.Enabled = RbCertainDCs.Checked;
		}

		private void RbEntireDomain_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.RbEntireDomain.Checked)
				return;

			this.DCNames.Clear();

			foreach (DomainController dc in this._domain.DomainControllers)
			{
				this.DCNames.Add(dc.Name);
			}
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
			this.LbDCs = new CheckedListBox();
			this.groupBox1 = new GroupBox();
			this.RbEntireDomain = new RadioButton();
			this.RbCertainDCs = new RadioButton();
			this.RbADSite = new RadioButton();
			this.RbPDC = new RadioButton();
			this.BtnOK = new Button();
			this.BtnCancel = new Button();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.LbDCs.Enabled = false;
			this.LbDCs.FormattingEnabled = true;
			this.LbDCs.Location = new System.Drawing.Point(25, 127);
			this.LbDCs.Name = "LbDCs";
			this.LbDCs.Size = new Size(217, 84);
			this.LbDCs.TabIndex = 3;
			this.groupBox1.BackColor = SystemColors.Control;
			this.groupBox1.Controls.Add(this.RbEntireDomain);
			this.groupBox1.Controls.Add(this.LbDCs);
			this.groupBox1.Controls.Add(this.RbCertainDCs);
			this.groupBox1.Controls.Add(this.RbADSite);
			this.groupBox1.Controls.Add(this.RbPDC);
			this.groupBox1.Location = new System.Drawing.Point(13, 11);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(297, 260);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = @"Domain Controller";
			this.RbEntireDomain.AutoSize = true;
			this.RbEntireDomain.Location = new System.Drawing.Point(6, 227);
			this.RbEntireDomain.Name = "RbEntireDomain";
			this.RbEntireDomain.Size = new Size(169, 21);
			this.RbEntireDomain.TabIndex = 5;
			this.RbEntireDomain.TabStop = true;
			this.RbEntireDomain.Text = @"Query the entire Domain";
			this.RbEntireDomain.UseVisualStyleBackColor = true;
			this.RbEntireDomain.CheckedChanged += new EventHandler(this.RbEntireDomain_CheckedChanged);
			this.RbCertainDCs.AutoSize = true;
			this.RbCertainDCs.Location = new System.Drawing.Point(6, 102);
			this.RbCertainDCs.Name = "RbCertainDCs";
			this.RbCertainDCs.Size = new Size(257, 21);
			this.RbCertainDCs.TabIndex = 2;
			this.RbCertainDCs.TabStop = true;
			this.RbCertainDCs.Text = @"Query the following Domain Controllers";
			this.RbCertainDCs.UseVisualStyleBackColor = true;
			this.RbCertainDCs.CheckedChanged += new EventHandler(this.RbCertainDCs_CheckedChanged);
			this.RbADSite.Location = new System.Drawing.Point(6, 47);
			this.RbADSite.Name = "RbADSite";
			this.RbADSite.Size = new Size(287, 49);
			this.RbADSite.TabIndex = 1;
			this.RbADSite.TabStop = true;
			this.RbADSite.Text = @"Query Domain Controllers within the current Active Directory  Site";
			this.RbADSite.UseVisualStyleBackColor = true;
			this.RbADSite.CheckedChanged += new EventHandler(this.RbADSite_CheckedChanged);
			this.RbPDC.AutoSize = true;
			this.RbPDC.Checked = true;
			this.RbPDC.Location = new System.Drawing.Point(6, 22);
			this.RbPDC.Name = "RbPDC";
			this.RbPDC.Size = new Size(202, 21);
			this.RbPDC.TabIndex = 0;
			this.RbPDC.TabStop = true;
			this.RbPDC.Text = @"Query PDC FSMO Role Holder";
			this.RbPDC.UseVisualStyleBackColor = true;
			this.RbPDC.CheckedChanged += new EventHandler(this.RbPDC_CheckedChanged);
			this.BtnOK.Location = new System.Drawing.Point(316, 40);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new Size(75, 23);
			this.BtnOK.TabIndex = 6;
			this.BtnOK.Text = @"OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new EventHandler(this.BtnOK_Click);
			this.BtnCancel.DialogResult = DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(316, 11);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new Size(75, 23);
			this.BtnCancel.TabIndex = 5;
			this.BtnCancel.Text = @"Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new EventHandler(this.BtnCancel_Click);
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(401, 285);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.BtnOK);
			base.Controls.Add(this.BtnCancel);
			base.DoubleBuffered = true;
			base.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.Margin = new Padding(3, 4, 3, 4);
			base.Name = "ADSDCSelect";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = @"Select Domain Controller to query ...";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
