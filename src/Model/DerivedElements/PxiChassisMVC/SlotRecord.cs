using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC
{
    /// <summary>
    /// One row of a chassis slot map: the slot, the trigger bus segment it is on and the module in
    /// it. The properties are the grid's columns.
    /// </summary>
    public class SlotRecord
    {
        public SlotRecord(string slot, string triggerBus, string module)
        {
            Slot = slot;
            TriggerBus = triggerBus;
            Module = module;
        }

        public string Slot { get; private set; }

        public string TriggerBus { get; private set; }

        public string Module { get; private set; }
    }

    /// <summary>
    /// The rows of a slot map.
    /// </summary>
    public class SlotRecords : List<SlotRecord>
    {
    }
}
