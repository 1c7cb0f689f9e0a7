/*
 * Shows import details in a modal page backed by its own view model, loading them each time the
 * page appears and again on refresh, while the back button and the cancel item both pop the modal.
 */
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModels.CxSync;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportDetailPage : ContentPage
    {
        private ImportDetailPageViewModel viewModel;
        public ImportDetailPage()
        {
            InitializeComponent();
            this.BindingContext = viewModel = new ImportDetailPageViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // In dark theme the toolbar icons switch to their white variants.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                RefreshToolbarItem.IconImageSource = "refresh_white";
            }
            // Called without await, so OnAppearing returns without waiting for the load to finish.
            viewModel.LoadImportDetailAsync();
        }
        private void RefreshToolbarItem_Clicked(object sender, EventArgs e)
        {
            viewModel.LoadImportDetailAsync();
        }
        public async void Close()
        {
            await Navigation.PopModalAsync();
        }
        protected override bool OnBackButtonPressed()
        {
            Close();
            // Returning true stops the default back handling, so only Close dismisses the page.
            return true;
        }
        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }
    }
}
