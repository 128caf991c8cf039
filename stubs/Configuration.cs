// Stand-in for the realm server's client and admin API: the realm's configuration groups
// and its clusters.
using System;
using System.Collections.Generic;
using com.lanritro.nirvana.client;

namespace com.lanritro.nirvana.nAdminAPI
{
	/// <summary>
	/// A configuration group of a realm and its items
	/// </summary>
	public class nConfigGroup
	{
		public String Name;
		public bool readOnly;
		public List<nConfigEntry> items = new List<nConfigEntry>();

		public nConfigGroup(String name, bool readOnly, params String[] namesAndValues)
		{
			Name = name;
			this.readOnly = readOnly;
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
			{
				items.Add(new nConfigEntry(namesAndValues[i], namesAndValues[i + 1]));
			}
		}

		public bool isReadOnly()
		{
			return readOnly;
		}

		public nConfigEntry find(String name)
		{
			return items.Find(item => item.name == name);
		}

		public nConfigGroup copy()
		{
			nConfigGroup copy = new nConfigGroup(Name, readOnly);
			foreach (nConfigEntry item in items)
			{
				copy.items.Add(new nConfigEntry(item.name, item.Value));
			}
			return copy;
		}

		public override String ToString()
		{
			return Name + " {" + String.Join(", ", items) + "}";
		}
	}

	/// <summary>
	/// A configuration item and its value
	/// </summary>
	public class nConfigEntry
	{
		public String name;
		public String Value;

		public nConfigEntry(String name, String value)
		{
			this.name = name;
			Value = value;
		}

		public override String ToString()
		{
			return name + "=" + Value;
		}
	}

	/// <summary>
	/// A realm that is to be a member of a cluster
	/// </summary>
	public class nClusterMemberConfiguration
	{
		public nSessionAttributes attribs;
		public bool prime;

		public nClusterMemberConfiguration(nSessionAttributes attribs, bool prime)
		{
			this.attribs = attribs;
			this.prime = prime;
		}
	}

	/// <summary>
	/// A cluster of realms with its sites, known to each of its member realms
	/// </summary>
	public class nClusterNode
	{
		public String name;
		public List<String> members = new List<String>();
		public Dictionary<String, nClusterSite> sites = new Dictionary<String, nClusterSite>();

		public static nClusterNode create(String name, nClusterMemberConfiguration[] memberConfigurations)
		{
			nClusterNode cluster = new nClusterNode();
			cluster.name = name;
			foreach (nClusterMemberConfiguration member in memberConfigurations)
			{
				cluster.members.Add(member.attribs.rname);
				nRealmServer.get(member.attribs.rname).clusters[name] = cluster;
			}
			nRealmServer.report("cluster created: " + name + " with members " + String.Join(", ", cluster.members));
			return cluster;
		}

		public nClusterSite createSite(String name, String member)
		{
			nClusterSite site = new nClusterSite(this.name, name);
			sites[name] = site;
			nRealmServer.report("cluster " + this.name + " site created: " + name);
			site.addMember(member);
			return site;
		}
	}

	/// <summary>
	/// A site of a cluster and the names of its members
	/// </summary>
	public class nClusterSite
	{
		public String cluster;
		public String name;
		public List<String> members = new List<String>();

		public nClusterSite(String cluster, String name)
		{
			this.cluster = cluster;
			this.name = name;
		}

		public void addMember(String member)
		{
			members.Add(member);
			nRealmServer.report("cluster " + cluster + " site " + name + " member added: " + member);
		}
	}
}
