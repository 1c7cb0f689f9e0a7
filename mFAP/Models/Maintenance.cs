/*
 * Describes one maintenance job for an article, with its schedule date, status, responsible party,
 * cost and working time, and the plan it came from.
 */
using System;

namespace mFAP.Models
{
    public class Maintenance
    {
        public Guid Guid { get; set; }
        public String Description { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// The typed status; the separate Status string below is not derived from it here.
        /// </summary>
        public MaintenanceStatus MaintenanceStatus { get; set; }
        public Guid ResponsibleGuid { get; set; }
        public String RegisteredBy { get; set; }
        public String Responsible { get; set; }
        public String Remark { get; set; }
        /// <summary>
        /// Cost and WorkingTime are Double here, while Maintenanceplan stores the same fields as
        /// strings.
        /// </summary>
        public Double Cost { get; set; }
        public Double WorkingTime { get; set; }
        public String Status { get; set; }
        public Maintenanceplan Maintenanceplan { get; set; }
        /// <summary>
        /// Links to the article only by GUID, unlike Journal, which holds the object.
        /// </summary>
        public Guid ArticleGuid { get; set; }
    }
}
