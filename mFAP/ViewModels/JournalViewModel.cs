/*
 * Wraps one journal entry for display and editing. The parameterless constructor prepares a blank
 * entry dated now with empty text. The Journal constructor copies a stored entry, adds an icon
 * name chosen by theme, and adds two-decimal text forms of its four numbers. Every property writes
 * its backing field through the base class's SetProperty, so the constructors assign through
 * properties rather than fields. Numbers and their text forms are paired only at construction, and
 * a later change to one side is not carried over to the other.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;

using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using System;
using Xamarin.Forms;

namespace mFAP.ViewModels
{
    public class JournalViewModel : BaseViewModel
    {
        /// <summary>
        /// Image resource name chosen from App.IsDarkTheme once, at construction. Nothing in this
        /// class recomputes it if the theme changes later.
        /// </summary>
        private string imageSource;
        /// <summary>
        /// Neither constructor sets this, so it keeps the default Color until something assigns it.
        /// </summary>
        private Color backgroundColor;
        private Guid guid;
        private string description;
        private DateTime date;
        private string remark;
        private double cost;
        private string costString;
        private double workingHours;
        private string workingHoursString;
        private double operatingHours;
        private string operatingHoursString;
        private double quantity;
        private string quantityString;

        /// <summary>
        /// Blank entry: Date is the current local time, and Description and Remark are empty rather
        /// than null. The numbers stay 0 and their text forms stay null.
        /// </summary>
        public JournalViewModel()
        {
            Date = DateTime.Now;
            Description = string.Empty;
            Remark = string.Empty;
        }

        /// <summary>
        /// A null journal leaves every property at its default: Date is DateTime.MinValue, Guid is
        /// Guid.Empty, and all strings, ImageSource included, are null.
        /// </summary>
        public JournalViewModel(Journal journal)
        {
            if (journal != null)
            {
                ImageSource = App.IsDarkTheme ? "document_white" : "document";

                Guid = journal.Guid;
                // Null and empty values of Description or Remark both become string.Empty, so
                // later string checks on them need no null test.
                Description = !string.IsNullOrEmpty(journal.Description) ? journal.Description : string.Empty;
                Date = journal.Date;
                Remark = !string.IsNullOrEmpty(journal.Remark) ? journal.Remark : string.Empty;
                Cost = journal.Cost;
                // F2 gives fixed-point text with two decimals in the current culture. For example,
                // a Cost of 12.5 becomes "12.50" ("12,50" where the comma is the decimal
                // separator), and 3 becomes "3.00".
                CostString = journal.Cost.ToString("F2");
                WorkingHours = journal.WorkingHours;
                WorkingHoursString = journal.WorkingHours.ToString("F2");
                OperatingHours = journal.OperatingHours;
                OperatingHoursString = journal.OperatingHours.ToString("F2");
                Quantity = journal.Quantity;
                QuantityString = journal.Quantity.ToString("F2");
            }
        }

        public string ImageSource
        {
            set
            {
                SetProperty(ref imageSource, value);
            }
            get
            {
                return imageSource;
            }
        }

        public Color BackgroundColor
        {
            set
            {
                SetProperty(ref backgroundColor, value);
            }
            get
            {
                return backgroundColor;
            }
        }

        public Guid Guid
        {
            set
            {
                SetProperty(ref guid, value);
            }
            get
            {
                return guid;
            }
        }

        public string Description
        {
            set
            {
                SetProperty(ref description, value);
            }
            get
            {
                return description;
            }
        }

        public DateTime Date
        {
            set
            {
                SetProperty(ref date, value);
            }
            get
            {
                return date;
            }
        }

        public string Remark
        {
            set
            {
                SetProperty(ref remark, value);
            }
            get
            {
                return remark;
            }
        }

        public double Cost
        {
            set
            {
                SetProperty(ref cost, value);
            }
            get
            {
                return cost;
            }
        }

        /// <summary>
        /// Text form of Cost. Only the Journal constructor derives it, so a later write to Cost
        /// leaves this unchanged, and the reverse holds too.
        /// </summary>
        public string CostString
        {
            set
            {
                SetProperty(ref costString, value);
            }
            get
            {
                return costString;
            }
        }

        public double WorkingHours
        {
            set
            {
                SetProperty(ref workingHours, value);
            }
            get
            {
                return workingHours;
            }
        }

        public string WorkingHoursString
        {
            set
            {
                SetProperty(ref workingHoursString, value);
            }
            get
            {
                return workingHoursString;
            }
        }

        public double OperatingHours
        {
            set
            {
                SetProperty(ref operatingHours, value);
            }
            get
            {
                return operatingHours;
            }
        }

        public string OperatingHoursString
        {
            set
            {
                SetProperty(ref operatingHoursString, value);
            }
            get
            {
                return operatingHoursString;
            }
        }

        public double Quantity
        {
            set
            {
                SetProperty(ref quantity, value);
            }
            get
            {
                return quantity;
            }
        }

        public string QuantityString
        {
            set
            {
                SetProperty(ref quantityString, value);
            }
            get
            {
                return quantityString;
            }
        }
    }
}
