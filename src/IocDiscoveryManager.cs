using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Unity;

namespace Agilent.TMFramework.Connectivity
{
	//public delegates define the types for event handlers
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);


	public class IocDiscoveryManager
	{
		// This string is used for the named event in the PXI Resource Manager.
		// PXIRM Clients may optionally (but really they must) wait for PXIRM instances
		// to create and signal this event before attempting to take the PXI Resource
		// Manager session lock.
		private const string pxiRMDoneEventName = @"Global\Agilent_Shared_PXIRM_Event_{5DEC34FB-7521-4301-A969-AE95AB90EC56}";

		private ApplicationServices m_services;
		private IoLibDiscovery m_ioLibDiscovery;
		private VisaDiscovery m_visaDiscovery;
		private IviDiscovery m_iviDiscovery;
		private Thread m_discoveryThread;
		private ManualResetEvent m_discoveryThreadCompleted;
		private bool m_discoveryCancelRequested;
		private IocModel m_newIoLibElements;
		private IocModel m_newVisaElements;
		private IocModel m_newIviElements;
		private IocModel m_newPxiElements;
		private IocElement m_discoveryElement;
		private bool m_ioLibDiscoveryEnabled = true;
		private bool m_debugDiscoveryEnabled = false;
		private bool m_iviDiscoveryEnabled = false;
		private bool m_visaDiscoveryEnabled = true;
		private bool m_pxiDiscoveryEnabled = true;

		private object m_configureAllThreadProcLock = new object();
		private object m_discoverAllThreadProcLock = new object();

		public static void AutoConfiguration(ApplicationServices services, bool writeConfiguration)
		{
			FlushDnsCache();

			IocDiscoveryManager.ConfigureIpAddressEx(new ConfigSettings());

			IocModel model = new IocModel();
			IoLibDiscovery iolib = new IoLibDiscovery(services);
			iolib.AutoConfigureInterfaces();
			IocUtility.ReloadDrivers = true;
			model = iolib.DiscoverModel(model);

			// RebootRequired is cleared only when a reboot actually happened. RebootOccurred is
			// reset in either case, so the next run starts clean.
			if (IoRegistry.RebootOccurred)
			{
				// Clear the RebootRequired flag
				IoRegistry.RebootRequired = false;
			}
			IoRegistry.RebootOccurred = false;

			iolib.SaveModel(model);

			if (writeConfiguration)
			{
				const string fileName = "IoConfigurationSummary.xml";
				try
				{
					IocDiscoveryManager.WriteConfigurationFile(model, fileName);
				}
				catch (Exception ex)
				{
					IoLog.Message(string.Format("Error writing IO Configuration Summary:\\nActual Error is: {0}", ex.Message), "File Write Error");
				}
			}
		}

		private static void ConfigureIpAddressEx(ConfigSettings settings)
		{
			// Pass values for DNS application-specific configurations to the IPAddressEx class

			int failureThreshold = System.Convert.ToInt32(settings.GetValue("DNSLookup.MaxFailureThreshold"));
			IPAddressEX.DNSLookupMaxFailures = failureThreshold;

			int cacheTimeout = System.Convert.ToInt32(settings.GetValue("DNSLookup.MaxCacheAgeSeconds"));
			// The cache age is a whole number of seconds. For example, a setting of 300 gives a
			// five-minute TimeSpan.
			TimeSpan timeout = new TimeSpan(0, 0, cacheTimeout);
			IPAddressEX.DNSLookupCacheAge = timeout;
		}

		private static void FlushDnsCache()
		{
			IPAddressEX.FlushDNSCache();
		}

		public static void RemoveConfiguration(ApplicationServices services)
		{
			using (IoRegistry root = new IoRegistry())
			{
				// An empty subkey name deletes the whole tree under the key that IoRegistry
				// opened.
				root.DeleteSubKeyTree(string.Empty);
			}
		}

		public static void WriteConfigurationFile(IocModel model, string fileName)
		{
			IoResourceSummary summary = IoLibDiscovery.CreateConfigurationSummary(model);
			var mySerializer = new XmlSerializer(typeof (IoResourceSummary));

			XmlTextWriter myXmlTextWriter = null;
			try
			{
				myXmlTextWriter = new XmlTextWriter(fileName, Encoding.UTF8);
				myXmlTextWriter.Formatting = Formatting.Indented;
				mySerializer.Serialize(myXmlTextWriter, summary);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (myXmlTextWriter != null)
				{
					myXmlTextWriter.Close();
				}
			}
		}


		//delegate class internal instance variables
		private ProgressEventHandler SendProgressEventList;

		public IocDiscoveryManager(ApplicationServices services)
		{
			m_services = services;
			ConfigureIpAddressEx(m_services.SettingsManager.ConfigSettings);
			m_ioLibDiscovery = new IoLibDiscovery(services);
			m_visaDiscovery = new VisaDiscovery(services);
			m_discoveryThreadCompleted = new ManualResetEvent(false);
		}

		public void Shutdown()
		{
			DiscoveryCancelRequested();
		}

		//event handlers susbcribed to SendProgressEvents sent by this class
		public void ReceiveProgressEvent(object sender, ProgressEventArgs e)
		{
			switch (e.Type)
			{
				case ProgressEventType.ProgressCancelClicked:
					DiscoveryCancelRequested();
					break;
				case ProgressEventType.ProgressAbortClicked:
					DiscoveryAbortRequested();
					break;
			}
		}

		//delegate class implementation of events
		// Declare the event. The event member is of type ProgressEventHandler
		public event ProgressEventHandler SendProgressEvent
		{
			// Synchronized locks this instance, so adding and removing handlers on different
			// threads cannot lose updates.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// The following code is bound to listeners as they are added
				SendProgressEventList += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// The following code is bound to listeners as they are removed
				SendProgressEventList -= value;
			}
		}

		public void OnProgressEvent(ProgressEventArgs e)
		{
			//if the delegate has any listeners, call their event handler methods
			if (SendProgressEventList != null)
			{
				SendProgressEventList(this, e);
			}
		}


		public bool IoLibDiscoveryEnabled
		{
			get { return m_ioLibDiscoveryEnabled; }
			set { m_ioLibDiscoveryEnabled = value; }
		}

		public bool VisaDiscoveryEnabled
		{
			get { return m_visaDiscoveryEnabled; }
			set { m_visaDiscoveryEnabled = value; }
		}
        public bool DebugDiscoveryEnabled
        {
            get { return m_debugDiscoveryEnabled; }
            set { m_debugDiscoveryEnabled = value; }
        }

        public bool IviDiscoveryEnabled
        {
            get { return m_iviDiscoveryEnabled; }
            set { m_iviDiscoveryEnabled = value; }
        }

		public void ConfigureAll(IocModel model, bool threaded, IProgressDialog progressDialog)
		{
			DiscoverAll(model, threaded, progressDialog);

			if (IoRegistry.RebootOccurred)
			{
				// Clear the RebootRequired flag
				IoRegistry.RebootRequired = false;
			}
			IoRegistry.RebootOccurred = false;
		}

		public void DiscoverAll(IocModel model, bool threaded, IProgressDialog progressDialog)
		{
			ArmCancel();

			FlushDnsCache();

			try
			{
				if (threaded)
				{
					if (progressDialog == null)
					{
						// Threaded discovery needs a dialog to wait on. Without one, this returns
						// without discovering or changing the model.
						return;
					}
					this.PerformThreadedDiscovery(this.DiscoverAllThreadProc, progressDialog, 0);
				}
				else
				{
					DiscoverAllThreadProc();
				}

				this.MergeDiscoverySources(model);

				// Cancel leaves whatever was merged in place and only flags the model as
				// VISA-canceled.
				if (m_discoveryCancelRequested)
				{
					IocModelUtility.MarkModelAsVisaCanceled(model);
				}
			}
			catch (Exception ex)
			{
				IoLog.Error(
					string.Format("Exception caught during discovery: \n{0}", ex.Message),
					"IocDiscoveryManager.DiscoverAll");
			}
		}

		public IocModel DiscoverAllPersistedConfiguration()
		{
			return m_ioLibDiscovery.DiscoverModel();
		}

		public void DiscoverElement(IocElement element, IocModel model, bool threaded, IProgressDialog dialog)
		{
			if (element == null)
			{
				return;
			}

			FlushDnsCache();

			ArmCancel();

			try
			{
				m_discoveryElement = element.MakeCopy();

				if (threaded)
				{
					this.PerformThreadedDiscovery(this.DiscoverElementThreadProc, dialog, 0);
				}
				else
				{
					DiscoverElementThreadProc();
				}

				// The submodel is taken after discovery so the merges apply only under the
				// discovered element. The PXI results are merged into the whole model because PXI
				// interfaces may sit outside that submodel.
				IocModel submodel = model.GetSubmodel(m_discoveryElement);
				if (m_newIoLibElements != null)
				{
					IocModelUtility.MergeModel(submodel, m_newIoLibElements);
					IocModelUtility.MarkModelAsIoLibDiscovered(submodel);
				}
				if (m_newVisaElements != null)
				{
					IocModelUtility.MergeModelForVisaDiscovery(submodel, m_newVisaElements);
				}
                if (m_newIviElements != null)
                {
                    IocModelUtility.MergeModelForVisaDiscovery(submodel, m_newIviElements);
                }

				IocModelUtility.MergeSubmodel(model, submodel);

				if (m_newPxiElements != null)
				{
					IocModelUtility.MergeModelForVisaDiscovery(model, m_newPxiElements);
				}

				AddPersistedAliases(model, m_ioLibDiscovery.PersistedAliases);
				m_ioLibDiscovery.RemovePersistedAliases();
				IocModelUtility.AutoAddAlias(model);

				if (m_discoveryCancelRequested)
				{
					// The submodel is fetched again because the merges and alias additions above
					// changed the model.
					IocModel cancelledSubmodel = model.GetSubmodel(m_discoveryElement);
					IocModelUtility.MarkModelAsVisaCanceled(cancelledSubmodel);
				}

				m_discoveryElement = null;
			}
			catch (Exception ex)
			{
				IoLog.Error(
					string.Format("Exception caught during discovery: \n{0}", ex.Message),
					"IocDiscoveryManager.DiscoverElement");
			}
		}

		public void SaveModel(IocModel model)
		{
			m_ioLibDiscovery.SaveModel(model);
		}

		public void SaveElement(IocElement element)
		{
			IocAgent.ConfigurationDataManager.SaveElement(element);
		}

		public void DeleteModel(IocModel model)
		{
			IoLibDiscovery ioLibDiscovery = new IoLibDiscovery(m_services);
			ioLibDiscovery.DeleteModel(model);
		}

		public void DeleteElement(IocElement element)
		{
			IocAgent.ConfigurationDataManager.DeleteElement(element);
		}

		public IocInterfaceTypeSelection[] GetAvailableInterfaceTypes()
		{
			return m_ioLibDiscovery.GetAvailableInterfaceTypes();
		}

		public IocInterfaceInstanceSelection[] GetAvailableInterfaceInstances(IocInterfaceTypeSelection selection)
		{
			return m_ioLibDiscovery.GetAvailableInterfaceInstances(selection);
		}

		public IocInterface NewInterface(IocInterfaceInstanceSelection instance)
		{
			return m_ioLibDiscovery.NewInterface(instance);
		}

		public IocInterface GetRemoteIoServerConfiguration()
		{
			return m_ioLibDiscovery.GetRemoteIoServerConfiguration();
		}

		public void SetRemoteIoServerConfiguration(IocInterface element)
		{
			m_ioLibDiscovery.SetRemoteIoServerConfiguration(element);
		}

		private void ArmCancel()
		{
			m_discoveryCancelRequested = false;
			m_ioLibDiscovery.DiscoveryCancelled = false;
			m_visaDiscovery.DiscoveryCancelled = false;
		}

		private void PerformThreadedDiscovery(ThreadStart threadProc, IProgressDialog progressDialog, int timeDelay)
		{
			if (threadProc == null)
			{
				return;
			}

			if (progressDialog == null)
			{
				return;
			}

			if (timeDelay < 0)
			{
				timeDelay = 0;
			}

			progressDialog.SendProgressEvent += new ProgressEventHandler(ReceiveProgressEvent);
			this.SendProgressEvent += new ProgressEventHandler(progressDialog.ReceiveProgressEvent);
			m_ioLibDiscovery.SendProgressEvent += new ProgressEventHandler(progressDialog.ReceiveProgressEvent);
			m_visaDiscovery.SendProgressEvent += new ProgressEventHandler(progressDialog.ReceiveProgressEvent);

			ArmCancel();

			// Reset before starting the thread so a Set left over from the previous run does not
			// make the waits below return at once.
			m_discoveryThreadCompleted.Reset();
			m_discoveryThread = new Thread(new ThreadStart(threadProc));
			m_discoveryThread.Start();

			// The timeDelay wait is a grace period: if the thread finishes within it, the progress
			// dialog is never shown. With the delay of 0 passed by both callers, the wait only
			// polls, so the dialog is shown unless the thread has already completed.
			bool bDiscoveryCompleted = m_discoveryThreadCompleted.WaitOne(timeDelay, false);
			if (bDiscoveryCompleted == false)
			{
				progressDialog.ShowProgress();
			}
			// Blocks the calling thread until DiscoveryCompleted sets the event. Every thread proc
			// must reach DiscoveryCompleted in a finally block, or this wait never returns.
			m_discoveryThreadCompleted.WaitOne();

			// Removing a new delegate built from the same target and method detaches the handler
			// attached above, because delegate equality compares target and method. All four
			// subscriptions must be undone, or a later run would send events to this dialog twice.
			m_visaDiscovery.SendProgressEvent -= new ProgressEventHandler(progressDialog.ReceiveProgressEvent);
			m_ioLibDiscovery.SendProgressEvent -= new ProgressEventHandler(progressDialog.ReceiveProgressEvent);
			progressDialog.SendProgressEvent -= new ProgressEventHandler(ReceiveProgressEvent);
			this.SendProgressEvent -= new ProgressEventHandler(progressDialog.ReceiveProgressEvent);
		}

		/// <summary>
		/// Runs on the discovery thread, or inline when not threaded. The finally block always
		/// calls DiscoveryCompleted, which releases the waiting PerformThreadedDiscovery even when
		/// discovery throws.
		/// </summary>
		private void DiscoverAllThreadProc()
		{
			try
			{
				// The restart resets the PXIRM done event. It must come before the lock and well
				// before DoPxiDiscovery, so the PXIRM can rescan while the other sources are being
				// discovered.
				RestartAgilentPxiResourceManager();

                lock (m_discoverAllThreadProcLock)
				{
					// The result models are cleared so that sources that are disabled or skipped
					// on this run leave null. MergeDiscoverySources then leaves those sources out
					// instead of merging data left from an earlier run.
					m_newIoLibElements = null;
                    m_newIviElements = null;
					m_newVisaElements = null;
                    m_newPxiElements = null;


					if (m_ioLibDiscoveryEnabled)
					{
						if (this.AutoConfigurationEnabled())
						{
							DiscoveryPhase(ResMgr.GetString("ProgressPhase_SearchingForNewInterfaces"));
							m_ioLibDiscovery.AutoConfigureInterfaces();
						}

						DiscoveryPhase(ResMgr.GetString("ProgressPhase_UpdatingFromConfiguration"));
						m_newIoLibElements = new IocModel();
						m_newIoLibElements = m_ioLibDiscovery.DiscoverModel(m_newIoLibElements);
					}

                    if (m_iviDiscoveryEnabled)
                    {
                        if (m_iviDiscovery == null)
                        {
                            try
                            {
                                m_iviDiscovery = new IviDiscovery(m_services);
                            }
                            catch
                            {
                                IoLog.Message("IVI Shared components are not installed; IVI discovery will be skipped", "IviDiscovery");
                            }
                        }
                        if (m_iviDiscovery != null)
                        {
                            DiscoveryPhase(ResMgr.GetString("ProgressPhase_UpdatingFromIviConfigStore"));
                            m_newIviElements = new IocModel();
                            m_newIviElements = m_iviDiscovery.DiscoverModel(m_newIviElements);
                        }
                    }

					// m_newIoLibElements is only non-null when IoLib discovery ran. The
					// IoLib-enabled check must come before Count, or Count would be read on null.
					if (m_ioLibDiscoveryEnabled && m_visaDiscoveryEnabled && m_newIoLibElements.Count > 0)
					{
						m_newVisaElements = this.PrepModelForVisaDiscovery(m_newIoLibElements);
						this.DoVisaDiscovery();
					}

					if (m_pxiDiscoveryEnabled)
					{
						// If IoLib discovery is disabled, m_newIoLibElements is null here. The
						// resulting exception is caught and logged below, and PXI discovery is
						// then skipped.
						m_newPxiElements = this.PrepModelForPxiDiscovery(m_newIoLibElements);
					}
				}

				// DoPxiDiscovery can wait up to 20 seconds for the PXIRM event, so it runs outside
				// the lock.
				if (m_pxiDiscoveryEnabled)
				{
					DoPxiDiscovery(m_newPxiElements);
				}
			}
			catch (Exception ex)
			{
				IoLog.Error(
					string.Format("Exception caught during discovery: \n{0}", ex.Message),
					"IocDiscoveryManager.DiscoverAllThreadProc");
			}
			finally
			{
				DiscoveryCompleted();
			}
		}

		private void DoVisaDiscovery()
		{
			DiscoveryPhase(ResMgr.GetString("ProgressPhase_VerifyingConnectedInstruments"));

			if (this.AutoDiscoveryEnabled() == false)
			{
				IocElement[] discoveredDevices = m_newIoLibElements.GetDevices();
				foreach (IocElement element in discoveredDevices)
				{
					IocInstrument ioLibInst = (IocInstrument)element;
					IocInstrument instrument = (IocInstrument)ioLibInst.MakeCopy();
					instrument.AutoIdentifyEnabled = false;
					instrument.Verified = false;
					instrument.Failed = false;
					m_newVisaElements.AddElement(instrument);
				}
			}
			else
			{
				m_newVisaElements = m_visaDiscovery.DiscoverModel(m_newVisaElements);
			}
		}

		private void DoPxiDiscovery(IocModel iocm)
		{
			// A null handle, from a failure to create or open the event, leaves bPXIRMIsDone
			// false, and PXI verification is skipped rather than treated as an error.
			using (EventWaitHandle newEvent = CreatePxiEventHandle())
			{
				bool bPXIRMIsDone = false;
				if (newEvent != null)
				{
					// Call WaitOne signalling the PXIRM_Completion event.
					// This is probably signaled already and ths call
					// should return quickly.  If, however, the event is non-signaled,
					// then WaitOne will wait 20 seconds and then return failure.
					bPXIRMIsDone = newEvent.WaitOne(20000);
				}

				if (bPXIRMIsDone)
				{
                    // Resolve comes from the Unity container. The null check only guards against a
                    // registration that resolves to null.
                    IDiscoverPxiResources pxiDiscover = m_services.Container.Resolve<IDiscoverPxiResources>();
                    if (pxiDiscover != null)
                    {
                        pxiDiscover.VerifyResources(iocm);

                        IocModelUtility.MarkModelAsPxiDiscovered(iocm);
                    }
				}
			}
		}


		/// Restart the PXI Resource Manager to get the most up-to-date view of
		/// the PXI system.  For the PXIRM instances, this is the optimum method
		/// to ensure that the PXI Chassis are known to the system.  The PXIRM also has
		/// code to recognize non-PXI instruments and putting those in the list of
		/// verified instruments.
		///
		/// Presuming that this method is being called because we need knowledge about
		/// PXI instruments.  Therefore, presume that we should not call this method if the
		/// PXIRM is disabled (ie the instrument manager is not installed).
		private void RestartAgilentPxiResourceManager()
		{
			IOServiceController agilentPxiRM = null;
			try
			{
				// Be strongly sure that the event exists in the signaled state.
				// we will be issuing a restart of the PXIRM causing it to do a complete
				// rescan of the system.  When the new PXIRM has completed the PXI Section
				// of the scan, it will signal this event with its last breath before terminating.
				using (EventWaitHandle newEvent = CreatePxiEventHandle())
				{
					if (newEvent != null)
					{
						// Reset puts the event in the non-signaled state before the restart.
						// DoPxiDiscovery then blocks until the restarted PXIRM signals that its
						// scan is done, instead of reading a signal left from an older scan.
						newEvent.Reset();
					}
				}

				// Now restart the PXIRM.
				// CreateInstance creates or gets the instrument manager service controller object.
				// If it exists, then the service was probably started.
				agilentPxiRM = IOServiceController.CreateInstance();
				if (agilentPxiRM != null)
				{
					// ExecuteCustomCommand sends a request to the Service Control Manager
					// asking to start the service.  If the service is already started,
					// then it will receive the service start command and will initiate a
					// rescan of the system.
					agilentPxiRM.ExecuteCustomCommand(IOServiceControllerInterface.Command.RestartAgilentPxiResourceManager);
				}
			}
			catch (UnauthorizedAccessException uae)
			{
				IoLog.Error(
					string.Format("Security Exception trying to open PXIRM global event handle\n{0}",
									uae.Message),
					"RestartAgilentPxiResureceManager");
			}
			catch (Exception ex)
			{
				IoLog.Error(
					string.Format("Error trapped\n{0}", ex.Message),
					"RestartAgilentPxiResourceManager");
			}
			finally
			{
				if (agilentPxiRM != null)
				{
					agilentPxiRM.Dispose();
				}
			}
		}

		/// Little convenience method to create the named event used to signal
		/// the PXIRM to indicate that it has min-initalized.  The idea is that the
		/// PXIRM will periodically create and signal this event.  Cli.exe will attempt
		/// to wait for this named event when it anticipates dealing with PXI instruments.
		/// This wait allows the Client to be sure that the PXIRM knows all about all
		/// instruments that are connected to the system before attempting to use the
		/// Instrument.
		/// Cli.exe cannot directly access the PXIRM Session lock, and, therefore, cannot
		/// be sure when the PXIRM has detected any new instruments that may have appeared
		/// on the system.  The wait for this event, IF created and IF signaled works effectively
		/// the same as taking the PXIRM session lock.
		private static EventWaitHandle CreatePxiEventHandle()
		{
			EventWaitHandle handleToReturn = null;
			try
			{
				// Create a security object that grants everyone full access.
				EventWaitHandleSecurity security = new EventWaitHandleSecurity();
				// S-1-1-0 is the well-known Everyone SID. Granting it FullControl lets processes
				// running under other accounts open and signal the shared global event.
				SecurityIdentifier everyone = new SecurityIdentifier(@"S-1-1-0");
				EventWaitHandleAccessRule rule = new EventWaitHandleAccessRule(
					everyone,
					EventWaitHandleRights.FullControl,
					AccessControlType.Allow);
				security.AddAccessRule(rule);

				// Open or Create the global event.
				// The name of the global event is the definition of the protocol between the PXIRM
				// and clients
				bool isNewEvent = false;
				// This opens the event if it already exists and creates it otherwise. When the
				// event is created here it starts non-signaled, so a PXIRM that has not yet
				// signaled makes DoPxiDiscovery wait the full timeout.
				handleToReturn = new EventWaitHandle(
					false,						// initial state = non-signaled
					EventResetMode.ManualReset,	// mode
					pxiRMDoneEventName,			// event name
					out isNewEvent,				// newly created event
					security);						// event security
			}
			catch (UnauthorizedAccessException uae)
			{
				IoLog.Error(
					string.Format("Security Exception trying to open PXIRM global event handle\n{0}",
									uae.Message),
					"CreatePxiEventHandle");
			}
			catch (Exception ex)
			{
				IoLog.Error(
					string.Format("Error trapped\n{0}", ex.Message),
					"CreatePxiEventHandle");
			}
			// Returns null when creation fails. Callers must handle null and dispose of a non-null
			// handle.
			return handleToReturn;
		}

		private IocModel PrepModelForVisaDiscovery(IocModel knownModel)
		{
			IocModel preppedModel = new IocModel();

			IocElement[] knownInterfaces = knownModel.GetInterfaces();
			foreach (IocElement element in knownInterfaces)
			{
				IocInterface iface = (IocInterface)element;
				// Hidden interfaces and PXI interfaces are left out of VISA verification. PXI
				// interfaces go through the PXI path instead.
				if (iface.Hidden == false && (iface as IocInterfacePxi)==null)
				{
					IocInterface preppedIface = (IocInterface)iface.MakeCopy();
					preppedIface.IoLibVerified = false;
					preppedModel.AddElement(preppedIface);
				}
			}

			return preppedModel;
		}

		private IocModel PrepModelForPxiDiscovery(IocModel knownModel)
		{
			IocModel preppedModel = new IocModel();

			IocElement[] knownInterfaces = knownModel.GetInterfaces();
			foreach (IocElement element in knownInterfaces)
			{
				if (element is IocInterfacePxi)
				{
					var iface = (element as IocInterfacePxi);
                    // The copy is discarded, so the original interface elements of knownModel are
                    // the ones added to the prepped model.
                    iface.MakeCopy();
					preppedModel.AddElement(element);
				}
			}

			return preppedModel;
		}

		private void DiscoverElementThreadProc()
		{
			try
			{
				// This locks this instead of m_discoverAllThreadProcLock, so the two thread procs
				// do not exclude each other.
				lock (this)
				{
					m_newIoLibElements = null;
                    m_newIviElements = null;
					m_newVisaElements = null;
					m_newPxiElements = null;

					// Returning inside the try still runs the finally block. That signals
					// completion, so the waiting caller is released.
					if (m_discoveryElement == null)
					{
						return;
					}

					// If this element is PXI, then force the PXIRM to rescan
					if (m_discoveryElement.IsPxi)
					{
						RestartAgilentPxiResourceManager();
					}

					if (m_ioLibDiscoveryEnabled)
					{
						DiscoveryPhase(ResMgr.GetString("ProgressPhase_UpdatingFromConfiguration"));
						m_newIoLibElements = new IocModel();
						m_newIoLibElements = m_ioLibDiscovery.DiscoverElement(m_discoveryElement, m_newIoLibElements);
					}

					if (m_ioLibDiscoveryEnabled && m_visaDiscoveryEnabled)
					{
						DiscoveryPhase(ResMgr.GetString("ProgressPhase_VerifyingConnectedInstruments"));
                        IocElement trueElement = m_newIoLibElements.FindElement(m_discoveryElement);
                        if (trueElement != null)
                        {
                            IocModel newIoLibSubmodel = m_newIoLibElements.GetSubmodel(trueElement);
                            m_newVisaElements = new IocModel();
                            m_newVisaElements = m_visaDiscovery.DiscoverElement(trueElement, m_newVisaElements);
                            DiscoverSubElements(trueElement, newIoLibSubmodel, m_newVisaElements);
                        }
					}

					if (m_pxiDiscoveryEnabled)
					{
						m_newPxiElements = this.PrepModelForPxiDiscovery(m_newIoLibElements);
					}
				}

				// m_discoveryElement is read outside the lock and after the lock is released. It
				// must stay set until the thread ends, which is why DiscoverElement clears it only
				// after the merge.
				if (m_pxiDiscoveryEnabled && m_discoveryElement.IsPxi)
				{
					DoPxiDiscovery(m_newPxiElements);
				}
			}
			catch (Exception ex)
			{
				IoLog.Error(
					string.Format("Exception caught during discovery: \n{0}", ex.Message),
					"IocDiscoveryManager.DiscoverElementThreadProc");
			}
			finally
			{
				DiscoveryCompleted();
			}
		}

		private void DiscoverSubElements(IocElement ioLibElement, IocModel subModel, IocModel newVisaElements)
		{
			// This recurses depth-first through the children. VISA aliases and PXI children are
			// skipped, along with everything beneath them.
			IocElement[] children = subModel.GetChildren(ioLibElement.HashKey);
			foreach (IocElement child in children)
			{
				if (!(child is IocVisaAlias))
				{
					if (!child.IsPxi)
					{
						m_visaDiscovery.DiscoverElement(child, newVisaElements);
						this.DiscoverSubElements(child, subModel, newVisaElements);
					}
				}
			}
		}

		private void MergeDiscoverySources(IocModel model)
		{
            // Old PXI children are removed first so that instruments no longer present do not
            // survive the merge of fresh PXI results.
            DeletePxiElements(model);
			if (m_newIoLibElements != null)
			{
				IocModelUtility.MergeModel(model, m_newIoLibElements);
			}

            if (m_newIviElements != null)
            {
                IocModelUtility.MergeModel(model, m_newIviElements);
            }

			// Elements that are not ignored are marked failed after the IoLib and IVI merges and
			// before the verification merges. Only elements confirmed by a later VISA or PXI merge
			// should end up unfailed, so this order must be kept.
			IocModelUtility.MarkUnignoredElementsAsFailed(model);

			if (m_newPxiElements != null)
			{
				IocModelUtility.MergeModel(model, m_newPxiElements);
			}

			IocModelUtility.MarkModelAsIoLibDiscovered(model);

			// Mark the ignored devices as verified
			IocModelUtility.MarkDevicesOnIgnoredInterfaces(model);

			if (m_newVisaElements != null)
			{
				IocModelUtility.MergeModelForVisaDiscovery(model, m_newVisaElements);
			}

            if (m_newIviElements != null)
            {
                IocModelUtility.MergeModelForVisaDiscovery(model, m_newIviElements);
            }

			if (m_newPxiElements != null)
			{
				// This step is key to having the interfaces representing PXI instruments automatically
				// get into the configuration.  Because the model as prepped for PXI didn't include
				// interfaces, upon return of the PXI query function, the model includes PXI interfaces.
				// After merging the model for PXI discovery below, it needs to be given the chance to
				// correctly verify the known instruments that are physically present.  These items are
				// unverified when they come back from the PXI Discovery step.
				// Because the PXIRM and VISA layer know what instruments are present (and know that non-
				// PXI instruments are not PXI), go ahead and set the Failed and Verified for Interfaces
				// coming from PXI Discovery.
				var rootItems = m_newPxiElements.GetRootElements();
				foreach (var rootItem in rootItems)
				{
					if (rootItem is IocInterfacePxi)
					{
						rootItem.Failed = false;
						rootItem.Verified = true;
						rootItem.VisaVerified = true;
					}
				}

				IocModelUtility.MergeModelForVisaDiscovery(model, m_newPxiElements);
			}

			// Aliases are restored only after all sources are merged, since matching depends on
			// the final set of keys. Afterward, the aliases are cleared so the next run does not
			// apply them twice.
			AddPersistedAliases(model, m_ioLibDiscovery.PersistedAliases);
			m_ioLibDiscovery.RemovePersistedAliases();
			IocModelUtility.AutoAddAlias(model);
		}

		private static void DeletePxiElements(IocModel model)
		{
			var pxiItems = from p in model.GetInterfaces() where p.IsPxi select p;
			foreach (var item in pxiItems)
			{
				model.DeleteChildren(item.HashKey);
			}
		}

		private void AddPersistedAliases(IocModel model, AliasDataRecord[] persisted)
		{
			IocModel unmatchedAliases = new IocModel();
			// Each alias is handled in the first of four ways that applies: it already exists by
			// name, it matches a VISA key, it matches an alternate key, or it is unmatched.
			// Unmatched aliases are deleted from the persisted store and are not added to the
			// model.
			foreach (AliasDataRecord aliasData in persisted)
			{
				if (model.ContainsEquivalent(aliasData.Name))
				{
					//The alias already exists: make sure it has the proper SICL address defined
					IocVisaAlias element = model.FindElement(aliasData.Name) as IocVisaAlias;
					// Only a missing SICL address is filled in. An address that is already set is
					// kept.
					if (element != null && string.IsNullOrEmpty(element.SiclAddress))
					{
						element.SiclAddress = aliasData.SiclId;
					}
				}
				else if (model.ContainsKey(aliasData.VisaId))
				{
					//The alias does not exist but the VISA instrument does, so it is safe to add to model
					IocVisaAlias alias = new IocVisaAlias();
					alias.VisaAlias = aliasData.Name;
					alias.VisaAddress = aliasData.VisaId;
					alias.SiclAddress = aliasData.SiclId;

					model.AddElement(alias);
				}
				else if (model.ContainsAlternateKey(aliasData.VisaId))
				{
					IocElement device = model.FindElementAlternate(aliasData.VisaId);

					IocDevice persistedDevice = device as IocDevice;
					if (persistedDevice != null)
					{
						IocVisaAlias alias = new IocVisaAlias();
						alias.VisaAddress = persistedDevice.VisaAddress;
							alias.SiclAddress = persistedDevice.SiclAddress;

						alias.VisaAlias = aliasData.Name;
						model.AddElement(alias);
					}
				}
				else
				{
					IocVisaAlias alias = new IocVisaAlias();
					alias.VisaAlias = aliasData.Name;
					alias.VisaAddress = aliasData.VisaId;
					unmatchedAliases.AddElement(alias);
				}
			}

			m_ioLibDiscovery.DeleteModel(unmatchedAliases);
		}

		private void DiscoveryCancelRequested()
		{
			// A cancel only takes effect while a discovery thread is running. Outside a run,
			// cancel requests do nothing.
			if (m_discoveryThread != null && m_discoveryThread.IsAlive == true)
			{
				m_discoveryCancelRequested = true;
				this.OnProgressEvent(new ProgressEventArgs(ProgressEventType.ProgressCancelling, "Cancelling...", 0, 0, 0));
				m_ioLibDiscovery.CancelDiscovery(true);
				m_visaDiscovery.CancelDiscovery(true);
			}
		}

		private void DiscoveryAbortRequested()
		{
		}

		private void DiscoveryPhase(string message)
		{
			this.OnProgressEvent(new ProgressEventArgs(ProgressEventType.ProgressPhase, message, -1, -1, -1));
		}

		private void DiscoveryCompleted()
		{
			this.OnProgressEvent(new ProgressEventArgs(ProgressEventType.ProgressCompleted, "Completed!", -1, -1, -1));
			m_discoveryThreadCompleted.Set();
		}

		private bool DiscoveryCancelled()
		{
			if (m_discoveryCancelRequested)
			{
				this.OnProgressEvent(new ProgressEventArgs(ProgressEventType.ProgressCancelled, "Cancelled!", -1, -1, -1));
				m_discoveryThreadCompleted.Set();
			}
			return m_discoveryCancelRequested;
		}

		private bool AutoConfigurationEnabled()
		{
			string value = m_services.SettingsManager.UserSettings.GetValue("ApplicationUtilities.AutoConfigurationEnabled");
			// Convert.ToBoolean returns false for null and throws on text other than "True" or
			// "False".
			return System.Convert.ToBoolean(value);
		}

		private bool AutoDiscoveryEnabled()
		{
			string value = m_services.SettingsManager.UserSettings.GetValue("ApplicationUtilities.AutoDiscoveryEnabled");
			return System.Convert.ToBoolean(value);
		}
	}
}
