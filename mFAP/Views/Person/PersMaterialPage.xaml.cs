/*
 * Shows the material articles of the currently chosen person and lets the user select, add, edit
 * and delete them, with each toolbar action gated by access rights. OnAppearing checks READ
 * access, restores the last search text, loads the header and article list, and then calls
 * ApplySecurity. ApplySecurity recomputes the toolbar state and the editor display mode after
 * every load, tap and delete, reading the shared view model. Search and barcode scanning pick a
 * new person, and "popped" messages from the add and edit pages reload the list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;
using System.Linq;


using mFAP.Classes;
using mFAP.ViewModels;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Person;
using mFAP.Resx;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Views.Common;
using WinFAPNames;

namespace mFAP.Views.Person
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersMaterialPage : ContentPage
    {
       
        /// <summary>
        /// Also the page's BindingContext; every handler reads and changes this same instance, so
        /// selection flags set by taps are what ApplySecurity and the edit page see.
        /// </summary>
        private PersMaterialPageViewModel viewModel;

        /// <summary>
        /// Recomputed by each ApplySecurity call and passed to EditPersMaterialPage, so the editor
        /// opens in whatever mode the latest selection produced.
        /// </summary>
        private DisplayMode displayMode;

        public PersMaterialPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new PersMaterialPageViewModel();

            // Reloads the article list whenever the add or edit page sends "popped", so new or
            // changed items show once the modal page is gone. Subscribed in the constructor, so
            // once per page instance.
            MessagingCenter.Subscribe<NewPersMaterialPage>(this, "popped", sender =>
            {
                viewModel.LoadPersArticles();
            });
            
            MessagingCenter.Subscribe<EditPersMaterialPage>(this, "popped", sender =>
            {
                viewModel.LoadPersArticles();
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
           
            if (App.IsDarkTheme)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }

            // Authentication runs before loading so a user without READ is sent home and nothing
            // is loaded.
            if (!await Authenticate())
                return;
           
            // Search stores App.PersonSearchValue, so the search text survives leaving and
            // reopening the page.
            viewModel.SearchValue = App.PersonSearchValue;
                        
            await viewModel.LoadHeader();
            await viewModel.LoadPersArticles();

            // Runs after both loads because it reads PersonViewModel (Guid, MandantGuid) and
            // MaterialViewModels, which those loads fill.
            ApplySecurity();
        }

        private async Task<bool> Authenticate()
        {
            // On missing READ right the user is alerted and sent to the home route, and false
            // stops the caller from loading data.
            if (!CxSec.IsRight(await App.AuthorizeAndAuthenticate(Security.SEC_PERSON_MATERIAL), CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);
                await Shell.Current.GoToAsync("//home/homePage");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts from a fully locked state each call (all three items disabled, pencil icon,
        /// Readonly), so rights from an earlier selection never carry over.
        /// </summary>
        private void ApplySecurity()
        {
            viewModel.SecRightSelected = App.GetRight(new System.Guid(Security.SEC_PERSON_MATERIAL), new System.Guid(Security.SEC_DATEN_MANDANT_PERSON), viewModel.PersonViewModel.MandantGuid);
           
            viewModel.SecRightMaterial = CxSec.GetRight(new System.Guid(Security.SEC_PERSON_MATERIAL));

            AddToolBarItem.IsEnabled = false;
            EditToolBarItem.IsEnabled = false;
            DeleteToolBarItem.IsEnabled = false;

            EditToolBarItem.IconImageSource = "pencil";
            displayMode = DisplayMode.Readonly;

            // With an invalid license or no person (Guid.Empty), the toolbar stays fully disabled.
            if (CxLic.IsLicValid("WinFAP.Mobile.CxMaterial") && viewModel.PersonViewModel.Guid != Guid.Empty)
            {
                // Adding needs READ on the person's data right, computed with the person's
                // MandantGuid, plus ADD on the material right.
                if (CxSec.IsRight(viewModel.SecRightSelected, CxSec.SEC_RIGHT_READ) && CxSec.IsRight(viewModel.SecRightMaterial, CxSec.SEC_RIGHT_ADD))
                    AddToolBarItem.IsEnabled = true;

                if (viewModel.MaterialViewModels.Any(p => p.IsSelected) && CxSec.IsRight(viewModel.SecRightSelected, CxSec.SEC_RIGHT_READ))
                {
                    // Set once an item without edit right is met, so a later item cannot make the
                    // editor writable again.
                    bool readOnly = false;
                    // ToList fixes the selected set before the loop clears IsSelected on some
                    // items.
                    foreach (MaterialViewModel materialVM in viewModel.MaterialViewModels.Where(p => p.IsSelected).ToList())
                    {
                        // Items drawn in ForeignArtikelColor cannot stay selected: the else branch
                        // deselects them, so they never reach the edit page or the delete.
                        if (materialVM.ForegroundColor != App.ForeignArtikelColor)
                        {
                            // Edit and delete rights come from the selected item's own client
                            // (MandantGuid), so a multi-selection across clients is judged item by
                            // item; one item without edit right makes the icon and display mode
                            // read-only.
                            var right = App.GetRight(new System.Guid(Security.SEC_DATEN_MANDANT_ARTIKEL), materialVM.MandantGuid);                           

                            // Edit is enabled for any non-foreign selection even without write
                            // right; the editor then opens Readonly. Example: items A (write) then
                            // B (no write) end as the "read" icon and Readonly, and B then A stays
                            // read-only through the flag.
                            EditToolBarItem.IsEnabled = true;

                            if (!readOnly && CxSec.IsRight(right, CxSec.SEC_RIGHT_WRITE) && CxSec.IsRight(viewModel.SecRightMaterial, CxSec.SEC_RIGHT_WRITE))
                            {
                                EditToolBarItem.IconImageSource = "pencil";
                                displayMode = DisplayMode.Write;
                            }
                            else
                            {
                                readOnly = true;
                                EditToolBarItem.IconImageSource = "read";
                                displayMode = DisplayMode.Readonly;
                            }

                            // Delete needs WRITE on the item's own data right plus DELETE on the
                            // material right; one qualifying item is enough to enable it.
                            if (CxSec.IsRight(right, CxSec.SEC_RIGHT_WRITE) && CxSec.IsRight(viewModel.SecRightMaterial, CxSec.SEC_RIGHT_DELETE))
                                DeleteToolBarItem.IsEnabled = true;
                        }
                        else
                        {
                            materialVM.IsSelected = false;
                            materialVM.BackgroundColor = App.BackgroundColor;
                        }
                    }
                }
            }
        }

        async void SearchButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await Search();           
        }

        async void SearchEntry_Completed(System.Object sender, System.EventArgs e)
        {
            await Search();
        }

        async Task Search()
        {
            try
            {
                var guid = Guid.Empty;

                var searchForType = SearchForType.Person;

                // An empty search text opens the person selection page, and otherwise the text
                // goes to the search page. Guid.Empty back from either means nothing was chosen
                // and the current person stays.
                if (string.IsNullOrEmpty(viewModel.SearchValue))
                {
                    guid = await SelectPersonPage.PushModalSelectPersonPageAsync(this, searchForType, true);
                }
                else
                {
                    guid = await SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, searchForType, "", true);
                }

                if (guid != Guid.Empty)
                {
                    App.PersonSelectedGuid = guid;
                    
                    await viewModel.LoadHeader();

                    // Here rights are reapplied before the article list reloads, unlike
                    // OnAppearing.
                    ApplySecurity();
                    
                    await viewModel.LoadPersArticles();
                }
                
                // Saved even when no person was chosen, so the typed text is kept.
                App.PersonSearchValue = viewModel.SearchValue;
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        void ListViewItem_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                var materialVM = (MaterialViewModel)((Grid)sender).BindingContext;

                 // Toggles selection. Deselecting uses Transparent, while ApplySecurity resets
                 // rejected items to App.BackgroundColor.
                 if (materialVM.IsSelected)
                {
                    materialVM.IsSelected = false;
                    materialVM.BackgroundColor = Color.Transparent;
                }
                else 
                {
                    materialVM.IsSelected = true;
                    materialVM.BackgroundColor = App.SelectedColor;
                }

                // Recomputes the toolbar for the new selection. Once the license, person and READ
                // checks pass, this also deselects a just-tapped foreign-colored item.
                ApplySecurity();
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }       
        }
        void ListViewItem_DoubleTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                var materialVM = (MaterialViewModel)((Grid)sender).BindingContext;
               
                // On Android the item's selection is toggled here first. Example: double-tapping
                // an unselected item selects it, and it then opens if Edit is enabled.
                if (Device.RuntimePlatform == Device.Android)
                    ListViewItem_Tapped(sender, e);


                // Opens the editor only when Edit is enabled and the item is still selected after
                // any toggle.
                if (EditToolBarItem.IsEnabled && materialVM.IsSelected)
                    EditToolBarItem_Clicked(sender, e);
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        async void EditToolBarItem_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The editor gets the person, a snapshot list of the selected items and the
                // current displayMode.
                await Navigation.PushModalAsync(new NavigationPage(
                    new EditPersMaterialPage(new ResultViewModel(){ 
                        Guid = viewModel.PersonViewModel.Guid, 
                        Label = viewModel.PersonViewModel.Name, 
                        SearchForType = viewModel.PersonViewModel.SearchForType }, 
                        viewModel.MaterialViewModels.Where(p => p.IsSelected).ToList(), 
                        displayMode))
                );

                // PushModalAsync completes once the page is shown, so this runs while the editor
                // is open. The reload after it closes comes from the "popped" subscription.
                ApplySecurity();
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }            
        }

        async void AddToolBarItem_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new NavigationPage(
                        new NewPersMaterialPage(new ResultViewModel(){ 
                            Guid = viewModel.PersonViewModel.Guid,
                            Label = viewModel.PersonViewModel.Name, 
                            SearchForType = viewModel.PersonViewModel.SearchForType,
                            Countable = viewModel.PersonViewModel.Countable})
                        )
                    );
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        async void DeleteToolBarItem_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await viewModel.DeletePersArticlesAsync();

                // Recomputes the toolbar from the selection left after the delete.
                ApplySecurity();
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }
        
        async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            var barcode = await Camera.ReadBarcode(this);
            
            // A null or empty result is ignored. Otherwise the barcode becomes the search text, so
            // Search always takes the search-page route, not the selection page.
            if (!string.IsNullOrEmpty(barcode))
            {
                viewModel.SearchValue = barcode;
                await Search();
            }
        }
    }
}
