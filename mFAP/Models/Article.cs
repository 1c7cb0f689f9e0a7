/*
 * Plain data holders for an article record built on Material, and for a link from an item's Guid
 * to a parent given by name and Guid.
 */
using System;
using ObvaZo.Mobile.CxPool;
using CoX = ObvaZo.Mobile.CxPool.CxCommon;

namespace mFAP.Models
{
    /// <summary>
    /// Adds descriptive, status, lifecycle and assignment fields to what Material already carries;
    /// every member is an auto-property with no validation.
    /// </summary>
    public class Article: Material
    {
        public string  Changed { get; set; }
        public bool PersMaterial { get; set; }
        public bool WithRetirement { get; set; }
        public bool StatusChangedIsNull { get; set; }
        public int StatusNumber { get; set; }
        public string  Unit { get; set; }
        public string Label { get; set; }
        public Mandant Mandant { get; set; }
        public ArticleType ArticleType { get; set; }
        public string Type { get; set; }
        public string  ShortDescription { get; set; }
        public string  Description { get; set; }
        public string PositionInObjectList { get; set; }
        public string  Location { get; set; }
        public double Weight { get; set; }
        public string  Dimension { get; set; }
        public string  RegisteredBy { get; set; }
        public string  Responsible { get; set; }
        public string  Number { get; set; }
        public string SerialNumber { get; set; }
        public string  Identification { get; set; }
        public ArticleStatus Status { get; set; }
        /// <summary>
        /// Acquisition, Retirement and EndOfLife are non-nullable, so an unset one reads as
        /// default(DateTime) rather than null.
        /// </summary>
        public DateTime Acquisition { get; set; }
        public DateTime Retirement { get; set; }
        public double Lifespan { get; set; }
        public DateTime EndOfLife { get; set; }
        public string IssuedTo { get; set; }
        public string IssuedAndAvailable { get; set; }
    }
    /// <summary>
    /// Relates the record identified by Guid to a parent known both by ParentName and ParentGuid;
    /// nothing here keeps the two consistent.
    /// </summary>
    public class ArticleLink
    {
        public Guid Guid { get; set; }
        public string ParentName { get; set; }

        public Guid ParentGuid { get; set; }
    }
}
