// Stand-in for the realm server's client and admin API: the client session, its attributes,
// known realms, data groups, and the attributes of topics and queues.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.lanritro.nirvana.nAdminAPI;

namespace com.lanritro.nirvana.client
{
	/// <summary>
	/// Named values that an object carries to the realm, printed in its change lines
	/// </summary>
	public class nSettings
	{
		public SortedDictionary<String, Object> values = new SortedDictionary<String, Object>();

		protected void set(String name, Object value)
		{
			values[name] = value;
		}

		public nSettings copy()
		{
			nSettings copy = (nSettings) MemberwiseClone();
			copy.values = new SortedDictionary<String, Object>(values);
			return copy;
		}

		public override String ToString()
		{
			List<String> parts = new List<String>();
			foreach (KeyValuePair<String, Object> pair in values)
			{
				Object value = pair.Value;
				if (value is IEnumerable && !(value is String))
				{
					List<String> items = new List<String>();
					foreach (Object item in (IEnumerable) value)
					{
						items.Add(item.ToString());
					}
					value = "[" + String.Join("; ", items) + "]";
				}
				parts.Add(pair.Key + "=" + value);
			}
			return "{" + String.Join(", ", parts) + "}";
		}
	}

	/// <summary>
	/// The rname, protocol://host:port, of the realm a session connects to
	/// </summary>
	public class nSessionAttributes
	{
		public String rname;

		public nSessionAttributes(String rname)
		{
			if (rname == null || !Regex.IsMatch(rname, "^[A-Za-z]+://[^:/\\s]+:[0-9]+$"))
			{
				throw new ArgumentException("Invalid RNAME " + rname + ": expected protocol://host:port");
			}
			this.rname = rname;
		}
	}

	/// <summary>
	/// Releases what the sessions hold; the realm kept in memory has nothing to release
	/// </summary>
	public class nSessionFactory
	{
		public static void shutdown()
		{
		}
	}

	/// <summary>
	/// A session on a realm: adds known realms and creates data groups
	/// </summary>
	public class nSession
	{
		private nRealmServer server;

		public nSession(nRealmServer server)
		{
			this.server = server;
		}

		public void addRealm(nRealm realm)
		{
			server.knownRealms.Add(realm);
			nRealmServer.report("known realm added: " + realm);
		}

		public nDataGroup createDataGroup(String name, Object listener, nConflationAttributes conflation, bool multicast, bool persistent, int priority)
		{
			nDataGroup group = new nDataGroup(name, conflation, multicast, priority);
			server.dataGroups[name] = group;
			nRealmServer.report("data group created: " + group);
			return group;
		}
	}

	/// <summary>
	/// A known realm: its name, rnames and mount point
	/// </summary>
	public class nRealm
	{
		public String name;
		public String[] rnames;
		public String mountPoint;

		public nRealm(String name, String[] rnames)
		{
			this.name = name;
			this.rnames = rnames;
		}

		public void setMountPoint(String mountPoint)
		{
			this.mountPoint = mountPoint;
		}

		public override String ToString()
		{
			return name + " at " + String.Join(",", rnames) + " mounted on " + mountPoint;
		}
	}

	/// <summary>
	/// The conflation of a data group: its type (0 drops events) and interval
	/// </summary>
	public class nConflationAttributes
	{
		public int type;
		public int interval;

		public nConflationAttributes(int type, int interval)
		{
			this.type = type;
			this.interval = interval;
		}

		public override String ToString()
		{
			return "type " + type + " interval " + interval;
		}
	}

	/// <summary>
	/// A data group on the realm, with its publishers and nested groups
	/// </summary>
	public class nDataGroup
	{
		public String name;
		public nConflationAttributes conflation;
		public bool multicast;
		public int priority;
		public List<String> publishers = new List<String>();
		public List<nDataGroup> groups = new List<nDataGroup>();

