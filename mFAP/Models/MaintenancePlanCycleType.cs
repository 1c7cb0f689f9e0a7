/*
 * Lists the units a maintenance plan cycle can be counted in.
 */
namespace mFAP.Models
{
    public enum MaintenancePlanCycleType
    {
        Day = 0,
        Week = 1,
        Month = 2,
        Year = 3,
        Hour = 4
    }
}
