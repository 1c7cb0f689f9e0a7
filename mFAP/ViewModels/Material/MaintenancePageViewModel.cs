/*
 * Backs the maintenance page for the article chosen in App.MaterialSelectedArticleGuid. LoadHeader
 * fetches that article into ArticleViewModel. LoadMaintenancesAsync then lists its maintenances by
 * ArticleViewModel.Guid, so LoadHeader has to finish first. Images supplies theme-dependent icon
 * names to each MaintenanceViewModel. DeletePlannedMaintenanceAsync asks for confirmation and
 * drops the row only after a successful delete.
 */
using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using mFAP.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using Xamarin.Essentials;
using ObvaZo.Mobile.CxPool;

namespace mFAP.ViewModels.Material
{
    public class MaintenancePageViewModel : BaseViewModel
    {
        public MaintenancePageViewModel()
        {
            // Starts with the placeholder article showing "-" until LoadHeader succeeds.
            ArticleViewModel = new Common.ArticleViewModel();
            MaintenanceViewModels = new ObservableCollection<MaintenanceViewModel>();
        }

        string searchValue;
        ArticleViewModel articleViewModel;

        public ArticleViewModel ArticleViewModel
        {
            get => articleViewModel;
            set => SetProperty(ref articleViewModel, value);
        }

        public string SearchValue
        {
            get => searchValue;
            set => SetProperty(ref searchValue, value);
        }

        /// <summary>
        /// A new list is built on every read and chosen by App.IsDarkTheme. Both lists hold five
        /// names in matching positions, with only the theme variant differing.
        /// </summary>
        public List<string> Images
        {
            get
            {
                return App.IsDarkTheme ? new List<string>
                {
                    "check_pending_green",
                    "check_checked_white",
                    "check_pending_gray",
                    "check_working_white",
                    "document_white"
                } : new List<string>
                {
                    "check_pending_green",
                    "check_checked",
                    "check_pending_gray" ,
                    "check_working",
                    "document"
                };
            }
        }

        public ObservableCollection<MaintenanceViewModel> MaintenanceViewModels { get; set; }

        public async Task LoadHeader()
        {
            try
            {
                // With no article selected nothing is loaded, and the current ArticleViewModel
                // stays as it is. Errors are handled but no loading indicator is shown here.
                if (App.MaterialSelectedArticleGuid != Guid.Empty)
                    ArticleViewModel = App.MaterialSelectedArticleGuid == Guid.Empty ? new ArticleViewModel() : new ArticleViewModel(
                        await ArticleService.GetArticle(App.MaterialSelectedArticleGuid)
                    );
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }
        public async Task LoadMaintenancesAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                if (App.MaterialSelectedArticleGuid != Guid.Empty)
                {
                    // The existing rows are cleared only when an article is selected; otherwise
                    // they remain.
                    MaintenanceViewModels.Clear();

                    (await MaintenanceService.GetMaintenancesOfAnArticleAsync(ArticleViewModel.Guid)).ToList().ForEach(maintenance =>
                    {
                        // Images is read once per maintenance, so each row gets its own new list.
                        MaintenanceViewModels.Add(new MaintenanceViewModel(maintenance, this.Images));
                    });
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        public async Task DeletePlannedMaintenanceAsync(MaintenanceViewModel maintenanceViewModel)
        {
            try
            {
                // Nothing is deleted unless the user confirms the question.
                if (await CxCommon.ShowQuestion(AppResources.DeleteMessage))
                {
                    // The row is removed from the list only when the delete was stored; the
                    // service shows its own error otherwise.
                    if (MaintenanceService.DeletePlannedMaintenanceOfArticle(maintenanceViewModel.Guid))
                        MaintenanceViewModels.Remove(maintenanceViewModel);
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }
    }
}
