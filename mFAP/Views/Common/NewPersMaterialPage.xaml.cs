using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using mFAP.ViewModels.Common;
using mFAP.Classes;
using mFAP.Resx;
using ObvaZo.Mobile.CxPool;

namespace mFAP.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPersMaterialPage : ContentPage
    {
        private NewPersMaterialPageViewModel viewModel;

        public NewPersMaterialPage(ResultViewModel resultViewModel)
        {
            InitializeComponent();

            BindingContext = viewModel = new NewPersMaterialPageViewModel();
            viewModel.ResultViewModel = resultViewModel;

            // The list holds the other side of the result. A person or mandant receives articles,
            // and an article is issued to persons.
            if (viewModel.ResultViewModel.SearchForType == SearchForType.Person ||
                viewModel.ResultViewModel.SearchForType == SearchForType.Mandant
                )
            {
                viewModel.MaterialLabel = AppResources.ArtikelLabel;
            }
            else if (viewModel.ResultViewModel.SearchForType == SearchForType.Artikel)
            {
                viewModel.MaterialLabel = AppResources.PersonLabel;
            }

            // Edit and delete act on the selected row, so they stay disabled until a row is
            // tapped. They are disabled again after each edit or delete.
            EditToolBarItem.IsEnabled = false;
            DeleteToolBarItem.IsEnabled = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Dark theme uses the white icon variants; the light icons are set in XAML.
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                EditToolBarItem.IconImageSource = "pencil_white";
                OKToolbarItem.IconImageSource = "check_white";
                DeleteToolBarItem.IconImageSource = "delete_white";

                SearchButton.ImageSource = "magnify_24_white";
            }

            // This runs on every appearance, so returning to the page while logged out asks for a
            // login again.
            await Authenticate();
        }

        private async Task Authenticate()
        {
            if (!App.IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public async void Close()
        {
            await Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            Close();

            // Returning true stops the default back handling; Close pops this modal page instead.
            return true;
        }

        /// <summary>
        /// Materials the list item tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemTappedEventArgs"/> instance containing the event data.</param>
        private void MaterialList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // At most one row carries App.SelectedColor. The old one is reset before the
                // tapped row is marked, so only one row stays highlighted.
                MaterialViewModel oldItem = viewModel.MaterialViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();
                if (oldItem != null)
                {
                    oldItem.BackgroundColor = Color.Transparent;
                }

                ((MaterialViewModel)MaterialList.SelectedItem).BackgroundColor = App.SelectedColor;

                EditToolBarItem.IsEnabled = true;
                DeleteToolBarItem.IsEnabled = true;
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the CancelToolbarItem.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the Clicked event of the OKToolbarItem.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With an empty list, OK does nothing and the page stays open.
                if (viewModel.MaterialViewModels.Count > 0)
                {
                    viewModel.SaveAsync();

                    // Send Refresh Message
                    MessagingCenter.Send<NewPersMaterialPage>(this, "popped");

                    Close();
                }
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        /// <summary>
        /// Searches for an entry and adds it to the list.
        /// </summary>
        private async Task Search()
        {
            // Guid.Empty means nothing was chosen in the search or select page, and nothing is
            // added.
            Guid guid = Guid.Empty;

            SearchForType searchForType = SearchForType.None;

            // The enterprise edition can also issue to mandants, so both types are searched for
            // recipients.
            if (App.IsEnterpriseEdition)
            {
                searchForType = SearchForType.Person | SearchForType.Mandant;
            }
            else
            {
                searchForType = SearchForType.Person;
            }

            if (string.IsNullOrEmpty(viewModel.SearchValue))
            {
                // show all lists
                if (viewModel.ResultViewModel.SearchForType == SearchForType.Person ||
                    viewModel.ResultViewModel.SearchForType == SearchForType.Mandant
                    )
                {
                    guid = await SelectArticlePage.PushModalSelectArticlePageAsync(this, 2, false);
                }
                else if (viewModel.ResultViewModel.SearchForType == SearchForType.Artikel)
                {
                    //Only 1 Person can be modified
                    if (viewModel.MaterialViewModels.Count > 0 && !viewModel.ResultViewModel.Countable)
                    {
                        CxCommon.ShowInformation(AppResources.Only1Output);
                        return;
                    }

                    guid = await SelectPersonPage.PushModalSelectPersonPageAsync(this, searchForType, false);
                }
            }
            else
            {
                // search
                string where = string.Empty;

                if (viewModel.ResultViewModel.SearchForType == SearchForType.Person ||
                    viewModel.ResultViewModel.SearchForType == SearchForType.Mandant)
                {
                    // When searching for articles, the search is limited to articles flagged as
                    // available for personal material.
                    searchForType = SearchForType.Artikel;
                    where = "fPersMaterialAvailable=1 ";
                }
                else if (viewModel.ResultViewModel.SearchForType == SearchForType.Artikel && viewModel.MaterialViewModels.Count > 0 && !viewModel.ResultViewModel.Countable)
                {
                        CxCommon.ShowInformation(AppResources.Only1Output);

                    return;
                }

                guid = await SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, searchForType, where, false);
            }

            if (guid != Guid.Empty)
            {
                // A guid that is already listed is ignored, so the same entry is never added
                // twice.
                if (!viewModel.MaterialGuids.Any(r => r == guid))
                {
                    await viewModel.ArticleViewModelsAdd(guid);
                }
            }
        }

        /// <summary>
        /// Handles the Completed event of the SearchEntry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void SearchEntry_Completed(object sender, EventArgs e)
        {
            await Search();
        }

        /// <summary>
        /// Handles the Clicked event of the SearchButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void SearchButton_Clicked(object sender, EventArgs e)
        {
            await Search();
        }

        /// <summary>
        /// Handles the Clicked event of the EditToolBarItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void EditToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                MaterialViewModel oldVm = (MaterialViewModel)MaterialList.SelectedItem;
                // The editor changes the row in place, so a refused quantity is put back.
                double oldQuantity = oldVm.Quantity;

                // Open Popup for Editing
                MaterialViewModel vm = await EditDetailPersMaterialPage.PushModalEditDetailPersMaterialPageAsync(this, oldVm);

                // if edited
                if(vm != null)
                {
                    bool allowEdit = false;

                    // Validate Stock
                    if (vm.Foreign)
                    {
                        Guid artGuid = Guid.Empty;

                        // if viewModel.ResultViewModel.SearchForType == SearchForType.Artikel
                        //    => Article is in ResultViewModel.Guid
                        if (viewModel.ResultViewModel.SearchForType == SearchForType.Artikel)
                        {
                            artGuid = viewModel.ResultViewModel.Guid;
                        }
                        else // article is in the edited viewmodel vm
                        {
                            // On a person or mandant page the row's PersonGuid holds the article
                            // guid, which is the opposite of what its name suggests.
                            artGuid = vm.PersonGuid;
                        }

                        object result = null;
                        // The stock is the sum over all rows of this article in syncMandantArtikel
                        // of dblAnzahl minus dblToPerson, so it is the quantity still free to hand
                        // out. If the lookup fails, allowEdit stays false and the edit is refused.
                        if (CxDatabase.DBLookup("sum(dblAnzahl - dblToPerson)", "syncMandantArtikel", string.Format("guidArtikel='{0}'", artGuid), out result))
                        {
                            // Total Stock
                            float stock = Convert.ToSingle(result);
                            // Requested quantity
                            double dblToPerson = vm.Quantity;

                            // 1. Get ToPerson of all Materials in List
                            // 2. remove old value from it
                            // 3. Add edited value to total ToPerson
                            // 4. Compare ToPerson to Stock
                            if (viewModel.ResultViewModel.SearchForType == SearchForType.Artikel)
                            {
                                // On an article page every row draws from the same article. The
                                // other rows' quantities are added to the edited one. For example,
                                // with a stock of 10 and other rows of 3 and 4, an edited 2 gives
                                // 9 and is allowed, while 4 gives 11 and is refused. On a person
                                // page each row is a different article, so only the edited
                                // quantity is compared.
                                foreach (MaterialViewModel selVm in viewModel.MaterialViewModels)
                                {
                                    if (vm.Guid != selVm.Guid)
                                    {
                                        dblToPerson += selVm.Quantity;
                                    }
                                }
                            }

                            if (dblToPerson <= stock)
                            {
                                allowEdit = true;
                            }
                        }
                    }
                    else // no fsynced material
                    {
                        allowEdit = true;
                    }

                    if(allowEdit)
                    {
                        // The index is read before Remove so the edited row goes back at the same
                        // position and the list order is kept.
                        int index = viewModel.MaterialViewModels.IndexOf(oldVm);

                        viewModel.MaterialViewModels.Remove(oldVm);
                        viewModel.MaterialViewModels.Insert(index, vm);
                    }
                    else
                    {
                        vm.Quantity = oldQuantity;
                        CxCommon.ShowInformation(AppResources.NotEnough4PersMaterialEditMessage);
                    }
                }

                EditToolBarItem.IsEnabled = false;
                DeleteToolBarItem.IsEnabled = false;

                // The highlight is stored only as BackgroundColor. It is cleared here because the
                // tap handler finds the previous selection by that colour.
                oldVm.BackgroundColor = Color.Transparent;
            }
            catch (Exception exc)
            { 
                CxCommon.HandleError(this, exc);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the DeleteToolBarItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DeleteToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                MaterialViewModel vm = (MaterialViewModel)MaterialList.SelectedItem;
                viewModel.MaterialViewModels.Remove(vm);
                // The guid is removed along with the row, so the duplicate check above allows the
                // entry to be added again.
                viewModel.MaterialGuids.Remove(vm.PersonGuid);

                EditToolBarItem.IsEnabled = false;
                DeleteToolBarItem.IsEnabled = false;
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }
    }
}
