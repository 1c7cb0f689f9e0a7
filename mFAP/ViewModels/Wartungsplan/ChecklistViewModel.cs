/*
 * Wraps one checklist item of a maintenance plan. The parameterless constructor gives an item with
 * empty Description, Remark and Text. The Checklist constructor copies a stored item and picks its
 * icon name from a caller-supplied list by the item's IconIndex.
 */
using mFAP.Models;
using System;
using Xamarin.Forms;

namespace mFAP.ViewModels.Wartungsplan
{
    public class ChecklistViewModel : BaseViewModel
    {
        private Guid guid;
        private string description;
        private string remark;
        private string imageSource;
        /// <summary>
        /// Neither constructor sets this, so it keeps the default Color until assigned.
        /// </summary>
        private Color backgroundColor;
        private Guid responseGuid;
        /// <summary>
        /// Status enum of the check, copied alongside the separate StatusText. This class keeps no
        /// link between the two.
        /// </summary>
        private MaintenanceCheckStatus maintenanceCheckStatus;
        private int order;
        private int type;
        /// <summary>
        /// Index into the icon list used at construction. ImageSource is derived from it only
        /// there, so changing IconIndex later does not change the icon.
        /// </summary>
        private int iconIndex;
        private string text;
        private string statusText;

        public ChecklistViewModel()
        {
            Description = string.Empty;
            Remark = string.Empty;
            Text = string.Empty;
        }

        /// <summary>
        /// A null checklist leaves all properties at their defaults. Otherwise images must not be
        /// null and must hold an entry at checklist.IconIndex, or the lookup throws. For example,
        /// with the two-entry list from ChecklistPageViewModel, an IconIndex of 1 selects the
        /// second name, while 2 raises ArgumentOutOfRangeException.
        /// </summary>
        public ChecklistViewModel(Checklist checklist, System.Collections.Generic.List<string> images)
        {
            if (checklist != null)
            {
                Guid = checklist.Guid;
                // Description, Remark, Text and StatusText are copied without normalising, so
                // unlike in the parameterless constructor they may be null.
                Description = checklist.Description;
                Remark = checklist.Remark;
                ImageSource = images[checklist.IconIndex];
                IconIndex = checklist.IconIndex;
                ResponseGuid = checklist.ResponseGuid;
                MaintenanceCheckStatus = checklist.MaintenanceCheckStatus;
                Type = checklist.Type;
                Order = checklist.Order;
                Text = checklist.Text;
                StatusText = checklist.StatusText;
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

        public Guid ResponseGuid
        {
            set
            {
                SetProperty(ref responseGuid, value);
            }
            get
            {
                return responseGuid;
            }
        }

        public MaintenanceCheckStatus MaintenanceCheckStatus
        {
            set
            {
                SetProperty(ref maintenanceCheckStatus, value);
            }
            get
            {
                return maintenanceCheckStatus;
            }
        }

        public int Order
        {
            set
            {
                SetProperty(ref order, value);
            }
            get
            {
                return order;
            }
        }

        public int Type
        {
            set
            {
                SetProperty(ref type, value);
            }
            get
            {
                return type;
            }
        }

        public int IconIndex
        {
            set
            {
                SetProperty(ref iconIndex, value);
            }
            get
            {
                return iconIndex;
            }
        }

        public string Text
        {
            set
            {
                SetProperty(ref text, value);
            }
            get
            {
                return text;
            }
        }

        public string StatusText
        {
            set
            {
                SetProperty(ref statusText, value);
            }
            get
            {
                return statusText;
            }
        }
    }
}
