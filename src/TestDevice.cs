using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Linq;

namespace Agilent.TMFramework.Connectivity
{
	public class TestDevice
	{
		/// <summary>
		/// Private, so instances come only through CreateInstance.
		/// </summary>
		private TestDevice()
		{
			Open();
		}

		private void Open()
		{
			// Closing first stops a second Open from leaking the earlier session.
			Close();

			// When the remote client is not open, m_drmSession stays 0 and later calls run with
			// that value.
			if( IORemoteClient.RemoteClientOpen() ) {
			    IORemoteClient.RemoteClient.Sicl_read_hw_info();
			    IORemoteClient.RemoteClient.AgViOpenDefaultRM(out m_drmSession);
			}

		}

        /// <summary>
        /// Returns null when the remote client is not open.
        /// </summary>
        public static TestDevice CreateInstance()
        {
            var instance = new TestDevice();
            if (!instance.Ready)
                instance = null;
            return instance;
        }
		/// <summary>
		/// The finalizer closes the resource-manager session. Close tolerates a session that is
		/// already closed.
		/// </summary>
		~TestDevice()
		{
			Close();
		}
		public int DrmSession
		{
			get
			{
				return m_drmSession;
			}
		}

		public int ConnectionTimeoutMs
		{
			get
			{
				return m_connectionTimeoutMs;
			}
			set
			{
				m_connectionTimeoutMs = value;
			}
		}

		/// <summary>
		/// Test whether an instrument is present at the specified address. This must be a valid VISA (or IO Libraries) address.
		/// </summary>
		public TestStatus IsInstrumentPresent( string visaAddress)
		{
			return IsInstrumentPresent(visaAddress, m_connectionTimeoutMs);
		}
		
		/// <summary>
		/// Test whether an instrument is present at the specified address. This must be a valid VISA (or IO Libraries) address.
		/// </summary>
		public TestStatus IsInstrumentPresent(string visaAddress, int connectionTimeoutMs)
		{
			TestStatus	result = TestStatus.Unknown;

			try {
					
				// Each instance should manage a single Sicl session. 
				// This way, there is no need to keep opening sessions, which is time consuming...
				// If this is a "TestDevice" instance for remote instruments, open a connection to the target instrument
				// so we can read the interface parameters.

				SetConnectionTimeout(visaAddress, connectionTimeoutMs);

				System.Text.StringBuilder addr = new System.Text.StringBuilder(visaAddress, 1024);
				int err = IORemoteClient.RemoteClient.AgViGetAttribute(this.m_drmSession, 268402739, ref addr);
				if (err != 0)
				{
					System.Text.StringBuilder description = new System.Text.StringBuilder(1024);
					IORemoteClient.RemoteClient.AgViStatusDesc(this.m_drmSession, err, ref description);
					string visaError = description.ToString();
				}

				// A positive err passes this check but reaches the default case of the switch
				// below, giving ResourceNotFound.
				if (err >= 0)
				{
					VisaInfo visaInfo = new VisaInfo(visaAddress);
					// SOCKET addresses skip the session checks and go straight to the err switch.
					if ((visaInfo.ResourceClass != VisaResourceClass.SOCKET) && (visaInfo.ResourceClass != VisaResourceClass.INSTR))
					{
						return TestStatus.NotInstrument;
					}
					else if (visaInfo.ResourceClass == VisaResourceClass.INSTR)						// "INSTR"
					{

						int instrumentSession = 0;
						int identity = 0;
						// Preset to 2 so that when identity is 0 the session-type query is
						// skipped. sesTypeTest then stays 0 and the check below passes.
						int sesType = 2;
						int sesTypeTest = 0;

						int openErr = IORemoteClient.RemoteClient.AgViOpen(this.m_drmSession, visaAddress, 0, 0, out instrumentSession);
						if (openErr >= 0)
						{
							// Check SICL error status to see if session is ok.
							IORemoteClient.RemoteClient.AgViGetAttribute(instrumentSession, 268402697, out identity);
							if (identity > 0)
							{
								sesTypeTest = IORemoteClient.RemoteClient.SiclIgetsesstype(identity, ref sesType);
							}

							// The probe session is closed before any decision, so the early
							// returns below leak nothing.
							IORemoteClient.RemoteClient.AgViClose(instrumentSession);
							// Only TCPIP addresses get the remote-name fallback. Other interface
							// types continue to the err switch.
							if (sesTypeTest != 0)
							{
								if (visaInfo.InterfaceType == VisaInterfaceType.TCPIP)
								{
									// Checks for a 'remote name'

									if (visaInfo.ParamArray.Length >= 2)
									{
										// Examine the 'remote name' at index 1
										var remoteName = visaInfo.ParamArray[1].ToLower();
										// "inst" names must not carry a comma, while gpib and vxi
										// names must carry one to address an instrument rather
										// than a bus.
										if (remoteName.StartsWith("inst") )
										{
											if (remoteName.IndexOf(",") >= 0)
												return TestStatus.RemoteNameNotSupported;
										}
										else if (remoteName.StartsWith("gpib") || remoteName.StartsWith("vxi"))
										{
											if (remoteName.IndexOf(",") < 0)
												return TestStatus.NotInstrument;
										}
										else
										{
											return TestStatus.RemoteNameNotSupported;
										}
									}
								}
							}
							else 
							{
								if (sesType != 2)
								{
									return TestStatus.NotInstrument;
								}
							}
						}
						else
						{
							System.Text.StringBuilder description = new System.Text.StringBuilder(1024);
							IORemoteClient.RemoteClient.AgViStatusDesc(this.m_drmSession, openErr, ref description);
							string visaError = description.ToString();
							// Any open failure maps to ResourceNotFound, whatever openErr holds.
							return TestStatus.ResourceNotFound;
						}

					}
				}

				// This switch reads err from the attribute query, not openErr.
				switch (err)
				{
					case -1073807192:
					{
						result = TestStatus.PermissionDenied;
						break;
					}

					case -1073807342:
					{
						result = TestStatus.InvalidResourceName;
						break;
					}

					case -1073807194:
					{
						result = TestStatus.CannotConnect;
						break;
					}

					case 0:
					{
						result = TestStatus.Present;
						break;
					}

					default:
					{
						result = TestStatus.ResourceNotFound;
						break;
					}
				}
			}
			catch (System.Exception ex)
			{
                IoLog.Error(ex.ToString(), "TestDevice.IsInstrumentPresent");
				// Any exception reports Unknown, not a lookup failure.
				result = TestStatus.Unknown;
			}

			return result;
		}
		
