/*
 * Loads the detail view of one maintenance plan. The caller sets WartungsViewModel with the plan's
 * Guid; LoadAsync then fetches the plan's details and replaces WartungsViewModel with a view model
 * built from the result, showing a loading indicator meanwhile.
 */
using Acr.UserDialogs;

using ObvaZo.Mobile.CxPool;

using mFAP.Services;
using mFAP.ViewModels.Common;

using System.Threading.Tasks;

namespace mFAP.ViewModels.Wartungsplan
{
    public class DetailPageViewModel : BaseViewModel
    {
        private MaintenanceplanViewModel wartungsViewModel;
        private string searchValue;

        public DetailPageViewModel()
        {
            WartungsViewModel = new MaintenanceplanViewModel();
        }

        public MaintenanceplanViewModel WartungsViewModel
        {
            set
            {
                SetProperty(ref wartungsViewModel, value);
            }
            get
            {
                return wartungsViewModel;
            }
        }

        public string SearchValue
        {
            set
            {
                SetProperty(ref searchValue, value);
            }
            get
            {
                return searchValue;
            }
        }

        public async Task LoadAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                var wartung = await MaintenanceplanService.GetMaintenanceDetailAsync(WartungsViewModel.Guid);
                // Replaced rather than updated. When the fetch throws, the earlier view model
                // stays, the error goes to CxCommon.HandleError, and finally still hides the
                // indicator.
                WartungsViewModel = new MaintenanceplanViewModel(wartung);
            }
            catch (System.Exception e)
            {
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