		public nDataGroup(String name, nConflationAttributes conflation, bool multicast, int priority)
		{
			this.name = name;
			this.conflation = conflation;
			this.multicast = multicast;
			this.priority = priority;
		}

		public void addPublisher(String user)
		{
			publishers.Add(user);
			nRealmServer.report("data group " + name + " publisher added: " + user);
		}

		public void add(nDataGroup group)
		{
			if (group == null)
			{
				throw new ArgumentException("No data group to add to " + name);
			}
			groups.Add(group);
			nRealmServer.report("data group " + name + " nests " + group.name);
		}

		public override String ToString()
		{
			return name + " multicast " + multicast + " priority " + priority + " conflation " + conflation;
		}
	}

	/// <summary>
	/// The attributes of a topic or queue, with its store properties and publish keys
	/// </summary>
	public class nChannelAttributes : nSettings
	{
		public nStoreProperties properties = new nStoreProperties();

		public void setName(String name)
		{
			set("Name", name);
		}

		public String getName()
		{
			return (String) values["Name"];
		}

		public void setTTL(long ttl)
		{
			set("TTL", ttl);
		}

		public void setMaxEvents(long capacity)
		{
			set("MaxEvents", capacity);
		}

		public void setType(int type)
		{
			set("Type", type);
		}

		public void setClusterWide(bool clusterWide)
		{
			set("ClusterWide", clusterWide);
		}

		public void useJMSEngine(bool jmsEngine)
		{
			set("JMSEngine", jmsEngine);
		}

		public void useMergeEngine(bool mergeEngine)
		{
			set("MergeEngine", mergeEngine);
		}

		public nStoreProperties getProperties()
		{
			return properties;
		}

		public void setPublishKeys(nChannelPublishKeys[] keys)
		{
			set("PublishKeys", keys);
		}

		public override String ToString()
		{
			return base.ToString() + " store " + properties;
		}
	}

	/// <summary>
	/// The store properties of a topic or queue
	/// </summary>
	public class nStoreProperties : nSettings
	{
		public bool getHonorCapacityWhenFull()
		{
			return (bool) values.GetValueOrDefault("HonorCapacityWhenFull", false);
		}

		public void setHonorCapacityWhenFull(bool honor)
		{
			set("HonorCapacityWhenFull", honor);
		}

		public void setSyncOnEachWrite(bool sync)
		{
			set("SyncOnEachWrite", sync);
		}

		public void setSyncBatchTime(long time)
		{
			set("SyncBatchTime", time);
		}

		public void setSyncMaxBatchSize(int size)
		{
			set("SyncMaxBatchSize", size);
		}

		public void setClientMergeEngineClassname(String classname)
		{
			set("ClientMergeEngineClassname", classname);
		}

		public void setFanoutArchiveTarget(String target)
		{
			set("FanoutArchiveTarget", target);
		}

		public void setCacheOnReload(bool cache)
		{
			set("CacheOnReload", cache);
		}

		public void setEnableCaching(bool caching)
		{
			set("EnableCaching", caching);
		}

		public void setEnableReadBuffering(bool buffering)
		{
			set("EnableReadBuffering", buffering);
		}

		public void setReadBufferSize(long size)
		{
			set("ReadBufferSize", size);
		}

		public void setPerformAutomaticMaintenance(bool maintenance)
		{
			set("PerformAutomaticMaintenance", maintenance);
		}

		public void setPriority(int priority)
		{
			set("Priority", priority);
		}

		public void setStampDictionary(bool stamp)
		{
			set("StampDictionary", stamp);
		}
	}

	/// <summary>
	/// A publish key of a topic: its name and depth
	/// </summary>
	public class nChannelPublishKeys
	{
		public String name;
		public int depth;

		public nChannelPublishKeys(String name, int depth)
		{
			this.name = name;
			this.depth = depth;
		}

		public override String ToString()
		{
			return name + ":" + depth;
		}
	}
}
