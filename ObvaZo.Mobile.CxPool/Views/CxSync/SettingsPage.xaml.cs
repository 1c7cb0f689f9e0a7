/*
 * Shows the sync settings and gates them by access rights. The constructor looks up a CxSecUser
 * record, builds the view model with false if one is found or true if not, and subscribes to the
 * "popped" message from EditSettingsPage. On each appearance, Authorize repeats the lookup and,
 * only if a record exists, reads the right for the sync function, then calls Refresh and applies
 * that right to the edit toolbar item. Refresh either reloads the values into the existing view
 * model or alerts the user and redirects to the status page.
 */
using System;
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModel;
using ObvaZo.Mobile.CxPool.ViewModel.CxSync;
using Xamarin.Forms;
using CxPoolNames;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
      
        SettingsPageViewModel viewModel;
       

        public SettingsPage()
        {
            InitializeComponent();
            // AUTH
            CxDatabase.DBLookup("1", "CxSecUser", "", out object pk);
            if (pk != null)
            {
                BindingContext = viewModel = new SettingsPageViewModel(false);
            }
            else
            {
                BindingContext = viewModel = new SettingsPageViewModel(true);
            }
            // MessagingCenter
            MessagingCenter.Subscribe<EditSettingsPage>(this, "popped", delegate (EditSettingsPage sender) 
            {
                Refresh(true);
            });

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Authorize();
        }

        private async System.Threading.Tasks.Task Authorize()
        {

            CxDatabase.DBLookup("1", "CxSecUser", "", out object pk);
            // With no record found, neither Refresh nor ApplyRight runs, so the page keeps its
            // constructed values and the toolbar item is left unchanged.
            if (pk != null)
            {
                // The read right decides whether values are shown; the same right value also drives
                // the edit toolbar item.
                uint right = CxSec.GetRight(new Guid(Security.SEC_FUNCID_CXSYNC_MANDAT));
                await Refresh(CxSec.IsRight(right, CxSec.SEC_RIGHT_READ));
                CxSec.ApplyRight(editToolBarItem, right);              
            }
        }

        async System.Threading.Tasks.Task Refresh(bool hasRight)
        {
            if (hasRight)
            {
                // CxSync
                var v = new SettingsPageViewModel(true);
                viewModel.SettingsViewModel.Url = v.SettingsViewModel.Url;
                viewModel.SettingsViewModel.Mandate = v.SettingsViewModel.Mandate;
                viewModel.SettingsViewModel.Password = v.SettingsViewModel.Password;
                viewModel.SettingsViewModel.PartnerID = v.SettingsViewModel.PartnerID;
                viewModel.SettingsViewModel.SynchronizationIntervalIndex = v.SettingsViewModel.SynchronizationIntervalIndex;
                viewModel.SettingsViewModel.HiddenPassword = v.SettingsViewModel.HiddenPassword;
                viewModel.SettingsViewModel.SelectedSynchronizationIntervalIndex = v.SettingsViewModel.SelectedSynchronizationIntervalIndex;
                // SelectedSynchronizationIntervalIndex must be a valid index into
                // SynchronizationIntervals, or this lookup throws.
                viewModel.SettingsViewModel.SynchronizationInterval = v.SettingsViewModel.SynchronizationIntervals[v.SettingsViewModel.SelectedSynchronizationIntervalIndex];
            }
            else
            {
                // The alert and redirect are skipped when the active user name is null or empty.
                if (!string.IsNullOrEmpty(CxSec.GetActiveUser()))
                {
                    await DisplayAlert(AppResources.CxSync, AppResources.NoAccessRightMessage, AppResources.OK);
                    await Shell.Current.GoToAsync("//cxSync/status/statusPage");
                }
            }

        }


        async void Edit_ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // When the modal sends "popped", the subscription in the constructor reloads this
            // page.
            await Shell.Current.Navigation.PushModalAsync(new NavigationPage(new EditSettingsPage()));
        }
    }
}
