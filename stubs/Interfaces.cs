// Stand-in for the realm server's client and admin API: the realm's interfaces, their VIA
// lists and plugins, and its multicast configurations.
using System;
using System.Collections;
using System.Collections.Generic;
using com.lanritro.nirvana.client;

namespace com.lanritro.nirvana.nAdminAPI
{
	/// <summary>
	/// Adds, finds and changes the interfaces of a realm
	/// </summary>
	public class nInterfaceManager
	{
		private nRealmServer server;

		public nInterfaceManager(nRealmServer server)
		{
			this.server = server;
		}

		public void addInterface(nInterface iface)
		{
			int count = server.interfaces.FindAll(other => other.getProtocol() == iface.getProtocol()).Count;
			iface.name = iface.getProtocol() + count;
			iface.server = server;
			server.interfaces.Add(iface);
			nRealmServer.report("interface added: " + iface);
		}

		public nInterfaceStatus findInterface(String name)
		{
			nInterface iface = server.interfaces.Find(other => other.name == name);
			return iface == null ? null : new nInterfaceStatus(iface);
		}

		public void modInterface(nInterface iface)
		{
			server.interfaces[server.interfaces.FindIndex(other => other.name == iface.name)] = iface;
			nRealmServer.report("interface modified: " + iface);
		}
	}

	/// <summary>
	/// An interface that the realm has
	/// </summary>
	public class nInterfaceStatus
	{
		private nInterface iface;

		public nInterfaceStatus(nInterface iface)
		{
			this.iface = iface;
		}

		public nInterface getInterface()
		{
			return iface;
		}
	}

	/// <summary>
	/// An interface of a realm, named when the realm adds it, with its VIA list
	/// </summary>
	public class nInterface : nSettings
	{
		public String name;
		public nRealmServer server;
		public nACL viaList;
		private String protocol;

		public nInterface(String protocol)
		{
			this.protocol = protocol;
		}

		public String getProtocol()
		{
			return protocol;
		}

		public void setAutostart(bool autostart)
		{
			set("Autostart", autostart);
		}

		public nACL getViaList()
		{
			return viaList == null ? null : viaList.copy();
		}

		public void setViaList(nACL acl)
		{
			viaList = acl.copy();
			if (server != null)
			{
				nRealmServer.report("interface " + name + " VIA list set: " + acl);
			}
		}

		protected virtual String address()
		{
			return protocol;
		}

		public override String ToString()
		{
			return name + " " + address() + " " + base.ToString();
		}
	}

	/// <summary>
	/// A shared memory interface
	/// </summary>
	public class nSharedMemoryInterface : nInterface
	{
		public nSharedMemoryInterface(long timeout) : base("shm")
		{
			set("Timeout", timeout);
		}

		public void setBufferSize(int size)
		{
			set("BufferSize", size);
		}

		public void setDirectoryPath(String path)
		{
			set("DirectoryPath", path);
		}
	}

	/// <summary>
	/// A socket interface on an adapter and port
	/// </summary>
	public class nSocketInterface : nInterface
	{
		private String adapter;
		private int port;

		public nSocketInterface(String adapter, int port, bool autostart) : this("nsp", adapter, port, autostart)
		{
		}

		protected nSocketInterface(String protocol, String adapter, int port, bool autostart) : base(protocol)
		{
			this.adapter = adapter;
			this.port = port;
			setAutostart(autostart);
		}

		public String getAdapter()
		{
			return adapter;
		}

		public int getPort()
		{
			return port;
		}

		public void setAdvertise(bool advertise)
		{
			set("Advertise", advertise);
		}

		public void setAuthTimeOut(int timeout)
		{
			set("AuthTimeOut", timeout);
		}

		public void setBacklog(int backlog)
		{
			set("Backlog", backlog);
		}

		public void setThreadCount(int count)
		{
			set("ThreadCount", count);
		}

		public void setRecvBufferSize(int size)
		{
			set("RecvBufferSize", size);
		}

		public void setSendBufferSize(int size)
		{
			set("SendBufferSize", size);
		}

