/*
 * Reads and writes two VISA settings, the logging target and the default lock-wait flag, as values
 * under the VisaInfo subkey opened through IoRegistry. Every accessor opens the key afresh and
 * translates between the stored value and the .NET type. Any exception is logged through IoLog
 * instead of thrown, so a failed read returns the default and a failed write is only logged.
 */
using System;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace Agilent.TMFramework.Connectivity
{
    public class VisaOption
    {
        /// <summary>
        /// All members are static, so an instance carries no state.
        /// </summary>
        public VisaOption()
        {

        }

        public static LoggingValue Logging
        {
            // Falls back to Off when the value is missing or unrecognised, or when the read
            // throws.
            get
            {
                LoggingValue ret = LoggingValue.Off;

                try
                {
                    using (IoRegistry rkSystem = new IoRegistry())
                    {
                        using (IoRegistry rkVisaInfo = rkSystem.OpenSubkey("VisaInfo"))
                        {
                            string strLogging = rkVisaInfo.GetValue("Logging", string.Empty);

                            // Upper-casing makes the match case-insensitive, so "sicl" and "Sicl"
                            // both read as EventViewer.
                            strLogging = strLogging.ToUpper();

                            // The stored tokens map as follows: OFF to Off, SICL to EventViewer
                            // and ODS to DebugWindow. Any other text reads as Off.
                            switch (strLogging)
                            {
                                case "OFF":
                                    ret = LoggingValue.Off;
                                    break;
                                case "SICL":
                                    ret = LoggingValue.EventViewer;
                                    break;
                                case "ODS":
                                    ret = LoggingValue.DebugWindow;
                                    break;
                                default:
                                    ret = LoggingValue.Off;
                                    break;
                            }
                        }
                    }
                }
                catch( Exception ex )
                {
                    IoLog.Error(ex.ToString(), "VisaOption.VisaLogging");
                }

                return ret;
            }
            set
            {
                // Starts as "OFF", so an enum value outside the three handled cases is written as
                // Off.
                string strLogging = "OFF";

                switch (value)
                {
                    case LoggingValue.Off:
                        strLogging = "OFF";
                        break;
                    case LoggingValue.DebugWindow:
                        strLogging = "ODS";
                        break;
                    case LoggingValue.EventViewer:
                        strLogging = "SICL";
                        break;
                }

                try
                {
                    using (IoRegistry rkSystem = new IoRegistry())
                    {
                        using (IoRegistry rkVisaInfo = rkSystem.OpenSubkey("VisaInfo"))
                        {
                            rkVisaInfo.SetValue("Logging", strLogging);
                        }
                    }
                }
                catch( Exception ex )
                {
                    // A failure to open or write the key is logged only, and the caller sees no
                    // error.
                    IoLog.Error(ex.ToString(), "VisaOption.VisaLogging");
                }
            }
        }

        /// <summary>
        /// Stored as an int: any non-zero value reads as true, and a value that is no number reads
        /// as false.
        /// </summary>
        public static bool DefaultLockWait
        {
            get
            {
                bool ret = false;

                try
                {
                    using (IoRegistry rkSystem = new IoRegistry())
                    {
                        // Unlike the other accessors, this getter checks both keys for null, so a
                        // missing VisaInfo subkey reads as false without reaching the catch block.
                        if (rkSystem != null)
                        {
                            using (IoRegistry rkVisaInfo = rkSystem.OpenSubkey("VisaInfo"))
                            {
                                if (rkVisaInfo != null)
                                {
                                    int nDefault = 0;
                                    // When the value is absent, the default of 0 is returned,
                                    // which reads as false.
                                    int nDefaultLockWait = rkVisaInfo.GetValue("DefaultLockWait", nDefault);

                                    if (nDefaultLockWait == 0)
                                    {
                                        ret = false;
                                    }
                                    else
                                    {
                                        ret = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch( Exception ex )
                {
                    IoLog.Error(ex.ToString(), "VisaOption.DefaultLockWait");
                }

                return ret;
            }
            set
            {
                // True is stored as 1 and false as 0, matching the getter's zero test.
                int nDefaultLockWait = (value) ? 1 : 0;

                try
                {
                    using (IoRegistry rkSystem = new IoRegistry())
                    {
                        using (IoRegistry rkVisaInfo = rkSystem.OpenSubkey("VisaInfo"))
                        {
                            rkVisaInfo.SetValue("DefaultLockWait", nDefaultLockWait);
                        }
                    }
                }
                catch (Exception ex)
                {
                    IoLog.Error(ex.ToString(), "VisaOption.DefaultLockWait");
                }
            }
        }
    }
}
