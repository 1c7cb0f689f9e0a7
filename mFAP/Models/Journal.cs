/*
 * Records one dated journal entry for an article, with cost, hours and quantity, plus a flag for
 * whether it has been synchronised.
 */
using System;

namespace mFAP.Models
{
    public class Journal
    {
        public Guid Guid { get; set; }
        public DateTime Date { get; set; }
        public String Description { get; set; }     
        public String Remark { get; set; }
        public Double Cost { get; set; }
        public Double WorkingHours { get; set; }
        public Double OperatingHours { get; set; }
        public Double Quantity { get; set; }

        /// <summary>
        /// Starts as false, as every Boolean does in C#.
        /// </summary>
        public Boolean Synchronized { get; set; }
        /// <summary>
        /// Holds the article as an object reference rather than a Guid.
        /// </summary>
        public Article Article { get; set; }
    }
}
