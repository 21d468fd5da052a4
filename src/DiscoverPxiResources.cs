/*
 * Fills an IocModel with PXI chassis and module elements taken from a ModInstDiscovery instance
 * created once per object. Both interface methods run the same routine, so persisted and verified
 * resources come out identical. That routine adds every chassis first and then every device, and
 * marks each element Verified and PxiVerified before adding it.
 */
namespace Agilent.TMFramework.Connectivity
{
    using Agilent.TMFramework.Connectivity.IviGuiBridge;

    public class DiscoverPxiResources : IDiscoverPxiResources
    {
        private ModInstDiscovery m_modInstDiscovery;

        public DiscoverPxiResources()
        {
            m_modInstDiscovery = new ModInstDiscovery();
        }

        #region IDiscoverResources Members

        public void GetPersistedResources(IocModel model)
        {
            GetModInstResources(model);
        }

        public void VerifyResources(IocModel model)
        {
            GetModInstResources(model);
        }

        #endregion

        private void GetModInstResources(IocModel model)
        {
            GenerateChassisElements(model);
            GenerateModuleElements(model);
        }

        private void GenerateModuleElements(IocModel model)
        {
            var devices = m_modInstDiscovery.DeviceArray;
            // The legacy-format flag is read once, so every device in this pass is built with the
            // same setting.
            bool isLegacyAddress = IoRegistry.IsLegacyPxiVisaAddressFormat;

            foreach (var device in devices)
            {
                var instrument = new IocInstrumentPxi(device, isLegacyAddress);
                // The VISA address is reset to empty after construction, whatever the constructor
                // set.
                instrument.VisaAddress = string.Empty;
                instrument.Verified = true;
                instrument.PxiVerified = true;
                model.AddElement(instrument);            
            }
        }

        private void GenerateChassisElements(IocModel model)
        {
            var chassisList = m_modInstDiscovery.ChassisArray;
            foreach (var ch in chassisList)
            {
                // For interface 1 and chassis 2 this gives PXI1::2::BACKPLANE, and the parent key
                // becomes PXI1, which is set only when the new chassis has none.
                var visaAddress = string.Format("PXI{0}::{1}::BACKPLANE", ch.intfNumber, ch.chassisNumber);
                var chassis = new IocChassisPxi();
                chassis.VisaAddress = visaAddress;
                if (string.IsNullOrEmpty(chassis.ParentHashKey))
                {
                    chassis.ParentHashKey = string.Format("PXI{0}", ch.intfNumber);
                }
                chassis.ChassisInfo = ch;
                chassis.Verified = true;
                chassis.PxiVerified = true;
                model.AddElement(chassis);
            }
        }
    }
}
