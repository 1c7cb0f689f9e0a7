/*
 * A modal page lets the user pick a person, optionally after choosing a Mandant, and hands the
 * chosen Guid back to an awaiting caller through a TaskCompletionSource.
 * PushModalSelectPersonPageAsync creates the page, pushes it inside a NavigationPage and awaits
 * the task. OK completes the task with the selected entry's Guid or Guid.Empty; cancel, back and
 * Close complete it with Guid.Empty. On appearing, the page logs in if needed, then loads either
 * the Mandant list or the persons of a preset Mandant. Tapping selects one entry, double-tap or
 * Next drills from a Mandant into its persons, and First or Previous reload the Mandant list.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.ViewModels.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPersonPage : ContentPage
    {
        private SelectPersonPageViewModel viewModel;
        /// <summary>
        /// Completed once per page. OK uses SetResult, which throws if Close already completed it;
        /// that exception goes to HandleError.
        /// </summary>
        private TaskCompletionSource<Guid> taskCompletionSource;
        /// <summary>
        /// Flags value that is tested bitwise by isPersonAvailable.
        /// </summary>
        private SearchForType searchForType;
        /// <summary>
        /// Decides whether the remembered Mandant is preset and how OK interprets a non-person
        /// selection.
        /// </summary>
        private bool fromParent;

        /// <summary>
        /// The Mandant step exists only with more than one Mandant. With a count of 1 this is
        /// false, and persons load directly.
        /// </summary>
        private bool isMandantAvailable
        {
            get
            {
                return Services.MandantService.MandantCount > 1;
            }
        }

        /// <summary>
        /// Example: Person|Mandant gives true, while Mandant alone gives false, so person lists
        /// never load.
        /// </summary>
        private bool isPersonAvailable
        {
            get
            {
                return (searchForType & SearchForType.Person) == SearchForType.Person;
            }
        }

        /// <summary>
        /// The returned task stays pending until OK, cancel or back completes it, not when the push
        /// finishes.
        /// </summary>
        public static async Task<Guid> PushModalSelectPersonPageAsync(Page parentPage, SearchForType searchForType, bool fromParent = true)
        {
            var taskCompletionSource = new TaskCompletionSource<Guid>();
            var selectPersonPage = new SelectPersonPage(taskCompletionSource, searchForType, fromParent);
            await parentPage.Navigation.PushModalAsync(new NavigationPage(selectPersonPage));
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// The caller supplies the task. The preset Mandant Guid chosen below decides which branch
        /// OnAppearing takes.
        /// </summary>
        public SelectPersonPage(TaskCompletionSource<Guid> taskCompletionSource, SearchForType searchForType, bool fromParent = true)
        {
            this.taskCompletionSource = taskCompletionSource;
            this.searchForType = searchForType;
            this.fromParent = fromParent;
            InitializeComponent();
            BindingContext = viewModel = new SelectPersonPageViewModel();
            // Guid.Empty, used when not fromParent, makes OnAppearing show the Mandant list first
            // if several Mandanten exist.
            viewModel.PreviousSelectedResultViewModel.MandantViewModel = new MandantViewModel
            {
                Guid = fromParent ? App.PersonSelectedPersonMandantGuid : Guid.Empty
            };
        }

        /// <summary>
        /// Runs on every appearance of the page, so the list is reloaded each time.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                OKToolbarItem.IconImageSource = "check_white";

                FirstPageButton.ImageSource = "firstpage_white";
                PreviousButton.ImageSource = "arrowleft_24_white";
                NextButton.ImageSource = "arrowright_24_white";
            }
            // Login happens before any data is loaded.
            await Authenticate();
            // OK stays disabled until a tap selects an entry.
            OKToolbarItem.IsEnabled = false;
            // Example: with one Mandant and an empty Guid, the else branch loads persons with
            // Guid.Empty, and the label becomes "-".
            if (viewModel.PreviousSelectedResultViewModel.MandantViewModel.Guid.Equals(Guid.Empty) && isMandantAvailable)
            {
                await viewModel.LoadMandanten();
            }
            else
            {
                if (isPersonAvailable)
                {
                    await viewModel.LoadPersons(isMandantAvailable, viewModel.PreviousSelectedResultViewModel.MandantViewModel.Guid);
                    if (isMandantAvailable)
                    {
                        // With several Mandanten, the label shows the preset Mandant's name.
                        viewModel.Label = (await Services.MandantService.GetMandant(viewModel.PreviousSelectedResultViewModel.MandantViewModel.Guid)).Name;
                    }
                    else
                    {
                        viewModel.Label = "-";
                    }
                }
            }
        }

        private async Task Authenticate()
        {
            if (!App.IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
        }

        private async void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Set by ListViewItem_Tapped, which is also what enables this button.
                var selectedResultViewModel = (ResultViewModel)ResultViewModelListView.SelectedItem;
                // With fromParent, only a Person entry is returned; a client entry closes the page
                // as cancel does.
                if (fromParent)
                {
                    if (selectedResultViewModel.SearchForType == SearchForType.Person)
                    {
                        if (fromParent)
                        {
                            // Remembered so the next fromParent opening skips the Mandant list and
                            // goes straight to this Mandant's persons.
                            App.PersonSelectedPersonMandantGuid = selectedResultViewModel.MandantViewModel.Guid;
                        }
                        taskCompletionSource.SetResult(selectedResultViewModel.Guid);
                    }
                    else
                    {
                        taskCompletionSource.SetResult(Guid.Empty);
                    }
                }
                else
                {
                    // Either kind of entry is returned here. The stored type tells the caller
                    // whether the Guid is a person or a Mandant.
                    App.PersonSelectedSearchForType = selectedResultViewModel.SearchForType;
                    taskCompletionSource.SetResult(selectedResultViewModel.Guid);
                }
                // The page pops only after the result is set, and a failure in either step goes to
                // HandleError.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        public async void Close()
        {
            // Closing also pops the page. A second close, or one after OK, finds the task already
            // completed and does nothing.
            if (taskCompletionSource.TrySetResult(Guid.Empty))
                await Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            Close();
            // Returning true suppresses the default back navigation, so Close does the pop and the
            // caller's task still completes.
            return true;
        }

        private void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        private void ListViewItem_Tapped(object sender, EventArgs e)
        {
            try
            {
                // At most one entry carries SelectedColor, because each tap clears the previous
                // highlight before setting the new one.
                var selected = viewModel.ResultViewModels.Where(p => p.BackgroundColor == App.SelectedColor).FirstOrDefault();
                if (selected != null)
                {
                    selected.BackgroundColor = Color.Transparent;
                }
                var nextSelected = (ResultViewModel)((Grid)sender).BindingContext;
                if (nextSelected != null)
                {
                    nextSelected.BackgroundColor = App.SelectedColor;
                }
                ResultViewModelListView.SelectedItem = nextSelected;
                // Next is shown for a Mandant entry but is not hidden again here when a person is
                // tapped.
                if (nextSelected.SearchForType == SearchForType.Mandant)
                {
                    viewModel.IsNextButtonVisible = true;
                }
                OKToolbarItem.IsEnabled = true;
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async void ListViewItem_DoubleTapped(object sender, EventArgs e)
        {
            try
            {
                var listViewItem = (ResultViewModel)((Grid)sender).BindingContext;
                if (listViewItem.SearchForType == SearchForType.Mandant)
                {
                    await LoadNextPage(listViewItem);
                }
                else
                {
                    // On Android, the tap handler runs first so that SelectedItem and the OK state
                    // are set before OK is invoked.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        ListViewItem_Tapped(sender, e);
                    }
                    // OK is invoked only if a selection enabled it.
                    if (OKToolbarItem.IsEnabled)
                    {
                        OKToolbarItem_Clicked(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Previous has no history and simply returns to the Mandant list, as First does.
        /// </summary>
        private async void PreviousButton_Clicked(object sender, EventArgs e)
        {
            await LoadFirstPage();
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var selectedItem = (ResultViewModel)ResultViewModelListView.SelectedItem;
                await LoadNextPage(selectedItem);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async void FirstPageButton_Clicked(object sender, EventArgs e)
        {
            await LoadFirstPage();
        }

        private async Task LoadFirstPage()
        {
            try
            {
                // OK is disabled even when nothing reloads, as with a single Mandant.
                OKToolbarItem.IsEnabled = false;
                if (isMandantAvailable)
                {
                    await viewModel.LoadMandanten();
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async Task LoadNextPage(ResultViewModel selectedItem)
        {
            try
            {
                OKToolbarItem.IsEnabled = false;
                if (selectedItem != null)
                {
                    // When the list is not showing Mandanten, moving on means going back to the
                    // Mandant list.
                    if (!viewModel.ShowMandant)
                    {
                        if (isMandantAvailable)
                        {
                            await viewModel.LoadMandanten();
                        }
                    }
                    else
                    {
                        if (isPersonAvailable)
                        {
                            // While Mandanten are shown, the selected entry's Guid is the Mandant
                            // whose persons are loaded, and its Label becomes the page label.
                            var mandantGuid = selectedItem.Guid;
                            await viewModel.LoadPersons(isMandantAvailable, mandantGuid);
                            viewModel.Label = selectedItem.Label;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }
    }
}
