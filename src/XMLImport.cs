/*
 * Connects to one realm, reads an XML file into a NirvanaRealm object graph with XmlSerializer,
 * and pushes the chosen sections of that graph onto the live realm through the admin API. The
 * constructor does all the work: getOptions sets the realm URL, the file name and the per-section
 * flags, and then each enabled stage runs in a fixed order. Later stages depend on earlier ones:
 * security groups come before any group ACL entries, topics before joins, and interfaces before
 * their VIA lists. The node and realm fields are shared by every stage. Any exception ends the run
 * with only its message printed, and the connection is closed in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using com.lanritro.nirvana.client;
using com.lanritro.nirvana.nAdminAPI.xml;
namespace com.lanritro.nirvana.nAdminAPI.apps
{
	/// <summary>
	/// This program imports into an existing Enterprise Server REALM the REALM
	/// data which is stored in an XML file which complies with the REALM XML schema
	/// definition.  A sample XML file can be pulled from Enterprise Server by using the nldumprealmxml
	/// utility.
	/// </summary>
	public class XMLImport
	{
		/// <summary>
		/// name of the realm to connect to
		/// </summary>
		private String realmUrl;
		/// <summary>
		/// the realm node used to query attributes
		/// </summary>
		private nRealmNode node;
		/// <summary>
		/// name of the file to load
		/// </summary>
		private string fileName;

		// flag for the areas of realm configuration to import
		/// <summary>
		/// import realm configuration
		/// </summary>
		internal bool realms;
		/// <summary>
		/// import cluster configuration
		/// </summary>
		internal bool cluster;
		/// <summary>
		/// import realm acl configuration
		/// </summary>
		private bool realmAcl;
		/// <summary>
		/// import realm configuration configuration
		/// </summary>
		private bool realmCfg;
		/// <summary>
		/// import channels configuration
		/// </summary>
		private bool channels;
		/// <summary>
		/// import data group configuration
		/// </summary>
		private bool datagroups;
		/// <summary>
		/// import channel acl configuration
		/// </summary>
		private bool channelAcls;
		/// <summary>
		/// import joins configuration
		/// </summary>
		private bool joins;
		/// <summary>
		/// import queues configuration
		/// </summary>
		private bool queues;
		/// <summary>
		/// import queue acl configuration
		/// </summary>
		private bool queueAcls;
		/// <summary>
		/// import interface configuration
		/// </summary>
		private bool interfaces;
		/// <summary>
		/// import interface plugin configuration
		/// </summary>
		private bool iplugins;
		/// <summary>
		/// import interface via list configuration
		/// </summary>
		private bool via;
		/// <summary>
		/// import scheduler configuration
		/// </summary>
		private bool scheduler;
		/// <summary>
		/// the root realm xml element
		/// </summary>
		private NirvanaRealm realm;

		/// <summary>
		/// Constructor for the import, parses the args and starts the import. 
		/// </summary>
		/// <param name="args">
		/// Array of arguments and settings.
		/// </param>
		public XMLImport(String[] args)
		{
			// Every stage runs inside this one try, so an exception that escapes any import method
			// skips all the stages after it. Many methods catch per-entry errors themselves, print
			// them and carry on, so only errors outside those inner handlers reach the catch
			// below.
			try
			{
				// Must run first, because it fills realmUrl, fileName and every section flag that
				// the rest of the constructor reads. With fewer than two arguments it prints usage
				// and exits the process with code 1, so the connection code is never reached.
				getOptions(args);

				report("Connecting to " + realmUrl);
				// The session attributes come only from the URL in the first argument. The
				// resulting node is the single realm connection that every import method uses
				// through the node field.
				nSessionAttributes attribs = new nSessionAttributes(realmUrl);
				node = new nRealmNode(attribs);
				// Runs before any lookup on the node, so the later findNode, findConfigGroup and
				// findInterface calls all happen after this call returns.
				node.waitForEntireNameSpace(5000);

				using StreamReader reader = new StreamReader(fileName);
				// XmlSerializer maps the file onto the generated NirvanaRealm types. Array members
				// whose elements are absent from the file normally come back null rather than
				// empty, which is why almost every stage below tests its section for null first.
				XmlSerializer ser = new XmlSerializer(typeof(NirvanaRealm));
                realm = (NirvanaRealm) ser.Deserialize(reader);

                // Security groups are registered whenever any ACL flag is set. This lets realm,
                // topic and queue group entries created later refer to groups that already exist
                // on the realm.
                if (realmAcl || channelAcls || queueAcls)
                {
                    report("Importing security groups.");
                    importSecurityGroups(realm, node);
                    report("Imported security groups.");
                }

				if (realmAcl) 
				{
					// The null-conditional operator yields a null list when the file has no realm
					// permission set, instead of throwing.
					RealmACLEntry[] list = realm. RealmPermissionSet?.RealmACLEntry;

					// Either user entries or group entries are enough to enter this branch.
					// importRealmACL returns at once on a null list, so a file with only group
					// entries still reaches the group import below.
					if (list!=null || realm. RealmPermissionSet?.RealmGroupACLEntry!=null) 
					{  
						report("Importing Realm ACLs");
						importRealmACL(list);
						// Dereferencing RealmPermissionSet without ?. is sound here, because
						// reaching this branch means one of its two arrays was non-null, so the
						// set itself exists.
						if (realm. RealmPermissionSet.RealmGroupACLEntry!=null)
							importRealmGroupACL(realm. RealmPermissionSet.RealmGroupACLEntry);
						report("Imported Realm ACLs");
					} 
					else 
					{
						report("No realm permissins to load");
					} 

				}

				// The cluster flag may already have been cleared by -nocluster in getOptions, even
				// when -all was given.
				if (cluster) 
				{
					ClusterEntry[] entries = realm.ClusterSet;
					if (entries != null) 
					{
						report("Importing Cluster configuration");
						importClusters(entries, node);
						report("Imported Cluster configuration");
					} 
					else 
					{
						report("No cluster configuration to load");
					}
				}

				if (realms) 
				{
					// Known-realm entries are applied through the session, each one wrapped in its
					// own error handling inside importRealms.
					RealmEntry[] entries = realm.RealmSet;
					if (entries != null) 
					{
						report("Importing known realms configuration");
						importRealms(entries, node);
						report("Imported known realms configuration");
					} 
					else 
					{
						report("No realm configuration to load");
					}
				}

				if (realmCfg) 
				{
					// Only configuration groups that already exist on the realm are changed, and
					// read-only groups are skipped with a message.
					ConfigGroup[] cfgGrps = realm.RealmConfiguration;
					if (cfgGrps != null) 
					{
						report("Importing Realm configuration");
						importRealmConfig(cfgGrps);
						report("Imported Realm configuration");
					} 
					else 
					{
						report("No realm configuration to load");
					}
				}
				// Interfaces are created here, before the VIA stage near the end, which finds
				// interfaces by name and so needs them to exist.
				if (interfaces) 
				{
					RealmInterfaceSet entries = realm.RealmInterfaces;
					if (entries != null) 
					{
						report("Importing Interface configuration");
						importInterfaces(entries);
						report("Imported Interface configuration");
					} 
					else 
					{
						report("No Interface configuration to load");
					}
				}
				if (channels) 
				{
					// Unlike the earlier stages, a missing topic section becomes an empty array,
					// so importChannels still runs and reports "Imported 0 topics".
					ChannelEntry[] chanList = realm.ChannelSet;
					report("Importing topic configuration");
					if (chanList==null) 
                    {
                        chanList = new ChannelEntry[0];
                    }
                    importChannels(chanList);
                    report("Imported topic configuration");
				} 
				// Joins run after topics because importChannelJoins finds both ends of a join by
				// name, which includes topics created moments earlier by importChannels.
				if (joins) 
				{
					ChannelEntry[] chanList = realm.ChannelSet;
					report("Importing Join configuration");
					if (chanList==null) 
                    {
                        chanList = new ChannelEntry[0];
                    }
                    importChannelJoins(chanList);
                    report("Imported Join configuration");
				} 
				if (queues) 
				{
					report("Importing Queue configuration");
					// A null queue section is swapped for an empty array so that importQueues
					// always runs and both report lines appear.
					QueueEntry[] qList = realm.QueueSet;
                    if (qList == null) 
                    {
                        qList = new QueueEntry[0];
                    }
                    importQueues(qList);
                    report("Imported Queue configuration");
				} 
				if (datagroups) 
				{
					report("Importing DataGroup configuration");
					// importDataGroups takes a List, so the array is copied into one. A missing
					// section gives an empty list and the stage does nothing.
					List<DataGroupEntry> dataGroups = new List<DataGroupEntry>();
					if (realm.DataGroupSet!=null)
						dataGroups = new List<DataGroupEntry>(realm.DataGroupSet);
                    importDataGroups(dataGroups);
                    report("Imported DataGroup configuration");
				}
				if (via) 
				{
					report("Importing Interface VIA configuration");
					// Without an interface section, no VIA lists are set, but both report lines
					// are still printed.
					RealmInterfaceSet iSet = realm.RealmInterfaces;
					if (iSet != null) 
					{
						importInterfaceViaList(iSet);
					}
					report("Imported Interface VIA configuration");
				}
				
			} 
			catch (Exception e) 
			{
				// Only the exception message is written; no stack trace is shown and the process
				// does not signal failure through an exit code.
				Console.WriteLine(e.Message);
			}
			finally
			{
				// node stays null if connecting threw before the assignment. In that case neither
				// the node close nor the session factory shutdown runs.
				if (node!=null) 
				{
					node.close();
					nSessionFactory.shutdown();
				}
			}
		}
	//--------------------------------------------------------------------------------


		/// <summary>
		/// Import the datagroups from the list.
		/// </summary>
		/// <param name="dataGroupList">
		/// A <see cref="List"/>
		/// </param>
		private void importDataGroups(List<DataGroupEntry> dataGroupList) 
		{
			// Runs in two passes. The first loop creates every group and records which ones list
			// nested groups. The second loop links those groups by name, so a nested group may be
			// defined later in the file than the group that contains it.
			Hashtable dataGroups = new Hashtable();
			// Only groups with at least one nested entry get a key here, so the second pass visits
			// just those groups.
			Dictionary<String, NestedGroupEntry[]> nestedGroupReferences = new Dictionary<string, NestedGroupEntry[]>();
			for (int count = 0; count < dataGroupList.Count; count++)
			{
				DataGroupEntry entry = dataGroupList[count];
				DataGroupAttributesEntry attrEntry = entry.DataGroupAttributesEntry;
				// A missing conflation section gives null, and that null is passed straight into
				// createDataGroup.
				nConflationAttributes conflationAttributes = getConflationAttributes(entry.ConflationAttributesEntry);
                
				// The group is created through the node's session using the XML name, multicast
				// flag and priority. The other two arguments are fixed as null and false for every
				// group.
				nDataGroup datagroup = node.getSession().createDataGroup(attrEntry.name, null, conflationAttributes, attrEntry.multicastenabled, false, attrEntry.priority);
                DataGroupPublisherEntry[] publishers =  entry.DataGroupPublisherEntry;
                for (int pCount = 0; publishers!=null && pCount < publishers.Length; pCount++)
                {
                    DataGroupPublisherEntry publisher = publishers[pCount];
                    // Publishers are registered as "name@host", for example "user@hostA", which is
                    // the same subject form used for security group members.
                    String user = publisher.name+ "@" +publisher.host;
                    datagroup.addPublisher(user);
                }
                // Hashtable.Add throws on a key that is already present, so two data groups with
                // the same name in the file end the whole import.
                dataGroups.Add(attrEntry.name, datagroup);
                NestedGroupEntry[] nested = entry.NestedGroupEntry;
                if (nested!=null && nested.Length>0) 
                {
                    nestedGroupReferences.Add(attrEntry.name, nested);    
                }
			}
			foreach (String outerName in nestedGroupReferences.Keys) 
			{
				foreach (NestedGroupEntry entry in nestedGroupReferences[outerName]) 
				{
					nDataGroup outerGroup = (nDataGroup) dataGroups[outerName];
					// The Hashtable indexer gives null for a name that was not created in this
					// run, and that value is then handed to add.
					nDataGroup innerGroup = (nDataGroup) dataGroups[entry.name];
					outerGroup.add(innerGroup);
				}
			}
		}
    
		/// <summary>
		/// Converts the ConflationAttributesEntry to a nConflationAttributes
		/// </summary>
		/// <param name="caentry">
		/// ConflationAttributesEntry to convert
		/// </param>
		/// <returns>
		/// converted nConflationAttributes
		/// </returns>
		private nConflationAttributes getConflationAttributes(ConflationAttributesEntry caentry) 
		{
			// A null section means no conflation, and the caller passes that null on to
			// createDataGroup.
			if (caentry == null)
				return null;
			// The string "DROP_EVENTS_TYPE" selects 0 and every other value selects 1. A null type
			// attribute makes Equals throw a NullReferenceException.
			int type = caentry.type.Equals("DROP_EVENTS_TYPE") ? 0 : 1;
			nConflationAttributes conf = new nConflationAttributes(type, caentry.interval);
			return conf;
		}


		/// <summary>
		/// Program entry point method
		/// </summary>
		/// <param name="args">
		/// Initial arguments for REALM connection and ED loading.
		/// </param>
		static void Main(string[] args)
		{
			// The constructor performs the entire import, so the created object is not kept.
			new XMLImport(args);
		}

		/// <summary>
		/// Parses the command line options
		/// </summary>
		/// <param name="args">
		/// A string array of the command line arguments
		/// </param>
		public virtual void getOptions(String[] args)
		{
			//check to see if any parameters were passed
			if (args == null || args.Length < 2)
			{
				// The realm URL and the file name are both required positional arguments; anything
				// shorter prints usage and exits with code 1.
				Usage();
				Environment.Exit(1);
			}

			// Position matters: the first argument is always the realm URL and the second is
			// always the file path, whatever the remaining arguments are.
			realmUrl = args[0];
			if (realmUrl == null)
			{
				Usage();
				Environment.Exit(1);
			}
			fileName = args[1];
			if (fileName == null)
			{
				Usage();
				Environment.Exit(1);
			}


			//check to see if any parameters were passed
			if (args == null)
			{
				Usage();
				Environment.Exit(1);
			}
			
			// -nocluster is only recorded inside the loop and applied after it, so it wins
			// wherever it appears. For example, "-nocluster -all" still ends with cluster false.
			bool noCluster = false;
			//looping over the options
			for (int counter = 0; counter < args.Length; counter++)
			{
				// Matching uses exact, case-sensitive string equality. Any argument that matches
				// no flag is ignored, and flags can only switch sections on, never off.
				if (args[counter].Equals("-all"))
				{
					realms = true;
					cluster = true;
					realmAcl = true;
					realmCfg = true;
					channels = true;
					channelAcls = true;
					joins = true;
					queues = true;
					queueAcls = true;
					interfaces = true;
					iplugins = true;
					scheduler = true;
					via = true;
					datagroups = true;
				}
				// This is the one negating option; it is handled after the loop instead of here.
				if (args[counter].Equals("-nocluster")) 
				{
					noCluster= true;
				}
				if (args[counter].Equals("-realms"))
				{
					realms = true;
				}
				if (args[counter].Equals("-cluster"))
				{
					cluster = true;
				}
				if (args[counter].Equals("-realmacl"))
				{
					realmAcl = true;
				}
				if (args[counter].Equals("-realmcfg"))
				{
					realmCfg = true;
				}
				if (args[counter].Equals("-channels"))
				{
					channels = true;
				}
				if (args[counter].Equals("-channelacls"))
				{
					channelAcls = true;
				}
				if (args[counter].Equals("-joins"))
				{
					joins = true;
				}
				if (args[counter].Equals("-queues"))
				{
					queues = true;
				}
				if (args[counter].Equals("-queueacls"))
				{
					queueAcls = true;
				}
				if (args[counter].Equals("-interfaces"))
				{
					interfaces = true;
				}
				// The plugin flag affects only HTTP and HTTPS interfaces, and only inside
				// importInterfaces.
				if (args[counter].Equals("-plugins"))
				{
					iplugins = true;
				}
				if (args[counter].Equals("-via"))
				{
					via = true;
				}
				if (args[counter].Equals("-datagroups"))
				{
					datagroups = true;
				}
			}
            // Clearing the cluster flag last means a cluster-only run that also passes -nocluster
            // imports no cluster configuration.
            if (noCluster) 
            {
                report("Cluster configuration not being loaded due to -noCluster flag");
                cluster = false;
            }			
		}
		/// <summary>
		/// Creates new clusters from the xml cluster objects
		/// </summary>
		/// <param name="entries">
		/// clusters to pull data from
		/// </param>
		/// <param name="rnode">
		/// REALM node.
		/// </param>
		private void importClusters(ClusterEntry[] entries, nRealmNode rnode) 
		{
			try 
			{
				// The constructor checks for null before calling this, so this guard matters only
				// for other callers.
				if (entries == null) 
				{
					return;
				}
				for (int count = 0; count < entries.Length; count++) 
				{
					ClusterEntry entry = entries[count];
					String cname = entry.name;

					// add members
					report("Creating cluster " + cname);
					ClusterMember[] members = entry.ClusterMember;
					// attribs and rmCfg are parallel arrays, one slot per XML member. Each
					// member's rname becomes its session attributes, and its member configuration
					// is built with the second argument fixed to true.
					nSessionAttributes[] attribs = new nSessionAttributes[members.Length];
					nClusterMemberConfiguration[] rmCfg = new nClusterMemberConfiguration[members.Length];
					for (int mcount = 0; mcount < members.Length; mcount++) 
					{
						ClusterMember member = members[mcount];
						String mcname = member.name;
						String rname = member.rname;
						report("\tAdding member " + mcname + " at RNAME=" + rname);
						attribs[mcount] = new nSessionAttributes(rname);
						rmCfg[mcount] = new nClusterMemberConfiguration(attribs[mcount], true);
					}
					report("Establishing cluster " + cname);

					// The cluster is formed from all the member configurations in a single call,
					// before any sites are added.
					nClusterNode cnode = nClusterNode.create(cname, rmCfg);

					// add sites
					foreach (ClusterSite site in entry.ClusterSite) 
					{
						String sName = site.name;
						report("Adding new cluster site" + sName);
						SiteMember[] smembers = site.SiteMember;
						// The first site member is passed to createSite and the rest are added
						// from index 1 on. For members [A, B, C] this gives createSite(name, A),
						// then addMember(B) and addMember(C). Each site needs at least one member.
						SiteMember smember = smembers[0];
						nClusterSite nSite = cnode.createSite(sName, smember.name);
						for (int scount = 1; scount < smembers.Length; scount++) 
						{
							SiteMember member = smembers[scount];
							nSite.addMember(member.name);
						}
					}
					report("Established cluster " + cname);
				}
			} 
			catch (Exception x) 
			{
				throw x;
			}
		}
		/// <summary>
		/// Creates new member reference within the connected REALM
		/// </summary>
		/// <param name="entries">
		/// xml representation of the members
		/// </param>
		/// <param name="rnode">
		/// REALM node
		/// </param>
		private void importRealms(RealmEntry[] entries, nRealmNode rnode) 
        {
            try 
            {
            
			
                if (entries == null) 
                {
                    return;
                }
			
                for (int rcount = 0; rcount < entries.Length; rcount++) 
                {				
                    RealmEntry entry = entries[rcount];
                    // Each realm entry has its own try, so a failure adding one entry is printed
                    // and the loop moves on to the next entry.
                    try 
                    {
                        String name = entry.name;
                        String rname = entry.rname;
                        String mountPoint = entry.mountpoint;

                        // An entry with an empty rname is skipped, and the entries after it are
                        // still added.
                        if (rname.Equals(""))
                        {
                            continue;
                        }
                        // A mount point without a leading slash gets one: "sub" becomes "/sub",
                        // "/sub" stays as it is, and a null or empty value means no mount point is
                        // set at all.
                        if (mountPoint!=null && !mountPoint.Equals("") && !mountPoint.StartsWith("/")) 
                        {
                            mountPoint = "/" + mountPoint;
                        }

                        // Each known realm is added with exactly one connection name, taken from
                        // the entry's rname.
                        String[] rNames = {rname};

                        nSession session = rnode.getSession();
                        nRealm realm = new nRealm(name, rNames);
                        if (mountPoint!=null && !mountPoint.Equals("")) 
                        {
                            realm.setMountPoint(mountPoint);
                        }
                        // Every entry is added through the same session of the node that the
                        // import is connected to.
                        session.addRealm(realm);
                    } 
                    catch (Exception x) 
                    {
                        Console.WriteLine(x.Message);
                    }
                }
            }
            catch (Exception ex) 
            {
                throw ex;
            }
		}
        /// <summary>
        /// Registers every security group in the file, then fills in its subject members and its
        /// group references. This runs before any ACL import so that group-based ACL entries refer
        /// to groups that already exist.
        /// </summary>
        private void importSecurityGroups(NirvanaRealm realm, nRealmNode rnode) 
        {
            RealmSecurityGroup[] groups = realm.RealmSecurityGroupSet;
            if (groups == null)
            {
                // A missing group section becomes an empty array, so the method simply does
                // nothing.
                groups = new RealmSecurityGroup[0];
            }
            nSecurityGroupManager sgMgr = rnode.getSecurityGroupManager();
            foreach (RealmSecurityGroup group in groups)
            {
                String groupName = group.RealmSecurityGroupEntry.groupname;
                try
                {
                    // A failed registration is only printed. Execution then falls through to
                    // getGroup, so members are still added to a group that the realm already had.
                    sgMgr.registerSecurityGroup(groupName);
                }
                catch (Exception x) 
                {
                    Console.WriteLine(x.Message);
                }
                nSecurityGroup curGroup = sgMgr.getGroup(groupName);
                SecurityGroupSubjectEntry[] gSub = group.SecurityGroupSubjectEntry;

                if (gSub != null)
                {
                    foreach (SecurityGroupSubjectEntry sub in gSub)
                    {
                        try
                        {
                            // Members are added as "name@host" subjects, and each failure is
                            // printed without stopping the rest of the members.
                            sgMgr.registerGroupMember(curGroup, new nSubject(sub.name + "@" + sub.host));
                        }
                        catch (Exception x) 
                        {
                            Console.WriteLine(x.Message);
                        }
                    }
                }
                SecurityGroupReferenceEntry[] refs = group.SecurityGroupReferenceEntry;
                if (refs != null)
                {
                    foreach (SecurityGroupReferenceEntry refEntry in refs)
                    {
                        try
                        {
                            // A referenced group that has not been registered yet is created on
                            // demand. This way a group may name another group that appears later
                            // in the file, or not at all.
                            nSecurityGroup reference = sgMgr.getGroup(refEntry.groupname);
                            if (reference == null)
                            {
                                sgMgr.registerSecurityGroup(refEntry.groupname);
                                reference = sgMgr.getGroup(refEntry.groupname);
                            }
                            // The referenced group itself becomes a member of the current group,
                            // which gives groups inside groups.
                            sgMgr.registerGroupMember(curGroup, reference);
                        }
                        catch (Exception x) 
                        {
                            Console.WriteLine(x.Message);
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Imports a REALM ACL set from XML
		/// </summary>
		/// <param name="entries">
		/// ACL set to import
		/// </param>
		private void importRealmACL(RealmACLEntry[] entries) 
        {
            try 
            {
                if (entries == null) 
                {
                    return;
                }
                // The realm ACL is read once, changed locally for every entry, and then written
                // back by a single setACLs call after the loop.
                nACL acl = node.getACLs();
                for (int ecount = 0; ecount < entries.Length; ecount++) 
                {
                    RealmACLEntry entry = entries[ecount];
                    try 
                    {
                        nRealmACLEntry aclEntry = createRealmACLEntry(entry);
                        acl.add(aclEntry);
                        // Observers of the local ACL are notified after each add, and again after
                        // each replace in the duplicate branch.
                        acl.notifyObservers(aclEntry);
                    } 
                    catch (nDuplicateACLEntryException e1) 
                    {
                        // A duplicate is looked up by the key "name@host". Its permission flags
                        // are overwritten from the XML, so the file's values replace what the
                        // realm had for that subject.
                        nRealmACLEntry exist = (nRealmACLEntry) acl.find(entry.name + "@" + entry.host);
                        exist = modifyRealmACLEntry(entry, exist);
                        acl.replace(exist);
                        acl.notifyObservers(exist);
                    }
                    catch (nAdminIllegalArgumentException e) 
                    {
                    } 
                }
                node.setACLs(acl);
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/// <summary>
		/// Group counterpart of importRealmACL: the same read, modify and write-back cycle, but
		/// entries are keyed by group name instead of name@host. It is only called when the file
		/// holds group entries, so entries is never null here.
		/// </summary>
		private void importRealmGroupACL(RealmGroupACLEntry[] entries) 
        {
            nACL acl = node.getACLs();
            foreach (RealmGroupACLEntry entry in entries)
            {
                try 
                {
                    nRealmACLEntry aclEntry = createRealmGroupACLEntry(entry);
                    acl.add(aclEntry);
                    acl.notifyObservers(aclEntry);
                } 
                catch (nDuplicateACLEntryException e1) 
                {
                    // For a group entry the existing ACL entry is found by the bare group name.
                    nRealmACLEntry exist = (nRealmACLEntry) acl.find(entry.groupname);
                    exist = modifyRealmACLEntry(entry, exist);
                    acl.replace(exist);
                    acl.notifyObservers(exist);
                }
                catch (nAdminIllegalArgumentException e) 
                {
                } 
            }
            // The whole updated ACL goes back to the realm in one call, after all group entries
            // are processed.
            node.setACLs(acl);
		}

		/// <summary>
		/// Create a new Realm ACL entry
		/// </summary>
		/// <param name="entry">
		/// Xml entry to configure the new new ACL entry with
		/// </param>
		/// <returns>
		/// The new configured ACL entry
		/// </returns>
		private nRealmACLEntry createRealmACLEntry(RealmACLEntry entry)
		{
            nRealmACLEntry ret = null;
			//CREATE THE ACL ENTRY
			try 
			{
			    // The subject is the XML name and host pair. Each following setter maps one XML
			    // boolean onto a realm permission, for example connectToRealm to setAccessTheRealm
			    // and addremoveChannels to setManageChannels.
			    ret = new nRealmACLEntry(entry.name, entry.host); 
			    ret.setAccessTheRealm(entry.connectToRealm); 
			    ret.setConfigureRealm(entry.changeRealmConfig); 
			    ret.setFullPrivileges (entry.fullControl); 
			    ret.setList(entry.listACLEntries); 
			    ret.setModify(entry.modifyACLEntries); 
			    ret.setManageChannels(entry.addremoveChannels); 
			    ret.setManageJoins(entry.addremoveJoins); 
			    ret.setManageRealm(entry.addremoveRealms); 
			    ret.setOverrideConnectionCount(entry.overrideConnectionCount); 
			    ret.setUseAdminAPI(entry.useAdminAPI); 
			    ret.setManageDataGroups(entry.manageDatagroups); 
			    ret.setTakeOwnershipOfDataGroup(entry.ownDatagroups); 
			    ret.setPublishToGlobalDataGroup(entry.publishDatagroups); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Builds a realm ACL entry for a security group, using the same permission mapping as
		/// createRealmACLEntry. Only the subject differs: a new nSecurityGroup built from the group
		/// name.
		/// </summary>
		private nRealmACLEntry createRealmGroupACLEntry(RealmGroupACLEntry entry)
		{
            nRealmACLEntry ret = null;
			//CREATE THE ACL ENTRY
			try 
			{
			    ret = new nRealmACLEntry(new nSecurityGroup(entry.groupname)); 
			    ret.setAccessTheRealm(entry.connectToRealm); 
			    ret.setConfigureRealm(entry.changeRealmConfig); 
			    ret.setFullPrivileges (entry.fullControl); 
			    ret.setList(entry.listACLEntries); 
			    ret.setModify(entry.modifyACLEntries); 
			    ret.setManageChannels(entry.addremoveChannels); 
			    ret.setManageJoins(entry.addremoveJoins); 
			    ret.setManageRealm(entry.addremoveRealms); 
			    ret.setOverrideConnectionCount(entry.overrideConnectionCount); 
			    ret.setUseAdminAPI(entry.useAdminAPI); 
			    ret.setManageDataGroups(entry.manageDatagroups); 
			    ret.setTakeOwnershipOfDataGroup(entry.ownDatagroups); 
			    ret.setPublishToGlobalDataGroup(entry.publishDatagroups); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Modify an ACL entry recored in the REALM with data from an xml 
		/// representation
		/// </summary>
		/// <param name="entry">
		/// The xml representation to load
		/// </param>
		/// <param name="mod">
		/// modified version of the ACL entry
		/// </param>
		/// <returns>
		/// The modified version
		/// </returns>
		private nRealmACLEntry modifyRealmACLEntry(RealmACLEntry entry, nRealmACLEntry mod)
		{
			try 
			{
			    // The entry passed in is changed in place and also returned. The setters are the
			    // same list as in createRealmACLEntry, so an updated entry ends with exactly the
			    // permissions a new one would get.
			    mod.setAccessTheRealm(entry.connectToRealm); 
			    mod.setConfigureRealm(entry.changeRealmConfig); 
			    mod.setFullPrivileges (entry.fullControl); 
			    mod.setList(entry.listACLEntries); 
			    mod.setModify(entry.modifyACLEntries); 
			    mod.setManageChannels(entry.addremoveChannels); 
			    mod.setManageJoins(entry.addremoveJoins); 
			    mod.setManageRealm(entry.addremoveRealms); 
			    mod.setOverrideConnectionCount(entry.overrideConnectionCount); 
			    mod.setUseAdminAPI(entry.useAdminAPI); 
			    mod.setManageDataGroups(entry.manageDatagroups); 
			    mod.setTakeOwnershipOfDataGroup(entry.ownDatagroups); 
			    mod.setPublishToGlobalDataGroup(entry.publishDatagroups); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return mod;
		}

		/// <summary>
		/// Overload for group entries. It applies the same permission list to an existing realm ACL
		/// entry and returns that same instance.
		/// </summary>
		private nRealmACLEntry modifyRealmACLEntry(RealmGroupACLEntry entry, nRealmACLEntry mod)
		{
			try 
			{
			    mod.setAccessTheRealm(entry.connectToRealm); 
			    mod.setConfigureRealm(entry.changeRealmConfig); 
			    mod.setFullPrivileges (entry.fullControl); 
			    mod.setList(entry.listACLEntries); 
			    mod.setModify(entry.modifyACLEntries); 
			    mod.setManageChannels(entry.addremoveChannels); 
			    mod.setManageJoins(entry.addremoveJoins); 
			    mod.setManageRealm(entry.addremoveRealms); 
			    mod.setOverrideConnectionCount(entry.overrideConnectionCount); 
			    mod.setUseAdminAPI(entry.useAdminAPI); 
			    mod.setManageDataGroups(entry.manageDatagroups); 
			    mod.setTakeOwnershipOfDataGroup(entry.ownDatagroups); 
			    mod.setPublishToGlobalDataGroup(entry.publishDatagroups); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return mod;
		}

		/// <summary>
		/// A VIA entry carries only a subject, "name" at "host", and no permission flags, which is
		/// why the via import skips duplicates instead of replacing them.
		/// </summary>
		private nACLEntry createInterfaceACLEntry(InterfaceACLEntry entry)
		{
            nInterfaceViaEntry ret = null;
			//CREATE THE ACL ENTRY
			try
			{
			    ret = new nInterfaceViaEntry(entry.name, entry.host); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Group form of the VIA entry, with an nSecurityGroup built from the group name as its
		/// only content.
		/// </summary>
		private nACLEntry createInterfaceGroupACLEntry(InterfaceGroupACLEntry entry)
		{
            nInterfaceViaEntry ret = null;
			//CREATE THE ACL ENTRY
			try
			{
			    ret = new nInterfaceViaEntry(new nSecurityGroup(entry.groupname)); 			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Imports the configuration from the xml formated array
		/// </summary>
		/// <param name="cfgGrps">
		/// Groups of configuration
		/// </param>
		private void importRealmConfig(ConfigGroup[] cfgGrps) 
        {
            try 
            {
                //we import configuration information
                //only if the configuration is not set to be read only			
                if (cfgGrps == null) 
                {
                    return;
                }

                for (int i = 0; i < cfgGrps.Length; i++) 
                {
                    ConfigGroup group = cfgGrps[i];
                    String name = group.name;
                    // Only groups the realm already has are touched. A name that findConfigGroup
                    // cannot find gives null and is skipped without a message.
                    nConfigGroup grp = node.findConfigGroup(name);

                    if (grp != null) 
                    {
                        if (grp.isReadOnly()) 
                        {
                            report("\tConfiguration group " + grp.Name + " is read only and will not be imported");
                        } 
                        else 
                        {
                            // Each XML item must name an entry that already exists in the group,
                            // because values are assigned onto the found entry and nothing new is
                            // created.
                            ConfigItem[] items = group.ConfigItem;
                            //import items onto the config group
                            for (int icount = 0; icount < items.Length; icount++) 
                            {
                                ConfigItem citem = items[icount];
                                String param = citem.name;
                                nConfigEntry item = grp.find(param);
                                item.Value = citem.value;
                            }
                            // The commit happens once per group, after all of its items are set,
                            // so each group is written as a whole.
                            node.commitConfig(grp);
                        }
                    }
                }
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}


		/// <summary>
		/// Imports a list of topics from the xml 
		/// configuration
		/// </summary>
		/// <param name="chanList">
		/// Topics to import
		/// </param>
		private void importChannels(ChannelEntry[] chanList) 
        {
            try 
            {
                if (chanList == null) 
                {
                    return;
                }
	
                for (int count = 0; count < chanList.Length; count++) 
                {
                    ChannelEntry chan = chanList[count];

                    // Attributes, then store properties, then publish keys are built for every
                    // topic, even when the topic already exists. In that case only the ACL step
                    // below uses the result.
                    nChannelAttributes nAttr = createChanAttributes(chan.ChannelAttributesEntry);
                    createStoreProperties(nAttr, chan.StorePropertiesEntry);
                    nChannelPublishKeys[] nKeys = createChannelPublishKeys(chan);
                    if (nKeys != null) 
                    {
                        nAttr.setPublishKeys(nKeys);
                    }

                    // The lookup by name decides between creating a new topic and updating an
                    // existing one.
                    nLeafNode nChan = (nLeafNode) node.findNode(nAttr.getName(), false);
                    nACL acl = null;
                    // Topic ACLs are handled only with -channelacls. Since this method is called
                    // only when topics are enabled, -channelacls on its own does not change any
                    // topic.
                    if (channelAcls)
                    {
                        ChannelACLEntry[] acls = chan.ChannelPermissionSet?.ChannelACLEntry;
                        if (nChan != null) 
                        {
                            // For an existing topic the ACL starts from the realm's current list,
                            // so entries in the file are merged into it instead of replacing it
                            // wholesale.
                            acl = nChan.getACLs();
                        } 
                        else 
                        {
                            acl = nLeafNode.createACL();
                        }
                        for (int acount = 0; acls != null && acount < acls.Length; acount++) 
                        {
                            ChannelACLEntry entry = acls[acount];
                            nChannelACLEntry nentry = createChannelACLEntry(entry);
                            try 
                            {
                                acl.add(nentry);
                            } 
                            catch (nDuplicateACLEntryException e1) 
                            {
                                // On a duplicate subject, the freshly built entry replaces the
                                // existing one, so the permissions from the file win.
                                acl.replace(nentry);
                            }
                            catch (Exception e) 
                            {
                                Console.WriteLine(e.Message);
                            }
                        }
                            // A missing permission set is swapped for an empty one so the group
                            // loop below can read its group entry array.
                            ChannelPermissionSet perms = chan.ChannelPermissionSet ?? new ChannelPermissionSet();
                            foreach (ChannelGroupACLEntry entry in perms.ChannelGroupACLEntry)
                            {
                                nChannelACLEntry nentry = createChannelGroupACLEntry(entry);
                                try 
                                {
                                    acl.add(nentry);
                                } 
                                catch (nDuplicateACLEntryException e1) 
                                {
                                    acl.replace(nentry);
                                }
                                catch (Exception e) 
                                {
                                    Console.WriteLine(e.Message);
                                }
                            }
                    }

                    if (nChan == null) 
                    {
                        if (channelAcls && channels) 
                        {
                            // A new topic is created with the EID from the XML attributes. The
                            // built ACL is passed only when ACL import is on.
                            node.createChannel(nAttr, chan.ChannelAttributesEntry.EID, acl);
                        } 
                        else if (channels) 
                        {
                            node.createChannel(nAttr, chan.ChannelAttributesEntry.EID);
                        }
                    } 
                    else 
                    {
                        // For an existing topic only the ACL is written. The attributes and store
                        // properties from the file are not applied to it.
                        if (channelAcls) 
                        {
                            nChan.setACLs(acl);
                        }
                    }
                }
                // The count is the number of XML entries, including topics that already existed
                // and were only updated.
                report("Imported " + chanList.Length + " topics");
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Imports a list of joins from the xml 
		/// configuration
		/// </summary>
		/// <param name="chanList">
		/// Joins to import
		/// </param>
		private void importChannelJoins(ChannelEntry[] chanList) 
        {
            try 
            {
                if (chanList == null) 
                {
                    return;
                }
	
                for (int count = 0; count < chanList.Length; count++) 
                {
                    ChannelEntry chan = chanList[count];

                    // The attributes are built here only so that getName can give the source
                    // topic's name.
                    nChannelAttributes nAttr = createChanAttributes(chan.ChannelAttributesEntry);
                    nLeafNode from = null;
                    nLeafNode to = null;

                    if (joins) 
                    {
                        ChannelJoinEntry[] joinsList = chan.ChannelJoinSet;
                        if (joinsList != null && joinsList.Length > 0) 
                        {
                            // Both the source and each destination are looked up by name. A
                            // missing source or destination means that join is skipped without a
                            // message.
                            from = (nLeafNode) node.findNode(nAttr.getName());
                            for (int jcount = 0; jcount < joinsList.Length; jcount++) 
                            {
                                ChannelJoinEntry entry = joinsList[jcount];
                                if (from != null) 
                                {
                                    to = (nLeafNode) node.findNode(entry.to);

                                    if (to != null) 
                                    {
                                        try 
                                        {
                                            // The join settings come from the XML entry; the
                                            // second argument is fixed as true for every join.
                                            from.join(to, true, entry.hopcount, entry.filter, entry.allowPurge);
                                        }
                                        catch (Exception e) 
                                        {
                                            // An exception whose message contains "is already
                                            // joined" at an index above zero is treated as an
                                            // existing join. It is deleted and recreated so the
                                            // hop count, filter and purge setting from the file
                                            // take effect.
                                            if (e.Message.IndexOf("is already joined") > 0) 
                                            {
                                                try 
                                                {
                                                    from.deleteJoin(to);
                                                    from.join(to, true, entry.hopcount, entry.filter, entry.allowPurge);
                                                } catch (Exception e1) 
                                                {
                                                    Console.WriteLine("join error for [" +from.getAbsolutePath() +"]  >  [" + to.getAbsolutePath() + "]");
                                                    Console.WriteLine(e1.Message);
                                                }
                                            } 
                                            else 
                                            {
                                                Console.WriteLine("join error for [" +from.getAbsolutePath() +"]  >  [" + to.getAbsolutePath() + "]");
                                                Console.WriteLine(e.Message);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/// <summary>
		/// Creates a new topic attribute object
		/// </summary>
		/// <param name="attribs">
		/// The xml object to create these attributes from
		/// </param>
		/// <returns>
		/// The new attributes
		/// </returns>
		private nChannelAttributes createChanAttributes(ChannelAttributesEntry attribs) 
		{
			// A fresh attribute object is filled from the XML, and capacity maps to setMaxEvents.
			nChannelAttributes retAttrs = new nChannelAttributes();
			try 
			{
				retAttrs.setName(attribs.name); 
				retAttrs.setTTL(attribs.TTL); 
				retAttrs.setMaxEvents(attribs.capacity); 
				// The type string picks 1, 2 or 3 for the reliable, persistent and mixed types.
				// Any other string leaves the type the new object already had.
				if (attribs.type.Equals("RELIABLE_TYPE")) 
				{
					retAttrs.setType(1);			
				} 
				else if (attribs.type.Equals("PERSISTENT_TYPE")) 
				{
					retAttrs.setType(2);			
				} 
				else if (attribs.type.Equals("MIXED_TYPE")) 
				{
					retAttrs.setType(3);			
				}
	            
				retAttrs.setClusterWide(attribs.clusterWide);					
				retAttrs.useJMSEngine(attribs.jmsEngine);					
				retAttrs.useMergeEngine(attribs.mergeEngine);					
			} 
			catch (Exception x) 
			{
				throw x;
			}
			return retAttrs;
		}




		/// <summary>
		/// Copies the XML store properties onto the given attributes. A missing section leaves the
		/// defaults from the new nChannelAttributes untouched.
		/// </summary>
		private void createStoreProperties(nChannelAttributes nAttr, StorePropertiesEntry attribs) 
        {
            if (attribs != null) 
            {
				// A second, untouched attributes object gives the default values to compare
				// against.
				nChannelAttributes defaultAttrs = new nChannelAttributes();
				nStoreProperties defaults = defaultAttrs.getProperties();

				// HonorCapacityWhenFull is written only when it differs from the default. All the
				// other properties are written every time.
				if (defaults.getHonorCapacityWhenFull() != attribs.HonorCapacityWhenFull) 
				{
					nAttr.getProperties().setHonorCapacityWhenFull(attribs.HonorCapacityWhenFull);
				}

				nAttr.getProperties().setSyncOnEachWrite(attribs.SyncOnEachWrite);
				nAttr.getProperties().setSyncBatchTime(attribs.SyncBatchTime);
				nAttr.getProperties().setSyncMaxBatchSize(attribs.SyncMaxBatchSize);
				// The class name and the archive target are optional strings, so null means the
				// property is left as it is.
				if (attribs.ClientMergeEngineClassname != null) 
				{
					nAttr.getProperties().setClientMergeEngineClassname(attribs.ClientMergeEngineClassname);
				}
				if (attribs.FanoutArchiveTarget != null) 
				{
					nAttr.getProperties().setFanoutArchiveTarget(attribs.FanoutArchiveTarget);
				}
				nAttr.getProperties().setCacheOnReload(attribs.CacheOnReload);

				nAttr.getProperties().setEnableCaching(attribs.EnableCaching);

				nAttr.getProperties().setEnableReadBuffering(attribs.EnableReadBuffering);

				nAttr.getProperties().setReadBufferSize(attribs.ReadBufferSize);

				nAttr.getProperties().setPerformAutomaticMaintenance(attribs.PerformAutomaticMaintenance);


				nAttr.getProperties().setPriority(attribs.Priority);


				nAttr.getProperties().setStampDictionary(attribs.StampDictionary);
			}
		}

		/// <summary>
		/// Returns null when topics are not being imported or the topic lists no keys. The caller
		/// then leaves the attribute's publish keys unset.
		/// </summary>
		private nChannelPublishKeys[] createChannelPublishKeys(ChannelEntry chan) 
		{
            if (!channels)
            {
            	return null;
            }
			nChannelPublishKeys[] ret = null;
			ChannelKeyEntry[] keys = chan.ChannelKeySet;
            if (keys == null || keys.Length == 0)
            	return null;
			// we know that we are adding channels also at this point, otherwise we return earlier
			if (channels) 
			{
				if (keys != null && keys.Length > 0) 
				{
					// One publish key is made per XML key, from its name and depth, in the file's
					// order.
					ret = new nChannelPublishKeys[keys.Length];
					for (int count = 0; count < keys.Length; count++) 
					{
						ChannelKeyEntry key = keys[count];
						ret[count] = new nChannelPublishKeys(key.keyName, key.keyDepth);
					}
				}
			} 
			else 
            {
				return null;
            }
            return ret;
		}

		/// <summary>
		/// Create a new Channel ACL entry
		/// </summary>
		/// <param name="entry">
		/// Xml entry to configure the new new ACL entry with
		/// </param>
		/// <returns>
		/// The new configured ACL entry
		/// </returns>
		private nChannelACLEntry createChannelACLEntry(ChannelACLEntry entry)
		{
            nChannelACLEntry ret = null;
			//CREATE THE ACL ENTRY
			try 
			{
			    // The subject is name and host. subscribe maps to setRead and publish maps to
			    // setWrite; the other flags map one-to-one onto their setters.
			    ret = new nChannelACLEntry(entry.name, entry.host); 
			    ret.setFullPrivileges (entry.fullControl); 
			    ret.setGetLastEID(entry.getLastEID); 
			    ret.setList(entry.listACLEntries); 
			    ret.setModify(entry.modifyACLEntries); 
			    ret.setPurge(entry.purgeEvents); 
			    ret.setRead(entry.subscribe); 
			    ret.setUseNamedSubscription(entry.useNamedSubcription); 
			    ret.setWrite(entry.publish); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}


        /// <summary>
        /// Group form of the topic ACL entry, with the same permission mapping and an
        /// nSecurityGroup subject built from the group name.
        /// </summary>
        private nChannelACLEntry createChannelGroupACLEntry(ChannelGroupACLEntry entry)
		{
            nChannelACLEntry ret = null;
			//CREATE THE ACL ENTRY
			try 
			{
			    ret = new nChannelACLEntry(new nSecurityGroup(entry.groupname)); 
			    ret.setFullPrivileges (entry.fullControl); 
			    ret.setGetLastEID(entry.getLastEID); 
			    ret.setList(entry.listACLEntries); 
			    ret.setModify(entry.modifyACLEntries); 
			    ret.setPurge(entry.purgeEvents); 
			    ret.setRead(entry.subscribe); 
			    ret.setUseNamedSubscription(entry.useNamedSubcription); 
			    ret.setWrite(entry.publish); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Modify an ACL entry recored in the REALM with data from an xml 
		/// representation
		/// </summary>
		/// <param name="entry">
		/// The xml representation to load
		/// </param>
		/// <param name="mod">
		/// modified version of the ACL entry
		/// </param>
		/// <returns>
		/// The modified version
		/// </returns>
		private nChannelACLEntry modifyChannelACLEntry(ChannelACLEntry entry, nChannelACLEntry mod)
		{
			try 
			{
			    // The existing entry is updated in place and returned, using the same mapping as
			    // createChannelACLEntry.
			    mod.setFullPrivileges (entry.fullControl); 
			    mod.setGetLastEID(entry.getLastEID); 
			    mod.setList(entry.listACLEntries); 
			    mod.setModify(entry.modifyACLEntries); 
			    mod.setPurge(entry.purgeEvents); 
			    mod.setRead(entry.subscribe); 
			    mod.setUseNamedSubscription(entry.useNamedSubcription); 
			    mod.setWrite(entry.publish); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return mod;
		}

		/// <summary>
		/// Create a new Queue ACL entry
		/// </summary>
		/// <param name="entry">
		/// Xml entry to configure the new new ACL entry with
		/// </param>
		/// <returns>
		/// The new configured ACL entry
		/// </returns>
		private nChannelACLEntry createQueueACLEntry(QueueACLEntry entry)
		{
            nChannelACLEntry ret = null;
			//CREATE THE ACL ENTRY
			try 
			{
			    // Queue permissions reuse the topic ACL entry type: peek maps to setRead, push to
			    // setWrite and pop to setPop.
			    ret = new nChannelACLEntry(entry.name, entry.host); 
			    ret.setFullPrivileges (entry.fullControl); 
			    ret.setList(entry.listACLEntries); 
			    ret.setModify(entry.modifyACLEntries); 
			    ret.setPop(entry.pop); 
			    ret.setRead(entry.peek); 
			    ret.setWrite(entry.push); 
			    ret.setPurge(entry.purge); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Group form of the queue ACL entry, with the same mapping as createQueueACLEntry and a
		/// security-group subject.
		/// </summary>
		private nChannelACLEntry createQueueGroupACLEntry(QueueGroupACLEntry entry)
		{
            nChannelACLEntry ret = null;
			//CREATE THE ACL ENTRY
			try 
			{
			    ret = new nChannelACLEntry(new nSecurityGroup(entry.groupname)); 
			    ret.setFullPrivileges (entry.fullControl); 
			    ret.setList(entry.listACLEntries); 
			    ret.setModify(entry.modifyACLEntries); 
			    ret.setPop(entry.pop); 
			    ret.setRead(entry.peek); 
			    ret.setWrite(entry.push); 
			    ret.setPurge(entry.purge); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return ret;
		}

		/// <summary>
		/// Modify an ACL entry recored in the REALM with data from an xml 
		/// representation
		/// </summary>
		/// <param name="entry">
		/// The xml representation to load
		/// </param>
		/// <param name="mod">
		/// modified version of the ACL entry
		/// </param>
		/// <returns>
		/// The modified version
		/// </returns>
		private nChannelACLEntry modifyQueueACLEntry(QueueACLEntry entry, nChannelACLEntry mod)
		{
			try 
			{
			    // Updates the existing entry in place with the queue mapping and returns that same
			    // instance.
			    mod.setFullPrivileges (entry.fullControl); 
			    mod.setList(entry.listACLEntries); 
			    mod.setModify(entry.modifyACLEntries); 
			    mod.setPop(entry.pop); 
			    mod.setRead(entry.peek); 
			    mod.setWrite(entry.push); 
			    mod.setPurge(entry.purge); 
			}
			catch (Exception x)
			{
				throw x;
			}

			return mod;
		}

		/// <summary>
		/// Import a list of queues
		/// </summary>
		/// <param name="qList">
		/// List of queues
		/// </param>
		private void importQueues(QueueEntry[] qList) 
        {
            try 
            {
                if (qList == null) 
                {
                    return;
                }
	
                for (int count = 0; count < qList.Length; count++) 
                {
                    QueueEntry q = qList[count];

                    // Queues reuse the topic attribute and store-property builders, but publish
                    // keys are never set for them.
                    nChannelAttributes nAttr = createChanAttributes(q.ChannelAttributesEntry);
                    createStoreProperties(nAttr, q.StorePropertiesEntry);

                    // The lookup by name decides between creating the queue and only updating its
                    // ACL.
                    nLeafNode nQ = (nLeafNode) node.findNode(nAttr.getName(), false);
                    nACL acl = null;
                    if (queueAcls) 
                    {
                        QueueACLEntry[] acls = q.QueuePermissionSet?.QueueACLEntry;
                        acl = null;
                        if (nQ != null) 
                        {
                            // Starting from the existing queue ACL merges the file's entries into
                            // it. Duplicates are replaced by the entry built from the file.
                            acl = nQ.getACLs();
                        } 
                        else 
                        {
                            acl = nLeafNode.createACL();
                        }
                        for (int acount = 0; acls != null && acount < acls.Length; acount++) 
                        {
                            QueueACLEntry entry = acls[acount];
                            nChannelACLEntry nentry = createQueueACLEntry(entry);
                            try 
                            {
                                acl.add(nentry);
                                // Unlike the topic path, queue ACL changes also notify the ACL's
                                // observers after each add or replace.
                                acl.notifyObservers(nentry);
                            } 
                            catch (nDuplicateACLEntryException e1) 
                            {
                                acl.replace(nentry);
                                acl.notifyObservers(nentry);
                            }
                            catch (Exception e) 
                            {
                                Console.WriteLine(e.Message);
                            }
                        }
                        // A missing permission set becomes an empty one so the group loop can read
                        // from it.
                        QueuePermissionSet perms = q.QueuePermissionSet ?? new QueuePermissionSet();
                        foreach (QueueGroupACLEntry gEntry in perms.QueueGroupACLEntry)
                        {
                            nChannelACLEntry nGentry = createQueueGroupACLEntry(gEntry);
                            try 
                            {
                                acl.add(nGentry);
                                acl.notifyObservers(nGentry);
                            } 
                            catch (nDuplicateACLEntryException e1) 
                            {
                                acl.replace(nGentry);
                                acl.notifyObservers(nGentry);
                            }
                            catch (Exception e) 
                            {
                                Console.WriteLine(e.Message);
                            }
                        }
                    }

                    if (nQ == null) 
                    {
                        if (queueAcls) 
                        {
                            // Queues are created without an EID, and with the built ACL only when
                            // queue ACL import is on.
                            node.createQueue(nAttr, acl);
                        } 
                        else 
                        {    
                            node.createQueue(nAttr);
                        }
                    } 
                    else 
                    {
                        if (queueAcls) 
                        {
                            // An existing queue only gets its ACL rewritten; its attributes are
                            // left as they are.
                            nQ.setACLs(acl);
                        }
                    }
                }
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/// <summary>
		/// Creates a new shared memory interface
		/// </summary>
		/// <param name="iface">
		/// xml representation of the interface parameters
		/// </param>
		/// <returns>
		/// the new interface
		/// </returns>
		private nSharedMemoryInterface createSHMInterface(RealmSHMConfigurationEntry iface) 
		{
			// Autostart is forced on whatever the XML says, and the long buffer size is narrowed
			// to int.
			nSharedMemoryInterface smIface = new nSharedMemoryInterface(iface.timeout);
			smIface.setBufferSize((int) iface.buffersize);
			smIface.setDirectoryPath(iface.directory);
			smIface.setAutostart(true);
			return smIface;
		}

		/// <summary>
		/// Create a new multicast configuration
		/// </summary>
		/// <param name="entry">
		/// contains the xml representation of the new entry
		/// </param>
		/// <returns>
		/// The new multicast entry
		/// </returns>
		private nMulticastConfiguration createMulticastConfiguration(RealmMulticastConfigurationEntry entry)
		{
            //MULTICAST BASIC CONFIGURATION
            RealmMulticastBasicConfigurationEntry basicRef = entry.RealmMulticastBasicConfigurationEntry;
            // The third constructor argument is fixed as true for every multicast configuration
            // built here.
            nMulticastConfiguration multicastConfig = new nMulticastConfiguration(basicRef.MulticastAddress, 
                basicRef.AdapterAddress, 
                true);
            // Each long from the XML is narrowed with an unchecked cast, so values past the target
            // type's range wrap around instead of raising an error.
            multicastConfig.setAdapterBufferSize((int) basicRef.AdapterBufferSize);
            multicastConfig.setClientEstablishmentTimeout(basicRef.Clientestablishmenttimeout);
            multicastConfig.setUseForCluster(basicRef.useforClusters);
            multicastConfig.setUseForDataGroups(basicRef.useforDatagroups);
            multicastConfig.setUseForStatusUpdae(basicRef.useforStatusUpdates);
            //MULTICAST SECURITY CONFIGURETION
            RealmMulticastSecurityConfigurationEntry securityRef = entry.RealmMulticastSecurityConfigurationEntry;
            // A CRC value matching none of the four branches leaves the configuration's existing
            // CRC type unchanged.
            RealmMulticastSecurityConfigurationEntryCRCtype crc = securityRef.CRCtype;
            // The CRC type maps to 0 through 3 in the order NONE, CRC, MD5, SHA.
            if (crc == RealmMulticastSecurityConfigurationEntryCRCtype.NONE)
                multicastConfig.setCRCType(0);
            else if (crc == RealmMulticastSecurityConfigurationEntryCRCtype.CRC)
                multicastConfig.setCRCType(1);
            else if (crc == RealmMulticastSecurityConfigurationEntryCRCtype.MD5)
                multicastConfig.setCRCType(2);
            else if (crc == RealmMulticastSecurityConfigurationEntryCRCtype.SHA)
                multicastConfig.setCRCType(3);
            
            
            // As with the CRC type, a value matching no branch leaves the encryption level as it
            // was.
            RealmMulticastSecurityConfigurationEntryEncryptionlevel enc =  securityRef.encryptionlevel;
            // The encryption level maps to 0 through 3 in the order NONE, AES-128, AES-192,
            // AES-256.
            if (enc == RealmMulticastSecurityConfigurationEntryEncryptionlevel.NONE)
                multicastConfig.setEncryptionLevel(0);
            else if (enc == RealmMulticastSecurityConfigurationEntryEncryptionlevel.AES128)
                multicastConfig.setEncryptionLevel(1);
            else if (enc == RealmMulticastSecurityConfigurationEntryEncryptionlevel.AES192)
                multicastConfig.setEncryptionLevel(2);
            else if (enc == RealmMulticastSecurityConfigurationEntryEncryptionlevel.AES256)
                multicastConfig.setEncryptionLevel(3);
                            
            multicastConfig.setRotateEncryptionKeyTime((int) securityRef.RotateEncryptionKeyTime);
            // The XML field RotateEnryptionKeyWait feeds the rotate-key count setter, while the
            // time value goes to setRotateEncryptionKeyTime.
            multicastConfig.setRotateEncryptionKeyCount((int) securityRef.RotateEnryptionKeyWait);
            multicastConfig.setUniqueSessionIDSize((int) securityRef.SessionIDSize);
            
            //MULTICAST ADVANCED CONFIGURATION
            RealmMulticastAdvancedConfigurationEntry advancedRef = entry.RealmMulticastAdvancedConfigurationEntry;
            RealmMulticastAdvancedConfigurationEntryACKmode ack = advancedRef.ACKmode;
            // The ACK mode maps ACKWINDOW, NACKWINDOW and BROADCAST to 0, 1 and 2; any other value
            // leaves the mode unchanged.
            if (ack == RealmMulticastAdvancedConfigurationEntryACKmode.ACKWINDOW)
                multicastConfig.setMode(0);
            else if (ack == RealmMulticastAdvancedConfigurationEntryACKmode.NACKWINDOW)
                multicastConfig.setMode(1);
            else if (ack == RealmMulticastAdvancedConfigurationEntryACKmode.BROADCAST)
                multicastConfig.setMode(2);
            
            multicastConfig.setKeepAliveInterval((int) advancedRef.KeepAliveInterval);
            multicastConfig.setTTL((short) advancedRef.PacketTTL);
            // The cast to byte keeps only the low 8 bits. For example, a traffic class of 300
            // would become 44.
            multicastConfig.setTrafficClass((byte) advancedRef.TrafficClass);
            multicastConfig.setFlusherInterval((int) advancedRef.FlusherInterval);
            multicastConfig.setAckWindowSize((int) advancedRef.AckWindowsize);
            multicastConfig.setUnAckedWindowSize((int) advancedRef.UnackedWindowsize);
            multicastConfig.setPacketSize((int) advancedRef.PacketSize);
            // The receiver value goes to setMaxOutstandingPackets and the sender value to
            // setOutstandingPacketsQueueSize.
            multicastConfig.setMaxOutstandingPackets((int) advancedRef.ReceiverOutstandingPacketSize);
            multicastConfig.setOutstandingPacketsQueueSize((int) advancedRef.SenderOutstandingPacketSize);
            multicastConfig.setPeakRate((int) advancedRef.PeakDetectionRate);
			return multicastConfig;
		}

		/// <summary>
		/// Imports interfaces into the connect realm
		/// </summary>
		/// <param name="iSet">
		/// xml based interface set
		/// </param>
		private void importInterfaces(RealmInterfaceSet iSet) 
		{
            //IMPORT MULTICAST CFG
            nMulticastManager mcMgr = node.getMulticastManager();
            // Multicast configurations are always added as new; nothing checks for an existing one
            // first.
            RealmMulticastConfigurationEntry[] mcEntries = iSet.RealmMulticastConfiguration;
            if (mcEntries != null) 
            {
                for (int i = 0; i < mcEntries.Length; i++) 			
                {
                    RealmMulticastConfigurationEntry entry = mcEntries[i];
                    nMulticastConfiguration mcConfig = createMulticastConfiguration(entry);
                    mcMgr.addMulticastConfiguration(mcConfig);
                }
            }	
            nInterfaceManager iMgr = node.getInterfaceManager();
	
            //IMPORT SHARED MEMORY
            RealmSHMConfigurationEntry[] cfgs = iSet.RealmSHMConfiguration;
            if (cfgs != null) 
            {
                for (int i = 0; i < cfgs.Length; i++) 
                {
                    RealmSHMConfigurationEntry iface = cfgs[i];
                    // Shared memory, socket and SSL interfaces are always added as new, with no
                    // check for an interface that already exists.
                    nSharedMemoryInterface smIface = createSHMInterface(iface);
                    iMgr.addInterface(smIface);
                }
            }
            //IMPORT SOCKETS
            try 
            {
                RealmNSPInterfaceEntry[] nspIFlist = iSet.RealmNSPInterface;
                if (nspIFlist != null) 
                {
                    for (int i = 0; i < nspIFlist.Length; i++) 
                    {
                        RealmNSPInterfaceEntry iface = nspIFlist[i];
                        nSocketInterface socketIface = createSocketInterface(iface);
                        iMgr.addInterface(socketIface);
                    }
                }
                //SOCKET HTTP INTERFACES
                RealmNHPInterfaceEntry[] ifaces = iSet.RealmNHPInterface;
                if (ifaces != null) 
                {
                    for (int i = 0; i < ifaces.Length; i++) 
                    {
                        RealmNHPInterfaceEntry iface = ifaces[i];
                        // The new HTTP interface object is built before the existence check, and
                        // it is used only if that check fails.
                        nHTTPInterface httpIface = createHTTPInterface(iface);
                        try 
                        {
                            iMgr.findInterface(iface.RealmInterface.name);
                            // When an interface with this name exists, its live object replaces
                            // the freshly built one. Plugins are then applied to it, and it is
                            // modified in place.
                            httpIface = (nHTTPInterface) iMgr.findInterface(iface.RealmInterface.name).getInterface();
                            if (iplugins) 
                            {
                                createPlugin(httpIface, iface);
                            }
                            iMgr.modInterface(httpIface);
                        } 
                        catch (Exception) 
                        {
                            // If the lookup throws or returns null, dereferencing it throws, and
                            // this branch adds the freshly built interface instead.
                            if (iplugins) 
                            {
                                createPlugin(httpIface, iface);
                            }
                            iMgr.addInterface(httpIface);
                        }
                    }
                }
                //SOCKET SSL INTERFACES
                RealmNSPSInterfaceEntry[] nspsIFlist = iSet.RealmNSPSInterface;
                if (nspsIFlist != null) 
                {
                    for (int i = 0; i < nspsIFlist.Length; i++) 
                    {
                        RealmNSPSInterfaceEntry iface = nspsIFlist[i];
                        // createSSLInterface prompts on the console for three passwords for every
                        // SSL interface in the file.
                        nSSLInterface sslIface = createSSLInterface(iface);
                        iMgr.addInterface(sslIface);
                    }
                }
                //SOCKET HTTPS INTERFACES
                RealmNHPSInterfaceEntry[] nhpsifaces = iSet.RealmNHPSInterface;

                if (nhpsifaces != null) 
                {
                    for (int i = 0; i < nhpsifaces.Length; i++) 
                    {
                        RealmNHPSInterfaceEntry iface = nhpsifaces[i];
                        // createHTTPSInterface runs, including its three password prompts, before
                        // the existence check below.
                        nHTTPSInterface httpsIface = createHTTPSInterface(iface);

                        try 
                        {
                            iMgr.findInterface(iface.RealmInterface.name);
                            httpsIface = (nHTTPSInterface) iMgr.findInterface(iface.RealmInterface.name).getInterface();
                            if (iplugins) 
                            {
                                createPlugin(httpsIface, iface);
                            }
                            iMgr.modInterface(httpsIface);
                        } 
                        catch (Exception) 
                        {
                            if (iplugins) 
                            {
                                createPlugin(httpsIface, iface);
                            }
                            iMgr.addInterface(httpsIface);
                        }
                    }
                }
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/// <summary>
		/// Sets the VIA lists on the connected realms
		/// </summary>
		/// <param name="iSet">
		/// The xml based interface set to import from
		/// </param>
		private void importInterfaceViaList(RealmInterfaceSet iSet) 
        {
            // VIA lists apply only to interfaces that already exist on the realm. An interface
            // name that findInterface does not return is skipped.
            nInterfaceManager iMgr = node.getInterfaceManager();

            try 
            {

                //If interface has VIA list specified use it
                RealmNSPInterfaceEntry[] nspIFlist = iSet.RealmNSPInterface;
                if (nspIFlist != null) 
                {
                    for (int i = 0; i < nspIFlist.Length; i++) 
                    {
                        RealmNSPInterfaceEntry iface = nspIFlist[i];
                        nInterfaceStatus iStatus = iMgr.findInterface(iface.RealmInterface.name);
                        nSocketInterface realmIface = null;
                        if (iStatus != null) 
                        {
                            // The live interface is cast to the concrete type for its XML section.
                            // User entries are applied first, then group entries, both onto the
                            // same interface.
                            realmIface = (nSocketInterface) iStatus.getInterface();
                            importViaList(iface.InterfacePermissionSet?.InterfaceACLEntry, realmIface);
                            importViaGroupList(iface.InterfacePermissionSet?.InterfaceGroupACLEntry, realmIface);
                        }
                    }
                }
                RealmNHPInterfaceEntry[] ifaces = iSet.RealmNHPInterface;
                if (ifaces != null) 
                {
                    for (int i = 0; i < ifaces.Length; i++) 
                    {
                        RealmNHPInterfaceEntry iface = ifaces[i];
                        nInterfaceStatus iStatus = iMgr.findInterface(iface.RealmInterface.name);
                        nHTTPInterface realmIface = null;
                        if (iStatus != null) 
                        {
                            realmIface = (nHTTPInterface) iStatus.getInterface();
                            importViaList(iface.InterfacePermissionSet?.InterfaceACLEntry, realmIface);
                            importViaGroupList(iface.InterfacePermissionSet?.InterfaceGroupACLEntry, realmIface);
                        }
                    }
                }
                RealmNSPSInterfaceEntry[] nspsIFlist = iSet.RealmNSPSInterface;
                if (nspsIFlist != null) 
                {
                    for (int i = 0; i < nspsIFlist.Length; i++) 
                    {
                        RealmNSPSInterfaceEntry iface = nspsIFlist[i];
                        nInterfaceStatus iStatus = iMgr.findInterface(iface.RealmInterface.name);
                        nSSLInterface realmIface = null;
                        if (iStatus != null) 
                        {
                            realmIface = (nSSLInterface) iStatus.getInterface();
                            importViaList(iface.InterfacePermissionSet?.InterfaceACLEntry, realmIface);
                            importViaGroupList(iface.InterfacePermissionSet?.InterfaceGroupACLEntry, realmIface);
                        }
                    }
                }
                RealmNHPSInterfaceEntry[] nhpsifaces = iSet.RealmNHPSInterface;
                if (nhpsifaces != null) 
                {
                    for (int i = 0; i < nhpsifaces.Length; i++) 
                    {
                        RealmNHPSInterfaceEntry iface = nhpsifaces[i];

                        nInterfaceStatus iStatus = iMgr.findInterface(iface.RealmInterface.name);
                        nHTTPSInterface realmIface = null;
                        if (iStatus != null) 
                        {
                            realmIface = (nHTTPSInterface) iStatus.getInterface();
                            importViaList(iface.InterfacePermissionSet?.InterfaceACLEntry, realmIface);
                            importViaGroupList(iface.InterfacePermissionSet?.InterfaceGroupACLEntry, realmIface);
                        }
                    }
                }
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/// <summary>
		/// Imports a new VIA list and sets it on the specified interface
		/// </summary>
		/// <param name="entries">
		/// The new entries to use as the VIA list
		/// </param>
		/// <param name="iface">
		/// The interface on which to apply the new VIA list
		/// </param>
		private void importViaList(InterfaceACLEntry[] entries, nInterface iface) 
        {
            try 
            {
                if (entries == null || entries.Length == 0) 
                {
                    return;
                }
                // The interface's current VIA list is the starting point, so the file's entries
                // are added to it. When there is no list, a new ACL is created.
                nACL acl = iface.getViaList();
                if (acl==null) 
                {
                    if (entries.Length==0) 
                    {
                        return;
                    }
                    acl = nRealmNode.createACL();
                }
				for (int ecount = 0; ecount < entries.Length; ecount++) 
                {
                    InterfaceACLEntry entry = entries[ecount];
                    try 
                    {
                        nACLEntry aclEntry = createInterfaceACLEntry(entry);
                        acl.add(aclEntry);
                        // Each new entry triggers an observer notification on the list before the
                        // list is written back to the interface.
                        acl.notifyObservers(aclEntry);
                    } 
                    catch (nDuplicateACLEntryException e1) 
                    {
                        // skip duplicates
                    } 
                    catch (nAdminIllegalArgumentException e) 
                    {
                    }
                }
                // The whole list is set back on the interface once, after the loop.
                iface.setViaList(acl);
            } 
            catch (Exception x) 
            {
                throw x;
            }
		}

		/// <summary>
		/// Adds the group entries to the VIA list of the specified interface
		/// </summary>
		/// <param name="entries">
		/// The group entries to add to the VIA list
		/// </param>
		/// <param name="iface">
		/// The interface on which to apply the VIA list
		/// </param>
		private void importViaGroupList(InterfaceGroupACLEntry[] entries, nInterface iface) 
        {
            if (entries == null || entries.Length == 0) 
            {
                return;
            }
            // This reads the list again, which includes any user entries importViaList has just
            // set on the same interface.
            nACL acl = iface.getViaList();
            if (acl==null) 
            {
                acl = nRealmNode.createACL();
            }
            foreach (InterfaceGroupACLEntry entry in entries)
            {
                try 
                {
                    nACLEntry aclEntry = createInterfaceGroupACLEntry(entry);
                    acl.add(aclEntry);
                    acl.notifyObservers(aclEntry);
                } 
                catch (nDuplicateACLEntryException) 
                {
                    // skip duplicates
                } 
                catch (nAdminIllegalArgumentException) 
                {
                }
            }
            // The merged list, holding both user and group entries, is written back to the
            // interface.
            iface.setViaList(acl);
		}

		/// <summary>
		/// Adds a new socket based interface
		/// </summary>
		/// <param name="iface">
		/// xml based configuration of the new interface
		/// </param>
		/// <returns>
		/// The new interface
		/// </returns>
		private nSocketInterface createSocketInterface(RealmNSPInterfaceEntry iface)
		{
            nSocketInterface si = null;
            //BUILD THE INTERFACE
            try 
            {
                // The socket interface is built from the adapter, port and autostart values.
                // authtime and the buffer sizes are long values narrowed to int.
                si = new nSocketInterface(iface.RealmInterface.adapter, iface.RealmInterface.port, iface.RealmInterface.autostart);
                si.setAdvertise(iface.RealmInterface.advertise); 
                si.setAuthTimeOut((int) iface.RealmInterface.authtime); 
                si.setBacklog(iface.RealmInterface.backlog); 
                si.setThreadCount(iface.RealmInterface.acceptThreads); 
                si.setAdvertise(iface.RealmInterface.advertise); 
                si.setAutostart(iface.RealmInterface.autostart); 
                si.setRecvBufferSize((int) iface.RealmInterface.receivebuffersize); 
                si.setSendBufferSize((int) iface.RealmInterface.sendbuffersize); 
                si.setInterRealmAllow(iface.RealmInterface.allowforinterrealm); 
                si.setAllowClientConnections(iface.RealmInterface.allowclientconnections); 
                si.setAdapterAlias(iface.RealmInterface.alias); 
                report("Creating socket interface on " + iface.RealmInterface.adapter + " port " + iface.RealmInterface.port);
            }
            catch (Exception x)
            {
                throw x;
            }

			return si;
		}

		/// <summary>
		/// create a HTTP based interface
		/// </summary>
		/// <param name="iface">
		/// xml representation of the base interface
		/// </param>
		/// <returns>
		/// The new HTTP interface
		/// </returns>
		private nHTTPInterface createHTTPInterface(RealmNHPInterfaceEntry iface)
		{
            nHTTPInterface hiface = null;
            //BUILD THE INTERFACE
            try 
            {
                hiface = new nHTTPInterface(iface.RealmInterface.adapter, iface.RealmInterface.port, iface.RealmInterface.autostart);
                hiface.setAdvertise(iface.RealmInterface.advertise); 
                hiface.setAuthTimeOut((int) iface.RealmInterface.authtime); 
                hiface.setBacklog(iface.RealmInterface.backlog); 
                hiface.setThreadCount(iface.RealmInterface.acceptThreads); 
                hiface.setAdvertise(iface.RealmInterface.advertise); 
                hiface.setAutostart(iface.RealmInterface.autostart); 
                hiface.setRecvBufferSize((int) iface.RealmInterface.receivebuffersize); 
                hiface.setSendBufferSize((int) iface.RealmInterface.sendbuffersize); 
                hiface.setInterRealmAllow(iface.RealmInterface.allowforinterrealm); 
                hiface.setAllowClientConnections(iface.RealmInterface.allowclientconnections); 

                // The JavaScript section is optional; without it the HTTP interface keeps its
                // default web socket, comet, long-poll and header settings.
                JavascriptConfigEntryType cfg = iface.JavascriptConfigEntry;
                if (cfg != null) 
                {
                    hiface.enabledWebSockets(cfg.EnableWebSockets);
                    hiface.setNativeCometAllowed(cfg.EnableNativeComet);
                    hiface.setAjaxLPActiveDelay(cfg.AjaxLPActiveDelay);
                    hiface.setAjaxLPIdleDelay(cfg.AjaxLPIdleDelay);
                    CustomHeadersConfigEntryType[] headers = cfg.CustomHeadersConfig;
                    if (headers != null && headers.Length > 0) 
                    {
                        List<nCustomHeader>custom = new List<nCustomHeader>();
                        for (int counter = 0; counter < headers.Length; counter++) 
                        {
                            CustomHeadersConfigEntryType header = headers[counter];
                            // Each custom header carries its key, its value and the user agents it
                            // applies to, in the file's order.
                            nCustomHeader nHeader = new nCustomHeader(header.Key, header.Value, header.UserAgents);
                            custom.Add(nHeader);
                        }
                        hiface.setCustomHeaders(custom);
                    }
                }
                hiface.setAdapterAlias(iface.RealmInterface.alias); 
                report("Creating HTTP interface on " + iface.RealmInterface.adapter + " port " + iface.RealmInterface.port);
            }
            catch (Exception x)
            {
                throw x;
            }

			return hiface;
		}

       /// <summary>
       /// create a SSL based interface
       /// </summary>
       /// <param name="iface">
       /// xml representation of the base interface
       /// </param>
       /// <returns>
       /// The new SSL interface
       /// </returns>
		private nSSLInterface createSSLInterface(RealmNSPSInterfaceEntry iface)
		{
            nSSLInterface si = null;
            try 
            {
                si = new nSSLInterface(iface.RealmInterface.adapter, iface.RealmInterface.port, iface.RealmInterface.autostart);
                si.setAdvertise(iface.RealmInterface.advertise); 
                si.setAuthTimeOut((int) iface.RealmInterface.authtime); 
                si.setBacklog(iface.RealmInterface.backlog); 
                si.setThreadCount(iface.RealmInterface.acceptThreads); 
                si.setAdvertise(iface.RealmInterface.advertise); 
                si.setAutostart(iface.RealmInterface.autostart); 
                si.setRecvBufferSize((int) iface.RealmInterface.receivebuffersize); 
                si.setSendBufferSize((int) iface.RealmInterface.sendbuffersize); 
                si.setInterRealmAllow(iface.RealmInterface.allowforinterrealm); 
                si.setAllowClientConnections(iface.RealmInterface.allowclientconnections); 
                si.setAdapterAlias(iface.RealmInterface.alias); 


                // The CRL file and certificate alias are set only when they hold non-blank text;
                // null or whitespace leaves them unset.
                if (iface.RealmInterfaceSSLConfig.CRLFile!=null && !iface.RealmInterfaceSSLConfig.CRLFile.Trim().Length.Equals(0)) 
                {
                    si.setCRLFile(iface.RealmInterfaceSSLConfig.CRLFile);
                }
                if (iface.RealmInterfaceSSLConfig.certificateAlias!=null && !iface.RealmInterfaceSSLConfig.certificateAlias.Trim().Length.Equals(0)) 
                {
                    si.setAlias(iface.RealmInterfaceSSLConfig.certificateAlias);
                }
                si.setCertRequired(iface.RealmInterfaceSSLConfig.enableClientValidation);
                // The key store and trust store paths have no null check, so both must be present
                // in the XML.
                if (!iface.RealmInterfaceSSLConfig.keyStorePath.Trim().Length.Equals(0)) 
                {
                    si.setKeyStore(iface.RealmInterfaceSSLConfig.keyStorePath);
                }
                if (!iface.RealmInterfaceSSLConfig.trustStorePath.Trim().Length.Equals(0)) 
                {
                    si.setTrustStore(iface.RealmInterfaceSSLConfig.trustStorePath);
                }


                RealmInterfaceSupportedCipher[] ciphers = iface.RealmInterfaceSupportedCipherSet;
                // The cipher names are collected in file order and passed to setEnabledCiphers
                // with the second argument fixed as false.
                String[] names = new String[ciphers.Length];
                for (int ccount = 0; ccount < ciphers.Length; ccount++) 
                {
                    RealmInterfaceSupportedCipher cipher = ciphers[ccount];
                    names[ccount] = cipher.name;
                    report("\tSupporting : " + names[ccount]);
                }
                si.setEnabledCiphers(names, false);
                //HANDLE PASSWORDS
                String input;
                // The three secrets are read from standard input in a fixed order: key store,
                // trust store, then private key. Each ReadLine blocks until a line arrives, and at
                // end of input it gives null, which is then passed on.
                report("Please enter the password for the keystore on interface " + si.getProtocol() + "://" + si.getAdapter() + ":" + si.getPort());
                Console.Write("Store " + si.getKeyStore() + " : ");
                input = Console.ReadLine();
                si.setKeyStorePassword(input);
                report("Please enter the password for the trust store on interface " + si.getProtocol() + "://" + si.getAdapter() + ":" + si.getPort());
                Console.Write("Trust Store " + si.getTrustStore() + " : ");
                input = Console.ReadLine();
                si.setTrustStorePassword(input);
                report("Please enter the password for the private key on interface " + si.getProtocol() + "://" + si.getAdapter() + ":" + si.getPort());
                Console.Write("Password : ");
                input = Console.ReadLine();
                si.setPrivateKeyPassword(input);
                report("Creating SSL interface on " + iface.RealmInterface.adapter + " port " + iface.RealmInterface.port);
            } 
            catch (Exception x) 
            {
                throw x;
            }

			return si;
		}

		/// <summary>
		/// create a HTTPS based interface
		/// </summary>
		/// <param name="iface">
		/// xml representation of the base interface
		/// </param>
		/// <returns>
		/// The new HTTPS interface
		/// </returns>
		private nHTTPSInterface createHTTPSInterface(RealmNHPSInterfaceEntry iface)
		{
            nHTTPSInterface hsi = null;
            try 
            {
                // Built in the same way as the SSL interface, except that the web socket, comet
                // and long-poll settings are read directly from the entry.
                hsi = new nHTTPSInterface(iface.RealmInterface.adapter, iface.RealmInterface.port, iface.RealmInterface.autostart);
                hsi.setAdvertise(iface.RealmInterface.advertise); 
                hsi.setAuthTimeOut((int) iface.RealmInterface.authtime); 
                hsi.setBacklog(iface.RealmInterface.backlog); 
                hsi.setThreadCount(iface.RealmInterface.acceptThreads); 
                hsi.setAdvertise(iface.RealmInterface.advertise); 
                hsi.setAutostart(iface.RealmInterface.autostart); 
                hsi.setRecvBufferSize((int) iface.RealmInterface.receivebuffersize); 
                hsi.setSendBufferSize((int) iface.RealmInterface.sendbuffersize); 
                hsi.setInterRealmAllow(iface.RealmInterface.allowforinterrealm); 
                hsi.setAllowClientConnections(iface.RealmInterface.allowclientconnections); 
                hsi.setAdapterAlias(iface.RealmInterface.alias); 
                hsi.enabledWebSockets(iface.EnableWebSockets);
                hsi.setNativeCometAllowed(iface.EnableNativeComet);
                hsi.setAjaxLPActiveDelay(iface.AjaxLPActiveDelay);
                hsi.setAjaxLPIdleDelay(iface.AjaxLPIdleDelay);

                // Like the SSL path, the optional CRL file and alias are applied only when they
                // are non-blank.
                if (iface.RealmInterfaceSSLConfig.CRLFile!=null && !iface.RealmInterfaceSSLConfig.CRLFile.Trim().Length.Equals(0)) 
                {
                    hsi.setCRLFile(iface.RealmInterfaceSSLConfig.CRLFile);
                }
                if (iface.RealmInterfaceSSLConfig.certificateAlias!=null && !iface.RealmInterfaceSSLConfig.certificateAlias.Trim().Length.Equals(0)) 
                {
                    hsi.setAlias(iface.RealmInterfaceSSLConfig.certificateAlias);
                }
                hsi.setCertRequired(iface.RealmInterfaceSSLConfig.enableClientValidation);
                if (!iface.RealmInterfaceSSLConfig.keyStorePath.Trim().Length.Equals(0)) 
                {
                    hsi.setKeyStore(iface.RealmInterfaceSSLConfig.keyStorePath);
                }
                if (!iface.RealmInterfaceSSLConfig.trustStorePath.Trim().Length.Equals(0)) 
                {
                    hsi.setTrustStore(iface.RealmInterfaceSSLConfig.trustStorePath);
                }


                RealmInterfaceSupportedCipher[] ciphers = iface.RealmInterfaceSupportedCipherSet;
                String[] names = new String[ciphers.Length];
                for (int ccount = 0; ccount < ciphers.Length; ccount++) 
                {
                    RealmInterfaceSupportedCipher cipher = ciphers[ccount];
                    names[ccount] = cipher.name;
                    report("\tSupporting : " + names[ccount]);
                }
                hsi.setEnabledCiphers(names, false);
                //HANDLE PASSWORDS
                String input;
                // This prompts for the same three passwords in the same order as
                // createSSLInterface.
                report("Please enter the password for the keystore on interface " + hsi.getProtocol() + "://" + hsi.getAdapter() + ":" + hsi.getPort());
                Console.Write("Store " + hsi.getKeyStore() + " : ");
                input = Console.ReadLine();
                hsi.setKeyStorePassword(input);
                report("Please enter the password for the trust store on interface " + hsi.getProtocol() + "://" + hsi.getAdapter() + ":" + hsi.getPort());
                Console.Write("Trust Store " + hsi.getTrustStore() + " : ");
                input = Console.ReadLine();
                hsi.setTrustStorePassword(input);
                report("Please enter the password for the private key on interface " + hsi.getProtocol() + "://" + hsi.getAdapter() + ":" + hsi.getPort());
                Console.Write("Password : ");
                input = Console.ReadLine();
                hsi.setPrivateKeyPassword(input);
                report("Creating HTTPS interface on " + iface.RealmInterface.adapter + " port " + iface.RealmInterface.port);
            } 
            catch (Exception x) 
            {
                throw x;
            }

			return hsi;
		}

		/// <summary>
		/// Sets the configured plugins on the HTTP interface
		/// </summary>
		/// <param name="niface">
		/// the interface to receive the plugins
		/// </param>
		/// <param name="iface">
		/// xml representation of the interface
		/// </param>
		private void createPlugin(nHTTPInterface niface, RealmNHPInterfaceEntry iface)
		{
            try 
            {
                // No plugin entries means the interface's plugins are left as they are.
                RealmInterfacePluginEntry[] plist = iface.RealmInterfacePlugin;
                if (plist == null || plist.Length == 0)
                {
                    return;
                }
                ArrayList list = new ArrayList();
                for (int count = 0; count < plist.Length; count++) 
                {
                    RealmInterfacePluginEntry plugEntry = plist[count];
                    // Each plugin becomes an nPluginConfig with its name and mount point, plus one
                    // config entry per name, description and value triple.
                    nPluginConfig config = new nPluginConfig(plugEntry.name, plugEntry.mountPoint);
                    foreach(PluginConfigEntryType entry in plugEntry.PluginConfigEntry)
                    {
                        nPluginConfigEntry configEntry = new nPluginEntry(entry.name, entry.description, entry.value);
                        config.AddCfg(configEntry);
                    }
                    list.Add(config);
                    // setPlugin is called after each plugin is appended, always with the same
                    // growing list, so the last call hands over every plugin.
                    niface.setPlugin(list);
                }
            } 
            catch (Exception ex) 
            {
                throw ex;
            }
		}

		/// <summary>
		/// Sets the configured plugins on the HTTPS interface
		/// </summary>
		/// <param name="niface">
		/// the interface to receive the plugins
		/// </param>
		/// <param name="iface">
		/// xml representation of the interface
		/// </param>
		private void createPlugin(nHTTPSInterface niface, RealmNHPSInterfaceEntry iface) 
        {
            try 
            {
                // Same plugin building as the HTTP overload, for HTTPS interfaces.
                RealmInterfacePluginEntry[] plist = iface.RealmInterfacePlugin;
                if (plist == null || plist.Length == 0)
                {
                    return;
                }
                ArrayList list = new ArrayList();
                for (int count = 0; count < plist.Length; count++) 
                {
                    RealmInterfacePluginEntry plugEntry = plist[count];
                    nPluginConfig config = new nPluginConfig(plugEntry.name, plugEntry.mountPoint);
                    foreach(PluginConfigEntryType entry in plugEntry.PluginConfigEntry)
                    {
                        nPluginConfigEntry configEntry = new nPluginEntry(entry.name, entry.description, entry.value);
                        config.AddCfg(configEntry);
                    }
                    list.Add(config);
                }
                // The finished list is handed to the interface once, after all plugins are built.
                niface.setPlugin(list);
            } 
            catch (Exception x) 
            {
                throw x;
            }
        }
		/// <summary>
		/// Prints usage statement for the nimportrealmxml command
		/// </summary>
		private static void Usage()
		{
			System.Console.WriteLine("Usage ...\n");
			// The two positional arguments, realm name and file name, must come first.
			System.Console.WriteLine("nimportrealmxml <rname> <file_name>\n");
			System.Console.WriteLine("<Optional Arguments> -all -realmacl -realmcfg -channels -channelacls -queues -queueacls -interfaces -datagroups\n");
		}
		
		/// <summary>
		/// Used to send textual output to the command line interface
		/// </summary>
		/// <param name="line">
		/// The text to send to the cli
		/// </param>
		public static void report(String line)
		{
			// Every progress line is prefixed with the local time in the current culture's default
			// format, followed by " > ".
			Console.WriteLine(DateTime.Now.ToString() + " > " + line);
		}

        /// <summary>
        /// A subclass that only passes its name, description and value to the base constructor, so
        /// createPlugin can create config entries from XML values.
        /// </summary>
        internal class nPluginEntry : nPluginConfigEntry
        {
            internal nPluginEntry(String name, String desc, String value) : base (name, desc, value)
            {
            }
        }

        /// <summary>
        /// A subclass that passes the plugin name and mount point to its base and exposes AddCfg
        /// for adding entries.
        /// </summary>
        internal class nPluginConfig : nPluginConfiguration 
        {
            internal nPluginConfig(String name, String mount) : base (name, mount)
            {
            }
            public void AddCfg(nPluginConfigEntry entry) 
            {
                // Forwards to the base class add, so that createPlugin can fill each configuration
                // entry by entry.
                add(entry);
            }
        }
	}
}
