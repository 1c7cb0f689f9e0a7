/*
 * Code-behind for a modal login page. The constructor sets a theme-dependent logo, binds a new
 * view model and focuses whichever entry still needs input. The login button checks the view
 * model's credentials, then either refreshes the shell, refocuses and selects the rejected entry,
 * or loads demo data. Cancel, back and successful logins all leave through Close, which pops the
 * modal and optionally navigates home.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Resx;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP.Views
{
    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
		private ViewModels.LoginPageViewModel viewModel;

        public LoginPage()
        {
            InitializeComponent();

            if (App.IsDarkTheme)
			{
				logo.Source = "mfaplogo_dark";
			}

			BindingContext = this.viewModel = new ViewModels.LoginPageViewModel();
			// When the view model already supplies a username, focus goes to the password entry
			// instead.
			if (String.IsNullOrEmpty(viewModel.Username)) 
			{
				usernameEntry.Focus();
				usernameEntry.CursorPosition = 0;
			} 
			else 
			{
				passwordEntry.Focus();
				passwordEntry.CursorPosition = 0;
			}
		}


		async void Login_Button_Clicked(object sender, EventArgs e)
		{
			// Only the result is used; the user id from the out parameter is discarded.
			var result = CxSec.CheckLogin(viewModel.Username, viewModel.Password, out _);

			switch (result)
			{
				case CxSec.LoginResult.Login_Done:
					AppShell.Refresh();
					Close(false);
					break;
				case CxSec.LoginResult.Login_UserMissing:
					await DisplayAlert(AppResources.AppName,
						AppResources.UsernameDoesNotExistMessage, AppResources.OK);
					usernameEntry.Focus();
					usernameEntry.CursorPosition = 0;
					// Selecting the whole text lets the user retype it at once; a null username
					// gives a zero-length selection.
					usernameEntry.SelectionLength = viewModel.Username == null ? 0 : viewModel.Username.Length;
					break;
				case CxSec.LoginResult.Login_InvalidPassword:
					await DisplayAlert(AppResources.AppName,
						AppResources.WrongPasswordMessage, AppResources.OK);
					passwordEntry.Focus();
					passwordEntry.CursorPosition = 0;
					passwordEntry.SelectionLength = viewModel.Password == null ? 0 : viewModel.Password.Length;
					break;
				case CxSec.LoginResult.Login_Failed:
					await DisplayAlert(AppResources.AppName,
						AppResources.LoginFailedMessage, AppResources.OK);
					break;
				// Demo mode closes to the home page, while a normal login only pops the modal.
				case CxSec.LoginResult.Login_DemoModeActivated:
					App.FillMyDemoModeData();
					Close(true);
					break;
			}
		}

		void Cancel_Button_Clicked(object sender, EventArgs e)
		{
			Close(true);
		}

		protected override bool OnBackButtonPressed()
		{
			Close(true);
			// Returning true consumes the back press, so the platform does not also pop the page.
			return true;
		}

		public async void Close(bool goToHomePage = true)
		{
			await Navigation.PopModalAsync();
			if (goToHomePage)
			{
				await Shell.Current.GoToAsync("//home/homePage");
			}
		}
	}
}
