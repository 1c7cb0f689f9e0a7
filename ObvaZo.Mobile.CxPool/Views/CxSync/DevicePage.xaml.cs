/*
 * Shows the device's sync details and keeps them current on a page gated by the signed-in user's
 * rights. The constructor builds the view model with a flag chosen by whether a user record is
 * found. Each time the page appears, Authenticate checks the read right and either refreshes the
 * values or alerts and leaves. Closing the modal edit page sends "popped", which forces another
 * refresh.
 */
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModel.CxSync;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CxPoolNames;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DevicePage : ContentPage
	{
		private DevicePageViewModel viewModel;

		public DevicePage()
		{
			InitializeComponent();

            CxDatabase.DBLookup("1", "CxSecUser", "", out object user);
            if (user != null)
    			BindingContext = viewModel = new DevicePageViewModel(false);
            else
    			BindingContext = viewModel = new DevicePageViewModel(true);

            // Refresh's task is not awaited here.
            MessagingCenter.Subscribe<EditDevicePage>(this, "popped", sender => { Refresh(true); });
        }

        protected override async void OnAppearing()
		{
			base.OnAppearing();

			await Authenticate();
		}

		private async Task Authenticate()
        {
			CxDatabase.DBLookup("1", "CxSecUser", "", out object user);
			// With no user record, no refresh, rights check or navigation happens.
			if (user != null)
			{
                uint moduleRight = CxSec.GetRight(new Guid(Security.SEC_FUNCID_CXSYNC_PARTNER));
				await Refresh(CxSec.IsRight(moduleRight, CxSec.SEC_RIGHT_READ));
				CxSec.ApplyRight(editToolBarItem, moduleRight);
            }
		}

		private async Task Refresh(bool hasRight)
        {
			if(hasRight)
            {
				// Values are copied into the existing view model rather than replacing
				// BindingContext, so the page's bindings stay on the same object.
				var refVm = new DevicePageViewModel(true);
				viewModel.DeviceViewModel.AssociatedWithClient = refVm.DeviceViewModel.AssociatedWithClient;
				viewModel.DeviceViewModel.ID = refVm.DeviceViewModel.ID;
				viewModel.DeviceViewModel.Description = refVm.DeviceViewModel.Description;
			}
			else if (!string.IsNullOrEmpty(CxSec.GetActiveUser()))
            {
				await DisplayAlert(AppResources.CxSync, AppResources.NoAccessRightMessage, AppResources.OK);
				await Shell.Current.GoToAsync("//cxSync/status/statusPage");
			}
		}

		private async void Edit_ToolbarItem_Clicked(object sender, EventArgs e)
		{
            await Shell.Current.Navigation.PushModalAsync(new NavigationPage(new EditDevicePage()));
        }
	}
}
