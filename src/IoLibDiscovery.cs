using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Unity;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Discovers interface, device and VISA alias configuration through the IocAgent layer, saves
    /// and deletes it through the agent's configuration data manager, and reports progress to
    /// subscribers of SendProgressEvent.
    /// </summary>
    public class IoLibDiscovery : IProgressUpdate
    {
        private ApplicationServices m_appServices;
        private SettingsManager m_settings;
        /// <summary>
        /// Static, so the lock serializes DiscoverModel across every IoLibDiscovery instance, not
        /// just this one.
        /// </summary>
        private static Object m_discoverModelLock = new Object();
        private bool m_cancelDiscovery;
        private bool m_discoverModelCalled;

        /// <summary>
        /// Starts as an empty array rather than null, so PersistedAliases and the loop in SaveModel
        /// can be used before any discovery has run.
        /// </summary>
        private AliasDataRecord[] m_persistedAliases = new AliasDataRecord[0];

        [Obsolete("Use the IoLibDiscovery(ApplicationServices appServices) instead!", false)]
        public IoLibDiscovery()
        {
            m_appServices = new ApplicationServices();
            GetConfigSettings();
        }

        public IoLibDiscovery(ApplicationServices appServices)
        {
            m_appServices = appServices;
            GetConfigSettings();
        }

        /// <summary>
        /// Any failure while fetching or initializing settings is swallowed, so construction never
        /// throws here; m_settings may then be left null.
        /// </summary>
        private void GetConfigSettings()
        {
            try
            {
                m_settings = m_appServices.SettingsManager;
                SettingsConstants.InitializeSettings(m_settings);
            }
            catch
            {
            }
        }



        ////////////////////////////////////////////////////////////
        // Public Interface Properties
        ////////////////////////////////////////////////////////////

        //=========================================================
        // DiscoverModelCalled property
        // Indicate whether the Discover_Model() method has been called.
        //=========================================================
        public bool DiscoverModelCalled
        {
            get { return m_discoverModelCalled; }
        }

        //=========================================================
        // DiscoveryCancelled property
        // Indicate whether the discovery has been cancelled.
        //=========================================================
        public bool DiscoveryCancelled
        {
            set { m_cancelDiscovery = value; }
            get { return m_cancelDiscovery; }
        }

        public AliasDataRecord[] PersistedAliases
        {
            get { return m_persistedAliases; }
        }

        public void RemovePersistedAliases()
        {
            // for testing ONLY
            m_persistedAliases = new AliasDataRecord[0];
        }

        //////////////////////////////////////////////////////////////////////////
        // Selecting the Target Interface(s) and Device(s) 
        //////////////////////////////////////////////////////////////////////////

        //=========================================================
        // GetAvailableInterfaceTypes method
        // This method returns the of all available Interface Types found in the IO library configuration.
        // Interface Types of remote LanServers found in the IO library configuration are not returned.
        //=========================================================
        public IocInterfaceTypeSelection[] GetAvailableInterfaceTypes()
        {
            // Discovery has to run first so that the agent table read below has been filled in.
            if (!this.m_discoverModelCalled) // ensure this has been done already
                DiscoverModel();

            int count = IocAgent.count;
            List<IocInterfaceTypeSelection> list = new List<IocInterfaceTypeSelection>();

            for (int i = 0; i < count; i++)
            {
                int unconfiguredInterfaceCount = IocAgent.GetUnconfiguredInterfaceCount(i);
                // Agents with no unconfigured interfaces are left out, so an empty array means
                // there is nothing left to configure.
                if (unconfiguredInterfaceCount > 0) // if there are some devices in this IO library
                {
                    // Compared in lower case, so this only excludes the LAN server agent if
                    // LanServerDriverName is itself held in lower case.
                    if (IocAgent.GetDriverName(i).ToLower() != IocAgent.LanServerDriverName) // if it is not a Lan Server IO library
                    {
                        IocInterfaceTypeSelection item = new IocInterfaceTypeSelection();
                        item.AgentIndex = i;
                        item.InterfaceCount = unconfiguredInterfaceCount;
                        item.SelectionEntry = IocAgent.GetSelectionEntry(i);
                        item.DescriptionText = IocAgent.GetDescriptionText(i);
                        list.Add(item);
                    }
                }
            }
            return list.ToArray();
        }


        //=========================================================
        // GetAvailableInterfaceInstances method
        // This method returns an array of Interface instances for a given IocInterfaceTypeSelection object.
        // This object represents a single Interface Type and the instances
        // are the list of instruments found for that Interface Type in the IO library configuration.
        //=========================================================
        public IocInterfaceInstanceSelection[] GetAvailableInterfaceInstances(IocInterfaceTypeSelection selection)
        {
            // A null selection yields an empty array rather than an exception.
            if (selection == null)
                return new IocInterfaceInstanceSelection[0];

            if (!this.m_discoverModelCalled) // ensure this has been done already
                DiscoverModel();

            // Sized from the count captured when the selection was built, so it relies on the
            // agent still having at least that many unconfigured interfaces.
            int count = selection.InterfaceCount;

            IocInterfaceInstanceSelection[] list = new IocInterfaceInstanceSelection[count];
            for (int i = 0; i < count; i++)
            {
                list[i] = IocAgent.GetIocInterfaceInstanceSelection(selection.AgentIndex, i);
            }
            return list;
        }

        //=========================================================
        // NewInterface method
        // This method Creates an Interface element
        //=========================================================
        public IocInterface NewInterface(IocInterfaceInstanceSelection instance)
        {
            // The instance must be non-null; it is dereferenced with no check.
            return IocAgent.GetUnconfiguredInterface(instance.AgentIndex, instance.InterfaceIndex);
        }

        //=========================================================
        // NewInstrument method
        // This method creates a new Instrument element based on the Interface provided
        //=========================================================
        public IocInstrument NewInstrument(IocInterface element)
        {
            return element.NewInstrument();
        }

        //=========================================================
        // NewVisaAlias method
        // This method creates and initializes a new visa alias based on the device provided
        //=========================================================
        public IocVisaAlias NewVisaAlias(IocDevice element)
        {
            return element.NewVisaAlias();
        }
        //=========================================================
        // GetRemoteIoServerConfiguration method
        // This method returns the interface used for communicating
        // with a LAN SERVER.
        //=========================================================

        public IocInterface GetRemoteIoServerConfiguration()
        {
            IoLog.Message("********** Enter **********", "IoLibDiscovery.GetRemoteIoServerConfiguration");
            IoLog.Indent();

            // Passes this object as the progress sink, so cancellation and progress apply to this
            // call as well.
            IocInterface lanServerInterface = IocAgent.GetLanServerInterface(this);


            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "IoLibDiscovery.GetRemoteIoServerConfiguration");

            return lanServerInterface;
        }

        /// <summary>
        /// The element is saved immediately; SaveModel is not needed for it.
        /// </summary>
        public void SetRemoteIoServerConfiguration(IocInterface element)
        {
            IocAgent.ConfigurationDataManager.SaveElement(element);
        }


        public IocModel DiscoverModel()
        {
            return DiscoverModel(new IocModel());
        }

        /// <summary>
        /// This function is used to re-discover the configuration of a particular instance (interface or multi-interface) of an Io-Library 
        /// Agent type of library configuration.
        /// </summary>
        /// <param name="iocm">This function processes each known Io-Library Agent. It will call the Io-Library Agent AutoConfiguration function to have the library perform and re-discover the selected library. Upon the return from the call to the Io-Library Agent AutoConfiguration API the new configuration information will be placed in the provided iocm model. All Io-Agents will be queried for their resources.</param>
        public IocModel DiscoverModel(IocModel iocm)
        {
            IoLog.Message("********** Enter **********", "IoLibDiscovery.DiscoverModel");
            IoLog.Indent();

            // A system element is only created when the caller's model has none, so a model passed
            // in twice keeps its first system element.
            IocSystem sys_element = iocm.SystemElement;
            if (sys_element == null)
            {
                sys_element = new IocSystem();
                sys_element.SystemName = SystemInformation.ComputerName;
                sys_element.Description = "Discovery Using IO Libraries Registry";
                sys_element.DiscoverySources = "Windows Registry and IocAgents";
                iocm.AddElement(sys_element);
            }


            lock (m_discoverModelLock)
            {
                // Set inside the lock, before reading, so callers that check DiscoverModelCalled
                // will not start a second discovery while this one is still running.
                m_discoverModelCalled = true;

                // read in any residual configurations
                IocAgent.ReadIoLibsConfiguration(this, iocm);


                // Taken from the agent inside the same lock, so it matches the configuration that
                // was just read.
                m_persistedAliases = IocAgent.PersistedAliases;
                // Clears any cancel request left over from the read, so a cancel made during this
                // discovery does not carry over to the next operation.
                CancelDiscovery(false);
            }

            // Runs outside the lock against the caller's model; it uses the snapshot held in the
            // field.
            AddPersistedAliases(iocm, m_persistedAliases); // already slated for persistence


            IocModelUtility.MarkModelAsIoLibDiscovered(iocm);

            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "IoLibDiscovery.DiscoverModel");
            return iocm;
        }

        /// <summary>
        /// Does nothing when either argument is null.
        /// </summary>
        private void AddPersistedAliases(IocModel model, AliasDataRecord[] persisted)
        {
            if (model == null || persisted == null)
                return;

            foreach (AliasDataRecord persistedRecord in persisted)
            {
                // if this alias is already part of the model, then it would be recognized in the IO root by the same name
                // The model COULD have modified (meaning different than the persisted version), but we will not bother with logic
                // to determine when to keep the model's and when to keep the persisted version.

                if (!model.ContainsEquivalent(persistedRecord.Name) && model.ContainsKey(persistedRecord.VisaId))
                {
                    // in order for this device narrative to be considered on instruments in the IO root's alias configuration,
                    //  it must have the same name, the instrument has to be in the model already (meaning it was successfully discovered
                    //  by some library) and the alias name cannot have been used elsewhere in the registry (creating a better visa name).
                    IocVisaAlias persistedAlias = new IocVisaAlias();
                    persistedAlias.VisaAlias = persistedRecord.Name;
                    persistedAlias.VisaAddress = persistedRecord.VisaId;
                    model.AddElement(persistedAlias);
                }
            }
        }

        /// <summary>
        /// This method asks the PXI resource service for its persisted resources
        /// and places them in the given model.
        /// </summary>
        /// <param name="iocm">The current configuration model.</param>
        private void DoPxiDiscovery(IocModel iocm)
        {
            // Resolve on the container may throw when nothing is registered, so the null check
            // below may not cover every failure.
            IDiscoverPxiResources resourceService = m_appServices.Container.Resolve<IDiscoverPxiResources>();
            if (resourceService != null)
            {
                resourceService.GetPersistedResources(iocm);                
            }
        }


        /// <summary>
        /// This function is used to re-discover the configuration of a particular element (an interface or instrument)
        /// element of an Io-Library Agent type of library configuration.
        /// </summary>
        /// <param name="element">The selected interface element.</param>
        /// <param name="iocm">The previous configuration of this interface element (it is merely updated again).</param>
        public IocModel DiscoverElement(IocElement element, IocModel iocm)
        {
            // The element must be non-null; it is dereferenced before any other step.
            System.String typeString = element.GetType().Name;
            IoLog.Message(String.Format("********** Enter **********: {1}, type = {0}", typeString, element.DisplayName), "IoLibDiscovery.DiscoverElement");
            IoLog.Indent();




            // PXI elements are skipped here, so for them the model is only re-marked below.
            if (!element.IsPxi) // this is our layered library's responsibility
            {
                // Works on a copy, so the caller's element is never added into or changed through
                // iocm.
                IocElement tempElement = element.MakeCopy();

                if (tempElement is IocSystem)
                {
                    iocm.AddElement(tempElement);
                    DiscoverModel(iocm);
                }
                else if (tempElement is IocInterface)
                {
                    // Marked as called even though only one interface is read, so later calls will
                    // not trigger a full DiscoverModel.
                    m_discoverModelCalled = true;
                    IocAgent.ReadIoLibsConfiguration(this, tempElement as IocInterface, iocm);
                    // The return value is ignored; this is only here to clear a cancel request
                    // made during the interface read.
                    CancelDiscoveryTestAndReset();
                }
                else if (tempElement is IocDevice)
                {
                    // first add the device
                    IocAgent.ReadIoLibsDevice(this, tempElement as IocDevice, iocm);

                    // now all of the global aliases which may or may not relate to a actual device, takes care of those
                    // that have persisted, but may not belong to one of the Io.Device in the Io.Device
                    IocAgent.ReadIoLibsAliases(iocm);
                }
                else if (tempElement is IocVisaAlias)
                    IocAgent.ReadIoLibsAliases(iocm);
            }


            // any IoLibrary discovery changes will show there for VISA aliases as well as devices
            IocModelUtility.MarkModelAsIoLibDiscovered(iocm);

            // also, if any Agent had a function discovery who's information could not be entirely
            // put into an IocModel, then and IsPluginUsed property is assigned is subsequent edits made through
            // our COM-based IO Root are to ignored, but LOCAL persistence is still supported.
            IocModelUtility.MarkDevicesOnIgnoredInterfaces(iocm);

            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "IoLibDiscovery.DiscoverElement");
            return iocm;
        }

        public void AutoConfigureInterfaces()
        {
            IoLog.Message("********** Enter **********", "IoLibDiscovery.AutoConfigureInterfaces");
            IoLog.Indent();

            //inform the client that we are configuring
            string mess = string.Empty;
            // Progress messages come from the resource manager, so their text depends on localized
            // resources.
            mess = ResMgr.GetString("Progress_InterfaceAutoConfigureScanStarted");
            LogProgress(mess);
            IoLog.Indent();


            // our way of knowing how many interfaces were found
            IocModel iocm = new IocModel();
            
            // this method will go throw an determine the number of potential interfaces on which
            // an automatic configuration can be atempted
            IocAgent.ReadIoLibsConfiguration(this, iocm);
            
            // the user may have hit the cancel button.
            if (CancelDiscoveryTestAndReset()) 
            {                
                    //inform the client that we are done configuring
                    IoLog.Unindent();
                    mess = ResMgr.GetString("Progress_InterfaceAutoConfigScanCanceled");
                    LogProgress(mess);                    
                    return;
            }

            // get the total number of detected interfaces
            int iocMax = IocAgent.count;
            // Has the user canceled the operation, default false
             bool cancelCode = false;            

            // for each interface, have that interface configure itself
            for (int index = 0; index < iocMax; index++)
            {
                // Progress is counted from 1. For example, with 4 agents it reports "1 of 4" up to
                // "4 of 4".
                mess = string.Format(ResMgr.GetString("Progress_InterfaceAutoConfigureScan"), IocAgent.GetSelectionEntry(index));
                LogProgress(mess, 0, index+1, iocMax);
                // Agents are configured one after another, and cancel is only checked between
                // agents, so an AutoConfig call that is already running always finishes.
                IocAgent.AutoConfig(index);

                // if the user has not canceled yet test and reset the code
                if (CancelDiscoveryTestAndReset())
                {
                    mess = ResMgr.GetString("Progress_InterfaceAutoConfigScanCanceled");
                    // The unindent happens before the progress message so the message is logged at
                    // the outer level; the unconditional unindent below then closes the first
                    // indent.
                    IoLog.Unindent();
                    LogProgress(mess);                    
                    cancelCode = true;
                    break;
                }
            }

            // if the user did not cancel the operation, we can send a complete message and finish the update
            if (!cancelCode)
            {
                // inform the client that we are done updating
                mess = ResMgr.GetString("Progress_InterfaceAutoConfigureScanDone");                
                IoLog.Unindent();                
                LogProgress(mess, 0, iocMax, iocMax);                
            }

            IoLog.Unindent();            
            IoLog.Message("********** Exit  **********", "IoLibDiscovery.AutoConfigureInterfaces");
        }

        /// <summary>
        /// This function is used to make any edits persistent that were 
        /// created by the AddInterface, AddDevice, or UpdateDevice
        /// functions
        /// </summary>
        public void SaveModel(IocModel model)
        {
            // When there is no configuration data manager, nothing is saved and nothing is logged.
            IConfigDataManager configFileManager = IocAgent.ConfigurationDataManager;
            if (configFileManager == null)
                return;

            IoLog.Message("********** Enter **********", "IoLibDiscovery.SaveModel");
            IoLog.Indent();


            // Interfaces are saved before devices, and devices before aliases, so parents come
            // first. DeleteModel does the reverse. The casts assume each Get method returns only
            // elements of that type.
            IocElement[] interfaceElements = model.GetInterfaces();
            foreach (IocElement elem in interfaceElements)
            {
                IocInterface iocInterface = (IocInterface)elem;
                configFileManager.SaveElement(iocInterface);
            }

            IocElement[] deviceElements = model.GetDevices();
            foreach(IocElement elem in deviceElements)
            {
                IocDevice iocDevice = (IocDevice)elem;
                configFileManager.SaveElement(iocDevice);
            }

            IocElement[] aliases = model.GetVisaAliases();
            foreach (IocElement elem in aliases)
            {
                IocVisaAlias iocAlias = (IocVisaAlias)elem;
                configFileManager.SaveElement(iocAlias);
            }

            // above will only save edits performed on persisted device VISA names, as well as any devices persisted
            // in the final case, those aliases that had no devices were also persisted
            foreach (AliasDataRecord alias in this.PersistedAliases)
            {
                if (!model.ContainsEquivalent(alias.Name))
                {
                    IocVisaAlias newAlias = new IocVisaAlias();
                    newAlias.VisaAlias = alias.Name;
                    newAlias.VisaAddress = alias.VisaId;
                    configFileManager.SaveElement(newAlias);                                                            
                }
            }

            IocSystem sys = model.SystemElement;
            if (sys != null)
                configFileManager.SaveElement(sys);


            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "IoLibDiscovery.SaveModel");
        }



        /// <summary>
        /// Static and does no I/O. It only copies the model's interfaces, devices and aliases into
        /// a summary.
        /// </summary>
        public static IoResourceSummary CreateConfigurationSummary(IocModel model)
        {
            IoResourceSummary summary = new IoResourceSummary();
            IocElement[] interfaceElements = model.GetInterfaces();
            foreach (IocElement elem in interfaceElements)
            {
                IocInterface iocInterface = (IocInterface)elem;
                IoResourceSummaryInterface summaryInterface = new IoResourceSummaryInterface(iocInterface);
                summary.AddInterface(summaryInterface);
            }
            
            IocElement[] deviceElements = model.GetDevices();
            foreach (IocElement elem in deviceElements)
            {
                IocDevice iocDevice = (IocDevice)elem;
                IoResourceSummaryInstrument summaryInstrument = new IoResourceSummaryInstrument(iocDevice);
                summary.AddInstrument(summaryInstrument);
            }

            IocElement[] aliases = model.GetVisaAliases();
            foreach (IocElement elem in aliases)
            {
                IocVisaAlias iocAlias = (IocVisaAlias)elem;
                IoResourceSummaryAlias summaryAlias = new IoResourceSummaryAlias(iocAlias);
                summary.AddAlias(summaryAlias);
            }

            return summary;
        }
        //===========================================================================
        // DeleteModel method
        // This method deletes the persisted configuration of the model's elements
        //===========================================================================
        public void DeleteModel(IocModel model)
        {
            // A null or empty model returns before the manager is looked up or anything is logged.
            if ((model == null) || (model.Count == 0))
                return;

            IConfigDataManager configFileManager = IocAgent.ConfigurationDataManager;
            if (configFileManager == null)
                return; 

            IoLog.Message("********** Enter **********", "IoLibDiscovery.DeleteModel");
            IoLog.Indent();

            // Deletes children before parents, in the reverse of SaveModel's order: aliases, then
            // devices, then interfaces.
            IocElement[] aliases = model.GetVisaAliases();
            foreach (IocElement elem in aliases)
            {
                IocVisaAlias iocAlias = (IocVisaAlias)elem;
                configFileManager.DeleteElement(iocAlias);
            }

            IocElement[] deviceElements = model.GetDevices();
            foreach (IocElement elem in deviceElements)
            {
                IocDevice iocDevice = (IocDevice)elem;
                configFileManager.DeleteElement(iocDevice);
            }

            IocElement[] interfaceElements = model.GetInterfaces();
            foreach (IocElement elem in interfaceElements)
            {
                IocInterface iocInterface = (IocInterface)elem;
                configFileManager.DeleteElement(iocInterface);
            }

            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "IoLibDiscovery.DeleteModel");
        }

        #region IProgressUpdate Members

        /// <summary>
        /// Backing delegate for the event. The add and remove accessors are synchronized, but it is
        /// read below without locking.
        /// </summary>
        private ProgressEventHandler m_sendProgressEvent;

        /// <summary>
        /// The SendProgressEvent provides client software with a means to
        /// receive progress event information  from the layered IO Root as each Io-Library Agent
        /// is discovered.
        /// </summary>
        public event ProgressEventHandler SendProgressEvent
        {
            // Synchronized on the instance, so concurrent subscribes and unsubscribes do not lose
            // handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_sendProgressEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_sendProgressEvent -= value;
            }
        }

        /// <summary>
        /// Convenience method to publish a progress event that is intended to generate a description only (possibly increment a count of a currently progressing event).
        /// </summary>
        /// <param name="description">A text description of the progress  that is suitable for display in an application's status bar.</param>
        public void LogProgress(string description)
        {
            // -1 means not set. For example, with only a description, the log text is that
            // description alone.
            LogProgress(description, -1, -1, -1);
        }

        /// <summary>
        /// This method satisfies the IProgressUpdate interface to log progress in the development IO log,
        /// as well as the normal SendProgressEvent so that client applications can monitor progress.
        /// </summary>
        public void LogProgress(string description, int min, int count, int max)
        {
            string str = string.Format("{0}", description);
            // A min of 0 is treated as unset. For example, (d, 0, 2, 5) logs "d: 2 of 5", and (d,
            // 3, 2, 5) logs "d: 2 of 5 (min=3)".
            if (count != -1)
                if (min == -1 || min == 0)
                    if (max == -1)
                        str = string.Format("{0}: {1}", description, count);
                    else
                        str = string.Format("{0}: {1} of {2}", description, count, max);
                else
                    if (max == -1)
                        str = string.Format("{0}: {1} (min={2})", description, count, min);
                    else
                        str = string.Format("{0}: {1} of {2} (min={3})", description, count, max, min);

            IoLog.Message(str, "Progress");

            // The event carries the raw description and numbers, not the formatted log text.
            ProgressEventArgs progress = new ProgressEventArgs(ProgressEventType.OverallProgress, description, count, min, max);
            if (m_sendProgressEvent != null)
                m_sendProgressEvent(this, progress);

        }

        /// <summary>
        /// This function tests the cancel status and resets the cancel state.
        /// </summary>
        /// <returns>True if the cancel flag was set, False if the flag was clear.</returns>
        public bool CancelDiscoveryTestAndReset()
        {
            // Not atomic. A cancel set between this read and the reset can be lost.
            Boolean CancelStatus = this.m_cancelDiscovery;
            if (CancelStatus)
                this.m_cancelDiscovery = false;
            return CancelStatus;
        }

        /// <summary>
        /// This function is used to cancel any background functions.
        /// </summary>
        /// <param name="cancel">The new cancel flag state.</param>
        public void CancelDiscovery(bool cancel)
        {
            this.m_cancelDiscovery = cancel;
        }

        #endregion
    }

}
