/*
 * Checks the realm import end to end: each test writes a realm XML fragment to a file, runs
 * XMLImport against its own realm with chosen switches, and inspects both the resulting
 * nRealmServer state and the printed output. The helpers pass data one way: the XML builders
 * produce element strings, import or importWith run the import with those strings, and errors
 * pulls the error lines out of what was printed. Later imports in the same test reuse the realm
 * left by earlier ones, so that re-imports can be checked. Console input and output are
 * process-wide, so the tests must not run at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using com.lanritro.nirvana.client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace com.lanritro.nirvana.nAdminAPI.apps.tests
{
	/// <summary>
	/// Runs the import as Main does, each test on a realm of its own and a realm file that it
	/// writes, and checks the realm that the import leaves and what it prints.
	/// </summary>
	public class XMLImportTests
	{
		/// <summary>
		/// Shared by all instances, and xUnit makes a new instance for each test. Each test
		/// therefore gets an unused port for its realm name, and tests that need another realm take
		/// one from here as well.
		/// </summary>
		private static int nextPort = 20000;
		private String rname = "nsp://localhost:" + nextPort++;

		/// <summary>
		/// Looked up again on every access, so it follows rname if rname changes. It only works
		/// once an import has registered a realm under that name.
		/// </summary>
		private nRealmServer realm
		{
			get { return nRealmServer.realms[rname]; }
		}

		private String import(String xml, params String[] switches)
		{
			// Console input is empty, which is enough for imports that prompt for nothing.
			return importWith("", xml, switches);
		}

		/// <summary>
		/// The input is what the import reads from the console. Each SSL interface reads three
		/// lines in order: keystore, truststore and private key password.
		/// </summary>
		private String importWith(String input, String xml, params String[] switches)
		{
			String file = Path.GetTempFileName();
			// The fragment is wrapped in the NirvanaRealm root, so callers pass only the child
			// sets. Several sets may be concatenated at top level.
			File.WriteAllText(file, "<NirvanaRealm>" + xml + "</NirvanaRealm>");
			StringWriter output = new StringWriter();
			TextWriter stdout = Console.Out;
			TextReader stdin = Console.In;
			// Redirecting both streams lets the test capture everything the import prints and feed
			// its prompts. The finally block puts the real streams back and deletes the file even
			// when the import throws.
			Console.SetOut(output);
			Console.SetIn(new StringReader(input));
			try
			{
				// Arguments are the realm name, then the file, then the switches, as on the
				// command line.
				new XMLImport(new String[] { rname, file }.Concat(switches).ToArray());
			}
			finally
			{
				Console.SetOut(stdout);
				Console.SetIn(stdin);
				File.Delete(file);
			}
			return output.ToString();
		}

		// the lines that are neither progress reports nor realm changes: the error messages
		private static List<String> errors(String output)
		{
			// Splitting on '\n' and trimming also removes any '\r'. Blank lines are dropped, and
			// what remains keeps the order in which it was printed.
			return output.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith("realm: ") && !line.Contains(" > ")).ToList();
		}

		private static String socket(String name, int port)
		{
			// Fixed attributes that tests check: backlog 50 and an alias of "a" plus the port, so
			// port 2 gives "a2".
			return "<RealmInterface name='" + name + "' adapter='0.0.0.0' port='" + port + "' autostart='true' advertise='true' authtime='5000' backlog='50' alias='a" + port + "' />";
		}

		private static String ssl(String name, int port, String ciphers)
		{
			return socket(name, port) + "<RealmInterfaceSSLConfig certificateAlias='cert' keyStorePath='/k.jks' trustStorePath='/t.jks' enableClientValidation='true' /><RealmInterfaceSupportedCipherSet>" + ciphers + "</RealmInterfaceSupportedCipherSet>";
		}

		private static String plugin(String name, String mount, String entryName, String value)
		{
			// One plugin with one config entry. For example, ("REST", "/rest", "Timeout", "30") is
			// expected to print as "REST on /rest {Timeout=30}".
			return "<RealmInterfacePlugin><RealmInterfacePluginEntry name='" + name + "' mountPoint='" + mount + "'><PluginConfigEntry name='" + entryName + "' description='d' value='" + value + "' /></RealmInterfacePluginEntry></RealmInterfacePlugin>";
		}

		private static String multicast(String crc, String encryption, String ack)
		{
			// The three arguments become element text rather than attributes. PacketTTL 4 is
			// expected to end up as the short TTL value 4.
			return "<RealmMulticastConfiguration><RealmMulticastConfigurationEntry><RealmMulticastBasicConfigurationEntry MulticastAddress='239.0.0.1' AdapterAddress='127.0.0.1' AdapterBufferSize='4096' useforDatagroups='true' />"
				+ "<RealmMulticastSecurityConfigurationEntry SessionIDSize='8'><CRCtype>" + crc + "</CRCtype><encryptionlevel>" + encryption + "</encryptionlevel></RealmMulticastSecurityConfigurationEntry>"
				+ "<RealmMulticastAdvancedConfigurationEntry PacketTTL='4' PacketSize='1400'><ACKmode>" + ack + "</ACKmode></RealmMulticastAdvancedConfigurationEntry></RealmMulticastConfigurationEntry></RealmMulticastConfiguration>";
		}

		private static String topic(String name, String type, String permissions)
		{
			// TTL 1000, capacity 50 and EID 7 are fixed. The permissions string goes inside the
			// ChannelPermissionSet, so an empty string gives an empty set.
			return "<ChannelEntry><ChannelAttributesEntry name='" + name + "' TTL='1000' capacity='50' type='" + type + "' clusterWide='true' jmsEngine='true' EID='7' /><ChannelPermissionSet>" + permissions + "</ChannelPermissionSet></ChannelEntry>";
		}

		private static String queue(String name, String permissions)
		{
			// Includes its own QueueSet wrapper, so it is appended next to a ChannelSet rather
			// than inside one.
			return "<QueueSet><QueueEntry><ChannelAttributesEntry name='" + name + "' TTL='0' capacity='20' type='PERSISTENT_TYPE' /><StorePropertiesEntry SyncOnEachWrite='true' Priority='5' /><QueuePermissionSet>" + permissions + "</QueuePermissionSet></QueueEntry></QueueSet>";
		}

		private nLeafNode node(String name)
		{
			// Fails when the import created no node with that name.
			return realm.nodes[name];
		}

		private nInterface iface(String name)
		{
			// Single also fails when two interfaces share the name, so this checks that no
			// duplicate was added.
			return realm.interfaces.Single(i => i.name == name);
		}

		[Fact]
		public void UsageIsPrintedAndExitsWithOneWithoutArguments()
		{
			// Runs the built program as a separate process with no arguments. Its exit code and
			// standard output are real, not redirected by importWith.
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "nimportrealmxml.dll"));
			start.RedirectStandardOutput = true;
			using (Process process = Process.Start(start))
			{
				String output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				Assert.Equal(1, process.ExitCode);
				Assert.Contains("nimportrealmxml <rname> <file_name>", output);
			}
		}

		[Fact]
		public void MalformedFileOrRnameChangesNothing()
		{
			// The unclosed RealmSet makes the document not well-formed. "There is an error in XML
			// document" is the XmlSerializer message. The group that comes before the error must
			// not be registered, although the realm itself is reached.
			String output = import("<RealmSecurityGroupSet><RealmSecurityGroup><RealmSecurityGroupEntry groupname='g' /></RealmSecurityGroup></RealmSecurityGroupSet><RealmSet>", "-all");
			Assert.Contains("There is an error in XML document", output);
			Assert.Empty(realm.groups);

			// A name without a protocol must be rejected with the expected-format hint, and no
			// realm must be registered under it.
			rname = "localhost:9000";
			output = import("<RealmSet><RealmEntry name='r' rname='nsp://h:1' /></RealmSet>", "-realms");
			Assert.Contains("protocol://host:port", output);
			Assert.False(nRealmServer.realms.ContainsKey(rname));
		}

		[Fact]
		public void SecurityGroupsAreRegisteredWithMembersAndReferences()
		{
			// A reference to a group not yet registered creates it, so operators exists with no
			// members and guests exists before its own entry. That entry then fails with
			// registerSecurityGroup's "already exists" message, but its member bob is still added,
			// and the import goes on.
			String output = import("<RealmSecurityGroupSet>"
				+ "<RealmSecurityGroup><RealmSecurityGroupEntry groupname='admins' /><SecurityGroupSubjectEntry name='alice' host='h1' /><SecurityGroupReferenceEntry groupname='operators' /><SecurityGroupReferenceEntry groupname='guests' /></RealmSecurityGroup>"
				+ "<RealmSecurityGroup><RealmSecurityGroupEntry groupname='guests' /><SecurityGroupSubjectEntry name='bob' host='h2' /></RealmSecurityGroup>"
				+ "</RealmSecurityGroupSet>", "-channelacls");
			// Member order follows the file: the subject as name@host, then the referenced group
			// names.
			Assert.Equal(new[] { "alice@h1", "operators", "guests" }, realm.groups["admins"].members);
			Assert.Empty(realm.groups["operators"].members);
			Assert.Equal(new[] { "bob@h2" }, realm.groups["guests"].members);
			Assert.Equal(new[] { "Security group guests already exists" }, errors(output));
		}

		/// <summary>
		/// Bob's empty host cannot pass nACL.add's check. The tests expect the entry to be left out
		/// without any error line. fullControl maps to FullPrivileges and useAdminAPI to
		/// UseAdminAPI.
		/// </summary>
		private const String realmPermissions = "<RealmPermissionSet><RealmACLEntry name='alice' host='h1' connectToRealm='true' fullControl='true' /><RealmACLEntry name='bob' host='' connectToRealm='true' />"
			+ "<RealmGroupACLEntry groupname='operators' connectToRealm='true' useAdminAPI='true' /></RealmPermissionSet>";

		[Fact]
		public void RealmAclEntriesAreCommittedAndInvalidOnesSkipped()
		{
			String output = import(realmPermissions, "-realmacl");
			Assert.Empty(errors(output));
			// Keys are sorted by the SortedDictionary, not by file order.
			Assert.Equal(new[] { "alice@h1", "operators" }, realm.acl.entries.Keys);
			Assert.Equal(true, realm.acl.entries["alice@h1"].values["FullPrivileges"]);
			Assert.Equal(true, realm.acl.entries["operators"].values["UseAdminAPI"]);
			// A group entry keeps its nSecurityGroup, so its key is the bare group name.
			Assert.NotNull(realm.acl.entries["operators"].group);
		}

		[Fact]
		public void RealmAclReimportOverwritesUserAndGroupEntries()
		{
			import(realmPermissions, "-realmacl");
			// nACL.add would throw for the same keys, so the second import must overwrite existing
			// entries in place. The count of 2 shows nothing was duplicated.
			String output = import(realmPermissions.Replace("fullControl='true'", "fullControl='false'").Replace("useAdminAPI='true'", "useAdminAPI='false'"), "-realmacl");
			Assert.Empty(errors(output));
			Assert.Equal(false, realm.acl.entries["alice@h1"].values["FullPrivileges"]);
			Assert.Equal(false, realm.acl.entries["operators"].values["UseAdminAPI"]);
			Assert.Equal(2, realm.acl.entries.Count);
		}

		[Fact]
		public void RealmAclOfGroupEntriesAloneIsCommittedAndAnAbsentOneIsReported()
		{
			import("<RealmPermissionSet><RealmGroupACLEntry groupname='operators' connectToRealm='true' /></RealmPermissionSet>", "-realmacl");
			Assert.Equal(new[] { "operators" }, realm.acl.entries.Keys);

			// -realmacl with no RealmPermissionSet in the file only prints a notice. The ACL from
			// the first import and the other switches are left to work.
			String output = import("<RealmSet><RealmEntry name='r1' rname='nsp://h1:1' /></RealmSet>", "-realmacl", "-realms");
			Assert.Empty(errors(output));
			Assert.Contains("No realm permissins to load", output);
			Assert.Equal(new[] { "r1" }, realm.knownRealms.Select(r => r.name));
		}

		private String cluster(String member)
		{
			// m1 is this test's realm and m2 the given one. Site s1 holds both members and s2 only
			// m2.
			return "<ClusterSet><ClusterEntry name='c1'><ClusterMember name='m1' rname='" + rname + "' /><ClusterMember name='m2' rname='" + member + "' />"
				+ "<ClusterSite name='s1'><SiteMember name='m1' /><SiteMember name='m2' /></ClusterSite><ClusterSite name='s2'><SiteMember name='m2' /></ClusterSite></ClusterEntry></ClusterSet>";
		}

		[Fact]
		public void ClusterIsCreatedWithMembersAndSites()
		{
			// A fresh port, so the member realm is new and is registered by the import itself.
			String member = "nsp://otherhost:" + nextPort++;
			String output = import(cluster(member), "-cluster");
			Assert.Empty(errors(output));
			// Exactly one creation report, although both members end up holding the cluster.
			Assert.Single(output.Split('\n'), line => line.StartsWith("realm: cluster created"));
			nClusterNode c1 = realm.clusters["c1"];
			// Both realms must hold the same cluster object, not two copies.
			Assert.Same(c1, nRealmServer.realms[member].clusters["c1"]);
			Assert.Equal(new[] { rname, member }, c1.members);
			Assert.Equal(new[] { "m1", "m2" }, c1.sites["s1"].members);
			Assert.Equal(new[] { "m2" }, c1.sites["s2"].members);
		}

		[Fact]
		public void NoclusterWinsOverAll()
		{
			// -nocluster must hold even though -all is given. The empty RealmPermissionSet keeps
			// the realm ACL step from failing.
			String output = import("<RealmPermissionSet />" + cluster("nsp://otherhost:" + nextPort++), "-nocluster", "-all");
			Assert.Empty(errors(output));
			Assert.Contains("Cluster configuration not being loaded", output);
			Assert.Empty(realm.clusters);
		}

		[Fact]
		public void KnownRealmsAreAddedWithMountPoints()
		{
			// Mount points: 'sub/area' gains a leading slash, '/top' is kept, and a missing
			// attribute gives null. The nhp rname shows that the protocol is kept as given.
			String output = import("<RealmSet><RealmEntry name='r1' rname='nsp://h1:1' mountpoint='sub/area' /><RealmEntry name='r2' rname='nhp://h2:2' mountpoint='/top' /><RealmEntry name='r3' rname='nsp://h3:3' /></RealmSet>", "-realms");
			Assert.Empty(errors(output));
			Assert.Equal(new[] { "r1", "r2", "r3" }, realm.knownRealms.Select(r => r.name));
			Assert.Equal(new[] { "nhp://h2:2" }, realm.knownRealms[1].rnames);
			Assert.Equal(new[] { "/sub/area", "/top", null }, realm.knownRealms.Select(r => r.mountPoint));
		}

		[Fact]
		public void EmptyRnameSkipsOnlyItsKnownRealm()
		{
			import("<RealmSet><RealmEntry name='r1' rname='nsp://h1:1' /><RealmEntry name='r2' rname='' /><RealmEntry name='r3' rname='nsp://h3:3' /></RealmSet>", "-realms");
			// The empty rname drops r2 alone, and r1 and r3 keep their order.
			Assert.Equal(new[] { "r1", "r3" }, realm.knownRealms.Select(r => r.name));
		}

		[Fact]
		public void RealmConfigurationItemsAreSetAndCommitted()
		{
			String output = import("<RealmConfiguration><ConfigGroup name='GlobalValues'><ConfigItem name='MaxNoOfConnections' value='500' /></ConfigGroup></RealmConfiguration>", "-realmcfg");
			Assert.Empty(errors(output));
			Assert.Equal("500", realm.configGroups["GlobalValues"].find("MaxNoOfConnections").Value);
			// An item not named in the file keeps the realm's existing value.
			Assert.Equal("5000", realm.configGroups["GlobalValues"].find("StatusBroadcast").Value);
		}

		[Fact]
		public void ReadOnlyConfigurationGroupIsLeftAndUnknownOneSkipped()
		{
			// Group order matters here. The read-only group comes first and the unknown one
			// second, so the ConnectionConfig change shows that processing goes on past both.
			String output = import("<RealmConfiguration><ConfigGroup name='Environment'><ConfigItem name='OSName' value='Other' /></ConfigGroup><ConfigGroup name='Unknown'><ConfigItem name='x' value='1' /></ConfigGroup>"
				+ "<ConfigGroup name='ConnectionConfig'><ConfigItem name='KeepAlive' value='1' /></ConfigGroup></RealmConfiguration>", "-realmcfg");
			Assert.Empty(errors(output));
			Assert.Contains("Configuration group Environment is read only", output);
			// The read-only group keeps the realm's own value.
			Assert.Equal("Linux", realm.configGroups["Environment"].find("OSName").Value);
			Assert.False(realm.configGroups.ContainsKey("Unknown"));
			Assert.Equal("1", realm.configGroups["ConnectionConfig"].find("KeepAlive").Value);
		}

		[Fact]
		public void InterfacesOfEveryKindAreAdded()
		{
			// Six input lines for two SSL interfaces: ks1, ts1 and pk1 go to nsps0, then ks2, ts2
			// and pk2 go to nhps0, in file order.
			String output = importWith("ks1\nts1\npk1\nks2\nts2\npk2\n", "<RealmInterfaces>" + multicast("MD5", "AES-256", "BROADCAST")
				+ "<RealmSHMConfiguration><RealmSHMConfigurationEntry timeout='100' buffersize='2048' directory='/shm' /></RealmSHMConfiguration>"
				+ "<RealmNSPInterface><RealmNSPInterfaceEntry>" + socket("nsp0", 1) + "</RealmNSPInterfaceEntry></RealmNSPInterface>"
				+ "<RealmNHPInterface><RealmNHPInterfaceEntry>" + socket("nhp0", 2) + "<JavascriptConfigEntry EnableWebSockets='true' AjaxLPIdleDelay='900'><CustomHeadersConfig><CustomHeadersConfigEntry Key='X-K' Value='v' UserAgents='*' /></CustomHeadersConfig></JavascriptConfigEntry></RealmNHPInterfaceEntry></RealmNHPInterface>"
				+ "<RealmNSPSInterface><RealmNSPSInterfaceEntry>" + ssl("nsps0", 3, "<RealmInterfaceSupportedCipher name='C1' /><RealmInterfaceSupportedCipher name='C2' />") + "</RealmNSPSInterfaceEntry></RealmNSPSInterface>"
				+ "<RealmNHPSInterface><RealmNHPSInterfaceEntry EnableNativeComet='true'>" + ssl("nhps0", 4, "<RealmInterfaceSupportedCipher name='C3' />") + "</RealmNHPSInterfaceEntry></RealmNHPSInterface>"
				+ "</RealmInterfaces>", "-interfaces");
			Assert.Empty(errors(output));
			nSettings mc = realm.multicast.Single();
			Assert.Equal("239.0.0.1", mc.values["MulticastAddress"]);
			Assert.Equal((short) 4, mc.values["TTL"]);
			// The shared-memory interface gets the name shm0 since the file gives it none.
			// Interfaces are listed in the order the file declares them.
			Assert.Equal(new[] { "shm0", "nsp0", "nhp0", "nsps0", "nhps0" }, realm.interfaces.Select(i => i.name));
			Assert.Equal("/shm", iface("shm0").values["DirectoryPath"]);
			Assert.Equal(true, iface("shm0").values["Autostart"]);
			Assert.Equal(50, iface("nsp0").values["Backlog"]);
			// Value types differ by setting: Backlog is an int and AjaxLPIdleDelay a long.
			// Assert.Equal on boxed values compares the types too.
			Assert.Equal(900L, iface("nhp0").values["AjaxLPIdleDelay"]);
			Assert.Equal("X-K: v for *", ((IEnumerable) iface("nhp0").values["CustomHeaders"]).Cast<Object>().Single().ToString());
			nSSLInterface nsps = (nSSLInterface) iface("nsps0");
			Assert.Equal(new[] { "C1", "C2" }, nsps.values["EnabledCiphers"]);
			Assert.Equal(new[] { "ks1", "ts1", "pk1" }, new[] { nsps.keyStorePassword, nsps.trustStorePassword, nsps.privateKeyPassword });
			nSSLInterface nhps = (nSSLInterface) iface("nhps0");
			Assert.Equal(true, nhps.values["NativeCometAllowed"]);
			Assert.Equal("/k.jks", nhps.getKeyStore());
			Assert.Equal(new[] { "ks2", "ts2", "pk2" }, new[] { nhps.keyStorePassword, nhps.trustStorePassword, nhps.privateKeyPassword });
		}

		[Theory]
		[InlineData("NONE", "NONE", "ACK-WINDOW", 0, 0)]
		[InlineData("CRC", "AES-128", "NACK-WINDOW", 1, 1)]
		[InlineData("MD5", "AES-192", "BROADCAST", 2, 2)]
		[InlineData("SHA", "AES-256", "BROADCAST", 3, 2)]
		public void MulticastCrcEncryptionAndAckModeAreMapped(String crc, String encryption, String ack, int expected, int mode)
		{
			import("<RealmInterfaces>" + multicast(crc, encryption, ack) + "</RealmInterfaces>", "-interfaces");
			nSettings mc = realm.multicast.Single();
			// GetValueOrDefault gives null for an unmapped value, which fails against the expected
			// byte. The CRC names NONE, CRC, MD5 and SHA map to 0 to 3, and the encryption levels
			// NONE and AES-128, -192 and -256 map to the same numbers.
			Assert.Equal((byte) expected, mc.values.GetValueOrDefault("CRCType"));
			Assert.Equal((byte) expected, mc.values.GetValueOrDefault("EncryptionLevel"));
			// ACK-WINDOW maps to 0, NACK-WINDOW to 1 and BROADCAST to 2, so the last two rows
			// share mode 2.
			Assert.Equal((byte) mode, mc.values.GetValueOrDefault("Mode"));
		}

		[Fact]
		public void PluginsAreSetOnHttpAndHttpsInterfaces()
		{
			// Three input lines cover the one SSL interface's passwords. Plugins are applied only
			// because -plugins is given.
			String output = importWith("a\nb\nc\n", "<RealmInterfaces><RealmNHPInterface><RealmNHPInterfaceEntry>" + socket("nhp0", 2) + plugin("FileServer", "/files", "BasePath", "/www") + "</RealmNHPInterfaceEntry></RealmNHPInterface>"
				+ "<RealmNHPSInterface><RealmNHPSInterfaceEntry>" + ssl("nhps0", 4, "") + plugin("REST", "/rest", "Timeout", "30") + "</RealmNHPSInterfaceEntry></RealmNHPSInterface></RealmInterfaces>", "-interfaces", "-plugins");
			Assert.Empty(errors(output));
			// Plugins are kept as an ArrayList of nPluginConfiguration, one for each plugin entry.
			nPluginConfiguration files = (nPluginConfiguration) ((ArrayList) iface("nhp0").values["Plugins"])[0];
			Assert.Equal("/files", files.mountPoint);
			Assert.Equal("BasePath=/www", files.entries.Single().ToString());
			nPluginConfiguration rest = (nPluginConfiguration) ((ArrayList) iface("nhps0").values["Plugins"])[0];
			Assert.Equal("REST on /rest {Timeout=30}", rest.ToString());
		}

		[Fact]
		public void HttpInterfaceOnTheRealmGetsOnlyThePlugins()
		{
			import("<RealmInterfaces><RealmNHPInterface><RealmNHPInterfaceEntry>" + socket("nhp0", 2) + "</RealmNHPInterfaceEntry></RealmNHPInterface></RealmInterfaces>", "-interfaces");
			// The same interface name comes back with port 8 and a plugin. The existing interface
			// must keep port 2 and alias a2 and receive only the plugin, reported as a
			// modification rather than an addition.
			String output = import("<RealmInterfaces><RealmNHPInterface><RealmNHPInterfaceEntry>" + socket("nhp0", 8) + plugin("P", "/p", "k", "v") + "</RealmNHPInterfaceEntry></RealmNHPInterface></RealmInterfaces>", "-interfaces", "-plugins");
			Assert.Empty(errors(output));
			nSocketInterface nhp = (nSocketInterface) realm.interfaces.Single();
			Assert.Equal(2, nhp.getPort());
			Assert.Equal("a2", nhp.values["AdapterAlias"]);
			Assert.Single((ArrayList) nhp.values["Plugins"]);
			Assert.Contains("realm: interface modified: nhp0", output);
		}

		[Fact]
		public void ViaListsGetUserAndGroupEntries()
		{
			String via = "<InterfacePermissionSet><InterfaceACLEntry name='alice' host='h1' /><InterfaceGroupACLEntry groupname='operators' /></InterfacePermissionSet>";
			// nsp0 has no permission set and must still import. The SSL interface needs three
			// input lines.
			String output = importWith("a\nb\nc\n", "<RealmInterfaces><RealmNSPInterface><RealmNSPInterfaceEntry>" + socket("nsp0", 1) + "</RealmNSPInterfaceEntry><RealmNSPInterfaceEntry>" + socket("nsp1", 5) + via + "</RealmNSPInterfaceEntry></RealmNSPInterface>"
				+ "<RealmNHPSInterface><RealmNHPSInterfaceEntry>" + ssl("nhps0", 4, "") + via.Replace("alice", "bob") + "</RealmNHPSInterfaceEntry></RealmNHPSInterface></RealmInterfaces>", "-interfaces", "-via");
			Assert.Empty(errors(output));
			Assert.Equal(new[] { "alice@h1", "operators" }, iface("nsp1").viaList.entries.Keys);
			// Entries are keyed by getKey, so the group entry is the bare name next to bob@h1.
			Assert.Equal(new[] { "bob@h1", "operators" }, iface("nhps0").viaList.entries.Keys);
		}

		[Fact]
		public void TopicsAreCreatedWithTheirAttributes()
		{
			// capacity becomes MaxEvents, MIXED_TYPE becomes 3 and EID becomes the node's long
			// eid. A store property absent from the file, such as FanoutArchiveTarget, must stay
			// unset.
			String output = import("<ChannelSet><ChannelEntry><ChannelAttributesEntry name='/t' TTL='1000' capacity='50' type='MIXED_TYPE' clusterWide='true' jmsEngine='true' mergeEngine='false' EID='7' />"
				+ "<StorePropertiesEntry HonorCapacityWhenFull='true' SyncBatchTime='30' ClientMergeEngineClassname='M' ReadBufferSize='512' Priority='6' />"
				+ "<ChannelKeySet><ChannelKeyEntry keyName='k1' keyDepth='1' /><ChannelKeyEntry keyName='k2' keyDepth='2' /></ChannelKeySet></ChannelEntry></ChannelSet>", "-channels");
			Assert.Empty(errors(output));
			nLeafNode t = node("/t");
			Assert.False(t.queue);
			Assert.Equal(7L, t.eid);
			Assert.Equal(1000L, t.attributes.values["TTL"]);
			Assert.Equal(50L, t.attributes.values["MaxEvents"]);
			Assert.Equal(3, t.attributes.values["Type"]);
			Assert.Equal(true, t.attributes.values["ClusterWide"]);
			Assert.Equal(true, t.attributes.values["JMSEngine"]);
			// Each publish key prints as name:depth, in file order.
			Assert.Equal(new[] { "k1:1", "k2:2" }, ((nChannelPublishKeys[]) t.attributes.values["PublishKeys"]).Select(k => k.ToString()));
			nStoreProperties store = t.attributes.properties;
			Assert.True(store.getHonorCapacityWhenFull());
			Assert.Equal(30L, store.values["SyncBatchTime"]);
			Assert.Equal("M", store.values["ClientMergeEngineClassname"]);
			Assert.False(store.values.ContainsKey("FanoutArchiveTarget"));
			Assert.Equal(6, store.values["Priority"]);
		}

		[Theory]
		[InlineData("RELIABLE_TYPE", 1)]
		[InlineData("PERSISTENT_TYPE", 2)]
		[InlineData("MIXED_TYPE", 3)]
		[InlineData("reliable", -1)]
		public void TopicTypeIsMapped(String type, int expected)
		{
			import("<ChannelSet>" + topic("/t", type, "") + "</ChannelSet>", "-channels");
			// -1 stands for "Type not set": the lowercase name matches no mapping. The cast to
			// Object lets the null case and the boxed int share one assertion.
			Assert.Equal(expected < 0 ? null : (Object) expected, node("/t").attributes.values.GetValueOrDefault("Type"));
		}

		/// <summary>
		/// subscribe maps to Read and publish to Write.
		/// </summary>
		private const String topicPermissions = "<ChannelACLEntry name='alice' host='h1' subscribe='true' publish='true' /><ChannelGroupACLEntry groupname='operators' subscribe='true' />";

		[Fact]
		public void TopicIsCreatedWithItsAcl()
		{
			String output = import("<ChannelSet>" + topic("/t", "RELIABLE_TYPE", topicPermissions) + "</ChannelSet>", "-channels", "-channelacls");
			Assert.Empty(errors(output));
			nACL acl = node("/t").acl;
			Assert.Equal(new[] { "alice@h1", "operators" }, acl.entries.Keys);
			Assert.Equal(true, acl.entries["alice@h1"].values["Write"]);
			Assert.Equal(true, acl.entries["operators"].values["Read"]);
		}

		[Fact]
		public void TopicAndQueueWithoutPermissionSetAreCreatedWithAnEmptyAcl()
		{
			// The ACL switches are on but neither node has a permission set. Both must still be
			// created, with empty ACLs.
			String output = import("<ChannelSet><ChannelEntry><ChannelAttributesEntry name='/t' type='RELIABLE_TYPE' /></ChannelEntry></ChannelSet><QueueSet><QueueEntry><ChannelAttributesEntry name='/q' type='PERSISTENT_TYPE' /></QueueEntry></QueueSet>",
				"-channels", "-channelacls", "-queues", "-queueacls");
			Assert.Empty(errors(output));
			Assert.Empty(node("/t").acl.entries);
			Assert.Empty(node("/q").acl.entries);
		}

		[Fact]
		public void ExistingTopicAndQueueGetTheirAclUpdatedAndAreNotCreatedAgain()
		{
			String queuePermissions = "<QueueACLEntry name='bob' host='h2' pop='true' />";
			import("<ChannelSet>" + topic("/t", "RELIABLE_TYPE", topicPermissions) + "</ChannelSet>" + queue("/q", queuePermissions), "-channels", "-channelacls", "-queues", "-queueacls");
			nLeafNode t = node("/t");
			nLeafNode q = node("/q");
			// The second import changes alice's publish right and adds carol for the topic, and
			// adds a group entry for the queue. Existing nodes must be reused, never recreated,
			// and their ACLs updated.
			String output = import("<ChannelSet>" + topic("/t", "RELIABLE_TYPE", topicPermissions.Replace("publish='true'", "publish='false'") + "<ChannelACLEntry name='carol' host='h3' />") + "</ChannelSet>"
				+ queue("/q", queuePermissions.Replace("pop='true'", "pop='false'") + "<QueueGroupACLEntry groupname='operators' peek='true' />"), "-channels", "-channelacls", "-queues", "-queueacls");
			Assert.Empty(errors(output));
			Assert.DoesNotContain("created", output);
			Assert.Same(t, node("/t"));
			// Alice is updated in place, carol is added, and operators from the first import
			// stays.
			Assert.Equal(new[] { "alice@h1", "carol@h3", "operators" }, t.acl.entries.Keys);
			Assert.Equal(false, t.acl.entries["alice@h1"].values["Write"]);
			Assert.Same(q, node("/q"));
			Assert.Equal(new[] { "bob@h2", "operators" }, q.acl.entries.Keys);
			Assert.Equal(false, q.acl.entries["bob@h2"].values["Pop"]);

			// Without the ACL switches, the empty permission sets leave the existing ACLs
			// untouched. The check is narrowed to "created: {" since this import does create data
			// group g.
			output = import("<ChannelSet>" + topic("/t", "RELIABLE_TYPE", "") + "</ChannelSet>" + queue("/q", "") + "<DataGroupSet><DataGroupEntry><DataGroupAttributesEntry name='g' /></DataGroupEntry></DataGroupSet>", "-channels", "-queues", "-datagroups");
			Assert.Empty(errors(output));
			Assert.DoesNotContain("created: {", output);
			Assert.Same(t, node("/t"));
			Assert.True(realm.dataGroups.ContainsKey("g"));
		}

		private static String joined(int hopcount, String filter, String purge)
		{
			// /b is declared after /a in the same file, so the join can only be made once both
			// channels exist. /missing names no channel in the file.
			return "<ChannelSet><ChannelEntry><ChannelAttributesEntry name='/a' type='RELIABLE_TYPE' /><ChannelJoinSet><ChannelJoinEntry to='/b' hopcount='" + hopcount + "' filter='" + filter + "' allowPurge='" + purge + "' />"
				+ "<ChannelJoinEntry to='/missing' hopcount='1' /></ChannelJoinSet></ChannelEntry><ChannelEntry><ChannelAttributesEntry name='/b' type='RELIABLE_TYPE' /></ChannelEntry></ChannelSet>";
		}

		[Fact]
		public void JoinIsMadeWithHopCountFilterAndPurge()
		{
			// &gt; is decoded by the XML parser, so the filter is stored as "x > 1".
			String output = import(joined(3, "x &gt; 1", "true"), "-channels", "-joins");
			Assert.Empty(errors(output));
			// Single shows that the join to /missing is dropped, and the errors check shows it
			// prints no error line.
			nJoin join = node("/a").joins.Values.Single();
			Assert.Equal("/b", join.to);
			Assert.Equal(3, join.hopCount);
			Assert.Equal("x > 1", join.filter);
			Assert.True(join.allowPurge);
		}

		[Fact]
		public void ExistingJoinIsRebuiltFromTheFile()
		{
			import(joined(3, "x", "true"), "-channels", "-joins");
			// Only -joins is given, so the channels from the first import are reused. The existing
			// join must be deleted and rebuilt with hop count 5, filter y and purge false, still
			// keyed by its target /b.
			String output = import(joined(5, "y", "false"), "-joins");
			Assert.Empty(errors(output));
			Assert.Contains("realm: join deleted: /a > /b", output);
			nJoin join = node("/a").joins["/b"];
			Assert.Equal(new Object[] { 5, "y", false }, new Object[] { join.hopCount, join.filter, join.allowPurge });
		}

		[Fact]
		public void QueueIsCreatedWithAttributesStoreAndAcl()
		{
			// For queues, pop and push map to Write, peek maps to Read, and PERSISTENT_TYPE maps
			// to 2.
			String output = import(queue("/q", "<QueueACLEntry name='bob' host='h2' pop='true' push='true' /><QueueGroupACLEntry groupname='operators' peek='true' />"), "-queues", "-queueacls");
			Assert.Empty(errors(output));
			nLeafNode q = node("/q");
			Assert.True(q.queue);
			Assert.Equal(20L, q.attributes.values["MaxEvents"]);
			Assert.Equal(2, q.attributes.values["Type"]);
			Assert.Equal(true, q.attributes.properties.values["SyncOnEachWrite"]);
			Assert.Equal(new[] { "bob@h2", "operators" }, q.acl.entries.Keys);
			Assert.Equal(true, q.acl.entries["bob@h2"].values["Write"]);
			Assert.Equal(true, q.acl.entries["operators"].values["Read"]);
		}

		[Fact]
		public void TopicsAndQueuesWithoutAclSwitchesIgnoreTheirGroupEntries()
		{
			// The permission sets are present, but without -channelacls and -queueacls no entry of
			// either ACL is applied.
			String output = import("<ChannelSet>" + topic("/t", "RELIABLE_TYPE", topicPermissions) + "</ChannelSet>" + queue("/q", "<QueueGroupACLEntry groupname='operators' peek='true' />"), "-channels", "-queues");
			Assert.Empty(errors(output));
			Assert.Empty(node("/t").acl.entries);
			Assert.Empty(node("/q").acl.entries);
		}

		[Fact]
		public void DataGroupsAreCreatedWithPublishersConflationAndNesting()
		{
			// 'all' nests 'europe', which is declared after it, so nested groups must be resolved
			// once all groups exist. DROP_EVENTS_TYPE maps to conflation type 0 and MERGE to 1.
			String output = import("<DataGroupSet><DataGroupEntry><DataGroupAttributesEntry name='all' multicastenabled='true' priority='4' /><ConflationAttributesEntry type='DROP_EVENTS_TYPE' interval='500' />"
				+ "<DataGroupPublisherEntry name='alice' host='h1' /><NestedGroupEntry name='europe' /></DataGroupEntry>"
				+ "<DataGroupEntry><DataGroupAttributesEntry name='europe' priority='2' /><ConflationAttributesEntry type='MERGE' interval='9' /></DataGroupEntry>"
				+ "<DataGroupEntry><DataGroupAttributesEntry name='plain' /></DataGroupEntry></DataGroupSet>", "-datagroups");
			Assert.Empty(errors(output));
			nDataGroup all = realm.dataGroups["all"];
			Assert.True(all.multicast);
			Assert.Equal(4, all.priority);
			Assert.Equal(new[] { 0, 500 }, new[] { all.conflation.type, all.conflation.interval });
			Assert.Equal(new[] { "alice@h1" }, all.publishers);
			// The nested group must be the same nDataGroup held by the realm, not a copy.
			Assert.Equal(new[] { realm.dataGroups["europe"] }, all.groups);
			Assert.Equal(1, realm.dataGroups["europe"].conflation.type);
			// A group with no ConflationAttributesEntry has no conflation settings at all.
			Assert.Null(realm.dataGroups["plain"].conflation);
		}
	}
}
