/*
 * A modal page for editing a device's ID and description. Text changes in either entry mark the
 * view model as dirty, and OnAppearing clears that flag. Cancel and the hardware back button both
 * run the dirty check, which offers to save before closing. Saving copies the two values into a
 * MandatConfigData and stores them. Every exit path sends a "popped" message and then pops the
 * modal.
 */
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.ViewModel.CxSync;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditDevicePage : ContentPage
    {
        // == FIELDS ==
        EditDevicePageViewModel viewModel;

        // == CONSTRUCTOR == 
        public EditDevicePage()
        {
            InitializeComponent();

            // The view model is the binding context, and its IsDirty flag is shared by the
            // TextChanged handlers, OnAppearing and the dirty check.
            viewModel = new EditDevicePageViewModel();
            BindingContext = viewModel;
        }

        // == METHOD ==
        private async Task<bool> ValidateIsDirtyAsync()
        {
            if (viewModel.IsDirty)
            {
                // Yes goes through Save, which pops the page itself. No discards the edits and
                // closes the page.
                if (await DisplayAlert(Resx.AppResources.CxSync, Resx.AppResources.SaveChangesAlertMessage, Resx.AppResources.Yes, Resx.AppResources.No))
                {
                    await Save();
                    return true;
                }
                else
                {
                    // The "popped" message is sent before each modal pop, so subscribers hear of
                    // the close.
                    MessagingCenter.Send(this, "popped");
                    await Navigation.PopModalAsync();
                    return true;
                }
            }
            else
            {
                MessagingCenter.Send(this, "popped");
                await Navigation.PopModalAsync();
                return true;
            }

        }

        private async Task Save()
        {
            // The device's ID becomes MyPartnerID and its Description becomes MyAlias.
            MandatConfigData mandatConfigData = new MandatConfigData
            {
                MyPartnerID = viewModel.DeviceViewModel.ID,
                MyAlias = viewModel.DeviceViewModel.Description
            };

            mandatConfigData.SaveData();

            MessagingCenter.Send(this, "popped");
            await Navigation.PopModalAsync();
        }

        private async void Save_ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Save();
        }

        protected override bool OnBackButtonPressed()
        {
            bool result = true;

            // The check starts without being awaited, and every branch it can take pops the page
            // on its own.
            ValidateIsDirtyAsync()
              .ContinueWith(task => { result = task.Result; });
            return result;
        }

        private void ID_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.IsDirty = true;
        }

        private void Description_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.IsDirty = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Resetting here makes each showing of the page start unmodified.
            viewModel.IsDirty = false;

            // The dark theme swaps in white icons. Otherwise the icons set in the XAML stay.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                CloseToolbarItem.IconImageSource = "close_white";
                SaveToolbarItem.IconImageSource = "check_white";
            }
           
        }

        private async void Cancel_ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await ValidateIsDirtyAsync();
        }
    }
}
