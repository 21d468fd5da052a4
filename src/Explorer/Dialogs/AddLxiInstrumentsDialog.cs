#pragma warning disable 1591
namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Agilent.TMFramework.Connectivity.LanServerDiscovery;
    using Agilent.TMFramework.Connectivity.Model;
    using Agilent.TMFramework.Connectivity.Model.Controls;
    using Agilent.TMFramework.Connectivity.WebPageScraper;
    using Agilent.TMFramework.Connectivity.Explorer;
    using Agilent.TMFramework.Connectivity.WorkQueue;
    using Agilent.TMFramework.Connectivity.LxiInfo;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Collections;

    /// <summary>
    /// A dialog used to add LAN-based instruments to the LAN connection.
    /// </summary>
    public class AddLxiInstrumentsDialog : IocElementPropertiesDialog
    {
        /// <summary>
        /// public constructor only needed for Form to compile
        /// </summary>
        [Obsolete("Only for VisualStudio Designer", true)]
        public AddLxiInstrumentsDialog()
        {
            // The Obsolete attribute with true makes any compiled call to this constructor an
            // error, so only the designer reaches it; it skips InitializeAceDevices and
            // LanDiscovery, which leaves _AceConfiguredAddresses and _lanDiscovery unset.
            this.InitializeComponent();

            // Creates the queue timer and the work queue even in designer mode, so code that locks
            // _queueRequests never sees a null lock object.
            this.InitializeDialog();
        }

        /// <summary>
        /// Primary constructor for this class.
        /// </summary>
        /// <param name="element">Element to edit.</param>
        /// <param name="model">Configuration model.</param>
        /// <param name="services">Common application services.</param>
        /// 
        public AddLxiInstrumentsDialog(IocElement element, IocModel model, ApplicationServices services)
            :
            base(element, model, services)
        {
            // These fields are stored before InitializeComponent so that later setup steps and
            // Load can read them; _iociTcpip stays null when the element is not a TCPIP interface,
            // and QueueIdnRequest then does nothing.
            this._services = services;
            this._model = model;
            this._iociTcpip = element as IocInterfaceTcpip;
            _formClosed = false;

            // Controls must exist before InitializeDialog and before any handler that touches
            // them.
            this.InitializeComponent();

            // InitializeDialog must run before anything is queued, because AddQueuedWorkItem and
            // DecrementServerProcessCount use the queue it creates and StartQueueProcessor arms
            // the timer it creates.
            this.InitializeDialog();

            // Builds the lookup that IsAceConfigured reads; it has to be ready before Load starts
            // discovery, because discovery marks already configured devices as results arrive.
            InitializeAceDevices(model);

            // This LanDiscovery instance does the inst0 probes in VerifyInst0Device and
            // ValidateHostForSearchInternal, and AddLxiInstrumentsDialog_FormClosed disposes it.
            this._lanDiscovery = LanDiscovery.CreateInstance(this._iociTcpip, services);
        }

        /// <summary>
        /// Return dictionary of instruments that were selected by the user in the dialog.
        /// </summary>
        /// 
        /// <returns>
        /// A list of instruments that were selected from the dialog.
        /// </returns>
        /// 
        public FoundInstrumentData[] GetSelectedInstruments()
        {
            // Results are gathered in a fixed order: the manual item first, then the range-search
            // rows, then the auto-find rows. The same host can therefore appear more than once if
            // the user selected it on several tabs.
            List<FoundInstrumentData> instruments = new List<FoundInstrumentData>();

            // The manual item counts only while its select checkbox is ticked, whatever the tests
            // or identification left behind.
            if (cbSelectManualDevice.Checked)
            {
                // When the manual entries changed after the last test or identify
                // (_manualIsDirty), or no item was ever built, the item is rebuilt from the
                // current controls; SetupManualDevice starts a fresh DataDictionary, so keys
                // gathered by an earlier identify are dropped in that case.
                if (_manualIsDirty || _manualItem == null)
                {
                    SetupManualDevice();
                }

                if (_manualItem != null)
                {
                    // The identification radio buttons are passed on as request flags; the third
                    // option adds neither flag.
                    if (this.rbIdnManual1.Checked)
                    {
                        _manualItem.InstrData["AltIdnRequested"] = bool.TrueString;
                    }
                    else if (this.rbIdnManual2.Checked)
                    {
                        _manualItem.InstrData["RealIdnRequested"] = bool.TrueString;
                    }

                    // In socket mode the port must parse; GetSocketPort returns int.MinValue for
                    // empty, non-numeric or out-of-range text, so for example "abc" adds no socket
                    // keys at all.
                    if (this.rbSocketManual.Checked)
                    {
                        int port = this.GetSocketPort(this.mtbPortNumberManual.Text);
                        if (port >= 0)
                        {
                            _manualItem.InstrData["IsSocketConnection"] = bool.TrueString;
                            _manualItem.InstrData["SocketPortNumber"] = port.ToString();
                            // A socket connection has no VISA device name, so the derived name is
                            // cleared in case an earlier source set one.
                            _manualItem.InstrData["LanDeviceNameDerived"] = string.Empty;
                        }
                    }
                    else if (this.rbHislipManual.Checked || this.rbDefaultInstManual.Checked)
                    {
                        // For HiSLIP and the default INSTR choice, the device-name text box (for
                        // example inst0 or hislip0) becomes the derived name.
                        _manualItem.InstrData["LanDeviceNameDerived"] = this.tbDeviceNameManual.Text;
                    }

                    // Exactly one connection-kind flag is added for INSTR or HiSLIP; socket mode
                    // is marked by IsSocketConnection above.
                    if (this.rbDefaultInstManual.Checked)
                    {
                        _manualItem.InstrData["IsInstrConnection"] = bool.TrueString;
                    }
                    else if (this.rbHislipManual.Checked)
                    {
                        _manualItem.InstrData["IsHislipConnection"] = bool.TrueString;
                    }

                    // FoundInstrumentData wraps the ItemData; the manual item is added even when
                    // no identification ran.
                    instruments.Add(new FoundInstrumentData(_manualItem));
                }
            }

            if (_searchItems != null)
            {
                // Search rows need only to be ticked and not excluded; unlike auto-find rows,
                // already-configured search rows are not filtered out here.
                IEnumerable<ItemData> selectedResults = _searchItems.Where(s => s.Selected && !s.Excluded);
                foreach (ItemData item in selectedResults)
                {
                    instruments.Add(new FoundInstrumentData(item));
                }
            }

            if (_autoFindItems != null)
            {
                // Auto-find rows that IsAceConfigured matched against the model are skipped, so an
                // instrument that is already configured is not added twice.
                IEnumerable<ItemData> selectedResults = _autoFindItems.Where(i => i.Selected && !i.IsAceConfigured && !i.Excluded);
                foreach (ItemData item in selectedResults)
                {
                    // A *IDN? that succeeded during discovery is promoted to a request, so the
                    // consumer knows a real identity string exists in RealIdnString.
                    if ((item.InstrData != null) && (item.InstrData.SafeGet("RealIdnDone") == bool.TrueString))
                    {
                        item.InstrData["RealIdnRequested"] = bool.TrueString;
                    }
                    instruments.Add(new FoundInstrumentData(item));
                }
            }

            // The list is copied into an array of exactly Count elements; with nothing selected,
            // an empty array is returned, never null.
            FoundInstrumentData[] returnItems = new FoundInstrumentData[instruments.Count];
            instruments.CopyTo(returnItems);
            
            return returnItems;
        }

        /// <summary>
        /// Return the instrument created from the Other tab.
        /// </summary>
        /// 
        /// <returns></returns>
        /// 
        public IocInstrument GetOtherInstrument()
        {
            // The instrument built on the other tab is returned only while its checkbox is ticked;
            // otherwise, or if btnOtherLan never completed with OK, the result is null.
            if (this.cbSelectOtherDevice.Checked)
            {
                return this._otherInstrument;
            }
            return null;
        }

        /// <summary>
        /// Must be called before the dialog loads, because AddLxiInstrumentsDialog_Load reads these
        /// fields; a null argument keeps the default empty string.
        /// </summary>
        public void SelectManualTab(string hostname, string ipAddress, bool useHostname)
        {
            if (hostname != null)
            {
                this._initialManualHostname = hostname;
            }
            if (ipAddress != null)
            {
                this._initialManualIpAddress = ipAddress;
            }

            // Load passes this flag to ChangeHostnameIpSelectionState, which switches the manual
            // tab between hostname and IP address entry.
            this._initialManualUseHostname = useHostname;
            
            // Load selects this tab, and the Selecting handler cancels any move away from it while
            // _showOnlyManualTab is set.
            this._initialTab = TabManualFind;

            // Load skips the automatic discovery pass while this is set, so the dialog opens
            // without network traffic.
            this._showOnlyManualTab = true;
        }

        #region private methods

        /// <summary>
        /// Build a lookup table that can tranlate hostnames/virtual domain-base hostnames/and IP
        /// addresses/ to IP Address objects.
        /// </summary>
        /// 
        /// <param name="model">
        /// The configuration model to search.
        /// </param>
        /// 
        private void InitializeAceDevices(IocModel model)
        {
            string[] localDomainSearchList = IoRegistry.LocalDomainSearchList;

            // The dictionary is created before the null-model check, so IsAceConfigured can always
            // query it, even when the model is absent.
            _AceConfiguredAddresses = new IpDictionary();

            if (model == null)
            {
                return;
            }

            foreach (IocElement element in model.GetDevices())
            {
                IocInstrumentTcpip instr = element as IocInstrumentTcpip;
                if (instr != null)
                {
                    // The suffix keeps one host's INSTR, HiSLIP and SOCKET configurations apart;
                    // HiSLIP is checked before socket, so an instrument reporting both is keyed as
                    // HiSLIP.
                    string suffix = ";Instrument";
                    if (instr.IsHislip)
                    {
                        suffix = ";Hislip";
                    }
                    else if (instr.IsSocket)
                    {
                        suffix = ";Socket";
                    }

                    string key;

                    if (instr != null)
                    {
                        // Empty address or hostname strings add no key, so an instrument known
                        // only by name is matched only by name.
                        if (instr.IpAddressString.Length > 0)
                        {
                            key = instr.IpAddressString + suffix;
                            _AceConfiguredAddresses[key] = instr.IpAddressEx;
                        }

                        if (instr.HostName.Length > 0)
                        {
                            // Hostnames are stored lower-case because IsAceConfigured lower-cases
                            // the names it looks up.
                            key = instr.HostName.ToLowerInvariant() + suffix;
                            _AceConfiguredAddresses[key] = instr.IpAddressEx;

                            // The ".local." form lets a host found with an mDNS-style name match a
                            // plain configured hostname; the trailing dot comes before the suffix.
                            key = instr.HostName.ToLowerInvariant() + ".local." + suffix;
                            _AceConfiguredAddresses[key] = instr.IpAddressEx;

                            // One more key is added for each domain in the local domain search
                            // list, so fully qualified names reported by discovery also match; a
                            // later key with the same text overwrites the earlier value.
                            foreach (string domain in localDomainSearchList)
                            {
                                string key2 = instr.HostName.ToLowerInvariant() + "." + domain.ToLowerInvariant() + suffix;
                            
                                _AceConfiguredAddresses[key2] = instr.IpAddressEx;
                            }
                        }
                    
                    }
                }
            }
        }

        /// <summary>
        /// Test is an address is present in the ACE configuratoin.
        /// </summary>
        /// 
        /// <param name="address">
        /// a VISA Address without the interface prefix.
        /// </param>
        /// 
        /// <returns></returns>
        /// 
        private bool IsAceConfigured(IPAddressEX address, LanProtocols protocol)
        {
            // A null address can never match; an address with neither IP nor hostname in the table
            // returns false.
            if (address == null)
            {
                return false;
            }
        
            // The protocol picks the same suffix that InitializeAceDevices used, so an instrument
            // configured as HiSLIP does not hide the same host found over VXI-11.
            string suffix = ";Instrument";
            if (protocol == LanProtocols.Hislip)
            {
                suffix = ";Hislip";
            }
            else if (protocol == LanProtocols.Socket)
            {
                suffix = ";Socket";
            }

            // The IP form is tried first and then the hostname form; either match is enough.
            if (_AceConfiguredAddresses.ContainsKey(address.IpAddressString.ToLowerInvariant() + suffix))
            {
                return true;
            }

            if (_AceConfiguredAddresses.ContainsKey(address.Hostname.ToLowerInvariant() + suffix))
            {
                return true;
            }            

            return false;
        }

        /// <summary>
        /// request detailed information about instruments.
        /// </summary>
        private void InitializeDialog()
        {
            // Returns at once if closing already began, so no timer or queue is created after
            // closing.
            if (_formClosed)
            {
                return;
            }

            // The timer is created disarmed (infinite due time and period); StartQueueProcessor
            // arms it when work arrives and StopQueueProcessor disarms it again.
            _queueProcessorTimer = new System.Threading.Timer(this.QueueProcessorCallback, null, Timeout.Infinite, Timeout.Infinite);

            // This object is both the pending-work queue and the lock that guards the thread
            // counters in QueueProcessorCallback, DecrementServerProcessCount and
            // SetMaxServerThreadCount.
            _queueRequests = new SimpleWorkFlow();

            this.HelpLinkName = "Auto Find LAN Instruments";

            // The dispatch limit scales with processor count: 1 CPU gives 2 concurrent requests, 2
            // CPUs give 4, and anything more gives MAX_QUEUE_SERVERS (8).
            int cpuCount = System.Environment.ProcessorCount;
            if (cpuCount == 1)
            {
                _maxServiceThreads = 2;
            }
            else if (cpuCount == 2)
            {
                _maxServiceThreads = 4;
            }
            else
            {
                _maxServiceThreads = MAX_QUEUE_SERVERS;
            }
        }

        /// <summary>
        /// request detailed information about instruments.
        /// </summary>
        private void BeginDiscoverInstruments()
        {
            // DoWork runs BeginDiscoverInstrumentsWorker on a worker thread; RunWorkerAsync throws
            // InvalidOperationException if a pass is still running, and btnFindAgain stays
            // disabled until the activity indicator reports completion.
            this.backgroundWorkerAutoFind.RunWorkerAsync();
        }

        /// <summary>
        /// Called by a background thread to automatically find LAN instruments.
        /// </summary>
        private void BeginDiscoverInstrumentsWorker()
        {
            // Runs on the BackgroundWorker thread, so all control updates below go through Invoke
            // or BeginInvoke. After each phase it checks _formClosed so that a closing form stops
            // the pass.
            if (_formClosed)
            {
                return;
            }

            // Each pass gets a fresh queue object, which is also the lock object from now on.
            _queueRequests = new SimpleWorkFlow();

            if (_formClosed)
            {
                return;
            }

            // Keyed by IP string and shared by both phases, so a host already taken from mDNS is
            // not added again by the VXI-11 phase; only its hostname is refreshed.
            IpDictionary masterServerRegistry = new IpDictionary();
            
            // One activity count is held for the whole pass, so the indicator keeps running
            // through both phases; it is released by the decrement or the forced stop at the end.
            IncrementAutoFindActivityCount();

            // Elapsed time is rounded to whole milliseconds by adding 0.5 before the cast, so 12.6
            // ms is logged as 13.
            DateTime startTime = DateTime.Now;
            mDNSRecord[] bonjourAdvertisements = DiscoverBonjour();
            TimeSpan elapsedTime = DateTime.Now - startTime;

            IoLog.Message(String.Format("{0} mDNS devices found in {1} mSec.", bonjourAdvertisements.Length, (int)(elapsedTime.TotalMilliseconds + 0.5)), "mDNS Discovery");

            if (_formClosed)
            {
                return;
            }

            startTime = DateTime.Now;
            // Advertised devices are pinged, registered and added straight into _autoFindItems;
            // hostname lookups are queued along the way.
            VerifyAndRegisterBonjourInformation(masterServerRegistry, bonjourAdvertisements, _autoFindItems);
            elapsedTime = DateTime.Now - startTime;
            IoLog.Message(String.Format("Device Verification took {0} mSec.", (int)(elapsedTime.TotalMilliseconds + 0.5)), "mDNS Discovery");

            if (_formClosed)
            {
                return;
            }

            startTime = DateTime.Now;
            // LXIServers supplies the VXI-11 servers; each one is probed for an inst0 device
            // before it is shown.
            IPAddressEX[] vxiServers = DiscoverVxiServers();
            elapsedTime = DateTime.Now - startTime;
            IoLog.Message(String.Format("Device discovery took {0} mSec. ({1} device found.)", elapsedTime.TotalMilliseconds, vxiServers.Length), "VXI-11/SICL-LAN Discovery");

            if (_formClosed)
            {
                return;
            }

            startTime = DateTime.Now;
            // New servers are probed and added, and for each one an XML info request is queued,
            // which may later chain into web title and *IDN? requests.
            ValidateAndRegisterVxi11Information(masterServerRegistry, vxiServers);
            elapsedTime = DateTime.Now - startTime;
            IoLog.Message(String.Format("Device Verification took {0} mSec.", elapsedTime.TotalMilliseconds), "VXI-11/SICL-LAN Device Verification");

            if (_formClosed)
            {
                return;
            }

            // Counts only rows not marked Excluded.
            int devicesFound = VisibleDevices(_autoFindItems);

            // With nothing to show, the indicator is stopped outright, even if queued hostname
            // work is still pending, and the no-devices text is posted to the UI thread.
            if (devicesFound == 0)
            {
                string val = ResMgr.GetString("AddLxiInstrumentsDialog_NoDevicesFound_Auto");
                StopAutoFindActivityIndicator();
                lanDgvAutoFind.BeginInvoke(new noDevicesFoundTextDelegate(noDevicesFoundText), autoFindCountTextBox);
            }
            else
            {
                // Releases this pass's own count; the indicator keeps running while queued XML,
                // web title or *IDN? requests still hold their counts.
                DecrementAutoFindActivityCount();
            }
        }

        /// <summary>
        /// Validate each VXI-11 server for actually present instruments and record associated state information.
        /// </summary>
        /// 
        /// <param name="masterServerRegistry">
        /// A list of currently discovered instruments identified by their IP address.
        /// </param>
        /// 
        /// <param name="servers">
        /// List of whose state is to be checked and recorded.
        /// </param>
        /// 
        private void ValidateAndRegisterVxi11Information(IpDictionary masterServerRegistry, IPAddressEX[] servers)
        {
            // Works in the order the servers were reported; the loop stops early once closing
            // begins.
            if (_formClosed)
            {
                return;
            }

            for (int i = 0; i < servers.Length; i++)
            {
                if (_formClosed)
                {
                    break;
                }

                // A host already registered, usually from mDNS, is not added again; at most its
                // hostname column is refreshed, and only when hostnames are being shown.
                if (IsAlreadyPresent(masterServerRegistry, servers[i].IpAddressString))
                {
                    // FindExistingServer returns -1 when no row has that IP, and then nothing is
                    // queued.
                    int existingIndex = FindExistingServer(servers[i], this._autoFindItems);
                    if ((existingIndex >= 0) && (this.cbShowHostnames.Checked == true))
                    {
                        QueueHostnameRequest(existingIndex, servers[i], this.GetAutoFindHostnameCompleteCallback);
                    }
                }
                else
                {
                    // The *IDN? fallback setting is taken now; WebTitleAutoFindCompleteCallback
                    // reads it later on a pool thread.
                    _allowIdnAsLastResortAuto = cbAllowIdnAuto.Checked;
                    ItemData item = new ItemData(servers[i]);

                    // VerifyInst0Device blocks for up to RemoteInstrumentTimeout seconds; a host
                    // that does not answer is marked Excluded and never added or registered.
                    if (VerifyInst0Device(item))
                    {
                        // Registering the verified address means a later duplicate in the same
                        // server array takes the already-present branch.
                        masterServerRegistry.Add(servers[i].IpAddressString, servers[i]);

                        if (IsAceConfigured(item.HostInfo, LanProtocols.Instrument ))
                        {
                            item.IsAceConfigured = true;
                        }

                        // The returned row index is what every queued callback uses to find this
                        // row again, so rows must not be removed or reordered while requests are
                        // pending.
                        int index = this.DataSourceAddItem(_autoFindItems, item);

                        if (this.cbShowHostnames.Checked == true)
                        {
                            // Hostname resolution is optional and controlled by the checkbox,
                            // since reverse lookups can be slow.
                            QueueHostnameRequest(index, servers[i], this.GetAutoFindHostnameCompleteCallback);
                        }

                        // Starts the identification chain for this row: XML info file first, then
                        // the web page title if no XML, then *IDN? if the fallback is allowed.
                        QueueWebInfoRequest(item, index);
                    }
                }
            }
        }

        /// <summary>
        /// For discovery on systems configured as an NS LXI server, LXI devices will be
        /// visible in 2 locations - once in the #bVxi11_intf0 ring, and at least once
        /// if not more often in the configured LXI ring. We already know about the 
        /// devices in the #bVxi11_intf0 ring. This method looks for devices configured
        /// on some other ring and finds their location in the #bVxi11_intf0 ring so
        /// that we don't add them twice.
        /// </summary>
        /// 
        /// <remarks>
        /// This isn't as simple as checking an IP address for a value, the IP address
        /// may or may not be present and any record with the IP already present
        /// should have the name block recorded.
        /// </remarks>
        /// 
        private int FindExistingServer(IPAddressEX server, ItemDataBindingList list)
        {
            // A linear scan by exact IP string; the first match wins and -1 means none. The index
            // refers to the underlying list, which is what the hostname callback indexes.
            int index = -1;
            
            for( int i = 0; i < list.Count; i++ )
            {
                if (list[i].HostInfo.IpAddressString == server.IpAddressString)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Clear the results grigith and all related data.
        /// </summary>
        private void ResetAutoFindData()
        {
            // Called from Load and Find Again on the UI thread; it replaces the list, so indexes
            // held by requests from an earlier pass no longer match rows in the new one.
            if (_formClosed)
            {
                return;
            }

            // The handler is removed from the old list so late changes there no longer update the
            // count box.
            if (_autoFindItems != null)
            {
                this._autoFindItems.ListChanged -= new ListChangedEventHandler(_autoFindItems_ListChanged);
            }
            
            // The count text is cleared at once; the ListChanged handler refills it as rows
            // arrive.
            autoFindCountTextBox.Text = string.Empty;

            // The data chain is list, filtered view, BindingSource, grid; the view's
            // SynchronizingObject is the grid, so list changes made on other threads can be
            // marshalled to it.
            _autoFindItems = new ItemDataBindingList();
            this._autoFindItems.ListChanged += new ListChangedEventHandler(_autoFindItems_ListChanged);

            _autofindBindingListView = new ItemDataBindingListView(this.ItemFilter);
            _autofindBindingListView.DataSource = _autoFindItems;
            _autofindBindingListView.SynchronizingObject = this.lanDgvAutoFind;

            _autoFindBindingSource.DataSource = _autofindBindingListView;
            lanDgvAutoFind.DataSource = _autoFindBindingSource;

            // The current filter text is applied again so a reset keeps what the user typed.
            _autofindBindingListView.Filter = tbSearch.Text;
        }

        /// <summary>
        /// Callback method used to update the count of found devices.
        /// </summary>
        /// 
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        /// 
        void _autoFindItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            // ListChanged fires on whichever thread changed the list, often a worker, so the count
            // is posted to the UI thread with BeginInvoke, which does not block the caller. The
            // count includes excluded rows.
            if (_formClosed)
            {
                return;
            }

            autoFindCountTextBox.BeginInvoke(new updateFoundCountTextDelegate(updateFoundCountText), autoFindCountTextBox, _autoFindItems.Count);
        }

        /// <summary>
        /// Start the inactivity indicator.
        /// </summary>
        private void StartAutoFindActivityIndicator()
        {
            // Invoke blocks until the UI thread has run the delegate, so the indicator is visibly
            // running before the caller continues.
            if (_formClosed)
            {
                return;
            }

            StartAutoFindActivityIndicatorInternalDelegate d = new StartAutoFindActivityIndicatorInternalDelegate(StartAutoFindActivityIndicatorInternal);
            lanDgvAutoFind.Invoke(d);
        }

        /// <summary>
        /// Called by a background thread to cause the activity indicator to start.
        /// </summary>
        private void StartAutoFindActivityIndicatorInternal()
        {
            // Also called directly from IncrementAutoFindActivityCountInternal, which is already
            // on the UI thread.
            if (_formClosed)
            {
                return;
            }

            aiAutoFind.Visible = true;
            aiAutoFind.Start();
        }

        /// <summary>
        /// Stop the auto find activity indicator.
        /// </summary>
        private void StopAutoFindActivityIndicator()
        {
            // Used at the end of a discovery pass that found nothing, to stop the animation
            // however many counts remain.
            if (_formClosed)
            {
                return;
            }

            StopAutoFindActivityIndicatorInternalDelegate d = new StopAutoFindActivityIndicatorInternalDelegate(StopAutoFindActivityIndicatorInternal);
            lanDgvAutoFind.Invoke(d);
        }

        /// <summary>
        /// Called by a background thread to cause the activity indicator to stop.
        /// </summary>
        private void StopAutoFindActivityIndicatorInternal()
        {
            if (_formClosed)
            {
                return;
            }

            aiAutoFind.Stop();
            aiAutoFind.Visible = false;
        }

        /// <summary>
        /// Decriment the count of threads waiting for service, the the count reaches
        /// 0, the Activity Indicator should be stopped.
        /// </summary>
        private void DecrementAutoFindActivityCount()
        {
            // Every increment (a discovery pass, or an XML, web title or *IDN? request) needs one
            // matching decrement here, or the indicator never stops and Find Again stays disabled.
            if (_formClosed)
            {
                return;
            }
            
            DecrementAutoFindActivityCountInternalDelegate d = new DecrementAutoFindActivityCountInternalDelegate(DecrementAutoFindActivityCountInternal);
            lanDgvAutoFind.Invoke(d);
        }

        /// <summary>
        /// Called by a background thread to cause the activity indicator to stop.
        /// </summary>
        private void DecrementAutoFindActivityCountInternal()
        {
            if (_formClosed)
            {
                return;
            }
            
            // The animation stops when the counter reaches zero or below, which fires
            // ActivityComplete and re-enables Find Again.
            aiAutoFind.DecrementCounter();
            if (aiAutoFind.Counter <= 0)
            {
                StopAutoFindActivityIndicatorInternal();
            }
        }

        /// <summary>
        /// Increment the count of threads waiting for service, the the count reaches
        /// 0, the Activity Indicator should be stopped.
        /// </summary>
        private void  IncrementAutoFindActivityCount()
        {
            // Marshals the increment to the UI thread synchronously, so the counter is raised
            // before the matching request can finish.
            if (_formClosed)
            {
                return;
            }

            IncrementAutoFindActivityCountInternalDelegate d = new IncrementAutoFindActivityCountInternalDelegate(IncrementAutoFindActivityCountInternal);
            lanDgvAutoFind.Invoke(d);
        }

        /// <summary>
        /// Called by a background thread to cause the activity indicator's counter
        /// to be incremented and to start the indicator's animation if necessary.
        /// </summary>
        private void IncrementAutoFindActivityCountInternal()
        {
            // No _formClosed check here; only the 0 to 1 step starts the animation, and 1 to 2
            // only counts.
            aiAutoFind.IncrementCounter();
            if (aiAutoFind.Counter == 1)
            {
                StartAutoFindActivityIndicatorInternal();
            }
        }

        /// <summary>
        /// Callback method used when an Idn query operation has completed.
        /// </summary>
        /// 
        /// <param name="index"> 
        /// Index that the data should be stored under.
        /// </param>
        /// 
        /// <param name="idn"> the Idn* response.</param>
        private void GetIdnAutoFindCallback(int index, string idn)
        {
            // Completion of a queued *IDN? for an auto-find row, called on a pool thread.
            if (_formClosed)
            {
                return;
            }

            try
            {
                // Releases the activity count taken when WebTitleAutoFindCompleteCallback queued
                // this request; it sits first in the try so every path below releases it.
                DecrementAutoFindActivityCount();

                // The index was fixed when the request was queued; a Find Again in between may
                // have replaced the list, so it is checked against the current list.
                if (index < 0 || index >= this._autoFindItems.Count)
                {
                    return;
                }

                ItemData item = _autoFindItems[index];
                // An empty or missing reply leaves the row's data alone and only shows the no-data
                // text.
                if (idn == null || idn.Length == 0)
                {
                    string notAvailable = ResMgr.GetString("AddLxiInstrumentsDialog_NoDataAvailable");
                    item.Description = notAvailable;
                    return;
                }

                // Rows may still lack a dictionary, so one is created and attached before keys are
                // written.
                DataDictionary idata = _autoFindItems[index].InstrData;
                if (idata == null)
                {
                    idata = new DataDictionary();
                    _autoFindItems[index].InstrData = idata;
                }

                // The raw reply is stored first because HarvestIdnData reads RealIdnString back to
                // split it into Idn-tagged fields, which the rollup then ranks above every other
                // source.
                idata["RealIdnDone"] = bool.TrueString;
                idata["RealIdnString"] = idn;
                HarvestIdnData(idata);
                ExtractInstrumentDescriptionFromAvailableData(_autoFindItems[index]);
            }
            finally
            {
                // Frees the dispatch slot QueueProcessorCallback counted when it started this
                // request.
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Decrement the count of currently running threads.
        /// </summary>
        private void DecrementServerProcessCount()
        {
            // Runs under the same lock that QueueProcessorCallback uses to compare against the
            // limit, so no increment or decrement is lost between threads.
            lock (_queueRequests)
            {
                _currentServiceThreads--;
            }
        }

        /// <summary>
        /// Used to change the action to take when Identify is pressed.
        /// </summary>
        /// <param name="serverCount"></param>
        /// <returns>
        /// The prior value.
        /// </returns>
        private int SetMaxServerThreadCount(int serverCount)
        {
            // Values outside 0 to 40 are rejected with -1 and nothing changes; otherwise it
            // returns the old limit so the caller can restore it, as btnOtherLan_Click does.
            if (serverCount < 0 || serverCount > 40)
            {
                return -1;
            }
            int priorValue = 0;
            lock (_queueRequests)
            {
                priorValue = _maxServiceThreads;
                _maxServiceThreads = serverCount;
            }
            return priorValue;
        }

        /// <summary>
        /// Callback method used ehn an XML info file request completes.
        /// </summary>
        /// 
        /// <param name="index"> 
        /// Index that the data should be stored under.
        /// </param>
        /// 
        /// <param name="info">The parsed info file.</param>
        private void XmlAutoFindInfoCompleteCallback(int index, LxiInfoXml info)
        {
            // Completion of an XML info-file fetch for an auto-find row, called on a pool thread;
            // a null info means no usable XML identification was returned.
            if (_formClosed)
            {
                return;
            }

            try
            {
                // Releases the activity count taken in QueueWebInfoRequest.
                DecrementAutoFindActivityCount();
                if (_formClosed)
                {
                    return;
                }

                if (index < 0 || index >= this._autoFindItems.Count)
                {
                    return;
                }

                if (_autoFindItems[index] == null)
                {
                    return;
                }

                // No XML: the chain continues with the web page title. The count is raised before
                // queuing so the indicator cannot stop in the gap before the title callback
                // releases it.
                if (info == null)
                {
                    // no xml info file present either no file exists or the device does not
                    // has an XML-based LXI Identification Schema implementation.
                    IncrementAutoFindActivityCount();
                    QueueWebTitleRequest(_autoFindItems[index].HostInfo, index, this.WebTitleAutoFindCompleteCallback);
                }
                else
                {
                    // xml file read - we can assume this is an XML-based LXI device.
                    DataDictionary idata = _autoFindItems[index].InstrData;
                    // Rows may still lack a dictionary, so one is created and attached before keys
                    // are written.
                    if (_autoFindItems[index].InstrData == null)
                    {
                        idata = new DataDictionary();
                        _autoFindItems[index].InstrData = idata;
                    }

                    // Marks that identity came from an alternative to a real *IDN? query.
                    idata["AltIdnRequested"] = bool.TrueString;
                    // XML fields are copied under Xml-tagged keys before the rollup, so the
                    // description can be built from them.
                    this.ExtractInstrumentDescriptionFromXmlInfoData(idata, info);
                    this.ExtractInstrumentDescriptionFromAvailableData(_autoFindItems[index]);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown because this runs on a pool thread, where an
                // unhandled exception would end the process.
                IoLog.Error( String.Format("AutoFind tab: XML info file read error:\n{0}", e.Message), "AddLxiDialog");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Callback method used ehn an XML info file request completes.
        /// </summary>
        /// 
        /// <param name="index"> 
        /// Index that the data should be stored under.
        /// </param>
        /// 
        /// <param name="info">The parsed info file.</param>
        private void XmlSearchInfoCompleteCallback(int index, LxiInfoXml info)
        {
            // Same flow as the auto-find version but for range-search rows; it does not touch the
            // activity indicator, since the search tab reports progress through its progress bar.
            if (_formClosed)
            {
                return;
            }

            try
            {
                if (this._formClosed)
                {
                    return;
                }

                // The index was fixed when ValidateHostForSearchInternal added the row; a newer
                // search may have replaced _searchItems since then.
                if (index < 0 || index >= this._searchItems.Count)
                {
                    return;
                }

                if (info == null)
                {
                    // no xml info file present either no file exists or the device does not
                    // has an XML-based LXI Identification Schema implementation.
                    QueueWebTitleRequest(_searchItems[index].HostInfo, index, this.WebTitleSearchCompleteCallback);
                }
                else
                {
                    // xml file read - we can assume this is an XML-based LXI device.
                    if (this._searchItems[index].InstrData == null)
                    {
                        // Search rows may lack a dictionary, so one is created before the XML keys
                        // are written.
                        this._searchItems[index].InstrData = new DataDictionary();


                    }
                    // The XML fields are stored, and then the row's MAC, LXI class and description
                    // are recomputed.
                    ExtractInstrumentDescriptionFromXmlInfoData(this._searchItems[index].InstrData, info);
                    ExtractInstrumentDescriptionFromAvailableData(this._searchItems[index]);

                    // AltIdnRequested is added after the description is built; the description
                    // does not depend on it.
                    this._searchItems[index].InstrData["AltIdnRequested"] = bool.TrueString;
                }
            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("Search tab: XML info file read error:\n{0}", e.Message), "AddLxiDialog");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Callback method used ehn an XML info file request completes.
        /// </summary>
        /// 
        /// <param name="index"> 
        /// Index that the data should be stored under.
        /// </param>
        /// 
        /// <param name="info">The parsed info file.</param>
        private void XmlManualInfoRequestCallback(int index, LxiInfoXml info)
        {
            // Completion of the XML fetch queued by btnIdentifyManual_Click; the index is always 0
            // there and is not used, because the target is _manualItem.
            if (_formClosed)
            {
                return;
            }

            try
            {
                if (_formClosed)
                {
                    return;
                }

                if (info == null)
                {
                    // no xml info file present either no file exists or the device does not
                    // has an XML-based LXI Identification Schema implementation.
                    QueueWebTitleRequest(_manualItem.HostInfo, index, this.WebTitleManualCompleteCallback);
                }
                else
                {
                    // xml file read - we can assume this is an XML-based LXI device.
                    ExtractInstrumentDescriptionFromXmlInfoData(_manualItem.InstrData, info);
                    // Unlike the grid rows, the manual item is rolled up here in full and gets a
                    // verification state that records how it was identified.
                    RollupDataFromAllSources(_manualItem.InstrData);
                    this.FormConsensusIdnFromData(_manualItem.InstrData);
                    this._manualItem.InstrData["ManualVerificationState"] = "verified-XML";
                    string descriptionString = FormInstrumentDescription(_manualItem.InstrData);

                    // This runs on a pool thread, so the label and checkbox are set through
                    // Invoke; a verified device is ticked for selection.
                    lblIdentificationManual.Invoke(new SetControlTextDelegate(SetControlText), lblIdentificationManual, descriptionString);
                    cbSelectManualDevice.Invoke(new SetCheckboxValueDelegate(SetCheckboxValue), cbSelectManualDevice, true);
                }
            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("Manual tab: XML info file read error:\n{0}", e.Message), "AddLxiDialog");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Callback method used when a web title request completes.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="title"></param>
        private void WebTitleAutoFindCompleteCallback(int index, string title)
        {
            // Completion of a web-title fetch for an auto-find row. The release of the activity
            // count comes first inside the try, so every early return below still releases it.
            try
            {
                DecrementAutoFindActivityCount();

                if (_formClosed)
                {
                    return;
                }

                if (index < 0 || index >= this._autoFindItems.Count)
                {
                    return;
                }

                if (_autoFindItems[index] == null)
                {
                    return;
                }

                // A null title means nothing came back; nothing is stored and no *IDN? fallback is
                // tried, so the row keeps whatever description it had.
                if (title == null)
                {
                    return;
                }

                DataDictionary idata = _autoFindItems[index].InstrData;
                if (idata == null)
                {
                    idata = new DataDictionary();
                    _autoFindItems[index].InstrData = idata;
                }

                // A non-empty title is kept as TitleFromWeb; the rollup weighs it against any
                // DescriptionFromWeb and takes the longer string.
                if (title != null && title.Length > 0)
                {
                    idata["TitleFromWeb"] = title;

                    this.ExtractInstrumentDescriptionFromAvailableData(_autoFindItems[index]);
                    idata["AltIdnRequested"] = bool.TrueString;

                    if (_formClosed)
                    {
                        return;
                    }
                }
                else
                {
                    if (_formClosed)
                    {
                        return;
                    }

                    // An empty title chains to *IDN? only if the user allowed it. The count is
                    // raised after queuing, and GetIdnAutoFindCallback releases it.
                    if (_allowIdnAsLastResortAuto)
                    {
                        QueueIdnRequest(_autoFindItems[index].HostInfo, index, GetIdnAutoFindCallback);
                        IncrementAutoFindActivityCount();
                    }
                    else
                    {
                        // With no fallback allowed, the row is left showing the no-data text.
                        string notAvailable = ResMgr.GetString("AddLxiInstrumentsDialog_NoDataAvailable");
                        _autoFindItems[index].Description = notAvailable;
                    }
                }
            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("AutoFind tab: Web title info read error:\n{0}", e.Message), "AddLxiDialog");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Callback method used when a web title request completes.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="title"></param>
        private void WebTitleSearchCompleteCallback(int index, string title)
        {
            // Completion of a web-title fetch for a search row. Here the title is stored even when
            // empty, and a null title makes the Length test throw NullReferenceException, which
            // the catch logs.
            if (_formClosed)
            {
                return;
            }

            if (index < 0 || index >= this._searchItems.Count)
            {
                return;
            }

            if (_formClosed)
            {
                return;
            }

            try
            {
                DataDictionary idata = _searchItems[index].InstrData;
                if (idata == null)
                {
                    idata = new DataDictionary();
                    _searchItems[index].InstrData = idata;
                }

                idata["TitleFromWeb"] = title;

                if (title.Length > 0)
                {
                    this.ExtractInstrumentDescriptionFromAvailableData(_searchItems[index]);
                    idata["AltIdnRequested"] = bool.TrueString;

                    if (_formClosed)
                    {
                        return;
                    }
                }
                else
                {
                    if (_formClosed)
                    {
                        return;
                    }
                    // An empty title chains to *IDN? only if the search-tab checkbox allowed it
                    // when the search started or since; otherwise the row shows no data.
                    if (_allowIdnAsLastResortSearch)
                    {
                        QueueIdnRequest(_searchItems[index].HostInfo, index, GetIdnSearchCallback);
                    }
                    else
                    {
                        string notAvailable = ResMgr.GetString("AddLxiInstrumentsDialog_NoDataAvailable");
                        _searchItems[index].Description = notAvailable;
                    }
                }
            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("Manual tab: Web title info read error:\n{0}", e.Message), "AddLxiDialog");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Callback method used when a web title request completes.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="title"></param>
        private void WebTitleManualCompleteCallback(int index, string title)
        {
            // Completion of the manual web-title fetch. An empty title records a failed
            // verification with its reason; a non-empty one rolls up the data and records
            // "verified-Web page title".
            if (_formClosed)
            {
                return;
            }

            try
            {
                DataDictionary idata = _manualItem.InstrData;
                if (idata == null)
                {
                    idata = new DataDictionary();
                    _manualItem.InstrData = idata;
                }

                idata["TitleFromWeb"] = title;

                string descriptionString = string.Empty;
                if (title.Length == 0)
                {
                    descriptionString = ResMgr.GetString("AddLxiInstrumentsDialog_NoDataAvailable");
                    idata["ManualVerificationState"] = "failed";
                    idata["ManualVerificationFailureReason"] = descriptionString;
                }
                else
                {
                    RollupDataFromAllSources(idata);
                    this.FormConsensusIdnFromData(idata);

                    this._manualItem.InstrData["ManualVerificationState"] = "verified-Web page title";
                    descriptionString = FormInstrumentDescription(idata);
                }

                // Both outcomes update the label and tick the manual select checkbox through
                // Invoke, since this runs on a pool thread.
                lblIdentificationManual.Invoke(new SetControlTextDelegate(SetControlText), lblIdentificationManual, descriptionString);
                cbSelectManualDevice.Invoke(new SetCheckboxValueDelegate(SetCheckboxValue), cbSelectManualDevice, true);

            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("Manual tab: Web title info read error:\n{0}", e.Message), "AddLxiDialog");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Add work to the server queue for servicing.
        /// </summary>
        /// 
        /// <param name="item">The request object.</param>
        /// 
        private void AddQueuedWorkItem(WorkItem item)
        {
            // Enqueuing alone does nothing; arming the timer is what makes QueueProcessorCallback
            // pick the item up.
            this._queueRequests.QueueWorkItem(item);

            StartQueueProcessor();
        }

        /// <summary>
        /// Make sure the queue processor is started.
        /// </summary>
        /// 
        private void StartQueueProcessor()
        {
            if (_formClosed)
            {
                return;
            }
            
            if (_queueProcessorTimer == null)
            {
                return;
            }
            
            // The first tick comes after 1 ms and then every 100 ms; each tick dispatches at most
            // one item, so for example 30 queued requests take at least about 3 seconds to start.
            _queueProcessorTimer.Change(1, 100);
        }

        /// <summary>
        /// Make sure the queue processor is stopped.
        /// </summary>
        private void StopQueueProcessor()
        {
            // Returns early only when the form is closed and there is no timer; otherwise it
            // disarms the timer, which StartQueueProcessor can re-arm later.
            if (this._formClosed && _queueProcessorTimer == null)
            {
                return;
            }

            _queueProcessorTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// When this callback is invoked, launch a thread to process another request
        /// if one is availabe and the # of threads is within bounds.
        /// </summary>
        /// 
        /// <param name="state">State object passed by thread creator, unused.</param>
        /// 
        private void QueueProcessorCallback(object state)
        {
            // Timer callback on a pool thread. Closing the form disarms the timer, so no new
            // requests start after that.
            if (_formClosed)
            {
                StopQueueProcessor();
                return;
            }

            bool noWorkAvailable = false;

            // The capacity check, the dequeue and the count increment all happen under one lock,
            // so two overlapping ticks cannot exceed _maxServiceThreads.
            lock (_queueRequests)
            {
                // At capacity the tick does nothing; the timer keeps firing until a completion
                // callback frees a slot.
                if( _currentServiceThreads < _maxServiceThreads )
                {
                    try
                    {
                        if (_queueRequests.WorkAvailable)
                        {
                            // The item's Type string picks the worker, and the payload is cast
                            // with "as"; a payload of the wrong type becomes null, and that
                            // dequeued item is dropped without running.
                            WorkItem item = _queueRequests.GetNextWorkItem();

                            object request = null;
                            WaitCallback callback = null;
                            
                            if (item.Type == HostnameRequest)
                            {
                                request = item.Payload as HostnameRequestData;
                                // Each request gets its own worker object; the payload handed to
                                // it carries the index and the completion callback it was built
                                // with.
                                GetHostnameInternal worker = new GetHostnameInternal();
                                callback = new WaitCallback(worker.GetHostname);
                            }
                            else if (item.Type == InstrumentXmlInfoRequest)
                            {
                                request = item.Payload as InstrumentXmlInfoData;
                                GetInstrumentXmlInfoInternal worker = new GetInstrumentXmlInfoInternal();
                                callback = new WaitCallback(worker.GetXmlInfo);
                            }
                            else if (item.Type == IdnRequest)
                            {
                                request = item.Payload as InstrumentIdnData;
                                GetInstrumentIdnDataInternal worker = new GetInstrumentIdnDataInternal();
                                callback = new WaitCallback(worker.GetIdnData);
                            }
                            else if (item.Type == WebTitleRequest)
                            {
                                request = item.Payload as WebTitleData;
                                GetWebTitleInternal worker = new GetWebTitleInternal();
                                callback = new WaitCallback(worker.GetWebTitle);

                            }
                            else if (item.Type == SearchHostnameValidateRequest)
                            {
                                // Search validation runs this dialog's own
                                // ValidateHostForSearchInternal instead of a separate worker
                                // class.
                                request = item.Payload as HostnameValidateData;
                                callback = new WaitCallback(this.ValidateHostForSearchInternal);
                            }

                            // Only a dispatched item raises the count; each completion callback
                            // lowers it once through DecrementServerProcessCount.
                            if (request != null && callback != null)
                            {
                                ThreadPool.QueueUserWorkItem(callback, request);
                                _currentServiceThreads++;
                            }
                        }
                        else
                        {
                            // An empty queue disarms the timer once the lock is released; the next
                            // AddQueuedWorkItem arms it again.
                            noWorkAvailable = true;
                        }
                    }
                    catch (Exception e)
                    {
                        // Dispatch errors are logged and the tick ends; the timer keeps running.
                        IoLog.Error(String.Format("Error dispatching queue task:\n{0}", e.Message), "QueueProcessorCallback");
                    }
                }
            }

            if (noWorkAvailable)
            {
                StopQueueProcessor();
            }
        }

        /// <summary>
        /// This method gets called when a hostname query back-task completes so
        /// that the harvested data can be recorded correctly.
        /// </summary>
        private void GetAutoFindHostnameCompleteCallback(int index, string hostname)
        {
            // Completion of a hostname lookup for an auto-find row. A null hostname makes the
            // Length test throw NullReferenceException, which the catch logs.
            try
            {
                if (_formClosed)
                {
                    return;
                }

                if (hostname.Length == 0)
                {
                    // to hostname information available - this is not unexpected, some devices do not
                    // resolve identically in both directions, e.g. it may have an assigned hostname
                    // but it may not respond if pinged that hostname.
                    return;
                }
                
                // The row is written under the queue lock, so the bounds check and the write are
                // not interleaved with other callbacks that also take this lock.
                lock (_queueRequests)
                {
                    if (index < 0 || index >= _autoFindItems.Count)
                    {
                        return;
                    }
                    _autoFindItems[index].HostName = hostname;
                }
            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("Error completing hostname lookup:\n{0}", e.Message), "GetAutoFindHostnameCompleteCallback");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// compile all the available source of information and from a consensus string.
        /// </summary>
        /// 
        /// <param name="data">
        /// The harvested properties.
        /// </param>
        /// 
        /// <returns>
        /// a consensus identity string.
        /// </returns>
        /// 
        private string FormConsensusIdnFromData(DataDictionary data)
        {
            // Each field is taken from the first source present, in the order Idn, Xml, Mdns, Web,
            // WebDescription. For example, ManufacturerFromXml "Maker" and ModelFromIdn "X100"
            // with no serial or firmware give "Maker,X100,,", and the Derived keys are saved.
            // Callers on the grid paths ignore the return value and rely on the saved keys.
            try
            {
                string result = String.Empty;
                // A null or empty dictionary gives null and writes nothing.
                if (data == null || data.Count == 0)
                {
                    return null;
                }

                string manufacturer = String.Empty;
                string model = String.Empty;
                string serial = String.Empty;
                string firmware = String.Empty;

                if (data.ContainsKey("ManufacturerFromIdn"))
                {
                    manufacturer = data["ManufacturerFromIdn"];
                }
                else if (data.ContainsKey("ManufacturerFromXml"))
                {
                    manufacturer = data["ManufacturerFromXml"];
                }
                else if (data.ContainsKey("ManufacturerFromMdns"))
                {
                    manufacturer = data["ManufacturerFromMdns"];
                }
                else if (data.ContainsKey("ManufacturerFromWeb"))
                {
                    manufacturer = data["ManufacturerFromWeb"];
                }
                else if (data.ContainsKey("ManufacturerFromWebDescription"))
                {
                    manufacturer = data["ManufacturerFromWebDescription"];
                }

                if (data.ContainsKey("ModelFromIdn"))
                {
                    model = data["ModelFromIdn"];
                }
                else if (data.ContainsKey("ModelFromXml"))
                {
                    model = data["ModelFromXml"];
                }
                else if (data.ContainsKey("ModelFromMdns"))
                {
                    model = data["ModelFromMdns"];
                }
                else if (data.ContainsKey("ModelFromWeb"))
                {
                    model = data["ModelFromWeb"];
                }
                else if (data.ContainsKey("ModelFromWebDescription"))
                {
                    model = data["ModelFromWebDescription"];
                }

                if (data.ContainsKey("SerialNumberFromIdn"))
                {
                    serial = data["SerialNumberFromIdn"];
                }
                else if (data.ContainsKey("SerialNumberFromXml"))
                {
                    serial = data["SerialNumberFromXml"];
                }
                else if (data.ContainsKey("SerialNumberFromMdns"))
                {
                    serial = data["SerialNumberFromMdns"];
                }
                else if (data.ContainsKey("SerialNumberFromWeb"))
                {
                    serial = data["SerialNumberFromWeb"];
                }
                else if (data.ContainsKey("SerialNumberFromWebDescription"))
                {
                    serial = data["SerialNumberFromWebDescription"];
                }

                // Firmware keys use two spellings: Idn, Xml and Web sources use "FirwwareRev",
                // while mDNS uses "FirmwareRev". Each lookup must match the spelling its writer
                // uses.
                if (data.ContainsKey("FirwwareRevFromIdn"))
                {
                    firmware = data["FirwwareRevFromIdn"];
                }
                else if (data.ContainsKey("FirwwareRevFromXml"))
                {
                    firmware = data["FirwwareRevFromXml"];
                }
                else if (data.ContainsKey("FirmwareRevFromMdns"))
                {
                    firmware = data["FirmwareRevFromMdns"];
                }
                else if (data.ContainsKey("FirwwareRevFromWeb"))
                {
                    firmware = data["FirwwareRevFromWeb"];
                }
                else if (data.ContainsKey("FirwwareRevFromWebDescription"))
                {
                    firmware = data["FirwwareRevFromWebDescription"];
                }

                // Manufacturer and model are both required; with either missing, null is returned
                // and the Derived keys from an earlier pass stay as they were.
                if (manufacturer.Length > 0 && model.Length > 0)
                {
                    SaveDerivedIdn(data, manufacturer, model, serial, firmware);
                    result = this.FormatIdn(manufacturer, model, serial, firmware);
                    return result;
                }

            }
            catch (Exception e)
            {
                // Any exception is swallowed and the method returns null.
                string message = e.Message;
            }

            return null;
        }

        /// <summary>
        /// Perform a fuzzy look up of the specified key.
        /// </summary>
        /// <param name="key">
        /// The key to seek.
        /// </param>
        /// <param name="data">
        /// The data dictionary to test.
        /// </param>
        /// <returns></returns>
        private string FuzzyLookup( string key, DataDictionary data )
        {
            // Tries the exact key first, then its lower-case form, and returns an empty string
            // when neither is present; a null dictionary throws.
            if (data.ContainsKey(key))
            {
                return data[key];
            }

            string lowerKey = key.ToLowerInvariant();

            if (data.ContainsKey(lowerKey))
            {
                return data[lowerKey];
            }

            return string.Empty;
        }

        /// <summary>
        /// Given item properties, create a description string.
        /// </summary>
        /// 
        /// <param name="manufacturer">the manufacturer name</param>
        /// <param name="model">the model name</param>
        /// <param name="serial">the serial number</param>
        /// <param name="firmware">the firmware revision</param>
        /// 
        /// <returns>The Idn string</returns>
        /// 
        private string FormatIdn(string manufacturer, string model, string serial, string firmware)
        {
            try
            {
                // Only when both manufacturer and model are empty is the result empty; one missing
                // still formats, so ("", "X100", "", "") gives ",X100,,".
                if (manufacturer.Length == 0 && model.Length == 0)
                {
                    return string.Empty;
                }

                // The comma-separated layout mirrors the four fields that HarvestIdnData splits
                // apart.
                return String.Format("{0},{1},{2},{3}", manufacturer, model, serial, firmware);
            }
            catch (Exception e)
            {
                string message = e.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Save the identity components and identity strings to the data dictionary.
        /// </summary>
        /// 
        /// <param name="data">a data dictionary</param>
        /// <param name="manufacturer">the manufacturer name</param>
        /// <param name="model">the model name</param>
        /// <param name="serial">the serial number</param>
        /// <param name="firmware">the firmware revision</param>
        /// 
        private void SaveDerivedIdn(
            DataDictionary data,
            string manufacturer,
            string model,
            string serial,
            string firmware)
        {

            // Writes the chosen parts under Derived keys, overwriting earlier ones; IdnDerived is
            // what FormInstrumentDescription falls back to when no description was derived.
            data["ManufacturerDerived"] = manufacturer;
            data["ModelDerived"] = model;
            data["SerialNumberDerived"] = serial;
            data["FirwwareRevDerived"] = firmware;
            
            data["IdnDerived"] = this.FormatIdn(manufacturer, model, serial, firmware);
        }

        /// <summary>
        /// Extract the instrument descriptive information from all the data collected.
        /// </summary>
        /// 
        /// <param name="info">Return info record.</param>
        /// 
        private void ExtractInstrumentDescriptionFromAvailableData(ItemData info)
        {
            // Called on pool threads by the completion callbacks and on the discovery worker; a
            // failure anywhere inside is swallowed, leaving the row partly updated.
            try
            {
                if (info == null)
                {
                    return;
                }

                DataDictionary data = info.InstrData;

                // The rollup must run before the consensus step, because both write Derived keys
                // that the description reads.
                RollupDataFromAllSources(data);
                FormConsensusIdnFromData(data);

                // MAC and LXI class are filled only while empty, so the first non-empty value a
                // row receives is kept.
                if (info.Mac.Length == 0)
                {
                    info.Mac = data.SafeGet("MacAddressDerived");
                }

                if (info.LxiClass.Length == 0)
                {
                    info.LxiClass = SafeGetDataElement("LxiClassDerived", data);
                }

                // IsLxi is reassigned on every call from IsLxiDerived.
                info.IsLxi = data.GetBoolean("IsLxiDerived");

                // Setting Description updates the grid row through the binding list.
                string descriptionString = FormInstrumentDescription(data);
                info.Description = descriptionString;

            }
            catch (Exception ee)
            {
                string message = ee.Message;
            }
        }

        /// <summary>
        /// Using the harvested identification records, form a summary identification
        /// string. If no data is available return an indication of that fact.
        /// </summary>
        /// 
        /// <param name="data">a data dictionary</param>
        /// 
        /// <returns>A descriptive string</returns>
        /// 
        private string FormInstrumentDescription(DataDictionary data)
        {
            // By Priority:
            // Derived description:
            //   description from Bonjour
            //   user description from INFO
            //   description from INFO
            //   web title
            //   web description
            // Idn:
            //   real *Idn? from instrument(part of manual add)
            // nothing:
            //   No data Available
            string descriptionString = data.SafeGet("DescriptionDerived");

            // A derived description wins; otherwise the formatted identity string; otherwise the
            // localized no-data text, so the result is never empty.
            if (descriptionString.Length == 0)
            {
                descriptionString = data.SafeGet("IdnDerived");
            }

            if (descriptionString.Length == 0)
            {
                descriptionString = ResMgr.GetString("AddLxiInstrumentsDialog_NoDataAvailable");
            }

            return descriptionString;
        }

        /// <summary>
        /// A null key gives an empty string, as does a missing key; a null dictionary throws.
        /// </summary>
        private string SafeGetDataElement(string key, DataDictionary data)
        {
            if (key == null)
            {
                return String.Empty;
            }
            else if (data.ContainsKey(key))
            {
                return data[key];
            }

            return String.Empty;
        }

        /// <summary>
        /// Collect a single set of test data from all of the independent attempts to identify the instrument.
        /// </summary>
        /// 
        /// <param name="data">
        /// The data dictionary to work on.
        /// </param>
        /// 
        private void RollupDataFromAllSources(DataDictionary data)
        {
            // Each derived key is set from the first source present in a fixed order, and sources
            // that are absent leave any earlier Derived value in place.
            try
            {
                // Description order is mDNS, user XML, XML, then web. When both a web description
                // and a web title exist the longer wins, and a tie goes to the description; for
                // example, title "Scope" (5) loses to description "Oscilloscope" (12).
                if (data.ContainsKey("DescriptionFromMdns"))
                {
                    data["DescriptionDerived"] = data["DescriptionFromMdns"];
                    
                }
                else if (data.ContainsKey("UserDescriptionFromXml"))
                {
                    data["DescriptionDerived"] = data["UserDescriptionFromXml"];
                }
                else if (data.ContainsKey("DescriptionFromXml"))
                {
                    data["DescriptionDerived"] = data["DescriptionFromXml"];
                }
                else if (data.ContainsKey("DescriptionFromWeb") && data.ContainsKey("TitleFromWeb"))
                {
                    if (data["TitleFromWeb"].Length > data["DescriptionFromWeb"].Length)
                    {
                        data["DescriptionDerived"] = data["TitleFromWeb"];
                    }
                    else
                    {
                        data["DescriptionDerived"] = data["DescriptionFromWeb"];
                    }
                }
                else if (data.ContainsKey("DescriptionFromWeb"))
                {
                    data["DescriptionDerived"] = data["DescriptionFromWeb"];
                }
                else if (data.ContainsKey("TitleFromWeb"))
                {
                    data["DescriptionDerived"] = data["TitleFromWeb"];
                }

                // MAC prefers the XML file over the web page.
                if (data.ContainsKey("MacAddressFromXml"))
                {
                    data["MacAddressDerived"] = data["MacAddressFromXml"];
                }
                else if (data.ContainsKey("MacAddressFromWeb"))
                {
                    data["MacAddressDerived"] = data["MacAddressFromWeb"];
                }

                // LXI status order is mDNS, XML, web.
                if (data.ContainsKey("IsLxiFromMdns"))
                {
                    data["IsLxiDerived"] = data["IsLxiFromMdns"];
                }
                else if (data.ContainsKey("IsLxiFromXml"))
                {
                    data["IsLxiDerived"] = data["IsLxiFromXml"];
                }
                else if (data.ContainsKey("IsLxiFromWeb"))
                {
                    data["IsLxiDerived"] = data["IsLxiFromWeb"];
                }

                // Socket status is written straight to IsSocketConnection, the key
                // GetSelectedInstruments also sets, with mDNS ranked above XML.
                if (data.ContainsKey("IsSocketFromMdns"))
                {
                    data["IsSocketConnection"] = data["IsSocketFromMdns"];
                }
                else if (data.ContainsKey("IsSocketFromXml"))
                {
                    data["IsSocketConnection"] = data["IsSocketFromXml"];
                }

                // HiSLIP status comes only from mDNS.
                if (data.ContainsKey("IsHislipFromMdns"))
                {
                    data["IsHislipConnection"] = data["IsHislipFromMdns"];
                }

                // LXI class and version prefer XML over web.
                if (data.ContainsKey("LxiClassFromXml"))
                {
                    data["LxiClassDerived"] = data["LxiClassFromXml"];
                }
                else if (data.ContainsKey("LxiClassFromWeb"))
                {
                    data["LxiClassDerived"] = data["LxiClassFromWeb"];
                }

                if (data.ContainsKey("LxiVersionFromXml"))
                {
                    data["LxiVersionDerived"] = data["LxiVersionFromXml"];
                }
                else if (data.ContainsKey("LxiVersionFromWeb"))
                {
                    data["LxiVersionDerived"] = data["LxiVersionFromWeb"];
                }

                // The device name prefers mDNS (inst0 or hislip0, or empty for socket) over a
                // manual entry.
                if (data.ContainsKey("LanDeviceNameFromMdns"))
                {
                    data["LanDeviceNameDerived"] = data["LanDeviceNameFromMdns"];
                }
                else if (data.ContainsKey("LanDeviceNameFromManual"))
                {
                    data["LanDeviceNameDerived"] = data["LanDeviceNameFromManual"];
                }

            }

            catch (Exception e)
            {
                // Exceptions, including the one from a null dictionary, are swallowed.
                string message = e.Message;
            }
        }

        /// <summary>
        /// Pull idn data out of the idn info, assuming the instrument response was standards compliant
        /// </summary>
        /// 
        /// <param name="data">Data dictionary to record data into.</param>
        /// 
        private void HarvestIdnData(DataDictionary data)
        {
            // Splits a standard *IDN? reply on commas into up to four fields. For example,
            // "Maker,X100,SN1,1.0" sets four Idn keys, and "Maker,X100" sets two.
            string idnString = data.SafeGet("RealIdnString");
            if (idnString == null || idnString.Length == 0)
            {
                return;
            }

            // Empty fields are skipped and anything after the fourth comma is ignored; a comma
            // inside a field shifts the fields after it.
            string[] tokens = idnString.Split(new char[] { ',' });

            if (tokens.Length >= 1 && tokens[0].Length > 0)
            {
                data["ManufacturerFromIdn"] = tokens[0];
            }

            if (tokens.Length >= 2 && tokens[1].Length > 0)
            {
                data["ModelFromIdn"] = tokens[1];
            }

            if (tokens.Length >= 3 && tokens[2].Length > 0)
            {
                data["SerialNumberFromIdn"] = tokens[2];
            }

            if (tokens.Length >= 4 && tokens[3].Length > 0)
            {
                data["FirwwareRevFromIdn"] = tokens[3];
            }
        }

        /// <summary>
        /// Extract information from the Instrument INFO file.
        /// </summary>
        /// 
        /// <param name="data">
        /// A data collection object.
        /// </param>
        /// 
        /// <param name="info">
        /// A info object that contains the INFO file.
        /// </param>
        /// 
        private void ExtractInstrumentDescriptionFromXmlInfoData(DataDictionary data, LxiInfoXml info)
        {
            // Copies each non-empty XML field under an Xml-tagged key; the rollup ranks these keys
            // afterwards.
            if (info == null)
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            if (info.Description.Length > 0)
            {
                data["DescriptionFromXml"] = info.Description;
            }

            if (info.UserDescription.Length > 0)
            {
                data["UserDescriptionFromXml"] = info.UserDescription;
            }

            if (info.Model.Length > 0)
            {
                data["ModelFromXml"] = info.Model;
            }

            if (info.SerialNumber.Length > 0)
            {
                data["SerialNumberFromXml"] = info.SerialNumber;
            }

            if (info.Manufacturer.Length > 0)
            {
                data["ManufacturerFromXml"] = info.Manufacturer;
            }

            if (info.FirmwareRevision.Length > 0)
            {
                data["FirwwareRevFromXml"] = info.FirmwareRevision;
            }

            if (info.SpecificationVersion.Length > 0)
            {
                data["LxiVersionFromXml"] = info.SpecificationVersion;
            }

            if (info.MacAddress.Length > 0)
            {
                data["MacAddressFromXml"] = info.MacAddress;
            }

            if (info.DriverUrl.Length > 0)
            {
                data["DriverUrlFromXml"] = info.DriverUrl;
            }

            // The address list decides the connection kind. If any entry ends in ::INSTR, nothing
            // is recorded here; otherwise the first valid SOCKET port marks the device as
            // socket-based and clears its device name.
            if (info.InstrumentAddressString.Length > 0)
            {
                if (IsAnyInstr(info.InstrumentAddressString) == false)
                {
                    string port = this.GetFirstSocket(info.InstrumentAddressString);
                    if (port.Length > 0)
                    {
                        data["IsSocketFromXml"] = bool.TrueString;
                        data["SocketPortNumber"] = port;
                        data["LanDeviceNameDerived"] = string.Empty;
                    }
                }
            }
            else if (info.LxiClass.Length > 0)
            {
                data["LxiClassFromXml"] = info.LxiClass;
                data["IsLxiFromXml"] = bool.TrueString;
            }
        }

        /// <summary>
        /// Return true if any of the elements in the string array specifies INSTR as the sub-protocol.
        /// </summary>
        /// 
        /// <param name="instrumentAddress">
        /// list of VISA Addresses
        /// </param>
        /// 
        /// <returns>
        /// true if INSTR present, false otherwise
        /// </returns>
        /// 
        private bool IsAnyInstr(string[] instrumentAddress)
        {
            bool isInstrument = false;

            string expression = @"::INSTR$";
            Regex r = new Regex(expression);
            foreach (string s in instrumentAddress)
            {
                Match m = r.Match(s);
                if (m.Success)
                {
                    isInstrument = true;
                    break;
                }
            }

            return isInstrument;
        }

        /// <summary>
        /// Test an array of VISA addresses and return the first one with SOCKET as the subprotocol.
        /// </summary>
        /// 
        /// <param name="instrumentAddress">
        /// an array of VISA Addresses
        /// </param>
        /// 
        /// <returns>
        /// string representation of the port, "" if none are present.
        /// </returns>
        /// 
        private string GetFirstSocket(string[] instrumentAddress)
        {
            // Returns the first entry that GetSocket accepts, as a string; an empty result means
            // no entry qualified.
            string returnPort = string.Empty;

            int port;
            foreach (string s in instrumentAddress)
            {
                port = GetSocket(s);
                if (port >= 0)
                {
                    returnPort = port.ToString();
                    break;
                }
            }

            return returnPort;
        }

        /// <summary>
        /// Test a VISA Address to determine if it specifies a SOCKET connection and if so, return
        /// the socket number.
        /// </summary>
        /// 
        /// <param name="instrumentAddress">
        /// a VISA Address
        /// </param>
        /// 
        /// <returns>
        /// a valid socket number, or -1 of not set or invalid.
        /// </returns>
        /// 
        private int GetSocket(string instrumentAddress)
        {
            // The host part may contain only letters, digits, underscore and hyphen, so
            // "TCPIP0::scope1::5025::SOCKET" yields 5025, while an entry with a dotted address or
            // a qualified name does not match and yields -1.
            string pattern = @"^TCPIP[\d]*::[\w-]+::(\d+)::SOCKET$";

            int port = -1;

            Regex r = new Regex(pattern);
            Match m = r.Match(instrumentAddress);
            if (m.Success)
            {
                string portString = m.Groups[1].Value;

                // A port outside 0 to 65536 becomes -1; if the digits overflow int, TryParse fails
                // and sets port to 0, which is returned.
                if (int.TryParse(portString, out port))
                {
                    if (port < 0 || port > 65536)
                    {
                        port = -1;
                    }
                }
            }
            return port;
        }

         /// <summary>
        /// Handle the Dialog Load.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AddLxiInstrumentsDialog_Load(object sender, EventArgs e)
        {
            // Load sets up the manual tab from the values given to SelectManualTab, picks the
            // initial tab and its image, and starts auto discovery unless the dialog is in
            // manual-only mode.
            if (this._formClosed)
            {
                return;
            }

            string actionText = ResMgr.GetString("AddLxiInstruments_ActionText");
            this.DialogAction = actionText;
            this.DialogActionVisible = true;
            // The manual address editor is limited to IP entry; hostnames go in tbHostnameManual.
            ipAddressEditorControlManual.ShowIpAddressOnly = true;
            tbHostnameManual.Text = this._initialManualHostname;
            // The initial IP is copied only if it parses as a valid address; otherwise the editor
            // keeps its default.
            IPAddressEX ip = IPAddressEX.ParseIpAddress(this._initialManualIpAddress);
            if (ip != null && ip.IsValidIpAddress)
            {
                ipAddressEditorControlManual.IpAddress = ip.IpAddressString;
            }

            cbUseHostname.Checked = this._initialManualUseHostname;
            // This call also sets both checkboxes, so the checkbox handlers run again with values
            // that already match.
            ChangeHostnameIpSelectionState(this._initialManualUseHostname);
            // The default socket port comes from configuration, and the port box shows it even
            // while socket mode is off.
            mtbPortNumberManual.Text = _services.SettingsManager.ConfigSettings.GetValue("LanSocketInstrument.DefaultSocket");
            // Passing false checks the default INSTR radio button, whose handler fills in the
            // inst0 device name.
            SocketEditorEnableState(false);

            tabControl1.SelectedIndex = _initialTab;
            // Highlighted images sit at index plus page count; with four pages, tab 1 uses image
            // 5, the highlighted AddAddress image.
            tabControl1.TabPages[_initialTab].ImageIndex = _initialTab + tabControl1.TabPages.Count;

            // The list must exist before the worker starts adding rows to it.
            ResetAutoFindData();
            if (_showOnlyManualTab == false)
            {
                BeginDiscoverInstruments();
            }
            autoFindCountTextBox.Text = string.Empty;
            searchCountTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Handle the Form Closing event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AddLxiInstrumentsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is set first so background callbacks stop touching controls, and then the
            // queue timer is disarmed so no new requests start.
            this._formClosed = true;
            this.StopQueueProcessor();
        }

        /// <summary>
        /// Handle the Dialog Closed event.
        /// </summary>
        /// <param name="sender">Dialog check.</param>
        /// <param name="e">Event arguments.</param>
        private void AddLxiInstrumentsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // LanDiscovery is released only after the form has fully closed.
            if (_lanDiscovery != null)
            {
                _lanDiscovery.Dispose();
            }
        }

        /// <summary>
        /// Paint the background for the TabPages to get the contoured image.
        /// </summary>
        /// <param name="sender"> Event sender.</param>
        /// <param name="e"> Event arguments.</param>
        private void tabPage1_Paint(object sender, PaintEventArgs e)
        {
            // All four tab pages share one painter.
            this.PaintTabPageBackground(sender, e);
        }

        /// <summary>
        /// Paints a vertical gradient over the whole tab page, skipped in the small-screen layout;
        /// the first paint decides the layout.
        /// </summary>
        private void PaintTabPageBackground(object sender, PaintEventArgs e)
            {
            if (_formClosed)
            {
                return;
            }

            if (_smallDialog)
            {
                return;
            }

            // The flag becomes true only when the small layout is chosen, so on larger screens the
            // check runs again on each paint.
            if (_dialogSizeIsSet == false)
            {
                SetDialogScale(e);
            }

            // The gradient runs from color2 at the top to color1 at the bottom.
            Color color1 = Color.FromArgb(0xAB, 0xC6, 0xFB);
            Color color2 = Color.FromArgb(0x5C, 0x83, 0xCE);

            Rectangle r = ((TabPage)sender).ClientRectangle;

            // The using block disposes the brush after each paint.
            using (Brush br = new LinearGradientBrush(r, color2, color1, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(br, r);
            }
        }

        /// <summary>
        /// determine if dialog will be to big for the screen and switch to 
        /// scalable size.
        /// </summary>
        /// <param name="e"></param>
        private void SetDialogScale(PaintEventArgs e)
        {
            // The small layout is chosen only when DPI is above 96 and the primary monitor is at
            // most 1024 pixels wide; for example, 120 DPI on a 1024-wide screen is small, and 96
            // DPI never is.
            if (e.Graphics.DpiX > 96)
            {
                if (SystemInformation.PrimaryMonitorSize.Width < 1024 + 1)
                {
                    _smallDialog = true;
                    _dialogSizeIsSet = true;
                }
            }
        }

        /// <summary>
        /// Paint the background for the TabPages to get the contoured image.
        /// </summary>
        /// <param name="sender"> Event sender.</param>
        /// <param name="e"> Event arguments.</param>
        private void tabPage2_Paint(object sender, PaintEventArgs e)
        {
            this.PaintTabPageBackground(sender, e);
        }

        /// <summary>
        /// Paint the background for the TabPages to get the contoured image.
        /// </summary>
        /// <param name="sender"> Event sender.</param>
        /// <param name="e"> Event arguments.</param>
        private void tabPage3_Paint(object sender, PaintEventArgs e)
        {
            this.PaintTabPageBackground(sender, e);

        }

        /// <summary>
        /// Paint the background for the TabPages to get the contoured image.
        /// </summary>
        /// <param name="sender"> Event sender.</param>
        /// <param name="e"> Event arguments.</param>
        private void tabPage4_Paint(object sender, PaintEventArgs e)
        {
            this.PaintTabPageBackground(sender, e);

        }

        /// <summary>
        /// When the dialog is shown on a small screen, shrink it and hide the
        /// optional warning text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddLxiInstrumentsDialog_Shown(object sender, EventArgs e)
        {
            // The small layout shrinks the form to 800 by 700 and hides the search tab's warning
            // image and two labels to save space.
            if (_smallDialog)
            {
                this.Size = new System.Drawing.Size(800,700);
                pbTab3Warning.Visible = false;
                label5.Visible = false;
                label8.Visible = false;
                this.Update();

            }
        }

        /// <summary>
        /// Delete the search filter text.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event arguments.</param>
        private void pbDeleteSearchText_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Clearing the text raises TextChanged, which clears the filter through
            // tbSearch_TextChanged.
            tbSearch.Text = string.Empty;
        }

        /// <summary>
        /// Delete the search filter text.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event arguments.</param>
        private void pbTab3DeleteSearchText_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Clearing the text raises TextChanged, which clears the search-tab filter.
            tbTab3Search.Text = string.Empty;
        }

        /// <summary>
        /// Begin another search.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event arguments.</param>
        private void btnFindAgain_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // The button stays disabled until the activity indicator finishes; the old rows are
            // replaced before the new pass starts.
            btnFindAgain.Enabled = false;
            ResetAutoFindData();
            BeginDiscoverInstruments();
        }

        /// <summary>
        /// As the text of the search window changes, update the filter.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            if (_autofindBindingListView == null)
            {
                return;
            }
            // The filter goes through ItemFilter, which hides excluded rows and otherwise matches
            // on address or description.
            _autofindBindingListView.Filter = tbSearch.Text;
        }

        /// <summary>
        /// As the text of the search window changes, update the filter.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void tbTab3Search_TextChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            if (_searchBindingListView == null)
            {
                return;
            }

            // The filter text is checked for null before it is applied.
            if (tbTab3Search == null || tbTab3Search.Text == null)
            {
                return;
            }

            _searchBindingListView.Filter = tbTab3Search.Text;
        }

        /// <summary>
        /// User has requested a web page for the row.
        /// </summary>
        /// <param name="row">Event sender.</param>
        private void lanDgvAutoFind_InstrumentWebPageRequestEvent(int row)
        {
            if (_formClosed)
            {
                return;
            }

            // The row number is a position in the filtered view, not in the underlying list.
            ShowWebPage(row, _autofindBindingListView);
        }

        /// <summary>
        /// User has requested a web page for the row.
        /// </summary>
        /// <param name="row">Event sender.</param>
        private void lanDgvSearch_InstrumentWebPageRequestEvent(int row)
        {
            if (_formClosed)
            {
                return;
            }

            ShowWebPage(row, _searchBindingListView);
        }

        /// <summary>
        /// Opens the row's web page in the default handler for http addresses; a row outside the
        /// view does nothing, and launch errors are ignored.
        /// </summary>
        private void ShowWebPage(int row, ItemDataBindingListView view)
        {
            if (row >= 0 && row < view.Count && view != null)
            {
                string address = this.CreateInstrumentWebAddress(view[row].HostInfo);

                if (address.Length == 0)
                {
                    return;
                }

                try
                {
                    // Starting an http URL hands it to the shell's default browser; any exception
                    // is swallowed.
                    System.Diagnostics.Process.Start(address);
                }
                catch
                {
                }
            }
        }

        #endregion // private methods

        #region Background Worker events

        /// <summary>
        /// do the discovery on a background thread.
        /// </summary>
        /// 
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments</param>
        /// 
        private void backgroundWorkerAutoFind_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker's thread, not the UI thread.
            BeginDiscoverInstrumentsWorker();
        }

        /// <summary>
        /// Handle the event when the background finishes it's work.
        /// </summary>
        /// 
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments</param>
        /// 
        private void backgroundWorkerAutoFind_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        #endregion  // Background Worker events

        #region Updates from UI Changes, etc.

        /// <summary>
        /// Handle clicks on the allow *IDN? checkbox, this allows the user to turn off most of the querying and information
        /// extraction done as part of the identification process.
        /// </summary>
        /// 
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        /// 
        private void cbAllowIdnAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // The value is read later by WebTitleAutoFindCompleteCallback, so changing it affects
            // title results that have not yet arrived.
            this._allowIdnAsLastResortAuto = cbAllowIdnAuto.Checked;
        }

        /// <summary>
        /// Handle clicks on the allow *IDN? checkbox, this allows the user to turn off most of the querying and information
        /// extraction done as part of the identification process.
        /// </summary>
        /// 
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        /// 
        private void cbAllowIdnSearch_CheckedChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // The value is read later by WebTitleSearchCompleteCallback.
            this._allowIdnAsLastResortSearch = cbAllowIdnSearch.Checked;
        }

        #endregion // Updates from ui Changes

        #region control events

        /// <summary>
        /// Handle the event when a tab is selected.
        /// </summary>
        /// 
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments</param>
        /// 
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            // Switches the newly selected tab to its highlighted image.
            SetTabSelectedImage(e.TabPageIndex);
        }

        /// <summary>
        /// Handle the event when a tab is deselected.
        /// </summary>
        /// 
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments</param>
        /// 
        private void tabControl1_Deselected(object sender, TabControlEventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // In manual-only mode the other tabs keep their plain images, and the initial tab is
            // set back to highlighted.
            if (_showOnlyManualTab)
            {
                if (e.TabPageIndex != this._initialTab)
                {
                    e.TabPage.ImageIndex = e.TabPageIndex;

                }
                else
                {
                    this.SetTabSelectedImage(this._initialTab);
                }
            }
      
            // This sets the image of the tab selected at the time, using the index of the tab
            // being left.
            SetTabUnselectedImage(e.TabPageIndex);
        }

        /// <summary>
        /// Handle the event when a tab is selected.
        /// </summary>
        /// 
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments</param>
        /// 
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Cancelling here is what keeps the manual-only dialog on its initial tab.
            if (_showOnlyManualTab && e.TabPageIndex != this._initialTab)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Set an image for the given tab page.
        /// </summary>
        /// 
        /// <param name="tabIndex"></param>
        /// 
        private void SetTabSelectedImage(int tabIndex)
        {
            if (this._formClosed)
            {
                return;
            }

            if (tabIndex < 0 || tabIndex >= this.tabControl1.TabPages.Count)
            {
                return;
            }

            // Highlighted images sit at tab index plus page count; for example, index 2 of four
            // pages uses image 6.
            tabControl1.SelectedTab.ImageIndex = tabIndex + tabControl1.TabPages.Count;
        }

        /// <summary>
        /// Set an image for the given tab page.
        /// </summary>
        /// 
        /// <param name="tabIndex"></param>
        /// 
        private void SetTabUnselectedImage(int tabIndex)
        {
            if (this._formClosed)
            {
                return;
            }

            if (tabIndex < 0 || tabIndex >= this.tabControl1.TabPages.Count)
            {
                return;
            }

            // The plain image has the same index as the tab.
            tabControl1.SelectedTab.ImageIndex = tabIndex;
        }
        
        /// <summary>
        /// The activity indicator has completed.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void aiAutoFind_ActivityComplete(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Raised when the activity counter reaches zero; Find Again is usable again.
            btnFindAgain.Enabled = true;
        }

        /// <summary>
        /// The activity indicator has restarted.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void aiAutoFind_ActivityBegin(object sender, System.EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Raised when the counter starts, which also covers a pass started some other way than
            // the button.
            btnFindAgain.Enabled = false;
        }

        /// <summary>
        /// A delegate to allow a secondary thread to safely update the Text property of a control.
        /// </summary>
        /// 
        /// <param name="textControl">a control that can be set with its "Text" property.</param>
        /// <param name="text">the text to set.</param>
        /// 
        private delegate void SetControlTextDelegate(Control textControl, string text);
        /// <summary>
        /// A delegate to allow a secondary thread to safely update the Text property of a textbox.
        /// </summary>
        /// 
        /// <param name="tb">a textbox</param>
        /// 
        private delegate void noDevicesFoundTextDelegate(TextBox tb);

        /// <summary>
        /// A delegate to allow a secondary thread to safely update the Text property of a textbox
        /// with the count of found items.
        /// </summary>
        /// 
        /// <param name="tb">a textbox</param>
        /// <param name="count">the value to set</param>
        /// 
        private delegate void updateFoundCountTextDelegate(TextBox tb, int count);

        /// <summary>
        /// A delegate used allow a secondary thread to safely update a checkbox's Checked property.
        /// </summary>
        /// 
        /// <param name="checkBox">the checkbox to update</param>
        /// 
        /// <param name="value">True to set the checkbox, false otherwise.</param>
        /// 
        private delegate void SetCheckboxValueDelegate(CheckBox checkBox, bool value);

        /// <summary>
        /// Used to pass the value of a thread-safe call to the Auto Find Activity Indicator start functions.
        /// </summary>
        private delegate void StartAutoFindActivityIndicatorInternalDelegate();

        /// <summary>
        /// Used to pass the value of a thread-safe call to the Auto Find Activity Indicator stop functions.
        /// </summary>
        private delegate void StopAutoFindActivityIndicatorInternalDelegate();

        /// <summary>
        /// Used to pass the value of a thread-safe call to the Auto Find Activity Indicator counter functions.
        /// </summary>
        private delegate void IncrementAutoFindActivityCountInternalDelegate();

        /// <summary>
        /// Used to pass the value of a thread-safe call to the Auto Find Activity Indicator counter functions.
        /// </summary>
        private delegate void DecrementAutoFindActivityCountInternalDelegate();

        /// <summary>
        /// A delegate to allow a secondary thread to safely update the Text property of a control.
        /// </summary>
        /// 
        /// <param name="textControl">a control that can be set with its "Text" property.</param>
        /// <param name="text">the text to set.</param>
        /// 
        private void SetControlText(Control textControl, string text)
        {
            if (_formClosed)
            {
                return;
            }

            // Run through Invoke from pool threads; it does nothing once closing has begun.
            textControl.Text = text;
        }

        /// <summary>
        /// set a checkbox value.
        /// </summary>
        /// 
        /// <param name="checkBox">the checkbox to set.</param>
        /// <param name="value">the value to set.</param>
        /// 
        private void SetCheckboxValue(CheckBox checkBox, bool value)
        {
            if (_formClosed)
            {
                return;
            }

            // Run through Invoke from pool threads; it does nothing once closing has begun.
            checkBox.Checked = value;
        }

        /// <summary>
        /// Update the textbox that is used to display the count of found IP addresses.
        /// </summary>
        /// 
        /// <param name="tb">the textbox to set</param>
        /// <param name="count">the value to set</param>
        /// 
        private void updateFoundCountText(TextBox tb, int count)
        {
            if (_formClosed)
            {
                return;
            }

            string value;
            // The localized format takes the count as {0}; the singular text is used for exactly
            // one, and the plural for zero or more than one.
            if (count == 1)
            {
                value = ResMgr.GetString("AddLxiInstrumentsDialog_FoundOneInstrumentDisplay");
            }
            else
            {
                value = ResMgr.GetString("AddLxiInstrumentsDialog_FoundInstrumentsDisplay");
            }

            tb.Text = String.Format(value, count.ToString());
        }

        /// <summary>
        /// Update the textbox that is used to display the count of found IP addresses.
        /// </summary>
        /// 
        /// <param name="tb">the textbox to set</param>
        /// 
        private void noDevicesFoundText(TextBox tb)
        {
            if (_formClosed)
            {
                return;
            }

            // Posted with BeginInvoke at the end of a discovery pass that found nothing.
            tb.Text = ResMgr.GetString("AddLxiInstrumentsDialog_NoFoundInstrumentsDisplay");
        }

        /// <summary>
        /// Assemble a VISA address from the general manual entry visa address.
        /// </summary>
        /// 
        /// <param name="hostname">the hostname or IP Address of the instrument.</param>
        /// 
        /// <returns>a complete VISA address for the device.</returns>
        /// 
        private string GetManualVisaAddress( string hostname )
        {
            // Builds the address the connection test and *IDN? use. It returns null when there is
            // no manual item, the host text is empty or the element is not a TCPIP interface;
            // socket mode with a bad port gives an empty string instead.
            string targetHostname = hostname;

            if (_manualItem == null)
            {
                return null;
            }

            if (hostname.Length == 0)
            {
                return null;
            }

            IocInterfaceTcpip tcpipInterface = m_IocElement as IocInterfaceTcpip;
            if (tcpipInterface == null)
            {
                return null;
            }

            // Anything from the first colon on is dropped, so "scope1:80" becomes "scope1".
            int index = hostname.IndexOf(':');

            if (index >= 0)
            {
                targetHostname = hostname.Substring(0, index);
            }

            string interfaceName = tcpipInterface.VisaInterfaceId;
            string visaAddress = string.Empty;
            
            if (rbSocketManual.Checked)
            {
                int port = GetSocketPort(mtbPortNumberManual.Text);
                // Gives for example "TCPIP0::scope1::5025::SOCKET"; a port outside the allowed
                // range leaves the result empty.
                if (port >= IocInstrumentTcpip.sPortNumberMin && port <= IocInstrumentTcpip.sPortNumberMax)
                {
                    visaAddress = String.Format("{0}::{1}::{2}::SOCKET", interfaceName, targetHostname, port.ToString());
                }
            }
            else
            {
                visaAddress = FormInstrVisaName(targetHostname, interfaceName, tbDeviceNameManual.Text);
            }

            return visaAddress;
        }

        /// <summary>
        /// Create a VISA address from the passed parts.
        /// </summary>
        /// 
        /// <param name="hostname">An IP Address or hostname.</param>
        /// <param name="interfaceName">A Base VISA interface specifier.</param>
        /// 
        /// <returns></returns>
        /// 
        private static string FormInstrVisaName(string hostname, string interfaceName)
        {
            // inst0 is the default device name used for discovered hosts.
            return FormInstrVisaName(hostname, interfaceName, "inst0" );
        }

        /// <summary>
        /// Create a VISA address from the passed parts.
        /// </summary>
        /// 
        /// <param name="hostname">An IP Address or hostname.</param>
        /// <param name="interfaceName">A Base VISA interface specifier.</param>
        /// <param name="deviceName">A device name specifier.</param>
        /// 
        /// <returns></returns>
        /// 
        private static string FormInstrVisaName(string hostname, string interfaceName, string deviceName)
        {
            // Parts are joined in the order interface, host, device name, then INSTR.
            return string.Format("{0}::{1}::{2}::INSTR", interfaceName, hostname, deviceName);
        }

        /// <summary>
        /// Test a string that may contain a port number to determine whetehr it is valid or not.
        /// </summary>
        /// 
        /// <param name="portString">string that contains what should be a port number.</param>
        /// 
        /// <returns>
        /// The port number is -1 if there is no port number and intMin if it's invalid.
        /// </returns>
        /// 
        private int GetSocketPort(string portString)
        {
            // Empty, non-numeric or out-of-range text returns int.MinValue; surrounding whitespace
            // is trimmed. Callers test for a negative result.
            int port = -1;

            if (portString == null || portString.Length == 0)
            {
                return int.MinValue;
            }

            bool parsedOk = int.TryParse(portString.Trim(), out port);
            if (parsedOk == false)
            {
                return int.MinValue;
            }
            if (port < IocInstrumentTcpip.sPortNumberMin || port > IocInstrumentTcpip.sPortNumberMax)
            {
                return int.MinValue;
            }

            return port;
        }

        /// <summary>
        /// Configure the ItemData object for Manual Identification.
        /// </summary>
        /// 
        /// <returns></returns>
        /// 
        private string SetupManualDevice()
        {
            // Replaces _manualItem on every call with a new item and an empty dictionary, so data
            // from an earlier identify is discarded. It returns the trimmed hostname text or the
            // IP string, even when the text did not parse.
            string hostname = string.Empty;
            IPAddressEX target = null;
            if (cbUseHostname.Checked)
            {
                hostname = tbHostnameManual.Text.Trim();
                target = IPAddressEX.ParseHostname(hostname);
            }
            else
            {
                // In IP mode an empty editor gives a null target, and the item is still created
                // with it.
                target = ipAddressEditorControlManual.IpAddressEx;
                if (target != null)
                {
                    hostname = target.IpAddressString;
                }
            }

            _manualItem = new ItemData(target);
            _manualItem.InstrData = new DataDictionary();

            return hostname;
        }

        /// <summary>
        /// Reset the component to indicate that no data is available for the newly specified address.
        /// </summary>
        /// <param name="newVisaAddress">a new VISA address.</param>
        private void ResetManualStatus(string newVisaAddress)
        {
            // Any manual edit marks the item dirty. The status icon and labels are hidden only
            // when the address is empty or differs from the previous one, so testing the same
            // address again keeps the old result visible until the new one arrives.
            if (_formClosed)
            {
                return;
            }

            _manualIsDirty = true;
            if (newVisaAddress.Length == 0 || newVisaAddress != _previousManualVisaAddress)
            {
                pbStatusManual.Visible = false;
                lblConnectionStatusManual.Visible = false;
                lblIdentificationManual.Visible = false;
            }
            // Remembered so the next call can tell whether the address really changed.
            _previousManualVisaAddress = newVisaAddress;
        }

        /// <summary>
        /// Set the status message and the icon to indicate the state.
        /// </summary>
        /// <param name="index">index of the icon to set.</param>
        /// <param name="message">the text to set</param>
        private void SetManualStatusMessage(int index, string message)
        {
            if (_formClosed)
            {
                return;
            }

            // Image indexes follow the status image list: 0 check, 1 error, 2 warning, 3 unknown;
            // any other index hides the icon.
            if (index >= 0 && index < m_statusImageList.Images.Count)
            {
                pbStatusManual.Image = m_statusImageList.Images[index];
                pbStatusManual.Visible = true;
            }
            else
            {
                pbStatusManual.Visible = false;
            }

            // An empty message hides the label but keeps any icon just set.
            if (string.IsNullOrEmpty(message))
            {
                lblConnectionStatusManual.Visible = false;
                return;
            }

            lblConnectionStatusManual.Text = message;
            lblConnectionStatusManual.Visible = true;
        }

        /// <summary>
        /// Handle the event when the user clicks the Socket Radio button.
        /// </summary>
        /// <param name="sender">a sender object</param>
        /// <param name="e">event arguments</param>
        private void cbSocketManual_CheckedChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Toggles port and device-name editing to match the socket radio button.
            SocketEditorEnableState(rbSocketManual.Checked);
        }

        /// <summary>
        /// Adjust enable state of the socket editor controls.
        /// </summary>
        /// <param name="socketEnabled">a sender object</param>
        private void SocketEditorEnableState(bool socketEnabled)
        {
            if (_formClosed)
            {
                return;
            }

            // The port box and the device-name box are enabled in opposition.
            mtbPortNumberManual.Enabled = socketEnabled;
            tbDeviceNameManual.Enabled = !socketEnabled;
            // Checking a radio button raises its CheckedChanged handler, which sets enablement and
            // the device name again.
            if (socketEnabled)
            {
                rbSocketManual.Checked = true;
            }
            else
            {
                rbDefaultInstManual.Checked = true;
            }
        }

        /// <summary>
        /// Test the connection and try to determine what type of instrument it is.
        /// </summary>
        private void btnTestConnectionManual_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // The manual item is rebuilt from the current controls before every test.
            string hostname = this.SetupManualDevice();
            string visaAddress = GetManualVisaAddress(hostname);
            string message;

            // A null address is explained by checking the likeliest cause first: missing hostname,
            // then a bad IP, then a bad port, else a generic bad address.
            if (visaAddress == null)
            {
                if (cbUseHostname.Checked && tbHostnameManual.Text.Trim().Length == 0)
                {
                    message = ResMgr.GetString("AddLxiInstrumentsDialog_MissingHostname");
                    this.SetManualStatusMessage(3, message);
                }
                else if (cbUseIpAddress.Checked && this.ipAddressEditorControlManual.IpAddressEx == null || this.ipAddressEditorControlManual.IpAddressEx.IsValidIpAddress == false)
                {
                    message = ResMgr.GetString("AddLxiInstrumentsDialog_BadAddress");
                    this.SetManualStatusMessage(3, message);
                }
                else if (this.rbSocketManual.Checked == true)
                {
                    message = ResMgr.GetString("AddLxiInstrumentsDialog_BadPortNumber");
                    this.SetManualStatusMessage(1, message);
                }
                else
                {
                    message = ResMgr.GetString("AddLxiInstrumentsDialog_BadAddress");
                    this.SetManualStatusMessage(1, message);
                }
                // A failed test never leaves the manual device selected.
                cbSelectManualDevice.Checked = false;
                return;
            }

            // A changed address hides the old status and marks the item dirty.
            ResetManualStatus(visaAddress);
            // Added because otherwise the ActivityIndicator does not activate.
            Application.DoEvents();

            // When no test device can be created, the click does nothing and shows no message.
            TestDevice testDevice = TestDevice.CreateInstance();
            if (testDevice == null)
            {
                return;
            }
            TestStatus testStatus = TestStatus.ResourceNotFound;
            try
            {
                // The presence check blocks the UI thread for up to 2000 ms.
                testStatus = testDevice.IsInstrumentPresent(visaAddress, 2000);
                cbSelectManualDevice.Checked = false;

                // Only Present selects the device with the check icon; every other status shows
                // the error icon with a status-specific message and deselects it.
                switch (testStatus)
                {
                    case TestStatus.Present:
                        message = ResMgr.GetString("AddLxiInstrumentsDialog_InstrumentPresent");
                        this.SetManualStatusMessage(0, message);
                        cbSelectManualDevice.Checked = true;
                        break;
                    case TestStatus.CannotConnect:
                    case TestStatus.NotInstrument:
                        message = ResMgr.GetString("AddLxiInstrumentsDialog_CouldNotConnect");
                        this.SetManualStatusMessage(1, message);
                        cbSelectManualDevice.Checked = false;
                        break;
                    case TestStatus.HostNotFound:
                        message = ResMgr.GetString("AddLxiInstrumentsDialog_HostnameNotFound");
                        this.SetManualStatusMessage(1, message);
                        cbSelectManualDevice.Checked = false;
                        break;
                    case TestStatus.NotInterface:
                        message = ResMgr.GetString("AddLxiInstrumentsDialog_NoTcpipInterface");
                        this.SetManualStatusMessage(1, message);
                        cbSelectManualDevice.Checked = false;
                        break;
                    case TestStatus.ResourceNotFound:
                        message = ResMgr.GetString("AddLxiInstrumentsDialog_ResourceNotFound");
                        this.SetManualStatusMessage(1, message);
                        cbSelectManualDevice.Checked = false;
                        break;
                    default:
                        message = ResMgr.GetString("AddLxiInstrumentsDialog_ErrorOpening");
                        this.SetManualStatusMessage(1, message);
                        cbSelectManualDevice.Checked = false;
                        break;
                }

                // A completed test, whatever the result, clears the dirty flag, so
                // GetSelectedInstruments uses this item as built.
                this._manualIsDirty = false;

            }
            catch
            {
                // Any exception shows the generic open error and marks the item dirty, so
                // GetSelectedInstruments rebuilds it.
                message = ResMgr.GetString("AddLxiInstrumentsDialog_ErrorOpening");
                this.SetManualStatusMessage(1, message);
                cbSelectManualDevice.Checked = false;
                _manualIsDirty = true;
            }
            finally
            {
                // The test device is closed on every path that created it.
                testDevice.Close();
            }
        }

        /// <summary>
        /// Attempt to get the detailed ID.
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Event Arguments</param>
        private void btnIdentifyManual_Click(object sender, EventArgs e)
        {
            // Option 1 queues an asynchronous XML info fetch whose callback fills in the label;
            // option 2 runs *IDN? on the UI thread; the third option only resets the verification
            // state to unknown.
            if (_formClosed)
            {
                return;
            }

            string hostname = this.SetupManualDevice();
            string visaAddress = GetManualVisaAddress(hostname);

            if (visaAddress == null)
            {
                return;
            }

            ResetManualStatus(visaAddress);
            // Identification clears the dirty flag up front.
            _manualIsDirty = false;

            TestDevice testDevice = TestDevice.CreateInstance();
            if (testDevice == null)
            {
                return;
            }
            
            // The cursor is restored in the finally block, even after the early return inside the
            // try.
            Cursor currentCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                this.lblIdentificationManual.Text = string.Empty;

                this._manualItem.InstrData["ManualVerificationState"] = "unknown";

                if (this.rbIdnManual1.Checked)
                {
                    string beginStatus = ResMgr.GetString("AddLxiInstrumentsDialog_BeginAsyncInfoFetch");
                    this.lblIdentificationManual.Text = beginStatus;
                    this.lblIdentificationManual.Visible = true;

                    // retrieve the INFO file on a separate thread.
                    string xmlPath = _services.SettingsManager.ConfigSettings.GetValue("LxiInfoXml.InfoFilePath");
                    string infoUrl = LxiInfoXml.MakeInfoUrl(hostname, xmlPath);
                    string xmlTimeoutString = _services.SettingsManager.ConfigSettings.GetValue("LxiInfoXml.Timeout");

                    // The index is 0 because the manual callbacks act on _manualItem directly; the
                    // info URL is built from the hostname or IP the user entered.
                    InstrumentXmlInfoData data = new InstrumentXmlInfoData(0, infoUrl, XmlManualInfoRequestCallback, xmlTimeoutString );

                    WorkItem item = new WorkItem(0, InstrumentXmlInfoRequest, data);

                    this.AddQueuedWorkItem(item);
                }
                else if (this.rbIdnManual2.Checked)
                {
                    // Add is safe here only because SetupManualDevice just created a fresh
                    // dictionary without this key.
                    this._manualItem.InstrData.Add("RealIdnRequested", bool.TrueString);

                    IocInterfaceTcpip tcpipInterface = m_IocElement as IocInterfaceTcpip;
                    if (tcpipInterface == null)
                    {
                        // Returning inside the try still restores the cursor and closes the test
                        // device.
                        return;
                    }

                    // Blocks for up to the interface's connect timeout.
                    string idnResponse = testDevice.IdentifyInstrument(visaAddress, tcpipInterface.ConnectTimeoutMs);

                    // No reply records a failed verification with its reason and leaves the select
                    // checkbox as it was.
                    if (idnResponse == null || idnResponse.Length == 0)
                    {   
                        string notResponding = ResMgr.GetString("AddLxiInstrumentsDialog_NoIdnResponse");
                        this.lblIdentificationManual.Text = notResponding;
                        this.lblIdentificationManual.Visible = true;
                        this._manualItem.InstrData["ManualVerificationState"] = "failed";
                        this._manualItem.InstrData["ManualVerificationFailureReason"] = "No *IDN? response";
                    }
                    else
                    {
                        this.lblIdentificationManual.Text = idnResponse;
                        this.lblIdentificationManual.Visible = true;

                        // The reply is stored before HarvestIdnData, which reads RealIdnString
                        // back to split it; the consensus step then fills the Derived keys and the
                        // device is selected.
                        this._manualItem.InstrData["RealIdnDone"] = bool.TrueString;
                        this._manualItem.InstrData["RealIdnString"] = idnResponse;
                        this._manualItem.InstrData["ManualVerificationState"] = "verified-IDN";

                        this.HarvestIdnData(this._manualItem.InstrData);

                        this.FormConsensusIdnFromData(this._manualItem.InstrData);
                        cbSelectManualDevice.Checked = true;
                    }
                }
            }
            catch (NullReferenceException)
            {
                // Both catch branches only mark the item dirty; the label keeps whatever it
                // showed.
                _manualIsDirty = true;
            }
            catch
            {
                _manualIsDirty = true;
            }
            finally
            {
                this.Cursor = currentCursor;
                testDevice.Close();
            }
        }

        /// <summary>
        /// Bring up a browser page for the instrument being configured.
        /// </summary>
        /// 
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">Event Arguments.</param>
        /// 
        private void btnWebManual_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            IPAddressEX hostInfo = null;
            // SetupManualDevice also rebuilds the manual item as a side effect.
            string hostname = SetupManualDevice();

            if (hostname.Length > 0)
            {
                // The returned text is parsed again as a hostname, in IP mode as well; a null
                // result means no page is opened.
                hostInfo = IPAddressEX.ParseHostname(hostname);
            }

            if (hostInfo == null)
            {
                return;
            }

            // A hostname is preferred over an IP for the URL.
            string address = CreateInstrumentWebAddress( hostInfo );
            if (address.Length == 0)
            {
                return;
            }

            try
            {
                System.Diagnostics.Process.Start(address);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle the port number being edited.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event aArguments</param>
        private void mtbPortNumberManual_TextChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Editing the port marks the item dirty before validating it.
            this._manualIsDirty = true;
            ValidateManualPort();
        }

        /// <summary>
        /// If the port number is in the range of 0-65535, leave it alone, otherwise
        /// set the provider. 
        /// </summary>
        /// 
        /// <returns>
        /// True on success, false on failure.
        /// </returns>
        /// 
        private bool ValidateManualPort()
        {
            if (this._formClosed)
            {
                return false;
            }

            this._manualIsDirty = true;
            // Any negative result from GetSocketPort means invalid, including the int.MinValue
            // used for empty or out-of-range text.
            int value = this.GetSocketPort(this.mtbPortNumberManual.Text);
            if (value < 0)
            {
                string errorString = ResMgr.GetString("AddLxiInstrumentDialog_SocketValueError");
                this.m_manualErrorProvider.SetError(this.mtbPortNumberManual, errorString);
                // Error display and the base dialog's error-control list are updated as a pair, in
                // both the error and the clear case.
                this.AddErrorControl(this.mtbPortNumberManual);
                return false;
            }

            this.m_manualErrorProvider.SetError(this.mtbPortNumberManual, String.Empty);
            this.RemoveErrorControl(this.mtbPortNumberManual);
            return true;
        }

        /// <summary>
        /// Update hostname and IP address state.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void cbUseHostname_CheckedChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Together with cbUseIpAddress_CheckedChanged, this makes the two checkboxes act as
            // one exclusive choice.
            this.ChangeHostnameIpSelectionState(cbUseHostname.Checked);
        }

        /// <summary>
        /// Update hostname and IP address state.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void cbUseIpAddress_CheckedChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Passes the negation, so ticking the IP box selects IP mode; the settings made inside
            // raise these handlers again, and because the values then already match the calls
            // settle.
            this.ChangeHostnameIpSelectionState(!cbUseIpAddress.Checked);
        }

        /// <summary>
        /// Update hostname and IP address state.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void tbHostnameManual_TextChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Any hostname edit clears the status, because the empty address always counts as
            // changed.
            this.ResetManualStatus(string.Empty);
        }

        /// <summary>
        /// Update hostname and IP address state.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void ipAddressEditorControlManual_IpAddressChanged(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Any IP edit clears the status, because the empty address always counts as changed.
            this.ResetManualStatus(string.Empty);
        }

        /// <summary>
        /// Configure the controls based upon the new state.
        /// </summary>
        /// <param name="useHostname">if True, use hostname and assume it's valid, otherwise use IP Address.</param>
        private void ChangeHostnameIpSelectionState(bool useHostname)
        {
            if (_formClosed)
            {
                return;
            }

            // Both checkboxes are set from the one flag, so they always disagree; only the chosen
            // input stays editable.
            cbUseHostname.Checked = useHostname;
            tbHostnameManual.Enabled = useHostname;
            cbUseIpAddress.Checked = !useHostname;
            ipAddressEditorControlManual.ReadOnly = useHostname;
            if (useHostname)
            {
                ipAddressEditorControlManual.EnableHostnameEdit();
            }
            else
            {
                ipAddressEditorControlManual.EnableIPEdit();
            }

            // Switching modes invalidates any earlier test result.
            this.ResetManualStatus(String.Empty);
        }

        /// <summary>
        /// Handle the event when the radio button is setup for generic instr device.
        /// Fix up the device name and port number appropriately.
        /// </summary>
        /// 
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void rbDefaultInstManual_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when the button is checked and when it is unchecked, so
            // this runs on either change and resets the device-name text to inst0.
            this._manualIsDirty = true;
            this.tbDeviceNameManual.Enabled = true;
            this.tbDeviceNameManual.Text = "inst0";
            this.mtbPortNumberManual.Enabled = false;
        }

        /// <summary>
        /// Handle the event when the radio button is setup for HiSLIP.
        /// Fix up the device name and port number appropriately.
        /// </summary>
        /// 
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void rbHislipManual_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck; setting hislip0 raises
            // tbDeviceNameManual_TextChanged, which validates the name.
            this._manualIsDirty = true;
            this.tbDeviceNameManual.Enabled = true;
            this.tbDeviceNameManual.Text = "hislip0";
            this.mtbPortNumberManual.Enabled = false;
        }

        /// <summary>
        /// Handle the event when the radio button is setup for SOCKET.
        /// Fix up the device name and port number appropriately.
        /// </summary>
        /// 
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void rbSocketManual_CheckedChanged(object sender, EventArgs e)
        {
            // Socket mode needs a port and no device name.
            this._manualIsDirty = true;
            this.tbDeviceNameManual.Enabled = false;
            this.mtbPortNumberManual.Enabled = true;
        }

        /// <summary>
        /// Show a dialog that allows the user to specify LAN address ranges all at once.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void btnGuessAddresses_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // The range dialog is modal; both ends must be set for anything to change.
            LANAddressGuessDialog dialog = new LANAddressGuessDialog(this._services);
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                IPAddressEX startValue = dialog.StartValue;
                IPAddressEX endValue = dialog.EndValue;

                if (startValue == null || endValue == null)
                {
                    return;
                }

                // Only the start and end editors are filled; the search itself still needs the
                // Search button.
                ipAddressEditorControlStart.IpAddress = startValue.IpAddressString;
                ipAddressEditorControlEnd.IpAddress = endValue.IpAddressString;
            }
        }

        /// <summary>
        /// Validate the search parameters and begin to search for instruments.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            this.m_searchInfoProvider.SetError(this.ipAddressEditorControlEnd, string.Empty);
            // Any running search is cancelled before a new one starts.
            CancelSearch();
            _allowIdnAsLastResortSearch = cbAllowIdnSearch.Checked;

            _searchStart = this.ipAddressEditorControlStart.IpAddressEx;
            _searchEnd = this.ipAddressEditorControlEnd.IpAddressEx;

            if (_searchStart == null || _searchEnd == null)
            {
                string rangeError = ResMgr.GetString("AddLxiInstrumentsDialog_SearchRangeError");
                this.m_searchInfoProvider.SetError(this.ipAddressEditorControlEnd, rangeError);
                return;
            }

            // The start address must be strictly below the end; an equal pair counts as an empty
            // range.
            if (_searchStart.CompareTo(_searchEnd) >= 0)
            {
                string rangeError = ResMgr.GetString("AddLxiInstrumentsDialog_SearchRangeEmpty");
                this.m_searchInfoProvider.SetError(this.ipAddressEditorControlEnd, rangeError);
                return;
            }

            int searchTimeout = 0;
            // A missing or non-numeric setting falls back to 250 ms per ping.
            if (!int.TryParse(_services.SettingsManager.ConfigSettings.GetValue("VisaDiscovery.TcpipInstrumentPingDelay"), out searchTimeout))
            {
                searchTimeout = 250;
            }

            // The search list is replaced before the searcher starts, so its first results land in
            // the new list.
            ResetSearchData();
            try
            {
                // The search runs on another thread and reports each stage through
                // SearchItemCallback.
                _searcher = NonLocalServerSearch.CreateInstance(this.SearchItemCallback);
                _searcher.Cancel = false;
                _searcher.PingTimeoutMilliseconds = searchTimeout;
                _searcher.GetNonLocalServersOnePassBeginInvoke(_searchStart, _searchEnd);
            }
            catch (Exception)
            {            
                // If starting fails, the controls go back to the idle layout.
                ConfigureSearchUiState(false);
            }

            return;
        }

        /// <summary>
        /// Mirrors ResetAutoFindData for the search tab: the old list's handler is removed, a new
        /// list and filtered view are built, and the current filter text is applied again.
        /// </summary>
        private void ResetSearchData()
        {
            if (_formClosed)
            {
                return;
            }

            searchCountTextBox.Text = string.Empty;

            if (_searchItems != null)
            {
                this._searchItems.ListChanged -= new ListChangedEventHandler(_searchItems_ListChanged);
            }

            this._searchItems = new ItemDataBindingList();
            this._searchItems.ListChanged += new ListChangedEventHandler(_searchItems_ListChanged);

            this._searchBindingListView = new ItemDataBindingListView(this.ItemFilter);
            this._searchBindingListView.DataSource = _searchItems;
            this._searchBindingListView.SynchronizingObject = this.lanDgvSearch;

            this._searchBindingSource.DataSource = this._searchBindingListView;
            this.lanDgvSearch.DataSource = this._searchBindingSource;

            this._searchBindingListView.Filter = this.tbTab3Search.Text;
        }

        /// <summary>
        /// Callback method used to update the count of found devices.
        /// </summary>
        /// 
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        /// 
        void _searchItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Posted with BeginInvoke because rows are added from pool threads.
            searchCountTextBox.BeginInvoke(new updateFoundCountTextDelegate(updateFoundCountText), searchCountTextBox, _searchItems.Count);
        }

        /// <summary>
        /// Cancel new searches and abort the pending search.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void btnStopSearch_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // Stopping takes effect through the searcher's Cancel flag; the searcher's Canceled
            // report then resets the controls.
            CancelSearch();
        }

        /// <summary>
        /// Cancel the search if it is running.
        /// </summary>
        private void CancelSearch()
        {
            if (_formClosed)
            {
                return;
            }

            // This lock is also held while SearchItemCallback queues a found host, so cancelling
            // never overlaps that step.
            lock (this._searchCallbackLock)
            {
                if (_searcher != null)
                {
                    // The searcher is told to stop and then dropped, so a later search creates a
                    // new one.
                    _searcher.Cancel = true;
                    _searcher = null;
                }
            }
        }

        /// <summary>
        /// Possibly reset the button states if the states don't match.
        /// </summary>
        /// 
        /// <param name="searching">
        /// true if the UI should indicate that a search is in progress.
        /// /// false if the UI should indicate that no search is running.
        /// </param>
        ///
        private void ConfigureSearchUiState(bool searching)
        {
            // Progress reports ask for the running layout many times; only an actual change
            // reconfigures the controls.
            if (_searchUiRunningState == searching)
            {
                return;
            }

            // configure the ui.
            ConfigureSearchControls(searching);

            // remember the most recent one we did.
            _searchUiRunningState = searching;
        }

        /// <summary>
        /// Configure the search UI to reflect the State of the ipV4 search process.
        /// </summary>
        /// <param name="beginSearch">true if search target not found false thread has finished.</param>
        private void ConfigureSearchControls(bool beginSearch)
        {

            // While searching, Search and the range helper are disabled and Stop, the progress bar
            // and the progress label are shown; finishing also resets the progress value and text.
            this.m_searchInfoProvider.SetError(this.ipAddressEditorControlEnd, string.Empty);
            this.btnSearch.Enabled = !beginSearch;
            this.btnStopSearch.Enabled = beginSearch;
            this._searchProgressBar.Visible = beginSearch;
            this._lblSearchItem.Visible = beginSearch;
            if (!beginSearch)
            {
                this._lblSearchItem.Text = string.Empty;
                this._searchProgressBar.Value = 0;
            }
            this.btnGuessAddresses.Enabled = !beginSearch;
        }

        /// <summary>
        /// Handle discovered instruments.
        /// </summary>
        /// <param name="server">server object that found the instrument.</param>
        /// <param name="foundItem">instrument information.</param>
        /// <param name="index">dto.</param>
        /// <param name="ipRange">total number of items examined.</param>
        /// <param name="action">search state</param>
        private void SearchItemCallback(NonLocalServerSearch server, IPAddressEX foundItem, int index, int ipRange, NonLocalServerSearch.Reason action)
        {
            // Called on the searcher's thread; each UI change goes through btnSearch.Invoke, which
            // blocks until the UI thread has run it.
            if (_formClosed)
            {
                return;
            }

            // Canceled and Finished both return the controls to idle.
            if (action == NonLocalServerSearch.Reason.Canceled)
            {
                ConfigureSearchFinishedDelegate msd = new ConfigureSearchFinishedDelegate(ConfigureSearchFinished);
                btnSearch.Invoke(msd);
                return;
            }

            if (action == NonLocalServerSearch.Reason.Beginning)
            {
                ConfigureSearchBeginDelegate msd = new ConfigureSearchBeginDelegate(ConfigureSearchBegin);
                btnSearch.Invoke(msd);
                return;
            }

            if (action == NonLocalServerSearch.Reason.Finished)
            {
                ConfigureSearchFinishedDelegate msd = new ConfigureSearchFinishedDelegate(ConfigureSearchFinished);
                btnSearch.Invoke(msd);
                return;
            }

            // The remaining reasons need a host and a non-negative position.
            if (foundItem == null)
            {
                return;
            }

            if (index < 0)
            {
                return;
            }

            // Each ping or test report also asks for the running layout, which
            // ConfigureSearchUiState ignores if it is already set.
            if (action == NonLocalServerSearch.Reason.Pinging)
            {
                ConfigureSearchBeginDelegate msd = new ConfigureSearchBeginDelegate(ConfigureSearchBegin);
                btnSearch.Invoke(msd);

                ShowPingProgressDelegate spd = new ShowPingProgressDelegate(ShowPingProgress);
                btnSearch.Invoke(spd, foundItem, index, ipRange);
                return;
            }

            if (action == NonLocalServerSearch.Reason.Testing || action == NonLocalServerSearch.Reason.Skipping)
            {
                ConfigureSearchBeginDelegate msd = new ConfigureSearchBeginDelegate(ConfigureSearchBegin);
                btnSearch.Invoke(msd);

                ShowSearchProgressDelegate spd = new ShowSearchProgressDelegate(ShowSearchProgress);
                btnSearch.Invoke(spd, foundItem, index, ipRange);

                return;
            }

            // A found host is not yet shown; it is queued for an inst0 check first, and
            // ValidateHostForSearchInternal adds the row and picks the real index.
            if (action == NonLocalServerSearch.Reason.Found)
            {
                ConfigureSearchBeginDelegate msd = new ConfigureSearchBeginDelegate(ConfigureSearchBegin);
                btnSearch.Invoke(msd);

                int i = 0;

                // the database is shared so we need to avoid contention.
                // there are no user controlled cancel points in this method.
                lock (this._searchCallbackLock)
                {
                    // Queued with index 0, since the row does not exist yet.
                    ItemData item = new ItemData(foundItem);
                    HostnameValidateData data = new HostnameValidateData(i, foundItem, item);

                    WorkItem newReq = new WorkItem(i, this.SearchHostnameValidateRequest, data);

                    this.AddQueuedWorkItem(newReq);
                }
            }
        }

        /// <summary>
        /// Search a remote host to see if it contains an instrument.
        /// </summary>
        /// <param name="request">A host pair for communicating with the remote instrument.</param>
        public void ValidateHostForSearchInternal(object request)
        {
            // Runs on a pool thread dispatched by QueueProcessorCallback, and releases its
            // dispatch slot at the start, so the inst0 probe below does not count against the
            // limit.
            if (_formClosed)
            {
                return;
            }

            this.DecrementServerProcessCount();

            if (_formClosed)
            {
                return;
            }

            if (request == null)
            {
                return;
            }

            HostnameValidateData requestData = request as HostnameValidateData;
            if (requestData == null)
            {
                return;
            }

            if (_lanDiscovery == null)
            {
                return;
            }

            // Only hosts whose inst0 device answers within RemoteInstrumentTimeout seconds are
            // shown.
            if (_lanDiscovery.RemoteNameRespondsWithTimeout(requestData.Host, "inst0", new TimeSpan(0, 0, RemoteInstrumentTimeout)) == true)
            {
                ItemData item = new ItemData(requestData.Host);
                if (IsAceConfigured(item.HostInfo, LanProtocols.Instrument))
                {
                    item.IsAceConfigured = true;
                }

                // The row index returned here is what the hostname and XML callbacks use later.
                int index = this.DataSourceAddItem(this._searchItems, item);

                // Search rows always get a hostname lookup; the auto-find hostname checkbox does
                // not apply here.
                QueueHostnameRequest(index, item.HostInfo, this.GetSearchHostnameCompleteCallback);
                string xmlPath = this._services.SettingsManager.ConfigSettings.GetValue("LxiInfoXml.InfoFilePath");
                string xmlTimeoutString = _services.SettingsManager.ConfigSettings.GetValue("LxiInfoXml.Timeout");
                // The info-file URL is built from the IP string, not the hostname.
                string infoUrl = LxiInfoXml.MakeInfoUrl(requestData.Host.IpAddressString, xmlPath); 
                
                InstrumentXmlInfoData data = new InstrumentXmlInfoData(index, infoUrl, this.XmlSearchInfoCompleteCallback, xmlTimeoutString);

                WorkItem newReq = new WorkItem(index, this.InstrumentXmlInfoRequest, data);

                this.AddQueuedWorkItem(newReq);
            }
        }

        /// <summary>
        /// This method gets called when a hostname query back-task completes so
        /// that the harvested data can be recorded correctly.
        /// </summary>
        private void GetSearchHostnameCompleteCallback(int index, string hostname)
        {

            // Completion of a hostname lookup for a search row, called on a pool thread.
            try
            {
                if (_formClosed)
                {
                    return;
                }

                // The row is written under the queue lock, as in the auto-find version.
                lock (_queueRequests)
                {
                    if (index < 0 || index >= _searchItems.Count)
                    {
                        return;
                    }

                    if (_searchItems[index] == null)
                    {
                        return;
                    }

                    // the case where the server failed to respond to the hostname request is handled elsewhere and will not make it here.
                    // see XmlSearchInfoCompleteCallback()
                    if (hostname == null || hostname.Length == 0)
                    {
                        return;
                    }

                    _searchItems[index].HostName = hostname;
                }
            }
            catch (Exception e)
            {
                IoLog.Error(String.Format("Error completing hostname lookup:\n{0}", e.Message), "GetSearchHostnameCompleteCallback");
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Callback method used when an Idn query operation has completed.
        /// </summary>
        /// 
        /// <param name="index">The index that the data should be stored under.</param>
        /// <param name="idn"> the Idn* response.</param>
        private void GetIdnSearchCallback(int index, string idn)
        {
            // Completion of a queued *IDN? for a search row, called on a pool thread.
            try
            {
                if (_formClosed)
                {
                    return;
                }

                if (index < 0 || index >= this._searchItems.Count)
                {
                    return;
                }

                // An empty reply only shows the no-data text.
                if (idn == null || idn.Length == 0)
                {
                    string notAvailable = ResMgr.GetString("AddLxiInstrumentsDialog_NoDataAvailable");
                    _searchItems[index].Description = notAvailable;
                }
                else
                {
                    DataDictionary idata = _searchItems[index].InstrData;
                    if (idata == null)
                    {
                        idata = new DataDictionary();
                        _searchItems[index].InstrData = idata;
                    }
                    // Marks the identity as coming from a real *IDN? and stores the raw reply
                    // before HarvestIdnData splits it.
                    idata["RealIdnRequested"] = bool.TrueString;
                    idata["RealIdnDone"] = bool.TrueString;
                    idata["RealIdnString"] = idn;
                    HarvestIdnData(idata);
                    ExtractInstrumentDescriptionFromAvailableData(_searchItems[index]);
                }
            }
            finally
            {
                DecrementServerProcessCount();
            }
        }

        /// <summary>
        /// Show the progress of the address range search.
        /// </summary>
        /// <param name="ipAddressEx">the address being examined.</param>
        /// <param name="index">the position within the range.</param>
        /// <param name="ipRange">the size of the range.</param>
        private void ShowSearchProgress(IPAddressEX ipAddressEx, int index, int ipRange)
        {
            if (_formClosed)
            {
                return;
            }

            // Maximum is set before Value because ProgressBar throws ArgumentOutOfRangeException
            // when Value falls outside Minimum and Maximum; for example index 10 of 254 fills
            // about 4 percent.
            _searchProgressBar.Minimum = 0;
            _searchProgressBar.Maximum = ipRange;
            _searchProgressBar.Value = index;
            string progressFormat = ResMgr.GetString("AddLxiInstrumentsDialog_ManualSearchProgressMessage");
            _lblSearchItem.Text = String.Format(progressFormat, ipAddressEx.IpAddressString);
            _lblSearchItem.Visible = true;
        }

        /// <summary>
        /// Show the progress of the ping pass over the address range.
        /// </summary>
        /// <param name="ipAddressEx">the address being pinged.</param>
        /// <param name="index">the position within the range.</param>
        /// <param name="ipRange">the size of the range.</param>
        private void ShowPingProgress(IPAddressEX ipAddressEx, int index, int ipRange)
        {
            if (_formClosed)
            {
                return;
            }

            // Same range handling as ShowSearchProgress, with a fixed, non-localized "Pinging"
            // label.
            _searchProgressBar.Minimum = 0;
            _searchProgressBar.Maximum = ipRange;
            _searchProgressBar.Value = index;
            _lblSearchItem.Text = String.Format("Pinging: {0}", ipAddressEx.IpAddressString);
            _lblSearchItem.Visible = true;
        }

        /// <summary>
        /// Configure the search UI for a running search.
        /// </summary>
        private void ConfigureSearchBegin()
        {
            // Invoked on the UI thread from SearchItemCallback.
            ConfigureSearchUiState(true);
        }

        /// <summary>
        /// Configure the search UI for a finished search.
        /// </summary>
        private void ConfigureSearchFinished()
        {
            // Invoked on the UI thread from SearchItemCallback.
            ConfigureSearchUiState(false);
        }

        /// <summary>
        /// Let the user configure any other kind of LAN instrument.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void btnOtherLan_Click(object sender, EventArgs e)
        {
            if (_formClosed)
            {
                return;
            }

            // The other tab works only when the edited element is a TCPIP interface.
            IocInterfaceTcpip tcpipInterface = m_IocElement as IocInterfaceTcpip;
            if (tcpipInterface == null)
            {
                return;
            }

            // The current other-tab state is saved so that cancelling the nested dialog can
            // restore it.
            IPAddressEX priorOther = _otherAddress;
            DataDictionary priorOtherData = _otherData;
            IocInstrument priorOtherInstrument = _otherInstrument;

            _otherInstrument = tcpipInterface.NewInstrument();
            _otherInstrument.New = false;

            // The fallback of 6 is used only if the throttle call throws before returning the old
            // limit.
            int priorThreadCount = 6;
            try
            {
                // While the nested dialog is open, queued requests run one at a time.
                priorThreadCount = SetMaxServerThreadCount(1);

                // The new instrument opens in its own default properties dialog, centred on this
                // one.
                IocElementPropertiesDialog dialog = _otherInstrument.CreateDefaultPropertiesDialog(m_IocModel, _services);
                dialog.StartPosition = FormStartPosition.CenterParent;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    string address = string.Empty;
                    address = _otherInstrument.VisaAddress;
                    lblOtherAddress.Text = address;
                    // An empty VISA address hides the selection controls; a non-empty one shows
                    // them with the device ticked.
                    if (address.Length > 0)
                    {
                        lblOtherAddress.Visible = true;
                        cbSelectOtherDevice.Checked = true;
                        cbSelectOtherDevice.Visible = true;
                        lblOtherLabel.Visible = true;
                    }
                    else
                    {
                        lblOtherAddress.Visible = false;
                        cbSelectOtherDevice.Visible = false;
                        lblOtherLabel.Visible = false;
                    }

                    // The address and a fresh dictionary marking a requested *IDN? are kept with
                    // the instrument.
                    _otherAddress = ((IocInstrumentTcpip)_otherInstrument).IpAddressEx;
                    _otherData = new DataDictionary();
                    _otherData["RealIdnRequested"] = bool.TrueString;
                    _otherData["OtherInstrumentAdded"] = bool.TrueString;
                }
                else
                {
                    // Cancel puts back the address, data and instrument from before the click.
                    _otherAddress = priorOther;
                    _otherData = priorOtherData;
                    _otherInstrument = priorOtherInstrument;
                }
            }
            finally
            {
                // The earlier dispatch limit is restored however the nested dialog ended.
                SetMaxServerThreadCount(priorThreadCount);
            }
        }

        /// <summary>
        /// Form the web address of an instrument.
        /// </summary>
        /// <param name="instr">the instrument host information.</param>
        /// <returns>the web address, or an empty string if none can be formed.</returns>
        private string CreateInstrumentWebAddress(IPAddressEX instr)
        {
            string address = string.Empty;

            if (instr == null)
            {
                return address;
            }

            if (instr.IsValidHostname)
            {
                address = instr.Hostname;
            }
            else if (instr.IsValidIpAddress)
            {
                address = instr.IpAddressString;
            }
            else
            {
                address = string.Empty;
            }

            if (address != string.Empty)
            {
                address = "http://" + address;
            }

            return address;
        }

        /// <summary>
        /// Check that each mDNS advertised device is alive and record its information.
        /// </summary>
        /// 
        /// <param name="masterServerRegistry">
        /// A list of currently discovered instruments identified by their IP address.
        /// </param>
        /// <param name="bonjourAdvertisements">the mDNS advertisements found.</param>
        /// <param name="list">the list to add the found devices to.</param>
        /// 
        private void VerifyAndRegisterBonjourInformation(IpDictionary masterServerRegistry, mDNSRecord[] bonjourAdvertisements, ItemDataBindingList list)
        {
            int pingTimeout = 0;
            // A missing or non-numeric setting falls back to 250 ms per ping.
            if (!int.TryParse(_services.SettingsManager.ConfigSettings.GetValue("VisaDiscovery.TcpipInstrumentPingDelay"), out pingTimeout))
            {
                pingTimeout = 250;
            }

            // Hosts not yet registered are pinged; those that do not answer are logged and
            // skipped. Hosts already registered skip the ping and are processed again.
            foreach (mDNSRecord record in bonjourAdvertisements)
            {
                DateTime startTime = DateTime.Now;
                TimeSpan elapsedTime;
                ItemData item = null;

                if (!IsAlreadyPresent(masterServerRegistry, record.IpAddress))
                {
                    if (IsHostAlive(record.HostIpAddressEx, pingTimeout))
                    {
                        masterServerRegistry.Add(record.IpAddress, record.HostIpAddressEx);
                    }
                    else
                    {
                        elapsedTime = DateTime.Now - startTime;
                        // The service name is cut to 45 characters to keep the log columns
                        // aligned.
                        IoLog.Message(String.Format("{0,-45} {1,-15} is not alive.    ({2,4} mSec)",
                            record.ServiceName.Substring(0, Math.Min(45, record.ServiceName.Length)),
                            record.HostIpAddressEx.IpAddressString,
                            (int)(elapsedTime.TotalMilliseconds + 0.5)), "mDNS Device Verification");
                        continue;
                    }
                }

                elapsedTime = DateTime.Now - startTime;
                IoLog.Message(String.Format("{0,-45} {1,-15} is alive.  ({2,4} mSec) VXI-11={3,-5} Socket={4,-5} HiSLIP={5,-5}",
                    record.ServiceName.Substring(0, Math.Min(45, record.ServiceName.Length)),
                    record.HostIpAddressEx.IpAddressString,
                    (int)(elapsedTime.TotalMilliseconds + 0.5),
                    record.Vxi11.ToString(),
                    record.ScpiRaw.ToString(),
                    record.HISlip.ToString()), "mDNS Device Verification");

                // One advertisement can add up to three rows, one each for HiSLIP, LXI or VXI-11,
                // and raw socket, each checked against the model with its own protocol suffix.
                if (record.HISlip)
                {
                    item = CreateGeneralDiscoveryRecordForAnnouncement(list, record);
                    ExtractHislipBonjourInfo(record, item);
                    if (item != null)
                    {
                        ExtractInstrumentDescriptionFromAvailableData(item);
                    }
                    if (IsAceConfigured(item.HostInfo, LanProtocols.Hislip))
                    {
                        item.IsAceConfigured = true;
                    }
                }

                if (record.Lxi || record.Vxi11)
                {
                    item = CreateGeneralDiscoveryRecordForAnnouncement(list, record);
                    ExtractLxiBonjourInfo(record, item);
                    if (item != null)
                    {
                        ExtractInstrumentDescriptionFromAvailableData(item);
                    }
                    if (IsAceConfigured(item.HostInfo, LanProtocols.Instrument))
                    {
                        item.IsAceConfigured = true;
                    }
                }

                if (record.ScpiRaw)
                {
                    item = CreateGeneralDiscoveryRecordForAnnouncement(list, record);
                    ExtractSocketBonjourInfo(record, item);
                    if (item != null)
                    {
                        ExtractInstrumentDescriptionFromAvailableData(item);
                    }
                    if (IsAceConfigured(item.HostInfo, LanProtocols.Socket))
                    {
                        item.IsAceConfigured = true;
                    }
                }
            }
        }

        /// <summary>
        /// Create a discovery record for an mDNS advertisement and add it to the list.
        /// </summary>
        /// <param name="list">the list to add the record to.</param>
        /// <param name="bonjourAdvertisement">the advertisement.</param>
        /// <returns>the new record.</returns>
        private ItemData CreateGeneralDiscoveryRecordForAnnouncement(ItemDataBindingList list, mDNSRecord bonjourAdvertisement)
        {
            // Fills the new row's dictionary with the advertised identity and adds it to the list.
            ItemData item = new ItemData(bonjourAdvertisement.HostIpAddressEx);
            DataDictionary data = item.InstrData;
            ExtractGeneralBonjourInfo(bonjourAdvertisement, data);
            list.Add(item);

            if (this.cbShowHostnames.Checked)
            {
                // The new row is the last one, so Count - 1 is its index for the hostname
                // callback.
                QueueHostnameRequest(list.Count - 1, item.HostInfo, this.GetAutoFindHostnameCompleteCallback);
            }

            return item;
        }

        /// <summary>
        /// Record the SOCKET information of an mDNS advertisement.
        /// </summary>
        private void ExtractSocketBonjourInfo(mDNSRecord bonjourAdvertisement, ItemData data)
        {
            // Socket rows get the advertised raw port and an empty device name, both in the
            // dictionary and on the row itself.
            data.InstrData["IsSocketFromMdns"] = bool.TrueString;
            data.InstrData["SocketPortNumber"] = bonjourAdvertisement.PortScpiRaw.ToString();
            data.InstrData["LanDeviceNameFromMdns"] = string.Empty;
            data.IsSocket = true;
            data.SocketPort = bonjourAdvertisement.PortScpiRaw.ToString();
        }

        /// <summary>
        /// Record the HiSLIP information of an mDNS advertisement.
        /// </summary>
        private static void ExtractHislipBonjourInfo(mDNSRecord bonjourAdvertisement, ItemData data)
        {
            // HiSLIP rows use the hislip0 device name.
            data.InstrData["IsHislipFromMdns"] = bool.TrueString;
            data.InstrData["LanDeviceNameFromMdns"] = "hislip0";
            data.IsHislip = true;
        }

        /// <summary>
        /// Record the LXI / VXI-11 information of an mDNS advertisement.
        /// </summary>
        private static void ExtractLxiBonjourInfo(mDNSRecord bonjourAdvertisement, ItemData data)
        {
            // LXI or VXI-11 rows use inst0 and keep both flags from the advertisement.
            data.InstrData["IsLxiFromMdns"] = bonjourAdvertisement.Lxi.ToString();
            data.InstrData["LanDeviceNameFromMdns"] = "inst0";
            data.IsLxi = bonjourAdvertisement.Lxi;
            data.IsVxi11 = bonjourAdvertisement.Vxi11;
        }

        /// <summary>
        /// Record the identity information of an mDNS advertisement.
        /// </summary>
        private static void ExtractGeneralBonjourInfo(mDNSRecord bonjourAdvertisement, DataDictionary data)
        {
            // The firmware key here is spelled "FirmwareRevFromMdns", the spelling
            // FormConsensusIdnFromData looks up for this source.
            data["IsBonjour"] = bool.TrueString;
            data["DescriptionFromMdns"] = bonjourAdvertisement.ServiceName;
            data["ModelFromMdns"] = bonjourAdvertisement.Model;
            data["SerialNumberFromMdns"] = bonjourAdvertisement.SerialNumber;
            data["ManufacturerFromMdns"] = bonjourAdvertisement.Manufacturer;
            data["FirmwareRevFromMdns"] = bonjourAdvertisement.FirmwareVersion;
            data["AltIdnRequested"] = bool.TrueString;
        }

        /// <summary>
        /// Ping a host to see whether it responds.
        /// </summary>
        /// <param name="host">the host to ping.</param>
        /// <param name="pingTimeoutMilliseconds">the ping timeout.</param>
        /// <returns>true if the host responded.</returns>
        private bool IsHostAlive(IPAddressEX host, int pingTimeoutMilliseconds)
        {
            bool alive = false;
            // The ICMP sender is disposed after the single ping.
            using (ICMP icmp = ICMP.CreateSendInstance())
            {
                alive = icmp.PingOneSynchronous(host, pingTimeoutMilliseconds);
            }
            return alive;
        }

        /// <summary>
        /// Test whether an address has already been registered.
        /// </summary>
        private static bool IsAlreadyPresent(IpDictionary masterServerRegistry, string key)
        {
            // Keys are IP strings.
            return masterServerRegistry.ContainsKey(key);
        }

        /// <summary>
        /// Return the registered address for a key, or null if none.
        /// </summary>
        private static IPAddressEX GetRegisteredIpAddress(IpDictionary masterServerRegistry, string key)
        {
            // Returns null when the key is not registered.
            if (IsAlreadyPresent(masterServerRegistry, key))
            {
                return masterServerRegistry[key];
            }
            return null;
        }

        /// <summary>
        /// Filter used by the result views.
        /// </summary>
        /// <param name="testItem">the item to test.</param>
        /// <param name="filter">the filter text.</param>
        /// <returns>true if the item should be shown.</returns>
        private bool ItemFilter(object testItem, string filter)
        {
            // Excluded rows are always hidden. An empty filter shows the rest; otherwise a
            // case-insensitive substring match on AddressBlock or CompositeDescription shows the
            // row, so "scope" matches "Scope".
            ItemData item = testItem as ItemData;
            if (item == null)
            {
                return false;
            }

            if (item.Excluded)
            {
                return false;
            }

            if (filter.Length == 0)
            {
                return true;
            }

            if (item.AddressBlock.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                return true;
            }

            if (item.CompositeDescription.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Count the records that are not excluded.
        /// </summary>
        private int VisibleDevices(ItemDataBindingList records)
        {
            // A null list counts as zero.
            if (records == null)
            {
                return 0;
            }

            int count = 0;
            for (int i = 0; i < records.Count; i++)
            {
                if (!records[i].Excluded)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Add an item to a list and return its index.
        /// </summary>
        private int DataSourceAddItem(ItemDataBindingList list, ItemData item)
        {
            // The position is taken from IndexOf after a 10 ms pause rather than assumed to be
            // Count - 1.
            list.Add(item);
            Thread.Sleep(10);
            return list.IndexOf(item);
        }

        /// <summary>
        /// Return the current mDNS advertisements.
        /// </summary>
        private mDNSRecord[] DiscoverBonjour()
        {
            // Returns the records the mDNS monitor holds at the moment of the call.
            return mDNSMonitor.GetmDNSArray();
        }

        /// <summary>
        /// Return the local VXI-11 servers.
        /// </summary>
        private IPAddressEX[] DiscoverVxiServers()
        {
            // Returns the VXI-11 servers found on the local network.
            LXIServers servers = LXIServers.CreateInstance();
            return servers.LocalServers;
        }

        /// <summary>
        /// Check that the host answers on inst0; exclude it otherwise.
        /// </summary>
        private bool VerifyInst0Device(ItemData item)
        {
            // A host that does not answer on inst0 within RemoteInstrumentTimeout seconds is
            // marked Excluded, which hides it and keeps it out of the results.
            if (_formClosed)
            {
                return false;
            }

            if (!_lanDiscovery.RemoteNameRespondsWithTimeout(false, item.HostInfo, "inst0", new TimeSpan(0, 0, RemoteInstrumentTimeout)))
            {
                item.Excluded = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by the main thread when work is to be scheduled.
        /// </summary>
        /// 
        /// <param name="request">
        /// The request parameters for the request.
        /// </param>
        /// 
        /// <param name="callback">
        /// Pointer to a client method to call when the request is complete.
        /// </param>
        /// 
        private void QueueHostnameRequest(int index, IPAddressEX server, GetHostnameCompleteDelegate callback)
        {
            // The payload carries the row index and the callback, so the result is written to the
            // right row of the right tab's list.
            if (_formClosed)
            {
                return;
            }

            HostnameRequestData request = new HostnameRequestData(index, server, callback);

            WorkItem newReq = new WorkItem(index, this.HostnameRequest, request);

            this.AddQueuedWorkItem(newReq);
        }

        /// <summary>
        /// Called by the main thread to format an Idn request.
        /// </summary>
        /// 
        /// <param name="server"></param>
        /// <param name="index"></param>
        /// <param name="callback"></param>
        /// 
        private void QueueIdnRequest(IPAddressEX server, int index, GetInstrumentIdnInfoCompleteDelegate callback)
        {
            // Builds an inst0 INSTR address from the hostname if valid, else from the IP, and does
            // nothing when neither is usable; the timeout is the interface's connect timeout.
            if (_formClosed)
            {
                return;
            }

            if (_iociTcpip == null)
            {
                return;
            }

            // base VISA name for device, e.g. "TCPIP0:"
            string visaInterface = _iociTcpip.VisaInterfaceId;
            string hostname = string.Empty;

            if (server.IsValidHostname)
            {
                hostname = server.Hostname;
            }
            else if (server.IsValidIpAddress)
            {
                hostname = server.IpAddressString;
            }

            if (hostname.Length == 0)
            {
                return;
            }

            // For example, hostname scope1 on interface TCPIP0 gives
            // "TCPIP0::scope1::inst0::INSTR".
            string visaAddress = FormInstrVisaName(hostname, visaInterface);

            int timeout = _iociTcpip.ConnectTimeoutMs;

            InstrumentIdnData request = new InstrumentIdnData(index, visaAddress, timeout, callback);

            WorkItem newReq = new WorkItem(index, this.IdnRequest, request);

            this.AddQueuedWorkItem(newReq);
        }
            
        /// <summary>
        /// Called by the main thread to format a Web Title request
        /// </summary>
        /// 
        /// <param name="request"></param>
        /// <param name="index"></param>
        /// <param name="callback"></param>
        /// 
        private void QueueWebTitleRequest(IPAddressEX server, int index, GetWebTitleCompleteDelegate callback)
        {
            // Uses the hostname if valid, else the IP string; a null server or a negative index
            // queues nothing.
            if (_formClosed)
            {
                return;
            }

            if (server == null || index < 0)
            {
                return;
            }

            string hostname = server.IpAddressString;
            if (server.IsValidHostname)
            {
                hostname = server.Hostname;
            }

            string stringTimeout = this._services.SettingsManager.ConfigSettings.GetValue("WebTitleRequest.Timeout");
            int timeout = 0;
            // An empty or non-numeric timeout setting leaves 0, because TryParse sets its output
            // to 0 on failure.
            int.TryParse(stringTimeout, out timeout);
            WebTitleData request = new WebTitleData(index, hostname, timeout, callback);

            WorkItem newReq = new WorkItem(index, this.WebTitleRequest, request);

            this.AddQueuedWorkItem(newReq);
        }

        /// <summary>
        /// Called by the main thread to format a web info request.
        /// </summary>
        /// 
        /// <param name="item"></param>
        /// <param name="index"></param>
        /// 
        private void QueueWebInfoRequest( ItemData item, int index)
        {
            // Starts an auto-find row's XML chain; excluded rows are skipped.
            if (_formClosed)
            {
                return;
            }

            string xmlPath = this._services.SettingsManager.ConfigSettings.GetValue("LxiInfoXml.InfoFilePath");
            string xmlTimeoutString = _services.SettingsManager.ConfigSettings.GetValue("LxiInfoXml.Timeout");

            if (item.Excluded == true)
            {
                return;
            }

            string infoUrl = LxiInfoXml.MakeInfoUrl(item.HostInfo.IpAddressString, xmlPath); 
            InstrumentXmlInfoData data = new InstrumentXmlInfoData(index, infoUrl, this.XmlAutoFindInfoCompleteCallback, xmlTimeoutString);
            WorkItem newReq = new WorkItem(index, this.InstrumentXmlInfoRequest, data);

            // The count is raised before queuing so the indicator cannot stop before
            // XmlAutoFindInfoCompleteCallback releases it.
            IncrementAutoFindActivityCount();
            this.AddQueuedWorkItem(newReq);
        }
        #endregion //control events

        /// <summary>
        /// Any change marks the manual item dirty; the error is cleared first and set again only
        /// when IocInstrumentTcpip rejects the name.
        /// </summary>
        private void tbDeviceNameManual_TextChanged(object sender, EventArgs e)
        {
            this._manualIsDirty = true;
            this.m_manualErrorProvider.SetError(this.tbDeviceNameManual, string.Empty); ;

            bool result = IocInstrumentTcpip.ValidateRemoteName(this.tbDeviceNameManual.Text);
            if (result == false)
            {
                m_manualErrorProvider.SetError(this.tbDeviceNameManual, ResMgr.GetString("AddLxiInstrumentsDialog_BadlyFormedDeviceName")); ;
            }
        }

        #region Dispose and InitializeComponent methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        ///
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        /// 
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container's components and then lets the base dialog clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLxiInstrumentsDialog));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbShowHostnames = new System.Windows.Forms.CheckBox();
            this.autoFindCountTextBox = new System.Windows.Forms.TextBox();
            this.aiAutoFind = new Agilent.TMFramework.Connectivity.Model.Controls.ActivityIndicator();
            this.cbAllowIdnAuto = new System.Windows.Forms.CheckBox();
            this.pbDeleteSearchText = new System.Windows.Forms.PictureBox();
            this.lanDgvAutoFind = new Agilent.TMFramework.Connectivity.Model.Controls.LanInstrumentDataGridView();
            this.panelDescriptionTab1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFindAgain = new System.Windows.Forms.Button();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pbTab1Swoosh = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnTestConnectionManual = new System.Windows.Forms.Button();
            this.lblConnectionStatusManual = new System.Windows.Forms.Label();
            this.btnWebManual = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbDeviceNameManual = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.rbSocketManual = new System.Windows.Forms.RadioButton();
            this.rbHislipManual = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rbDefaultInstManual = new System.Windows.Forms.RadioButton();
            this.mtbPortNumberManual = new System.Windows.Forms.MaskedTextBox();
            this.cbSelectManualDevice = new System.Windows.Forms.CheckBox();
            this.panelDescriptionTab2 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.pbTab2Swoosh = new System.Windows.Forms.PictureBox();
            this.pbStatusManual = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbUseHostname = new System.Windows.Forms.CheckBox();
            this.cbUseIpAddress = new System.Windows.Forms.CheckBox();
            this.tbHostnameManual = new System.Windows.Forms.TextBox();
            this.ipAddressEditorControlManual = new Agilent.TMFramework.Connectivity.Explorer.Dialogs.HostnameIpAddressControl();
            this.groupIdentificationManualTab = new System.Windows.Forms.GroupBox();
            this.rbIdnManual3 = new System.Windows.Forms.RadioButton();
            this.rbIdnManual2 = new System.Windows.Forms.RadioButton();
            this.rbIdnManual1 = new System.Windows.Forms.RadioButton();
            this.lblIdentificationManual = new System.Windows.Forms.Label();
            this.btnIdentifyManual = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.searchCountTextBox = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.ipAddressEditorControlStart = new Agilent.TMFramework.Connectivity.Explorer.Dialogs.HostnameIpAddressControl();
            this.ipAddressEditorControlEnd = new Agilent.TMFramework.Connectivity.Explorer.Dialogs.HostnameIpAddressControl();
            this.cbAllowIdnSearch = new System.Windows.Forms.CheckBox();
            this.pbTab3DeleteSearchText = new System.Windows.Forms.PictureBox();
            this.btnGuessAddresses = new System.Windows.Forms.Button();
            this.cbShowAllTMDevices = new System.Windows.Forms.CheckBox();
            this._lblSearchItem = new System.Windows.Forms.Label();
            this._searchProgressBar = new System.Windows.Forms.ProgressBar();
            this.btnStopSearch = new System.Windows.Forms.Button();
            this.tbTab3Search = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.panelDescriptionTab3 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.pbTab3Warning = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lanDgvSearch = new Agilent.TMFramework.Connectivity.Model.Controls.LanInstrumentDataGridView();
            this.pbTab3Swoosh = new System.Windows.Forms.PictureBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblOtherLabel = new System.Windows.Forms.Label();
            this.cbSelectOtherDevice = new System.Windows.Forms.CheckBox();
            this.lblOtherAddress = new System.Windows.Forms.Label();
            this.btnOtherLan = new System.Windows.Forms.Button();
            this.panelDescriptionTab4 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabImageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundWorkerAutoFind = new System.ComponentModel.BackgroundWorker();
            this.m_statusImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_manualErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_searchInfoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDeleteSearchText)).BeginInit();
            this.panelDescriptionTab1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab1Swoosh)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panelDescriptionTab2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab2Swoosh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatusManual)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupIdentificationManualTab.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab3DeleteSearchText)).BeginInit();
            this.panelDescriptionTab3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab3Warning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab3Swoosh)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelDescriptionTab4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_manualErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_searchInfoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.m_toolTips.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.m_toolTips.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            // 
            // m_helpButton
            // 
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_toolTips.SetToolTip(this.m_helpButton, resources.GetString("m_helpButton.ToolTip"));
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.HotTrack = true;
            this.tabControl1.ImageList = this.tabImageList;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.tabControl1.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Deselected);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(198)))), ((int)(((byte)(251)))));
            this.tabPage1.Controls.Add(this.cbShowHostnames);
            this.tabPage1.Controls.Add(this.autoFindCountTextBox);
            this.tabPage1.Controls.Add(this.aiAutoFind);
            this.tabPage1.Controls.Add(this.cbAllowIdnAuto);
            this.tabPage1.Controls.Add(this.pbDeleteSearchText);
            this.tabPage1.Controls.Add(this.lanDgvAutoFind);
            this.tabPage1.Controls.Add(this.panelDescriptionTab1);
            this.tabPage1.Controls.Add(this.btnFindAgain);
            this.tabPage1.Controls.Add(this.tbSearch);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.pbTab1Swoosh);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPage1_Paint);
            // 
            // cbShowHostnames
            // 
            resources.ApplyResources(this.cbShowHostnames, "cbShowHostnames");
            this.cbShowHostnames.BackColor = System.Drawing.Color.Transparent;
            this.cbShowHostnames.Checked = true;
            this.cbShowHostnames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowHostnames.Name = "cbShowHostnames";
            this.m_toolTips.SetToolTip(this.cbShowHostnames, resources.GetString("cbShowHostnames.ToolTip"));
            this.cbShowHostnames.UseVisualStyleBackColor = false;
            // 
            // autoFindCountTextBox
            // 
            resources.ApplyResources(this.autoFindCountTextBox, "autoFindCountTextBox");
            this.autoFindCountTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(198)))), ((int)(((byte)(251)))));
            this.autoFindCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.autoFindCountTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.autoFindCountTextBox.Name = "autoFindCountTextBox";
            this.autoFindCountTextBox.ReadOnly = true;
            this.autoFindCountTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.autoFindCountTextBox, resources.GetString("autoFindCountTextBox.ToolTip"));
            // 
            // aiAutoFind
            // 
            resources.ApplyResources(this.aiAutoFind, "aiAutoFind");
            this.aiAutoFind.BackColor = System.Drawing.Color.Transparent;
            this.aiAutoFind.Counter = 0;
            this.aiAutoFind.Name = "aiAutoFind";
            this.aiAutoFind.TimeStep = 200;
            this.aiAutoFind.ActivityComplete += new System.EventHandler(this.aiAutoFind_ActivityComplete);
            this.aiAutoFind.ActivityBegin += new System.EventHandler(this.aiAutoFind_ActivityBegin);
            // 
            // cbAllowIdnAuto
            // 
            resources.ApplyResources(this.cbAllowIdnAuto, "cbAllowIdnAuto");
            this.cbAllowIdnAuto.BackColor = System.Drawing.Color.Transparent;
            this.cbAllowIdnAuto.Name = "cbAllowIdnAuto";
            this.m_toolTips.SetToolTip(this.cbAllowIdnAuto, resources.GetString("cbAllowIdnAuto.ToolTip"));
            this.cbAllowIdnAuto.UseVisualStyleBackColor = false;
            this.cbAllowIdnAuto.CheckedChanged += new System.EventHandler(this.cbAllowIdnAuto_CheckedChanged);
            // 
            // pbDeleteSearchText
            // 
            resources.ApplyResources(this.pbDeleteSearchText, "pbDeleteSearchText");
            this.pbDeleteSearchText.BackColor = System.Drawing.Color.Transparent;
            this.pbDeleteSearchText.Name = "pbDeleteSearchText";
            this.pbDeleteSearchText.TabStop = false;
            this.m_toolTips.SetToolTip(this.pbDeleteSearchText, resources.GetString("pbDeleteSearchText.ToolTip"));
            this.pbDeleteSearchText.Click += new System.EventHandler(this.pbDeleteSearchText_Click);
            // 
            // lanDgvAutoFind
            // 
            resources.ApplyResources(this.lanDgvAutoFind, "lanDgvAutoFind");
            this.lanDgvAutoFind.BackColor = System.Drawing.Color.Transparent;
            this.lanDgvAutoFind.Name = "lanDgvAutoFind";
            this.lanDgvAutoFind.InstrumentWebPageRequestEvent += new Agilent.TMFramework.Connectivity.Model.Controls.LanInstrumentDataGridView.InstrumentWebPageRequestDelegate(this.lanDgvAutoFind_InstrumentWebPageRequestEvent);
            // 
            // panelDescriptionTab1
            // 
            resources.ApplyResources(this.panelDescriptionTab1, "panelDescriptionTab1");
            this.panelDescriptionTab1.BackColor = System.Drawing.Color.Gainsboro;
            this.panelDescriptionTab1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDescriptionTab1.Controls.Add(this.label1);
            this.panelDescriptionTab1.Name = "panelDescriptionTab1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label1.Name = "label1";
            // 
            // btnFindAgain
            // 
            resources.ApplyResources(this.btnFindAgain, "btnFindAgain");
            this.btnFindAgain.Name = "btnFindAgain";
            this.btnFindAgain.UseVisualStyleBackColor = true;
            this.btnFindAgain.Click += new System.EventHandler(this.btnFindAgain_Click);
            // 
            // tbSearch
            // 
            resources.ApplyResources(this.tbSearch, "tbSearch");
            this.tbSearch.Name = "tbSearch";
            this.m_toolTips.SetToolTip(this.tbSearch, resources.GetString("tbSearch.ToolTip"));
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // pbTab1Swoosh
            // 
            resources.ApplyResources(this.pbTab1Swoosh, "pbTab1Swoosh");
            this.pbTab1Swoosh.BackColor = System.Drawing.Color.Transparent;
            this.pbTab1Swoosh.Name = "pbTab1Swoosh";
            this.pbTab1Swoosh.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(198)))), ((int)(((byte)(251)))));
            this.tabPage2.Controls.Add(this.btnTestConnectionManual);
            this.tabPage2.Controls.Add(this.lblConnectionStatusManual);
            this.tabPage2.Controls.Add(this.btnWebManual);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.cbSelectManualDevice);
            this.tabPage2.Controls.Add(this.panelDescriptionTab2);
            this.tabPage2.Controls.Add(this.pbTab2Swoosh);
            this.tabPage2.Controls.Add(this.pbStatusManual);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.groupIdentificationManualTab);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPage2_Paint);
            // 
            // btnTestConnectionManual
            // 
            resources.ApplyResources(this.btnTestConnectionManual, "btnTestConnectionManual");
            this.btnTestConnectionManual.Name = "btnTestConnectionManual";
            this.btnTestConnectionManual.UseVisualStyleBackColor = true;
            this.btnTestConnectionManual.Click += new System.EventHandler(this.btnTestConnectionManual_Click);
            // 
            // lblConnectionStatusManual
            // 
            resources.ApplyResources(this.lblConnectionStatusManual, "lblConnectionStatusManual");
            this.lblConnectionStatusManual.BackColor = System.Drawing.Color.Transparent;
            this.lblConnectionStatusManual.Name = "lblConnectionStatusManual";
            // 
            // btnWebManual
            // 
            resources.ApplyResources(this.btnWebManual, "btnWebManual");
            this.btnWebManual.Name = "btnWebManual";
            this.btnWebManual.UseVisualStyleBackColor = true;
            this.btnWebManual.Click += new System.EventHandler(this.btnWebManual_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.tbDeviceNameManual);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.rbSocketManual);
            this.groupBox2.Controls.Add(this.rbHislipManual);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.rbDefaultInstManual);
            this.groupBox2.Controls.Add(this.mtbPortNumberManual);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbDeviceNameManual
            // 
            resources.ApplyResources(this.tbDeviceNameManual, "tbDeviceNameManual");
            this.tbDeviceNameManual.Name = "tbDeviceNameManual";
            this.tbDeviceNameManual.TextChanged += new System.EventHandler(this.tbDeviceNameManual_TextChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // rbSocketManual
            // 
            resources.ApplyResources(this.rbSocketManual, "rbSocketManual");
            this.rbSocketManual.Name = "rbSocketManual";
            this.rbSocketManual.TabStop = true;
            this.rbSocketManual.UseVisualStyleBackColor = true;
            this.rbSocketManual.CheckedChanged += new System.EventHandler(this.rbSocketManual_CheckedChanged);
            // 
            // rbHislipManual
            // 
            resources.ApplyResources(this.rbHislipManual, "rbHislipManual");
            this.rbHislipManual.Name = "rbHislipManual";
            this.rbHislipManual.TabStop = true;
            this.rbHislipManual.UseVisualStyleBackColor = true;
            this.rbHislipManual.CheckedChanged += new System.EventHandler(this.rbHislipManual_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbDefaultInstManual
            // 
            resources.ApplyResources(this.rbDefaultInstManual, "rbDefaultInstManual");
            this.rbDefaultInstManual.Name = "rbDefaultInstManual";
            this.rbDefaultInstManual.TabStop = true;
            this.rbDefaultInstManual.UseVisualStyleBackColor = true;
            this.rbDefaultInstManual.CheckedChanged += new System.EventHandler(this.rbDefaultInstManual_CheckedChanged);
            // 
            // mtbPortNumberManual
            // 
            resources.ApplyResources(this.mtbPortNumberManual, "mtbPortNumberManual");
            this.mtbPortNumberManual.Name = "mtbPortNumberManual";
            this.m_toolTips.SetToolTip(this.mtbPortNumberManual, resources.GetString("mtbPortNumberManual.ToolTip"));
            this.mtbPortNumberManual.ValidatingType = typeof(int);
            this.mtbPortNumberManual.TextChanged += new System.EventHandler(this.mtbPortNumberManual_TextChanged);
            // 
            // cbSelectManualDevice
            // 
            resources.ApplyResources(this.cbSelectManualDevice, "cbSelectManualDevice");
            this.cbSelectManualDevice.BackColor = System.Drawing.Color.Transparent;
            this.cbSelectManualDevice.Name = "cbSelectManualDevice";
            this.m_toolTips.SetToolTip(this.cbSelectManualDevice, resources.GetString("cbSelectManualDevice.ToolTip"));
            this.cbSelectManualDevice.UseVisualStyleBackColor = false;
            // 
            // panelDescriptionTab2
            // 
            resources.ApplyResources(this.panelDescriptionTab2, "panelDescriptionTab2");
            this.panelDescriptionTab2.BackColor = System.Drawing.Color.Gainsboro;
            this.panelDescriptionTab2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDescriptionTab2.Controls.Add(this.label6);
            this.panelDescriptionTab2.Name = "panelDescriptionTab2";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label6.Name = "label6";
            // 
            // pbTab2Swoosh
            // 
            resources.ApplyResources(this.pbTab2Swoosh, "pbTab2Swoosh");
            this.pbTab2Swoosh.BackColor = System.Drawing.Color.Transparent;
            this.pbTab2Swoosh.Name = "pbTab2Swoosh";
            this.pbTab2Swoosh.TabStop = false;
            // 
            // pbStatusManual
            // 
            this.pbStatusManual.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbStatusManual, "pbStatusManual");
            this.pbStatusManual.Name = "pbStatusManual";
            this.pbStatusManual.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.cbUseHostname);
            this.groupBox1.Controls.Add(this.cbUseIpAddress);
            this.groupBox1.Controls.Add(this.tbHostnameManual);
            this.groupBox1.Controls.Add(this.ipAddressEditorControlManual);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.m_toolTips.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // cbUseHostname
            // 
            resources.ApplyResources(this.cbUseHostname, "cbUseHostname");
            this.cbUseHostname.Checked = true;
            this.cbUseHostname.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbUseHostname.Name = "cbUseHostname";
            this.cbUseHostname.UseVisualStyleBackColor = true;
            this.cbUseHostname.CheckedChanged += new System.EventHandler(this.cbUseHostname_CheckedChanged);
            // 
            // cbUseIpAddress
            // 
            resources.ApplyResources(this.cbUseIpAddress, "cbUseIpAddress");
            this.cbUseIpAddress.Name = "cbUseIpAddress";
            this.cbUseIpAddress.UseVisualStyleBackColor = true;
            this.cbUseIpAddress.CheckedChanged += new System.EventHandler(this.cbUseIpAddress_CheckedChanged);
            // 
            // tbHostnameManual
            // 
            resources.ApplyResources(this.tbHostnameManual, "tbHostnameManual");
            this.tbHostnameManual.Name = "tbHostnameManual";
            this.m_toolTips.SetToolTip(this.tbHostnameManual, resources.GetString("tbHostnameManual.ToolTip"));
            this.tbHostnameManual.TextChanged += new System.EventHandler(this.tbHostnameManual_TextChanged);
            // 
            // ipAddressEditorControlManual
            // 
            resources.ApplyResources(this.ipAddressEditorControlManual, "ipAddressEditorControlManual");
            this.ipAddressEditorControlManual.BackColor = System.Drawing.Color.Transparent;
            this.ipAddressEditorControlManual.Name = "ipAddressEditorControlManual";
            this.ipAddressEditorControlManual.ReadOnly = false;
            this.ipAddressEditorControlManual.ShowIpAddressOnly = false;
            this.ipAddressEditorControlManual.IpAddressChanged += new System.EventHandler(this.ipAddressEditorControlManual_IpAddressChanged);
            // 
            // groupIdentificationManualTab
            // 
            resources.ApplyResources(this.groupIdentificationManualTab, "groupIdentificationManualTab");
            this.groupIdentificationManualTab.BackColor = System.Drawing.Color.Transparent;
            this.groupIdentificationManualTab.Controls.Add(this.rbIdnManual3);
            this.groupIdentificationManualTab.Controls.Add(this.rbIdnManual2);
            this.groupIdentificationManualTab.Controls.Add(this.rbIdnManual1);
            this.groupIdentificationManualTab.Controls.Add(this.lblIdentificationManual);
            this.groupIdentificationManualTab.Controls.Add(this.btnIdentifyManual);
            this.groupIdentificationManualTab.Name = "groupIdentificationManualTab";
            this.groupIdentificationManualTab.TabStop = false;
            // 
            // rbIdnManual3
            // 
            resources.ApplyResources(this.rbIdnManual3, "rbIdnManual3");
            this.rbIdnManual3.Name = "rbIdnManual3";
            this.m_toolTips.SetToolTip(this.rbIdnManual3, resources.GetString("rbIdnManual3.ToolTip"));
            this.rbIdnManual3.UseVisualStyleBackColor = true;
            // 
            // rbIdnManual2
            // 
            resources.ApplyResources(this.rbIdnManual2, "rbIdnManual2");
            this.rbIdnManual2.Name = "rbIdnManual2";
            this.m_toolTips.SetToolTip(this.rbIdnManual2, resources.GetString("rbIdnManual2.ToolTip"));
            this.rbIdnManual2.UseVisualStyleBackColor = true;
            // 
            // rbIdnManual1
            // 
            resources.ApplyResources(this.rbIdnManual1, "rbIdnManual1");
            this.rbIdnManual1.Checked = true;
            this.rbIdnManual1.Name = "rbIdnManual1";
            this.rbIdnManual1.TabStop = true;
            this.m_toolTips.SetToolTip(this.rbIdnManual1, resources.GetString("rbIdnManual1.ToolTip"));
            this.rbIdnManual1.UseVisualStyleBackColor = true;
            // 
            // lblIdentificationManual
            // 
            this.lblIdentificationManual.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblIdentificationManual, "lblIdentificationManual");
            this.lblIdentificationManual.Name = "lblIdentificationManual";
            // 
            // btnIdentifyManual
            // 
            resources.ApplyResources(this.btnIdentifyManual, "btnIdentifyManual");
            this.btnIdentifyManual.Name = "btnIdentifyManual";
            this.btnIdentifyManual.UseVisualStyleBackColor = true;
            this.btnIdentifyManual.Click += new System.EventHandler(this.btnIdentifyManual_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(198)))), ((int)(((byte)(251)))));
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.searchCountTextBox);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.label15);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.ipAddressEditorControlStart);
            this.tabPage3.Controls.Add(this.ipAddressEditorControlEnd);
            this.tabPage3.Controls.Add(this.cbAllowIdnSearch);
            this.tabPage3.Controls.Add(this.pbTab3DeleteSearchText);
            this.tabPage3.Controls.Add(this.btnGuessAddresses);
            this.tabPage3.Controls.Add(this.cbShowAllTMDevices);
            this.tabPage3.Controls.Add(this._lblSearchItem);
            this.tabPage3.Controls.Add(this._searchProgressBar);
            this.tabPage3.Controls.Add(this.btnStopSearch);
            this.tabPage3.Controls.Add(this.tbTab3Search);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.btnSearch);
            this.tabPage3.Controls.Add(this.panelDescriptionTab3);
            this.tabPage3.Controls.Add(this.lanDgvSearch);
            this.tabPage3.Controls.Add(this.pbTab3Swoosh);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPage3_Paint);
            // 
            // searchCountTextBox
            // 
            resources.ApplyResources(this.searchCountTextBox, "searchCountTextBox");
            this.searchCountTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(198)))), ((int)(((byte)(251)))));
            this.searchCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.searchCountTextBox.CausesValidation = false;
            this.searchCountTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.searchCountTextBox.Name = "searchCountTextBox";
            this.searchCountTextBox.ReadOnly = true;
            this.searchCountTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.searchCountTextBox, resources.GetString("searchCountTextBox.ToolTip"));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Name = "label16";
            this.m_toolTips.SetToolTip(this.label16, resources.GetString("label16.ToolTip"));
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Name = "label15";
            this.m_toolTips.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Name = "label13";
            // 
            // ipAddressEditorControlStart
            // 
            resources.ApplyResources(this.ipAddressEditorControlStart, "ipAddressEditorControlStart");
            this.ipAddressEditorControlStart.BackColor = System.Drawing.Color.Transparent;
            this.ipAddressEditorControlStart.Name = "ipAddressEditorControlStart";
            this.ipAddressEditorControlStart.ReadOnly = false;
            this.ipAddressEditorControlStart.ShowIpAddressOnly = true;
            this.m_toolTips.SetToolTip(this.ipAddressEditorControlStart, resources.GetString("ipAddressEditorControlStart.ToolTip"));
            // 
            // ipAddressEditorControlEnd
            // 
            resources.ApplyResources(this.ipAddressEditorControlEnd, "ipAddressEditorControlEnd");
            this.ipAddressEditorControlEnd.BackColor = System.Drawing.Color.Transparent;
            this.ipAddressEditorControlEnd.Name = "ipAddressEditorControlEnd";
            this.ipAddressEditorControlEnd.ReadOnly = false;
            this.ipAddressEditorControlEnd.ShowIpAddressOnly = true;
            this.m_toolTips.SetToolTip(this.ipAddressEditorControlEnd, resources.GetString("ipAddressEditorControlEnd.ToolTip"));
            // 
            // cbAllowIdnSearch
            // 
            resources.ApplyResources(this.cbAllowIdnSearch, "cbAllowIdnSearch");
            this.cbAllowIdnSearch.BackColor = System.Drawing.Color.Transparent;
            this.cbAllowIdnSearch.Name = "cbAllowIdnSearch";
            this.m_toolTips.SetToolTip(this.cbAllowIdnSearch, resources.GetString("cbAllowIdnSearch.ToolTip"));
            this.cbAllowIdnSearch.UseVisualStyleBackColor = false;
            this.cbAllowIdnSearch.CheckedChanged += new System.EventHandler(this.cbAllowIdnSearch_CheckedChanged);
            // 
            // pbTab3DeleteSearchText
            // 
            resources.ApplyResources(this.pbTab3DeleteSearchText, "pbTab3DeleteSearchText");
            this.pbTab3DeleteSearchText.BackColor = System.Drawing.Color.Transparent;
            this.pbTab3DeleteSearchText.Name = "pbTab3DeleteSearchText";
            this.pbTab3DeleteSearchText.TabStop = false;
            this.m_toolTips.SetToolTip(this.pbTab3DeleteSearchText, resources.GetString("pbTab3DeleteSearchText.ToolTip"));
            this.pbTab3DeleteSearchText.Click += new System.EventHandler(this.pbTab3DeleteSearchText_Click);
            // 
            // btnGuessAddresses
            // 
            resources.ApplyResources(this.btnGuessAddresses, "btnGuessAddresses");
            this.btnGuessAddresses.Name = "btnGuessAddresses";
            this.m_toolTips.SetToolTip(this.btnGuessAddresses, resources.GetString("btnGuessAddresses.ToolTip"));
            this.btnGuessAddresses.UseVisualStyleBackColor = true;
            this.btnGuessAddresses.Click += new System.EventHandler(this.btnGuessAddresses_Click);
            // 
            // cbShowAllTMDevices
            // 
            resources.ApplyResources(this.cbShowAllTMDevices, "cbShowAllTMDevices");
            this.cbShowAllTMDevices.BackColor = System.Drawing.Color.Transparent;
            this.cbShowAllTMDevices.Name = "cbShowAllTMDevices";
            this.cbShowAllTMDevices.UseVisualStyleBackColor = false;
            // 
            // _lblSearchItem
            // 
            resources.ApplyResources(this._lblSearchItem, "_lblSearchItem");
            this._lblSearchItem.BackColor = System.Drawing.Color.Transparent;
            this._lblSearchItem.Name = "_lblSearchItem";
            // 
            // _searchProgressBar
            // 
            resources.ApplyResources(this._searchProgressBar, "_searchProgressBar");
            this._searchProgressBar.Name = "_searchProgressBar";
            this._searchProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // btnStopSearch
            // 
            resources.ApplyResources(this.btnStopSearch, "btnStopSearch");
            this.btnStopSearch.Name = "btnStopSearch";
            this.btnStopSearch.UseVisualStyleBackColor = true;
            this.btnStopSearch.Click += new System.EventHandler(this.btnStopSearch_Click);
            // 
            // tbTab3Search
            // 
            resources.ApplyResources(this.tbTab3Search, "tbTab3Search");
            this.tbTab3Search.Name = "tbTab3Search";
            this.m_toolTips.SetToolTip(this.tbTab3Search, resources.GetString("tbTab3Search.ToolTip"));
            this.tbTab3Search.TextChanged += new System.EventHandler(this.tbTab3Search_TextChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Name = "label11";
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.m_toolTips.SetToolTip(this.btnSearch, resources.GetString("btnSearch.ToolTip"));
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // panelDescriptionTab3
            // 
            resources.ApplyResources(this.panelDescriptionTab3, "panelDescriptionTab3");
            this.panelDescriptionTab3.BackColor = System.Drawing.Color.Gainsboro;
            this.panelDescriptionTab3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDescriptionTab3.Controls.Add(this.flowLayoutPanel2);
            this.panelDescriptionTab3.Name = "panelDescriptionTab3";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label7);
            this.flowLayoutPanel2.Controls.Add(this.pbTab3Warning);
            this.flowLayoutPanel2.Controls.Add(this.label5);
            this.flowLayoutPanel2.Controls.Add(this.label8);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label7.Name = "label7";
            // 
            // pbTab3Warning
            // 
            this.pbTab3Warning.Image = Res.warning1;
            resources.ApplyResources(this.pbTab3Warning, "pbTab3Warning");
            this.pbTab3Warning.Name = "pbTab3Warning";
            this.pbTab3Warning.TabStop = false;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label5.Name = "label5";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label8.Name = "label8";
            // 
            // lanDgvSearch
            // 
            resources.ApplyResources(this.lanDgvSearch, "lanDgvSearch");
            this.lanDgvSearch.Name = "lanDgvSearch";
            this.lanDgvSearch.InstrumentWebPageRequestEvent += new Agilent.TMFramework.Connectivity.Model.Controls.LanInstrumentDataGridView.InstrumentWebPageRequestDelegate(this.lanDgvSearch_InstrumentWebPageRequestEvent);
            // 
            // pbTab3Swoosh
            // 
            resources.ApplyResources(this.pbTab3Swoosh, "pbTab3Swoosh");
            this.pbTab3Swoosh.BackColor = System.Drawing.Color.Transparent;
            this.pbTab3Swoosh.Name = "pbTab3Swoosh";
            this.pbTab3Swoosh.TabStop = false;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(198)))), ((int)(((byte)(251)))));
            this.tabPage4.Controls.Add(this.flowLayoutPanel1);
            this.tabPage4.Controls.Add(this.lblOtherLabel);
            this.tabPage4.Controls.Add(this.cbSelectOtherDevice);
            this.tabPage4.Controls.Add(this.lblOtherAddress);
            this.tabPage4.Controls.Add(this.btnOtherLan);
            this.tabPage4.Controls.Add(this.panelDescriptionTab4);
            this.tabPage4.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            this.tabPage4.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPage4_Paint);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.label10);
            this.flowLayoutPanel1.Controls.Add(this.label14);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Name = "label10";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Name = "label14";
            // 
            // lblOtherLabel
            // 
            resources.ApplyResources(this.lblOtherLabel, "lblOtherLabel");
            this.lblOtherLabel.BackColor = System.Drawing.Color.Transparent;
            this.lblOtherLabel.Name = "lblOtherLabel";
            // 
            // cbSelectOtherDevice
            // 
            this.cbSelectOtherDevice.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbSelectOtherDevice, "cbSelectOtherDevice");
            this.cbSelectOtherDevice.Name = "cbSelectOtherDevice";
            this.m_toolTips.SetToolTip(this.cbSelectOtherDevice, resources.GetString("cbSelectOtherDevice.ToolTip"));
            this.cbSelectOtherDevice.UseVisualStyleBackColor = false;
            // 
            // lblOtherAddress
            // 
            resources.ApplyResources(this.lblOtherAddress, "lblOtherAddress");
            this.lblOtherAddress.BackColor = System.Drawing.Color.Transparent;
            this.lblOtherAddress.Name = "lblOtherAddress";
            // 
            // btnOtherLan
            // 
            resources.ApplyResources(this.btnOtherLan, "btnOtherLan");
            this.btnOtherLan.Name = "btnOtherLan";
            this.m_toolTips.SetToolTip(this.btnOtherLan, resources.GetString("btnOtherLan.ToolTip"));
            this.btnOtherLan.UseVisualStyleBackColor = true;
            this.btnOtherLan.Click += new System.EventHandler(this.btnOtherLan_Click);
            // 
            // panelDescriptionTab4
            // 
            resources.ApplyResources(this.panelDescriptionTab4, "panelDescriptionTab4");
            this.panelDescriptionTab4.BackColor = System.Drawing.Color.Gainsboro;
            this.panelDescriptionTab4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDescriptionTab4.Controls.Add(this.label12);
            this.panelDescriptionTab4.Name = "panelDescriptionTab4";
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label12.Name = "label12";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tabImageList
            // 
            this.tabImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabImageList.ImageStream")));
            this.tabImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.tabImageList.Images.SetKeyName(0, "ACE-15 LAN Dlg AutoFind tab.png");
            this.tabImageList.Images.SetKeyName(1, "ACE-15 LAN Dlg AddAddress tab.png");
            this.tabImageList.Images.SetKeyName(2, "ACE-15 LAN Dlg Search tab.png");
            this.tabImageList.Images.SetKeyName(3, "ACE-15 LAN Dlg Other tab.png");
            this.tabImageList.Images.SetKeyName(4, "ACE-15 LAN Dlg AutoFind tab highlight.png");
            this.tabImageList.Images.SetKeyName(5, "ACE-15 LAN Dlg AddAddress tab highlight.png");
            this.tabImageList.Images.SetKeyName(6, "ACE-15 LAN Dlg Search tab highlight.png");
            this.tabImageList.Images.SetKeyName(7, "ACE-15 LAN Dlg Other tab highlight.png");
            // 
            // backgroundWorkerAutoFind
            // 
            this.backgroundWorkerAutoFind.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerAutoFind_DoWork);
            this.backgroundWorkerAutoFind.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerAutoFind_RunWorkerCompleted);
            // 
            // m_statusImageList
            // 
            this.m_statusImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_statusImageList.ImageStream")));
            this.m_statusImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_statusImageList.Images.SetKeyName(0, "check.png");
            this.m_statusImageList.Images.SetKeyName(1, "error.png");
            this.m_statusImageList.Images.SetKeyName(2, "warning.png");
            this.m_statusImageList.Images.SetKeyName(3, "unknown.png");
            // 
            // m_manualErrorProvider
            // 
            this.m_manualErrorProvider.ContainerControl = this;
            // 
            // m_searchInfoProvider
            // 
            this.m_searchInfoProvider.ContainerControl = this;
            resources.ApplyResources(this.m_searchInfoProvider, "m_searchInfoProvider");
            // 
            // AddLxiInstrumentsDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(223)))), ((int)(((byte)(227)))));
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl1);
            this.DialogActionVisible = true;
            this.DialogTitle = "Add LAN Instruments";
            this.DoubleBuffered = true;
            this.Name = "AddLxiInstrumentsDialog";
            this.Load += new System.EventHandler(this.AddLxiInstrumentsDialog_Load);
            this.Shown += new System.EventHandler(this.AddLxiInstrumentsDialog_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AddLxiInstrumentsDialog_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddLxiInstrumentsDialog_FormClosing);
            this.Controls.SetChildIndex(this.m_helpButton, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDeleteSearchText)).EndInit();
            this.panelDescriptionTab1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTab1Swoosh)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panelDescriptionTab2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTab2Swoosh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatusManual)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupIdentificationManualTab.ResumeLayout(false);
            this.groupIdentificationManualTab.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab3DeleteSearchText)).EndInit();
            this.panelDescriptionTab3.ResumeLayout(false);
            this.panelDescriptionTab3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab3Warning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTab3Swoosh)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelDescriptionTab4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_manualErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_searchInfoProvider)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        #region private types and data

        #region Delegate Types

        /// <summary>
        /// Used to pass the value of a thread-safe call to the ConfigureSearchBegin() function.
        /// </summary>
        private delegate void ConfigureSearchBeginDelegate();

        /// <summary>
        /// Used to pass the value of a thread-safe call to the ConfigureSearchFinished() function.
        /// </summary>
        private delegate void ConfigureSearchFinishedDelegate();

        /// <summary>
        /// Used to pass the value of a thread-safe call to the ShowSearchProgress() function.
        /// </summary>
        private delegate void ShowSearchProgressDelegate(IPAddressEX ipAddressEx, int index, int ipRange);

        /// <summary>
        /// Used to pass the value of a thread-safe call to the ShowPingProgress() function.
        /// </summary>
        private delegate void ShowPingProgressDelegate(IPAddressEX ipAddressEx, int index, int ipRange);
        #endregion

        #region constants

        /// <summary>
        /// The number of server threads that can be running simultaneously.
        /// </summary>
        private readonly int MAX_QUEUE_SERVERS = 8;

        /// <summary>
        /// QueueProcessorCallback compares each WorkItem's Type against these strings by value to
        /// choose the worker, so every queuing method must use the same field.
        /// </summary>
        private readonly string HostnameRequest = "HostnameRequest";
        private readonly string IdnRequest = "IdnQueryRequest";
        private readonly string InstrumentXmlInfoRequest = "InstrumentXmlInfoRequest";
        private readonly string WebTitleRequest = "WebTitleRequest";
        private readonly string SearchHostnameValidateRequest = "SearchHostnameValidateRequest";

        #endregion

        #region private fields

        // Automatic (background search) support

        private BindingSource _autoFindBindingSource = new BindingSource();

        /// <summary>
        /// Seconds to wait for a remote instrument to respond.
        /// </summary>
        private const int RemoteInstrumentTimeout = 3;
        /// <summary>
        /// These indexes follow the order in which InitializeComponent adds the tab pages.
        /// </summary>
        private const int TabAutoFind = 0;
        private const int TabManualFind = 1;
        private const int TabSearch = 2;
        private const int TabExampleView = 3; 

        /// <summary>
        /// The filtered view shown on the auto-find grid; it is replaced by ResetAutoFindData.
        /// </summary>
        private ItemDataBindingListView _autofindBindingListView;
        /// <summary>
        /// Auto-find rows; queued callbacks address them by index, so rows are only appended.
        /// </summary>
        private ItemDataBindingList _autoFindItems;
        
        // Network Search Support
        private ItemDataBindingListView _searchBindingListView;
        /// <summary>
        /// Connects the search view to lanDgvSearch.
        /// </summary>
        private BindingSource _searchBindingSource = new BindingSource();
        private ItemDataBindingList _searchItems;
        /// <summary>
        /// Serializes cancelling a search with queuing a host it found.
        /// </summary>
        private object _searchCallbackLock = new object();

        // Used to store the latest configuration information gathered from the UI.
        private ItemData _manualItem;
        /// <summary>
        /// Starts dirty so the first GetSelectedInstruments builds the manual item.
        /// </summary>
        private bool _manualIsDirty = true;

        // utility values
        private IPAddressEX _otherAddress = null;
        /// <summary>
        /// Other-tab state, kept across clicks and restored on cancel in btnOtherLan_Click.
        /// </summary>
        private DataDictionary _otherData = null;
        private IocInstrument _otherInstrument = null;

        // pending queue support
        private SimpleWorkFlow _queueRequests;
        /// <summary>
        /// Null until InitializeDialog; drives QueueProcessorCallback while armed.
        /// </summary>
        private System.Threading.Timer _queueProcessorTimer = null;
        /// <summary>
        /// Both counters are read and written only under the lock on _queueRequests; the initial
        /// limit of 2 is replaced in InitializeDialog.
        /// </summary>
        private int _currentServiceThreads = 0;
        private int _maxServiceThreads = 2;
        /// <summary>
        /// Probes inst0 devices; disposed in FormClosed.
        /// </summary>
        private LanDiscovery _lanDiscovery;
        /// <summary>
        /// Null when the edited element is not a TCPIP interface, and then *IDN? requests are not
        /// queued.
        /// </summary>
        private IocInterfaceTcpip _iociTcpip = null;

        /// <summary>
        /// The last range given to the searcher; the start must be below the end.
        /// </summary>
        private IPAddressEX _searchStart;
        private IPAddressEX _searchEnd;
        private NonLocalServerSearch _searcher;
        /// <summary>
        /// The layout last applied by ConfigureSearchUiState.
        /// </summary>
        private bool _searchUiRunningState = false;

        // used to track the historical visa address
        private string _previousManualVisaAddress = string.Empty;

        /// <summary>
        /// Set on the UI thread in FormClosing and read on worker, timer and pool threads to stop
        /// further work.
        /// </summary>
        private bool _formClosed = false;

        /// <summary>
        /// Connectivity Manager application services collection.
        /// </summary>
        private ApplicationServices _services;

        /// <summary>
        /// Connectivity Manager configuration model.
        /// </summary>
        private IocModel _model;

        /// <summary>
        /// A list of all the devices configured in ACE.
        /// </summary>
        private IpDictionary _AceConfiguredAddresses;

        /// <summary>
        /// Whether an empty web title may fall back to *IDN?, for each tab; updated by the
        /// checkboxes and read by the title callbacks.
        /// </summary>
        private bool _allowIdnAsLastResortAuto = false;
        private bool _allowIdnAsLastResortSearch = false;

        /// <summary>
        /// Defaults to 0, the auto-find tab, unless SelectManualTab changes it.
        /// </summary>
        private int _initialTab;
        private bool _showOnlyManualTab;

        /// <summary>
        /// Set by SelectManualTab and copied into the manual controls on Load.
        /// </summary>
        private string _initialManualHostname = string.Empty;
        private string _initialManualIpAddress = string.Empty;
        private bool _initialManualUseHostname = true;
        /// <summary>
        /// The small-screen layout decision made on the first tab paint; Shown uses it to shrink
        /// the form.
        /// </summary>
        private bool _dialogSizeIsSet = false;
        private bool _smallDialog = false;

        #endregion

        #endregion

        #region private form components for compatibility into the future

        /// <summary>
        /// The container that owns the image lists and error providers, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Holds eight images: plain images at 0 to 3 and highlighted ones at 4 to 7, one per tab.
        /// </summary>
        private System.Windows.Forms.ImageList tabImageList;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox cbShowHostnames;
        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnFindAgain;
        private LanInstrumentDataGridView lanDgvAutoFind;
        /// <summary>
        /// Runs BeginDiscoverInstrumentsWorker for each auto-find pass.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerAutoFind;
        private System.Windows.Forms.Button btnTestConnectionManual;
        private System.Windows.Forms.Button btnWebManual;
        private System.Windows.Forms.Button btnIdentifyManual;
        private Agilent.TMFramework.Connectivity.Model.Controls.LanInstrumentDataGridView lanDgvSearch;
        private System.Windows.Forms.TextBox tbTab3Search;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Panel panelDescriptionTab3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panelDescriptionTab1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelDescriptionTab2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupIdentificationManualTab;
        private System.Windows.Forms.RadioButton rbIdnManual3;
        private System.Windows.Forms.RadioButton rbIdnManual2;
        private System.Windows.Forms.RadioButton rbIdnManual1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnGuessAddresses;
        private System.Windows.Forms.PictureBox pbTab3Warning;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbHostnameManual;
        private System.Windows.Forms.Button btnStopSearch;
        private System.Windows.Forms.PictureBox pbStatusManual;
        /// <summary>
        /// Status icons by index: 0 check, 1 error, 2 warning, 3 unknown, as used by
        /// SetManualStatusMessage.
        /// </summary>
        private System.Windows.Forms.ImageList m_statusImageList;
        private System.Windows.Forms.Label lblIdentificationManual;
        private System.Windows.Forms.Label lblConnectionStatusManual;
        private System.Windows.Forms.Label _lblSearchItem;
        private System.Windows.Forms.ProgressBar _searchProgressBar;
        private System.Windows.Forms.CheckBox cbShowAllTMDevices;
        private System.Windows.Forms.PictureBox pbTab1Swoosh;
        private System.Windows.Forms.PictureBox pbDeleteSearchText;
        private System.Windows.Forms.PictureBox pbTab3Swoosh;
        private System.Windows.Forms.PictureBox pbTab3DeleteSearchText;
        private System.Windows.Forms.PictureBox pbTab2Swoosh;
        private System.Windows.Forms.CheckBox cbSelectManualDevice;
        private System.Windows.Forms.CheckBox cbUseIpAddress;
        private System.Windows.Forms.CheckBox cbUseHostname;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.MaskedTextBox mtbPortNumberManual;
        private System.Windows.Forms.CheckBox cbAllowIdnAuto;
        private System.Windows.Forms.CheckBox cbAllowIdnSearch;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Panel panelDescriptionTab4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnOtherLan;
        private System.Windows.Forms.CheckBox cbSelectOtherDevice;
        private System.Windows.Forms.Label lblOtherAddress;
        private System.Windows.Forms.Label lblOtherLabel;
        /// <summary>
        /// Shows port and device-name errors on the manual tab.
        /// </summary>
        private ErrorProvider m_manualErrorProvider;
        /// <summary>
        /// Counts pending auto-find activity; its start and complete events disable and enable Find
        /// Again.
        /// </summary>
        private ActivityIndicator aiAutoFind;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private HostnameIpAddressControl ipAddressEditorControlManual;
        private HostnameIpAddressControl ipAddressEditorControlStart;
        private Label label15;
        private Label label16;
        private HostnameIpAddressControl ipAddressEditorControlEnd;
        private TextBox autoFindCountTextBox;
        private TextBox searchCountTextBox;
        /// <summary>
        /// Shows range errors next to the end-address editor on the search tab.
        /// </summary>
        private ErrorProvider m_searchInfoProvider;
        private RadioButton rbDefaultInstManual;
        private RadioButton rbHislipManual;
        private RadioButton rbSocketManual;
        private TextBox tbDeviceNameManual;
        private Label label17;

        #endregion

    }
}
