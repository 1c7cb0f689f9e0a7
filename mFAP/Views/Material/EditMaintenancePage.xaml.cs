/*
 * A modal page for viewing, adding or editing one maintenance record of the currently selected
 * material article. The constructor builds the view model, loads it only when an article is
 * selected, and uses the display mode to set the title and whether the page can be edited. Three
 * panels (data, details and checklist) are switched by visibility and colour flags on the view
 * model. Checklist rows are highlighted by tapping and edited in a second modal page. Their
 * statuses drive the finish-all checkbox, which in turn sets the maintenance status. OK saves the
 * record unless the page is read-only, then sends "popped" and closes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using mFAP.ViewModels.Material;
using mFAP.Models;
using ObvaZo.Mobile.CxPool;

namespace mFAP.Views.Material
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditMaintenancePage : ContentPage
    {
        /// <summary>
        /// This is the single instance the XAML binds to, and every handler below reads and changes
        /// it.
        /// </summary>
        readonly EditMaintenancePageViewModel viewModel;
        /// <summary>
        /// Fixed at construction. Open makes the page read-only: saving is skipped, the OK item is
        /// disabled, and tapping a row never enables checklist editing.
        /// </summary>
        readonly DisplayMode displayMode;

        public EditMaintenancePage(Guid maintenanceGuid, Guid maintenancePlanGuid, DisplayMode _displayMode)
        {
            displayMode = _displayMode;

            InitializeComponent();

            // Assigned to both so that the handlers change the same object the bindings show.
            BindingContext = viewModel = new EditMaintenancePageViewModel();

            // The page starts on the data panel, the same state DataTabButton_Clicked sets.
            viewModel.DataTabIsVisible = true;
            viewModel.DetailsTabIsVisible = false;
            viewModel.ChecklistTabIsVisible = false;

            viewModel.DataTabTextColor = App.SelectedColor;
            viewModel.DetailsTabTextColor = App.DisabledColor;
            viewModel.ChecklistTabTextColor = App.DisabledColor;

            // Without a selected article nothing is loaded, and Title and IsEnabled keep whatever
            // values the view model starts with.
            if (App.MaterialSelectedArticleGuid != Guid.Empty)
            {
                viewModel.ArticleViewModel = new ViewModels.Common.ArticleViewModel
                {
                    Guid = App.MaterialSelectedArticleGuid
                };

                viewModel.MaintenanceViewModel = new ViewModels.MaintenanceViewModel
                {
                    Guid = maintenanceGuid,
                    MaintenanceplanViewModel = new ViewModels.Common.MaintenanceplanViewModel { Guid = maintenancePlanGuid },
                };
                // Called only after the article, maintenance and maintenance-plan Guids have all
                // been assigned.
                viewModel.Load();

                if (displayMode == DisplayMode.Open)
                {
                    viewModel.Title = Resx.AppResources.EditMaintenancePageOpen;
                    viewModel.IsEnabled = false;
                    // The OK item is disabled as well, although OKToolbarItem_Clicked also skips
                    // saving in Open mode.
                    OKToolbarItem.IsEnabled = false;
                }
                else if (displayMode == DisplayMode.Add)
                {
                    viewModel.Title = Resx.AppResources.EditMaintenancePageAdd;
                    viewModel.IsEnabled = true;
                }
                else
                {
                    viewModel.Title = Resx.AppResources.EditMaintenancePageEdit;
                    viewModel.IsEnabled = true;
                }
            }

            // Starts disabled in every mode. Only ListViewItem_Tapped enables it, and only outside
            // Open mode, so a double tap cannot open the checklist editor until a row has been
            // tapped.
            EditChecklistButton.IsEnabled = false;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Swaps the toolbar icons for white variants on a dark theme.
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                OKToolbarItem.IconImageSource = "check_white";
            }

            // Runs on every appearance, so the login prompt shows again if the user is logged out
            // when the page returns to view.
            await Authenticate();
        }

        async Task Authenticate()
        {
            if (!App.IsUserLoggedIn)
                await AppShell.LoginAsync();
        }

        async void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // In Open mode nothing is saved, but the message and the close still happen.
                if (displayMode != DisplayMode.Open)
                    await viewModel.SaveAsync();

                // Send a signal
                MessagingCenter.Send(this, "popped");

                Close();
            }
            catch (Exception ex)
            {
                // If saving throws, Close is skipped and the page stays open.
                CxCommon.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Close this modal and pop the stack.
        /// </summary>
        public async void Close()
        {
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so only Close pops the modal.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Close();

            // Don't call when handled
            return true;
        }

        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each tab handler shows one panel and colours its button as selected and the other two as
        /// disabled.
        /// </summary>
        private void DataTabButton_Clicked(object sender, EventArgs e)
        {
            viewModel.DataTabIsVisible = true;
            viewModel.DetailsTabIsVisible = false;
            viewModel.ChecklistTabIsVisible = false;

            viewModel.DataTabTextColor = App.SelectedColor;
            viewModel.DetailsTabTextColor = App.DisabledColor;
            viewModel.ChecklistTabTextColor = App.DisabledColor;
        }

        private void DetailsTabButton_Clicked(object sender, EventArgs e)
        {
            viewModel.DataTabIsVisible = false;
            viewModel.DetailsTabIsVisible = true;
            viewModel.ChecklistTabIsVisible = false;

            viewModel.DataTabTextColor = App.DisabledColor;
            viewModel.DetailsTabTextColor = App.SelectedColor;
            viewModel.ChecklistTabTextColor = App.DisabledColor;
        }

        private void ChecklistTabButton_Clicked(object sender, EventArgs e)
        {
            viewModel.DataTabIsVisible = false;
            viewModel.DetailsTabIsVisible = false;
            viewModel.ChecklistTabIsVisible = true;

            viewModel.DataTabTextColor = App.DisabledColor;
            viewModel.DetailsTabTextColor = App.DisabledColor;
            viewModel.ChecklistTabTextColor = App.SelectedColor;
        }

        private async void EditChecklistButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // This is the row that ListViewItem_Tapped stored as the list's SelectedItem.
                var item = (ViewModels.Wartungsplan.ChecklistViewModel)ChecklistsViewModelListView.SelectedItem;

                var editChecklist = await EditChecklistPage.PushModalEditChecklistPageAsync
                        (this, viewModel.MaintenanceViewModel, item);
                // A null result leaves the maintenance record and the row unchanged.
                if (editChecklist != null)
                {
                    viewModel.MaintenanceViewModel.Remark = editChecklist.MaintenanceRemark;
                    item.Text = editChecklist.Text;

                    if (editChecklist.CheckMode == true)
                    {
                        item.MaintenanceCheckStatus = editChecklist.MaintenanceCheckStatus;
                        // The icon index is the status's numeric value plus 2. For example, a
                        // status with value 1 gives index 3, which then selects the image from
                        // Images.
                        item.IconIndex = (int)editChecklist.MaintenanceCheckStatus + 2;
                        item.ImageSource = viewModel.Images[item.IconIndex];

                        // Rows with IconIndex 1 are ignored. If any other row is
                        // Nok_Finished_ByUser or Nok_Pending, finish-all is unchecked; otherwise
                        // it is checked.
                        if (viewModel.ChecklistViewModels
                            .Where(c => c.IconIndex != 1)
                            .Any(c => c.MaintenanceCheckStatus == MaintenanceCheckStatus.Nok_Finished_ByUser || 
                                      c.MaintenanceCheckStatus == MaintenanceCheckStatus.Nok_Pending))
                        {
                            viewModel.FinishAllChecklistIsChecked = false;
                        }
                        else
                        {
                            viewModel.FinishAllChecklistIsChecked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private void ListViewItem_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (displayMode != DisplayMode.Open)
                {
                    // The previously highlighted row is found by its background colour and reset,
                    // so that only one row stays highlighted.
                    var oldSelectedItem = viewModel.ChecklistViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();
                    if (oldSelectedItem != null)
                        oldSelectedItem.BackgroundColor = Color.Transparent;

                    var selectedItem = (ViewModels.Wartungsplan.ChecklistViewModel)((Grid)sender).BindingContext;
                    if (selectedItem != null)
                        selectedItem.BackgroundColor = App.SelectedColor;
                    // Keeps the list's SelectedItem in step, because EditChecklistButton_Clicked
                    // reads the row from there.
                    ChecklistsViewModelListView.SelectedItem = selectedItem;

                    // Enabled both on the view model and directly on the button, since
                    // EditChecklistButton.IsEnabled is what ListViewItem_DoubleTapped checks.
                    viewModel.EditChecklistButtonIsEnabled = true;
                    EditChecklistButton.IsEnabled = true;
                    viewModel.EditChecklistButtonImageSource = App.IsDarkTheme ? "pencil_24_white" : "pencil_24";
                }
                else
                {
                    ((ViewModels.Wartungsplan.ChecklistViewModel)((Grid)sender).BindingContext).BackgroundColor = App.BackgroundColor;
                }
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
                // On Android the tap handler runs first, so the double-tapped row is selected
                // before editing.
                if (Device.RuntimePlatform == Device.Android)
                    ListViewItem_Tapped(sender, e);

                // Editing opens only if a tap outside Open mode has already enabled the button.
                if (EditChecklistButton.IsEnabled)
                    EditChecklistButton_Clicked(sender, e);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // When checked, every row whose IconIndex is not 1, 5 or 3 is set to index 3 and
            // Ok_Finished, and the maintenance becomes Finished. The rows are copied with ToList
            // before they are changed. Unchecking only sets the maintenance to Working and leaves
            // the rows alone.
            if (viewModel.FinishAllChecklistIsChecked)
            {
                foreach (var item in viewModel.ChecklistViewModels
                    .Where(c => c.IconIndex != 1 && 
                                c.IconIndex != 5 &&
                                c.IconIndex != 3)
                    .ToList())
                {
                    item.IconIndex = 3;
                    item.MaintenanceCheckStatus = MaintenanceCheckStatus.Ok_Finished;
                    item.ImageSource = viewModel.Images[item.IconIndex];
                }

                viewModel.MaintenanceViewModel.MaintenanceStatus = MaintenanceStatus.Finished;
            }
            else
            {
                viewModel.MaintenanceViewModel.MaintenanceStatus = MaintenanceStatus.Working;
            }
        }
    }
}
