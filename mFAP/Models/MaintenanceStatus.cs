/*
 * Lists the states a maintenance job moves through.
 */
namespace mFAP.Models
{
    public enum MaintenanceStatus
    {
        Planned = 0,
        Finished = 1,
        Generated = 2,
        Working = 3,
        Invalid = 4
    }
}
