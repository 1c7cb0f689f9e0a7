/*
 * Shows the personal-material entries of one selected article and lets the user find that article
 * by text search, an article picker or a barcode scan, then add, edit or delete entries.
 * OnAppearing checks read access, restores the last search text and article from static App state,
 * sets the toolbar, and loads the list. Search writes the chosen article back to App state so the
 * page shows it again on return. ApplySecurity is rerun after every change of article, selection
 * or data to recompute the toolbar and displayMode. The new and edit pages send a "popped" message
 * that reloads the list.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.PersonMaterial;
using mFAP.Views.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CxPool = ObvaZo.Mobile.CxPool;
using WinFAPNames;

namespace mFAP.Views.Material
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonMaterialPage : ContentPage
    {
        /// <summary>
        /// Serves as BindingContext and holds the article, the loaded entries with their IsSelected
        /// flags, and the two right masks that every handler reads.
        /// </summary>
        private PersonMaterialPageViewModel viewModel;
        /// <summary>
        /// Set only by ApplySecurity and passed to the edit page. It is Write only when an own
        /// entry is selected and the user has write rights on the article; otherwise it is
        /// Readonly.
        /// </summary>
        private DisplayMode displayMode;

        public PersonMaterialPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new PersonMaterialPageViewModel();

            // The new and edit pages publish "popped" when they close, so the list is refetched
            // and shows their changes.
            MessagingCenter.Subscribe<NewPersMaterialPage>(this, "popped", (sender) =>
              {
                  viewModel.LoadPersMaterial();
              });
            MessagingCenter.Subscribe<EditPersMaterialPage>(this, "popped", (sender) =>
              {
                  viewModel.LoadPersMaterial();
              });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Swaps in white icon variants so the search and scan buttons stay visible on a dark
            // background.
            if (App.IsDarkTheme == true)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }
            // Runs the access check before any article data is fetched or shown.
            await Authenticate();
            viewModel.SearchValue = App.MaterialSearchValue;
            // Guid.Empty means no article has been chosen in this session, so nothing is fetched
            // and the view model keeps its current ArticleViewModel.
            if (App.MaterialSelectedArticleGuid != Guid.Empty)
            {
                viewModel.ArticleViewModel = new ArticleViewModel(await ArticleService.GetArticle(App.MaterialSelectedArticleGuid));
            }
            // Runs before LoadPersMaterial, so it sees the list as it stood before this reload.
            ApplySecurity();
            await viewModel.LoadPersMaterial();
            // After loading, an article not flagged for personal material leaves all three toolbar
            // actions disabled, matching ApplySecurity's outer gate.
            if (!viewModel.ArticleViewModel.PersMaterial)
            {
                AddToolBarItem.IsEnabled = false;
                EditToolBarItem.IsEnabled = false;
                DeleteToolBarItem.IsEnabled = false;
            }
        }

        private async Task Authenticate()
        {
            // Returns a rights bitmask for the material area. IsRight tests single bits in it,
            // here the read bit.
            uint right = await App.AuthorizeAndAuthenticate(Security.SEC_ARTIKEL_MATERIAL);
            if (!CxPool.CxSec.IsRight(right, CxPool.CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);

                // The absolute "//" route replaces the navigation stack with the home page.
                await Shell.Current.GoToAsync("//home/homePage");
            }
        }

        private void ApplySecurity()
        {
            // SecRightSelected combines the material right with the data right for the article's
            // mandant. SecRightMaterial is the general material right. Add needs write on the
            // first and add on the second.
            viewModel.SecRightSelected = (App.GetRight(new Guid(Security.SEC_ARTIKEL_MATERIAL), new Guid(Security.SEC_DATEN_MANDANT_ARTIKEL), viewModel.ArticleViewModel.MandantGuid));
            viewModel.SecRightMaterial = CxPool.CxSec.GetRight(new Guid(Security.SEC_ARTIKEL_MATERIAL));

            // Every call starts from everything disabled and read-only, then turns on only what
            // the licence, rights and current selection allow, and nothing for an article not
            // flagged for personal material. This lets it be rerun after each tap, search, edit or
            // delete without stale state.
            AddToolBarItem.IsEnabled = false;
            EditToolBarItem.IsEnabled = false;
            DeleteToolBarItem.IsEnabled = false;
            EditToolBarItem.IconImageSource = "pencil";
            displayMode = DisplayMode.Readonly;
            viewModel.IsPersMaterialAvailable = (MaterialService.IsPersMaterialAvailable(viewModel.ArticleViewModel.Guid));
            // All actions stay off unless the material licence is valid, an article is chosen and
            // that article is flagged for personal material.
            if (CxPool.CxLic.IsLicValid("WinFAP.Mobile.CxMaterial") && viewModel.ArticleViewModel.Guid != Guid.Empty && viewModel.ArticleViewModel.PersMaterial)
            {
                // Add also requires that the article can take personal material and that it is not
                // the rootContainerNotAssigned placeholder guid.
                if (viewModel.IsPersMaterialAvailable && CxPool.CxSec.IsRight(viewModel.SecRightSelected, CxPool.CxSec.SEC_RIGHT_WRITE)
                    && CxPool.CxSec.IsRight(viewModel.SecRightMaterial, CxPool.CxSec.SEC_RIGHT_ADD) && viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
                {
                    AddToolBarItem.IsEnabled = true;
                }
                // Edit and delete require at least one selected row and read rights.
                if (viewModel.MaterialViewModels.Any(p => p.IsSelected == true) && CxPool.CxSec.IsRight(viewModel.SecRightSelected, CxPool.CxSec.SEC_RIGHT_READ))
                {
                    foreach (MaterialViewModel materialModel in viewModel.MaterialViewModels.Where(p => p.IsSelected == true).ToList())
                    {
                        // Selected entries shown in the foreign-article colour are skipped. Edit
                        // stays disabled when every selected row is foreign. With one foreign row
                        // and one own row selected, the own row enables the actions.
                        if (materialModel.ForegroundColor != App.ForeignArtikelColor)
                        {
                            EditToolBarItem.IsEnabled = true;
                            // With write rights the pencil icon and Write mode are used. Otherwise
                            // the item still opens, with the "read" icon and displayMode left at
                            // Readonly.
                            if (CxPool.CxSec.IsRight(viewModel.SecRightSelected, CxPool.CxSec.SEC_RIGHT_WRITE) && viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
                            {
                                EditToolBarItem.IconImageSource = "pencil";
                                displayMode = DisplayMode.Write;
                            }
                            else
                            {
                                EditToolBarItem.IconImageSource = "read";
                            }
                            // Delete needs write on the article data and the delete bit on the
                            // material right.
                            if (CxPool.CxSec.IsRight(viewModel.SecRightSelected, CxPool.CxSec.SEC_RIGHT_WRITE) && CxPool.CxSec.IsRight(viewModel.SecRightMaterial, CxPool.CxSec.SEC_RIGHT_DELETE) && viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
                            {
                                DeleteToolBarItem.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        private async void SearchEntry_Completed(object sender, EventArgs e)
        {
            await Search();
        }

        private async void SearchButton_Clicked(object sender, EventArgs e)
        {
            await Search();
        }

        private async Task Search()
        {
            Guid guid = Guid.Empty;
            // Empty text opens the article picker. Otherwise the text goes to the article search
            // with the "fPersMaterial=1" filter expression.
            if (String.IsNullOrEmpty(viewModel.SearchValue))
            {
                guid = await SelectArticlePage.PushModalSelectArticlePageAsync(this, 1, true);
            }
            else
            {
                guid = await SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, SearchForType.Artikel, "fPersMaterial=1", true);
            }

            // Guid.Empty means the picker or search returned no article, so the article and list
            // stay as they are. The search text is still saved below.
            if (guid != Guid.Empty)
            {
                // Stored in App so OnAppearing reloads this article when the page is shown again.
                App.MaterialSelectedArticleGuid = guid;
                viewModel.ArticleViewModel = new ArticleViewModel(await ArticleService.GetArticle(App.MaterialSelectedArticleGuid));
                ApplySecurity();

                await viewModel.LoadPersMaterial();
            }
            App.MaterialSearchValue = viewModel.SearchValue;
        }

        private async void AddToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(
                    new NavigationPage(new NewPersMaterialPage(new ResultViewModel()
                    {
                        Guid = viewModel.ArticleViewModel.Guid,
                        Label = viewModel.ArticleViewModel.Name,
                        SearchForType = viewModel.ArticleViewModel.SearchForType,
                        Countable = viewModel.ArticleViewModel.Countable
                    })));

                // Recomputes whether the article can take personal material so the add state
                // matches the service.
                viewModel.IsPersMaterialAvailable = (MaterialService.IsPersMaterialAvailable(viewModel.ArticleViewModel.Guid));
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async void EditToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Passes the selected entries and the current displayMode, so the edit page opens
                // writable or read-only as ApplySecurity decided.
                await Navigation.PushModalAsync(
                    new NavigationPage(new EditPersMaterialPage(new ResultViewModel()
                    {
                        Guid = viewModel.ArticleViewModel.Guid,
                        Label = viewModel.ArticleViewModel.Name,
                        SearchForType = viewModel.ArticleViewModel.SearchForType
                    },
                    viewModel.MaterialViewModels.Where(p => p.IsSelected == true).ToList(), this.displayMode)));

                ApplySecurity();
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async void DeleteToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                await viewModel.DeletePersMaterialsAsync();
                // Recomputes the toolbar for whatever selection remains after the delete.
                ApplySecurity();
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        #region ListViewEvents

        private void ListViewItem_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the row's Grid, whose BindingContext is the entry. Each tap
                // toggles that entry, so several rows can be selected at once.
                MaterialViewModel model = (sender as Grid).BindingContext as MaterialViewModel;

                if (model.IsSelected == true)
                {
                    model.IsSelected = false;
                    model.BackgroundColor = Color.Transparent;
                }
                else
                {
                    model.IsSelected = true;
                    model.BackgroundColor = App.SelectedColor;
                }

                // Points the ListView at the tapped row, whether it was just selected or
                // deselected.
                PersMaterialViewModelsListView.SelectedItem = model;

                ApplySecurity();
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private void ListViewItem_DoubleTapped(object sender, EventArgs e)
        {
            try
            {
                // On Android the double tap is first handled as a tap, toggling the row so
                // ApplySecurity updates Edit's state before it is checked.
                if (Device.RuntimePlatform == Device.Android)
                {
                    ListViewItem_Tapped(sender, e);
                }

                // Only opens the editor when ApplySecurity has enabled Edit for the current
                // selection.
                if (EditToolBarItem.IsEnabled)
                {
                    EditToolBarItem_Clicked(sender, e);
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        #endregion ListViewEvents

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            string barcode = await Camera.ReadBarcode(this);

            // A null or empty result means nothing was scanned. Otherwise the code becomes the
            // search text and follows the same path as a typed search.
            if (!string.IsNullOrEmpty(barcode))
            {
                viewModel.SearchValue = barcode;
                await Search();
            }
        }
    }
}