		/// <summary>
		/// Query the identity of the instrument at the specified address.
		/// </summary>
		public string IdentifyInstrument(string visaAddress)
		{
			return IdentifyInstrument(visaAddress, m_connectionTimeoutMs);
		}
		
		/// <summary>
		/// Query the identity of the instrument at the specified address.
		/// </summary>
		public string IdentifyInstrument(string visaAddress, int connectionTimeoutMs)
		{
			// Every failure path returns the empty string.
			string result = string.Empty;
			int instrumentSession = 0;

			try
			{
				SetConnectionTimeout(visaAddress, connectionTimeoutMs);

				int err = IORemoteClient.RemoteClient.AgViOpen(this.m_drmSession, visaAddress, 0, 0, out instrumentSession);
				if (err < 0)
				{
					return result;
				}

				// Only serial (ASRL prefix) and socket (SOCKET suffix) addresses get this
				// attribute set. Both tests are case-sensitive.
				if (visaAddress.StartsWith("ASRL") || visaAddress.EndsWith("SOCKET"))
				{
					IORemoteClient.RemoteClient.AgViSetAttribute(instrumentSession, 1073676344, (short) 1);
				}

				err = IORemoteClient.RemoteClient.AgViPrintf(instrumentSession, "*IDN?\n");
				if (err >= 0)
				{
					err = IORemoteClient.RemoteClient.AgViRead(instrumentSession, out result, 1024);
					if (err >= 0)
					{
						// The reply is cut at the first newline, then trailing NULs are trimmed.
						// "A,B,C\n" becomes "A,B,C".
						int pos = result.IndexOf("\n");
						if (pos >= 0)
						{
							result = result.Substring(0, pos);
						}
						result = result.TrimEnd(new char[] {'\0'});
					}
				}
				IORemoteClient.RemoteClient.AgViClose(instrumentSession);
				// Zeroing instrumentSession stops the finally block from closing the session twice. After an
				// exception, the finally block closes it.
				instrumentSession = 0;
			}
			
			catch (System.Exception ex)
			{
                IoLog.Error(ex.ToString(), "TestDevice.IdentifyInstrument");
			}
			finally
			{
				if (instrumentSession != 0)
				{
					IORemoteClient.RemoteClient.AgViClose(instrumentSession);
				}
			}

			return result;
		}
		public TestStatus IsInterfacePresent(string siclLanId, string hostName, string remoteName, VisaInterfaceType interfaceType)
		{
			return IsInterfacePresent(siclLanId, hostName, remoteName, interfaceType, m_connectionTimeoutMs);
		}
		
