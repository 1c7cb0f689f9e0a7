/*
 * Loads the data view of one maintenance plan. The caller sets WartungViewModel with the plan's
 * Guid; LoadAsync then fetches the plan's data and replaces WartungViewModel with a view model
 * built from the result, showing a loading indicator meanwhile.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;

using mFAP.Services;
using mFAP.ViewModels.Common;

using System.Threading.Tasks;

namespace mFAP.ViewModels.Wartungsplan
{
    public class DataPageViewModel : BaseViewModel
    {
        private MaintenanceplanViewModel wartungViewModel;
        private string searchValue;

        public DataPageViewModel()
        {
            WartungViewModel = new MaintenanceplanViewModel();
        }

        public MaintenanceplanViewModel WartungViewModel
        {
            set
            {
                SetProperty(ref wartungViewModel, value);
            }
            get
            {
                return wartungViewModel;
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

                var wartung = await MaintenanceplanService.GetMaintenanceDataAsync(WartungViewModel.Guid);
                // Replaced rather than updated. When the fetch throws, the earlier view model
                // stays, the error goes to CxCommon.HandleError, and finally still hides the
                // indicator.
                WartungViewModel = new MaintenanceplanViewModel(wartung);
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
