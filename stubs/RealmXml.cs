// Stand-in for the realm server's client and admin API: the XML binding of a realm file,
// the classes that XmlSerializer reads for the import tool.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace com.lanritro.nirvana.nAdminAPI.xml
{
	/// <summary>
	/// The root element of a realm file
	/// </summary>
	public class NirvanaRealm
	{
		public RealmPermissionSet RealmPermissionSet;
		public RealmSecurityGroup[] RealmSecurityGroupSet;
		public ClusterEntry[] ClusterSet;
		public RealmEntry[] RealmSet;
		public ConfigGroup[] RealmConfiguration;
		public RealmInterfaceSet RealmInterfaces;
		public ChannelEntry[] ChannelSet;
		public QueueEntry[] QueueSet;
		public DataGroupEntry[] DataGroupSet;
	}

	/// <summary>
	/// A security group with its subjects and the groups it references
	/// </summary>
	public class RealmSecurityGroup
	{
		public RealmSecurityGroupEntry RealmSecurityGroupEntry;
		[XmlElement]
		public SecurityGroupSubjectEntry[] SecurityGroupSubjectEntry;
		[XmlElement]
		public SecurityGroupReferenceEntry[] SecurityGroupReferenceEntry;
	}

	/// <summary>
	/// The name of a security group
	/// </summary>
	public class RealmSecurityGroupEntry
	{
		[XmlAttribute]
		public String groupname;
	}

	/// <summary>
	/// A name@host member of a security group
	/// </summary>
	public class SecurityGroupSubjectEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String host;
	}

	/// <summary>
	/// A security group that is a member of another
	/// </summary>
	public class SecurityGroupReferenceEntry
	{
		[XmlAttribute]
		public String groupname;
	}

	/// <summary>
	/// The realm's user and group ACL entries
	/// </summary>
	public class RealmPermissionSet
	{
		[XmlElement]
		public RealmACLEntry[] RealmACLEntry;
		[XmlElement]
		public RealmGroupACLEntry[] RealmGroupACLEntry;
	}

	/// <summary>
	/// The permissions of a realm ACL entry
	/// </summary>
	public class RealmPermissions
	{
		[XmlAttribute]
		public bool connectToRealm;
		[XmlAttribute]
		public bool changeRealmConfig;
		[XmlAttribute]
		public bool fullControl;
		[XmlAttribute]
		public bool listACLEntries;
		[XmlAttribute]
		public bool modifyACLEntries;
		[XmlAttribute]
		public bool addremoveChannels;
		[XmlAttribute]
		public bool addremoveJoins;
		[XmlAttribute]
		public bool addremoveRealms;
		[XmlAttribute]
		public bool overrideConnectionCount;
		[XmlAttribute]
		public bool useAdminAPI;
		[XmlAttribute]
		public bool manageDatagroups;
		[XmlAttribute]
		public bool ownDatagroups;
		[XmlAttribute]
		public bool publishDatagroups;
	}

	/// <summary>
	/// A realm ACL entry for a name@host user
	/// </summary>
	public class RealmACLEntry : RealmPermissions
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String host;
	}

	/// <summary>
	/// A realm ACL entry for a security group
	/// </summary>
	public class RealmGroupACLEntry : RealmPermissions
	{
		[XmlAttribute]
		public String groupname;
	}

	/// <summary>
	/// A cluster with its members and sites
	/// </summary>
	public class ClusterEntry
	{
		[XmlAttribute]
		public String name;
		[XmlElement]
		public ClusterMember[] ClusterMember;
		[XmlElement]
		public List<ClusterSite> ClusterSite = new List<ClusterSite>();
	}

	/// <summary>
	/// A realm that is a member of a cluster
	/// </summary>
	public class ClusterMember
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String rname;
	}

	/// <summary>
	/// A site of a cluster with the names of its members
	/// </summary>
	public class ClusterSite
	{
		[XmlAttribute]
		public String name;
		[XmlElement]
		public SiteMember[] SiteMember;
	}

	/// <summary>
	/// The name of a cluster member in a site
	/// </summary>
	public class SiteMember
	{
		[XmlAttribute]
		public String name;
	}

	/// <summary>
	/// A known realm
	/// </summary>
	public class RealmEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String rname;
		[XmlAttribute]
		public String mountpoint;
	}

	/// <summary>
	/// A configuration group with its items
	/// </summary>
	public class ConfigGroup
	{
		[XmlAttribute]
		public String name;
		[XmlElement]
		public ConfigItem[] ConfigItem;
	}

	/// <summary>
	/// A configuration item and its value
	/// </summary>
	public class ConfigItem
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String value;
	}

	/// <summary>
	/// The realm's multicast configurations and interfaces
	/// </summary>
	public class RealmInterfaceSet
	{
		public RealmMulticastConfigurationEntry[] RealmMulticastConfiguration;
		public RealmSHMConfigurationEntry[] RealmSHMConfiguration;
		public RealmNSPInterfaceEntry[] RealmNSPInterface;
		public RealmNHPInterfaceEntry[] RealmNHPInterface;
		public RealmNSPSInterfaceEntry[] RealmNSPSInterface;
		public RealmNHPSInterfaceEntry[] RealmNHPSInterface;
	}

	/// <summary>
	/// A multicast configuration
	/// </summary>
	public class RealmMulticastConfigurationEntry
	{
		public RealmMulticastBasicConfigurationEntry RealmMulticastBasicConfigurationEntry;
		public RealmMulticastSecurityConfigurationEntry RealmMulticastSecurityConfigurationEntry;
		public RealmMulticastAdvancedConfigurationEntry RealmMulticastAdvancedConfigurationEntry;
	}

	/// <summary>
	/// The addresses and uses of a multicast configuration
	/// </summary>
	public class RealmMulticastBasicConfigurationEntry
	{
		[XmlAttribute]
		public String MulticastAddress;
		[XmlAttribute]
		public String AdapterAddress;
		[XmlAttribute]
		public long AdapterBufferSize;
		[XmlAttribute]
		public long Clientestablishmenttimeout;
		[XmlAttribute]
		public bool useforClusters;
		[XmlAttribute]
		public bool useforDatagroups;
		[XmlAttribute]
		public bool useforStatusUpdates;
	}

	/// <summary>
	/// The CRC, encryption and session settings of a multicast configuration
	/// </summary>
	public class RealmMulticastSecurityConfigurationEntry
	{
		public RealmMulticastSecurityConfigurationEntryCRCtype CRCtype;
		public RealmMulticastSecurityConfigurationEntryEncryptionlevel encryptionlevel;
		[XmlAttribute]
		public long RotateEncryptionKeyTime;
		[XmlAttribute]
		public long RotateEnryptionKeyWait;
		[XmlAttribute]
		public long SessionIDSize;
	}

	/// <summary>
	/// The CRC type of a multicast configuration: NONE, CRC, MD5 or SHA
	/// </summary>
	public enum RealmMulticastSecurityConfigurationEntryCRCtype
	{
		NONE,
		CRC,
		MD5,
		SHA
	}

	/// <summary>
	/// The encryption level of a multicast configuration: NONE, AES-128, AES-192 or AES-256
	/// </summary>
	public enum RealmMulticastSecurityConfigurationEntryEncryptionlevel
	{
		NONE,
		[XmlEnum("AES-128")]
		AES128,
		[XmlEnum("AES-192")]
		AES192,
		[XmlEnum("AES-256")]
		AES256
	}

	/// <summary>
	/// The acknowledgement mode and packet settings of a multicast configuration
	/// </summary>
	public class RealmMulticastAdvancedConfigurationEntry
	{
		public RealmMulticastAdvancedConfigurationEntryACKmode ACKmode;
		[XmlAttribute]
		public long KeepAliveInterval;
		[XmlAttribute]
		public long PacketTTL;
		[XmlAttribute]
		public long TrafficClass;
		[XmlAttribute]
		public long FlusherInterval;
		[XmlAttribute]
		public long AckWindowsize;
		[XmlAttribute]
		public long UnackedWindowsize;
		[XmlAttribute]
		public long PacketSize;
		[XmlAttribute]
		public long ReceiverOutstandingPacketSize;
		[XmlAttribute]
		public long SenderOutstandingPacketSize;
		[XmlAttribute]
		public long PeakDetectionRate;
	}

	/// <summary>
	/// The acknowledgement mode of a multicast configuration: ACK-WINDOW, NACK-WINDOW or BROADCAST
	/// </summary>
	public enum RealmMulticastAdvancedConfigurationEntryACKmode
	{
		[XmlEnum("ACK-WINDOW")]
		ACKWINDOW,
		[XmlEnum("NACK-WINDOW")]
		NACKWINDOW,
		BROADCAST
	}

	/// <summary>
	/// A shared memory interface
	/// </summary>
	public class RealmSHMConfigurationEntry
	{
		[XmlAttribute]
		public long timeout;
		[XmlAttribute]
		public long buffersize;
		[XmlAttribute]
		public String directory;
	}

	/// <summary>
	/// The settings that every socket based interface has
	/// </summary>
	public class RealmInterface
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String adapter;
		[XmlAttribute]
		public int port;
		[XmlAttribute]
		public bool autostart;
		[XmlAttribute]
		public bool advertise;
		[XmlAttribute]
		public long authtime;
		[XmlAttribute]
		public int backlog;
		[XmlAttribute]
		public int acceptThreads;
		[XmlAttribute]
		public long receivebuffersize;
		[XmlAttribute]
		public long sendbuffersize;
		[XmlAttribute]
		public bool allowforinterrealm;
		[XmlAttribute]
		public bool allowclientconnections;
		[XmlAttribute]
		public String alias;
	}

	/// <summary>
	/// The user and group entries of an interface's VIA list
	/// </summary>
	public class InterfacePermissionSet
	{
		[XmlElement]
		public InterfaceACLEntry[] InterfaceACLEntry;
		[XmlElement]
		public InterfaceGroupACLEntry[] InterfaceGroupACLEntry;
	}

	/// <summary>
	/// A name@host user on an interface's VIA list
	/// </summary>
	public class InterfaceACLEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String host;
	}

	/// <summary>
	/// A security group on an interface's VIA list
	/// </summary>
	public class InterfaceGroupACLEntry
	{
		[XmlAttribute]
		public String groupname;
	}

	/// <summary>
	/// A socket interface
	/// </summary>
	public class RealmNSPInterfaceEntry
	{
		public RealmInterface RealmInterface;
		public InterfacePermissionSet InterfacePermissionSet;
	}

	/// <summary>
	/// An HTTP interface
	/// </summary>
	public class RealmNHPInterfaceEntry : RealmNSPInterfaceEntry
	{
		public JavascriptConfigEntryType JavascriptConfigEntry;
		public RealmInterfacePluginEntry[] RealmInterfacePlugin;
	}

	/// <summary>
	/// The Javascript settings and custom headers of an HTTP interface
	/// </summary>
	public class JavascriptConfigEntryType
	{
		[XmlAttribute]
		public bool EnableWebSockets;
		[XmlAttribute]
		public bool EnableNativeComet;
		[XmlAttribute]
		public long AjaxLPActiveDelay;
		[XmlAttribute]
		public long AjaxLPIdleDelay;
		[XmlArrayItem("CustomHeadersConfigEntry")]
		public CustomHeadersConfigEntryType[] CustomHeadersConfig;
	}

	/// <summary>
	/// A custom header of an HTTP interface
	/// </summary>
	public class CustomHeadersConfigEntryType
	{
		[XmlAttribute]
		public String Key;
		[XmlAttribute]
		public String Value;
		[XmlAttribute]
		public String UserAgents;
	}

	/// <summary>
	/// A plugin of an HTTP or HTTPS interface with its entries
	/// </summary>
	public class RealmInterfacePluginEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String mountPoint;
		[XmlElement]
		public List<PluginConfigEntryType> PluginConfigEntry = new List<PluginConfigEntryType>();
	}

	/// <summary>
	/// A configuration entry of a plugin
	/// </summary>
	public class PluginConfigEntryType
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String description;
		[XmlAttribute]
		public String value;
	}

	/// <summary>
	/// An SSL interface
	/// </summary>
	public class RealmNSPSInterfaceEntry : RealmNSPInterfaceEntry
	{
		public RealmInterfaceSSLConfig RealmInterfaceSSLConfig;
		public RealmInterfaceSupportedCipher[] RealmInterfaceSupportedCipherSet;
	}

	/// <summary>
	/// The certificate and store settings of an SSL or HTTPS interface
	/// </summary>
	public class RealmInterfaceSSLConfig
	{
		[XmlAttribute]
		public String CRLFile;
		[XmlAttribute]
		public String certificateAlias;
		[XmlAttribute]
		public bool enableClientValidation;
		[XmlAttribute]
		public String keyStorePath;
		[XmlAttribute]
		public String trustStorePath;
	}

	/// <summary>
	/// A cipher that an SSL or HTTPS interface supports
	/// </summary>
	public class RealmInterfaceSupportedCipher
	{
		[XmlAttribute]
		public String name;
	}

	/// <summary>
	/// An HTTPS interface
	/// </summary>
	public class RealmNHPSInterfaceEntry : RealmNSPSInterfaceEntry
	{
		[XmlAttribute]
		public bool EnableWebSockets;
		[XmlAttribute]
		public bool EnableNativeComet;
		[XmlAttribute]
		public long AjaxLPActiveDelay;
		[XmlAttribute]
		public long AjaxLPIdleDelay;
		public RealmInterfacePluginEntry[] RealmInterfacePlugin;
	}

	/// <summary>
	/// A topic with its attributes, store properties, keys, ACL entries and joins
	/// </summary>
	public class ChannelEntry
	{
		public ChannelAttributesEntry ChannelAttributesEntry;
		public StorePropertiesEntry StorePropertiesEntry;
		public ChannelKeyEntry[] ChannelKeySet;
		public ChannelPermissionSet ChannelPermissionSet;
		public ChannelJoinEntry[] ChannelJoinSet;
	}

	/// <summary>
	/// The attributes of a topic or queue
	/// </summary>
	public class ChannelAttributesEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public long TTL;
		[XmlAttribute]
		public long capacity;
		[XmlAttribute]
		public String type;
		[XmlAttribute]
		public bool clusterWide;
		[XmlAttribute]
		public bool jmsEngine;
		[XmlAttribute]
		public bool mergeEngine;
		[XmlAttribute]
		public long EID;
	}

	/// <summary>
	/// The store properties of a topic or queue
	/// </summary>
	public class StorePropertiesEntry
	{
		[XmlAttribute]
		public bool HonorCapacityWhenFull;
		[XmlAttribute]
		public bool SyncOnEachWrite;
		[XmlAttribute]
		public long SyncBatchTime;
		[XmlAttribute]
		public int SyncMaxBatchSize;
		[XmlAttribute]
		public String ClientMergeEngineClassname;
		[XmlAttribute]
		public String FanoutArchiveTarget;
		[XmlAttribute]
		public bool CacheOnReload;
		[XmlAttribute]
		public bool EnableCaching;
		[XmlAttribute]
		public bool EnableReadBuffering;
		[XmlAttribute]
		public long ReadBufferSize;
		[XmlAttribute]
		public bool PerformAutomaticMaintenance;
		[XmlAttribute]
		public int Priority;
		[XmlAttribute]
		public bool StampDictionary;
	}

	/// <summary>
	/// A publish key of a topic
	/// </summary>
	public class ChannelKeyEntry
	{
		[XmlAttribute]
		public String keyName;
		[XmlAttribute]
		public int keyDepth;
	}

	/// <summary>
	/// The user and group ACL entries of a topic
	/// </summary>
	public class ChannelPermissionSet
	{
		[XmlElement]
		public ChannelACLEntry[] ChannelACLEntry;
		[XmlElement]
		public List<ChannelGroupACLEntry> ChannelGroupACLEntry = new List<ChannelGroupACLEntry>();
	}

	/// <summary>
	/// The permissions of a topic ACL entry
	/// </summary>
	public class ChannelPermissions
	{
		[XmlAttribute]
		public bool fullControl;
		[XmlAttribute]
		public bool getLastEID;
		[XmlAttribute]
		public bool listACLEntries;
		[XmlAttribute]
		public bool modifyACLEntries;
		[XmlAttribute]
		public bool purgeEvents;
		[XmlAttribute]
		public bool subscribe;
		[XmlAttribute]
		public bool useNamedSubcription;
		[XmlAttribute]
		public bool publish;
	}

	/// <summary>
	/// A topic ACL entry for a name@host user
	/// </summary>
	public class ChannelACLEntry : ChannelPermissions
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String host;
	}

	/// <summary>
	/// A topic ACL entry for a security group
	/// </summary>
	public class ChannelGroupACLEntry : ChannelPermissions
	{
		[XmlAttribute]
		public String groupname;
	}

	/// <summary>
	/// A join from the topic to another
	/// </summary>
	public class ChannelJoinEntry
	{
		[XmlAttribute]
		public String to;
		[XmlAttribute]
		public int hopcount;
		[XmlAttribute]
		public String filter;
		[XmlAttribute]
		public bool allowPurge;
	}

	/// <summary>
	/// A queue with its attributes, store properties and ACL entries
	/// </summary>
	public class QueueEntry
	{
		public ChannelAttributesEntry ChannelAttributesEntry;
		public StorePropertiesEntry StorePropertiesEntry;
		public QueuePermissionSet QueuePermissionSet;
	}

	/// <summary>
	/// The user and group ACL entries of a queue
	/// </summary>
	public class QueuePermissionSet
	{
		[XmlElement]
		public QueueACLEntry[] QueueACLEntry;
		[XmlElement]
		public List<QueueGroupACLEntry> QueueGroupACLEntry = new List<QueueGroupACLEntry>();
	}

	/// <summary>
	/// The permissions of a queue ACL entry
	/// </summary>
	public class QueuePermissions
	{
		[XmlAttribute]
		public bool fullControl;
		[XmlAttribute]
		public bool listACLEntries;
		[XmlAttribute]
		public bool modifyACLEntries;
		[XmlAttribute]
		public bool pop;
		[XmlAttribute]
		public bool peek;
		[XmlAttribute]
		public bool push;
		[XmlAttribute]
		public bool purge;
	}

	/// <summary>
	/// A queue ACL entry for a name@host user
	/// </summary>
	public class QueueACLEntry : QueuePermissions
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String host;
	}

	/// <summary>
	/// A queue ACL entry for a security group
	/// </summary>
	public class QueueGroupACLEntry : QueuePermissions
	{
		[XmlAttribute]
		public String groupname;
	}

	/// <summary>
	/// A data group with its attributes, conflation, publishers and nested groups
	/// </summary>
	public class DataGroupEntry
	{
		public DataGroupAttributesEntry DataGroupAttributesEntry;
		public ConflationAttributesEntry ConflationAttributesEntry;
		[XmlElement]
		public DataGroupPublisherEntry[] DataGroupPublisherEntry;
		[XmlElement]
		public NestedGroupEntry[] NestedGroupEntry;
	}

	/// <summary>
	/// The name, multicast and priority of a data group
	/// </summary>
	public class DataGroupAttributesEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public bool multicastenabled;
		[XmlAttribute]
		public int priority;
	}

	/// <summary>
	/// The conflation of a data group: DROP_EVENTS_TYPE or another type, and its interval
	/// </summary>
	public class ConflationAttributesEntry
	{
		[XmlAttribute]
		public String type;
		[XmlAttribute]
		public int interval;
	}

	/// <summary>
	/// A name@host user that publishes to a data group
	/// </summary>
	public class DataGroupPublisherEntry
	{
		[XmlAttribute]
		public String name;
		[XmlAttribute]
		public String host;
	}

	/// <summary>
	/// A data group nested in another
	/// </summary>
	public class NestedGroupEntry
	{
		[XmlAttribute]
		public String name;
	}
}