		public void setInterRealmAllow(bool allow)
		{
			set("InterRealmAllow", allow);
		}

		public void setAllowClientConnections(bool allow)
		{
			set("AllowClientConnections", allow);
		}

		public void setAdapterAlias(String alias)
		{
			set("AdapterAlias", alias);
		}

		protected override String address()
		{
			return getProtocol() + "://" + adapter + ":" + port;
		}
	}

	/// <summary>
	/// An HTTP interface, with its Javascript settings, custom headers and plugins
	/// </summary>
	public class nHTTPInterface : nSocketInterface
	{
		public nHTTPInterface(String adapter, int port, bool autostart) : base("nhp", adapter, port, autostart)
		{
		}

		public void enabledWebSockets(bool enabled)
		{
			set("WebSockets", enabled);
		}

		public void setNativeCometAllowed(bool allowed)
		{
			set("NativeCometAllowed", allowed);
		}

		public void setAjaxLPActiveDelay(long delay)
		{
			set("AjaxLPActiveDelay", delay);
		}

		public void setAjaxLPIdleDelay(long delay)
		{
			set("AjaxLPIdleDelay", delay);
		}

		public void setCustomHeaders(List<nCustomHeader> headers)
		{
			set("CustomHeaders", headers);
		}

		public void setPlugin(ArrayList plugins)
		{
			set("Plugins", plugins);
		}
	}

	/// <summary>
	/// An SSL interface, with its stores, ciphers and passwords
	/// </summary>
	public class nSSLInterface : nSocketInterface
	{
		public String keyStorePassword;
		public String trustStorePassword;
		public String privateKeyPassword;

		public nSSLInterface(String adapter, int port, bool autostart) : this("nsps", adapter, port, autostart)
		{
		}

		protected nSSLInterface(String protocol, String adapter, int port, bool autostart) : base(protocol, adapter, port, autostart)
		{
		}

		public void setCRLFile(String file)
		{
			set("CRLFile", file);
		}

		public void setAlias(String alias)
		{
			set("Alias", alias);
		}

		public void setCertRequired(bool required)
		{
			set("CertRequired", required);
		}

		public void setKeyStore(String path)
		{
			set("KeyStore", path);
		}

		public String getKeyStore()
		{
			return (String) values.GetValueOrDefault("KeyStore");
		}

		public void setTrustStore(String path)
		{
			set("TrustStore", path);
		}

		public String getTrustStore()
		{
			return (String) values.GetValueOrDefault("TrustStore");
		}

		public void setEnabledCiphers(String[] ciphers, bool all)
		{
			set("EnabledCiphers", ciphers);
		}

		public void setKeyStorePassword(String password)
		{
			keyStorePassword = password;
		}

		public void setTrustStorePassword(String password)
		{
			trustStorePassword = password;
		}

		public void setPrivateKeyPassword(String password)
		{
			privateKeyPassword = password;
		}
	}

	/// <summary>
	/// An HTTPS interface: an SSL interface with the Javascript settings and plugins of HTTP
	/// </summary>
	public class nHTTPSInterface : nSSLInterface
	{
		public nHTTPSInterface(String adapter, int port, bool autostart) : base("nhps", adapter, port, autostart)
		{
		}

		public void enabledWebSockets(bool enabled)
		{
			set("WebSockets", enabled);
		}

		public void setNativeCometAllowed(bool allowed)
		{
			set("NativeCometAllowed", allowed);
		}

		public void setAjaxLPActiveDelay(long delay)
		{
			set("AjaxLPActiveDelay", delay);
		}

		public void setAjaxLPIdleDelay(long delay)
		{
			set("AjaxLPIdleDelay", delay);
		}

		public void setPlugin(ArrayList plugins)
		{
			set("Plugins", plugins);
		}
	}

	/// <summary>
	/// A custom header that an HTTP interface sends to the listed user agents
	/// </summary>
	public class nCustomHeader
	{
		public String key;
		public String value;
		public String userAgents;

		public nCustomHeader(String key, String value, String userAgents)
		{
			this.key = key;
			this.value = value;
			this.userAgents = userAgents;
		}

