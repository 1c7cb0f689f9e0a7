/*
 * Backs the page for editing one maintenance record of an article together with its checklist
 * items. Load fetches the article. It then fetches either an existing maintenance or a new one
 * based on its maintenance plan, and fills ChecklistViewModels with either template checklists or
 * stored responses. UpdateCheckFinished then derives FinishAllChecklistIsChecked from those items.
 * SaveAsync writes the maintenance first, with Finished or Working status taken from that flag. It
 * then writes every checklist item against the Guid returned by the save. The Images and
 * MaintenanceImages lists are icon name tables handed to the child view models.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Wartungsplan;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace mFAP.ViewModels.Material
{
    public class EditMaintenancePageViewModel : BaseViewModel
    {
        #region Attributes
        private string title;

        private bool dataTabIsVisible;
        private bool detailsTabIsVisible;
        private bool checklistTabIsVisible;
        private Color dataTabTextColor;
        private Color detailsTabTextColor;
        private Color checklistTabTextColor;

        private bool isEnabled;
        private bool isReadOnly;
        private Color textColor;

        private bool editChecklistButtonIsEnabled;
        private string editChecklistButtonImageSource;

        /// <summary>
        /// UpdateCheckFinished sets this flag, and SaveAsync uses it to choose the saved
        /// maintenance status.
        /// </summary>
        private bool finishAllChecklistIsChecked;

        private ArticleViewModel articleViewModel;
        private MaintenanceViewModel maintenanceViewModel;
        #endregion Attributes

        #region Properties

        public string Title { get => title; set => SetProperty(ref title, value); }

        public bool DataTabIsVisible { get => dataTabIsVisible; set => SetProperty(ref dataTabIsVisible, value); }
        public bool DetailsTabIsVisible { get => detailsTabIsVisible; set => SetProperty(ref detailsTabIsVisible, value); }
        public bool ChecklistTabIsVisible { get => checklistTabIsVisible; set => SetProperty(ref checklistTabIsVisible, value); }

        public Color DataTabTextColor { get => dataTabTextColor; set => SetProperty(ref dataTabTextColor, value); }
        public Color DetailsTabTextColor { get => detailsTabTextColor; set => SetProperty(ref detailsTabTextColor, value); }
        public Color ChecklistTabTextColor { get => checklistTabTextColor; set => SetProperty(ref checklistTabTextColor, value); }

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                _ = SetProperty(ref isEnabled, value);
                IsReadOnly = !value;
                TextColor = value ? App.TextColor : App.DisabledColor;
            }
        }
        public bool IsReadOnly { get => isReadOnly; private set => SetProperty(ref isReadOnly, value); }
        public Color TextColor { get => textColor; private set => SetProperty(ref textColor, value); }

        public bool EditChecklistButtonIsEnabled { get => editChecklistButtonIsEnabled; set => SetProperty(ref editChecklistButtonIsEnabled, value); }
        public string EditChecklistButtonImageSource { get => editChecklistButtonImageSource; set => SetProperty(ref editChecklistButtonImageSource, value); }

        public bool FinishAllChecklistIsChecked { get => finishAllChecklistIsChecked; set => SetProperty(ref finishAllChecklistIsChecked, value); }

        public ArticleViewModel ArticleViewModel { get => articleViewModel; set => SetProperty(ref articleViewModel, value); }
        public MaintenanceViewModel MaintenanceViewModel { get => maintenanceViewModel; set => SetProperty(ref maintenanceViewModel, value); }
        /// <summary>
        /// This collection is cleared and refilled rather than replaced, so anything bound to it
        /// keeps the same instance.
        /// </summary>
        public ObservableCollection<ChecklistViewModel> ChecklistViewModels { get; set; }

        /// <summary>
        /// Each read builds a new list and checks the theme at that moment. Positions 3, 4 and 5
        /// hold the same names that the checklist page's UpdateStatusIcon uses for Ok_Finished,
        /// Nok_Pending and Nok_Finished. Positions 0 and 2 hold the same icon.
        /// </summary>
        public List<string> Images
        {
            get
            {
                return App.IsDarkTheme ?
                    new List<string>
                    {
                        "check_none_white",
                        "check_value_white",
                        "check_none_white",
                        "check_checked_white",
                        "check_pending_red",
                        "check_checked_red"
                    } :
                    new List<string>
                    {
                        "check_none",
                        "check_value",
                        "check_none",
                        "check_checked",
                        "check_pending_red",
                        "check_checked_red"
                    };
            }
        }

        /// <summary>
        /// This is a second theme-dependent list of icon names, passed to each MaintenanceViewModel
        /// that Load creates.
        /// </summary>
        public List<string> MaintenanceImages
        {
            get
            {
                return App.IsDarkTheme ?
                    new List<string>
                    {
                        "check_pending_green",
                        "check_checked_white",
                        "check_pending_gray",
                        "check_working_white",
                        "document_white"
                    } :
                    new List<string>
                    {
                        "check_pending_green",
                        "check_checked",
                        "check_pending_gray",
                        "check_working",
                        "document"
                    };
            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// ChecklistViewModels is created once here, and Load only clears and refills it
        /// afterwards.
        /// </summary>
        public EditMaintenancePageViewModel()
        {
            ArticleViewModel = new ArticleViewModel();
            MaintenanceViewModel = new MaintenanceViewModel();
            ChecklistViewModels = new ObservableCollection<ChecklistViewModel>();
        }

        #endregion Constructors

        #region Methods
        public async Task Load()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // The checklist edit button is reset to disabled with a gray icon on every load,
                // and nothing in this class enables it again.
                EditChecklistButtonIsEnabled = false;
                EditChecklistButtonImageSource = "pencil_24_gray";

                var article = await ArticleService.GetArticle(ArticleViewModel.Guid);
                ArticleViewModel = new ArticleViewModel(article);
                // A non-empty Guid means an existing maintenance. Otherwise a new one is built
                // from the plan, whose Guid the caller must have set on
                // MaintenanceViewModel.MaintenanceplanViewModel.
                if (MaintenanceViewModel.Guid != Guid.Empty)
                {
                    var guid = MaintenanceViewModel.Guid;
                    // The maintenance is looked up in "syncWartungsjournalChanged" first, with
                    // "syncWartungsjournal" as the fallback when the first lookup returns null.
                    var maintenance = await MaintenanceService.GetMaintenance(guid, "syncWartungsjournalChanged");
                    if (maintenance == null)
                        maintenance = await MaintenanceService.GetMaintenance(guid, "syncWartungsjournal");
                    MaintenanceViewModel = new MaintenanceViewModel(maintenance, MaintenanceImages);
                    // For a Generated or Invalid maintenance the checklists are loaded with the
                    // maintenance and plan Guids. For any other status the stored responses of
                    // this maintenance are loaded instead.
                    if (MaintenanceViewModel.MaintenanceStatus == MaintenanceStatus.Generated ||
                        MaintenanceViewModel.MaintenanceStatus == MaintenanceStatus.Invalid)
                    {
                        ChecklistViewModels.Clear();
                        (await MaintenanceService.GetChecklistsOfMaintenanceAsync(MaintenanceViewModel.Guid, MaintenanceViewModel.MaintenanceplanViewModel.Guid)).ToList().ForEach(checklist => ChecklistViewModels.Add(new ChecklistViewModel(checklist, Images)));
                    }
                    else
                    {
                        ChecklistViewModels.Clear();
                        (await mFAP.Services.MaintenanceService.GetChecklistResponsesOfMaintenanceAsync(MaintenanceViewModel.Guid)).ToList().ForEach(checklist => ChecklistViewModels.Add(new ChecklistViewModel(checklist, Images)));
                    }
                }
                else
                {
                    // For a new maintenance, the record and its checklists both come from the
                    // maintenance plan.
                    var maintenance = await MaintenanceService.GetMaintenanceplan(MaintenanceViewModel.MaintenanceplanViewModel.Guid);
                    MaintenanceViewModel = new MaintenanceViewModel(maintenance, MaintenanceImages);
                    ChecklistViewModels.Clear();
                    (await MaintenanceService.GetChecklistsOfMaintenanceAsync(MaintenanceViewModel.Guid, MaintenanceViewModel.MaintenanceplanViewModel.Guid)).ToList().ForEach(checklist => ChecklistViewModels.Add(new ChecklistViewModel(checklist, Images)));
                }
                // This must run after the list is filled, because it derives the finish flag from
                // the loaded items.
                UpdateCheckFinished();
            }
            catch (Exception e)
            {
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Decides whether every check item is finished. For example, items with IconIndex 1 and 3
        /// and status Nok_Pending on the second give hasCheckItems true and allFinished false. If
        /// that second item had Nok_Finished instead, allFinished would stay true.
        /// </summary>
        private void UpdateCheckFinished()
        {
            bool allFinished = true;
            bool hasCheckItems = false;
            foreach (var checklistViewModel in ChecklistViewModels)
            {
                switch (checklistViewModel.IconIndex)
                {
                    // IconIndex 0 is a check item that has no status, so it counts as unfinished.
                    case 0:
                        allFinished = false;
                        hasCheckItems = true;
                        break;

                    // IconIndex 1 is a value item, which does not count as a check item.
                    case 1:
                        break;

                    // Any other index is a check item, which counts as finished only with
                    // Ok_Finished or Nok_Finished.
                    default:
                        hasCheckItems = true;
                        if (MaintenanceCheckStatus.Ok_Finished != checklistViewModel.MaintenanceCheckStatus && MaintenanceCheckStatus.Nok_Finished != checklistViewModel.MaintenanceCheckStatus)
                            allFinished = false;
                        break;
                }
            }
            // An empty list, or one with only value items, has nothing to judge, so the
            // maintenance's own Finished status decides the flag.
            if (!hasCheckItems)
                allFinished = MaintenanceViewModel.MaintenanceStatus == MaintenanceStatus.Finished;
            // The property is written only when the value actually changes.
            if (FinishAllChecklistIsChecked != allFinished)
                FinishAllChecklistIsChecked = allFinished;
        }

        public async Task SaveAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var guid = await MaintenanceService.InsertOrUpdate(new mFAP.Models.Maintenance()
                {
                    Guid = MaintenanceViewModel.Guid,
                    ArticleGuid = ArticleViewModel.Guid,
                    Maintenanceplan = new Maintenanceplan { Guid = MaintenanceViewModel.MaintenanceplanViewModel.Guid },
                    ResponsibleGuid = MaintenanceViewModel.ResponsibleGuid,
                    Description = !string.IsNullOrEmpty(MaintenanceViewModel.Description) ? MaintenanceViewModel.Description : string.Empty,
                    Remark = !string.IsNullOrEmpty(MaintenanceViewModel.Remark) ? MaintenanceViewModel.Remark : string.Empty,
                    Cost = Convert.ToDouble(MaintenanceViewModel.CostString),
                    WorkingTime = Convert.ToDouble(MaintenanceViewModel.WorkingTimeString),
                    Date = MaintenanceViewModel.Date,
                    MaintenanceStatus = FinishAllChecklistIsChecked ? MaintenanceStatus.Finished : MaintenanceStatus.Working,
                });
                // Every item, including value items, is written with the saved maintenance Guid.
                // Null or empty texts become empty strings.
                foreach (var checklistViewModel in ChecklistViewModels)
                {
                    MaintenanceService.InsertOrUpdateChecklist(new Checklist()
                    {
                        ResponseGuid = checklistViewModel.ResponseGuid,
                        Guid = checklistViewModel.Guid,
                        MaintenanceGuid = guid,
                        Text = !string.IsNullOrEmpty(checklistViewModel.Text) ? checklistViewModel.Text : string.Empty,
                        Description = !string.IsNullOrEmpty(checklistViewModel.Description) ? checklistViewModel.Description : string.Empty,
                        Remark = !string.IsNullOrEmpty(checklistViewModel.Remark) ? checklistViewModel.Remark : string.Empty,
                        MaintenanceCheckStatus = checklistViewModel.MaintenanceCheckStatus,
                        Order = checklistViewModel.Order,
                        IconIndex = checklistViewModel.IconIndex,
                        StatusText = checklistViewModel.StatusText,
                    });
                }
            }
            catch (Exception e)
            {
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion Methods
    }
}
