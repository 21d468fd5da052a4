using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;


namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Enumerates ConfigAgent DLLs that supply interface and instrument configuration information.
    /// </summary>
    /// <remarks>
    /// This class is responsible for accessing the IocInterfaceConfiguration application names in the 
    /// Application "intfcfg" folder. This class analyzes each file (DLL) in the folder to determine if it 
    /// supplies interface configuration information by checking the file name against the expected naming convention 
    /// for configuration agents which is: any file name with IocAgent in it.  For example, TestMonitor has two interfaces:
    /// GPIB and TCPIP. So, it has configuration agents GpibIocAgent.dll and TcpipIocAgent.dll.
    /// </remarks>
    public class ConfigAgentDiscoveryIntfcfg : IConfigAgentDiscovery
    {
        private List<ConfigAgentRecord> _discoveredAgents = new List<ConfigAgentRecord>();

        public ConfigAgentDiscoveryIntfcfg()
        {
        }

        /// <summary>
        /// Loads configuration agents so they can identify physical communication interfaces.
        /// </summary>
        public void LoadConfigAgents()
        {
            // [application startup path]\intfcfg
            string rootFolder = Path.Combine(Application.StartupPath, "intfcfg");

            // Intf configuration agents are named *IocAgent*.dll
            string fileSpec = "*IocAgent*.dll";

            // LoadConfigAgents may be called more than once. We need to clear the list before loading.
            _discoveredAgents.Clear();

            // Enumerates all the IIocInterfaceConfiguration dlls
            // Load them and get the agent name 
            try
            {
                // Directory.GetFiles throws if the intfcfg folder is missing; the outer catch logs
                // it and leaves the agent list empty.
                string[] foundNames = Directory.GetFiles(rootFolder, fileSpec);
                foreach (string fileName in foundNames)
                {
                    string typeName = Path.GetFileNameWithoutExtension(fileName);
                    // A failure here skips only this one file, so a single broken agent does not
                    // stop the others from loading.
                    try
                    {
                        // Assembly.Load takes the file name without extension as the assembly
                        // name, so the agent loads by name rather than from this path; the DLL
                        // must be resolvable from the application's probing paths.
                        Assembly assembly = Assembly.Load(typeName);

                        // The public type must carry the same name as the file, with no namespace;
                        // otherwise GetType returns null and CreateInstance throws, which the
                        // inner catch logs.
                        Type type = assembly.GetType(typeName);
                        object instance = System.Activator.CreateInstance(type);

                        var rec = new ConfigAgentRecord(typeName, instance, type);
                        _discoveredAgents.Add(rec);
                    }
                    catch (System.Exception ex)
                    {
                        IoLog.Error(ex.ToString(), "Assembly.Load of " + typeName + " failed");
                    }
                }

                // Sorting relies on ConfigAgentRecord's own comparison; the log below prints
                // AutoConfigPriority next to each name so the resulting order can be checked.
                _discoveredAgents.Sort();

                IoLog.Message("***** IocAgents Found ******", "ConfigAgentDiscoveryIntfcfg.LoadConfigAgents");
                IoLog.Indent();
                foreach (var rec in _discoveredAgents)
                {
                    IoLog.Message(string.Format("AutoConfigPriority={0,6}: {1}", rec.AutoConfigPriority, rec.AgentName), "LoadConfigAgents");
                }
                IoLog.Unindent();
            }
            catch (System.Exception ex)
            {
                IoLog.Error(ex.ToString(), "ConfigAgentDiscoveryIntfcfg.LoadConfigAgents failed");
            }
        }

        /// <summary>
        /// Gets the list of configuration agents discovered by this object.
        /// </summary>
        public ConfigAgentRecord[] Agents()
        {
            // The field is initialised at construction and never set to null here, so this guard
            // only matters if that changes; callers always get an array, possibly empty.
            if (_discoveredAgents == null)
            {
                _discoveredAgents = new List<ConfigAgentRecord>();
            }
            // The caller gets a copy, so changes to the returned array do not alter the discovered
            // list.
            return _discoveredAgents.ToArray();
        }
    }
}
