/*
 * Edits one article in a modal page. The constructor loads the article by guid into a view model
 * that the page binds to. On appearing, the page swaps icons for the dark theme and prompts for
 * login if needed. OK saves, broadcasts "popped" and closes the page, while Cancel and the back
 * button only close it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using mFAP.Views.Common;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Material;
using mFAP.Services;

namespace mFAP.Views.Material
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditArticlePage : ContentPage
    {
        private EditArticlePageViewModel viewModel;
        public EditArticlePage(Guid guid)
        {
            InitializeComponent();

            BindingContext = viewModel = new EditArticlePageViewModel();
            // The guid is stored first so the next line can read it back from this placeholder.
            viewModel.ArticleViewModel = new ArticleViewModel { Guid = guid };
            // Replaces the placeholder with a view model built from the article the service
            // returns, so Load works on real data.
            viewModel.ArticleViewModel = new ArticleViewModel(ArticleService.GetArticle(viewModel.ArticleViewModel.Guid).Result);
            viewModel.Load();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Only the dark theme needs white icons; otherwise the icons set in the XAML stay.
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = ("close_white");
                OKToolbarItem.IconImageSource = ("check_white");
                EditSpeicificationButton.ImageSource = ("pencil_24_white");
            }

            await Authenticate();
        }
        private async Task Authenticate()
        {
            if (!App.IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
        }
        public async void Close()
        {
            await Navigation.PopModalAsync();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true keeps the platform from handling back itself, so the modal is popped
            // by Close instead.
            Close();
            return true;
        }
        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }
        private void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                viewModel.SaveAsync();
                // Subscribers get the message with this page as sender before it is popped.
                MessagingCenter.Send(this, "popped");
                Close();
            }
            catch (Exception ex)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, ex);
            }
        }
        private async void EditSpeicificationButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string specification = await EditPersMaterialSpecificationPage.PushModalEditPersMaterialSpecificationPageAsync(this, viewModel.Specification.Value);
                // A null result leaves the current specification unchanged.
                if (specification != null) { viewModel.Specification.Value = specification; }
            }
            catch (Exception ex)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, ex);
            }
        }
    }
}
