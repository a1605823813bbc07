// Stand-in for Active Directory: a domain's directory, read from "<domain name>.ldif" in the
// program's folder. Each entry is a "dn:" line and "attribute: value" lines; blank lines split them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Attributes = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

namespace System.DirectoryServices
{
	internal static class LdifDirectory
	{
		private static readonly Dictionary<string, List<Attributes>> Domains = new Dictionary<string, List<Attributes>>(StringComparer.OrdinalIgnoreCase);

		internal static IEnumerable<string> DomainNames => Domains.Keys;

		// The entries of a domain, each holding its dn as "distinguishedName"; names in any case.
		internal static List<Attributes> Entries(string domainName)
		{
			List<Attributes> entries;

			if (Domains.TryGetValue(domainName, out entries))
				return entries;

			entries = new List<Attributes>();
			Attributes entry = null;

			foreach (string line in File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, domainName + ".ldif")).Select(line => line.Trim()))
			{
				if (line.Length == 0)
				{
					entry = null;
					continue;
				}

				if (line.StartsWith("#"))
					continue;

				if (entry == null)
				{
					entry = new Attributes(StringComparer.OrdinalIgnoreCase);
					entries.Add(entry);
				}

				int colon = line.IndexOf(':');
				string name = line.Substring(0, colon).Trim();
				List<string> values;

				if (name.Equals("dn", StringComparison.OrdinalIgnoreCase))
					name = "distinguishedName";

				if (!entry.TryGetValue(name, out values))
					entry[name] = values = new List<string>();

				values.Add(line.Substring(colon + 1).Trim());
			}

			Domains[domainName] = entries;

			return entries;
		}

		internal static Attributes Entry(string dn)
		{
			return Entries(DomainName(dn)).First(entry => SameDn(Dn(entry), dn));
		}

		// The entries directly below dn whose attribute holds value.
		internal static IEnumerable<Attributes> Children(string dn, string attribute, string value)
		{
			return Entries(DomainName(dn)).Where(entry => SameDn(Parent(Dn(entry)), dn) && Holds(entry, attribute, value));
		}

		internal static IEnumerable<Attributes> OfClass(string domainName, string objectClass)
		{
			return Entries(domainName).Where(entry => Holds(entry, "objectClass", objectClass));
		}

		internal static string Dn(Attributes entry)
		{
			return entry["distinguishedName"][0];
		}

		// "CN=a,CN=b,DC=example,DC=test" gives "CN=b,DC=example,DC=test".
		internal static string Parent(string dn)
		{
			return dn.Substring(dn.IndexOf(',') + 1);
		}

		// "CN=a,CN=b,DC=example,DC=test" gives "a".
		internal static string RdnValue(string dn)
		{
			return dn.Split(',')[0].Split('=')[1];
		}

		internal static string DomainDn(string domainName)
		{
			return "DC=" + domainName.Replace(".", ",DC=");
		}

		private static string DomainName(string dn)
		{
			return string.Join(".", dn.Split(',').Select(part => part.Split('=')).Where(part => part[0].Trim().Equals("DC", StringComparison.OrdinalIgnoreCase)).Select(part => part[1].Trim()));
		}

		private static bool Holds(Attributes entry, string attribute, string value)
		{
			return entry.ContainsKey(attribute) && entry[attribute].Contains(value, StringComparer.OrdinalIgnoreCase);
		}

		private static bool SameDn(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
