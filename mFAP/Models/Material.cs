/*
 * Base model for searchable items, carrying identity, quantity, issue and return dates, display
 * colour and an assigned person.
 */
using mFAP.Classes;
using System;
using Xamarin.Forms;

namespace mFAP.Models
{
    public class Material
    {
        public Guid Guid { get; set; }
        public ArticleLink ArticleLink { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Which SearchForType bits are set is up to the caller, since nothing here sets them.
        /// </summary>
        public SearchForType SearchForType { get; set; }
        public String Detail { get; set; }
        public Boolean Countable { get; set; }
        public Boolean Consumable { get; set; }
        public Double Quantity { get; set; }
        public String Specification { get; set; }
        public Double ToPerson { get; set; }
        public Double Revenue { get; set; }
        public Boolean Foreign { get; set; }
        public Int32 IconIndex { get; set; }
        /// <summary>
        /// Uses Xamarin.Forms Color, which ties this model to that UI library.
        /// </summary>
        public Color ForegroundColor { get; set; }
        public Person Person { get; set; }
        public DateTime DateOfIssue { get; set; }
        /// <summary>
        /// DateTime fields default to DateTime.MinValue when not set.
        /// </summary>
        public DateTime DateOfReturn { get; set; }
        public String Remark { get; set; }
    }
}
