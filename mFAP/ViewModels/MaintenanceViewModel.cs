/*
 * Wraps one maintenance record for list and detail views. The parameterless constructor gives a
 * blank record dated now, with an empty nested plan view model. The Maintenance constructor copies
 * a stored record, picks its icon from a caller-supplied list by status, and builds a nested
 * MaintenanceplanViewModel from the record's plan. Cost and working time are also kept as
 * two-decimal text, paired only at construction.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;

using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using mFAP.ViewModels.Common;

using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace mFAP.ViewModels
{
    public class MaintenanceViewModel : BaseViewModel
    {
        private string imageSource;
        private Color backgroundColor;
        /// <summary>
        /// Enum whose integer value also selects the icon in the Maintenance constructor.
        /// </summary>
        private MaintenanceStatus maintenanceStatus;
        private Guid guid;
        private string description;
        private DateTime date;
        private MaintenanceplanViewModel maintenanceplanViewModel;
        private Guid responsibleGuid;
        private string registeredBy;
        private string responsible;
        private string remark;
        private string status;
        private double cost;
        private string costString;
        private double workingTime;
        private string workingTimeString;

        /// <summary>
        /// After this constructor MaintenanceplanViewModel is never null, so bindings to its
        /// members need no null check.
        /// </summary>
        public MaintenanceViewModel()
        {
            Date = DateTime.Now;
            Description = string.Empty;
            MaintenanceplanViewModel = new MaintenanceplanViewModel();
            Remark = string.Empty;
        }

        /// <summary>
        /// A null maintenance leaves every property at its default, including a null
        /// MaintenanceplanViewModel. images is indexed by the status's integer value, so it must
        /// hold an entry for every status value; a null list gives an empty ImageSource.
        /// </summary>
        public MaintenanceViewModel(Maintenance maintenance, List<string> images)
        {
            if (maintenance != null)
            {
                // Example: a status whose underlying value is 2 takes images[2], the third name in
                // the list.
                ImageSource = images != null ? images[(int)maintenance.MaintenanceStatus] : string.Empty;

                Guid = maintenance.Guid;
                Description = !string.IsNullOrEmpty(maintenance.Description) ? maintenance.Description : string.Empty;
                Date = maintenance.Date;
                MaintenanceStatus = maintenance.MaintenanceStatus;
                // A record without a plan still gets an empty plan view model. With a plan, its
                // Guid and Description are copied as they are, and a null or empty Name becomes
                // string.Empty.
                MaintenanceplanViewModel = maintenance.Maintenanceplan == null ? new MaintenanceplanViewModel() : new MaintenanceplanViewModel
                {
                    Guid = maintenance.Maintenanceplan.Guid,
                    Maintenanceplan = !string.IsNullOrEmpty(maintenance.Maintenanceplan.Name) ? maintenance.Maintenanceplan.Name : string.Empty,
                    Description = maintenance.Maintenanceplan.Description
                };
                ResponsibleGuid = maintenance.ResponsibleGuid;
                // Unlike Description, the fields RegisteredBy, Responsible, Remark and Status are
                // copied without normalising, so they can be null here.
                RegisteredBy = maintenance.RegisteredBy;
                Responsible = maintenance.Responsible;
                Remark = maintenance.Remark;
                Cost = maintenance.Cost;
                // F2 formatting: a Cost of 7 gives "7.00", and a WorkingTime of 0.5 gives "0.50".
                CostString = maintenance.Cost.ToString("F2");
                WorkingTime = maintenance.WorkingTime;
                WorkingTimeString = maintenance.WorkingTime.ToString("F2");
                Status = maintenance.Status;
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

        public MaintenanceStatus MaintenanceStatus
        {
            set
            {
                SetProperty(ref maintenanceStatus, value);
            }
            get
            {
                return maintenanceStatus;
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

        public MaintenanceplanViewModel MaintenanceplanViewModel
        {
            set
            {
                SetProperty(ref maintenanceplanViewModel, value);
            }
            get
            {
                return maintenanceplanViewModel;
            }
        }

        public Guid ResponsibleGuid
        {
            set
            {
                SetProperty(ref responsibleGuid, value);
            }
            get
            {
                return responsibleGuid;
            }
        }

        public string RegisteredBy
        {
            set
            {
                SetProperty(ref registeredBy, value);
            }
            get
            {
                return registeredBy;
            }
        }

        public string Responsible
        {
            set
            {
                SetProperty(ref responsible, value);
            }
            get
            {
                return responsible;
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

        /// <summary>
        /// Text status copied from the record. It is separate from the MaintenanceStatus enum, and
        /// this class does not keep the two in agreement.
        /// </summary>
        public string Status
        {
            set
            {
                SetProperty(ref status, value);
            }
            get
            {
                return status;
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
        /// Only the Maintenance constructor derives this from Cost. A later write to either one
        /// leaves the other unchanged.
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

        public double WorkingTime
        {
            set
            {
                SetProperty(ref workingTime, value);
            }
            get
            {
                return workingTime;
            }
        }

        public string WorkingTimeString
        {
            set
            {
                SetProperty(ref workingTimeString, value);
            }
            get
            {
                return workingTimeString;
            }
        }
    }
}