		public override String ToString()
		{
			return key + ": " + value + " for " + userAgents;
		}
	}

	/// <summary>
	/// A plugin of an HTTP or HTTPS interface, at its mount point, with its entries
	/// </summary>
	public class nPluginConfiguration
	{
		public String name;
		public String mountPoint;
		public List<nPluginConfigEntry> entries = new List<nPluginConfigEntry>();

		protected nPluginConfiguration(String name, String mountPoint)
		{
			this.name = name;
			this.mountPoint = mountPoint;
		}

		protected void add(nPluginConfigEntry entry)
		{
			entries.Add(entry);
		}

		public override String ToString()
		{
			return name + " on " + mountPoint + " {" + String.Join(", ", entries) + "}";
		}
	}

	/// <summary>
	/// A configuration entry of a plugin
	/// </summary>
	public class nPluginConfigEntry
	{
		public String name;
		public String description;
		public String value;

		protected nPluginConfigEntry(String name, String description, String value)
		{
			this.name = name;
			this.description = description;
			this.value = value;
		}

		public override String ToString()
		{
			return name + "=" + value;
		}
	}

	/// <summary>
	/// Adds multicast configurations to a realm
	/// </summary>
	public class nMulticastManager
	{
		private nRealmServer server;

		public nMulticastManager(nRealmServer server)
		{
			this.server = server;
		}

		public void addMulticastConfiguration(nMulticastConfiguration config)
		{
			server.multicast.Add(config);
			nRealmServer.report("multicast configuration added: " + config);
		}
	}

	/// <summary>
	/// A multicast configuration: its addresses, uses, security and packet settings
	/// </summary>
	public class nMulticastConfiguration : nSettings
	{
		public nMulticastConfiguration(String multicastAddress, String adapterAddress, bool enabled)
		{
			set("MulticastAddress", multicastAddress);
			set("AdapterAddress", adapterAddress);
			set("Enabled", enabled);
		}

		public void setAdapterBufferSize(int size)
		{
			set("AdapterBufferSize", size);
		}

		public void setClientEstablishmentTimeout(long timeout)
		{
			set("ClientEstablishmentTimeout", timeout);
		}

		public void setUseForCluster(bool use)
		{
			set("UseForCluster", use);
		}

		public void setUseForDataGroups(bool use)
		{
			set("UseForDataGroups", use);
		}

		public void setUseForStatusUpdae(bool use)
		{
			set("UseForStatusUpdate", use);
		}

		public void setCRCType(byte type)
		{
			set("CRCType", type);
		}

		public void setEncryptionLevel(byte level)
		{
			set("EncryptionLevel", level);
		}

		public void setRotateEncryptionKeyTime(int time)
		{
			set("RotateEncryptionKeyTime", time);
		}

		public void setRotateEncryptionKeyCount(int count)
		{
			set("RotateEncryptionKeyCount", count);
		}

		public void setUniqueSessionIDSize(int size)
		{
			set("UniqueSessionIDSize", size);
		}

		public void setMode(byte mode)
		{
			set("Mode", mode);
		}

		public void setKeepAliveInterval(int interval)
		{
			set("KeepAliveInterval", interval);
		}

		public void setTTL(short ttl)
		{
			set("TTL", ttl);
		}

		public void setTrafficClass(byte trafficClass)
		{
			set("TrafficClass", trafficClass);
		}

		public void setFlusherInterval(int interval)
		{
			set("FlusherInterval", interval);
		}

		public void setAckWindowSize(int size)
		{
			set("AckWindowSize", size);
		}

		public void setUnAckedWindowSize(int size)
		{
			set("UnAckedWindowSize", size);
		}

		public void setPacketSize(int size)
		{
			set("PacketSize", size);
		}

		public void setMaxOutstandingPackets(int count)
		{
			set("MaxOutstandingPackets", count);
		}

		public void setOutstandingPacketsQueueSize(int size)
		{
			set("OutstandingPacketsQueueSize", size);
		}

		public void setPeakRate(int rate)
		{
			set("PeakRate", rate);
		}
	}
}
