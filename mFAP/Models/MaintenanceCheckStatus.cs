/*
 * Lists the outcome states of a single checklist check.
 */
namespace mFAP.Models
{
    public enum MaintenanceCheckStatus
    {
        None = 0,
        Ok_Finished = 1,
        Nok_Pending = 2,
        Nok_Finished = 3,
        Nok_Finished_ByUser = 4
    }
}
