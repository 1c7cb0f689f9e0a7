/*
 * Shows a live one-time password for the stored authenticator key and keeps it fresh while the
 * page is on screen. A one-second timer started in the constructor regenerates the code through
 * GetOTP, which splits it into groups of three, and then moves the progress bar to the current
 * point of the period. The isPageVisible flag, set by OnAppearing and cleared by OnDisappearing,
 * gates that work, and isUpdating makes a tick skip while the previous one is still running. When
 * no key is stored, appearing pushes a modal KeyPage unless one is already on top; deleting the
 * key pushes one too.
 */
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModels.Authenticator;
using ObvaZo.Mobile.CxPool.Views.Authenticator;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObvaZo.Mobile.VelroZa.Views.Authenticator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthenticationPage : ContentPage
    {
        private AuthenticationPageViewModel viewModel;
        Timer newOneTimePasswordTimer;

        bool isPageVisible;
        bool isUpdating;

        /// <summary>
        /// Set on every GetOTP call and read by RefreshProgressBar right after it, so the bar uses
        /// the same period as the code just generated.
        /// </summary>
        int period;

        public AuthenticationPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new AuthenticationPageViewModel();

            if (newOneTimePasswordTimer == null)
            {
                // A due time of zero makes the first tick fire at once, so the code can show
                // without a one-second wait; ticks still do nothing until the page is visible.
                newOneTimePasswordTimer = new Timer
                (
                    (e) =>
                    {
                        if (isPageVisible && !isUpdating)
                        {
                            isUpdating = true;
                            GetOTP();
                            RefreshProgressBar();
                            isUpdating = false;
                        }
                    },
                    null,
                    TimeSpan.FromSeconds(0),
                    TimeSpan.FromSeconds(1)
                );
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            isPageVisible = true;

            // The IsKeyPageOpen check stops a second KeyPage from being stacked when OnAppearing
            // fires while one is already the top modal.
            if (!IsKeyPageOpen && string.IsNullOrEmpty(viewModel.GetAuthenticatorKey()))
            {
                await Shell.Current.Navigation.PushModalAsync(new NavigationPage(new KeyPage("add")));
            }

            // The issuer is re-read on every appearance, so a change made while this page was
            // hidden shows on return.
            viewModel.Issuer = AuthenticationPageViewModel.GetIssuer();
        }

        public static bool IsKeyPageOpen
        {
            get
            {
                Page rootPage = Application.Current.MainPage;
                if (rootPage != null && rootPage.Navigation.ModalStack != null && rootPage.Navigation.ModalStack.Count > 0)
                {
                    Page lastPage = rootPage.Navigation.ModalStack[rootPage.Navigation.ModalStack.Count - 1];
                    // A modal counts only if it is a NavigationPage whose root is a KeyPage, which
                    // is how this class pushes the key page.
                    if (lastPage != null && (lastPage as NavigationPage).RootPage is KeyPage)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            isPageVisible = false;
        }

        private void GetOTP()
        {
            try
            {
                string key = viewModel.GetAuthenticatorKey();
                period = viewModel.GetPeriod();
                if (!string.IsNullOrEmpty(key))
                {
                    // The pattern adds a space after each full group of three characters, so
                    // "123456" becomes "123 456 ", including the trailing space.
                    viewModel.OneTimePassword = Regex.Replace(
                        CxPool.Authenticator.GenerateOneTimePassword(
                            key,
                            viewModel.GetDigits(),
                            period
                        ),
                        ".{3}", "$0 "
                    );
                    //since using binding to IsVisible does not work on UWP & Android 
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.progressBar.IsVisible = true;
                        this.IssuerLabel.IsVisible = true;
                    });
                }
                else
                {
                    viewModel.OneTimePassword = string.Empty;
                    //since using binding to IsVisible does not work on UWP & Android 
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.progressBar.IsVisible = false;
                        this.IssuerLabel.IsVisible = false;
                    });
                }
            }
            catch (Exception)
            {
                // Any exception during generation clears the code and hides the bar and issuer, so
                // the timer callback keeps running on later ticks.
                viewModel.OneTimePassword = string.Empty;
                //since using binding to IsVisible does not work on UWP & Android 
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.progressBar.IsVisible = false;
                    this.IssuerLabel.IsVisible = false;
                });
            }
        }

        private void RefreshProgressBar()
        {
            // The visibility is set by GetOTP through a posted main-thread call, so the first tick
            // after a key appears may still see the bar hidden and skip.
            if (this.progressBar.IsVisible)
            {
                int sec = DateTime.UtcNow.Second;
                // Folds the seconds onto the period, so with a 30-second period second 45 gives
                // (45-30)/30 = 0.5. This holds only while period is at most 60 and divides a
                // minute evenly.
                double progress = (sec % period) / Convert.ToDouble(period);

                // The 500 ms animation is half the timer interval, so each move has time to finish
                // before the next tick starts another.
                Device.BeginInvokeOnMainThread(() => progressBar.ProgressTo(progress, 500, Easing.Linear));
            }
        }

        private async void EditButton_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.Navigation.PushModalAsync(new NavigationPage(new EditAccountPage()));
        }

        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(AppResources.Authenticator, AppResources.DeleteKeyAlertMessage, AppResources.Yes, AppResources.No))
            {
                // After deletion, the next tick finds no key and hides the bar and issuer, while
                // the key page is pushed for a new entry.
                viewModel.Delete();
                await Shell.Current.Navigation.PushModalAsync(new NavigationPage(new KeyPage("add")));
            }
        }
    }
}
