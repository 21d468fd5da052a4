/*
 * Wraps the native agModInst library to discover PXI modular instrument devices, chassis and
 * trigger information, and to query, test and change trigger-line routing and reservation.
 * Discovery results live in static arrays shared by every instance; Initialize fills them once and
 * refreshes them only when the library reports a change or Rediscover is called. Public getters
 * and lookups read those cached arrays. Trigger methods pass straight through to native calls and
 * turn a native status of 0 into true. The transacted trigger methods share one per-instance
 * handle that PxiTransactedTrigControlStart opens and PxiTransactedTrigControlEnd closes, and
 * every call in between uses it.
 */
using System;
using System.Runtime.InteropServices;
using Agilent.TMFramework.Connectivity;

namespace Agilent.TMFramework.Connectivity {
    /// <summary>
    /// Provides information about agModInst modular instrument support ...
    /// </summary>
    public class ModInstDiscovery : IModInstDiscovery {
        /// <summary>
        /// Shared by all instances, so once any instance has loaded the arrays, later instances and
        /// getters reuse them without calling the native enumeration again. It is set to true after
        /// loading even when some enumeration failed, so a failed load is not retried until
        /// PxiUpdateNeeded reports a change or Rediscover is called.
        /// </summary>
        static private bool m_initialized = false;
        /// <summary>
        /// Starts as an empty array rather than null, so Length and foreach in the getters and
        /// lookups work even before any load. Initialize replaces the array with a new one instead
        /// of editing it, so a reference a caller already holds keeps the old contents.
        /// </summary>
        static private ModInstDeviceInfoStruct[] m_deviceArray = { };
        static private ModInstChassisInfoStruct[] m_chassisArray = { };
        static private ModInstTrigInfoStruct[] m_trigInfoArray = { };

        #region Public members of ModInstDiscovery class

        /// <summary>
        /// Passing true makes construction check PxiUpdateNeeded when data is already cached, so
        /// creating a new instance is a way to pick up hardware changes that other instances would
        /// otherwise not see.
        /// </summary>
        public ModInstDiscovery() {
            this.Initialize(true);
        }

        /// <summary> Gets DeviceArray.Length (which could be 0). </summary>
        public int DeviceCount {
            // Passes false, so reading a count loads the data only if nothing is loaded yet and
            // never asks the library whether it changed.
            get {
                this.Initialize(false);
                return m_deviceArray.Length;
            }
        }

        /// <summary> Gets ChassisArray.Length (which could be 0). </summary>
        public int ChassisCount {
            get {
                this.Initialize(false);
                return m_chassisArray.Length;
            }
        }

        /// <summary> Gets DeviceArray (which could be zero length) </summary>
        public ModInstDeviceInfoStruct[] DeviceArray {
            // Returns the cached array itself, not a copy, so it is the same array every instance
            // returns until the next reload replaces it.
            get {
                this.Initialize(false);
                return m_deviceArray;
            }
        }

        /// <summary> Gets ChassisArray (which could be zero length) </summary>
        public ModInstChassisInfoStruct[] ChassisArray {
            get {
                this.Initialize(false);
                return m_chassisArray;
            }
        }

        /// <summary> Gets TrigInfoArray (which could be zero length) </summary>
        public ModInstTrigInfoStruct[] TrigInfoArray {
            get {
                this.Initialize(false);
                return m_trigInfoArray;
            }
        }

        /// <summary>
        /// Not cached: each read calls the native library again, and a native failure or exception
        /// reads as false.
        /// </summary>
        public bool ShowPxiBackplaneResources {
            get {
                return ModInstDiscovery.showPxiBackplaneResources();
            }
        }

        /// <summary>
        /// True only when the native call returns a positive value; a thrown exception is logged
        /// and reported as false.
        /// </summary>
        public bool WaitForIOReady() {
            return ModInstDiscovery.waitForIOReady();
        }

        /// <summary>
        /// Clearing the flag first makes Initialize skip the PxiUpdateNeeded check and always
        /// rebuild all three arrays. Because the arrays are static, this refreshes the data every
        /// instance sees.
        /// </summary>
        public void Rediscover() {
            m_initialized = false;
            Initialize(true);
        }