		/// <summary>
		/// Test whether the specified interface is present and responding. The address is built from the LAN client alias, the host name and the optional remote name.
		/// </summary>
		/// <param name="siclLanId">
		/// The alias of the remote interface as defined in the LAN Client Configuration File (lan.cfg). </param>
		/// <param name="hostName">
		/// A host name or IP address.
		/// </param>
		/// <param name="remoteName">
		/// The remote name of the LAN relay interface address, for example 'gpib0,9' or 'gpib::9'. When empty, no remote name is added.
		/// </param>
		/// <param name="interfaceType">
		/// The expected interface type. Not checked when the interfaceType is 'unknown'.
		/// </param>
		public TestStatus IsInterfacePresent(string siclLanId, string hostName, string remoteName, VisaInterfaceType interfaceType, int connectionTimeoutMs)
		{
			string siclAddress = string.Empty;
			// A null or empty remoteName drops the ":remote" part. "lan", "host", "gpib0,9" gives
			// "lan[host]:gpib0,9".
			if ((remoteName != null) && (remoteName != string.Empty))
			{
				siclAddress = string.Format("{0}[{1}]:{2}", siclLanId, hostName, remoteName);
			}
			else
			{
				siclAddress = string.Format("{0}[{1}]", siclLanId, hostName);
			}

			return IsInterfacePresent(siclAddress, interfaceType, connectionTimeoutMs);
		}
		
		/// <summary>
		/// Test whether the specified interface is present and responding.  This can accept an interface address, an instrument address, a GPIB or VXI system controller address, or an address for a system running a 'Remote' interface.
		/// </summary>
		/// <param name="siclAddress">SICL format example: gpib0,22. VISA format example: GPIB::22</param>
		/// <param name="interfaceType">
		/// The expected interface type. Not checked when the interfaceType is 'unknown'.
		/// </param>
		public TestStatus IsInterfacePresent(string siclAddress, VisaInterfaceType interfaceType)
		{
			return IsInterfacePresent(siclAddress, interfaceType, m_connectionTimeoutMs);
		}
		
