using System.Runtime.InteropServices;

namespace Agilent.TMFramework.Connectivity {
    /// <summary>
    /// A PXI module as agModInst reports it (PxiResourceInfo). The native side fills structSize with
    /// its own size, which ModInstDiscovery checks against Marshal.SizeOf. Flags count as true when
    /// positive.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ModInstDeviceInfoStruct {
        public int structSize;
        public int intfNumber;
        public int busNumber;
        public int devNumber;
        public int funcNumber;
        public int chassisNumber;
        /// <summary> -1 when the slot is unknown. </summary>
        public int slotNumber;
        public int manufId;
        public int modelCode;
        public int isAgilentDev;
        public int isManualConfig;
        public int driverInstalled;
        public int isSimulated;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string manufName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string modelName;
    }

    /// <summary>
    /// A PXI chassis as agModInst reports it (PxiChassisInfoFromIndex): its slots ("1,2,3"), its
    /// trigger bus segments ("1,2,3") and the slots of each segment, segments separated by ';'
    /// ("1,2;3,4").
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ModInstChassisInfoStruct {
        public int structSize;
        public int intfNumber;
        public int chassisNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string slotList;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string triggerBusList;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string triggerSlotList;
    }

    /// <summary>
    /// The trigger information of a chassis as agModInst reports it (PxiTrigInfoFromIndex).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ModInstTrigInfoStruct {
        public int structSize;
        public int intfNumber;
        public int chassisNumber;
    }
}
