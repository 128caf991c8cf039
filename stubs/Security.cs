// Stand-in for the realm server's client and admin API: ACLs and their entries, and the
// realm's security groups.
using System;
using System.Collections.Generic;
using com.lanritro.nirvana.client;

namespace com.lanritro.nirvana.nAdminAPI
{
	/// <summary>
	/// Thrown when an ACL already holds an entry with the same key
	/// </summary>
	public class nDuplicateACLEntryException : Exception
	{
		public nDuplicateACLEntryException(String message) : base(message)
		{
		}
	}

	/// <summary>
	/// Thrown for an argument that the realm does not accept
	/// </summary>
	public class nAdminIllegalArgumentException : Exception
	{
		public nAdminIllegalArgumentException(String message) : base(message)
		{
		}
	}

	/// <summary>
	/// An access control list: entries keyed by "name@host" for users and by name for groups
	/// </summary>
	public class nACL
	{
		public SortedDictionary<String, nACLEntry> entries = new SortedDictionary<String, nACLEntry>();

		public void add(nACLEntry entry)
		{
			if (entry.group == null && (String.IsNullOrEmpty(entry.name) || String.IsNullOrEmpty(entry.host)) || entry.group != null && String.IsNullOrEmpty(entry.group.name))
			{
				throw new nAdminIllegalArgumentException("An ACL entry needs a name and a host, or a group name");
			}
			if (entries.ContainsKey(entry.getKey()))
			{
				throw new nDuplicateACLEntryException("The ACL already holds an entry for " + entry.getKey());
			}
			entries[entry.getKey()] = entry;
		}

		public nACLEntry find(String key)
		{
			return entries.GetValueOrDefault(key);
		}

		public void replace(nACLEntry entry)
		{
			entries[entry.getKey()] = entry;
		}

		public void notifyObservers(nACLEntry entry)
		{
			// a list that is not yet committed has no observers
		}

		public nACL copy()
		{
			nACL copy = new nACL();
			foreach (nACLEntry entry in entries.Values)
			{
				copy.entries[entry.getKey()] = (nACLEntry) entry.copy();
			}
			return copy;
		}

		public override String ToString()
		{
			return "[" + String.Join("; ", entries.Values) + "]";
		}
	}

	/// <summary>
	/// An entry of an ACL, for a name@host user or a security group, with its permissions
	/// </summary>
	public class nACLEntry : nSettings
	{
		public String name;
		public String host;
		public nSecurityGroup group;

		public nACLEntry(String name, String host)
		{
			this.name = name;
			this.host = host;
		}

		public nACLEntry(nSecurityGroup group)
		{
			this.group = group;
		}

		public String getKey()
		{
			return group != null ? group.name : name + "@" + host;
		}

		public void setFullPrivileges(bool full)
		{
			set("FullPrivileges", full);
		}

		public void setList(bool list)
		{
			set("List", list);
		}

		public void setModify(bool modify)
		{
			set("Modify", modify);
		}

		public override String ToString()
		{
			return (group != null ? "group " : "") + getKey() + " " + base.ToString();
		}
	}

	/// <summary>
	/// An entry of the realm's ACL
	/// </summary>
	public class nRealmACLEntry : nACLEntry
	{
		public nRealmACLEntry(String name, String host) : base(name, host)
		{
		}

		public nRealmACLEntry(nSecurityGroup group) : base(group)
		{
		}

		public void setAccessTheRealm(bool access)
		{
			set("AccessTheRealm", access);
		}

		public void setConfigureRealm(bool configure)
		{
			set("ConfigureRealm", configure);
		}

		public void setManageChannels(bool manage)
		{
			set("ManageChannels", manage);
		}

		public void setManageJoins(bool manage)
		{
			set("ManageJoins", manage);
		}

		public void setManageRealm(bool manage)
		{
			set("ManageRealm", manage);
		}

		public void setOverrideConnectionCount(bool overrideCount)
		{
			set("OverrideConnectionCount", overrideCount);
		}

		public void setUseAdminAPI(bool use)
		{
			set("UseAdminAPI", use);
		}

		public void setManageDataGroups(bool manage)
		{
			set("ManageDataGroups", manage);
		}

		public void setTakeOwnershipOfDataGroup(bool own)
		{
			set("TakeOwnershipOfDataGroup", own);
		}

		public void setPublishToGlobalDataGroup(bool publish)
		{
			set("PublishToGlobalDataGroup", publish);
		}
	}

	/// <summary>
	/// An entry of a topic's or queue's ACL
	/// </summary>
	public class nChannelACLEntry : nACLEntry
	{
		public nChannelACLEntry(String name, String host) : base(name, host)
		{
		}

		public nChannelACLEntry(nSecurityGroup group) : base(group)
		{
		}

		public void setGetLastEID(bool getLastEID)
		{
			set("GetLastEID", getLastEID);
		}

		public void setPurge(bool purge)
		{
			set("Purge", purge);
		}

		public void setRead(bool read)
		{
			set("Read", read);
		}

		public void setWrite(bool write)
		{
			set("Write", write);
		}

		public void setPop(bool pop)
		{
			set("Pop", pop);
		}

		public void setUseNamedSubscription(bool use)
		{
			set("UseNamedSubscription", use);
		}
	}

	/// <summary>
	/// An entry of an interface's VIA list
	/// </summary>
	public class nInterfaceViaEntry : nACLEntry
	{
		public nInterfaceViaEntry(String name, String host) : base(name, host)
		{
		}

		public nInterfaceViaEntry(nSecurityGroup group) : base(group)
		{
		}
	}

	/// <summary>
	/// A member of a security group, by name: "name@host" for a user
	/// </summary>
	public class nSubject
	{
		public String name;

		public nSubject(String name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// A security group, with the names of its members
	/// </summary>
	public class nSecurityGroup : nSubject
	{
		public List<String> members = new List<String>();

		public nSecurityGroup(String name) : base(name)
		{
		}
	}

	/// <summary>
	/// Registers the realm's security groups and their members
	/// </summary>
	public class nSecurityGroupManager
	{
		private nRealmServer server;

		public nSecurityGroupManager(nRealmServer server)
		{
			this.server = server;
		}

		public void registerSecurityGroup(String name)
		{
			if (server.groups.ContainsKey(name))
			{
				throw new Exception("Security group " + name + " already exists");
			}
			server.groups[name] = new nSecurityGroup(name);
			nRealmServer.report("security group registered: " + name);
		}

		public nSecurityGroup getGroup(String name)
		{
			return server.groups.GetValueOrDefault(name);
		}

		public void registerGroupMember(nSecurityGroup group, nSubject member)
		{
			if (group.members.Contains(member.name))
			{
				throw new Exception(member.name + " is already a member of security group " + group.name);
			}
			group.members.Add(member.name);
			nRealmServer.report("security group " + group.name + " member added: " + member.name);
		}
	}
}
