using System;
using System.Text;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Implements a remote client of the AgilentIOServer.
    /// Encapsulates the IOClient interface class. 
    /// </summary>
    public class IORemoteClient : System.IDisposable
    {
        /// <summary>
        /// A count of the number of remote servers that we spawn.  This is
        /// used to create a unique port name for the IPC/Remoting IO.
        /// </summary>
        private static int msRemoteServerNumber = 0;

        /// <summary>
        /// Lock object for msRemoteServerNumber.  We can use this object if we decided at some 
        /// later time that we need more locks.  In this case just use one lock for all methods.  
        /// </summary>
        private static object msRemoteServerNumberLock = new object();

        /// <summary>
        /// Lock object for mRemoteLibraryObject = RemoteGetObject().
        /// All methods can use the same lock object.
        /// </summary>
        private static object msRemoteGetObjectLock = new object();

        /// <summary>
        /// The remote server.
        /// </summary>
        private System.Diagnostics.Process mServer;

        /// <summary>
        /// The remote port name.
        /// </summary>
        private string mPortName;

        /// <summary>
        /// The remote client.
        /// </summary>
        private AgilentIOServerInterface mRemoteLibraryObject;

        /// <summary>
        /// Dummy remote client to use when problems exist.
        /// </summary>
        private static IORemoteClient m_dummyRemoteClient = new IORemoteClientDummy();
        /// <summary>
        /// Dispose status.
        /// </summary>
        private bool mDisposed;

        /// <summary>
        /// Disposing status.
        /// </summary>
        private bool mDisposing;

        /// <summary>
        /// Remote client singleton instance shared by all CS Drivers
        /// On first use, a real remote client instance is created to replace it.
        /// </summary>
        private static IORemoteClient m_remoteClient = null;

        /// <summary>
        /// Checks to determine whether the remote client is the dummy remote client.
        /// </summary>
        private static bool IsDummyRemoteClient
        {
            get
            {
                // This getter has a side effect: a null singleton is replaced by the shared dummy.
                // The field starts null, which is why RemoteClient can still return null before
                // any open, close or dummy check has run.
                if (null == m_remoteClient)
                {
                    m_remoteClient = m_dummyRemoteClient;
                }

                // This is a type test, not a reference comparison, so any IORemoteClientDummy
                // instance counts as the dummy, not just the shared one.
                return m_remoteClient is IORemoteClientDummy;
            }
        }

        /// <summary>
        /// Gets the remote client singleton object
        /// </summary>
        /// <remarks>
        /// This remote client can be used to access VISA backing store directly.
        /// Before doing VISA function calls, you need to call IORemoteClient.RemoteClientOpen()
        /// to ensure the client is opened correctly.
        /// Do not call RemoteClientClose() before your last call to the VISA CM functions.
        /// </remarks>
        public static IORemoteClient RemoteClient
        {
            // Returns the field as it is and opens nothing. The value is null until
            // RemoteClientOpen, RemoteClientClose or IsDummyRemoteClient has run, and afterwards
            // it is either the dummy or a live client.
            get { return IORemoteClient.m_remoteClient; }
        }

        /// <summary>
        /// Purpose: Opens the remote client if not yet initialized
        ///
        /// If the remote client hasn't been established yet, setup a new one now
        /// </summary>
        public static bool RemoteClientOpen()
        {
            // Also true when a live client already exists, so repeated opens keep the existing
            // helper process.
            bool status = true;

            // A new helper is started only while the dummy is in place. All callers share one
            // helper process until RemoteClientClose.
            if (IORemoteClient.IsDummyRemoteClient)
            {
                // The singleton always starts in normal mode with a helper matching this process's
                // bitness. Test mode and the 32-bit helper are reachable only by calling
                // CreateInstance directly.
                IORemoteClient.m_remoteClient = IORemoteClient.CreateInstance(false);
                if (IORemoteClient.m_remoteClient == null)
                {
                    Connectivity.IoLog.Error("Unable to create remote client.", "IocElement");
                    // CreateInstance returns null on failure. Putting the dummy back keeps
                    // RemoteClient non-null and makes the next RemoteClientOpen try again from
                    // scratch.
                    IORemoteClient.m_remoteClient = m_dummyRemoteClient;
                    status = false;
                }
            }
            return status;
        }

        /// <summary>
        /// Purpose: Terminates the remote client if opened
        /// </summary>
        public static void RemoteClientClose()
        {
            // The shared dummy is not disposed here, so it stays available as the fallback.
            if (IORemoteClient.m_remoteClient != null && m_remoteClient != m_dummyRemoteClient)
            {
                // Disposing kills the helper process. A later RemoteClientOpen starts a new helper
                // with the next counter value, and therefore a new port name.
                IORemoteClient.m_remoteClient.Dispose();
            }

            // set back to the default state - not needed but helps with debugging
            IORemoteClient.m_remoteClient = m_dummyRemoteClient;
        }

        /// <summary>
        /// Prevent creating an uninitialized remote client.
        /// </summary>
        protected IORemoteClient()
        {
        }

        /// <summary>
        /// The class destructor.
        /// </summary>
        ~IORemoteClient()
        {
            // Dispose of any unmanaged resources.
            Dispose(false);
        }

        /// <summary>
        /// The public dispose function.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) sets mDisposing before the helper is killed. Wrapper calls that fail
            // because the helper is gone are then not logged.
            Dispose(true);
            // Suppressing finalization keeps the finalizer from running StopRemoteServer again on
            // the finalizer thread.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The private class destructor.
        /// </summary>
        /// <param name="disposing">Flag that determines whether the dispose process is running.</param>
        private void Dispose(bool disposing)
        {
            // A second Dispose does nothing. StopRemoteServer would do no harm anyway, because it
            // leaves mServer null.
            if (!this.mDisposed)
            {
                // mDisposing is set only on the explicit Dispose path. When the finalizer runs
                // instead, it stays false and wrapper failures are still logged.
                if (disposing)
                {
                    // We are disposing, and that means that other objects could start trying to access
                    // this object.  Call methods, but return sensible values (if possible), instead of
                    // continuing processing.
                    this.mDisposing = true;
                }
                // Runs on both the Dispose and the finalizer path. Apart from the failure paths
                // during creation, this is the only place the class ends the helper process.
                this.StopRemoteServer();
            }
            this.mDisposed = true;
        }

        /// <summary>
        /// Purpose: Initializes a new instance of the IORemoteClient class to new client that is connectable.
        /// </summary>
        /// <returns>
        /// The IORemoteClient object instance.   Null if unsuccessful.
        /// </returns>
        /// <remarks>
        /// Delegates to the one-argument version of CreateInstance </remarks>
        public static IORemoteClient CreateInstance()
        {
            // Defaults are normal mode and a helper matching this process's bitness.
            return IORemoteClient.CreateInstance(false);
        }

        /// <summary>
        /// Purpose: Initializes a new instance of the IORemoteClient class to new client that is connectable
        /// </summary>
        /// <param name="testMode">True to put in test mode</param>
        /// <returns>
        /// The IORemoteClient object instance.   Null if unsuccessful.
        /// </returns>
        /// <remarks>
        /// Delegates to the two-arguemnt version of CreateInstance </remarks>
        public static IORemoteClient CreateInstance(bool testMode)
        {
            return IORemoteClient.CreateInstance(testMode, false);
        }

        /// <summary>
        /// Purpose: Initializes a new instance of the IORemoteClient class to new client that is connectable
        /// </summary>
        /// <param name="testMode">True to put in test mode</param>
        /// <param name="start32bit">True to start the server in 32-bit mode, only valid in 64-bit OS</param>
        /// <returns>
        /// The IORemoteClient object instance.   Null if unsuccessful.
        /// </returns>
        /// <remarks>
        /// Sets up a new remote client instance that may be used with a CS Disocvereable I/O library </remarks>
        public static IORemoteClient CreateInstance(bool testMode, bool start32bit)
        {
            // The protected constructor sets nothing. The object becomes usable only after
            // InitializeRemoteServer has started the helper and built the proxy.
            IORemoteClient ioRemoteClient = new IORemoteClient();
            // The bool result is ignored. A null RemoteLibraryObject, checked next, is the failure
            // signal, and by then any started helper has already been stopped inside
            // InitializeRemoteServer.
            ioRemoteClient.InitializeRemoteServer(testMode, start32bit);

            if (ioRemoteClient.RemoteLibraryObject == null)
            {
                // Creation failed before any remote call. No retry loop runs and the caller gets
                // null.
                ioRemoteClient = null;
            }
            else
            {
                // try up to 10 times
                const int maxTries = 10;
                // Activator.GetObject only builds a proxy and does not contact the helper, so
                // Ready() is the first real round trip. Counting from 1 makes the log read "try 1
                // of 10". In the worst case there are 10 attempts, with a 100 ms pause after each
                // of the first 9 failures. That is 900 ms of sleeping on top of the time each
                // attempt takes to fail.
                for (int i = 1; i <= maxTries; i++)
                {
                    try
                    {
                        // test two way communication and then return successfully
                        ioRemoteClient.RemoteLibraryObject.Ready();

                        // Success on the first try is not logged. A later success is logged, so
                        // the log shows when the helper needed extra time to come up.
                        if (i > 1)
                        {
                            IoLog.Message(
                                string.Format("{0} succeeded on try {1} of {2}", ioRemoteClient.PortName, i, maxTries), 
                                "IORemoteClient.CreateInstance");
                        }
                        break;
                    }
                    catch (System.Exception e)
                    {
                        // fail on last try
                        if (i < maxTries)
                        {
                            // Intermediate failures log only the attempt number. The exception
                            // text is kept for the final failure so that it is logged once.
                            IoLog.Message(
                                string.Format("{0} failed on try {1} of {2}", ioRemoteClient.PortName, i, maxTries), 
                                "IORemoteClient.CreateInstance");
    
                            // wait a little bit and try again
                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {
                            IoLog.Message(
                                string.Format("{0} failed on try {1} of {2}", ioRemoteClient.PortName, i, maxTries), 
                                "IORemoteClient.CreateInstance");
                            // The full exception is logged once, for the last attempt only, with
                            // an empty source tag.
                            IoLog.Error(e.ToString(), string.Empty);

                            // stop the remote server
                            ioRemoteClient.StopRemoteServer();
                            // The helper is killed before null is returned, so this method does
                            // not hand out a client whose helper failed every Ready check.
                            ioRemoteClient = null;
                        }
                    }
                }
            }

            // This is either a client that answered Ready() or null.
            return ioRemoteClient;
        }

        /// <summary>
        /// Gets the AgilentIOServerInterface remote client interface.
        /// </summary>
        public AgilentIOServerInterface RemoteLibraryObject
        {
            get
            {
                // Null only for an instance that never completed InitializeRemoteServer. Every
                // wrapper below then throws a NullReferenceException inside its try, logs it
                // unless disposing, and returns its default.
                return this.mRemoteLibraryObject;
            }
        }

        /// <summary>
        /// Gets the remote port name.
        /// </summary>
        public string PortName
        {
            get
            {
                // Set each time a helper is started. It is used in the IPC URL and in the
                // CreateInstance log messages.
                return this.mPortName;
            }
        }

        /// <summary>
        /// Purpose: Initializer the remote server.
        /// </summary>
        /// <param name="testMode">True, to put server in test mode.</param>
        /// <param name="start32bit">True to start the server in 32-bit mode, only valid in 64-bit OS</param>
        /// <returns>True, if successful.</returns>
        private bool InitializeRemoteServer(bool testMode, bool start32bit)
        { 
            // Stays false unless a helper was started and a proxy obtained.
            bool status = false;
    
            // do we have a remote server already?
            if (this.mServer != null)
            {
                // yes, then remove it first
                this.StopRemoteServer();
                // Repeats what StopRemoteServer already does. The old helper is killed before a
                // new port number is taken, so two helpers of one instance never run at once.
                this.mServer = null;
            }
    
            // determine the unique name for the remote server port
            int remoteServerNumber;
            // The counter is shared by every instance in the process. Taking the number under the
            // lock keeps two concurrent creations from getting the same port name. With
            // post-increment, the first helper gets 0 and the next gets 1.
            lock (IORemoteClient.msRemoteServerNumberLock)
            {
                remoteServerNumber = IORemoteClient.msRemoteServerNumber++;
            }

            // The port name combines the base name, this process's ID and the counter, so helpers
            // of different client processes, and successive helpers of one process, do not
            // collide. For example, process 4120 starting its third helper uses the base followed
            // by "4120_2". The same name goes to the helper on its command line, so both sides
            // agree on it.
            this.mPortName = string.Format("{0}{1}_{2}", AgilentIOServerInterface.ipcPortNameBase, System.Diagnostics.Process.GetCurrentProcess().Id, remoteServerNumber);
    
            // start the remote server
            StartRemoteServer(this.mPortName, testMode, start32bit);

            // establish connection to the remote server
            if (this.mServer != null)
            {
                // GetObject runs under a static lock shared by all instances, so only one proxy is
                // created at a time.
                lock (IORemoteClient.msRemoteGetObjectLock)
                {
                    this.mRemoteLibraryObject = (AgilentIOServerInterface)System.Activator.GetObject(typeof(AgilentIOServerInterface),
                        string.Format("ipc://{0}/{1}", this.mPortName, AgilentIOServerInterface.ipcURIName));
                }

                // GetObject normally returns a proxy even when nothing is listening, so this
                // branch is seldom where a dead helper is caught. An unreachable helper is
                // detected by Ready() in CreateInstance.
                if (this.mRemoteLibraryObject != null)
                {
                    status = true;
                }
                else
                {
                    // No proxy was obtained, so the helper is killed rather than left running with
                    // no client.
                    this.StopRemoteServer();
                    this.mServer = null;
                }
            }

            return status;
        }
    
        /// <summary>
        /// Indicates process started by requesting the spawned process from the local operating system.
        /// </summary>
        /// <param name="portName">The remote server's port name.</param>
        /// <param name="testMode">True to put server in test mode.</param>
        /// <param name="start32bit">True to start the server in 32-bit mode, only valid in 64-bit OS</param>
        /// <remarks>
        /// Directly spawns the Decoupled I/O server. </remarks>
        private void StartRemoteServer(string portName, bool testMode, bool start32bit)
        { 
            bool status = false;

            // a 32-bit process already starts the 32-bit server
            if (System.IntPtr.Size == 4)
            { 
                // IntPtr.Size is 4 in a 32-bit process, where the plain executable already runs as
                // 32-bit, so the request is dropped. Only in a 64-bit process does start32bit
                // select the executable in the 32-bit subfolder.
                start32bit = false;
            }

            // launch remote server decoupled I/O access
            try
            {
                // mServer is assigned before Start, so a Start failure still leaves an object for
                // StopRemoteServer to handle. Calls on a process that never started throw there
                // and are swallowed.
                this.mServer = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo();
                if (start32bit)
                {
                    // Both file names are relative paths. Where the helper is found depends on the
                    // current directory and search path at launch, not on where this assembly is
                    // installed.
                    si.FileName = "32-bit\\AgilentIOServer32.exe";
                }
                else
                {
                    si.FileName = "AgilentIOServer.exe";
                }
                // The arguments are space-separated: this process's ID, the port name, and
                // testMode as "True" or "False". The port name is passed unquoted, so it must
                // contain no spaces for the helper to receive it as one argument.
                si.Arguments = string.Format("{0} {1} {2}", 
                    System.Diagnostics.Process.GetCurrentProcess().Id, portName, testMode.ToString());
                this.mServer.StartInfo = si;
                // Start throws if the executable cannot be found. The catch below logs it and the
                // helper counts as not started.
                this.mServer.Start();

                // wait up to 20 seconds for window to appear
                status = this.mServer.WaitForInputIdle(20000);

                // update the process to make sure the operating system returns accurate port name
                this.mServer.Refresh();

                // in some rare cases the server will freeze, and this can help check that
                // it has responded some time recently.  this is definitely not foolproof.
                bool check = this.mServer.Responding;

                // NOTE - this delay permits the Server Application process to run to completion 
                // the current version of the server freezes if I/O from a legacy application is started
                // immediately after Server Application starts.  Fine Tuning server start up could remove
                // the need for this hack.
                System.Threading.Thread.Sleep(1000);
            }
            catch (System.Exception e)
            {
                // Any startup exception leaves status false and leads to the kill below. This
                // includes a missing executable and the InvalidOperationException that
                // WaitForInputIdle throws for a process without a message loop, so the helper must
                // run a window message loop.
                Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.StartRemoteServer exception");
            }
    
            // The helper is kept only if WaitForInputIdle reported idle within 20000 ms, that is
            // 20 s. A successful start also sleeps a fixed 1000 ms, so it costs at least 1 s. The
            // worst case before giving up is about 20 s.
            if (!status)
            {
                // Stopping the helper also sets mServer to null. InitializeRemoteServer reads that
                // to skip the connection attempt.
                StopRemoteServer();
            }
        }

        /// <summary>
        /// Purpose: Terminates the remote server.
        /// </summary>
        private void StopRemoteServer()
        { 
            if (this.mServer != null)
            { 
                // Refresh drops cached process state so HasExited reflects the current state. Kill
                // can still throw if the process exits between the check and the kill. The empty
                // catch absorbs that, along with errors from a process that never started.
                try
                {
                    this.mServer.Refresh();
                    if (!this.mServer.HasExited)
                    {
                        // Kill ends the process and returns without waiting for it to exit.
                        this.mServer.Kill();
                    }
                }
                catch
                {
                    // failed, so nothing more can be done..
                }                
            }
            // Cleared even when the kill failed, so later calls do not act on the same process
            // again.
            this.mServer = null;
        }

        /// <summary>
        /// The delegate like the SiclOpen wrapper.
        /// </summary>
        /// <param name="siclAddress">The SICL ioConfigPath.</param>
        /// <returns>The SICL ID.</returns>
        private delegate int SiclOpenDelegate(string siclAddress);

        /// <summary>
        /// Overloaded.  Renders assistance to <see cref="SiclOpen(string)"/> .
        /// </summary>
        /// <param name="siclAddress">The SICL ioConfigPath.</param>
        /// <param name="timeout">The maximum time to wait for the answer.</param>
        /// <param name="hasCompleted">Returns true if the call completed within the timeout.</param>
        /// <returns>The SICL ID.</returns>
        /// <remarks> Baseline version usage of BeginInvoke and EndInvoke will do just fine on the client-side,
        /// time-out harness to the SICL-open call. Deadlock on the server-side may still occur. </remarks>
        public virtual int SiclOpen(string siclAddress, System.TimeSpan timeout, out bool hasCompleted)
        {
            int iSiclId = 0;
            // The timed overload below runs the one-argument SiclOpen on a thread-pool thread
            // through delegate BeginInvoke, which the .NET Framework supports for delegates.
            // hasCompleted stays false unless that call has finished when the wait ends.
            hasCompleted = false;

            // define the delegate
            IORemoteClient.SiclOpenDelegate siclOpen = this.SiclOpen;

            // add the callback
            System.IAsyncResult call = siclOpen.BeginInvoke(siclAddress, null, null);

            // Wait for  ioConfigPath to timeout or  time to occur.
            call.AsyncWaitHandle.WaitOne(timeout, false);
            // IsCompleted is read after the wait instead of using WaitOne's return value. A call
            // that finishes just after the timeout, but before this read, still counts as
            // completed and its ID is collected.
            hasCompleted = call.IsCompleted;

            // When the wait times out, the call keeps running in the background. EndInvoke is not
            // called and any ID it later produces is discarded, so the caller sees 0 with
            // hasCompleted false.
            if (hasCompleted == true)
            {
                // EndInvoke returns the inner call's result. The inner SiclOpen catches every
                // exception itself and returns 0, so a failed open shows up here as ID 0 with
                // hasCompleted true, not as an exception.
                iSiclId = siclOpen.EndInvoke(call);
            }

            // 0 means no session: either the wait timed out or the open failed. The method group
            // bound above resolves to SiclOpen(string) by the delegate's signature and uses
            // virtual dispatch, so a subclass override is what runs on the worker thread.
            return iSiclId;
        }

        /// <summary>
        /// Provides a client version of SICL_Open() routine.
        /// </summary>
        /// <param name="siclAddress">The SICL ioConfigPath.</param>
        /// <returns>The SICL ID.</returns>
        /// <remarks> Server Version can return values indicative of exceptions and then those conditions
        /// will need to be managed. </remarks>
        public virtual int SiclOpen(string siclAddress)
        {
            // 0 is the "no session" value for the whole class. Every Sicl method that takes an id
            // skips the remote call when the id is 0, so after a failed open those calls return
            // 128 without contacting the helper.
            int iSiclId = 0;

            // callback to the server to open the SICL connection.
            try
            {
                iSiclId = this.RemoteLibraryObject.SiclOpen(siclAddress);
            }
            /* If the server throws an exception, such as access violation, an exception will be passed on.  
            * but this callback will return an iSiclId of zero. */
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclOpen");
                }
            }

            return iSiclId;
        }

        /// <summary>
        /// Provides a client to the routine that will close an open SICL session.
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <returns>The SICL result.</returns>
        /// <remarks>Can generate results that indicated the session was closed outside of the client SICL_Close().
        /// Client should use return values to potentially re-initialize the SICL stack.  </remarks>
        public virtual int SiclClose(int id)
        {
            // 128 is this class's catch-all SICL result. It is returned when the id is 0, so the
            // call is skipped, and when the remote call throws. The same value comes back in both
            // cases.
            int result = 128; // "IO Error #(Decimal) 128"

            try
            {
                // The zero guard means a session that never opened causes no remote traffic.
                if (id != 0)
                {
                    result = this.RemoteLibraryObject.SiclClose(id);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclClose");
                }
            }

            return result;
        }

        /// <summary>
        ///  Provides the client access to the SICL timeout operation.
        /// </summary>
        /// <param name="timeoutval">Timeout period, in milliseconds.</param>
        /// <param name="id">The SICL ID.</param>
        /// <returns>The SICL result.</returns>
        /// <remarks>All arguments in calling sequence are ByVal. Returns SICL return code.  </remarks>
        public virtual int SiclItimeout(int id, int timeoutval)
        {
            // Same 128 default and zero guard as SiclClose. timeoutval is forwarded unchanged,
            // with no range check on this side.
            int iResult = 128;

            try
            {
                if (id != 0)
                {
                    iResult = this.RemoteLibraryObject.SiclItimeout(id, timeoutval);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclItimeout");
                }
            }

            return iResult;
        }

        /// <summary>
        /// Provides client with access to the SICL OS and Extended imterface commands.
        /// </summary>
        /// <param name="docmd">Client supplied SICL command code.</param>
        /// <param name="id">The SICL ID.</param>
        /// <param name="data">Data buffer to send to the instrument.</param>
        /// <returns>The SICL result.</returns>
        /// <remarks> Overloaded to handle interface commands. This version handles byte array data. 
        /// Returns SICL return code. </remarks>
        public virtual int SiclIcmd(int id, int docmd, ref byte[] data)
        {
            // data is a ref array. Across remoting it is copied to the server and the server's
            // copy is copied back, which is how a command that fills the buffer returns data. When
            // the id is 0 or the call throws, the caller's array is left as passed.
            int result = 128;

            try
            {
                if (id != 0)
                {
                    result = this.RemoteLibraryObject.SiclIcmd(id, docmd, ref data);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIcmd");
                }
            }

            return result;
        }

        /// <summary>
        /// Provides client with access to the SICL OS and Extended imterface commands.
        /// </summary>
        /// <param name="docmd">Client supplied SICL command code.</param>
        /// <param name="id">The SICL ID.</param>
        /// <param name="data">Interface data or client request array.</param>
        /// <returns>The SICL result.</returns>
        /// <remarks>Overloaded to handle interface commands. This version handles int array data. 
        /// Returns SICL return code. </remarks>
        public virtual int SiclIcmd(int id, int docmd, ref int[] data)
        {
            // The int-array overload follows the same copy-in, copy-back rule for data and uses
            // the same 128 default.
            int result = 128;

            try
            {
                if (id != 0)
                {
                    result = this.RemoteLibraryObject.SiclIcmd(id, docmd, ref data);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIcmd");
                }
            }

            return result;
        }

        /// <summary>
        /// Provides a client with access to the SICL iErrno.
        /// </summary>
        /// <returns>The SICL result.</returns>
        public virtual int SiclIgeterrno()
        {
            // No session id is involved, so the call is always forwarded. 128 comes back here only
            // if the remote call throws.
            int result = 128;

            try
            {
                result = this.RemoteLibraryObject.SiclIgeterrno();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIgeterrno");
                }
            }
            return result;
        }

        /// <summary>
        /// Provides a client with access to the SICL iErrstr.
        /// </summary>
        /// <param name="errno">SICL errno</param>
        /// <returns>The SICL error string.</returns>
        public virtual string SiclIgeterrstr(int errno)
        {
            // On failure the text is empty, not null, so callers can log or concatenate it
            // directly.
            string result = string.Empty;

            try
            {
                result = this.RemoteLibraryObject.SiclIgeterrstr(errno);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIgeterrstr");
                }
            }

            return result;
        }

        /// <summary>
        /// Provides a client with access to the SICL iGetintftype()
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <param name="pdata">The interface type Agilent SICL constant returned.</param>
        /// <returns> SICL Constant defined value returned by call to the igetintftype() routine. Zero = no
        /// error. </returns>
        public virtual int SiclIgetintftype(int id, ref int pdata)
        {
            // pdata keeps whatever the caller passed when the id is 0 or the call throws. Only a
            // completed remote call writes it back.
            int Result = 128;

            try
            {
                if (id != 0)
                {
                    Result = this.RemoteLibraryObject.SiclIgetintftype(id, ref pdata);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIgetintftype");
                }
            }

            return Result;
        }

        /// <summary>
        /// Provides a client with access to the SICL iGetsesstype()
        /// </summary>
        /// <param name="pdata">The session type Agilent SICL constant returned.</param>
        /// <param name="id">The SICL ID.</param>
        /// <returns> SICL Constant defined value returned by call to the igetsesstype() routine. Zero = no
        /// error.</returns>
        public virtual int SiclIgetsesstype(int id, ref int pdata)
        {
            // The session type follows the same rule: pdata changes only after a completed call,
            // and the return is 128 otherwise.
            int result = 128;

            try
            {
                if (id != 0)
                {
                    result = this.RemoteLibraryObject.SiclIgetsesstype(id, ref pdata);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIgetsesstype");
                }
            }

            return result;
        }
    
        /// <summary>
        /// Provides a client with access to the SICL iGpibBusStatus()
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <param name="request">Status request.</param>
        /// <param name="result">I_ERR_BADSESID if the ID is bad, -1 (0xFFFFFFFF) for GPIB error, 0 if none of the
        /// status conditions specified by bus_request are TRUE, and 1 if at least one of the
        /// status conditions specified by bus_request are TRUE.</param>
        /// <returns>See result.</returns>
        /// <remarks> The GPIB interface retains the current value for each of these received bytes until the
        /// remote device sends an EOI or detects an EOS character</remarks>
        public virtual int SiclIgpibbusstatus(int id, int request, ref int result)
        {
            // result carries the bus status and iResult the SICL return code; the two must not be
            // swapped. When the id is 0 or the call fails, the return is 128 and result is
            // untouched.
            int iResult = 128;

            try
            {
                if (id != 0)
                {
                    iResult = this.RemoteLibraryObject.SiclIgpibbusstatus(id, request, ref result);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIgpibbusstatus");
                }
            }

            return iResult;
        }

        /// <summary>
        /// Provides a client with access to the SICL iVxirminfo() method.
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <param name="laddr">VXI logical address.</param>
        /// <param name="info"> Structure that will be filled with the logical address's primary record.</param>
        /// <returns> SICL Constant defined value returned by call to the VxirmInfo() routine. Zero = no
        /// error. </returns>
        public virtual int SiclIvxirminfo(int id, int laddr, ref Sicl.VxiInfo info)
        {
            // info is a struct passed by ref, so the server's filled-in copy comes back here. It
            // stays unchanged when the id is 0 or the call throws.
            int result = 128;

            try
            {
                if (id != 0)
                {
                    result = this.RemoteLibraryObject.SiclIvxirminfo(id, laddr, ref info);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIvxirminfo");
                }
            }

            return result;
        }

        /// <summary>
        /// Provides a client with the SICL iVxiwaitnormop() method.
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <returns> SICL Constant defined value returned by call to the iVxiwaitnormop() routine. Zero = no
        /// error.</returns>
        public virtual int SiclIvxiwaitnormop(int id)
        {
            // This wrapper adds no timeout of its own, so it takes as long as the server call
            // takes.
            int result = 128;

            try
            {
                if (id != 0)
                {
                    result = this.RemoteLibraryObject.SiclIvxiwaitnormop(id);
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.SiclIvxiwaitnormop");
                }
            }

            return result;
        }

        /// <summary>
        /// Custom CS version of SICL library read_hw_info() routine.
        /// </summary>
        public virtual void Sicl_read_hw_info()
        {
            // There is no return value. A failure shows only in the log, and not even there while
            // disposing.
            try
            {
                this.RemoteLibraryObject.Sicl_read_hw_info();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.Sicl_read_hw_info");
                }
            }
        }

        /// <summary>
        /// Purpose: Initializes the search for devices in the GPIB interface of the specified SICL interface ID.
        /// </summary>
        /// <param name="id">SICL interface ID to initialize</param>
        /// <param name="controllerAddress">Contains current GPIB primary controller address on output, bounded to 0-31.</param>
        /// <returns>Returns true on success and false on failure.</returns>
        /// <remarks>
        /// This function queries the hardware and determines the current primary GPIB controller address value. The SICL interface id is not opened by this call: interface should be presumed to be unsuable after this call. The function will fail if 1) protocol is not GPIB (SICL error is I_ERR_NOTGPIB), 2) id is bad (if SICL error processing is enabled), or 3) any other error. This call is intentionally minimal in function and is used internally by the GPIBDevFound() command below.
        /// </remarks>
        public virtual bool GPIBSearchInitialize(int id, out int controllerAddress)
        {
            bool returnValue = false;
            // C# requires the out value to be set on every path. -1 is what the mask below sees if
            // the remote call throws before assigning it.
            controllerAddress = -1;
            try
            {
                returnValue = this.RemoteLibraryObject.GPIBSearchInitialize(id, out controllerAddress);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.GPIBSearchInitialize");
                }
            }

            // The mask keeps the low five bits, so the result is always 0 to 31 whatever the
            // server sent. For example, -1 (all bits set) becomes 31, 33 becomes 1, and 8 stays 8.
            // The mask runs after the catch, so it also applies to the -1 start value.
            controllerAddress = controllerAddress & 0x1F; // bound to 31 due to FindFirst/FindNext instrument search algorithm usage
    
            return returnValue;
        }

        /// <summary>
        /// Purpose: Terminates search for devices in the GPIB interface that were searched for via the GPIBSearchInitilize, GPIBDevFound commands.
        /// </summary>
        /// <param name="id">Sicl id from GPIBSearchInitialize()</param>
        /// <remarks>
        /// Call this function when the search session is complete.
        /// </remarks>
        public virtual void GPIBSearchUninitialize(int id)
        {
            try
            {
                // The id is forwarded even when it is 0. Unlike the Sicl methods, this method has
                // no zero guard.
                this.RemoteLibraryObject.GPIBSearchUninitialize(id);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.GPIBSearchUninitialize");
                }
            }
        }

        /// <summary>
        /// Purpose: Return whether a device exists in the GPIB interfaces at the specified address.
        /// </summary>
        /// <param name="id">SICL id from GPIBSearchInitialize()</param>
        /// <param name="ctlrPrimAddr">The GPIB primary address of the controller in the range 0-30. Typically, this is set to 0 by Agilent SICL and is the most common usage</param>
        /// <param name="primAddr">GPIB primary address in the range 0-30.</param>
        /// <param name="secAddr">GPIB secondary address or -1 to specify no secondary address is to be checked.</param>
        /// <returns>Returns TRUE if yes; FALSE if no.</returns>
        /// <remarks>
        /// When a device at the specified address is found, this function also puts the device in the remote state, which could make it difficult for an operator to use the device locally (e.g. power meter in autoranging mode). In addition, it may make sense to call this function TWICE: the first time to get devices in the remote state, the second time to get accurate search results for all available instruments.
        /// </remarks>
        public virtual bool GPIBDevFound(int id, int ctlrPrimAddr, int primAddr, int secAddr)
        {
            // Any failure to reach the server reads as "no device at this address".
            bool returnValue = false;
            try
            {
                returnValue = this.RemoteLibraryObject.GPIBDevFound(id, ctlrPrimAddr, primAddr, secAddr);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.GPIBDevFound");
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Purpose: Returns true if an instrument exists in the VXI chassis at the specified logical address.
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <param name="logicalAddress">VXI mainframe's logical address to check.</param>
        /// <returns>True, if instrument is present.</returns>
        /// <remarks>
        /// The runtime libraries which implement the functionality of the VXIbus Slot 0 languages are layered on top of this subsystem.
        /// </remarks>
        public virtual bool VXIDevFound(int id, int logicalAddress)
        {
            // As in GPIBDevFound, a remote failure reads as "no instrument at this logical
            // address".
            bool status = false;

            try
            {
                status =  this.RemoteLibraryObject.VXIDevFound(id, logicalAddress);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VXIDevFound");
                }
            }

            return status;
        }

        /// <summary>
        /// Purpose: Finds USB devices connected to the remote computer.
        /// </summary>
        /// <param name="id">The SICL ID.</param>
        /// <param name="findData">The buffer to return the find list in.</param>
        /// <returns>SICL value</returns>
        public virtual int USBFindDevice(int id, ref byte[] findData)
        {
            // The id is forwarded without a zero guard, and the method returns 128 on failure.
            // findData is copied back from the server only when the call completes.
            int result = 128;

            try
            {
                result = this.RemoteLibraryObject.USBFindDevice(id, ref findData);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.USBFindDevice");
                }
            }

            return result;
        }

        /// <summary>
        /// Purpose: Returns true if specified LAN address is a non-zero length string pointing to a valid LAN SICL server.
        /// </summary>
        /// <param name="ipAddressEX">The ip address to attempt contact with.</param>
        /// <param name="timeoutMilliSecs">The maximum time in mseconds to wait for an answer.</param>
        /// <param name="protocol">The protocol being supported for examination.</param>
        /// <returns>
        /// True, if connectivity established.
        /// </returns>
        public virtual bool IsServerPresent(IPAddressEX ipAddressEX, IPAddressEX.LanProtocolEnum protocol, int timeoutMilliSecs)
        {
            // A remote failure reads as "no server present". timeoutMilliSecs goes to the server;
            // this wrapper applies no timeout to the remoting call itself.
            bool status = false;
            try
            {
                status = this.RemoteLibraryObject.IsServerPresent(ipAddressEX, protocol, timeoutMilliSecs);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.IsServerPresent");
                }
            }

            return status;
        }

        /// <summary>
        /// Purpose: Returns true if an instrument exists at the specified LAN address
        /// </summary>
        /// <param name="ipAddressEX">Specifies the IP address to contact</param>
        /// <returns>TRUE if yes; FALSE if no</returns>
        public virtual bool IsInst0Present(IPAddressEX ipAddressEX)
        {
            // Any failure to reach the server reads as "no instrument present".
            bool status = false;

            try
            {
                status = this.RemoteLibraryObject.IsInst0Present(ipAddressEX);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.IsInst0Present");
                }
            }

            return status;
        }

        /// <summary>
        /// ViOpenDefaultRM wrapper.
        /// </summary>
        /// <param name="session">Pointer to a unique Find list and default resource manager for the current process.</param>
        /// <returns>VISA status</returns>
        /// <remarks>This routine must be called before any VISA events like the resource manager can open a session.
        /// Can return VI_ERROR_NLOADED = -1073807202 </remarks>
        public virtual int ViOpenDefaultRM(out int session)
        {
            // VI_ERROR_SYSTEM_ERROR is the default status in every VISA wrapper. It is returned
            // when the remote call throws for any reason other than the DllNotFoundException
            // caught below.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // session is 0 on any failure, so callers must check the status before using it.
            session = 0;

            try
            {
                status = this.RemoteLibraryObject.ViOpenDefaultRM(out session);
            }
            catch (System.DllNotFoundException e)
            {
                // A missing native VISA library is reported as VI_ERROR_NLOADED instead of the
                // generic error. Only this method and AgViOpenDefaultRM make that distinction.
                // This catch must stay above the general one, because C# rejects a catch that can
                // never be reached.
                status = (int)ViConstants.VI_ERROR_NLOADED;

                // expect an exception if we are disposing, so suppress it in that case
                if (!mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViOpenDefaultRM");
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViOpenDefaultRM");
                }
            }

            return status;
        }

        /// <summary>
        /// ViOpen operation, resource client id opened with ViOpenDefaulRM(out int session) must be opened before the viOpen call.
        /// </summary>
        /// <param name="sesn">Unique logical identifier reference to a session.</param>
        /// <param name="viDesc">Resource string uniquely identifying the resource located by ViOpenDefaultRM(out int session).</param>
        /// <param name="mode">Specifies the modes by which the resource is to be accessed: VI_NO_LOCK = 0; VI_EXCLUSIVE_LOCK = 1; VI_SHARED_LOCK = 2; VI_LOAD_CONFIG = 4.</param>
        /// <param name="timeout">Time period.</param>
        /// <param name="vi">Variable to handle for this session.</param>
        /// <returns>VISA status</returns>
        /// <remarks> If there is an error of some type during the ViOpen operation, the derived status is returned. </remarks>
        public virtual int ViOpen(int sesn, string viDesc, int mode, int timeout, out int vi)
        {
            // vi is 0 on failure. sesn must come from a successful ViOpenDefaultRM; nothing on
            // this side checks it.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            vi = 0;

            try
            {
                status = this.RemoteLibraryObject.ViOpen(sesn, viDesc, mode, timeout, out vi);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViOpen");
                }
            }
            return status;
        }

        /// <summary>
        /// Purpose: Closes the session.
        /// </summary>
        /// <param name="vi">The VISI sessoin id to be closed</param>
        /// <returns>VISA status</returns>
        public virtual int ViClose(int vi)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.ViClose(vi);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViClose");
                }
            }

            return status;
        }

        /// <summary>
        /// Purpose: Find resource matching the valid search expr.
        /// </summary>
        /// <param name="sesn">Client ID to resource manager.</param>
        /// <param name="expr">Regular expression to be matched against resource interface obtained by VI_FIND_RSRC.</param>
        /// <param name="vi">Parameter to the find list and the first element in list of matching resources.</param>
        /// <param name="retCount">The number of resources in list.</param>
        /// <param name="desc">Client variable for client/resource manager description of the discoverable resources.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Match the VISA resource manager object defined in  NI VISA USER SPECIFICATION 3.0 SECTION 4.16.1.</remarks>
        public virtual int ViFindRsrc(int sesn, string expr, out int vi, out int retCount, ref StringBuilder desc)
        {
            // vi and retCount are 0 on failure, so a loop that calls ViFindNext retCount - 1 times
            // makes no calls. desc is a StringBuilder, which remoting copies by value. It is
            // passed by ref so the server's filled copy replaces the caller's reference, and after
            // success it may be a different object.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            vi = 0;
            retCount = 0;

            try
            {
                status = this.RemoteLibraryObject.ViFindRsrc(sesn, expr, out vi, out retCount, ref desc);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViFindRsrc");
                }
            }

            return status;
        }

        /// <summary>
        /// Purpose: Enumerates through a list of resources located with VI_FIND_RSRC().
        /// </summary>
        /// <param name="vi">The unique handle of the resource in the resource manager.</param>
        /// <param name="desc">Client variable for client/resource manager description of the discoverable resources.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Match the VISA resource manager object defined in  NI VISA USER SPECIFICATION 3.0 SECTION 4.16.2.</remarks>
        public virtual int ViFindNext(int vi, ref StringBuilder desc)
        {
            // On success desc is replaced by the server's copy; on failure it keeps the previous
            // match. Check the status before reading it, or the earlier description is read a
            // second time.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.ViFindNext(vi, ref desc);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViFindNext");
                }
            }

            return status;
        }

        /// <summary>
        /// Purpose: Parses an unaliased resource name and returns the default alias for that interface.
        /// </summary>
        /// <param name="sesn">The resource manager's client ID.</param>
        /// <param name="desc">Discoverable resource variable that gets filled in.</param>
        /// <param name="intfType">Minimum description need to determine a resource is discoverable.</param>
        /// <param name="intfNum">The interface instance number can range from 0 to 7, classes are named "GPIB0::board" & all other are "INST0::instr",or "USB0::idVendor::idProduct::serialno".</param>
        /// <param name="rsrcClass">The Resource class refers to the resource type.</param>
        /// <param name="expandedUnaliasedName">Reformatted client version based on ViFindRsrc(). </param>
        /// <param name="aliasIfExists">Minimum ViFindRsrc() return value if the instrument has a defined alias.</param>
        /// <returns>VISA status</returns>
        /// <note>
        /// Match the VISA resource manager object defined in:
        /// NI VISA USER SPECIFICATION 3.0 SECTION 4.16.3.
        /// According to the Agilent VISA C related version this routine only works with a session ID.
        /// </note>
        public virtual int ViParseRsrcEx( // Five  Class elements of  discoverable resource.
            int sesn, string desc, ref short intfType, ref short intfNum, ref StringBuilder rsrcClass, ref StringBuilder expandedUnaliasedName, ref StringBuilder aliasIfExists)
        {
            // The ref shorts and StringBuilders come back only when the call completes. On failure
            // they keep the caller's values, so set them before the call if old values must not
            // pass for results.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            try
            {
                status = this.RemoteLibraryObject.ViParseRsrcEx(sesn, desc, ref intfType, ref intfNum, ref rsrcClass, ref expandedUnaliasedName, ref aliasIfExists);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViParseRsrcEx");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA ViGetAttribute() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined Name of attribute whose current state is returned from the Resource Manager based on client session asking for state.</param>
        /// <param name="attrValue">Byte size value of  attribute requested. </param>
        /// <returns>VISA status</returns>
        /// <remarks> Overloaded. Client asking for current Resource Manager byte attribute value to be returned.
        /// VI_ERROR_SYSTEM_ERROR will be returned when in doubt. </remarks>
        public virtual int ViGetAttribute(int vi, int attrName, out byte attrValue)
        {
            // attrValue is 0 on failure, which can also be a real attribute value. Only the status
            // tells them apart.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            attrValue = 0;

            try
            {
                status =  this.RemoteLibraryObject.ViGetAttribute(vi, attrName, out attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViGetAttribute");
                }
            }
            return status;
        }

        /// <summary>
        /// Custom CS version of VISA ViGetAttribute() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined Name of attribute whose current state is returned from the Resource Manager based on client session asking for state.</param>
        /// <param name="attrValue">Short size value of  attribute requested. </param>
        /// <returns>VISA status</returns>
        /// <remarks>Overloaded. Client asking for current Resource Manager short attribute value to be returned.
        /// VI_ERROR_SYSTEM_ERROR will be returned when in doubt. </remarks>
        public virtual int ViGetAttribute(int vi, int attrName, out short attrValue)
        {
            // Failure retVal
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // Same rule as the byte overload: a failed call gives 0 here.
            attrValue = 0;

            try
            {
                result = this.RemoteLibraryObject.ViGetAttribute(vi, attrName, out attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViGetAttribute");
                }
            }

            return result;
        }
      
        /// <summary>
        /// Custom CS version of VISA ViGetAttribute() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined Name of attribute whose current state is returned from the Resource Manager based on client session asking for state.</param>
        /// <param name="attrValue">Integer size value of  attribute requested. </param>
        /// <returns>VISA status</returns>
        /// <remarks> Overloaded. Client asking for current Resource Manager Integer attribute value to be
        /// returned. VI_ERROR_SYSTEM_ERROR will be returned when in doubt.
        /// </remarks>
        public virtual int ViGetAttribute(int vi, int attrName, out int attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // Same rule: a failed call gives 0 here.
            attrValue = 0;

            try
            {
                status = this.RemoteLibraryObject.ViGetAttribute(vi, attrName, out attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViGetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA ViGetAttribute() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined Name of attribute whose current state is returned from the Resource Manager based on client session asking for state.</param>
        /// <param name="attrValue">String size value of  attribute requested.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Overloaded. Client asking for current Resource Manager string attribute value to be
        /// returned. VI_ERROR_SYSTEM_ERROR will be returned when in doubt.
        /// </remarks>
        public virtual int ViGetAttribute(int vi, int attrName, ref StringBuilder attrValue)
        {
            // Failure retVal
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            // attrValue is not reset. On failure it still refers to the caller's StringBuilder
            // with its previous contents.
            try
            {
                status = this.RemoteLibraryObject.ViGetAttribute(vi, attrName, ref attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViGetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        ///  Custom CS version of VISA ViSetAttributeg() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined attribute name that registry resource manager client wants to have set.</param>
        /// <param name="attrValue">Byte value of attribute the registry resource manager client session wants to have set.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Overloaded. Client asking for setting byte Resource Manager attribute value.
        /// VI_ERROR_SYSTEM_ERROR will be returned when in doubt. </remarks>
        public virtual int ViSetAttribute(int vi, int attrName, byte attrValue)
        {
            // The set overloads forward the value unchanged. The argument's type picks the byte,
            // short or int server overload, so an uncast literal such as 1 selects the int
            // version.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.ViSetAttribute(vi, attrName, attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViSetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA ViSetAttributeg() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined attribute name that registry resource manager client wants to have set.</param>
        /// <param name="attrValue">Short value of attribute the registry resource manager client session wants to have set.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Overloaded. Client asking for setting short Resource Manager attribute value.
        /// VI_ERROR_SYSTEM_ERROR will be returned when in doubt. </remarks>
        public virtual int ViSetAttribute(int vi, int attrName, short attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.ViSetAttribute(vi, attrName, attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViSetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        ///  Custom CS version of VISA ViSetAttributeg() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="attrName">Agilent defined attribute name that registry resource manager client wants to have set.</param>
        /// <param name="attrValue">Integer value of attribute the registry resource manager client session wants to have set.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Overloaded. Client asking for setting whole number Resource Manager attribute value.
        /// VI_ERROR_SYSTEM_ERROR will be returned when in doubt. </remarks>
        public virtual int ViSetAttribute(int vi, int attrName, int attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.ViSetAttribute(vi, attrName, attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViSetAttribute");
                }
            }
 
            return status;
        }

        /// <summary>
        ///  Custom CS version of VISA ViRead() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="buffer">Byte array of data returned by Read operation.</param>
        /// <param name="count">Maximum numbers of bytes client wishes to read.</param>
        /// <param name="retCount">Number of bytes returned by the read operation </param>
        /// <returns>VISA status</returns>
        /// <remarks> Overloaded. Accesses read server process method. Fills in client buffer of given length returning
        /// count of elements read and VISA status. Perform executes VISA operations on session. Using NI
        /// VISA 5.3.1 and AVISA V2 specifications. </remarks>
        public virtual int ViRead(int vi, ref byte[] buffer, int count, out int retCount)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // retCount is 0 on failure, so a caller that reads buffer up to retCount reads
            // nothing. The buffer comes back from the server only on a completed call and may then
            // be a different array.
            retCount = 0; // return value

            try
            {
                status = this.RemoteLibraryObject.ViRead(vi, ref buffer, count, out retCount);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViRead");
                }
            }

            return status;
        }
      
        /// <summary>
        ///  Custom CS version of VISA ViRead() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="asciiResults">String value of data returned by Read operation.</param>
        /// <param name="maxCount">Maximum numbers of bytes client wishes to read.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Overloaded. Accesses read server process method. Fills in client buffer of given length
        /// returning text input read string and VISA status. Perform executes VISA operations on session.
        /// Using NI VISA 5.3.1 and AVISA V2 specifications. </remarks>
        public virtual int ViRead(int vi, out string asciiResults, int maxCount)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // Empty, not null, on failure.
            asciiResults = string.Empty;

            try
            {
                status = this.RemoteLibraryObject.ViRead(vi, out asciiResults, maxCount);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViRead");
                }
            }
            
            return status;
        }
        
        /// <summary>
        /// Custom CS version of VISA ViWrite() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="buffer">Byte array that specifies the command to send to the instrument.</param>
        /// <param name="count">Number of bytes to send to the instrument.</param>
        /// <param name="retCount">Number of bytes actually sent to the instrument.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Overloaded. Accesses write server process method. Writes data of given length from buffer to
        /// resource in the resource manager. Implements NI VISA 5.3.1 and AVISA V2 specifications. Debug Log
        /// errors </remarks>
        public virtual int ViWrite(int vi, byte[] buffer, int count, out int retCount)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // buffer goes only to the server, so it is not passed by ref. retCount 0 on failure
            // means no bytes are known to have been sent.
            retCount = 0;

            try
            {
                status = this.RemoteLibraryObject.ViWrite(vi, buffer, count, out retCount);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViWrite");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA ViPrintf() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="writeFmt">Variable input control string to control instrument.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Overloaded. Accesses write server process method. Writes data to resource in the resource
        /// manager. Implements NI VISA 5.3.1 and AVISA V2 specifications. Debug Log errors </remarks>
        public virtual int ViPrintf(int vi, string writeFmt)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                // writeFmt reaches the server as it is; no formatting is done on this side.
                result = this.RemoteLibraryObject.ViPrintf(vi, writeFmt);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViPrintf");
                }
            }

            return result;
        }

        /// <summary>
        /// Custom CS version of VISA ViStatusDesc() routine.
        /// </summary>
        /// <param name="vi">Defined resource that is being handled.</param>
        /// <param name="status">Variable input for desc.</param>
        /// <param name="desc">Char pointer for  description.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Specification Matching RM VISA 3.0 Section 4.16.20. </remarks>
        public virtual int ViStatusDesc(int vi, int status, ref StringBuilder desc)
        {
            // status is the code to describe, and result is this call's own status. On failure
            // desc keeps its previous contents.
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                result = this.RemoteLibraryObject.ViStatusDesc(vi, status, ref desc);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.ViStatusDesc");
                }
            }

            return result;
        }

        /// <summary>
        /// Custom CS version of VISA AgViOpenDefaultRM() routine.
        /// </summary>
        /// <param name="session">Client ID  of the resource manager.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Initializes the  interface monitoring operation of the  resource manager and ties together
        /// manage the interface. Establishes the monitoring of channel used for each device identified by the
        /// Find call. Agilent AVISA call under NI VISA 5.3.1 specification. Handles exception to state that
        /// the VISA framework cannot be found on this system. </remarks>
        public virtual int AgViOpenDefaultRM(out int session)
        {
            // Same as ViOpenDefaultRM: session is 0 on failure, and a missing native library
            // becomes VI_ERROR_NLOADED below.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            session = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViOpenDefaultRM(out session);
            }
            catch (System.DllNotFoundException e)
            {
                status = (int)ViConstants.VI_ERROR_NLOADED;

                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViOpenDefaultRM");
                }
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViOpenDefaultRM");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA AgViOpen() routine.
        /// </summary>
        /// <param name="sesn">Client ID  of the resource manager.</param>
        /// <param name="viDesc">Driver Address that is being handled.</param>
        /// <param name="mode">How VISA session is used by client.</param>
        /// <param name="timeout">Timeout value of the default resource manager.</param>
        /// <param name="vi">visi ID.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Opens a session to the specified resource. AVISA call under NI VISA 5.3.1 specification.
        /// Return status indicating if a session value of  sesn was able to open the resource found from
        /// resource on GPIB for instrument associated with the  client when starting the VISA session. </remarks>
        public virtual int AgViOpen(int sesn, string viDesc, int mode, int timeout, out int vi)
        {
            // vi is 0 on failure, as in ViOpen.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            vi = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViOpen(sesn, viDesc, mode, timeout, out vi);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViOpen");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA AgViClose() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Close instrument driver session and all subobjects defined by the session of the client.
        /// Matches the C++ source for this AVISA call under NI VISA 5.3.1 and  Agilent VISA V2 specification.
        /// </remarks>
        public virtual int AgViClose(int vi)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.AgViClose(vi);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViClose");
                }
            }

            // Closed Open session status returned
            return status;
        }

        /// <summary>
        /// Custom CS version of VISA AgViFindRsrc() routine.
        /// </summary>
        /// <param name="sesn">VISA infrastructure ID</param>
        /// <param name="expr">Client search resource request expression.</param>
        /// <param name="vi">For the find list and the first element in list of matching resources.</param>
        /// <param name="retCount">Number of matching  resources found.</param>
        /// <param name="desc">Client variable for client/resource manager description of the discoverable
        /// resources.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// Queries a VISA system to locate the resources associated with a specified interface and return
        /// resource manager client information for session sesn. AVISA call under NI VISA 5.3.1 specification.
        /// Returns find status indicating if VISA framework knows of any resources or client. 
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViFindRsrc(int sesn, string expr, out int vi, out int retCount, ref StringBuilder desc)
        {
            // Most likely result unless status set.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // As in ViFindRsrc, zeroed outputs on failure make a retCount-driven loop run no
            // times.
            vi = 0;
            retCount = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViFindRsrc(sesn, expr, out vi, out retCount, ref desc);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViFindRsrc");
                }
            }

            return status;
        }

        /// <summary>
        /// Called after client  viFindRsrc to enumerate additional matching resources. Queries a VISA
        /// system to locate the next resource specified by the list referenced by the vi handle.
        /// </summary>
        /// <param name="vi">VISA per client unique ID handle from viFindRsrc()</param>
        /// <param name="desc">Client variable for client/resource manager description of the discoverable
        /// resources.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Returns find status indicating if VISA framework knows of any resources for client.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value</remarks>
        public virtual int AgViFindNext(int vi, ref StringBuilder desc)
        {
            // desc keeps the previous match on failure; check the status first.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.AgViFindNext(vi, ref desc);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViFindNext");
                }
            }

            return status;
        }

        /// <summary>
        ///  Custom CS version of VISA AgViParseRsrcEx() routine.
        /// </summary>
        /// <param name="sesn">VISA infrastructure ID.</param>
        /// <param name="desc">Resource string to parse.</param>
        /// <param name="intfType">Minimum description need to determine a resource is discoverable.</param>
        /// <param name="intfNum">The interface instance number can range from 0 to 7.</param>
        /// <param name="rsrcClass">The Resource class refers to the resource type: Classes are named "GPIB0::board"  & all other are "INST0::instr".</param>
        /// <param name="expandedUnaliasedName">Reformatted client version based on ViFindRsrc(). </param>
        /// <param name="aliasIfExists">Minimum ViFindRsrc() return value if the instrument has a defined alias.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// Parses viFindRsrc() style strings to get class element strings. AVISA call under NI VISA 5.3.1.
        /// </remarks>
        public virtual int AgViParseRsrcEx(                  // Five  Class elements of  discoverable resource.
            int sesn, string desc, ref short intfType, ref short intfNum, ref StringBuilder rsrcClass, ref StringBuilder expandedUnaliasedName, ref StringBuilder aliasIfExists)
        {
            // On failure the ref outputs keep the caller's values, as in ViParseRsrcEx.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                // NOTE: typical return string is INSTR2::13::INSTR, or GPIB0::8::INSTR or USB0::-1::0957::0507::MY47011514::0::INSTR
                status = this.RemoteLibraryObject.AgViParseRsrcEx(sesn, desc, ref intfType, ref intfNum, ref rsrcClass, ref expandedUnaliasedName, ref aliasIfExists);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViParseRsrcEx");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA AgViGetAttribute() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="attrName">Name of attribute.</param>
        /// <param name="attrValue">Byte attribute value gotten.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// Return a single resource manager attribute.  Using NI VISA 5.3.1 and AVISA V2 specifications.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViGetAttribute(int vi, int attrName, out byte attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // A failed get gives 0, which only the status separates from a real 0.
            attrValue = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViGetAttribute(vi, attrName, out attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViGetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        ///  Custom CS version of VISA AgViGetAttribute() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="attrName">Name of attribute.</param>
        /// <param name="attrValue">Short attribute value gotten.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// Return a single resource manager attribute.  Using NI VISA 5.3.1 and Agilent VISA V2 specifications.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViGetAttribute(int vi, int attrName, out short attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            attrValue = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViGetAttribute(vi, attrName, out attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViGetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA AgViGetAttribute() routine.
        /// </summary>
        /// <param name="vi"> ID defining variable for resource client in VISA system.</param>
        /// <param name="attrName">Name of attribute.</param>
        /// <param name="attrValue">Int attribute value gotten.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// Return a single resource manager attribute.  Using NI VISA 5.3.1 and Agilent AVISA V2 specifications.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViGetAttribute(int vi, int attrName, out int attrValue)
        {
            // Most likely result unless status set.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            attrValue = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViGetAttribute(vi, attrName, out attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViGetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        ///  Custom CS version of VISA AgGetAttribute() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="attrName">Name of attribute.</param>
        /// <param name="attrValue">String attribute value gotten.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        ///  Return a single resource manager attribute.  Using NI VISA 5.3.1 and Agilent AVISA
        /// V2 specifications. VI_ERROR_SYSTEM_ERROR is the default
        /// result unless status returns another value
        /// </remarks>
        public virtual int AgViGetAttribute(int vi, int attrName, ref StringBuilder attrValue)
        {
            // Most likely result unless status set.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                // As in the string ViGetAttribute, the caller's StringBuilder is left as it was on
                // failure.
                status = this.RemoteLibraryObject.AgViGetAttribute(vi, attrName, ref attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViGetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        ///  Custom CS version of the VISA AgViSetAttribute() routine.
        /// </summary>
        /// <param name="vi">VISI ID.</param>
        /// <param name="attrName">Attribute identification.</param>
        /// <param name="attrValue">Resource manager set byte attribute value request.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Set single CS Resource Manager byte attribute based on the input  attribute
        /// identification and value. Using NI VISA 5.3.1 and Agilent AVISA V2 specifications.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViSetAttribute(int vi, int attrName, byte attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.AgViSetAttribute(vi, attrName, attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViSetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of the VISA AgViSetAttribute() routine.
        /// </summary>
        /// <param name="vi">VISI ID.</param>
        /// <param name="attrName">Attribute identification.</param>
        /// <param name="attrValue">Resource manager set short attribute value request.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Set single CS Resource Manager short attribute based on the input  attribute identification and value.
        /// Using NI VISA 5.3.1 and Agilent AVISA V2 specifications.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViSetAttribute(int vi, int attrName, short attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.AgViSetAttribute(vi, attrName, attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViSetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of the VISA AgViSetAttribute() routine.
        /// </summary>
        /// <param name="vi">VISI ID.</param>
        /// <param name="attrName">Attribute identification.</param>
        /// <param name="attrValue">Resource manager set integer attribute value request.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Set single CS Resource Manager quantity of type integer attribute based on the input
        /// attribute identification and value. Using NI VISA 5.3.1 and Agilent AVISA V2 specifications.
        /// VI_ERROR_SYSTEM_ERROR is the default result unless status returns another value
        /// </remarks>
        public virtual int AgViSetAttribute(int vi, int attrName, int attrValue)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.AgViSetAttribute(vi, attrName, attrValue);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViSetAttribute");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of the VISA AgViRead() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="buffer">Data returned by Read operation.</param>
        /// <param name="count">bytes read from discoverable resource</param>
        /// <param name="retCount">Number of bytes returned by the read operation.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Read binary resultsbased on client specified byte array size  and maximum number of bytes to
        /// read.Using NI VISA 5.3.1 and Agilent AVISA V2 specifications; 100% matching the VISA/Agilent AVISA
        /// definitions of sesn resource manager calls on CS version. </remarks>
        public virtual int AgViRead(int vi, ref byte[] buffer, int count, out int retCount)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // Same as ViRead: retCount 0 on failure, and the buffer is replaced only on a
            // completed call.
            retCount = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViRead(vi, ref buffer, count, out retCount);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViRead");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of the VISA AgViRead() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="asciiResults">Text results returned by Read operation</param>
        /// <param name="maxCount">maximum number of bytes returned in asciiResults</param>
        /// <returns>VISA status</returns>
        /// <remarks>Read SCPI instrument string input to asciiResults[] up to maxCount bytes / resource .
        /// Using NI VISA 5.3.1 and Agilent AVISA V2 specifications; 100% matching the VISA/Agilent AVISA definitions
        /// of sesn resource manager calls on CS version. </remarks>
        public virtual int AgViRead(int vi, out string asciiResults, int maxCount)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // Empty, not null, on failure.
            asciiResults = string.Empty;

            try
            {
                status = this.RemoteLibraryObject.AgViRead(vi, out asciiResults, maxCount);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViRead");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of the VISA AgViWrite() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="buffer">Data that specifies the command to send to the instrument.</param>
        /// <param name="count">Number of bytes to send to the instrument.</param>
        /// <param name="retCount">Number of bytes actually sent to the instrument.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Write data to discoverable resource.Using NI VISA 5.3.1 and Agilent AVISA V2 specifications; 100%
        /// matching the VISA/Agilent AVISA definitions of sesn resource manager calls on CS version. </remarks>
        public virtual int AgViWrite(int vi, byte[] buffer, int count, out int retCount)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // The buffer is sent one way; retCount 0 on failure.
            retCount = 0;

            try
            {
                status = this.RemoteLibraryObject.AgViWrite(vi, buffer, count, out retCount);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViWrite");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of the VISA AgViPrintf() routine.
        /// </summary>
        /// <param name="vi">VISA event object.</param>
        /// <param name="writeFmt">Writer format control string.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Writes data to resource in the resource manager. Matches AVISA call under NI VISA 5.3.1 3.0
        /// specification; 100% matching the VISA/Agilent AVISA definitions of sesn resource manager calls on
        /// CS version. </remarks>
        public virtual int AgViPrintf(int vi, string writeFmt)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.AgViPrintf(vi, writeFmt);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViPrintf");
                }
            }

            return status;
        }

        /// <summary>
        /// Custom CS version of VISA AgViStatusDesc() routine.
        /// </summary>
        /// <param name="vi">VISA event object</param>
        /// <param name="status">Input variable for desc.</param>
        /// <param name="desc">VISA error description returned.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Match the VISA resource manager object defined in NI VISA USER SPECIFICATION 3.0 SECTION
        /// 4.16.20. </remarks>
        public virtual int AgViStatusDesc(int vi, int status, ref StringBuilder desc)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                result = this.RemoteLibraryObject.AgViStatusDesc(vi, status, ref desc);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.AgViStatusDesc");
                }
            }

            return result;
        }


        /// <summary>
        /// VISACM_CS Backing Store Level IVI.NET driver wrapper.
        /// </summary>
        /// <returns>VISA status</returns>
        /// <remarks> Called by indirectly a CS client when it wants the Hub to load it's resource hanlder database
        /// into Hub memory.</remarks>
        public virtual int VISACM_Initialize()
        {
            // No state records whether initialization succeeded. Each later VISACM call is
            // forwarded regardless.
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_Initialize();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_Initialize");
                }
            }
            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_Close in VISACSLibrary.dll.
        /// </summary>
        /// <returns>VISA status</returns>
        /// <remarks> May not be needed in the CS client / Single Process Remote Code.</remarks>
        public virtual int VISACM_Close()
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_Close();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_Close");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_SetStoreConflictsOnly in VISACSLibrary.dll.
        /// </summary>
        /// <param name="storeConflicts">Boolean described in NI VISA 5.3.1 SPECIFICATIONS agvisa.pdf</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.1. </remarks>
        public virtual int VISACM_SetStoreConflictsOnly(short storeConflicts)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_SetStoreConflictsOnly(storeConflicts);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_SetStoreConflictsOnly");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetStoreConflictsOnly in VISACSLibrary.dll.
        /// </summary>
        /// <param name="conflictSetting">Boolean described in NI VISA 5.3.1 SPECIFICATIONS agvisa.pdf</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.1 pdf look in bin directory of VISA</remarks>
        public virtual int VISACM_GetStoreConflictsOnly(out short conflictSetting)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // conflictSetting is 0 on failure, so a failed query looks like the setting being off
            // unless the status is checked.
            conflictSetting = 0;

            try
            {
                status = this.RemoteLibraryObject.VISACM_GetStoreConflictsOnly(out conflictSetting);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetStoreConflictsOnly");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetConflictTableFilename in VISACSLibrary.dll.
        /// </summary>
        /// <param name="filename">Formal filename used by TF Resource layer loads VisaConflicts.txt by default.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.2. </remarks>
        public virtual int VISACM_GetConflictTableFilename(ref StringBuilder filename)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_GetConflictTableFilename(ref filename);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetConflictTableFilename");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetResourceCount in VISACSLibrary.dll.
        /// </summary>
        /// <param name="numberRsrcs">Output contains how many resource groups currently in the conflict
        /// table.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.3. pdf look in bin directory of VISA</remarks>
        public virtual int VISACM_GetResourceCount(out int numberRsrcs)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // numberRsrcs is 0 on failure, so a loop over indexes 0 to numberRsrcs - 1 makes no
            // calls.
            numberRsrcs = 0;

            try
            {
                result = this.RemoteLibraryObject.VISACM_GetResourceCount(out numberRsrcs);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetResourceCount");
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_ClearResourceHandlersFromTable in VISACSLibrary.dll.
        /// </summary>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.4. pdf look in bin directory of VISA</remarks>
        public virtual int VISACM_ClearResourceHandlersFromTable()
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_ClearResourceHandlersFromTable();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_ClearResourceHandlersFromTable");
                }
            }

            return status;
        }

        /// <summary>
        /// VISACM_CreateHandler Not a standard in NI VISA 5.3.1 viconfig.dll API for VISA Config Manager.
        /// </summary>
        /// <param name="interfaceType">IVI instrument class type enumeration.</param>
        /// <param name="interfaceNumber">IVI instrument number.</param>
        /// <param name="sessionType">VISI,VXI session category.</param>
        /// <param name="guid_SRM">Based on Resource Provider catalog GUID.</param>
        /// <param name="conflictHandlerType">Conflict status below.</param>
        /// <param name="comments">User comments appearing when RightClick Properties is occurring.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.5. Lab LAN client to host may not require
        /// this. </remarks>
        public virtual int VISACM_CreateHandler(short interfaceType, short interfaceNumber, string sessionType, string guid_SRM, short conflictHandlerType, string comments)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_CreateHandler(interfaceType, interfaceNumber, sessionType, guid_SRM, conflictHandlerType, comments);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_CreateHandler");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_DeleteHandler in VISACSLibrary.dll.
        /// </summary>
        /// <param name="interfaceType">Enumerated IVI class instrument type.</param>
        /// <param name="interfaceNumber">IVI class instrument location number.</param>
        /// <param name="sessionType">VISI  or VXI instrument session type.</param>
        /// <param name="guid_SRM">4a.4b.4x IEEE-1394 syntax for unique device identification.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Activated by manual edit selection at the cmd cursor. NI VISA USER SPECIFICATION, Revision
        /// 3.0, Section 4.29.6.</remarks>
        public virtual int VISACM_DeleteHandler(short interfaceType, short interfaceNumber, string sessionType, string guid_SRM)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                result = this.RemoteLibraryObject.VISACM_DeleteHandler(interfaceType, interfaceNumber, sessionType, guid_SRM);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_DeleteHandler");
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_DeleteHandlerByGUID in VISACSLibrary.dll.
        /// </summary>
        /// <param name="guid_SRM">Takes a GUID for the host identification versus use the driver identification.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.7.</remarks>
        public virtual int VISACM_DeleteHandlerByGUID(string guid_SRM)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_DeleteHandlerByGUID(guid_SRM);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_DeleteHandlerByGUID");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_DeleteResourceByIndex in VISACSLibrary.dll.
        /// </summary>
        /// <param name="resourceIndex">selected by GUI taken from iterator of the resources being iterated.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Deletes an IVI class instrument type, instrument location number, session type, GUID tuple 
        /// from resourceIndex selected by GUI taken from iterator of the resources being iterated. NI VISA USER
        /// SPECIFICATION, Revision 3.0, Section 4.29.8.</remarks>
        public virtual int VISACM_DeleteResourceByIndex(int resourceIndex)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_DeleteResourceByIndex(resourceIndex);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_DeleteResourceByIndex");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_FindChosenHandler in VISACSLibrary.dll.
        /// </summary>
        /// <param name="interfaceType">IVI class instrument type.</param>
        /// <param name="interfaceNumber">IVI class instrument location number.</param>
        /// <param name="sessionType">VISI or VXI instrument session type.</param>
        /// <param name="guid_SRM">this is nice for chaining a call</param>
        /// <param name="conflictHandlerType">integer, taken from VISACM_CONFLICT_VALUE_TYPE</param>
        /// <returns>VISA status</returns>
        /// <remarks>Called by FindRsrc() internals of Resource Layer. NI VISA USER SPECIFICATION, Revision 3.0,
        /// Section 4.29.9.</remarks>
        public virtual int VISACM_FindChosenHandler(short interfaceType, short interfaceNumber, string sessionType, ref StringBuilder guid_SRM, out short conflictHandlerType)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            conflictHandlerType = 0;

            try
            {
                result = this.RemoteLibraryObject.VISACM_FindChosenHandler(interfaceType, interfaceNumber, sessionType, ref guid_SRM, out conflictHandlerType);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_FindChosenHandler");
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_QueryResource in VISACSLibrary.dll.
        /// </summary>
        /// <param name="resourceIndex">Internal referernce to resource table.</param>
        /// <param name="interfaceType">IVI class instrument type.</param>
        /// <param name="interfaceNumber">IVI class instrument location number.</param>
        /// <param name="sessionType">VISI  or VXI session type.</param>
        /// <param name="numHandlers">Current count of handler associated with the resource.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.10.
        /// </remarks>
        public virtual int VISACM_QueryResource(int resourceIndex, out short interfaceType, out short interfaceNumber, ref StringBuilder sessionType, out short numHandlers)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // All three short outputs are 0 on failure. sessionType keeps the caller's
            // StringBuilder and contents.
            interfaceType = 0;
            interfaceNumber = 0;
            numHandlers = 0;

            try
            {
                result = this.RemoteLibraryObject.VISACM_QueryResource(resourceIndex, out interfaceType, out interfaceNumber, ref sessionType, out numHandlers);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_QueryResource");
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_QueryResourceHandler in VISACSLibrary.dll.
        /// </summary>
        /// <param name="resourceIndex">Points to a resource in the table.</param>
        /// <param name="handlerIndex">Points to the handler at that resource.</param>
        /// <param name="guid_SRM">Great for chaining.</param>
        /// <param name="conflictHandlerType">Enumerator below.</param>
        /// <param name="comments">User comments found in RightClick of Properties.</param>
        /// <returns>VISA status</returns>
        /// <remarks>
        /// This call returns all the handlers for a resource at the resource index.
        /// guid_SRM is great for chaining. Enumeration of  conflictHandlerType for integer
        /// retrieved from VISACM_CONFLICT_VALUE_TYPE. NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.11.
        /// </remarks>
        public virtual int VISACM_QueryResourceHandler(int resourceIndex, int handlerIndex, ref StringBuilder guid_SRM, out short conflictHandlerType, ref StringBuilder comments)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // conflictHandlerType is 0 on failure. guid_SRM and comments keep their previous
            // contents.
            conflictHandlerType = 0;

            try
            {
                result = this.RemoteLibraryObject.VISACM_QueryResourceHandler(resourceIndex, handlerIndex, ref guid_SRM, out conflictHandlerType, ref comments);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_QueryResourceHandler");
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetVisaPreferred in VISACSLibrary.dll.
        /// </summary>
        /// <param name="guid_SRM">Finds the preferred resource layer handler in a match regex.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.12.</remarks>
        public virtual int VISACM_GetVisaPreferred(ref StringBuilder guid_SRM)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_GetVisaPreferred(ref guid_SRM);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetVisaPreferred");
                }
            }
            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_SetVisaPreferred in VISACSLibrary.dll.
        /// </summary>
        /// <param name="guid_SRM">Finds the preferred resource layer handler in a match regex.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.13.</remarks>
        public virtual int VISACM_SetVisaPreferred(string guid_SRM)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_SetVisaPreferred(guid_SRM);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_SetVisaPreferred");
                }
            }

            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetInstalledVisaCount in VISACSLibrary.dll.
        /// </summary>
        /// <param name="numberOfVisas">Number of installed VISA implementations.</param>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.14.</remarks>
        public virtual int VISACM_GetInstalledVisaCount(out int numberOfVisas)
        {

            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // numberOfVisas is 0 on failure, so a loop over installed entries makes no calls.
            numberOfVisas = 0;

            try
            {
                result = this.RemoteLibraryObject.VISACM_GetInstalledVisaCount(out numberOfVisas);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetInstalledVisaCount");
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetInstalledVisa in VISACSLibrary.dll.
        /// </summary>
        /// <param name="index">this is a considered a client selector index.</param>
        /// <param name="vendorID">uses a  service request identifier.</param>
        /// <param name="guid_SRM">Variable used for repeated service requests.</param>
        /// <param name="visaPathLocation">Agilent\VISA is the highest level file directory of the well-defined platform instance.</param>
        /// <param name="visaFriendlyName">Friendly name registered with the host's Windows OS.</param>
        /// <param name="comments">Written by the VISA framework designers.</param>
        /// <returns>VISA status</returns>
        /// <remarks>This support matches the CDE from V2-V5.3.1 of NI VISA (example VendorID 367 is Agilent).</remarks>
        public virtual int VISACM_GetInstalledVisa(int index, out short vendorID, ref StringBuilder guid_SRM, ref StringBuilder visaPathLocation, ref StringBuilder visaFriendlyName, ref StringBuilder comments)
        {
            int result = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // vendorID is 0 on failure. The StringBuilders keep their previous contents.
            vendorID = 0;

            try
            {
                result = this.RemoteLibraryObject.VISACM_GetInstalledVisa(index, out vendorID, ref guid_SRM, ref visaPathLocation, ref visaFriendlyName, ref comments);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetInstalledVisa");
                }
            }
            return result;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetVisaEnabled in VISACSLibrary.dll.
        /// </summary>
        /// <param name="guid_SRM">directly from the conflict file guid per resource example.</param>
        /// <param name="enabled">Returns whether the VISA is enabled.</param>
        /// <returns>VISA status</returns>
        /// <remarks> Get whether the VISA is enabled / disabled from this configuration.NI VISA USER
        /// SPECIFICATION, Revision 3.0, Section 4.29.15.</remarks>
        public virtual int VISACM_GetVisaEnabled(string guid_SRM, out short enabled)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // enabled is 0 on failure, which reads as disabled unless the status is checked.
            enabled = 0;
            try
            {
                status = this.RemoteLibraryObject.VISACM_GetVisaEnabled(guid_SRM, out enabled);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetVisaEnabled");
                }
            }
        
            return status;
        }
        
        /// <summary>
        /// Reverse Engineered VISACM_SetVisaEnabled in VISACSLibrary.dll.
        /// </summary>
        /// <param name="guid_SRM">directly from the conflict file guid per resource example.</param>
        /// <param name="enabled">Whether the VISA is to be enabled.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Set whether the VISA is enabled / disabled from this configuration.NI VISA USER
        /// SPECIFICATION, Revision 3.0, Section 4.29.16.</remarks>
        public virtual int VISACM_SetVisaEnabled(string guid_SRM, short enabled)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            
            try
            {
                status = this.RemoteLibraryObject.VISACM_SetVisaEnabled(guid_SRM, enabled);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_SetVisaEnabled");
                }
            }
        
            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_FlushConflictFile in VISACSLibrary.dll.
        /// </summary>
        /// <param name="behavior">Flush behavior.</param>
        /// <param name="fileOnDiskWasNewer">Returns whether the file on disk was newer.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Return if fileOnDiskWasNew occurred. NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.17.</remarks>
        public virtual int VISACM_FlushConflictFile(short behavior, out short fileOnDiskWasNewer)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // 0 on failure, which reads as "file on disk was not newer".
            fileOnDiskWasNewer = 0;
            
            try
            {
                status = this.RemoteLibraryObject.VISACM_FlushConflictFile(behavior, out fileOnDiskWasNewer);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_FlushConflictFile");
                }
            }
        
            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_GetIsDirty in VISACSLibrary.dll.
        /// </summary>
        /// <param name="isDirty">Returns whether the conflict table has unsaved changes.</param>
        /// <returns>VISA status</returns>
        /// <remarks>Determines why the need to flush or reload the conflict file occurred. NI VISA USER
        /// SPECIFICATION, Revision 3.0, Section 4.29.18.</remarks>
        public virtual int VISACM_GetIsDirty(out short isDirty)
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;
            // isDirty is 0 on failure, which reads as "no unsaved changes" unless the status is
            // checked.
            isDirty = 0;
        
            try
            {
                status = this.RemoteLibraryObject.VISACM_GetIsDirty(out isDirty);
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_GetIsDirty");
                }
            }
        
            return status;
        }

        /// <summary>
        /// Reverse Engineered VISACM_ReloadFile in VISACSLibrary.dll.
        /// </summary>
        /// <returns>VISA status</returns>
        /// <remarks>NI VISA USER SPECIFICATION, Revision 3.0, Section 4.29.19.</remarks>
        public virtual int VISACM_ReloadFile()
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_ReloadFile();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_ReloadFile");
                }
            }

            return status;
        }
        /// <summary>
        /// Reverse Engineered VISACM_ClearEntireTable in VISACSLibrary.dll.
        /// </summary>
        /// <returns>VISA status</returns>
        /// <remarks> Not documented for CS or VC versions of NI VISA 5.3.1.</remarks>
        public virtual int VISACM_ClearEntireTable()
        {
            int status = (int)ViConstants.VI_ERROR_SYSTEM_ERROR;

            try
            {
                status = this.RemoteLibraryObject.VISACM_ClearEntireTable();
            }
            catch (System.Exception e)
            {
                // expect an exception if we are disposing, so suppress it in that case
                if (!this.mDisposing)
                {
                    Connectivity.IoLog.Error(e.ToString(), "IORemoteClient.VISACM_ClearEntireTable");
                }
            }
        
            return status;
        }
    }

}
