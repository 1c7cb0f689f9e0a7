/*
 * Modal page that puts an issuer string from AuthenticationPageViewModel.GetIssuer into an editor,
 * hands the edited text to the view model on save, then pops itself; close and the hardware back
 * button pop it without saving.
 */
using System;
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModels.Authenticator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObvaZo.Mobile.VelroZa.Views.Authenticator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditAccountPage : ContentPage
    {
        EditAccountPageViewModel viewModel;

        public EditAccountPage()
        {
            InitializeComponent();

            // Kept in a field so the save handler can reach the same instance the bindings use.
            BindingContext = viewModel = new EditAccountPageViewModel();
            this.IssuerEditor.Text = AuthenticationPageViewModel.GetIssuer();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only dark theme swaps in white icons; otherwise the icons set in XAML stay.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                this.CloseToolbarItem.IconImageSource = "close_white";
                this.SaveToolbarItem.IconImageSource = "check_white";
            }
        }

        public async void Close()
        {
            await Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            Close();
            // Returning true suppresses default back handling, so Close's modal pop is the only
            // navigation.
            return true;
        }

        void CloseToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        async void SaveToolbarItem_Clicked(object sender, EventArgs e)
        {
            // The page pops only after Save finishes.
            await viewModel.Save(this.IssuerEditor.Text);
            await Navigation.PopModalAsync();
        }
    }
}
