// Stand-in for the realm server's client and admin API: the realm itself, kept in memory
// for each rname for the life of the process, and the nodes through which it is changed.
// There is no server process; each change that reaches a realm is printed as a line that
// starts "realm: ".
using System;
using System.Collections.Generic;
using com.lanritro.nirvana.client;

namespace com.lanritro.nirvana.nAdminAPI
{
	/// <summary>
	/// A realm in memory: everything that the import can change on it
	/// </summary>
	public class nRealmServer
	{
		public static Dictionary<String, nRealmServer> realms = new Dictionary<String, nRealmServer>();

		public String rname;
		public nACL acl = new nACL();
		public Dictionary<String, nSecurityGroup> groups = new Dictionary<String, nSecurityGroup>();
		public Dictionary<String, nClusterNode> clusters = new Dictionary<String, nClusterNode>();
		public List<nRealm> knownRealms = new List<nRealm>();
		public Dictionary<String, nConfigGroup> configGroups = new Dictionary<String, nConfigGroup>();
		public List<nMulticastConfiguration> multicast = new List<nMulticastConfiguration>();
		public List<nInterface> interfaces = new List<nInterface>();
		public Dictionary<String, nLeafNode> nodes = new Dictionary<String, nLeafNode>();
		public Dictionary<String, nDataGroup> dataGroups = new Dictionary<String, nDataGroup>();

		private nRealmServer(String rname)
		{
			this.rname = rname;
			addConfigGroup(new nConfigGroup("GlobalValues", false, "MaxNoOfConnections", "-1", "StatusBroadcast", "5000"));
			addConfigGroup(new nConfigGroup("ConnectionConfig", false, "KeepAlive", "60000", "MaxBufferSize", "1048576"));
			addConfigGroup(new nConfigGroup("Environment", true, "JavaVersion", "17", "OSName", "Linux"));
		}

		private void addConfigGroup(nConfigGroup group)
		{
			configGroups[group.Name] = group;
		}

		/// <summary>
		/// The realm of the rname, started empty the first time it is asked for
		/// </summary>
		public static nRealmServer get(String rname)
		{
			if (!realms.ContainsKey(rname))
			{
				realms[rname] = new nRealmServer(rname);
			}
			return realms[rname];
		}

		public static void report(String change)
		{
			Console.WriteLine("realm: " + change);
		}
	}

	/// <summary>
	/// A node of a realm's namespace
	/// </summary>
	public class nNode
	{
		public static nACL createACL()
		{
			return new nACL();
		}
	}

	/// <summary>
	/// The admin node of a realm: its ACL, configuration, namespace and managers
	/// </summary>
	public class nRealmNode : nNode
	{
		private nRealmServer server;

		public nRealmNode(nSessionAttributes attribs)
		{
			server = nRealmServer.get(attribs.rname);
		}

		public void waitForEntireNameSpace(long timeout)
		{
			// the realm is in memory, so its namespace is always loaded
		}

		public void close()
		{
		}

		public nSession getSession()
		{
			return new nSession(server);
		}

		public nSecurityGroupManager getSecurityGroupManager()
		{
			return new nSecurityGroupManager(server);
		}

		public nMulticastManager getMulticastManager()
		{
			return new nMulticastManager(server);
		}

		public nInterfaceManager getInterfaceManager()
		{
			return new nInterfaceManager(server);
		}

		public nACL getACLs()
		{
			return server.acl.copy();
		}

		public void setACLs(nACL acl)
		{
			server.acl = acl.copy();
			nRealmServer.report("realm ACL set: " + acl);
		}

		public nConfigGroup findConfigGroup(String name)
		{
			return server.configGroups.ContainsKey(name) ? server.configGroups[name].copy() : null;
		}

		public void commitConfig(nConfigGroup group)
		{
			server.configGroups[group.Name] = group.copy();
			nRealmServer.report("configuration group committed: " + group);
		}

		public nNode findNode(String name)
		{
			return server.nodes.GetValueOrDefault(name);
		}

		public nNode findNode(String name, bool wait)
		{
			return findNode(name);
		}

		public void createChannel(nChannelAttributes attributes, long eid)
		{
			createChannel(attributes, eid, createACL());
		}

		public void createChannel(nChannelAttributes attributes, long eid, nACL acl)
		{
			create(new nLeafNode(attributes, eid, false, acl.copy()));
		}

		public void createQueue(nChannelAttributes attributes)
		{
			createQueue(attributes, createACL());
		}

		public void createQueue(nChannelAttributes attributes, nACL acl)
		{
			create(new nLeafNode(attributes, 0, true, acl.copy()));
		}

		private void create(nLeafNode leaf)
		{
			String name = leaf.getAbsolutePath();
			if (server.nodes.ContainsKey(name))
			{
				throw new Exception("Node " + name + " already exists");
			}
			server.nodes[name] = leaf;
			nRealmServer.report(leaf + " created: " + leaf.attributes + " ACL " + leaf.acl);
		}
	}

	/// <summary>
	/// A topic or queue on a realm, with its ACL and its joins to other topics
	/// </summary>
	public class nLeafNode : nNode
	{
		public nChannelAttributes attributes;
		public long eid;
		public bool queue;
		public nACL acl;
		public Dictionary<String, nJoin> joins = new Dictionary<String, nJoin>();

		public nLeafNode(nChannelAttributes attributes, long eid, bool queue, nACL acl)
		{
			this.attributes = attributes;
			this.eid = eid;
			this.queue = queue;
			this.acl = acl;
		}

		public String getAbsolutePath()
		{
			return attributes.getName();
		}

		public nACL getACLs()
		{
			return acl.copy();
		}

		public void setACLs(nACL acl)
		{
			this.acl = acl.copy();
			nRealmServer.report(this + " ACL set: " + acl);
		}

		public void join(nLeafNode to, bool active, int hopCount, String filter, bool allowPurge)
		{
			String target = to.getAbsolutePath();
			if (joins.ContainsKey(target))
			{
				throw new Exception("Topic " + getAbsolutePath() + " is already joined to " + target);
			}
			joins[target] = new nJoin(target, hopCount, filter, allowPurge);
			nRealmServer.report("join created: " + getAbsolutePath() + " > " + joins[target]);
		}

		public void deleteJoin(nLeafNode to)
		{
			joins.Remove(to.getAbsolutePath());
			nRealmServer.report("join deleted: " + getAbsolutePath() + " > " + to.getAbsolutePath());
		}

		public override String ToString()
		{
			return queue ? "queue " + getAbsolutePath() : "topic " + getAbsolutePath() + " (EID " + eid + ")";
		}
	}

	/// <summary>
	/// A join from a topic to another: its hop count, filter and purge setting
	/// </summary>
	public class nJoin
	{
		public String to;
		public int hopCount;
		public String filter;
		public bool allowPurge;

		public nJoin(String to, int hopCount, String filter, bool allowPurge)
		{
			this.to = to;
			this.hopCount = hopCount;
			this.filter = filter;
			this.allowPurge = allowPurge;
		}

		public override String ToString()
		{
			return to + " hop count " + hopCount + " filter " + filter + " allow purge " + allowPurge;
		}
	}
}