        /// <summary>
        /// Returns true when some cached device matches all four numbers, and copies that entry
        /// into deviceInfo. When nothing matches, or any argument is negative, deviceInfo is left
        /// exactly as the caller passed it.
        /// </summary>
        public bool DeviceInfoFromBusDeviceFunction(int intfc, int bus, int device, int function, ref ModInstDeviceInfoStruct deviceInfo) {
            bool found = false;
            // A negative argument returns false at once, without even loading the cache. For
            // example, bus -1 gives false whatever the hardware holds.
            if (intfc >= 0 && bus >= 0 && device >= 0 && function >= 0) {
                this.Initialize(false);
                // The loop does not stop at the first match, so if two entries carry the same four
                // numbers, the later entry in the array is the one returned.
                foreach (ModInstDeviceInfoStruct devInfo in m_deviceArray) {
                    if (devInfo.intfNumber == intfc &&
                        devInfo.busNumber == bus &&
                        devInfo.devNumber == device &&
                        devInfo.funcNumber == function) {
                        found = true;
                        deviceInfo = devInfo;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Same search as DeviceInfoFromBusDeviceFunction, keyed by chassis and slot instead of bus
        /// and device.
        /// </summary>
        public bool DeviceInfoFromChassisSlotFunction(int intfc, int chassis, int slot, int function, ref ModInstDeviceInfoStruct deviceInfo) {
            bool found = false;
            // Slot must be strictly positive while the other keys may be 0. A call with slot 0
            // returns false without searching, even if an entry with slot 0 exists.
            if (intfc >= 0 && chassis >= 0 && slot > 0 && function >= 0) {
                this.Initialize(false);
                foreach (ModInstDeviceInfoStruct devInfo in m_deviceArray) {
                    if (devInfo.intfNumber == intfc &&
                        devInfo.chassisNumber == chassis &&
                        devInfo.slotNumber == slot &&
                        devInfo.funcNumber == function) {
                        found = true;
                        deviceInfo = devInfo;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Searches the cached chassis array by interface and chassis number. When more than one
        /// entry matches, the last one wins, and chassisInfo is untouched when nothing matches.
        /// </summary>
        public bool ChassisInfo(int intfc, int chassisNumber, ref ModInstChassisInfoStruct chassisInfo) {
            bool found = false;
            if (intfc >= 0 && chassisNumber >= 0) {
                this.Initialize(false);
                foreach (ModInstChassisInfoStruct chassis in m_chassisArray) {
                    if (chassis.intfNumber == intfc && chassis.chassisNumber == chassisNumber) {
                        found = true;
                        chassisInfo = chassis;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Loads the cache only if it is empty, like the other count getters. The value can be 0
        /// when the native count is 0 or when any trigger-info fetch failed.
        /// </summary>
        public int TrigInfoCount {
            get {
                this.Initialize(false);
                return m_trigInfoArray.Length;
            }
        }

        /// <summary>
        /// Reads the cached trigger-info array the same way ChassisInfo reads the chassis array;
        /// the last matching entry wins.
        /// </summary>
        [Obsolete("Use ChassisInfo, PxiTrigRoutine... PxiTrigReserve... methods instead!")]
        public bool TrigInfoGet(int intfc, int chassisNumber, ref ModInstTrigInfoStruct trigInfo) {
            bool found = false;
            if (intfc >= 0 && chassisNumber >= 0) {
                this.Initialize(false);
                foreach (ModInstTrigInfoStruct chassis in m_trigInfoArray) {
                    if (chassis.intfNumber == intfc && chassis.chassisNumber == chassisNumber) {
                        found = true;
                        trigInfo = chassis;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Not cached: each call queries the library directly by chassis number alone, with no
        /// interface number. Returns true only for native status 0.
        /// </summary>
        public bool PxiTrigRoutingStateGet(int chassisNumber, int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState) {
            bool retVal = false;
            // routingState is zeroed before the call so a failed call does not leave a stale
            // caller value in it; sourceNumber gets no such reset and may keep its input value.
            routingState = 0;
            int vi_status = PxiGetTrigRoutingState(chassisNumber, trigNumber, trigBusNumber, ref sourceNumber, ref routingState);
            // These trigger calls treat 0 as success, unlike the discovery calls in Initialize,
            // which treat a positive status as success.
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Applies a static routing change for one trigger line directly in the library, with no
        /// transaction handle. The bool becomes 1 for routed and 0 for unrouted.
        /// </summary>
        public bool PxiTrigRoutingStaticSet(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, bool routed) {
            bool retVal = false;
            // The native entry point takes an int flag, so true maps to 1 and false to 0.
            int newroutingState = routed ? 1 : 0;
            int vi_status = PxiSetTrigRoutingStatic(chassisNumber, trigNumber, trigBusNumber, sourceNumber, newroutingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Asks whether the same static routing change could be applied, without applying it. It
        /// returns true when the native check gives status 0.
        /// </summary>
        public bool PxiTrigRoutingStaticCouldSet(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, bool routed) {
            bool retVal = false;
            int newroutingState = routed ? 1 : 0;
            int vi_status = PxiCouldSetTrigRoutingStatic(chassisNumber, trigNumber, trigBusNumber, sourceNumber, newroutingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Dynamic form of the routing change; the argument handling and the status test match the
        /// static form.
        /// </summary>
        public bool PxiTrigRoutingDynamicSet(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, bool routed) {
            bool retVal = false;
            int newroutingState = routed ? 1 : 0;
            int vi_status = PxiSetTrigRoutingDynamic(chassisNumber, trigNumber, trigBusNumber, sourceNumber, newroutingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Checks the dynamic routing change without applying it, and returns true on native status
        /// 0.
        /// </summary>
        public bool PxiTrigRoutingDynamicCouldSet(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, bool routed) {
            bool retVal = false;
            int newroutingState = routed ? 1 : 0;
            int vi_status = PxiCouldSetTrigRoutingDynamic(chassisNumber, trigNumber, trigBusNumber, sourceNumber, newroutingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Zeroes reserveState first so a failed call reports 0 rather than the caller's old value.
        /// </summary>
        public bool PxiTrigReserveStateGet(int chassisNumber, int trigNumber, int trigBusNumber, ref int reserveState) {
            bool retVal = false;
            reserveState = 0;
            int vi_status = PxiGetTrigReserveState(chassisNumber, trigNumber, trigBusNumber, ref reserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Static reservation of one trigger line: true is passed as 1 and false as 0, and native
        /// status 0 gives true.
        /// </summary>
        public bool PxiTrigReserveStaticSet(int chassisNumber, int trigNumber, int trigBusNumber, bool reserve) {
            bool retVal = false;
            int newReserveState = reserve ? 1 : 0;
            int vi_status = PxiSetTrigReserveStatic(chassisNumber, trigNumber, trigBusNumber, newReserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Tests whether the static reservation could be made, and returns true on native status 0.
        /// </summary>
        public bool PxiTrigReserveStaticCouldSet(int chassisNumber, int trigNumber, int trigBusNumber, bool reserve) {
            bool retVal = false;
            int newReserveState = reserve ? 1 : 0;
            int vi_status = PxiCouldSetTrigReserveStatic(chassisNumber, trigNumber, trigBusNumber, newReserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Dynamic reservation; the argument mapping and the success test match the static form.
        /// </summary>
        public bool PxiTrigReserveDynamicSet(int chassisNumber, int trigNumber, int trigBusNumber, bool reserve) {
            bool retVal = false;
            int newReserveState = reserve ? 1 : 0;
            int vi_status = PxiSetTrigReserveDynamic(chassisNumber, trigNumber, trigBusNumber, newReserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Tests whether the dynamic reservation could be made, without making it.
        /// </summary>
        public bool PxiTrigReserveDynamicCouldSet(int chassisNumber, int trigNumber, int trigBusNumber, bool reserve) {
            bool retVal = false;
            int newReserveState = reserve ? 1 : 0;
            int vi_status = PxiCouldSetTrigReserveDynamic(chassisNumber, trigNumber, trigBusNumber, newReserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Opens the instance's single transaction on one chassis; all PxiTransacted... calls then
        /// act on it. Only one transaction may be open per instance, so a second Start before End
        /// throws. Returns false when the native start fails; the handle then stays zero and Start
        /// can be called again.
        /// </summary>
        public bool PxiTransactedTrigControlStart(int chassisNumber) {
            bool retVal = false;
            int vi_status = 0;
            IntPtr handle = new IntPtr(0);

            // A nonzero stored handle means a transaction is still open. Throwing here keeps the
            // open transaction from being overwritten before End gets a chance to close it.
            if (m_trigInfoPtr != handle) {
                throw new System.InvalidOperationException("PxiTrigControlEnd() must be called before calling PxiTrigControlStart() again.");
            }

            m_trigInfoPtr = handle;

            // The native call writes the new handle into the local variable. The field is set only
            // on success, so a failed start never leaves a nonzero value that would block later
            // starts.
            vi_status = PxiTransactedTrigInfoStart(chassisNumber, ref handle);

            if (vi_status == 0) {
                m_trigInfoPtr = handle;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Ends the open transaction, committing it when commit is true (passed as 1) and otherwise
        /// passing 0. Throws when no transaction is open.
        /// </summary>
        public bool PxiTransactedTrigControlEnd(bool commit) {
            bool retVal = false;
            int vi_status = 0;
            IntPtr NullPtr = new IntPtr(0);

            // A zero handle means no successful Start, or an End has already run, so there is
            // nothing to end.
            if (m_trigInfoPtr == NullPtr) {
                throw new System.InvalidOperationException("PxiTrigControlStart() must be called before calling PxiTrigControlEnd().");
            }

            int doCommit = commit ? 1 : 0;

            // The handle is cleared right after this call whether the native end succeeds or not,
            // so a failed end still allows a fresh Start.
            vi_status = PxiTransactedTrigInfoEnd(m_trigInfoPtr, doCommit);

            // mark ModInstDiscovery as not having a valid m_trigInfoPtr
            m_trigInfoPtr = NullPtr;

            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Reads routing state through the open transaction handle. The handle is passed as it is,
        /// so this depends on a prior successful PxiTransactedTrigControlStart.
        /// </summary>
        public bool PxiTransactedTrigRoutingStateGet(int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState) {
            bool retVal = false;

            int vi_status = PxiTransactedGetRoutingState(m_trigInfoPtr, trigNumber, trigBusNumber, ref sourceNumber, ref routingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Sets static routing within the transaction; whether it is kept depends on the commit
        /// flag later given to PxiTransactedTrigControlEnd.
        /// </summary>
        public bool PxiTransactedTrigRoutingStaticSet(int trigNumber, int trigBusNumber, int sourceNumber, bool routed) {
            bool retVal = false;
            int newroutingState = routed ? 1 : 0;
            int vi_status = PxiTransactedSetRoutingStatic(m_trigInfoPtr, trigNumber, trigBusNumber, sourceNumber, newroutingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Checks the static routing change against the open transaction without applying it.
        /// </summary>
        public bool PxiTransactedTrigRoutingStaticCouldSet(int trigNumber, int trigBusNumber, int sourceNumber, bool routed) {
            bool retVal = false;
            int newroutingState = routed ? 1 : 0;
            int vi_status = PxiTransactedCouldSetRoutingStatic(m_trigInfoPtr, trigNumber, trigBusNumber, sourceNumber, newroutingState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Reads reserve state through the transaction. Unlike PxiTrigReserveStateGet, reserveState
        /// is not zeroed first, so a failure may leave the caller's value in place.
        /// </summary>
        public bool PxiTransactedTrigReserveStateGet(int trigNumber, int trigBusNumber, ref int reserveState) {
            bool retVal = false;

            int vi_status = PxiTransactedGetReserveState(m_trigInfoPtr, trigNumber, trigBusNumber, ref reserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Reserves or releases a line inside the transaction; true maps to 1.
        /// </summary>
        public bool PxiTransactedTrigReserveStaticSet(int trigNumber, int trigBusNumber, bool reserve) {
            bool retVal = false;
            int newReserveState = reserve ? 1 : 0;
            int vi_status = PxiTransactedSetReserveStatic(m_trigInfoPtr, trigNumber, trigBusNumber, newReserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }

        /// <summary>
        /// Tests whether the reservation could be made inside the transaction, without making it.
        /// </summary>
        public bool PxiTransactedTrigReserveStaticCouldSet(int trigNumber, int trigBusNumber, bool reserve) {
            bool retVal = false;
            int newReserveState = reserve ? 1 : 0;
            int vi_status = PxiTransactedCouldSetReserveStatic(m_trigInfoPtr, trigNumber, trigBusNumber, newReserveState);
            retVal = (vi_status == 0) ? true : false;
            return retVal;
        }
        #endregion // public members of ModInstDiscovery class

        #region Private/Protected members of ModInstDiscovery class

        /// <summary>
        /// Per instance, unlike the cached arrays: each instance holds its own transaction handle.
        /// Zero means no transaction is open, and the Start and End checks depend on that.
        /// </summary>
        private IntPtr m_trigInfoPtr = new IntPtr(0);


        /// <summary> Call agModInst methods: PxiUpdateNeeded(), PxiResourceCount(), PxiResourceInfo(), PxiChassisCount(), PxiChassisInfoFromIndex() </summary>
        /// <param name="checkForChanges">if true then will call PxiUpdateNeeded() to see if anything has changed.</param>
        private void Initialize(bool checkForChanges) {
            // Only a caller that asks for a change check, and only when data is already loaded,
            // spends a native call on PxiUpdateNeeded. The getters pass false and skip it.
            if (checkForChanges && m_initialized) {
                // Any nonzero status forces a reload. The wrapper returns 1 when the native call
                // throws, so a missing library or entry point also causes a reload rather than
                // keeping stale data.
                int status = PxiUpdateNeeded();
                if (status != 0) {
                    m_initialized = false;
                }
            }

            // The three arrays load one after another, and a failure in one does not stop the
            // others. For example, if devices fail at index 1, the device array ends empty while
            // chassis and trigger info still load normally.
            if (!m_initialized) {
                uint arrayLen;

                // Returns 0 when the native call throws, which leaves an empty array and skips the
                // loop.
                arrayLen = PxiResourceCount();
                m_deviceArray = new ModInstDeviceInfoStruct[arrayLen];
                for (uint index = 0; index < arrayLen; index++) {
                    ModInstDeviceInfoStruct deviceInfo = new ModInstDeviceInfoStruct();
                    int status = PxiResourceInfo(index, ref deviceInfo);
                    // Discovery calls treat a positive status as success. For example, with a
                    // count of 3 and a non-positive status at index 1, the array is replaced by an
                    // empty one, "Error getting PxiResourceInfo(1)" is logged, and the loop stops,
                    // so partial results are never kept.
                    if (status > 0) {
                        m_deviceArray[index] = deviceInfo;
                    } else {
                        // something went wrong ... reset to an empty array
                        m_deviceArray = new ModInstDeviceInfoStruct[0];
                        IoLog.Message(String.Format("Error getting PxiResourceInfo({0})", index), "ModInstDiscovery.Initialize");

                        // and bail with first error
                        break;
                    }
                }

                // Same load, reset-on-first-failure and stop pattern as the devices, for the
                // chassis array.
                arrayLen = PxiChassisCount();
                m_chassisArray = new ModInstChassisInfoStruct[arrayLen];
                for (uint index = 0; index < arrayLen; index++) {
                    ModInstChassisInfoStruct chassisInfo = new ModInstChassisInfoStruct();
                    int status = PxiChassisInfoFromIndex(index, ref chassisInfo);
                    if (status > 0) {
                        m_chassisArray[index] = chassisInfo;
                    } else {
                        // something went wrong ... reset to an empty array
                        m_chassisArray = new ModInstChassisInfoStruct[0];
                        IoLog.Message(String.Format("Error getting PxiChassisInfoFromIndex({0})", index), "ModInstDiscovery.Initialize");

                        // and bail with first error
                        break;
                    }
                }

                // Same pattern again for trigger info, which feeds TrigInfoCount, TrigInfoArray
                // and TrigInfoGet.
                arrayLen = PxiTrigInfoCount();
                m_trigInfoArray = new ModInstTrigInfoStruct[arrayLen];
                for (uint index = 0; index < arrayLen; index++) {
                    ModInstTrigInfoStruct trigInfo = new ModInstTrigInfoStruct();
                    int status = PxiTrigInfoFromIndex(index, ref trigInfo);
                    if (status > 0) {
                        m_trigInfoArray[index] = trigInfo;
                    } else {
                        // something went wrong ... reset to an empty array
                        m_trigInfoArray = new ModInstTrigInfoStruct[0];
                        IoLog.Message(String.Format("Error getting PxiTrigInfoFromIndex({0})", index), "ModInstDiscovery.Initialize");

                        // and bail with first error
                        break;
                    }
                }

                // Marks the load done even when an array was reset to empty after a failure, so
                // later getters return the empty result rather than trying again.
                m_initialized = true;
            }
        }


        /// <summary>
        /// Each native entry point is bound by an explicit name with the Cdecl convention. The _raw
        /// externs are called only through the static wrappers below, which catch the exceptions
        /// the runtime raises when the library or an entry point cannot be loaded.
        /// </summary>
        [DllImport("agModInst.dll", EntryPoint = "WaitForIOReady", CallingConvention = CallingConvention.Cdecl)]
        static private extern int waitForIOReady_raw();
        [DllImport("agModInst.dll", EntryPoint = "ShowPxiBackplaneResources", CallingConvention = CallingConvention.Cdecl)]
        static private extern int showPxiBackplaneResources_raw();
        [DllImport("agModInst.dll", EntryPoint = "PxiUpdateNeeded", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiUpdateNeeded_raw();
        [DllImport("agModInst.dll", EntryPoint = "PxiResourceCount", CallingConvention = CallingConvention.Cdecl)]
        static private extern uint PxiResourceCount_raw();
        [DllImport("agModInst.dll", EntryPoint = "PxiResourceInfo", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiResourceInfo_raw(uint index, ref ModInstDeviceInfoStruct pxiInfo);
        [DllImport("agModInst.dll", EntryPoint = "PxiChassisCount", CallingConvention = CallingConvention.Cdecl)]
        static private extern uint PxiChassisCount_raw();
        [DllImport("agModInst.dll", EntryPoint = "PxiChassisInfoFromIndex", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiChassisInfoFromIndex_raw(uint index, ref ModInstChassisInfoStruct chassisInfo);
        [DllImport("agModInst.dll", EntryPoint = "PxiTrigInfoCount", CallingConvention = CallingConvention.Cdecl)]
        static private extern uint PxiTrigInfoCount_raw();
        [DllImport("agModInst.dll", EntryPoint = "PxiTrigInfoFromIndex", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTrigInfoFromIndex_raw(uint index, ref ModInstTrigInfoStruct trigInfo);

        /// <summary>
        /// These trigger entry points take the chassis number directly and need no transaction
        /// handle; the routed or reserve state crosses as an int flag.
        /// </summary>
        [DllImport("agModInst.dll", EntryPoint = "PxiSetTrigRoutingStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiSetTrigRoutingStatic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed);
        [DllImport("agModInst.dll", EntryPoint = "PxiCouldSetTrigRoutingStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiCouldSetTrigRoutingStatic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed);
        [DllImport("agModInst.dll", EntryPoint = "PxiSetTrigRoutingDynamic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiSetTrigRoutingDynamic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed);
        [DllImport("agModInst.dll", EntryPoint = "PxiCouldSetTrigRoutingDynamic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiCouldSetTrigRoutingDynamic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed);
        [DllImport("agModInst.dll", EntryPoint = "PxiGetTrigRoutingState", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiGetTrigRoutingState_raw(int chassisNumber, int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState);

        [DllImport("agModInst.dll", EntryPoint = "PxiSetTrigReserveStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiSetTrigReserveStatic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int reserve);
        [DllImport("agModInst.dll", EntryPoint = "PxiCouldSetTrigReserveStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiCouldSetTrigReserveStatic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int reserve);
        [DllImport("agModInst.dll", EntryPoint = "PxiSetTrigReserveDynamic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiSetTrigReserveDynamic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int reserve);
        [DllImport("agModInst.dll", EntryPoint = "PxiCouldSetTrigReserveDynamic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiCouldSetTrigReserveDynamic_raw(int chassisNumber, int trigNumber, int trigBusNumber, int reserve);
        [DllImport("agModInst.dll", EntryPoint = "PxiGetTrigReserveState", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiGetTrigReserveState_raw(int chassisNumber, int trigNumber, int trigBusNumber, ref int reserveState);

        /// <summary>
        /// The start call writes a handle into a ref IntPtr. That handle is passed back by value to
        /// the end call and to the transacted get and set entry points below.
        /// </summary>
        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedTrigInfoStart", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedTrigInfoStart_raw(int chassisNumber, ref IntPtr trigInfoPtr);
        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedTrigInfoEnd", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedTrigInfoEnd_raw(IntPtr trigInfoPtr, int commit);

        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedGetRoutingState", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedGetRoutingState_raw(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState);
        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedCouldSetRoutingStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedCouldSetRoutingStatic_raw(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int sourceNumber, int routed);
        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedSetRoutingStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedSetRoutingStatic_raw(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int sourceNumber, int routed);

        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedGetReserveState", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedGetReserveState_raw(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, ref int reserveState);
        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedCouldSetReserveStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedCouldSetReserveStatic_raw(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int reserve);
        [DllImport("agModInst.dll", EntryPoint = "PxiTransactedSetReserveStatic", CallingConvention = CallingConvention.Cdecl)]
        static private extern int PxiTransactedSetReserveStatic_raw(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int reserve);



        /// <summary>
        /// Converts the native result to a bool by testing for a positive value. A caught exception
        /// is logged and leaves status at 0, which gives false.
        /// </summary>
        static private bool waitForIOReady() {
            int status = 0;
            try {
                status = waitForIOReady_raw();
            } catch (Exception ex) {
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.WaitForIOReady");
            }
            // Only values above 0 count as ready; 0 and negatives both give false.
            return status > 0 ? true : false;
        }
        static private bool showPxiBackplaneResources() {
            int status = 0;
            try {
                status = showPxiBackplaneResources_raw();
            } catch (Exception ex) {
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.ShowPxiBackplaneResources");
            }
            return status > 0 ? true : false;
        }
        /// <summary>
        /// Defaults to 1 so that when the native call throws, Initialize sees a nonzero status and
        /// reloads instead of trusting the cache.
        /// </summary>
        static private int PxiUpdateNeeded() {
            int status = 1;
            try {
                status = PxiUpdateNeeded_raw();
            } catch (Exception ex) {
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiInitialize");
            }
            return status;
        }
        /// <summary>
        /// A thrown exception is logged as a message, not an error, and the count stays 0, so
        /// Initialize builds an empty device array.
        /// </summary>
        static private uint PxiResourceCount() {
            uint retVal = 0;
            try {
                retVal = PxiResourceCount_raw();
            } catch (Exception ex) {
                IoLog.Message(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiResourceCount");
            }
            return retVal;
        }
        /// <summary>
        /// Fills pxiInfo from the native library and compares the size the native side reports in
        /// structSize against the managed marshaled size of the struct.
        /// </summary>
        static private int PxiResourceInfo(uint index, ref ModInstDeviceInfoStruct pxiInfo) {
            int status = 0;
            try {
                status = PxiResourceInfo_raw(index, ref pxiInfo);
                // A size mismatch is thrown and caught here, so it is only logged; the status from
                // the native call is still returned and Initialize acts on that status alone.
                if (pxiInfo.structSize != Marshal.SizeOf(pxiInfo)) {
                    throw new ArgumentException(String.Format("index {0}: pxiInfo size is {1}, expected {2}", index, Marshal.SizeOf(pxiInfo).ToString(), pxiInfo.structSize));
                }
            } catch (Exception ex) {
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiResourceInfo");
            }

            return status;
        }
        /// <summary>
        /// A thrown exception logs a message and returns 0, so the chassis array ends empty.
        /// </summary>
        static private uint PxiChassisCount() {
            uint retVal = 0;
            try {
                retVal = PxiChassisCount_raw();
            } catch (Exception ex) {
                IoLog.Message(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiChassisCount");
            }
            return retVal;
        }
        /// <summary>
        /// Same fetch and structSize check as PxiResourceInfo, for chassis info.
        /// </summary>
        static private int PxiChassisInfoFromIndex(uint index, ref ModInstChassisInfoStruct chassisInfo) {
            int status = 0;
            try {
                status = PxiChassisInfoFromIndex_raw(index, ref chassisInfo);
                if (chassisInfo.structSize != Marshal.SizeOf(chassisInfo)) {
                    throw new ArgumentException(String.Format("index {0}: chassisInfo size is {1}, expected {2}", index, Marshal.SizeOf(chassisInfo).ToString(), chassisInfo.structSize));
                }
            } catch (Exception ex) {
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiChassisInfoFromIndex");
            }

            return status;
        }

        /// <summary>
        /// Returns 0 when the native call throws, so no trigger info is loaded.
        /// </summary>
        static private uint PxiTrigInfoCount() {
            uint retVal = 0;
            try {
                retVal = PxiTrigInfoCount_raw();
            } catch (Exception ex) {
                IoLog.Message(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTrigInfoCount");
            }
            return retVal;
        }
        /// <summary>
        /// Same fetch and structSize check as PxiResourceInfo, for trigger info.
        /// </summary>
        static private int PxiTrigInfoFromIndex(uint index, ref ModInstTrigInfoStruct trigInfo) {
            int status = 0;
            try {
                status = PxiTrigInfoFromIndex_raw(index, ref trigInfo);
                if (trigInfo.structSize != Marshal.SizeOf(trigInfo)) {
                    throw new ArgumentException(String.Format("index {0}: trigInfo size is {1}, expected {2}", index, Marshal.SizeOf(trigInfo).ToString(), trigInfo.structSize));
                }
            } catch (Exception ex) {
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTrigInfoFromIndex");
            }

            return status;
        }

        /// <summary>
        /// Unlike the discovery wrappers, the trigger wrappers return a fixed nonzero status when
        /// the call throws. The public method then sees a status other than 0 and returns false.
        /// </summary>
        static private int PxiSetTrigRoutingStatic(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed) {
            int status = 0;
            try {
                status = PxiSetTrigRoutingStatic_raw(chassisNumber, trigNumber, trigBusNumber, sourceNumber, routed);
            } catch (Exception ex) {
                // Any nonzero value would make the public caller report failure; this fixed value
                // is what every trigger and transaction wrapper returns when an exception is
                // caught.
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiSetTrigRoutingStatic");
            }
            return status;
        }
        /// <summary>
        /// Same exception handling as PxiSetTrigRoutingStatic: log the error and return the fixed
        /// nonzero status.
        /// </summary>
        static private int PxiCouldSetTrigRoutingStatic(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed) {
            int status = 0;
            try {
                status = PxiCouldSetTrigRoutingStatic_raw(chassisNumber, trigNumber, trigBusNumber, sourceNumber, routed);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiCouldSetTrigRoutingStatic");
            }
            return status;
        }
        /// <summary>
        /// Passes the dynamic routing request through; an exception gives the fixed nonzero status.
        /// </summary>
        static private int PxiSetTrigRoutingDynamic(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed) {
            int status = 0;
            try {
                status = PxiSetTrigRoutingDynamic_raw(chassisNumber, trigNumber, trigBusNumber, sourceNumber, routed);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiSetTrigRoutingDynamic");
            }
            return status;
        }
        /// <summary>
        /// Passes the dynamic routing check through, with the same exception mapping.
        /// </summary>
        static private int PxiCouldSetTrigRoutingDynamic(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, int routed) {
            int status = 0;
            try {
                status = PxiCouldSetTrigRoutingDynamic_raw(chassisNumber, trigNumber, trigBusNumber, sourceNumber, routed);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiCouldSetTrigRoutingDynamic");
            }
            return status;
        }
        /// <summary>
        /// The ref arguments go straight to the native call, so on an exception they keep whatever
        /// values they held before the call.
        /// </summary>
        static private int PxiGetTrigRoutingState(int chassisNumber, int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState) {
            int status = 0;
            try {
                status = PxiGetTrigRoutingState_raw(chassisNumber, trigNumber, trigBusNumber, ref sourceNumber, ref routingState);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiGetTrigRoutingState");
            }
            return status;
        }

        /// <summary>
        /// Passes the static reserve request through; an exception gives the fixed nonzero status.
        /// </summary>
        static private int PxiSetTrigReserveStatic(int chassisNumber, int trigNumber, int trigBusNumber, int reserve) {
            int status = 0;
            try {
                status = PxiSetTrigReserveStatic_raw(chassisNumber, trigNumber, trigBusNumber, reserve);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiSetTrigReserveStatic");
            }
            return status;
        }
        /// <summary>
        /// Passes the static reserve check through, with the same exception mapping.
        /// </summary>
        static private int PxiCouldSetTrigReserveStatic(int chassisNumber, int trigNumber, int trigBusNumber, int reserve) {
            int status = 0;
            try {
                status = PxiCouldSetTrigReserveStatic_raw(chassisNumber, trigNumber, trigBusNumber, reserve);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiCouldSetTrigReserveStatic");
            }
            return status;
        }
        /// <summary>
        /// Passes the dynamic reserve request through, with the same exception mapping.
        /// </summary>
        static private int PxiSetTrigReserveDynamic(int chassisNumber, int trigNumber, int trigBusNumber, int reserve) {
            int status = 0;
            try {
                status = PxiSetTrigReserveDynamic_raw(chassisNumber, trigNumber, trigBusNumber, reserve);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiSetTrigReserveDynamic");
            }
            return status;
        }
        /// <summary>
        /// Passes the dynamic reserve check through, with the same exception mapping.
        /// </summary>
        static private int PxiCouldSetTrigReserveDynamic(int chassisNumber, int trigNumber, int trigBusNumber, int reserve) {
            int status = 0;
            try {
                status = PxiCouldSetTrigReserveDynamic_raw(chassisNumber, trigNumber, trigBusNumber, reserve);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiCouldSetTrigReserveDynamic");
            }
            return status;
        }
        /// <summary>
        /// reserveState passes by ref and is left as it was when the call throws; the public caller
        /// has already zeroed it.
        /// </summary>
        static private int PxiGetTrigReserveState(int chassisNumber, int trigNumber, int trigBusNumber, ref int reserveState) {
            int status = 0;
            try {
                status = PxiGetTrigReserveState_raw(chassisNumber, trigNumber, trigBusNumber, ref reserveState);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiGetTrigReserveState");
            }
            return status;
        }

        /// <summary>
        /// When this throws, trigInfoPtr keeps its zero value and the status is nonzero, so the
        /// caller stores no handle.
        /// </summary>
        static private int PxiTransactedTrigInfoStart(int chassisNumber, ref IntPtr trigInfoPtr) {
            int status = 0;
            try {
                status = PxiTransactedTrigInfoStart_raw(chassisNumber, ref trigInfoPtr);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTrigInfoStart");
            }
            return status;
        }
        /// <summary>
        /// Even when this throws, the public caller still clears its stored handle after this
        /// wrapper returns.
        /// </summary>
        static private int PxiTransactedTrigInfoEnd(IntPtr trigInfoPtr, int commit) {
            int status = 0;
            try {
                status = PxiTransactedTrigInfoEnd_raw(trigInfoPtr, commit);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTrigInfoEnd");
            }
            return status;
        }
        /// <summary>
        /// Passes the transaction handle through unchanged; an exception gives the fixed nonzero
        /// status.
        /// </summary>
        static private int PxiTransactedGetRoutingState(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState) {
            int status = 0;
            try {
                status = PxiTransactedGetRoutingState_raw(trigInfoPtr, trigNumber, trigBusNumber, ref sourceNumber, ref routingState);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTransactedGetRoutingState");
            }
            return status;
        }
        /// <summary>
        /// Transaction-scoped static routing check; an exception gives the fixed nonzero status.
        /// </summary>
        static private int PxiTransactedCouldSetRoutingStatic(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int sourceNumber, int routed) {
            int status = 0;
            try {
                status = PxiTransactedCouldSetRoutingStatic_raw(trigInfoPtr, trigNumber, trigBusNumber, sourceNumber, routed);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTransactedCouldSetRoutingStatic");
            }
            return status;
        }
        /// <summary>
        /// Transaction-scoped static routing change; an exception gives the fixed nonzero status.
        /// </summary>
        static private int PxiTransactedSetRoutingStatic(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int sourceNumber, int routed) {
            int status = 0;
            try {
                status = PxiTransactedSetRoutingStatic_raw(trigInfoPtr, trigNumber, trigBusNumber, sourceNumber, routed);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTransactedSetRoutingStatic");
            }
            return status;
        }

        /// <summary>
        /// Transaction-scoped reserve-state read; on an exception the ref value is left as it was.
        /// </summary>
        static private int PxiTransactedGetReserveState(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, ref int reserveState) {
            int status = 0;
            try {
                status = PxiTransactedGetReserveState_raw(trigInfoPtr, trigNumber, trigBusNumber, ref reserveState);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTransactedGetReserveState");
            }
            return status;
        }
        /// <summary>
        /// Transaction-scoped static reserve check, with the same exception mapping as the other
        /// wrappers.
        /// </summary>
        static private int PxiTransactedCouldSetReserveStatic(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int reserve) {
            int status = 0;
            try {
                status = PxiTransactedCouldSetReserveStatic_raw(trigInfoPtr, trigNumber, trigBusNumber, reserve);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTransactedCouldSetReserveStatic");
            }
            return status;
        }
        /// <summary>
        /// Transaction-scoped static reserve change; the result takes effect according to the
        /// commit flag later passed to PxiTransactedTrigControlEnd.
        /// </summary>
        static private int PxiTransactedSetReserveStatic(IntPtr trigInfoPtr, int trigNumber, int trigBusNumber, int reserve) {
            int status = 0;
            try {
                status = PxiTransactedSetReserveStatic_raw(trigInfoPtr, trigNumber, trigBusNumber, reserve);
            } catch (Exception ex) {
                status = 18;
                IoLog.Error(String.Format("{0}", ex.ToString()), "ModInstDiscovery.PxiTransactedSetReserveStatic");
            }
            return status;
        }



        #endregion // private members of ModInstDiscovery class
    }
}
