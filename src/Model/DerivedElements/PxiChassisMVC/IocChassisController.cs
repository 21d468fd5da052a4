/*
 * Fills a chassis properties view with a slot-by-slot occupancy map and a list of modules whose
 * slot numbers fall outside that map. PopulateChassisMap resolves a PXI discovery service from the
 * application container and passes it, with the view's chassis element, to two builders. Each
 * builder loads persisted resources into a fresh IocModel and reads that chassis's children.
 * Results are stored on the IocChassisModel first, and the view is then bound to the values read
 * back from the model.
 */
using System;
using System.Windows.Forms;

using Ivi.ConfigServer.Interop;
using Unity;

namespace Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC
{
    public class IocChassisController
    {
        /// <summary>
        /// Holds the dependency container used to resolve the discovery service on each populate
        /// call.
        /// </summary>
        private ApplicationServices _services;
        private IChassisPropertiesView _view;
        /// <summary>
        /// Created once per controller and exposed through ChassisSlotModel; PopulateChassisMap
        /// sets its map and unknown list again on every call.
        /// </summary>
        private IocChassisModel _chassisModel;
        public IocChassisController(IChassisPropertiesView view,ApplicationServices services)
        {
            _view = view;
            _services = services;
            _chassisModel = new IocChassisModel();
        }
        public void PopulateChassisMap()
        {
            // When no discovery service resolves, the method returns before touching the model or
            // the view, so both keep any earlier data.
            IDiscoverPxiResources discovery = _services.Container.Resolve<IDiscoverPxiResources>();
            if (discovery == null)
            {
                return;
            }

            // collect and display the chassis occupancy
            SlotRecords chassisMap = BuildChassisMap(discovery,_view.ChassisElement);
            ChassisSlotModel.ChassisMap = chassisMap;
            _view.ChassisMapDataSource = ChassisSlotModel.ChassisMap;

            // find instruments that lack slot numbers and display them
            SlotRecords unknownSlots = BuildUnknownSlotList(discovery, _view.ChassisElement);
            ChassisSlotModel.UnknownList = unknownSlots;
            _view.UnknownSlotsDataSource = unknownSlots;


        }

        public void PopulateTriggerMap()
        {
        }

        public IocChassisModel ChassisSlotModel
        {
            get
            {
                return _chassisModel;
            }
        }

