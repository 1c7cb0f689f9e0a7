/*
 * Data holder for one checklist entry, with its status, response and text, tied to a maintenance
 * record by GUID.
 */
using System;

namespace mFAP.Models
{
    public class Checklist
    {
        public Guid Guid { get; set; }
        public String Description { get; set; }
        public String Remark { get; set; }
        public Int32 IconIndex { get; set; }
        public Int32 Type { get; set; }
        /// <summary>
        /// Order is a plain integer position; nothing here sorts by it.
        /// </summary>
        public Int32 Order { get; set; }
        /// <summary>
        /// Defaults to MaintenanceCheckStatus.None (0) until set.
        /// </summary>
        public MaintenanceCheckStatus MaintenanceCheckStatus { get; set; }
        public Guid ResponseGuid { get; set; }
        public String Text { get; set; }      
        public String StatusText { get; set; }
        public Guid MaintenanceGuid { get; set; }
    }
}
