namespace Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC
{
    /// <summary>
    /// A view of a PXI chassis that IocChassisController fills: the slot map and the modules whose
    /// slot is unknown.
    /// </summary>
    public interface IChassisPropertiesView
    {
        IocChassisPxi ChassisElement { get; }

        SlotRecords ChassisMapDataSource { set; }

        SlotRecords UnknownSlotsDataSource { set; }
    }
}
