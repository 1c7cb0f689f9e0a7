/*
 * Builds the app's flyout shell and keeps its entries in line with login state, licence checks and
 * one setting. The constructor applies the item templates and adds a login or logout menu item. It
 * also copies the shell and its XAML-declared flyout items into static properties, so the static
 * Refresh can add or remove those items later without holding a reference to the shell. Refresh
 * needs the constructor to have run first, because it dereferences the static instance. Help,
 * login and logout are exposed as bindable commands. Two Appearing handlers check a read right and
 * send the user to a status page when it is missing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using mFAP.Resx;
using mFAP.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObvaZo.Mobile.CxPool;
using Acr.UserDialogs;
using WinFAPNames;

namespace mFAP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Set only in the constructor, so Refresh throws a NullReferenceException if it is called
        /// before any AppShell exists.
        /// </summary>
        static AppShell instance { get; set; }

        /// <summary>
        /// These copies let the static Refresh put items back after Items.Remove has taken them out
        /// of the shell.
        /// </summary>
        static FlyoutItem personFlyoutItemStatic { get; set; }
        static FlyoutItem materialFlyoutItemStatic { get; set; }
        static FlyoutItem wartungsplanFlyoutItemStatic { get; set; }
        static FlyoutItem authenticatorFlyoutItemStatic { get; set; }
        static FlyoutItem dbMaintenanceFlyoutItemStatic { get; set; }
        /// <summary>
        /// Holds whichever login or logout item was added last, so Refresh can remove it before
        /// adding the replacement. Without it, each Refresh would add another item.
        /// </summary>
        static ShellItem loginOrLogoutItemStatic { get; set; }
        /// <summary>
        /// Each getter builds a new Command on every read, and the help command discards the result
        /// of the async void call.
        /// </summary>
        public ICommand HelpCommand => new Command(() => OpenHelpAsync());
        public ICommand LogoutCommand => new Command(Logout);
        public ICommand LoginCommand => new Command(async () => await LoginAsync());

        public AppShell()
        {
            InitializeComponent();
            // Binding to itself lets the XAML bind to HelpCommand and the other commands declared
            // here.
            BindingContext = this;

            // The templates apply to every flyout entry and every menu item.
            ItemTemplate = CreateFlyoutItemTemplate();
            MenuItemTemplate = CreateMenuItemTemplate();

            // The item matches App.IsUserLoggedIn at construction time, and Refresh swaps it when
            // that state changes.
            AddLoginOrLogoutButton();

            instance = this;

            personFlyoutItemStatic = personFlyoutItem;
            materialFlyoutItemStatic = materialFlyoutItem;
            wartungsplanFlyoutItemStatic = wartungsplanFlyoutItem;
            authenticatorFlyoutItemStatic = authenticatorFlyoutItem;
            dbMaintenanceFlyoutItemStatic = dbMaintenanceFlyoutItem;
        }

        void AddLoginOrLogoutButton()
        {
            // The assignment inside Add records the chosen item, so at most one of the two is
            // tracked for removal.
            if (App.IsUserLoggedIn)
            {
                var logoutMenuItem = new MenuItem()
                {
                    Text = AppResources.Logout,
                    Command = LogoutCommand,
                    IconImageSource = "logout",
                };
                Items.Add(loginOrLogoutItemStatic = logoutMenuItem);
            }
            else
            {
                var loginMenuItem = new MenuItem()
                {
                    Text = AppResources.Login,
                    Command = LoginCommand,
                    IconImageSource = "login",
                };
                Items.Add(loginOrLogoutItemStatic = loginMenuItem);
            }
        }
        
        public static void Refresh()
        {
            if (!instance.Items.Contains(personFlyoutItemStatic))
            {
                instance.Items.Add(personFlyoutItemStatic);
            }

            if (!instance.Items.Contains(materialFlyoutItemStatic))
            {
                instance.Items.Add(materialFlyoutItemStatic);
            }
            
            // The three gated items follow one pattern: remove the item when its condition fails,
            // otherwise add it only if it is absent. Repeated Refresh calls therefore never
            // duplicate entries. A re-added item goes to the end of Items, so its position can
            // differ from the XAML order.
            if (!CxLic.IsLicValid("WinFAP.Mobile.CxMaintenance") )
            {
                instance.Items.Remove(wartungsplanFlyoutItemStatic);
            }
            else if (!instance.Items.Contains(wartungsplanFlyoutItemStatic))
            {
                instance.Items.Add(wartungsplanFlyoutItemStatic);
            }

            // Any non-zero value hides the authenticator item, and 0 is passed as the default.
            if (CxCommon.GetSettingAsInt("Hide2FAAuthenticator", 0) != 0)
            {
                instance.Items.Remove(authenticatorFlyoutItemStatic);
            }
            else if (!instance.Items.Contains(authenticatorFlyoutItemStatic))
            {
                instance.Items.Add(authenticatorFlyoutItemStatic);
            }

            if (!CxLic.IsLicValid("LIC_F_MDE_DB_MAINTENANCE") )
            {
                instance.Items.Remove(dbMaintenanceFlyoutItemStatic);
            }
            else if (!instance.Items.Contains(dbMaintenanceFlyoutItemStatic))
            {
                instance.Items.Add(dbMaintenanceFlyoutItemStatic);
            }

            // Removing and then re-adding keeps the login or logout item at the end, below any
            // items that Refresh added above.
            instance.Items.Remove(loginOrLogoutItemStatic);
            instance.AddLoginOrLogoutButton();
        }

        /// <summary>
        /// Any exception from Launcher is caught here, so a failure to open the help URL shows an
        /// alert instead.
        /// </summary>
        public async void OpenHelpAsync()
        {
            try
            {
                await Launcher.OpenAsync(App.HelpURL);
            }
            catch (Exception)
            {
                await DisplayAlert(AppResources.AppName, AppResources.OpenHelpFailedErrorMessage, AppResources.OK);
            }
        }

        static void Logout()
        {
            App.Logout();
        }

        public static async Task LoginAsync()
        {
            // This guard stops a second LoginPage from being pushed modally on top of an open one.
            if (!App.IsLoginPageOpen)
                await Shell.Current.Navigation.PushModalAsync(new LoginPage());
        }

        private async void Device_Appearing(object sender, EventArgs e)
        {
            // When the result lacks the read right, the user sees an alert and is sent to the sync
            // status page by absolute route.
            if (!CxSec.IsRight(await App.AuthorizeAndAuthenticateCxSync(Security.SEC_CXSYNC_PARTNER), CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);
                await Shell.Current.GoToAsync("//cxSync/status/statusPage");
            }
        }

        private async void Settings_Appearing(object sender, EventArgs e)
        {
            if (!CxSec.IsRight(await App.AuthorizeAndAuthenticateCxSync(Security.SEC_CXSYNC_MANDAT), CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);
                await Shell.Current.GoToAsync("//cxSync/status/statusPage");
            }
        }

        private async void AdvanceOptions_Appearing(object sender, EventArgs e)
        {
            // Unlike the two handlers above, this one does not check the returned value, so it
            // never redirects.
            await App.AuthorizeAndAuthenticateCxSync(Security.SEC_CXSYNC_REINIT);
        }
    }
}
