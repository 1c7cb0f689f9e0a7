/*
 * Describes a maintenance plan: its name, cycle, responsible parties, cost and working time, one
 * flag for each weekday, and the checklist items it includes.
 */
using System;
using System.Collections.Generic;

namespace mFAP.Models
{
    public class Maintenanceplan
    {
        public Guid Guid { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Cycle, Cost and WorkingTime are plain strings, with no parsing or typed cycle unit here.
        /// </summary>
        public String Cycle { get; set; }
        public String RegisteredBy { get; set; }
        public String Responsible { get; set; }
        public String Description { get; set; }
        public String Cost { get; set; }
        public String WorkingTime { get; set; }
        /// <summary>
        /// Seven independent flags, one for each weekday, so any combination of days can be
        /// selected.
        /// </summary>
        public Boolean GenerationMonday { get; set; }
        public Boolean GenerationTuesday { get; set; }
        public Boolean GenerationWednesday { get; set; }
        public Boolean GenerationThursday { get; set; }
        public Boolean GenerationFriday { get; set; }
        public Boolean GenerationSaturday { get; set; }
        public Boolean GenerationSunday { get; set; }
        /// <summary>
        /// Starts as null until assigned, so a list must be set before items are added.
        /// </summary>
        public List<Checklist> Checklists { get; set; }
    }
}