        /// <summary>
        /// The row count starts at the number of comma-separated entries in the chassis slot list
        /// and grows to the highest occupied slot, so a module beyond the declared slots still gets
        /// a row; a slot list "1,2,3,4" with a module in slot 6 yields six rows.
        /// </summary>
        private SlotRecords BuildChassisMap(IDiscoverPxiResources discovery, IocChassisPxi element)
        {
            SlotRecords records = new SlotRecords();

            string[] slotList = element.ChassisInfo.slotList.Split(new char[] { ',' });
            int rowCount = slotList.Length;
            int highSlot = -1;

            IocModel searchModel = new IocModel();
            discovery.GetPersistedResources(searchModel);
            // Only children of this chassis, looked up by its HashKey, are considered.
            IocElement[] children = searchModel.GetChildren(element.HashKey);
            foreach (IocElement i in children)
            {
                if (i is IocInstrumentPxi)
                {
                    IocInstrumentPxi iPxi = i as IocInstrumentPxi;
                    int slotNumber = iPxi.SlotNumber;
                    if (slotNumber > highSlot)
                    {
                        highSlot = slotNumber;
                    }
                }
            }
            if (highSlot > rowCount)
            {
                rowCount = highSlot;
            }

            // This is a little wasteful, but it is simple, and the number of devices we are 
            // dealing with is small and the cost is negligible
            {
                IocChassisPxi chassis = _view.ChassisElement;
                {
                    // Every slot defaults to trigger bus 1 until the trigger slot list says
                    // otherwise.
                    int[] triggerSlots = new int[rowCount];
                    {
                        for (int i = 0; i < rowCount; i++)
                            triggerSlots[i] = 1;
                        {
                            // Buses are separated by ';' and slots within a bus by ','. Bus
                            // numbers count from 1 in list order, and a slot listed under two
                            // buses keeps the later one. For example, "1,2,3;4,5,6" puts slots 1-3
                            // on bus 1 and slots 4-6 on bus 2. Entries that are not numbers or lie
                            // outside 1..rowCount are ignored.
                            string[] triggerBusList = chassis.ChassisInfo.triggerSlotList.Split(new char[] { ';' });
                            {
                                {
                                    for (int i = 0; i < triggerBusList.Length; i++)
                                    {
                                        string[] slotList2 = triggerBusList[i].Split(new char[] { ',' });
                                        foreach (string s in slotList2)
                                        {
                                            int slotH = -1;
                                            if ((int.TryParse(s, out slotH)) && (slotH >= 1) && (slotH <= rowCount))
                                            {
                                                triggerSlots[slotH - 1] = i + 1;
                                            }
                                        }
                                    }
                                    // Maps a slot number to its row index. By default slot n goes
                                    // to row n-1, so slots with no entry in the slot list keep
                                    // their natural order.
                                    int[] rowOfSlot = new int[32];
                                    for (int i = 0; i < rowOfSlot.Length; i++)
                                        rowOfSlot[i] = (i - 1);
                                    {
                                        {
                                            {
                                                // A slot named in the slot list is placed at its
                                                // position in that list, so "3,1,2" puts slot 3 in
                                                // row 0. Entries outside 1..31 are ignored.
                                                for (int i = 0; i < slotList.Length; i++)
                                                {
                                                    int aSlot = -1;
                                                    string s = slotList[i];
                                                    if ((int.TryParse(s, out aSlot)) && (aSlot >= 1) && (aSlot <= (32 - 1)))
                                                    {
                                                        rowOfSlot[aSlot] = i;
                                                    }
                                                }
                                                // Every row is first created as empty and labelled
                                                // with its 1-based row number and trigger bus;
                                                // occupied rows are overwritten below.
                                                for (int i = 1; i <= rowCount; i++)
                                                {
                                                    records.Add(new SlotRecord(i.ToString(), triggerSlots[i - 1].ToString(), "<empty>"));
                                                }

                                                foreach (IocElement i in children)
                                                {
                                                    if (i is IocInstrumentPxi)
                                                    {
                                                        IocInstrumentPxi iPxi = i as IocInstrumentPxi;
                                                        int slotNumber = iPxi.SlotNumber;
                                                        // Only slots 1 to 31 are placed, matching the
                                                        // 32-entry rowOfSlot. Modules outside this range show
                                                        // in the unknown list.
                                                        if ((slotNumber >= 1) && (slotNumber <= 31))
                                                        {
                                                            // slotNumber - 1 is always inside triggerSlots,
                                                            // because rowCount was raised to at least the
                                                            // highest occupied slot of these same children.
                                                            SlotRecord r = new SlotRecord(slotNumber.ToString(), 
                                                                triggerSlots[slotNumber-1].ToString(),
                                                                String.Format("{0} {1}", iPxi.ManufacturerName, iPxi.ModelName));
                                                            // The row index comes from rowOfSlot, so a listed
                                                            // slot lands at its list position while the record
                                                            // keeps its own slot number.
                                                            records[rowOfSlot[slotNumber]] = r;
                                                        }
                                                    }
                                                }
                                                return records;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collects modules of this chassis whose slot number is negative or above 31, and labels
        /// both slot and trigger bus "Unknown". A slot number of 0 passes this test and is also not
        /// placed by BuildChassisMap, so such a module appears in neither list.
        /// </summary>
        private SlotRecords BuildUnknownSlotList(IDiscoverPxiResources discovery, IocChassisPxi element)
        {
            SlotRecords records = new SlotRecords();

            IocModel searchModel = new IocModel();
            discovery.GetPersistedResources(searchModel);
            IocElement[] children = searchModel.GetChildren(element.HashKey);
            foreach (IocElement i in children)
            {
                if (i is IocInstrumentPxi)
                {
                    IocInstrumentPxi x = i as IocInstrumentPxi;
                    if (x.SlotNumber < 0 || x.SlotNumber > 31)
                    {
                        SlotRecord record = new SlotRecord("Unknown", "Unknown", String.Format("{0} {1}", x.ManufacturerName, x.ModelName));
                        records.Add(record);
                    }
                }
            }
            return records;
        }

        private object TriggerBusOfSlot(int slot)
        {
            return "TBD";
        }
        private void PopulateDummyData(int rows)
        {

            SlotRecord record;
            for (int i = 0; i < rows; i++)
            {
                int ctr = i+1;
                // Rows are numbered from 1 and grouped four to a trigger bus: i = 0..3 give bus 1,
                // and i = 4..7 give bus 2.
                record = new SlotRecord(ctr.ToString(), ((i/4) + 1).ToString(), String.Format("PXI Module {0}", i + 1));
                _chassisModel.ChassisMap.Add(record);
            }


        }
    }
}
