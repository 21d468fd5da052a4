/*
 * Both discoveries follow one path: open the shared IO server client, open a default resource
 * manager, list every resource matching FindExpression, read each resource's alias, parse the
 * descriptor into a VisaResource and wrap it in a VisaRecord. The helpers take an ag flag that
 * picks the AgVi call family for the own VISA or the Vi family for the main one, so each handle is
 * used and closed with the same family that opened it. The main path also reads the manager's
 * version and vendor attributes. The own path uses the optional model to look up each resource's
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Lists the resources that the main (installed) VISA and the own VISA report, for VisaSummary.
    /// All VISA calls go through the IO server client (IORemoteClient); when that client cannot
    /// reach a VISA library, both discoveries return empty arrays and the main vendor id is 0.
    /// </summary>
    public class VisaOpenDiscovery
    {
        /// <summary>Finds every resource, whatever its class.</summary>
        protected const string FindExpression = "?*";
        /// <summary>
        /// Capacity of every StringBuilder handed to the attribute, find and parse calls.
        /// </summary>
        const int AttrValueSize = 256;

        protected ApplicationServices m_services;

        public VisaOpenDiscovery(ApplicationServices services)
        {
            m_services = services;
        }

        /// <summary>
        /// Resources of the main VISA, with its implementation version, manufacturer id and name.
        /// </summary>
        public virtual VisaRecord[] MainVisaDiscovery(out int implVersion, out int manfId, out string manfName)
        {
            implVersion = 0;
            manfId = 0;
            manfName = String.Empty;
            List<VisaRecord> records = new List<VisaRecord>();
            IORemoteClient client = OpenClient();
            int rm;
            // A negative status means failure; returning here leaves the out values at the zero
            // and empty defaults set above.
            if (client.ViOpenDefaultRM(out rm) < 0)
            {
                return records.ToArray();
            }
            short id;
            StringBuilder name = new StringBuilder(AttrValueSize);
            // This status is not checked, unlike the two attribute reads below.
            client.ViGetAttribute(rm, (int)ViConstants.VI_ATTR_RSRC_IMPL_VERSION, out implVersion);
            if (client.ViGetAttribute(rm, (int)ViConstants.VI_ATTR_RSRC_MANF_ID, out id) >= 0)
            {
                // The id comes back as a signed short; casting through ushort keeps large ids
                // positive, e.g. -1 (0xFFFF) becomes 65535.
                manfId = (ushort)id;
            }
            if (client.ViGetAttribute(rm, (int)ViConstants.VI_ATTR_RSRC_MANF_NAME, ref name) >= 0)
            {
                manfName = name.ToString();
            }
            foreach (string descriptor in FindResources(client, false, rm))
            {
                // Passes -1 as the main board number, the same value the own path uses when no
                // interface matches; descriptors that Parse rejects with null are skipped.
                VisaResource r = VisaResource.Parse(descriptor, manfId, false, IsComputerStandard(descriptor), -1,
                    GetAliases(client, false, rm, descriptor), null, String.Empty);
                if (r != null)
                {
                    records.Add(VisaRecord.CreateInstanceMain(r));
                }
            }
            // Only the manager is closed here; FindResources closes its own find list.
            client.ViClose(rm);
            return records.ToArray();
        }

        /// <summary>
        /// Resources of the own VISA. The model, when given, supplies whether each resource's
        /// interface is exported to the main VISA and the board number the main VISA gives it.
        /// </summary>
        public virtual VisaRecord[] AgilentVisaDiscovery(IocModel model)
        {
            List<VisaRecord> records = new List<VisaRecord>();
            IORemoteClient client = OpenClient();
            int rm;
            if (client.AgViOpenDefaultRM(out rm) < 0)
            {
                return records.ToArray();
            }
            foreach (string descriptor in FindResources(client, true, rm))
            {
                IocInterface intf = FindInterface(model, descriptor);
                // With no model, or no interface whose id matches, the resource is reported as not
                // exported with board number -1.
                VisaResource r = VisaResource.Parse(descriptor, VisaResource.AgManufacturerId,
                    intf != null && intf.Exported, IsComputerStandard(descriptor),
                    intf != null ? intf.MainBoardNumber : -1,
                    GetAliases(client, true, rm, descriptor), null, String.Empty);
                if (r != null)
                {
                    records.Add(VisaRecord.CreateInstanceAg(r));
                }
            }
            client.AgViClose(rm);
            return records.ToArray();
        }

        /// <summary>
        /// True for a resource on an interface every VISA serves itself: serial ports, the first
        /// LAN interface and the first USB interface.
        /// </summary>
        protected static bool IsComputerStandard(string descriptor)
        {
            // Upper-casing makes the test case-insensitive; "TCPIP::" and "TCPIP0::" both mean
            // board 0, so "TCPIP1::host::INSTR" is not standard, while any ASRL board is.
            string d = descriptor.ToUpperInvariant();
            return d.StartsWith("ASRL") || d.StartsWith("TCPIP::") || d.StartsWith("TCPIP0::")
                || d.StartsWith("USB::") || d.StartsWith("USB0::");
        }

        static IORemoteClient OpenClient()
        {
            // Opens the remote client before reading the static RemoteClient, on every discovery
            // call.
            IORemoteClient.RemoteClientOpen();
            return IORemoteClient.RemoteClient;
        }

        static List<string> FindResources(IORemoteClient client, bool ag, int rm)
        {
            List<string> found = new List<string>();
            StringBuilder desc = new StringBuilder(AttrValueSize);
            int list, count;
            // The first call returns the first descriptor in desc, plus the match count and a list
            // handle that FindNext reads the remaining descriptors from.
            int status = ag ? client.AgViFindRsrc(rm, FindExpression, out list, out count, ref desc)
                            : client.ViFindRsrc(rm, FindExpression, out list, out count, ref desc);
            if (status < 0)
            {
                return found;
            }
            // Index 0 reuses the descriptor from the first call; each later one gets a fresh
            // builder. A failing FindNext ends the loop but keeps the descriptors already found.
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                {
                    desc = new StringBuilder(AttrValueSize);
                    status = ag ? client.AgViFindNext(list, ref desc) : client.ViFindNext(list, ref desc);
                    if (status < 0)
                    {
                        break;
                    }
                }
                found.Add(desc.ToString());
            }
            // The list handle is closed even when count is 0.
            if (ag) client.AgViClose(list); else client.ViClose(list);
            return found;
        }

        static string[] GetAliases(IORemoteClient client, bool ag, int rm, string descriptor)
        {
            short intfType = 0, intfNum = 0;
            StringBuilder rsrcClass = new StringBuilder(AttrValueSize);
            StringBuilder expanded = new StringBuilder(AttrValueSize);
            StringBuilder alias = new StringBuilder(AttrValueSize);
            int status = ag ? client.AgViParseRsrcEx(rm, descriptor, ref intfType, ref intfNum, ref rsrcClass, ref expanded, ref alias)
                            : client.ViParseRsrcEx(rm, descriptor, ref intfType, ref intfNum, ref rsrcClass, ref expanded, ref alias);
            // Yields at most one alias, and an empty array when parsing fails or no alias is set.
            if (status < 0 || alias.Length == 0)
            {
                return new string[0];
            }
            return new string[] { alias.ToString() };
        }

        static IocInterface FindInterface(IocModel model, string descriptor)
        {
            if (model == null)
            {
                return null;
            }
            // The interface id is the text before the first "::", e.g. "GPIB0::5::INSTR" gives
            // "GPIB0"; the first interface with a case-insensitive match wins.
            int end = descriptor.IndexOf("::");
            string interfaceName = end < 0 ? descriptor : descriptor.Substring(0, end);
            foreach (IocElement element in model.GetInterfaces())
            {
                IocInterface intf = element as IocInterface;
                if (intf != null && String.Equals(intf.VisaInterfaceId, interfaceName, StringComparison.OrdinalIgnoreCase))
                {
                    return intf;
                }
            }
            return null;
        }
    }
}
