/*
 * Start page that shows a set of frames and sends the user to other Shell routes, to a help link,
 * to login or logout, or to a demo-data reload. Visibility of each frame is decided in the static
 * Refresh from license checks, a setting, demo mode and login state. The constructor stores its
 * view model in a static field that Refresh reads, so a HomePage must be constructed before
 * Refresh is called. OnAppearing sets the logo and version text, then refreshes the shell and the
 * frames.
 */
using mFAP.Resx;
using mFAP.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using ObvaZo.Mobile.CxPool;

namespace mFAP.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Shared static so Refresh can run without an instance; each new HomePage replaces it, so
        /// Refresh only updates the most recently created page.
        /// </summary>
        private static HomePageViewModel viewModel = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
            // The binding context and the static field point to the same object, so values set in
            // Refresh show up on this page.
            BindingContext = viewModel = new HomePageViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the dark case swaps the logo source.
            if (App.IsDarkTheme)
            {
                mfaplogo.Source = "mfaplogo_dark";
            }
            // For example, App.Version "2.3" with demo mode active gives "V1 2.3 (Demo-Mode)";
            // without demo mode the suffix is empty.
            viewModel.Version = "V1 " + App.Version + (CxDatabase.IsDemoModeActive() ? " (Demo-Mode)" : "");

            AppShell.Refresh();
            Refresh();
        }

        public static void Refresh()
        {
            viewModel.PersonFrameIsVisible = true;
            viewModel.MaterialFrameIsVisible = true;
            // The maintenance plan and DB maintenance frames each depend on their own license key.
            viewModel.MaintenancePlanFrameIsVisible = CxLic.IsLicValid("WinFAP.Mobile.CxMaintenance");
            // A missing setting defaults to 0, so the authenticator frame shows unless the setting
            // is non-zero.
            viewModel.AuthenticatorFrameIsVisible = CxCommon.GetSettingAsInt("Hide2FAAuthenticator",0) == 0;
            viewModel.DBMaintenanceFrameIsVisible = CxLic.IsLicValid("LIC_F_MDE_DB_MAINTENANCE");
            viewModel.LoadDemoModeDataFrameIsVisible = CxDatabase.IsDemoModeActive();
            // The login and logout frames are mutually exclusive.
            viewModel.LoginFrameIsVisible = !App.IsUserLoggedIn;
            viewModel.LogoutFrameIsVisible = App.IsUserLoggedIn;
        }

        async void Person_Button_Clicked(object sender, System.EventArgs e)
        {
            await Shell.Current.GoToAsync("//person/dataTab/dataPage");
        }

        async void Material_Button_Clicked(object sender, System.EventArgs e)
        {
            await Shell.Current.GoToAsync("//material/dataTab/dataPage");
        }

        async void Wartungsplan_Button_Clicked(object sender, System.EventArgs e)
        {
            await Shell.Current.GoToAsync("//wartungsplan/dataTab/dataPage");
        }

        /// <summary>
        /// Button event handler to navigate to CxSync status page
        /// </summary>
        /// <param name="sender">Sender of event</param>
        /// <param name="e">Event arguments</param>
        async void CxSync_Button_Clicked(object sender, System.EventArgs e)
        {
            await Shell.Current.GoToAsync("//cxSync/status/statusPage");
        }

        /// <summary>
        /// Button event handler to navigate to cxAuthenticator page
        /// </summary>
        /// <param name="sender">Sender of event</param>
        /// <param name="e">Event arguments</param>
        async void AuthenticatorButton_Clicked(object sender, System.EventArgs e)
        {
            await Shell.Current.GoToAsync("//authenticator/authentication/authenticationPage");
        }

        async void LoadDemoModeData_Button_Clicked(object sender, System.EventArgs e)
        {
            // DisplayAlert returns true only for OK, so Cancel leaves the data untouched.
            if (await DisplayAlert(AppResources.AppName, AppResources.LoadDemoModeAlertMessage, AppResources.OK, AppResources.Cancel))
            {
                App.FillDemoModeData(true);
            }
        }

        async void DBMaintenance_Button_Clicked(object sender, System.EventArgs e)
        {
            await Shell.Current.GoToAsync("//dbMaintenance/query/queryPage");
        }

        async void Help_Button_Clicked(object sender, System.EventArgs e)
        {
            // Any failure to open the help URL becomes an alert.
            try
            {
                await Launcher.OpenAsync(App.HelpURL);
            }
            catch (System.Exception)
            {
                await DisplayAlert(AppResources.AppName, AppResources.OpenHelpFailedErrorMessage, AppResources.OK);
            }
        }

        async void Login_Button_Clicked(object sender, System.EventArgs e)
        {
            await AppShell.LoginAsync();
        }

        void Logout_Button_Clicked(object sender, System.EventArgs e)
        {
            App.Logout();
        }
    }
}
