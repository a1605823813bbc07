// Stand-in for Active Directory: the System.DirectoryServices members that the dialogs call,
// answered from the domain's LDIF file (LdifDirectory). It holds no handles, so Dispose has nothing
// to release.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Attributes = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

namespace System.DirectoryServices
{
	public class DirectoryEntry : IDisposable
	{
		// path is "LDAP://<dn>".
		public DirectoryEntry(string path)
		{
			this.Path = path;
			this.Properties = LdifDirectory.Entry(path.Substring("LDAP://".Length));
		}

		public string Path { get; }

		public Attributes Properties { get; }

		public void Dispose()
		{
		}
	}

	// Only one-level searches are stood in for.
	public enum SearchScope
	{
		OneLevel = 1
	}

	public class DirectorySearcher : IDisposable
	{
		private readonly DirectoryEntry _searchRoot;

		public DirectorySearcher(DirectoryEntry searchRoot)
		{
			this._searchRoot = searchRoot;
		}

		// "(attribute=value)"
		public string Filter { get; set; }

		public SearchScope SearchScope { get; set; }

		public SearchResultCollection FindAll()
		{
			string[] filter = this.Filter.Trim('(', ')').Split('=');

			return new SearchResultCollection(LdifDirectory.Children(LdifDirectory.Dn(this._searchRoot.Properties), filter[0], filter[1]).Select(entry => new SearchResult("LDAP://" + LdifDirectory.Dn(entry), entry)).ToList());
		}

		public void Dispose()
		{
		}
	}

	public class SearchResultCollection : ReadOnlyCollection<SearchResult>, IDisposable
	{
		internal SearchResultCollection(IList<SearchResult> results) : base(results)
		{
		}

		public void Dispose()
		{
		}
	}

	public class SearchResult
	{
		internal SearchResult(string path, Attributes properties)
		{
			this.Path = path;
			this.Properties = properties;
		}

		public string Path { get; }

		public Attributes Properties { get; }
	}
}
