/*
 * Backs the page for editing one checklist item of a maintenance. Before Load is called,
 * ChecklistViewModel (IconIndex, Text, Guid) and MaintenanceViewModel (Guid, MaintenanceStatus)
 * must already be filled in. Load reads IconIndex to choose between two modes. In value mode the
 * item takes free text in Value. In check mode it takes one of three statuses and a repair remark,
 * chosen from texts that MaintenanceService loads. The chosen mode and status are kept in
 * EditChecklistPageResultViewModel. UpdateStatusIcon turns that status into the icon shown in
 * ImageSource.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Wartungsplan;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace mFAP.ViewModels.Material
{
    public class EditChecklistPageViewModel : BaseViewModel
    {
        #region Attributes
        private string imageSource;
        private bool checkFormIsVisible;
        private bool okIsChecked;
        private bool notOkIsChecked;
        private bool finishedIsChecked;
        private string value;
        private bool repairRemarkButtonIsVisible;
        private bool valueIsVisible;
        public ObservableCollection<string> repairRemarks;
        private string selectedRepairRemark;
        private bool repairRemarkIsVisible;

        private MaintenanceViewModel maintenanceViewModel;
        private ChecklistViewModel checklistViewModel;
        /// <summary>
        /// Shared result object: Load writes CheckMode and MaintenanceCheckStatus here, and
        /// UpdateStatusIcon reads the status back.
        /// </summary>
        private EditChecklistPageResultViewModel editChecklistPageResultViewModel;
        #endregion Attributes

        #region Properties
        public string ImageSource { get => imageSource; set => SetProperty(ref imageSource, value); }

        public bool CheckFormIsVisible { get => checkFormIsVisible; set => SetProperty(ref checkFormIsVisible, value); }
        public bool OkIsChecked { get => okIsChecked; set => SetProperty(ref okIsChecked, value); }
        public bool NotOkIsChecked { get => notOkIsChecked; set => SetProperty(ref notOkIsChecked, value); }
        public bool FinishedIsChecked { get => finishedIsChecked; set => SetProperty(ref finishedIsChecked, value); }

        public string Value { get => value; set => SetProperty(ref this.value, value); }

        public bool RepairRemarkButtonIsVisible { get => repairRemarkButtonIsVisible; set => SetProperty(ref repairRemarkButtonIsVisible, value); }

        public bool ValueIsVisible { get => valueIsVisible; set => SetProperty(ref valueIsVisible, value); }

        public ObservableCollection<string> RepairRemarks { get => repairRemarks; set => SetProperty(ref repairRemarks, value); }

        public string SelectedRepairRemark
        {
            get => selectedRepairRemark;
            set => SetProperty(ref selectedRepairRemark, value);
        }

        public bool RepairRemarkIsVisible { get => repairRemarkIsVisible; set => SetProperty(ref repairRemarkIsVisible, value); }

        public MaintenanceViewModel MaintenanceViewModel { get => maintenanceViewModel; set => SetProperty(ref maintenanceViewModel, value); }

        public ChecklistViewModel ChecklistViewModel { get => checklistViewModel; set => SetProperty(ref checklistViewModel, value); }

        public EditChecklistPageResultViewModel EditChecklistPageResultViewModel { get => editChecklistPageResultViewModel; set => SetProperty(ref editChecklistPageResultViewModel, value); }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Every child view model and the remark list start as empty instances, so Load and
        /// bindings can read them before real data is assigned.
        /// </summary>
        public EditChecklistPageViewModel()
        {
            MaintenanceViewModel = new MaintenanceViewModel();
            ChecklistViewModel = new ChecklistViewModel();
            EditChecklistPageResultViewModel = new EditChecklistPageResultViewModel();
            RepairRemarks = new ObservableCollection<string>();
        }
        #endregion Constructors

        #region Methods
        public async Task Load()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // CheckMode starts as true, so IconIndex 0 stays in check mode and keeps whatever
                // status the result object already holds.
                EditChecklistPageResultViewModel.CheckMode = true;
                switch (ChecklistViewModel.IconIndex)
                {
                    case 0:
                        break;

                    case 1:
                        EditChecklistPageResultViewModel.CheckMode = false;
                        ImageSource = App.IsDarkTheme ? "check_value_white" : "check_value";
                        // The item's Text is copied into Value only for a maintenance that has no
                        // Guid yet or whose status is Working. In any other case Value keeps its
                        // previous content.
                        if (MaintenanceViewModel.Guid == Guid.Empty || MaintenanceViewModel.MaintenanceStatus == MaintenanceStatus.Working)
                        {
                            Value = ChecklistViewModel.Text;
                        }
                        break;

                    default:
                        // IconIndex values from 2 upward map to statuses by subtracting 2. For
                        // example, IconIndex 3 becomes (MaintenanceCheckStatus)1 and IconIndex 2
                        // becomes (MaintenanceCheckStatus)0.
                        EditChecklistPageResultViewModel.MaintenanceCheckStatus = (MaintenanceCheckStatus)(ChecklistViewModel.IconIndex - 2);
                        // In check mode the item's Text is used as the repair remark that is
                        // already selected.
                        SelectedRepairRemark = ChecklistViewModel.Text;
                        break;
                }
                // The list is cleared before it is filled, so calling Load again does not add
                // duplicate suggestions.
                RepairRemarks.Clear();
                (await MaintenanceService.GetChecklistTextOfChecklistAsync(ChecklistViewModel.Guid)).ToList().ForEach(text => RepairRemarks.Add(text));
                if (EditChecklistPageResultViewModel.CheckMode)
                {
                    // Each of the three flags is true only for its own status. A status other than
                    // these three leaves all flags false.
                    OkIsChecked = MaintenanceCheckStatus.Ok_Finished == EditChecklistPageResultViewModel.MaintenanceCheckStatus;
                    NotOkIsChecked = MaintenanceCheckStatus.Nok_Pending == EditChecklistPageResultViewModel.MaintenanceCheckStatus;
                    FinishedIsChecked = MaintenanceCheckStatus.Nok_Finished == EditChecklistPageResultViewModel.MaintenanceCheckStatus;
                    CheckFormIsVisible = true;
                    // The remark picker button is shown only when the service returned at least
                    // one suggested text.
                    RepairRemarkButtonIsVisible = RepairRemarks.Count > 0;
                    RepairRemarkIsVisible = true;
                    ValueIsVisible = false;
                    // This replaces the ImageSource set above with the icon for the current check
                    // status.
                    UpdateStatusIcon();
                }
                else
                {
                    // Value mode hides the check form and the remark controls and shows only the
                    // value entry.
                    CheckFormIsVisible = false;
                    RepairRemarkButtonIsVisible = false;
                    RepairRemarkIsVisible = false;
                    ValueIsVisible = true;
                }
            }
            catch (Exception e)
            {
                // Any failure is handed to CxCommon.HandleError, and the finally block removes the
                // loading overlay in every case.
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Picks the icon for the current check status and can be called again whenever that status
        /// changes. Ok_Finished and the fallback "none" icon have light and dark theme variants.
        /// The two red icons are the same in both themes.
        /// </summary>
        public void UpdateStatusIcon()
        {
            if (MaintenanceCheckStatus.Ok_Finished == EditChecklistPageResultViewModel.MaintenanceCheckStatus)
            {
                ImageSource = App.IsDarkTheme ? "check_checked_white" : "check_checked";
            }
            else if (MaintenanceCheckStatus.Nok_Pending == EditChecklistPageResultViewModel.MaintenanceCheckStatus)
            {
                ImageSource = "check_pending_red";
            }
            else if (MaintenanceCheckStatus.Nok_Finished == EditChecklistPageResultViewModel.MaintenanceCheckStatus)
            {
                ImageSource = "check_checked_red";
            }
            else
            {
                ImageSource = App.IsDarkTheme ? "check_none_white" : "check_none";
            }
        }
        #endregion Methods
    }
}
