// Stand-in for Active Directory: the System.DirectoryServices.ActiveDirectory members that the
// dialogs call, answered from the domain's LDIF file (LdifDirectory). Sites are "site" entries,
// domain controllers are "server" entries below their site, and the domain entry's fSMORoleOwner
// names the PDC's entry. Subnet entries name the site of their addresses in siteObject.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Attributes = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

namespace System.DirectoryServices.ActiveDirectory
{
	public enum DirectoryContextType
	{
		Domain
	}

	public class DirectoryContext
	{
		public DirectoryContext(DirectoryContextType contextType, string name)
		{
			this.Name = name;
		}

		public string Name { get; }
	}

	public class Domain
	{
		private readonly string _name;

		private Domain(string name)
		{
			this._name = name;
		}

		public static Domain GetDomain(DirectoryContext context)
		{
			return new Domain(context.Name);
		}

		public DomainController PdcRoleOwner => new DomainController(LdifDirectory.Entry(this.GetDirectoryEntry().Properties["fSMORoleOwner"][0]));

		public ReadOnlyCollection<DomainController> DomainControllers => LdifDirectory.OfClass(this._name, "server").Select(entry => new DomainController(entry)).ToList().AsReadOnly();

		public Forest Forest => new Forest(this._name);

		public DirectoryEntry GetDirectoryEntry()
		{
			return new DirectoryEntry("LDAP://" + LdifDirectory.DomainDn(this._name));
		}
	}

	public class Forest
	{
		internal Forest(string name)
		{
			this.Sites = new ReadOnlySiteCollection(LdifDirectory.OfClass(name, "site").Select(entry => new ActiveDirectorySite(name, entry)).ToList());
		}

		public ReadOnlySiteCollection Sites { get; }
	}

	public class ReadOnlySiteCollection : ReadOnlyCollection<ActiveDirectorySite>
	{
		internal ReadOnlySiteCollection(IList<ActiveDirectorySite> sites) : base(sites)
		{
		}
	}

	public class ActiveDirectorySite
	{
		internal ActiveDirectorySite(string domainName, Attributes entry)
		{
			this.Name = LdifDirectory.RdnValue(LdifDirectory.Dn(entry));
			this.Servers = LdifDirectory.OfClass(domainName, "server").Select(server => new DomainController(server)).Where(server => server.SiteName == this.Name).ToList<DirectoryServer>().AsReadOnly();
		}

		public string Name { get; }

		public ReadOnlyCollection<DirectoryServer> Servers { get; }

		// This computer's site is the site of the subnet entry that holds the address it calls its
		// domain controllers from. The stand-in's directory is on this computer, so that address is
		// 127.0.0.1, looked up in the domains read so far.
		public static ActiveDirectorySite GetComputerSite()
		{
			return LdifDirectory.DomainNames.SelectMany(domainName => LdifDirectory.OfClass(domainName, "subnet").Where(subnet => Holds(LdifDirectory.RdnValue(LdifDirectory.Dn(subnet)), IPAddress.Loopback)).Select(subnet => new ActiveDirectorySite(domainName, LdifDirectory.Entry(subnet["siteObject"][0])))).First();
		}

		// "127.0.0.0/8" holds 127.0.0.1: the first 8 bits are the same.
		private static bool Holds(string subnet, IPAddress address)
		{
			string[] parts = subnet.Split('/');
			byte[] network = IPAddress.Parse(parts[0]).GetAddressBytes();
			byte[] bytes = address.GetAddressBytes();

			return Enumerable.Range(0, int.Parse(parts[1])).All(bit => (network[bit / 8] >> (7 - bit % 8) & 1) == (bytes[bit / 8] >> (7 - bit % 8) & 1));
		}
	}

	public class DirectoryServer
	{
		// entry is a server entry: CN=<server>,CN=Servers,CN=<site>,CN=Sites,CN=Configuration,<domain>.
		internal DirectoryServer(Attributes entry)
		{
			this.Name = entry["dNSHostName"][0];
		}

		public string Name { get; }
	}

	public class DomainController : DirectoryServer
	{
		internal DomainController(Attributes entry) : base(entry)
		{
			this.SiteName = LdifDirectory.RdnValue(LdifDirectory.Parent(LdifDirectory.Parent(LdifDirectory.Dn(entry))));
		}

		public string SiteName { get; }
	}
}
