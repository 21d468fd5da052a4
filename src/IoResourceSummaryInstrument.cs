/*
 * Copies a connected device into a serializable record made only of strings. The addresses,
 * friendly name and interface ID come from any device. Manufacturer, model, serial number and
 * firmware are copied only when the device is an instrument.
 */
using System;

namespace Agilent.TMFramework.Connectivity
{
    [Serializable]
    public class IoResourceSummaryInstrument
    {
        public string VisaName = string.Empty;
        public string SiclName = string.Empty;
        public string FriendlyName = string.Empty;
        public string Manufacturer = string.Empty;
        public string Model = string.Empty;
        public string SerialNumber = string.Empty;
        public string Firmware = string.Empty;
        public string InterfaceId = string.Empty;

        public IoResourceSummaryInstrument(IocDevice device)
        {
            // With a null device, or with the parameterless constructor, every field keeps its
            // empty-string default.
            if (device == null)
            {
                return;
            }
            this.VisaName = device.VisaAddress;
            this.SiclName = device.SiclAddress;
            this.FriendlyName = device.FriendlyName;
            this.InterfaceId = device.VisaInterfaceId;
            // Other device types keep these four identification fields empty.
            if (device is IocInstrument)
            {
                var inst = device as IocInstrument;
                this.Manufacturer = inst.IdnManufacturerName;
                this.Model = inst.IdnModelNumber;
                this.SerialNumber = inst.IdnSerialNumber;
                this.Firmware = inst.IdnFirmwareRevision;
            }
        }

        public IoResourceSummaryInstrument()
        {
        }
    }
}
