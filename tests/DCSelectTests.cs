using System;
using System.Linq;
using System.Windows.Forms;
using GPOJack.DIALOGS;
using Xunit;

namespace GPOJack.TESTS
{
	public class DCSelectTests : IDisposable
	{
		private readonly ADSDCSelect _form = new ADSDCSelect("example.test");

		public DCSelectTests()
		{
			this._form.Show();
		}

		public void Dispose()
		{
			this._form.Dispose();
		}

		private void Choose(string option)
		{
			Dialogs.Find<RadioButton>(this._form, option).PerformClick();
		}

		private void Press(string button)
		{
			Dialogs.Find<Button>(this._form, button).PerformClick();
		}

		[Fact]
		public void PdcOptionGivesPdc()
		{
			Assert.Equal(new[] { "dc1.example.test" }, this._form.DCNames);

			this.Choose("RbEntireDomain");
			this.Choose("RbPDC");
			Assert.Equal(new[] { "dc1.example.test" }, this._form.DCNames);
		}

		[Fact]
		public void AdSiteOptionGivesServersOfComputerSite()
		{
			this.Choose("RbADSite");
			Assert.Equal(new[] { "dc3.example.test" }, this._form.DCNames);
		}

		[Fact]
		public void EntireDomainOptionGivesAllDCs()
		{
			this.Choose("RbEntireDomain");
			Assert.Equal(new[] { "dc1.example.test", "dc2.example.test", "dc3.example.test" }, this._form.DCNames);
		}

		[Fact]
		public void CertainDCsOptionGivesCheckedOnesOnOk()
		{
			var list = Dialogs.Find<CheckedListBox>(this._form, "LbDCs");
			Assert.False(list.Enabled);

			this.Choose("RbCertainDCs");
			Assert.True(list.Enabled);
			Assert.Equal(new object[] { "dc1.example.test", "dc2.example.test", "dc3.example.test" }, list.Items.Cast<object>());

			list.SetItemChecked(1, true);
			list.SetItemChecked(2, true);
			this.Press("BtnOK");

			Assert.Equal(new[] { "dc2.example.test", "dc3.example.test" }, this._form.DCNames);
			Assert.False(this._form.IsCancelled);
			Assert.True(this._form.IsDisposed);
		}

		[Fact]
		public void CertainDCsWithNoneCheckedShowsMessageAndStaysOpen()
		{
			Form message = null;
			Dialogs.WhenOpened(this._form, dialog =>
			{
				message = dialog;
				dialog.Close();
			});

			this.Choose("RbCertainDCs");
			this.Press("BtnOK");

			Assert.NotNull(message);
			Assert.Equal(new[] { "dc1.example.test" }, this._form.DCNames);
			Assert.True(this._form.Visible);
		}

		[Fact]
		public void CancelSetsIsCancelledAndCloses()
		{
			this.Press("BtnCancel");

			Assert.True(this._form.IsCancelled);
			Assert.True(this._form.IsDisposed);
		}
	}
}