		/// <summary>
		/// Test whether the specified interface is present and responding.  This can accept an interface address, an instrument address, a GPIB or VXI system controller address, or an address for a system running a 'Remote' interface.
		/// </summary>
		/// <param name="siclAddress">SICL format example: gpib0,22. VISA format example: GPIB::22</param>
		/// <param name="interfaceType">
		/// The expected interface type. Not checked when the interfaceType is 'unknown'.
		/// </param>
		public TestStatus IsInterfacePresent(string siclAddress, VisaInterfaceType interfaceType, int connectionTimeoutMs)
		{
			try
			{
				string interfaceAlias = string.Empty;
				string remoteName = string.Empty;
				int pos = siclAddress.IndexOf("[");
				// A '[' at index 0 yields no alias, so no relay timeout is sent.
				if (pos > 0)
				{
					interfaceAlias = siclAddress.Substring(0, pos);
				}
				// IndexOf returns -1 when "]:" is absent, so pos becomes 0 and remoteName stays
				// empty. For "lan[host]:gpib0,9", "]:" is at 8, so pos is 9 and the substring
				// starts just after the ':'.
				pos = (siclAddress.IndexOf("]:") + 1);
				if (pos > 0)
				{
					remoteName = siclAddress.Substring(pos + 1);
				}

				// If 'interface_alias' has been specified, then this
				// is a 'LAN' interface relay client connection request.
				// Set the 'client_timeout' value first.
				int id    = 0;
				if (interfaceAlias.Length > 0)
				{
					id = IORemoteClient.RemoteClient.SiclOpen(interfaceAlias);
				}
				// id stays 0 without an alias, so the relay timeout is only pushed for LAN relay
				// addresses.
				if (id != 0)
				{
					// Instruct the LAN Instrument Server (LAN Client relay session)
					// to update its (client-side) 'conn_time_out' value
					int[] value = {connectionTimeoutMs};
					IORemoteClient.RemoteClient.SiclIcmd(id, 393224, ref value);
					IORemoteClient.RemoteClient.SiclClose(id);
				}

				int IDRem = 0;
				VisaInterfaceType detectedType = VisaInterfaceType.unknown;
				int err = 0;

				IDRem = IORemoteClient.RemoteClient.SiclOpen(siclAddress);
				if (IDRem > 0)
				{
					int intfType = 0;
					int intfTest = IORemoteClient.RemoteClient.SiclIgetintftype(IDRem, ref intfType);

					int sesType = 1;
					int sesTest = IORemoteClient.RemoteClient.SiclIgetsesstype(IDRem, ref sesType);

					// Short time-out for the quick bus check
					IORemoteClient.RemoteClient.SiclItimeout(IDRem, 500);

					int avlbl = -1;
					err = IORemoteClient.RemoteClient.SiclIgpibbusstatus(IDRem, 3, ref avlbl);
					// When the GPIB bus-status call returns 8, the VXI wait is tried next. A
					// second 8 is treated as success, so an interface that answers both checks
					// with 8 still counts as reachable.
					if (err == 8)
					{
						err = IORemoteClient.RemoteClient.SiclIvxiwaitnormop(IDRem);
						if (err == 8)
						{
							err = 0;
						}
					}

					// The session is closed before the results are interpreted, so every return
					// below leaves nothing open.
					IORemoteClient.RemoteClient.SiclClose(IDRem);
					if (err == 0)
					{
						// A failed session-type query falls back on the remote name, where a comma
						// marks an instrument address. Otherwise the session type must be 1.
						if (sesTest != 0)
						{
							if (remoteName.ToLower().IndexOf(",") >= 0)
								return TestStatus.NotInterface;
						}
						else
						{
							if (sesType != 1)
								return TestStatus.NotInterface;
						}

						// A failed interface-type query falls back on the remote name prefix. Only
						// gpib and vxi prefixes are accepted.
						if (intfTest != 0)
						{
							if (remoteName.ToLower().StartsWith("gpib"))
							{
								detectedType = VisaInterfaceType.GPIB;
							}
							else if (remoteName.ToLower().StartsWith("vxi"))
							{
								detectedType = VisaInterfaceType.VXI;
							}
							else
							{
								return TestStatus.RemoteNameNotSupported;
							}
						}
						else
						{
							switch (intfType)
							{
								case 1:
								{
									detectedType = VisaInterfaceType.GPIB;
									break;
								}
								case 2:
								{
									detectedType = VisaInterfaceType.VXI;
									break;
								}
								case 3:
								{
									detectedType = VisaInterfaceType.ASRL;
									break;
								}
								case 9:
								{
									detectedType = VisaInterfaceType.TCPIP;
									break;
								}
								case 11:
								{
									detectedType = VisaInterfaceType.TCPIP;
									break;
								}
								case 12:
								{
									detectedType = VisaInterfaceType.USB;
									break;
								}
								case 14:
								{
									detectedType = VisaInterfaceType.RSIB;
									break;
								}
								case 16:
								{
									detectedType = VisaInterfaceType.PXI;
									break;
								}
								default:
								{
									detectedType = VisaInterfaceType.unknown;
									break;
								}
							}
						}
					}

				}
				else
				{
					err = IORemoteClient.RemoteClient.SiclIgeterrno();
				}

				// err is either a bus-check result or the open errno. Any code not listed maps to
				// ResourceNotFound. When the open fails, detectedType stays unknown.
				switch (err)
				{
					// Verify PASSED if interface type is listed as unknown or if interface type returned matches expectations
					case 0:
					{
						// A zero interfaceType skips the type check, so any detected type passes.
						if ((interfaceType != 0) && (detectedType != interfaceType))
						{
							// A 'Remote' VISA Interface may return (rsib) when we are expecting (tcpip)
							if ((detectedType == VisaInterfaceType.RSIB) && (interfaceType == VisaInterfaceType.TCPIP))
								return TestStatus.Present;
							else	// (detectedType != VisaInterfaceType.RSIB) - or - (interfaceType != VisaInterfaceType.TCPIP)
								return TestStatus.InterfaceTypeMismatch;
						}
						else
						{
							return TestStatus.Present;
						}
					}
					case 3:
					{
						return TestStatus.ResourceNotFound;
					}
					case 6:
					{
						return TestStatus.CannotConnect;
					}
					case 32:
					{
						return TestStatus.RemoteNameNotFound;
					}
					case 33:
					{
						return TestStatus.HostNotFound;
					}
					case 34:
					case 35:
					{
						return TestStatus.ProtocolNotSupported;
					}
					case 7:
					{
						return TestStatus.PermissionDenied;
					}
					default:
					{
						return TestStatus.ResourceNotFound;
					}
				}
			}
			catch (System.Exception ex)
			{
                IoLog.Error(ex.ToString(), "TestDevice.IsInterfacePresent");
			return TestStatus.Unknown;
			}	    
		}
		
