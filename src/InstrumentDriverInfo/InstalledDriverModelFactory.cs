using System.IO;
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;

namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// Class returns an InstalledDriverModel object describing all IVI drivers and MMIs that are installed on the PC.  
    /// </summary>
    public class InstalledDriverModelFactory
    {
        /// <summary>
        /// Registry subkeys are opened under HKEY_LOCAL_MACHINE; this one is the 32-bit view as
        /// seen from a 64-bit process.
        /// </summary>
        private readonly string iviPath32="SOFTWARE\\Wow6432Node\\IVI";   
        private readonly string iviStandardRootDir = "IviStandardRootDir";
        private readonly string iviDriverBinDir = "Bin";
        private readonly string iviPath64="SOFTWARE\\IVI";
        private string configStorePath = string.Empty;
        private DriverModel driverModel;
        private List<InstalledMmiInfo> allMmis;
        private List<string> installedDriverPaths;
        private List<string> progIdList = new List<string>();

        /// <summary>
        /// Parse out config store into a data model representing what is installed on the computer
        /// </summary>
        /// <param name="model">status return of installed/supported drivers</param>
        public void DiscoverDrivers(DriverModel model)
        {
            // Kept in a field so that ExtractSfpDriversForInstrument and
            // ExtractMmiDriversForInstrument add their records to the same model.
            driverModel = model;

            // find the config store path if it wasn't provided
            if (string.IsNullOrEmpty(configStorePath))
            {
                // A value set through ConfigStorePath is kept; the registry is read only when none
                // was given.
                configStorePath = GetIviConfigStorePath();
            }

            // No config store path found..so no drivers installed!
            if (string.IsNullOrEmpty(configStorePath))
            {
                return;
            }

            // Retrieve the standard path for 64- and 32-bit drivers if it wasn't provided (e.g. unit testing)
            if (installedDriverPaths == null)
            {
                // Paths set through InstalledDriverPaths are kept; an empty list still ends
                // discovery below.
                installedDriverPaths = GetStandardDriverPaths();
            }
            // With no driver directories, a relative module path could never be resolved to a
            // version, so no driver could be added.
            if (installedDriverPaths.Count == 0)
            {
                return;
            }

            // Retrieve data from the config store and extract supported instrument info
            XDocument doc = GetConfigStoreData(configStorePath);
            // A missing or unparsable store leaves the model empty rather than throwing.
            if (doc == null)
            {
                return;
            }
            // This must run before the SFP scan, because it fills DriverNames with the names that
            // scan walks.
            ExtractAllSupportedInstrumentsFromConfigStoreSoftwareModules(doc);

            // Discover any SFP drivers, linked to IVI drivers that were clearly identified from above.
            ExtractSfpDrivers(DriverNames);

            // Discover all MMI drivers installed, then link them to the IVI-C driver family.
            allMmis = GetAllMmiDrivers();
            // Every MMI found is recorded, whether or not it matches a discovered driver.
            foreach(InstalledMmiInfo mmi in allMmis)
            {
                model.AddInstalledMmiRecord(mmi);  // Add a data record of this mmi instance.
                foreach (string s in mmi.ModelList)
                {
                    InstrumentMmiInfo imi = new InstrumentMmiInfo();
                    imi.MmiName = mmi.MmiName;
                    imi.ModelName = s;
                    // Empty here because these records are keyed by model name; records keyed by
                    // ProgId come from AddNewInstrumentMmiInfoRecord.
                    imi.ProgId = string.Empty;  // line will be filled in later as mappings are made
                    // Add a data record for the joining of this instrument model to the MMI
                    model.AddInstrumentMmiRecord(imi);
                }               
            }
        }

        /// <summary>
        /// Gets the SFPs associated with the driver with progID
        /// </summary>
        /// <param name="progID"></param>
        public void ExtractSfpDriversForInstrument(string progID)
        {
            // Both registry views feed one list, so a driver present in both views gives one
            // record from each.
            List<SfpInfo> sfps = new List<SfpInfo>();
            GetSfp64(progID, sfps);
            GetSfp32(progID, sfps);
            foreach (SfpInfo sfp in sfps)
            {
                driverModel.AddSfpRecord(sfp);
            }
        }

        /// <summary>
        /// Gets the MMIs associated with the driver with progID
        /// </summary>
        /// <param name="progID"></param>
        public void ExtractMmiDriversForInstrument(string progID)
        {

            // The 64-bit entries are added first, then the 32-bit ones, and duplicate names are
            // not removed.
            foreach (string name in GetMmi64(progID))
            {
                AddNewInstrumentMmiInfoRecord(progID, name);
            }
            foreach (string name in GetMmi32(progID))
            {
                AddNewInstrumentMmiInfoRecord(progID, name);
            }

        }

        /// <summary>
        /// Gets or sets the list of driver names.
        /// </summary>
        public List<string> DriverNames 
        {   get { return progIdList; }
            // Setting this replaces the list that discovery appends to, so names already gathered
            // are dropped.
            set { progIdList = value; }
        }

        /// <summary>
        /// Gets or sets the path for the config store.  
        /// </summary>
        public string ConfigStorePath
        {   get { return configStorePath; }
            set { configStorePath = value; }
        }

        /// <summary>
        /// Gets or sets all installed driver paths.
        /// </summary>
        public List<string> InstalledDriverPaths
        {
            get { return installedDriverPaths; }
            set { installedDriverPaths = value; }
        }


        /// <summary>
        /// The 32-bit and 64-bit IVI driver paths.
        /// </summary>
        /// <returns></returns>
        private List<string> GetStandardDriverPaths()
        {
            List<string> list = new List<string>();

            // The 64-bit path comes first, so GetDriverVersion tries it before the 32-bit one.
            string path = GetIviDriverPath(iviPath64);
            // GetIviDriverPath returns null when the value is empty and an empty string when the
            // key is missing; both are skipped.
            if (!string.IsNullOrEmpty(path))
            {
                list.Add(path);
            }
            path = GetIviDriverPath(iviPath32);
            if (!string.IsNullOrEmpty(path))
            {
                list.Add(path);
            }

            return list;
        }

        /// <summary>
        ///  Gets the MMI for each instrument driver that is supported by the software.
        /// </summary>
        /// <param name="progIds"></param>
        private void ExtractMmiDrivers(List<string> progIds)
        {
            foreach (string progID in progIds)
            {
                ExtractMmiDriversForInstrument(progID);
            }
        }

        /// <summary>
        /// Gets the SFPs asociated with each instrument in a list of instrument driver ProgIDs
        /// </summary>
        /// <param name="progIds"></param>
        private void ExtractSfpDrivers(List<string> progIds)
        {
            foreach (string progID in progIds)
            {
                ExtractSfpDriversForInstrument(progID);
            }
        }

        /// <summary>
        /// Adds a MMI for instruments associated with the progID.
        /// </summary>
        /// <param name="progId"></param>
        /// <param name="name"></param>
        private void AddNewInstrumentMmiInfoRecord(string progId, string name)
        {
            InstrumentMmiInfo instrumentMmiInfo = new InstrumentMmiInfo();
            instrumentMmiInfo.ProgId = progId;
            instrumentMmiInfo.MmiName = name;
            driverModel.AddInstrumentMmiRecord(instrumentMmiInfo);
        }

        /// <summary>
        /// Get all installed MMIs.
        /// </summary>
        /// <returns></returns>
        protected virtual List<InstalledMmiInfo> GetAllMmiDrivers()
        {
            List<InstalledMmiInfo> mmiList = new List<InstalledMmiInfo>();
            // Gives "SOFTWARE\IVI\Agilent\MMI" and then the same under Wow6432Node.
            string mmiPath = string.Format("{0}\\Agilent\\MMI", iviPath64);
            GetMmisForPath(mmiList, mmiPath);
            mmiPath = string.Format("{0}\\Agilent\\MMI", iviPath32);
            GetMmisForPath(mmiList, mmiPath);
            return mmiList;
        }

        /// <summary>
        /// Get all installed MMIs from registry path.
        /// </summary>
        /// <param name="mmiList">MMIs list</param>
        /// <param name="path">registry path</param>
        private static void GetMmisForPath(List<InstalledMmiInfo> mmiList, string path)
        {
            // Registry errors are ignored, so an unreadable key just means fewer MMIs in the list.
            try
            {
                using (RegistryKey rkMmi = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (rkMmi == null)
                    {
                        return;
                    }
                    // Each subkey name is taken as the MMI name.
                    foreach (string mmiName in rkMmi.GetSubKeyNames())
                    {
                        string currentPath = string.Format("{0}\\{1}", path, mmiName);
                        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(currentPath))
                        {
                            if (rk == null)
                            {
                                // A subkey removed between listing and opening is skipped.
                                continue;
                            }
                            InstalledMmiInfo mmiInfo = new InstalledMmiInfo();
                            mmiInfo.Description = rk.GetValue("Description", "").ToString();
                            mmiInfo.InstallDir = rk.GetValue("InstallDir", "").ToString();
                            mmiInfo.Version = rk.GetValue("Version", "").ToString();
                            mmiInfo.MmiName = mmiName;
                            // The model names are the subkey names under ModelList, not values.
                            mmiInfo.ModelList = GetMmiModelList(currentPath);
                            mmiList.Add(mmiInfo);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets list of instrument models supported by an MMI.
        /// </summary>
        /// <param name="currentPath">The mmi's registry key</param>
        /// <returns></returns>
        private static string[] GetMmiModelList(string currentPath)
        {
            string modelListPath = string.Format("{0}\\ModelList", currentPath);
            // An empty array, never null, so callers can loop over the result without checking.
            string[] modelList = new string[0];
            try
            {
                using (RegistryKey rkModel = Registry.LocalMachine.OpenSubKey(modelListPath))
                {
                    if (rkModel == null)
                    {
                        return modelList;
                    }
                    modelList = rkModel.GetSubKeyNames();
                }
            }
            catch
            {
            }
            return modelList;
        }
        
        /// <summary>
        /// Gets the associated MMIs for a 32 bit driver
        /// </summary>
        /// <param name="progID"></param>
        /// <returns></returns>
        protected virtual string[] GetMmi32(string progID)
        {
            return GetInstalledMmiListForModule(iviPath32, progID);
        }

        /// <summary>
        /// Gets the associated MMIs for a 64 bit driver
        /// </summary>
        /// <param name="progId"></param>
        /// <returns></returns>
        protected virtual string[] GetMmi64(string progId)
        {
            return GetInstalledMmiListForModule(iviPath64, progId);
        }

        /// <summary>
        /// Retrieves the names of the installed MMIs for a given instrument driver
        /// </summary>
        /// <param name="iviPath"></param>
        /// <param name="progId"></param>
        /// <returns></returns>
        private string[] GetInstalledMmiListForModule(string iviPath, string progId)
        {
            string[] mmis = new string[0];
            // Unlike the SFP path, this one has no Agilent segment and uses "currentVersion" in
            // lowercase; registry key names are not case-sensitive.
            string path = string.Format("{0}\\{1}\\currentVersion\\SFP\\MMI", iviPath, progId);
            try
            {
                using (RegistryKey rkMmiRoot = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (rkMmiRoot != null)
                    {
                        mmis = rkMmiRoot.GetSubKeyNames();
                    }
                }
            }
            catch { }
            return mmis;
        }

        /// <summary>
        /// Gets the SFPs ProgIds associated with an instrument driver
        /// </summary>
        /// <param name="progId"></param>
        /// <returns></returns>
        protected virtual void GetSfp32(string progId, List<SfpInfo> sfps)
        {
            GetInstalledSfpListForModule(iviPath32, progId, sfps);
        }

        /// <summary>
        /// Gets the SFP ProgIds associated with an instrument driver
        /// </summary>
        /// <param name="progId"></param>
        /// <returns></returns>
        protected virtual void GetSfp64(string progId, List<SfpInfo> sfps)
        {
            GetInstalledSfpListForModule(iviPath64, progId, sfps);
        }

        /// <summary>
        /// Gets the names of all the installed plug-ins for this instrument module
        /// </summary>
        /// <param name="iviPath">The path pertaining to the IVI driver data entered during installation (registry)</param>
        /// <param name="ProgId">The ProgId of the specific COM component, in this case an instrument</param>
        /// <param name="sfps">The returned list of SFPs found for this COM component instrument driver.</param>
        private void GetInstalledSfpListForModule(string iviPath, string ProgId, List<SfpInfo> sfps)
        {
            // Empty arguments would build a path pointing at the wrong key, so nothing is added.
            if (string.IsNullOrEmpty(iviPath) || string.IsNullOrEmpty(ProgId))
            {
                return;
            }
            if (sfps == null)
            {
                return;
            }
            // For example, "SOFTWARE\IVI\Agilent\MyDriver\CurrentVersion\SFP".
            string path = string.Format(@"{0}\Agilent\{1}\CurrentVersion\SFP", iviPath, ProgId);
            try
            {
                using (RegistryKey rkSfp = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (rkSfp == null)
                    {
                        return;
                    }
                    foreach (string exe in rkSfp.GetSubKeyNames())
                    {
                        using (RegistryKey rkExe = rkSfp.OpenSubKey(exe))
                        {
                            if (rkExe == null)
                            {
                                // This returns rather than continues, so SFPs after an unopenable
                                // subkey are not read.
                                return;
                            }
                            SfpInfo sfp = new SfpInfo();
                            sfp.Description = rkExe.GetValue("Description", "").ToString();
                            // The ProgId passed in is used, not one read from the registry.
                            sfp.ProgId = ProgId;
                            sfp.Path = rkExe.GetValue("InstallDir", "").ToString();
                            sfp.Version = rkExe.GetValue("Version", "").ToString();
                            sfp.ExecutableName = exe;
                            sfps.Add(sfp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // could not retrieve any plug-ins - swallowing
                string msg = string.Format("The following exception was swallowed without interrupting the program: \n{0}", ex.Message);
                // Failures are only logged, and any SFPs added before the failure stay in the
                // list.
                IoLog.Message(msg, "InstalledDriverModelFactory");
            }

        }

        /// <summary>
        /// Gets the path of the current config store from the registry. 
        /// </summary>
        /// <returns></returns>
        protected virtual string GetIviConfigStorePath()
        {
            string configStorePath = string.Empty;
            
            // first just get the 64-bit version, which is pretty much guaranteed for these new IVIs
            string path = iviPath64 + "\\ConfigurationServer";
            // Only the 64-bit view is read; there is no fallback to Wow6432Node.
            using (RegistryKey rkConfigServerRoot = Registry.LocalMachine.OpenSubKey(path))
            {
                try
                {
                    if (rkConfigServerRoot != null)
                    {
                        // MasterStore holds the file path that XDocument.Load reads.
                        configStorePath = rkConfigServerRoot.GetValue("MasterStore", "").ToString();
                    }
                }
                catch { }
            }

            return configStorePath;
        }

        /// <summary>
        /// Gets the IVI standard's root directory (tyically where drivers are installed)
        /// </summary>
        /// <param name="registryPath">Path where IVI Root Directory might be found.</param>
        /// <returns></returns>
        protected virtual string GetIviDriverPath(string registryPath)
        {
            string iviRootDirectory = string.Empty;

            using (RegistryKey rkIviStandardRootDir = Registry.LocalMachine.OpenSubKey(registryPath))
            {
                try
                {
                    if (rkIviStandardRootDir != null)
                    {
                        // The value named IviStandardRootDir sits directly under the IVI key.
                        iviRootDirectory = rkIviStandardRootDir.GetValue(iviStandardRootDir, "").ToString();
                        if (string.IsNullOrEmpty(iviRootDirectory))
                        {
                            // A null return means the key exists but holds no root directory;
                            // string.Empty means the key is missing or reading it failed.
                            return null;
                        }
                        // For example, "C:\Program Files\IVI Foundation\IVI" becomes
                        // "...\IVI\Bin".
                        return Path.Combine(iviRootDirectory, iviDriverBinDir);
                    }
                }
                catch { }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the file version from the driver indicated by the 'modulePath'
        /// </summary>
        /// <param name="modulePath"></param>
        /// <returns></returns>
        protected virtual string GetDriverVersion(string modulePath)
        {
            string driverVersion=string.Empty;

            // Rooted paths skip the search through the driver directories, but the file must
            // still exist.
            if (Path.IsPathRooted(modulePath))
            {
                if (!ValidateDriver(modulePath))
                {
                    return string.Empty;
                }
                return GetDriverVersionFromDriver(modulePath);
            }
            // The directories are tried in list order, and the first non-empty version wins.
            foreach (string path in installedDriverPaths)
            {
                string driverFullPath = Path.Combine(path, modulePath);
                if(ValidateDriver(driverFullPath))   // make sure the driver at least appears to exist
                {
                    driverVersion = GetDriverVersionFromDriver(driverFullPath);
                    if (!String.IsNullOrEmpty(driverVersion))
                    {
                        return driverVersion;
                    }
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// Gets the driver file version from the specified driver path
        /// </summary>
        /// <param name="driverPath"></param>
        /// <returns></returns>
        private string GetDriverVersionFromDriver(string driverPath)
        {
            // Callers check that the file exists first; a missing file throws FileNotFoundException.
            FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(driverPath);
            if (fileInfo == null)
                return string.Empty;
            return string.Format("{0}.{1}.{2}.{3}", fileInfo.FileMajorPart, fileInfo.FileMinorPart, fileInfo.FileBuildPart, fileInfo.FilePrivatePart);
        }

        /// <summary>
        /// Ensures that the driver specified in the module path exists.
        /// </summary>
        /// <param name="driverPath"></param>
        /// <returns></returns>
        protected virtual bool ValidateDriver(string driverPath)
        {
            return File.Exists(driverPath);
        }

        /// <summary>
        /// Gets the XDocument data from the IVI Config Store described by the path given.  
        /// </summary>
        /// <param name="configStorePath"></param>
        /// <returns></returns>
        private XDocument GetConfigStoreData(string configStorePath)
        {
            try
            {
                // Load failures of any kind are turned into null, which stops discovery.
                return XDocument.Load(configStorePath);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the configuration store from IviDriverConfigurationStoreModule, retrieves the necessary info and constructs Driver objects.
        /// </summary>
        /// <param name="doc">IviDriverConfigurationStoreModule from the configuration store.</param>
        private void ExtractAllSupportedInstrumentsFromConfigStoreSoftwareModules(XDocument doc)
        {
            Dictionary<string, ApiInfo> apis = GetIviPublishedApis(doc);

            // Store just the important data about these instrument (IVI) drivers.
            var modules = from module in doc.Descendants("IviSoftwareModule")
                          select new DriverInfo
                          {
                              // Element(...).Value throws if the element is missing; the query is
                              // deferred, so that happens during the foreach below.
                              ModelNumber = module.Element("Name").Value,
                              Description = module.Element("Description").Value,
                              ModulePath = module.Element("ModulePath").Value,   
                              ModulePath64 = module.Element("ModulePath64").Value,
                              Prefix = module.Element("Prefix").Value,
                              ProgId = ActualProgID(module.Element("ProgID").Value),
                              SupportedInstruments = module.Element("SupportedInstrumentModels").Value,
                              Apis = GetApis(module, apis),
                              ApiType = "IVI Driver"
                          };

            // See which ones are valid with real files found and drivers supported by the instruments. 
            foreach (var instrumentDriver in modules)
            {
                // Modules that list no supported models are left out of the model entirely.
                if (!string.IsNullOrEmpty(instrumentDriver.SupportedInstruments))
                {
                    // Ensure that we have a driver version (file version) and the driver actually exists.
                    if (!string.IsNullOrEmpty(instrumentDriver.ModulePath))
                    {
                        string path = instrumentDriver.ModulePath;
                        // ModulePath may omit the extension, and ".dll" is added so the file
                        // lookup can match.
                        if (!path.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase))
                        {
                            path = path + ".dll";
                        }
                        instrumentDriver.Version = GetDriverVersion(path);
                    }
                    // Fallback order: ModulePath, then Name with ".dll", then Prefix with ".dll".
                    // ModulePath64 is never tried.
                    if (string.IsNullOrEmpty(instrumentDriver.Version))
                    {
                        instrumentDriver.Version = GetDriverVersion(instrumentDriver.ModelNumber + ".dll");
                    }
                    if (string.IsNullOrEmpty(instrumentDriver.Version))
                    {
                        instrumentDriver.Version = GetDriverVersion(instrumentDriver.Prefix + ".dll");
                    }

                    // A driver whose file cannot be found has no version and is not added.
                    if (!string.IsNullOrEmpty(instrumentDriver.Version))
                    {   // The version only comes back if data pointing to the path of the driver is seen.
                        // Pick the most descriptive piece of information IVI has for this driver.
                        if (!string.IsNullOrEmpty(instrumentDriver.ProgId))
                        {
                            instrumentDriver.DriverName = instrumentDriver.ProgId;
                        }
                        else
                        {
                            instrumentDriver.DriverName = instrumentDriver.ModelNumber;
                        }
                        DriverNames.Add(instrumentDriver.DriverName);
                        // For example, "34401A, 34410a" gives two records, with the instrument
                        // names "34401A" and "34410A".
                        string[] models = instrumentDriver.SupportedInstruments.Split(',');
                        foreach (string s in models)
                        {   // Copy out the *name* of the driver, and add it to the driver model.
                            // Each model gets its own copy, so setting InstrumentName does not
                            // overwrite the other records.
                            DriverInfo copyOfInstrumentDriver = instrumentDriver.Copy();
                            copyOfInstrumentDriver.InstrumentName = s.Trim().ToUpperInvariant();
                            driverModel.AddDriver(copyOfInstrumentDriver);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the IVI mandated published APIs by their identifier.  
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private Dictionary<string, ApiInfo> GetIviPublishedApis(XDocument doc)
        {
            // Only nodes that carry an id are definitions; nodes inside modules carry idref
            // instead.
            var apis = from pubapi in doc.Descendants("IviPublishedAPI")
                       where pubapi.Attribute("id") !=null     // without 'my id', this pulls in all the published APIs used by an IviSoftwareModule linking to this node
                       select new ApiInfo
                       {
                           Name = pubapi.Element("Name").Value,
                           Type = pubapi.Element("Type").Value,
                           MajorVersion = pubapi.Element("MajorVersion").Value,
                           MinorVersion = pubapi.Element("MinorVersion").Value,
                           Id = pubapi.Attribute("id").Value,
                       };

            Dictionary<string, ApiInfo> myapis = new Dictionary<string, ApiInfo>();
            foreach (var api in apis)
            {
                // Add throws if two published APIs share an id.
                myapis.Add(api.Id, api);
            }
            return myapis;
        }

        /// <summary>
        /// Given an IviSoftwareModule node, find all APIs required by this driver. 
        /// </summary>
        /// <param name="node"></param>
        /// <param name="apis"></param>
        /// <returns></returns>
        private List<ApiInfo> GetApis(XElement node, Dictionary<string, ApiInfo> apis)
        {
            var driverApis = from apiNode in node.Descendants("IviPublishedAPI")
                             select apiNode.Attribute("idref").Value;

            List<ApiInfo> list = new List<ApiInfo>();
            foreach (var idref in driverApis)
            {
                // An idref with no matching definition throws KeyNotFoundException.
                list.Add(apis[idref]);
            }
            return list;
        }

        /// <summary> ProgIDs are stored in the config store as "Namespace.ProgID", but we only care about <b>ProgID</b>.
        /// </summary>
        /// <param name="progIdFromConfigStore"></param>
        /// <returns></returns>
        private string ActualProgID(string progIdFromConfigStore)
        {
            if (progIdFromConfigStore.Contains("."))
            {
                // Only the second dot-separated part is kept. For example,
                // "Agilent34401.Agilent34401" gives "Agilent34401", and "A.B.C" gives "B".
                string[] nameid = progIdFromConfigStore.Split('.');
                if (nameid.Length > 1)
                {  
                    return nameid[1];   // Assume that when a normal path is used the second part is the ProgID.
                }
                // Reached when Split gives a single part, for example when the string is ".",
                // since Contains(".") was true.
                return nameid[0];
            }
            return progIdFromConfigStore;  // If a simple ProgID is used with no namespaces, return the whole thing
        }
    }
}
