/*
 * Lists the lifecycle states an article can be in.
 */
namespace mFAP.Models
{
    public enum ArticleStatus
    {
        /// <summary>
        /// Acquisition sits below zero, so an uninitialised ArticleStatus defaults to New, not
        /// Acquisition.
        /// </summary>
        Acquisition = -1,
        New = 0,
        Used = 1,
        Spend = 2,
        OutOfLife = 3,
        Triage = 4,
        Clarify = 5,
        Wartung = 6,
        Cleaning = 7,
        Reparatur = 8,
        Inaktiv = 9,
        Lost = 10
    }    
}