		/// <summary>
		/// Set the communications wait time out value for the specified interface or instrument. Only 'remote' (TCPIP or RSIB) addresses are updated; the timeout is sent to the client-side relay session.
		/// </summary>
		/// <param name="visaAddress">SICL format example: gpib0,22. VISA format example: GPIB::22</param>
		/// <param name="timeoutMsec">Value appropriate for the instrument being accessed, in milliseconds.</param>
		public void SetConnectionTimeout(string visaAddress, int timeoutMsec)
		{
			try
			{
				string relayAddress = string.Empty;

				VisaInfo visaInfo = new VisaInfo(visaAddress);

				// Determine protocol type first...
				int err = 0;
				System.Text.StringBuilder addr = new System.Text.StringBuilder(visaInfo.VisaAddress, 1024);
				err = IORemoteClient.RemoteClient.AgViGetAttribute(this.m_drmSession, 268402751, ref addr);
				if (err >= 0)
				{
					addr = new System.Text.StringBuilder(addr.ToString(), 1024);
					switch (visaInfo.InterfaceType)
					{
						case VisaInterfaceType.TCPIP:
						{
							// Keep only the part ahead of the first '['

							int bracketPos = addr.ToString().IndexOf("[");
							if (bracketPos >= 0)
							{
								addr = new System.Text.StringBuilder(addr.ToString().Substring(0, bracketPos), 1024);
							}
							break;
						}
						case VisaInterfaceType.GPIB:
						{
							return;
						}
						case VisaInterfaceType.USB:
						{
							return;
						}
						case VisaInterfaceType.RSIB:
						{
							relayAddress = addr.ToString();
							break;
						}
						case VisaInterfaceType.ASRL:
						{
							return;
						}
						case VisaInterfaceType.GPIBVXI:
						{
							return;
						}
						case VisaInterfaceType.PXI:
						{
							return;
						}
						default:
						{
							return;
						}
					}

					// TCPIP and RSIB both arrive here, so relayAddress always holds the address
					// queried above. For TCPIP, that is the part trimmed at '['.
					relayAddress = addr.ToString();
				}

				// Empty when the attribute query failed or the interface type is not remote. No
				// relay session is opened then.
				if (relayAddress.Length == 0)
				{
					return;
				}

				int id = IORemoteClient.RemoteClient.SiclOpen(relayAddress);
				// Only a positive id is treated as an open relay session.
				if (id > 0)
				{
					// Instruct the remote relay session
					// to update its (client-side) 'conn_time_out' value.
					int[] value = {timeoutMsec};
					err = IORemoteClient.RemoteClient.SiclIcmd(id, 393224, ref value);
					IORemoteClient.RemoteClient.SiclClose(id);
				}
			}
			catch (System.Exception ex)
			{
                // Failures are only logged, and callers get no status back.
                IoLog.Error(ex.ToString(), "TestDevice.SetConnectionTimeout");
            }

		}
		
