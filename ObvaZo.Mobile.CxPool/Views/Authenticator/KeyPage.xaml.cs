/*
 * Code-behind for a page that adds or edits an authenticator key. The user either types an issuer
 * and secret or scans a QR or Data Matrix code, whose URI query fills in the issuer, secret,
 * digits and period. Saving hands these to KeyPageViewModel.Save and pops the modal, while an
 * empty key shows an error instead. Closing goes to the home page in "add" mode and pops the modal
 * otherwise.
 */
using ObvaZo.Mobile.CxPool.ViewModels.Authenticator;
using System;
using System.Collections.Generic;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace ObvaZo.Mobile.CxPool.Views.Authenticator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KeyPage : ContentPage
	{
		private KeyPageViewModel viewModel;

		/// <summary>
		/// Any mode other than "add", including a mistyped one, closes by popping the modal page.
		/// </summary>
		private string _mode = "edit";
		/// <summary>
		/// Used for saving unless a scan supplies its own period or digits. Scanned values then
		/// stay for later saves made on this page.
		/// </summary>
		private int _period = 30;
		private int _digits = 6;

		public KeyPage(String mode = "edit")
		{
			InitializeComponent();

			BindingContext = viewModel = new KeyPageViewModel();
			this._mode = mode;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (Application.Current.RequestedTheme == OSAppTheme.Dark)
			{
				this.CloseToolbarItem.IconImageSource = "close_white";
				this.SaveToolbarItem.IconImageSource = "check_white";
				this.ScanBarcodeButton.Source = "camera_white";
			}
		}

		public async void Close()
		{
			if (_mode.Equals("add"))
			{
				await Shell.Current.GoToAsync("//home/homePage");
			}
			else
			{
				await Navigation.PopModalAsync();
			}
		}

		/// <summary>
		/// Returning true suppresses the default back handling, so Close alone decides where the
		/// page goes.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			this.Close();

			return true;
		}

		private void CloseToolbarItem_Clicked(object sender, EventArgs e)
		{
			Close();
		}

		private async void SaveToolbarItem_Clicked(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(this.KeyEditor.Text))
			{
				await viewModel.Save(this.IssuerEditor.Text, this.KeyEditor.Text, _digits, _period);
				// Pops the modal here whatever the mode, without going through Close.
				await Navigation.PopModalAsync();
			}
			else
			{
				await DisplayAlert(Resx.AppResources.Key, Resx.AppResources.KeyInvalidErrorMessage, Resx.AppResources.OK);
			}
		}

		private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
		{
			List<BarcodeFormat> formats = new List<BarcodeFormat>() { BarcodeFormat.QR_CODE, BarcodeFormat.DATA_MATRIX };
			string code = await Camera.ReadBarcode(this, "", formats);
			// No code when the user went back from the scanner
			if (code == null)
				return;

			try
			{
				// A scan that is not an absolute URI throws here and ends up in the catch below.
				Uri uri = new Uri(code);

				// For example, a query of issuer=X&secret=ABC&digits=8 sets the issuer to X, the
				// key to ABC and digits to 8, while period stays 30.
				this.IssuerEditor.Text = !String.IsNullOrEmpty(HttpUtility.ParseQueryString(uri.Query).Get("issuer")) ? HttpUtility.ParseQueryString(uri.Query).Get("issuer") : String.Empty;
				this.KeyEditor.Text = HttpUtility.ParseQueryString(uri.Query).Get("secret");
				// A digits or period value that is not a whole number makes int.Parse throw. The
				// editors filled before that point keep their new text.
				this._digits = !String.IsNullOrEmpty(HttpUtility.ParseQueryString(uri.Query).Get("digits")) ? int.Parse(HttpUtility.ParseQueryString(uri.Query).Get("digits")) : this._digits;
				this._period = !String.IsNullOrEmpty(HttpUtility.ParseQueryString(uri.Query).Get("period")) ? int.Parse(HttpUtility.ParseQueryString(uri.Query).Get("period")) : this._period;
			}
			catch (Exception)
			{
				// Not a key URI: the key is not valid
				await DisplayAlert(Resx.AppResources.Key, Resx.AppResources.KeyInvalidErrorMessage1, Resx.AppResources.OK);
			}
		}
	}
}
