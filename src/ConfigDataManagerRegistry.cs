using System;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The ConfigDataManagerRegistry class retrieves VISA configuration data from the registry and 
    /// converts it to ConfigData objects.
    /// </summary>
    public class ConfigDataManagerRegistry : IConfigDataManager
    {

        /// <summary>
        /// Constructor for ConfigDataManagerRegistry class.
        /// </summary>
        public ConfigDataManagerRegistry()
        {
        }


        /// <summary>
        /// This method reads the registry and retrieves all the device configuration data.
        /// </summary>
        public ConfigData GetConfigData()
        {
            ConfigData retVal = new ConfigData();
            // Getting all physical interface names in the registry
            string[] sectionNames = GetSectionKeys();

            if (sectionNames.Length == 0)
            {
                return retVal;
            }

            using (IoRegistry root = new IoRegistry())
            {
                // Getting the instrument names from each section
                foreach (string s in sectionNames)
                {
                    // Section names are upper-cased, so "intf0" and "INTF0" are treated alike and
                    // the upper-case form becomes the ConfigData section key.
                    string section = s.ToUpper();

                    // If the entry begins with 'INTF', we have an entry to a physical interface.
                    // There may be other VisaDev entries that are not interfaces.
                    if (section.StartsWith("INTF"))
                    {
                        InterfaceDataRecord entry = new InterfaceDataRecord(section);

                        // Read all interface properties, the instruments attached to this physical interface,
                        //  and add them to the ConfigData object as the canonical instruments.
                        using (IoRegistry node = OpenSubKey(root, section))
                        {
                            this.ReadAllProperties(node, entry);
                            // Reading devices can rewrite the registry: non-canonical keys are
                            // saved again under the canonical address and the old key removed, and
                            // unreadable devices are deleted.
                            this.ReadVisaDevicesAndConvertToCanonicalForm(node, retVal, section);
                        }
                        string visaName = entry.GetProperty("VISAName", string.Empty);
                        string siclName = entry.GetProperty("Name", string.Empty);

                        // An interface with neither VISAName nor Name is left out, though its
                        // instruments were already added above.
                        if (visaName.Length > 0 || siclName.Length > 0)
                        {
                            // The key is the VISA name, which may be empty when only a SICL
                            // name exists.
                            entry.Key = visaName;
                            // Add this intf object to our list of intfc objects 
                            retVal.AddInterface(section, entry);
                        }
                    } // end if, section is an interface
                }  // end foreach

                // Read and convert all aliases to canonical form
                this.ReadAliasesAndConvertToCanonicalForm(root, retVal);

                // ReadConfigurationAgentMap
                ReadConfigAgentMap(root, retVal);

            }  // root disposed by using statement
            return retVal;
        }


        /// <summary>
        /// This method deletes device configuration data from Registry.
        /// </summary>
        /// <param name="element">Information to be deleted from Registry.</param>
        public void DeleteElement(IocElement element)
        {
            IoLog.Message(string.Format("********** Enter **********: {1}, type = {0}", 
                                        element.GetType().ToString(), element.DisplayName), 
                                        "ConfigDataManagerRegistry.DeleteElement");
            IoLog.Indent();

            if (element is IocInterface)
            {
                DeleteInterfaceEntry((IocInterface)element);
            } 
            else if (element is IocDevice)
            {
                DeleteDevice((IocDevice)element);
            } 
            else if (element is IocVisaAlias)
            {
                DeleteAlias((IocVisaAlias)element);
            }

            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "ConfigDataManagerRegistry.DeleteElement");
        }
        /// <summary>
        /// This method saves device configuration data in Registry.
        /// </summary>
        /// <param name="element">Information to be saved in Registry.</param>
        public void SaveElement(IocElement element)
        {
            // Debug elements are not saved.
            if (element.DebugElement)
            {
                // Returning here skips the final Dirty reset, so a debug element keeps its Dirty
                // state.
                return;
            }

            bool status = false;
            string typeName = element.GetType().Name;

            if (element is IocInterface)
            {
                IoLog.Message(string.Format("********** Enter **********: {0} ({1}) {2}", 
                                            element.DisplayName, 
                                            ((IocInterface)element).IntfSection, 
                                            typeName), 
                                            "ConfigDataManagerRegistry.SaveElement");
            }
            else
            {
                IoLog.Message(string.Format("********** Enter **********: {0} {1}", 
                                            element.DisplayName, typeName), 
                                            "ConfigDataManagerRegistry.SaveElement");
            }
            IoLog.Indent();

            if (element is IocInterface)
            {
                status = this.UpdateInterfaceEntry((IocInterface)element);
                if (!status)
                {
                    // A false result is logged as a plain message, not an error;
                    // UpdateInterfaceEntry logs its own error.
                    IoLog.Message(string.Format("{0} not written. Normal condition, no exception.", element.DisplayName), 
                                                "ConfigDataManagerRegistry.SaveElement");
                }
            } 
            else if (element is IocDevice)
            {
                status = this.UpdateDevice((IocDevice)element);
                if (!status)
                {
                    IoLog.Message(string.Format("{0} not written. Normal condition, no exception.", element.DisplayName), 
                                                "ConfigDataManagerRegistry.SaveElement");
                }
            } 
            else if (element is IocVisaAlias)
            {
                this.AddAlias((IocVisaAlias)element);
            }
            // else element is an unsupported selection; ignore this request
            else
            {
                // Do nothing
            }
            // Some operations like ModifyResourceDemand may cause Dirty to be true, so reset it here
            element.Dirty = false;

            IoLog.Unindent();
            IoLog.Message("********** Exit  **********", "ConfigDataManagerRegistry.SaveElement");
        }

        private bool DeleteInterfaceEntry(IocInterface ioci)
        {
            bool status = false;
            string failedCall = string.Empty;

            if (ioci == null)
            {
                return false;
            }
            string intfSection = ioci.IntfSection;

            if (intfSection.Length == 0)
            {
                // With no stored section, the whole registry is read again just to look up the
                // section by VisaInterfaceId; this is costly, so it runs only on this path.
                ConfigData config = this.GetConfigData();

                intfSection = config.GetSectionOfInterfaceVisaName(ioci.VisaInterfaceId);
                if (intfSection.Length == 0)
                {
                    string program = "ConfigDataManagerRegistry.DeleteInterfaceEntry";
                    string whyFailed = string.Format("DeleteInterfaceEntry failed. No section found for VisaInterfaceId = {0}\n", ioci.VisaInterfaceId);
                    IoLog.Message(whyFailed, program);

                    return false;
                }
            }
            // An interface without a matching agent falls back to the generic registry delete.
            int idx = IocAgent.SetAndReturnAgentIndex(ioci);
            if (idx >= 0)
            {
                status = IocAgent.DeleteInterfaceEntry(idx, intfSection) > 0;
                failedCall = "DeleteInterfaceEntry";
            }
            else
            {
                status = IocUtility.GenericDeleteInterfaceEntry(intfSection);
                failedCall = "GenericDeleteInterfaceEntry";
            }
            if (status)
            {
                // After a delete the object is cleared so that a later save adds a new section
                // rather than updating the removed one.
                ioci.IntfSection = string.Empty;
                ioci.Valid = false;
                ioci.AgentFound = false;
                ioci.AgentIndex = -1;
            }
            else
            {
                string program = "ConfigDataManagerRegistry.DeleteInterfaceEntry";
                string whyFailed = string.Format("VisaInterfaceId = {0}\n  {1} failed", ioci.VisaInterfaceId, failedCall);
                IoLog.Message(whyFailed, program);
            }
            return status;
        }

        private void DeleteDevice(IocDevice device)
        {
            this.DeleteVisaDevDevice(device.IntfSection, device.VisaAddress);
        }

        private void DeleteAlias(IocVisaAlias alias)
        {
            RegistryDeleteAlias(alias);
        }


        /// <summary>
        /// This method adds alias shortcuts in Registry.
        /// </summary>
        /// <param name="ioca">Instrument shortcuts information in Registry.</param>
        public void AddAlias(IocVisaAlias ioca)
        {
            try
            {
                using (IoRegistry root = new IoRegistry())
                {
                    // get subkey "VisaDevices" under root key under registry tree
                    using (IoRegistry visaDevices = root.CreateSubKey("VisaDevices"))
                    {
                        // get subkey "Devices" under root key under registry tree
                        using (IoRegistry devices = root.CreateSubKey("Devices"))
                        {
                            // write "VISA_Alias" in "VisaDevices" subkey
                            if (ioca.VisaAddress.Length != 0)
                            {
                                // An empty VISA address removes the alias value instead of writing
                                // an empty string, so blank addresses never stay as alias entries.
                                visaDevices.SetValue(ioca.VisaAlias, ioca.VisaAddress);
                            }
                            else
                            {
                                // DeleteValue throws if the value does not exist; the catch below
                                // logs this as an error even when there was nothing to remove.
                                visaDevices.DeleteValue(ioca.VisaAlias);
                            }

                            // write "VISA_Alias" in "Devices" subkey
                            if (ioca.SiclAddress.Length != 0)
                            {
                                devices.SetValue(ioca.VisaAlias, ioca.SiclAddress);
                            }
                            else
                            {
                                devices.DeleteValue(ioca.VisaAlias);
                            }
                        }
                    }
                }
            }
            catch
            {
                IoLog.Error(string.Format("Error adding or deleting VisaAlias {0}", ioca.VisaAlias),
                                           "ConfigDataManagerRegistry.AddAlias");
            }
        }

        /// <summary>
        /// This method deletes a alias shortcut in Registry.
        /// </summary>
        /// <param name="ioca">Instrument device alias information.</param>
        private void RegistryDeleteAlias(IocVisaAlias ioca)
        {
            // Any failure is swallowed, including a missing VisaDevices or Devices key; if the
            // first DeleteValue throws, the Devices entry is not removed.
            try
            {
                using (IoRegistry root = new IoRegistry())
                {
                    // get existing subkey "VisaDevices"
                    using (IoRegistry visaDevices = root.OpenSubkey("VisaDevices"))
                    {
                        // get existing subkey "Devices"
                        using (IoRegistry devices = root.OpenSubkey("Devices"))
                        {
                            // delete (value, data) for "ioca.VisaAlias" in "VisaDevices" subkey
                            visaDevices.DeleteValue(ioca.VisaAlias);

                            // delete (value, data) for "ioca.VisaAlias" in "Devices" subkey
                            devices.DeleteValue(ioca.VisaAlias);
                        }
                    }
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Retrieves all the section keys in the physical interface.
        /// </summary>
        private string[] GetSectionKeys()
        {
            string[] names = new string[0];
            using (IoRegistry root = new IoRegistry())
            {
                // If the root key cannot be opened, this may throw rather than return the empty
                // array set above.
                names = root.GetSubKeyNames();
            }
            return names;
        }

        private IoRegistry OpenSubKey(IoRegistry node, string subKeyName)
        {
            return node.OpenSubkey(subKeyName);
        }

        /// <summary>
        /// Reads all value-data pairs in the given registry section put it in the 
        ///  given IocRecord object.
        /// </summary>
        /// <param name="section">The registry section that contains the values (not subkeys)</param>
        /// <param name="propertyHolder">The IocRecord object that will become 
        ///    the value-data repository.</param>
        private void ReadAllProperties(IoRegistry section, ConfigDataRecord propertyHolder)
        {
            string[] valueNames = section.GetValueNames();
            string value;
            foreach (string valueName in valueNames)
            {
                // Every value is read as a string, with an empty string as the default.
                value = section.GetValue(valueName, string.Empty);

                propertyHolder.AddProperty(valueName, value);
            }
        }

        /// <summary>
        /// Reads all instruments below the given configuration section; converting each
        ///  to canonical address form; store them in the given ConfigData object.
        /// </summary>
        /// <param name="section">The registry section that contains the physical interface
        ///    information (not subkeys)</param>
        /// <param name="config">The object that will contain the configuration data for
        ///    all instruments including the configuration info from the "section" parameter.</param>
        /// <param name="sectionName">The name of the configuration section being read.</param>
        private void ReadVisaDevicesAndConvertToCanonicalForm(IoRegistry section, ConfigData config, string sectionName)
        {
            using (IoRegistry visaDevs = section.OpenSubkey("VISADev"))
            {
                // An interface with no VISADev subkey simply has no instruments.
                if (visaDevs == null)
                {
                    return;
                }

                string[] visaDevsList = visaDevs.GetSubKeyNames();

                // Reading the attributes of each visa device
                Dictionary<string, InstrumentDataRecord> instCollection = new Dictionary<string, InstrumentDataRecord>();
                foreach (string visaDev in visaDevsList)
                {
                    try
                    {
                        // Read one visa device.
                        InstrumentDataRecord instRecord = this.ReadVisaDevice(visaDevs, visaDev, sectionName);
                        // A null record means the device key held zero or several resource-class
                        // subkeys; the entry is deleted from the registry along with its aliases
                        // and USB records.
                        if (instRecord == null)
                        {
                            DeleteVisaDevDevice(sectionName, visaDev);
                            IoLog.Message(string.Format("No instrument information was read for Registry Section {0} Device {1}",
                                                        sectionName, visaDev),
                                                        "ConfigDataManagerRegistry.ReadVisaDevices");
                            continue;
                        }
                        string prev = instRecord.Key;
                        // CreateIocDevice parses the stored key and gives the canonical address; a
                        // difference means the registry holds a non-canonical spelling.
                        IocDevice inst = IocUtility.CreateIocDevice(prev);

                        // Do we need to convert to canonical presentation
                        if (prev != inst.VisaAddress)
                        {
                            instRecord.Key = inst.VisaAddress;
                            IoLog.Message(string.Format("'{0}' renamed from '{1}'", instRecord.Key, prev),
                                                        "ConfigDataManagerRegistry.ReadVisaDevices");

                            // The canonical entry is written before the old one is deleted, so a
                            // failure in between leaves a duplicate rather than a lost device.
                            // save this instrument in registry; the old key is removed only when the
                            // write succeeded and the old prefix subtree does not hold the new entry.
                            if (this.UpdateDevice(inst) &&
                                !string.Equals(new VisaInfo(prev).VisaAddressPrefix,
                                               new VisaInfo(inst.VisaAddress).VisaAddressPrefix,
                                               StringComparison.OrdinalIgnoreCase))
                            {
                                // Aliases and USB488 records are kept here because they still refer to
                                // the same device, now under its canonical key.
                                this.DeleteVisaDevDevice(sectionName, prev, false, false);  // remove this instrument from registry
                            }
                        }
                        // Adding instrument entry to the instrument collection
                        if (!instCollection.ContainsKey(instRecord.Key))
                        {
                            instCollection.Add(instRecord.Key, instRecord);
                            // we may have modified the item's key name, so pass key as a parameter
                            //  to ensure that the key name modifications are stored.
                            config.AddInstrument(instRecord.Key, instRecord);
                        }
                        // We have a duplicate entry here; skip over the duplicate ones.
                        else
                        {
                            IoLog.Message(string.Format("'{0}' duplicate removed", instRecord.Key),
                                                        "ConfigDataManagerRegistry.ReadVisaDevices");
                        }
                    }
                    catch (Exception e)
                    {
                        // One bad device is logged and skipped so the rest of the interface still
                        // loads.
                        IoLog.Message(
                            string.Format("Error reading Registry Section {0} Device {1}\nError {2}",
                            sectionName, visaDev, e.Message),
                            "ConfigDataManagerRegistry.ReadVisaDevices");
                    }
                }
            }
        }

        /// <summary>
        /// Read one visa device's information and add it to the ConfigData object indicated by config.
        /// </summary>
        /// <param name="visaSection">The registry section that contains all the
        ///    "VISADev" subkeys; that is, number="VISADev" is a value-data pair in
        ///    the registry section.</param>
        /// <param name="deviceName">The name of the one device subkeys of the
        ///    registry section.</param>
        /// <param name="sectionName">The name of the interface in the registry that contains
        ///    this device.</param>
        /// <returns>The device's attributes converted into an IocRecord that has all
        ///    the device writable properties converted into the IocRegister type.
        /// </returns>
        private InstrumentDataRecord ReadVisaDevice(IoRegistry visaSection, string deviceName, string sectionName)
        {
            InstrumentDataRecord rec = new InstrumentDataRecord(sectionName);

            // If the device subkey cannot be opened, the following call throws; the caller catches
            // this per device.
            using (IoRegistry subsection = visaSection.OpenSubkey(deviceName))
            {
                string[] resourceClassSections = subsection.GetSubKeyNames();
                // There should be exactly one resource class but maybe more than one in
                //  the case of a damaged registry.
                if (resourceClassSections.Length != 1)
                {
                    // Returning null makes the caller delete the device from the registry, not
                    // just skip it.
                    return null;
                }
                string resourceClass = resourceClassSections[0];
                // The name associated with the resource class is the VisaAddress.
                IoRegistry resourceSection = subsection.OpenSubkey(resourceClass);
                try
                {
                    rec.Key = resourceClass;
                    ReadAllProperties(resourceSection, rec);
                }
                finally
                {
                    if (resourceSection != null)
                    {
                        resourceSection.Dispose();
                    }
                }
            }
            return rec;
        }

        /// <summary>
        /// Read all aliases in the given IOConfiguration root folder. Convert each alias
        ///  to canonical form and add it to the given configData object.
        /// </summary>
        /// <param name="root">The HKLM/IOConfiguration registry folder; that is the folder
        ///   that contains all other IO settings.</param>
        /// <param name="config">The object that will contain the canonical form of all
        ///   the aliases read from the registry.</param>
        private void ReadAliasesAndConvertToCanonicalForm(IoRegistry root, ConfigData config)
        {
            // Key lookup is case-insensitive, so "VISADevices" here is the same key as
            // "VisaDevices" used when writing aliases.
            using (IoRegistry visaDevices = root.OpenSubkey("VISADevices"))
            {
                if (visaDevices == null)
                {
                    return;
                }

                string[] aliasNames = visaDevices.GetValueNames();

                foreach (string name in aliasNames)
                {
                    // Empty names are skipped because an empty value name is the key's default
                    // value, not an alias.
                    if (name == string.Empty)
                    {
                        continue;
                    }

                    object rawAddress = visaDevices.GetValueObject(name);
                    string address = rawAddress != null ? rawAddress.ToString() : string.Empty;

                    if (!string.IsNullOrEmpty(address))
                    {
                        IocDevice inst = IocUtility.CreateIocDevice(address);
                        // Aliases whose address cannot be parsed stay in the registry but are not
                        // added to the configuration.
                        if (inst != null && !string.IsNullOrEmpty(inst.VisaAddress))
                        {
                            if (address != inst.VisaAddress)
                            {
                                IoLog.Message(string.Format("Update alias '{0}' to '{1}' from '{2}'", name, inst.VisaAddress, address),
                                                            "ConfigDataManagerRegistry.ReadAliases");
                                address = inst.VisaAddress;
                                // The non-canonical alias is rewritten in place, so the next read
                                // finds it already canonical.
                                visaDevices.SetValue(name, address);
                            }

                            // If we get this far, we have a valid canonical visa address
                            AliasDataRecord record = new AliasDataRecord(name, address);
                            record.SiclId = inst.SiclAddress;
                            config.AddAlias(name, record);
                        }
                    }
                }
            }
        }

        private void ReadConfigAgentMap(IoRegistry root, ConfigData config)
        {
            using (IoRegistry mapNode = root.OpenSubkey("Aliases"))
            {
                if (mapNode == null)
                {
                    return;
                }

                string[] valueNames = mapNode.GetValueNames();
                foreach (string vName in valueNames)
                {
                    // A value holding null would throw here, and nothing in this method catches
                    // it.
                    string agentName = mapNode.GetValueObject(vName).ToString();
                    config.AddConfigAgentMapping(vName, agentName);
                }
            }
        }

        private void DeleteVisaDevDevice(string intfSection, string visaAddress)
        {
            DeleteVisaDevDevice(intfSection, visaAddress, true, true);
        }

        /// <summary>
        /// This method removes the private copy of configuraation information for one VISA instrument.
        /// </summary>
        /// <param name="intfSection">The interface section that holds the device.</param>
        /// <param name="visaAddress">The VISA address of the device to be deleted from Registry.</param>
        private void DeleteVisaDevDevice(string intfSection, string visaAddress, bool alsoDeleteAliases, bool alsoDeleteUsb488Devices)
        {
            try
            {
                // The throw is caught below, so a missing section makes the whole delete a silent
                // no-op.
                if (intfSection == string.Empty)
                {
                    throw new ArgumentException("Interface section not found", "IocDevice iocd");
                }

                VisaInfo visaInfo = new VisaInfo(visaAddress);
                string addressNoResourceClass = visaInfo.VisaAddressPrefix;
                string resourceClassString = visaInfo.ResourceClassString;
                VisaInterfaceType intfType = visaInfo.InterfaceType;

                bool isUSB = false;
                if (intfType == VisaInterfaceType.USB)
                {
                    isUSB = true;
                }

                using (IoRegistry registry = new IoRegistry())
                {
                    using (IoRegistry sectionKey = registry.OpenSubkey(intfSection))
                    {
                        using (IoRegistry visaDevKey = sectionKey.OpenSubkey("VISADev"))
                        {
                            string siclAddress = string.Empty;

                            // Retrieve the SiclAddress so we can delete that too.
                            try
                            {
                                using (IoRegistry noRcKey = visaDevKey.OpenSubkey(addressNoResourceClass))
                                {
                                    using (IoRegistry rcKey = noRcKey.OpenSubkey(visaAddress))
                                    {
                                        siclAddress = rcKey.GetValue("SiclAddress", string.Empty);
                                    }
                                }
                            }
                            catch
                            {
                                // ignore this
                            }

                            // The whole prefix subtree is removed, including any other
                            // resource-class keys stored under the same address prefix.
                            visaDevKey.DeleteSubKeyTree(addressNoResourceClass);

                            if (alsoDeleteAliases)
                            {
                                string[] aliasSectionNames = new string[] { "VisaDevices", "Devices" };
                                string[] aliasSectionAddrs = new string[] { visaAddress, siclAddress };
                                IoRegistry alias = null;
                                for (int idx = 0; idx < aliasSectionNames.Length; idx++)
                                {
                                    // An empty address is skipped so that aliases with empty data
                                    // are not all deleted.
                                    if (aliasSectionAddrs[idx] != string.Empty &&
                                            registry.SubKeyExists(aliasSectionNames[idx]))
                                    {
                                        using (alias = registry.OpenSubkey(aliasSectionNames[idx]))
                                        {
                                            string[] valueNames = alias.GetValueNames();
                                            foreach (string vn in valueNames)
                                            {
                                                // Every alias pointing at the address is removed,
                                                // not just one, with an exact case-sensitive match.
                                                if (aliasSectionAddrs[idx] == alias.GetValue(vn, string.Empty))
                                                {
                                                    alias.DeleteValue(vn);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // For USB devices, also delete the USB device info
                        if (isUSB)
                        {
                            if (alsoDeleteUsb488Devices)
                            {
                                using (IoRegistry usb488Key = sectionKey.OpenSubkey("Usb488Devices"))
                                {
                                    string[] usbDevices = usb488Key.GetSubKeyNames();
                                    foreach (string usbDevice in usbDevices)
                                    {
                                        bool usbDeviceFound = false;
                                        using (IoRegistry usbDevKey = usb488Key.OpenSubkey(usbDevice))
                                        {
                                            string serialNumber = usbDevKey.GetValue("SerialNumber", string.Empty);
                                            int productId = usbDevKey.GetValue("ProductID", 0);
                                            int vendorId = usbDevKey.GetValue("VendorID", 0);
                                            // Records without a serial number are never deleted,
                                            // since the ID checks alone could match unrelated
                                            // devices.
                                            if (serialNumber != string.Empty)
                                            {
                                                // A USB488 record matches only if the serial,
                                                // product ID and vendor ID all appear in the address
                                                // prefix. IDs are compared as decimal text, so an
                                                // address written with hex IDs will not match.
                                                if (addressNoResourceClass.ToUpper().IndexOf(serialNumber.ToUpper()) != -1)
                                                {
                                                    if (addressNoResourceClass.IndexOf(productId.ToString()) != -1)
                                                    {
                                                        if (addressNoResourceClass.IndexOf(vendorId.ToString()) != -1)
                                                        {
                                                            usbDeviceFound = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (usbDeviceFound)
                                        {
                                            usb488Key.DeleteSubKeyTree(usbDevice);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // nothing to do here.
            }
        }

        /// <summary>
        /// This method adds or updates instrument information in Registry.
        /// </summary>
        /// <param name="iocd">Device information to be saved in Registry.</param>
        private bool UpdateDevice(IocDevice iocd)
        {
            bool status = false;

            // Device resource classes are tried first; an address that fits neither class is not
            // written and false is returned.
            if (IocUtility.IsAcceptableVisaDeviceResourceClass(iocd.VisaAddress))
            {
                // Update the actual device entry.
                status = this.UpdateVisaDevDevice(iocd);
            }
            else if (IocUtility.IsAcceptableVisaInterfaceResourceClass(iocd.VisaAddress))
            {
                // Update VisaIntfRsrc.
                status = this.UpdateVisaIntfRsrcDevice(iocd);
            }
            return status;
        }

        /// <summary>
        /// This method adds or updates a VISA instrument in Registry.
        /// </summary>
        /// <param name="iocd">Configuration information of the instrument.</param>
        private bool UpdateVisaDevDevice(IocDevice iocd)
        {
            bool status = false;

            // Do not update PXI instruments in the registry
            if (iocd.IsPxi)
            {
                return status;
            }

            try
            {
                // get the name of the physical interface section that this instrument belongs to
                string intfSection = iocd.IntfSection;

                // check whether any interface section found
                if (intfSection == string.Empty)
                {
                    throw new ArgumentException("Interface section not found", "IocDevice iocd");
                }
                VisaInfo visaInfo = new VisaInfo(iocd.VisaAddress);
                string addressNoResourceClass = visaInfo.VisaAddressPrefix;
                string resourceClassString = visaInfo.ResourceClassString;

                using (IoRegistry registry = new IoRegistry())
                {
                    string visaIntfType;
                    string driverKeyValue, prefix;

                    using (IoRegistry intfSectionKey = registry.OpenSubkey(intfSection))
                    {
                        visaIntfType = intfSectionKey.GetValue("VISAIntfType", string.Empty);

                        using (IoRegistry defaultRsrcsKey = registry.OpenSubkey("VISAInfo\\DefaultRsrcs"))
                        {
                            string[] resourceClassDefinitions = defaultRsrcsKey.GetSubKeyNames();
                            foreach (string rc in resourceClassDefinitions)
                            {
                                // A write needs a DefaultRsrcs entry for this resource class whose
                                // value, named after the interface's VISAIntfType, is positive;
                                // with no such entry nothing is written and false is returned.
                                if (rc.ToUpper() == resourceClassString.ToUpper())
                                {
                                    using (IoRegistry rcKey = defaultRsrcsKey.OpenSubkey(rc))
                                    {
                                        int supportsInterfaceType = rcKey.GetValue(visaIntfType, 0);
                                        if (supportsInterfaceType <= 0)
                                        {
                                            continue;
                                        }

                                        // When DrvrName or PrefixName is missing, the upper-cased
                                        // resource-class name is used instead.
                                        driverKeyValue = rcKey.GetValue("DrvrName", rc.ToUpper());
                                        prefix = rcKey.GetValue("PrefixName", rc.ToUpper());
                                        using (IoRegistry visaDevKey = intfSectionKey.CreateSubKey("VISADev"))
                                        {
                                            using (IoRegistry addrNoRcKey = visaDevKey.CreateSubKey(addressNoResourceClass))
                                            {
                                                using (IoRegistry memberKey = addrNoRcKey.CreateSubKey(iocd.VisaAddress))
                                                {
                                                    memberKey.SetValue("Driver", driverKeyValue);
                                                    memberKey.SetValue("Prefix", prefix);
                                                    memberKey.SetValue("SiclAddress", iocd.SiclAddress);
                                                    // Discoverable is stored as the inverse of Disabled:
                                                    // Disabled true is written as "0".
                                                    memberKey.SetValue("Discoverable", iocd.Disabled ? "0" : "1");
                                                    memberKey.SetValue("StaticallyDefined", iocd.DeviceDefined ? "1" : "0");
                                                    memberKey.SetValue("FriendlyName", iocd.ExplicitName);

                                                    string autoIdentify = "0";
                                                    string idnString = string.Empty;
                                                    string idnAlternate = string.Empty;
                                                    if (iocd is IocInstrument)
                                                    {
                                                        IocInstrument inst = (IocInstrument)iocd;
                                                        autoIdentify = inst.AutoIdentifyEnabled ? "1" : "0";
                                                        idnString = inst.IdnString;
                                                        idnAlternate = inst.IdnAlternate;

                                                        if (iocd is IocInstrumentTcpip)
                                                        {
                                                            IocInstrumentTcpip tcpip = (IocInstrumentTcpip)iocd;
                                                            int intIPAddrType = (int)tcpip.AddressType;
                                                            memberKey.SetValue("MacAddress", tcpip.MacAddressString);
                                                            memberKey.SetValue("HostName", tcpip.HostName);
                                                            memberKey.SetValue("IPAddress", tcpip.IpAddressString);
                                                            memberKey.SetValue("AddressType", intIPAddrType.ToString());
                                                            memberKey.SetValue("IdnIdentificationType", tcpip.IdnIdentificationMethod);
                                                        }
                                                    }

                                                    // Non-instruments still get AutoIdentify "0" and
                                                    // empty IDN values, so stale values from an earlier
                                                    // type are overwritten.
                                                    memberKey.SetValue("AutoIdentify", autoIdentify);
                                                    memberKey.SetValue("IdnString", idnString);
                                                    memberKey.SetValue("IdnAlternate", idnAlternate);

                                                    // Done!
                                                    status = true;
                                                    // The break stops the loop after the first matching
                                                    // class has been written.
                                                    break;
                                                }
                                            }
                                        }  // visaDevKey
                                    }  // rcKey
                                }
                            } // for each resourceClass
                        } // default rsrcKey
                    } // intfSectionKey
                } // registry
            }
            catch (Exception e)
            {
                IoLog.Error(e.ToString(), "UpdateVisaDevDevice failed");
            }
            return status;
        }

        /// <summary>
        /// This method adds or updates a VisaIntfRsrc in Registry.
        /// </summary>
        /// <param name="iocd">The device (interface resource) to update.</param>
        private bool UpdateVisaIntfRsrcDevice(IocDevice iocd)
        {
            bool status = false;
            if (iocd.IsPxi)
            {
                return status;
            }

            try
            {
                // get the name of the physical interface section that this instrument belongs to
                string intfSection = iocd.IntfSection;

                // check whether any interface section found
                if (intfSection == string.Empty)
                {
                    throw new ArgumentException("Interface section not found", "IocDevice iocd");
                }

                VisaInfo visaInfo = new VisaInfo(iocd.VisaAddress);
                string resourceClassString = visaInfo.ResourceClassString;
                using (IoRegistry registry = new IoRegistry())
                {
                    string visaIntfType;
                    string driverKeyValue, prefix;

                    using (IoRegistry intfSectionKey = registry.OpenSubkey(intfSection))
                    {
                        visaIntfType = intfSectionKey.GetValue("VISAIntfType", string.Empty);

                        // Same as the device path, but this reads DefaultIntfRsrcs and writes
                        // under VISAIntfRsrc with no address-prefix level.
                        using (IoRegistry defaultIntfRsrcsKey = registry.OpenSubkey("VISAInfo\\DefaultIntfRsrcs"))
                        {
                            string[] resourceClassDefinitions = defaultIntfRsrcsKey.GetSubKeyNames();
                            foreach (string rc in resourceClassDefinitions)
                            {
                                if (rc.ToUpper() == resourceClassString.ToUpper())
                                {
                                    using (IoRegistry rcKey = defaultIntfRsrcsKey.OpenSubkey(rc))
                                    {
                                        int supportsInterfaceType = rcKey.GetValue(visaIntfType, 0);
                                        if (supportsInterfaceType <= 0)
                                        {
                                            continue;
                                        }

                                        driverKeyValue = rcKey.GetValue("DrvrName", rc.ToUpper());
                                        prefix = rcKey.GetValue("PrefixName", rc.ToUpper());

                                        using (IoRegistry visaIntfRsrcKey = intfSectionKey.CreateSubKey("VISAIntfRsrc"))
                                        {
                                            using (IoRegistry addrKey = visaIntfRsrcKey.CreateSubKey(iocd.VisaAddress))
                                            {
                                                addrKey.SetValue("Driver", driverKeyValue);
                                                addrKey.SetValue("Prefix", prefix);
                                                addrKey.SetValue("SiclAddress", iocd.SiclAddress);
                                                addrKey.SetValue("Discoverable", iocd.Disabled ? "0" : "1");
                                                addrKey.SetValue("StaticallyDefined", iocd.DeviceDefined ? "1" : "0");
                                                addrKey.SetValue("FriendlyName", iocd.ExplicitName);

                                                // Done!
                                                status = true;
                                                break;
                                            }
                                        }
                                    }
                                } // if matching rc
                            } // for each resourceClass
                        } // default rsrcKey
                    } // intfSectionKey
                } // registry
            }
            catch (Exception e)
            {
                IoLog.Error(e.ToString(), "UpdateVisaIntfRsrcDevice failed");
            }

            return status;
        }

        private bool UpdateInterfaceEntry(IocInterface ioci)
        {
            bool status = false;
            string program = "IocAgent.UpdateInterfaceEntry";
            string failMsg = string.Format("VisaInterfaceId = {0}", ioci.VisaInterfaceId);

            string intfSection = ioci.IntfSection;

            int idx = IocAgent.SetAndReturnAgentIndex(ioci);
            if (idx >= 0)
            {
                if (intfSection != string.Empty)
                {
                    // An update is counted as success without checking the agent's result; only
                    // the add path checks its return value.
                    status = true;
                    IocAgent.UpdateInterfaceEntry(idx, intfSection, ioci);
                }
                else
                {
                    // An empty section means the interface has never been saved, so the agent
                    // creates a new section.
                    status = IocAgent.AddInterfaceEntry(idx, ioci) > 0;
                    if (!status)
                    {
                        failMsg += string.Format("  AddInterfaceEntry({0}) failed", idx);
                    }
                }
            }
            else
            {
                failMsg += "   No IocAgent found";
            }

            // Write some data to the intfcfg file for VISA config agents to use.
            // This is the best place (only place?) to put it since here is where we know
            // we're using VISA config.
            intfSection = IocUtility.GetIntfSection(ioci);

            if (intfSection != string.Empty)
            {
                IocUtility.UpdateSiclConfig(intfSection, "FriendlyName", ioci.ExplicitName);  // For 14.0
                IocUtility.UpdateSiclConfig(intfSection, "Discoverable", ioci.Disabled ? "0" : "1");  // For 14.0
                byte val = (byte)(ioci.DeviceDiscoveryEnabled ? 1 : 0);
                // VISAAutoConfig is written as a byte, 1 or 0, not as a string like the values
                // above.
                IocUtility.UpdateSiclConfig(intfSection, "VISAAutoConfig", val);
                string driverName = "AUTOCF";
                IocUtility.UpdateSiclConfig(intfSection, "VISAAutoConfigDriver", driverName);
            }
            // These SICL values are written even when status is false, as long as a section was
            // found.
            if (!status)
            {
                IoLog.Error(failMsg, program);
            }

            return status;
        }
    }
}
