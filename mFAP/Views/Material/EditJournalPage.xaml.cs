/*
 * Shows a modal page for viewing, adding or editing a journal entry that belongs to the article
 * currently selected app-wide. The constructor binds a new view model to the page. If an article
 * is selected, it seeds the view model with the article and journal guids, sets the title and
 * editability from the display mode, and loads the data. Each time the page appears, it swaps the
 * toolbar icons for the dark theme and prompts a login if no user is logged in. OK saves (except
 * in Open mode), sends "popped" and pops the modal, while Cancel and the back button only pop it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System.Threading.Tasks;
using mFAP.ViewModels.Material;

namespace mFAP.Views.Material
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditJournalPage : ContentPage
    {
        EditJournalPageViewModel viewModel = null;
        /// <summary>
        /// Kept so the OK handler can skip saving in Open mode.
        /// </summary>
        Models.DisplayMode displayMode;
        public EditJournalPage(Guid journalGuid, Models.DisplayMode _displayMode)
        {
            this.displayMode = _displayMode;
            InitializeComponent();
            BindingContext = viewModel = new EditJournalPageViewModel();
            
            // With no selected article, the view model keeps no guids, no title is set and Load is
            // never called.
            if (App.MaterialSelectedArticleGuid != Guid.Empty)
            {
                viewModel.ArticleViewModel = new ViewModels.Common.ArticleViewModel() { Guid = App.MaterialSelectedArticleGuid };
                viewModel.JournalViewModel = new ViewModels.JournalViewModel() { Guid = journalGuid };
                // Open mode is read-only: fields and the OK button are disabled. Any mode other
                // than Open or Add gets the Edit title.
                if (displayMode == Models.DisplayMode.Open)
                {
                    viewModel.Title = Resx.AppResources.EditJournalPageTitleOpen;
                    viewModel.IsEnabled = false;
                    OKToolbarItem.IsEnabled = false;
                }
                else if (displayMode == Models.DisplayMode.Add)
                {
                    viewModel.Title = Resx.AppResources.EditJournalPageTitleAdd;
                    viewModel.IsEnabled = true;
                }
                else
                {                                
                    viewModel.Title = Resx.AppResources.EditJournalPageTitleEdit;
                    viewModel.IsEnabled = true;
                }
                viewModel.Load();
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                OKToolbarItem.IconImageSource = "check_white";
            }
            // Runs on every appearance, after the icons are set.
            await Authenticate();
        }

        private async System.Threading.Tasks.Task Authenticate()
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

        /// <summary>
        /// Returning true suppresses the default back navigation, so the page closes through Close
        /// instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Close();
            return true;
        }
        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            this.Close();
        }
        private void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (displayMode != Models.DisplayMode.Open)
                {
                    // SaveAsync runs synchronously, so saving is done before the "popped" message
                    // and the close.
                    viewModel.SaveAsync();                    
                }
                // Sent with this page as sender, after saving and before closing, so subscribers
                // can react to the finished edit.
                MessagingCenter.Send(this, "popped");
                this.Close();
            }
            catch (Exception ex)
            {
                // If saving or the send throws, Close is skipped and the page stays open.
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, ex);
            }
        }
    }
}
