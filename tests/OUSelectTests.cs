using System;
using System.Linq;
using System.Windows.Forms;
using GPOJack.DIALOGS;
using Xunit;

namespace GPOJack.TESTS
{
	public class OUSelectTests : IDisposable
	{
		private readonly ADSOUSelect _form = new ADSOUSelect("example.test");
		private readonly TreeView _tree;

		public OUSelectTests()
		{
			this._form.Show();
			this._tree = Dialogs.Find<TreeView>(this._form, "TvADDS");
		}

		public void Dispose()
		{
			this._form.Dispose();
		}

		private TreeNode Select(TreeNodeCollection nodes, string key)
		{
			this._tree.SelectedNode = nodes[key];

			return this._tree.SelectedNode;
		}

		private static string[] Keys(TreeNode node)
		{
			return node.Nodes.Cast<TreeNode>().Select(child => child.Name + " " + child.Text).ToArray();
		}

		[Fact]
		public void TreeStartsAtDomainAndSelectionLoadsChildOUs()
		{
			TreeNode root = this._tree.Nodes.Cast<TreeNode>().Single();
			Assert.Equal("example.test", root.Text);
			Assert.Equal("LDAP://DC=example,DC=test", root.Name);

			this._tree.SelectedNode = root;
			Assert.Equal(new[] { "LDAP://OU=Sales,DC=example,DC=test Sales", "LDAP://OU=Staff,DC=example,DC=test Staff" }, Keys(root));
			Assert.True(root.IsExpanded);
			Assert.Empty(root.Nodes[0].Nodes);

			TreeNode sales = this.Select(root.Nodes, "LDAP://OU=Sales,DC=example,DC=test");
			Assert.Equal(new[] { "LDAP://OU=Europe,OU=Sales,DC=example,DC=test Europe", "LDAP://OU=America,OU=Sales,DC=example,DC=test America" }, Keys(sales));
			Assert.True(sales.IsExpanded);
		}

		[Fact]
		public void OkGivesSelectedNodePath()
		{
			this._tree.SelectedNode = this._tree.Nodes[0];
			this.Select(this._tree.Nodes[0].Nodes, "LDAP://OU=Staff,DC=example,DC=test");
			Dialogs.Find<Button>(this._form, "BtnOK").PerformClick();

			Assert.Equal("LDAP://OU=Staff,DC=example,DC=test", this._form.SOM);
		}

		[Fact]
		public void CancelGivesNull()
		{
			this._tree.SelectedNode = this._tree.Nodes[0];
			Dialogs.Find<Button>(this._form, "BtnCancel").PerformClick();

			Assert.Null(this._form.SOM);
			Assert.True(this._form.IsDisposed);
		}
	}
}
