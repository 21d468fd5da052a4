using System;
using Ivi.ConfigServer.Interop;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Reads instruments from the IVI configuration store into an IocModel. Save, delete and
    /// element discovery do nothing here.
    /// </summary>
    public class IviDiscovery
    {
        private ApplicationServices m_services;
        private IviConfigStoreClass m_iviConfigStore = null;
        /// <summary>
        /// Default path, used only when the store reports neither a process default location nor a
        /// master location.
        /// </summary>
        private String m_iviConfigStoreSourcePath = @"C:\Program Files\IVI\Data\IviConfigurationStore.xml";

        #region constructor
        public IviDiscovery(ApplicationServices services)
        {
            // save our application services reference
            m_services = services;

            // create a config store
            try
            {
                m_iviConfigStore = new IviConfigStoreClass();
            }
            catch
            {
                // With no store, every later DiscoverModel call returns its model unchanged.
                m_iviConfigStore = null;
                IoLog.Error("The IVI Shared Code is missing", "IviDiscovery");
                return;
            }

            // if successful at creating the config store then ....
            // get the path where the config store source will be served from
            if (0 < m_iviConfigStore.ProcessDefaultLocation.Length)
            {
                m_iviConfigStoreSourcePath = m_iviConfigStore.ProcessDefaultLocation;
            }
            else if (0 < m_iviConfigStore.MasterLocation.Length)
            {
                m_iviConfigStoreSourcePath = m_iviConfigStore.MasterLocation;
            }

            // try to get at the hardware and instrument info in the config store 
            try
            {
                // load the config store object model from the source location
                m_iviConfigStore.Deserialize(m_iviConfigStoreSourcePath);
            }
            catch (Exception ex) // if all goes haywire :(
            {
                // send our message
                string message = String.Format("Error Deserializing the IVI config store from path: {0}\nThe error is {1}", m_iviConfigStoreSourcePath, ex.Message);
                // A failed load is only logged; the store object is kept, and later discovery
                // reads whatever it holds.
                IoLog.Error(message, "IviDiscovery");
            }
        }
        #endregion

        //
        // Methods that are used to driver IO libraries/agents/... to discover their
        // configuration state.
        //

        //------------------------------------------------
        //  Discover_Model
        //------------------------------------------------
        public IocModel DiscoverModel()
        {
            IocModel model = new IocModel();
            return DiscoverModel(model);
        }
        //------------------------------------------------
        //  Discover_Model (overload)
        //------------------------------------------------
        public IocModel DiscoverModel(IocModel model)
        {
            // without a config store there is nothing to discover
            if (m_iviConfigStore == null)
                return model;

            // create new hardware asset collection that will be populated
            // with the IviHardwareAsset objects, one for each hardware
            // instrument contained in the IVI config store
            IviHardwareAssetCollection hardwareAssets = m_iviConfigStore.HardwareAssets;

            // convert each IviHardwareAsset to the appropriate
            // IocModel object models:
            // For each hardware asset in the collection...
            foreach(IviHardwareAsset hardwareAsset in hardwareAssets)
            {
                // get the visa resource descriptor string
                string descriptor = hardwareAsset.IOResourceDescriptor;

                // create a visa info object (that parses a visa resource descriptor)
                VisaInfo visaInfo = new VisaInfo(descriptor);

                // first create an interface
                IocInterface iface = new IocInterface();
                iface.VisaInterfaceId = visaInfo.VisaInterfaceId;
                iface.VisaInterfaceType = visaInfo.InterfaceType;
                
                // check to see if the model already contains the interface
                if (!model.ContainsEquivalent(iface))
                {
                    // add the interface to the model
                    model.AddElement(iface);
                }

                // create an instrument
                IocInstrument instrument = new IocInstrument();
                instrument.VisaAddress = visaInfo.VisaAddress;
                // Links the instrument to its interface through the interface's hash key
                // rather than by reference.
                instrument.ParentHashKey = iface.HashKey;

                // now that the model holds the interface, if it does NOT already contain an equivalent instrument ...
                if (!model.ContainsEquivalent(instrument))
                {
                    // add the instrument (device) to the model
                    model.AddElement(instrument);
                }
            }
            return model;
        }

        /// <summary>
        /// Element discovery is not supported for the IVI configuration store;
        /// an empty IocModel is returned.
        /// </summary>
        /// <param name="element">IocElement that you would like to discover IO for.</param>
        public IocModel DiscoverElement(IocElement element)
        {
            IocModel model = new IocModel();
            return DiscoverElement(element, model);
        }

        /// <summary>
        /// Element discovery is not supported for the IVI configuration store;
        /// the given IocModel is returned unchanged.
        /// </summary>
        /// <param name="element">IocElement that you would like to discover IO for.</param>
        /// <param name="model">The IocModel that is returned.</param>
        public IocModel DiscoverElement(IocElement element, IocModel model)
        {
            return model;
        }




        public void SaveModel(IocModel model)
        {
        }

        public void SaveElement(IocElement element)
        {
        }

        public void DeleteModel(IocModel model)
        {
        }

        public void DeleteElement(IocElement element)
        {
        }
    }   
}
