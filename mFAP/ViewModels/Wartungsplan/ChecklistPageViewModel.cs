/*
 * Loads a maintenance plan and its checklist for a checklist page. The caller sets
 * WartungViewModel with the plan's Guid. LoadAsync fetches the plan, replaces WartungViewModel
 * with one built from it, and then fills the new view model's ChecklistViewModels from a second
 * fetch keyed by its Guid.
 */
using Acr.UserDialogs;

using ObvaZo.Mobile.CxPool;

using mFAP.Models;
using mFAP.Services;
using mFAP.ViewModels.Common;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace mFAP.ViewModels.Wartungsplan
{
    public class ChecklistPageViewModel : BaseViewModel
    {
        private MaintenanceplanViewModel wartungViewModel;
        private string searchValue;

        public ChecklistPageViewModel()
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

        public List<string> Images
        {
            get
            {
                // Two icon names. ChecklistViewModel picks one by the checklist's IconIndex, so
                // only indices 0 and 1 fit this list.
                return App.IsDarkTheme ? new List<string>() { "check_none_white", "check_value_white" } : new List<string>() { "check_none", "check_value" };
            }
        }

        public async Task LoadAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                var wartung = await MaintenanceplanService.GetMaintenanceAsync(WartungViewModel.Guid);
                WartungViewModel = new MaintenanceplanViewModel(wartung);

                // This works on the replacement view model, so the checklist fetch depends on the
                // plan fetch having succeeded; if that first call throws, no checklists are
                // loaded. Clearing ensures that only fetched rows remain.
                WartungViewModel.ChecklistViewModels.Clear();
                (await MaintenanceplanService.GetChecklistsAsync(WartungViewModel.Guid)).ToList().ForEach(c =>
                {
                    WartungViewModel.ChecklistViewModels.Add(new ChecklistViewModel(c, Images));
                });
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
