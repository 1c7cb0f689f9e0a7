/*
 * Loads maintenance plans into WartungViewModels, wrapping each one in a MaintenanceplanViewModel.
 * ArticleGuid must be set before calling LoadMaintenances. While it is still Guid.Empty,
 * GetMaintenancesAsync is called with an empty string. Otherwise only
 * GetMaintenancesOfArticleAsync for that article is used. A loading dialog covers the call, and
 * errors go to CxCommon.HandleError.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace mFAP.ViewModels.Common
{
    public class SelectWartungPageViewModel : BaseViewModel
    {
        #region Attributes
        Guid articleGuid;
        #endregion

        #region Properties

        public Guid ArticleGuid { get => articleGuid; set => SetProperty(ref articleGuid, value); }
        public ObservableCollection<MaintenanceplanViewModel> WartungViewModels { get; set; }
        #endregion

        public SelectWartungPageViewModel()
        {
            WartungViewModels = new ObservableCollection<MaintenanceplanViewModel>();
        }

        public async Task LoadMaintenances()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Cleared first, so a failed reload leaves at most the items added before the
                // exception.
                WartungViewModels.Clear();

                // A new instance starts with Guid.Empty, so this branch runs unless ArticleGuid
                // was assigned.
                if (ArticleGuid == Guid.Empty)
                {
                    foreach (var maintenance in await MaintenanceplanService.GetMaintenancesAsync(""))
                    {
                        WartungViewModels.Add(new MaintenanceplanViewModel(maintenance));
                    }
                }
                else
                {
                    foreach (var maintenance in await MaintenanceplanService.GetMaintenancesOfArticleAsync(ArticleGuid))
                    {
                        WartungViewModels.Add(new MaintenanceplanViewModel(maintenance));
                    }
                }
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
            finally
            {
                // In finally so the dialog is hidden whether loading succeeds or throws.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
