/*
 * A modal page lists the material entries passed in for one result and lets the user set shared
 * issue and return dates and a remark for them, or open a single entry for detailed editing. The
 * constructor resets each entry's selection and colour, adds it to the view model, passes its
 * dates to the view model and works out a common remark. In Title mode every control is read-only.
 * Otherwise tapping a row highlights it and enables the edit button, which opens a detail page and
 * puts the edited copy in the row's place. OK saves through the view model, sends a "popped"
 * message and closes the page.
 */
using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using mFAP.ViewModels;
using mFAP.ViewModels.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPersMaterialPage : ContentPage
    {
        /// <summary>
        /// Chosen at construction; Title makes the page read-only and keeps row taps from
        /// highlighting or enabling edit.
        /// </summary>
        private DisplayMode displayMode;
        /// <summary>
        /// Also the page's BindingContext, so the XAML bindings read and write this instance.
        /// </summary>
        private EditPersMaterialPageViewModel viewModel;
        public EditPersMaterialPage(ResultViewModel resultViewModel,
                                    System.Collections.Generic.List<MaterialViewModel> materialViewModels,
                                    DisplayMode _displayMode)
        {
            displayMode = _displayMode;
            InitializeComponent();
            this.BindingContext = viewModel = new EditPersMaterialPageViewModel();
            viewModel.ResultViewModel = resultViewModel;

            // The remark shown is the one every entry shares, or empty if any differ. For remarks
            // "A", "A", "B" it becomes "A", stays "A", then turns empty, and isBreak stops any
            // further comparison.
            bool isBreak = false;
            bool first = true;

            foreach (MaterialViewModel materialViewModel in materialViewModels)
            {
                materialViewModel.IsSelected = false;
                materialViewModel.BackgroundColor = App.BackgroundColor;
                viewModel.MaterialViewModels.Add(materialViewModel);
                viewModel.SetDateAusgabe(materialViewModel.DateOfIssue);
                viewModel.SetDateRueckgabe(materialViewModel.DateOfReturn);
                if (isBreak == false)
                {
                    if (first == false && viewModel.Remark != materialViewModel.Remark)
                    {
                        isBreak = true;
                        viewModel.Remark = string.Empty;
                    }
                    else
                    {
                        viewModel.Remark = materialViewModel.Remark;
                    }
                    first = false;
                };
            }

            // A return date still holding the SQL "none" value, with its field disabled, is shown
            // as the current time instead.
            if (Service.IsSQLDateNone(viewModel.DateOfReturn) == true && viewModel.DateOfReturnIsEnabled == false)
                viewModel.DateOfReturn = DateTime.Now;

            // Editable by default; Title mode below turns it off again.
            viewModel.RemarkIsEnabled = true;
            if (displayMode == DisplayMode.Title)
            {
                Title = AppResources.EditPersMaterialPageTitleOpen;
                viewModel.DateOfIssueCheckBoxIsEnabled = false;
                viewModel.DateOfReturnCheckBoxIsEnabled = false;
                viewModel.DateOfIssueIsEnabled = false;
                viewModel.DateOfReturnIsEnabled = false;
                viewModel.RemarkIsEnabled = false;
                OKToolbarItem.IsEnabled = false;
            }
            else
            {
                // Entries drawn in the foreign-article colour are forced unselected with the plain
                // background.
                foreach (MaterialViewModel mvm in viewModel.MaterialViewModels)
                {
                    if (mvm.ForegroundColor == App.ForeignArtikelColor)
                    {
                        mvm.IsSelected = false;
                        mvm.BackgroundColor = App.BackgroundColor;
                    }
                }

                if (viewModel.MaterialViewModels.Any(p => p.IsSelected == false))
                    EditToolBarItem.IsEnabled = false;
            }
            // The edit button always starts disabled, whatever the checks above decided; only a
            // row tap in a non-Title mode enables it.
            EditToolBarItem.IsEnabled = false;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                EditToolBarItem.IconImageSource = "pencil_white";
                OKToolbarItem.IconImageSource = "check_white";
            }
            // Runs after the icons are set and prompts for login if no user is logged in.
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
            Close();
            // Returning true consumes the hardware back press, so the page closes only through its
            // own modal pop.
            return true;
        }
        private void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                viewModel.SaveAsync();
                // Subscribers listening for "popped" from this page type are notified before the
                // page closes.
                MessagingCenter.Send(this, "popped");
                Close();
            }
            catch (Exception exception)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, exception);
            }

        }

        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        private async void EditToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Relies on a row having been tapped first, since only a tap enables this button.
                MaterialViewModel materialViewModel = (MaterialViewModel)MaterialList.SelectedItem;
                MaterialViewModel? editedMaterialViewModel = await EditDetailPersMaterialPage.PushModalEditDetailPersMaterialPageAsync(this, materialViewModel);
                // A null result from the detail page leaves the list unchanged.
                if (editedMaterialViewModel != null)
                {
                    // The edited copy goes in at the same index, so the list order is preserved.
                    var index = viewModel.MaterialViewModels.IndexOf(materialViewModel);
                    viewModel.MaterialViewModels.Remove(materialViewModel);
                    viewModel.MaterialViewModels.Insert(index, editedMaterialViewModel);
                }
                EditToolBarItem.IsEnabled = false;
                // The highlight is cleared on the original object, which is no longer in the list
                // if it was replaced.
                materialViewModel.BackgroundColor = App.BackgroundColor;
            }
            catch (Exception exception)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, exception);
            }

        }

        private void MaterialList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (displayMode != DisplayMode.Title)
                {
                    // Only one row stays highlighted: the previously highlighted row goes
                    // transparent before the tapped row is coloured.
                    MaterialViewModel? mvm = viewModel.MaterialViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();
                    if (mvm != null)
                        mvm.BackgroundColor = Color.Transparent;
                    ((MaterialViewModel)MaterialList.SelectedItem).BackgroundColor = App.SelectedColor;
                }
                EditToolBarItem.IsEnabled = displayMode != DisplayMode.Title;
            }
            catch (Exception exception)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, exception);
            }

        }
    }
}
