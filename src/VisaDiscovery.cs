using System;
using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Verifies the instruments of the interfaces it is given, as VISA reaches them: LAN
    /// instruments by name resolution and ping, the other interfaces and instruments by opening
    /// them and asking *IDN? through the IO server (TestDevice). Each element comes back
    /// Verified, or Failed with its reason. Progress goes to subscribers of SendProgressEvent;
    /// CancelDiscovery stops the verification between two elements.
    /// </summary>
    public class VisaDiscovery : IProgressUpdate
    {
        private ApplicationServices m_appServices;
        private volatile bool m_cancelDiscovery;

        /// <summary>
        /// Opened on first need in a run and closed at its end; null while the IO server cannot
        /// be reached, and then every element that needs it fails.
        /// </summary>
        private TestDevice m_testDevice;
        private bool m_testDeviceTried;

        /// <summary>
        /// DiscoverModel stops when this time (VisaDiscovery.TimeoutSeconds after its start) has
        /// passed, as if it were cancelled.
        /// </summary>
        private DateTime m_deadline = DateTime.MaxValue;

        public VisaDiscovery(ApplicationServices appServices)
        {
            m_appServices = appServices;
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

        /// <summary>
        /// Verifies the interfaces of the model and the instruments configured on them; the
        /// instruments are added to the model with their result. Hidden and PXI elements are
        /// expected to be left out by the caller; disabled ones are not tested.
        /// </summary>
        public IocModel DiscoverModel(IocModel iocm)
        {
            IoLog.Message("********** Enter **********", "VisaDiscovery.DiscoverModel");
            IoLog.Indent();

            int timeoutSeconds = GetIntSetting(SettingsConstants.ConfigSettings_VisaDiscoveryTimeoutSeconds,
                Convert.ToInt32(SettingsConstants.ConfigSettings_VisaDiscoveryTimeoutSeconds_DefaultValue));
            m_deadline = DateTime.Now.AddSeconds(timeoutSeconds);
            LogProgress(ResMgr.GetString("Progress_VisaDiscoveryStart"));

            // The interfaces come first, each followed by the instruments VISA knows on it: those
            // configured for it.
            List<IocElement> elements = new List<IocElement>();
            foreach (IocElement element in iocm.GetInterfaces())
            {
                IocInterface iface = (IocInterface)element;
                elements.Add(iface);
                if (iface.Disabled)
                {
                    continue;
                }
                IocModel configured = new IocModel();
                IocAgent.ReadIoLibsConfiguration(this, iface, configured);
                foreach (IocElement device in configured.GetDevices())
                {
                    if (!device.IsPxi)
                    {
                        elements.Add(device);
                    }
                }
            }

            bool stopped = false;
            for (int i = 0; i < elements.Count; i++)
            {
                if (StopRequested())
                {
                    stopped = true;
                    break;
                }
                IocElement element = elements[i];
                LogProgress(ResMgr.GetString("Progress_VisaDiscovery", element.DisplayName), 0, i + 1, elements.Count);
                VerifyElement(element);
                // Instruments not reached are left out, so they keep the state the caller gives
                // them.
                if (element is IocDevice)
                {
                    iocm.AddElement(element);
                }
            }

            EndRun(stopped);
            m_deadline = DateTime.MaxValue;

            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "VisaDiscovery.DiscoverModel");
            return iocm;
        }

        /// <summary>
        /// Verifies a copy of one interface or instrument (not its children) and adds it to the
        /// model. Other elements, and any element after a cancel, leave the model unchanged.
        /// </summary>
        public IocModel DiscoverElement(IocElement element, IocModel iocm)
        {
            if (element == null || iocm == null || m_cancelDiscovery || element.IsPxi)
            {
                return iocm;
            }
            if (!(element is IocInterface) && !(element is IocDevice))
            {
                return iocm;
            }

            // Like the interfaces prepared for DiscoverModel, the copy is not IO library verified.
            IocElement copy = element.MakeCopy();
            copy.IoLibVerified = false;
            LogProgress(ResMgr.GetString("Progress_VisaDiscovery", copy.DisplayName));
            VerifyElement(copy);
            CloseTestDevice();
            iocm.AddElement(copy);
            return iocm;
        }

        /// <summary>
        /// Marks an interface whose verification was cancelled. See ElementDiscoveryCancelled.
        /// </summary>
        public static void InterfaceDiscoveryCancelled(IocInterface iface)
        {
            ElementDiscoveryCancelled(iface);
        }

        /// <summary>
        /// Marks an instrument whose verification was cancelled. See ElementDiscoveryCancelled.
        /// </summary>
        public static void InstrumentDiscoveryCancelled(IocDevice device)
        {
            ElementDiscoveryCancelled(device);
        }

        /// <summary>
        /// An element that the verification reached keeps its result (Verified, or Failed with a
        /// reason). Any other is not failed but unknown, with a warning that its verification
        /// was cancelled.
        /// </summary>
        private static void ElementDiscoveryCancelled(IocElement element)
        {
            if (element == null || element.Disabled || element.Verified || !string.IsNullOrEmpty(element.FailedReason))
            {
                return;
            }
            element.Failed = false;
            element.Warning = true;
            element.WarningReason = ResMgr.GetString("Progress_VisaDiscoveryCanceled");
        }

        private bool StopRequested()
        {
            if (m_cancelDiscovery)
            {
                return true;
            }
            if (DateTime.Now > m_deadline)
            {
                IoLog.Message("The VISA discovery time is over; the remaining elements are not verified.", "VisaDiscovery");
                return true;
            }
            return false;
        }

        private void EndRun(bool stopped)
        {
            if (stopped)
            {
                LogProgress(ResMgr.GetString("Progress_VisaDiscoveryCanceled"));
            }
            else
            {
                LogProgress(ResMgr.GetString("Progress_VisaDiscoveryDone"));
            }
            CloseTestDevice();
        }

        private void CloseTestDevice()
        {
            if (m_testDevice != null)
            {
                m_testDevice.Close();
                m_testDevice = null;
            }
            m_testDeviceTried = false;
        }

        /// <summary>
        /// Verifies one element: on success it is Verified (and VISA verified), else Failed with
        /// the reason. Disabled elements are not tested.
        /// </summary>
        private void VerifyElement(IocElement element)
        {
            if (element.Disabled)
            {
                return;
            }

            string reason;
            if (element is IocInstrumentTcpip)
            {
                reason = VerifyTcpipInstrument((IocInstrumentTcpip)element);
            }
            else if (element is IocInterface)
            {
                reason = VerifyInterface((IocInterface)element);
            }
            else
            {
                reason = VerifyInstrument((IocDevice)element);
            }

            if (reason == null)
            {
                element.Verified = true;
                element.VisaVerified = true;
            }
            else
            {
                // Failed must be set before its reason.
                element.Failed = true;
                element.FailedReason = reason;
                IoLog.Message(string.Format("{0}: {1}", element.DisplayName, reason), "VisaDiscovery.VerifyElement");
            }
        }

        /// <summary>
        /// The LAN interface is the software LAN client, present whenever the IO libraries are;
        /// any other interface must answer through the IO server. Returns null or the failure.
        /// </summary>
        private string VerifyInterface(IocInterface iface)
        {
            if (iface.VisaInterfaceType == VisaInterfaceType.TCPIP)
            {
                return null;
            }
            TestDevice testDevice = GetTestDevice();
            if (testDevice == null || testDevice.IsInterfacePresent(iface.SiclInterfaceId, iface.VisaInterfaceType) != TestStatus.Present)
            {
                return ResMgr.GetString("VisaDiscovery_HandshakeFailed", iface.VisaInterfaceId);
            }
            return null;
        }

        /// <summary>
        /// Opens the instrument through the IO server and, when it may be identified, asks *IDN?
        /// and keeps the answer. Returns null or the failure.
        /// </summary>
        private string VerifyInstrument(IocDevice device)
        {
            TestDevice testDevice = GetTestDevice();
            if (testDevice == null || testDevice.IsInstrumentPresent(device.VisaAddress) != TestStatus.Present)
            {
                return ResMgr.GetString("VisaDiscovery_HandshakeFailed", device.VisaAddress);
            }
            IocInstrument instrument = device as IocInstrument;
            if (instrument != null && instrument.AutoIdentifyEnabled)
            {
                string idn = testDevice.IdentifyInstrument(device.VisaAddress);
                if (idn.Length == 0)
                {
                    return ResMgr.GetString("VisaDiscovery_IdentifyFailed", device.VisaAddress);
                }
                instrument.IdnString = idn;
            }
            return null;
        }

        /// <summary>
        /// A LAN instrument is reachable when its host name resolves (or its IP address is
        /// valid) and, unless TcpipInstrumentVerification.AllowPing is false, it answers a ping
        /// within VisaDiscovery.TcpipInstrumentPingDelay ms. Returns null or the failure.
        /// </summary>
        private string VerifyTcpipInstrument(IocInstrumentTcpip instrument)
        {
            try
            {
                IPAddressEX address = new IPAddressEX(instrument.IpAddressEx);
                if (address.AddressType != IPAddressEX.AddressTypeEnum.IpAddress && address.IsValidHostname)
                {
                    if (!address.LookupIpAddressV4())
                    {
                        return ResMgr.GetString("VisaDiscovery_TcpipInstrument_CouldNotResolveHostname", address.Hostname);
                    }
                }
                else if (!address.IsValidIpAddress)
                {
                    return ResMgr.GetString("VisaDiscovery_TcpipInstrument_BadIpAddress", address.IpAddressString);
                }

                bool allowPing;
                if (!bool.TryParse(GetSetting(SettingsConstants.ConfigSetting_TcpipInstrument_AllowPing), out allowPing))
                {
                    allowPing = true;
                }
                if (allowPing)
                {
                    int pingDelay = GetIntSetting(SettingsConstants.ConfigSetting_TcpipInstrumentPingDelay, 1000);
                    using (ICMP icmp = ICMP.CreateSendInstance())
                    {
                        if (!icmp.PingOneSynchronous(address, pingDelay))
                        {
                            return ResMgr.GetString("VisaDiscovery_TcpipInstrument_NoPingResponse", address.IpAddressString);
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                IoLog.Error(ex.ToString(), "VisaDiscovery.VerifyTcpipInstrument");
                return ResMgr.GetString("VisaDiscovery_TcpipInstrument_UnknownError", instrument.VisaAddress);
            }
        }

        private TestDevice GetTestDevice()
        {
            if (!m_testDeviceTried)
            {
                m_testDeviceTried = true;
                m_testDevice = TestDevice.CreateInstance();
            }
            return m_testDevice;
        }

        private string GetSetting(string key)
        {
            try
            {
                return m_appServices.SettingsManager.ConfigSettings.GetValue(key);
            }
            catch (Exception ex)
            {
                IoLog.Error(ex.Message, "VisaDiscovery.GetSetting");
                return null;
            }
        }

        private int GetIntSetting(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetSetting(key), out value) ? value : defaultValue;
        }

        #region IProgressUpdate Members

        private ProgressEventHandler m_sendProgressEventList;

        /// <summary>
        /// Progress of the verification (OverallProgress events).
        /// </summary>
        public event ProgressEventHandler SendProgressEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_sendProgressEventList += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_sendProgressEventList -= value;
            }
        }

        public void LogProgress(string description)
        {
            LogProgress(description, -1, -1, -1);
        }

        /// <summary>
        /// Logs the step and sends it to the subscribers with its count between min and max.
        /// </summary>
        public void LogProgress(string description, int min, int count, int max)
        {
            IoLog.Message(count < 0 ? description : string.Format("{0}: {1} of {2}", description, count, max), "Progress");

            ProgressEventHandler handler = m_sendProgressEventList;
            if (handler != null)
            {
                handler(this, new ProgressEventArgs(ProgressEventType.OverallProgress, description, count, min, max));
            }
        }

        /// <summary>
        /// This function tests the cancel status and resets the cancel state.
        /// </summary>
        public bool CancelDiscoveryTestAndReset()
        {
            bool cancelStatus = m_cancelDiscovery;
            if (cancelStatus)
            {
                m_cancelDiscovery = false;
            }
            return cancelStatus;
        }

        /// <summary>
        /// Sets or clears the cancel request; a set request stops the verification before its
        /// next element.
        /// </summary>
        public void CancelDiscovery(bool cancel)
        {
            m_cancelDiscovery = cancel;
        }

        #endregion
    }
}
