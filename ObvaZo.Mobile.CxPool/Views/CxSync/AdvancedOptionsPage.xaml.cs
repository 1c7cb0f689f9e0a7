/*
 * Advanced sync options page where each button asks for confirmation through an alert before
 * acting. Each time the page appears, it looks up the current security user and applies one access
 * right to the delete and reinitialize buttons. The handlers then reinitialize synchronization,
 * delete the database after an optional demo-mode choice, or close the application.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.Resx;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using CxPoolNames;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedOptionsPage : ContentPage
    {
        public AdvancedOptionsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so rights are applied again each time the page is shown.
            this.Authorize();
        }

        private void Authorize()
        {
            CxDatabase.DBLookup("1", "CxSecUser", "", out object user);
            // When the lookup yields no user, no right is applied and both buttons keep their
            // state from the XAML.
            if (user != null)
            {
                // One right controls both buttons, so they are always enabled or restricted
                // together.
                uint sourceRight = CxSec.GetRight(new Guid(Security.SEC_FUNCID_CXSYNC_REINIT));

                CxSec.ApplyRight(deleteDatabaseButton, sourceRight);
                CxSec.ApplyRight(reinitializeSynchronizationButton, sourceRight);
            }

        }

        private async void ReinitializeSynchronization_Button_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(ObvaZo.Mobile.CxPool.Resx.AppResources.CxSync, ObvaZo.Mobile.CxPool.Resx.AppResources.CxSyncAdvancedOptionsReinitializeSynchronizationAlertMessage, ObvaZo.Mobile.CxPool.Resx.AppResources.Yes, ObvaZo.Mobile.CxPool.Resx.AppResources.No))
            {
                ObvaZo.Mobile.CxPool.CxSync.CxSync.FullReinitialize();
            }
        }

        private async void DeleteDatabase_Button_Clicked(object sender, EventArgs e)
        {
            // The demo-mode answer is asked first but used only if the delete prompt that follows
            // is confirmed; cancelling it discards the choice.
            bool setDemoMode = false;
            // Ask if the demo mode should be set/reset
            if (await DisplayAlert(ObvaZo.Mobile.CxPool.Resx.AppResources.CxSync, ObvaZo.Mobile.CxPool.Resx.AppResources.CxSyncAdvancedOptionsDemoModeAlertMessage, ObvaZo.Mobile.CxPool.Resx.AppResources.Yes, ObvaZo.Mobile.CxPool.Resx.AppResources.No))
            {
                setDemoMode = true;
            }
            if (await DisplayAlert(ObvaZo.Mobile.CxPool.Resx.AppResources.CxSync, ObvaZo.Mobile.CxPool.Resx.AppResources.CxSyncAdvancedOptionsDeleteDatabaseAlertMessage, ObvaZo.Mobile.CxPool.Resx.AppResources.OK, ObvaZo.Mobile.CxPool.Resx.AppResources.Cancel))
            {
                // Demo mode is stored before the delete-and-close call, so the choice is recorded
                // before that call runs.
                CxDatabase.SetDemoMode(setDemoMode);

                CxCommon.DeleteDatabaseAndCloseApp();
            }
        }

        private async void CloseApplication_Button_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(ObvaZo.Mobile.CxPool.Resx.AppResources.CxSync, ObvaZo.Mobile.CxPool.Resx.AppResources.CxSyncAdvancedOptionsCloseApplicationAlertMessage, ObvaZo.Mobile.CxPool.Resx.AppResources.OK, ObvaZo.Mobile.CxPool.Resx.AppResources.Cancel))
            {
                CxCommon.CloseApplication();
            }
        }
    }
}