		/// <summary>
		/// Test whether an instrument is present at the specified address. This must be a valid VISA (or IO Libraries) address.
		/// </summary>
		[System.Obsolete("Use the IsInstrumentPresent( string visaAddress) instead)", false)]
		public TestStatus IsPresent(string visaAddress)
		{
			return IsInstrumentPresent(visaAddress);
		}
		
		/// <summary>
		/// Test whether an instrument is present at the specified address. This must be a valid VISA (or IO Libraries) address.
		/// </summary>
		[System.Obsolete("Use the IsInstrumentPresent( string visaAddress, int connectionTimeoutMs) instead)", false)]
		public TestStatus IsPresent(string visaAddress, int connectionTimeoutMs)
		{
			return IsInstrumentPresent(visaAddress, connectionTimeoutMs);
		}
		
		/// <summary>
		/// Query the identity of the instrument at the specified address.
		/// </summary>
		[System.Obsolete("Use the IdentifyInstrument( string visaAddress) instead)", false)]
		public string Identify(string visaAddress)
		{
			return IdentifyInstrument(visaAddress);
		}
		
		/// <summary>
		/// Query the identity of the instrument at the specified address.
		/// </summary>
		[System.Obsolete("Use the IdentifyInstrument( string visaAddress, int connectionTimeoutMs) instead)", false)]
		public string Identify(string visaAddress, int connectionTimeoutMs)
		{
			return IdentifyInstrument(visaAddress, connectionTimeoutMs);
		}

		/// <summary>
		/// Used by every overload that takes no timeout argument.
		/// </summary>
		private const int s_connectionTimeoutMsDefault = 1000;
		private int m_drmSession;
		private int m_connectionTimeoutMs = s_connectionTimeoutMsDefault;

		/// <summary>
		/// Re-queries the remote client on every read and does not look at m_drmSession.
		/// </summary>
		public bool Ready
		{
			get
			{
				return IORemoteClient.RemoteClientOpen();
			}
		}
		
		/// <summary>
		/// Obtain an explanation of the pass/fail status value returned by this TestDevice class
		/// </summary>
		[System.Obsolete("Not currently used", false)]
		public static string TestStatusDescription(TestStatus testStatus)
		{
			string description = string.Empty;
			switch (testStatus)
			{
				case TestStatus.Present:
				{
					description = "Resource is present";
					break;
				}
				case TestStatus.ResourceNotFound:
				{
					description = "Resource not found";
					break;
				}
				case TestStatus.HostNotFound:
				{
					description = "Host not found";
					break;
				}
				case TestStatus.RemoteNameNotFound:
				{
					description = "Remote name not found";
					break;
				}
				case TestStatus.RemoteNameNotSupported:
				{
					description = "Remote name not supported";
					break;
				}
				case TestStatus.ProtocolNotSupported:
				{
					description = "Protocol not supported";
					break;
				}
				case TestStatus.CannotConnect:
				{
					description = "Unable to connect";
					break;
				}
				case TestStatus.InvalidResourceName:
				{
					description = "Invalid resource name";
					break;
				}
				case TestStatus.NotInterface:
				{
					description = "Not an interface";
					break;
				}
				case TestStatus.NotInstrument:
				{
					description = "Not an instrument";
					break;
				}
				case TestStatus.PermissionDenied:
				{
					description = "This interface is unavailable because it is in use by the internal instrument application.";
					break;
				}
				case TestStatus.InterfaceTypeMismatch:
				{
					description = "Interface type mismatch";
					break;
				}
				case TestStatus.Unknown:
				{
					description = "Unknown error";
					break;
				}
				default:
				{
					// Any status without a case falls back to the enum name.
					description = testStatus.ToString();
					break;
				}
			}

			return description;
		}

        public void Close()
        {
            // Zero marks no open session. Resetting to 0 makes repeated Close calls, including the
            // finalizer's, do nothing.
            if (m_drmSession != 0)
            {
                IORemoteClient.RemoteClient.AgViClose(m_drmSession);
                m_drmSession = 0;
            }
        }
    }
}
