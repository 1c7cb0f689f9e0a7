/*
 * Fills one shared ResultViewModels list with either mandanten or the persons of one mandant. The
 * page switches modes by calling LoadMandanten or LoadPersons, and each call changes the flags
 * that show the paging buttons and the mandant view. Both loaders follow the same pattern. They
 * show a loading dialog, clear the list, await MandantService and wrap each result in a
 * ResultViewModel. Errors go to CxCommon.HandleError, and the dialog is hidden in finally.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace mFAP.ViewModels.Common
{
    public class SelectPersonPageViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// The constructor sets this to an empty ResultViewModel instead of null, and neither
        /// loader changes it.
        /// </summary>
        ResultViewModel previousSelectedResultViewModel;
        /// <summary>
        /// Starts true, LoadMandanten sets it to true and LoadPersons sets it to false.
        /// </summary>
        bool showMandant = true;
        bool isFirstPageButtonVisible;
        bool isPreviousButtonVisible;
        bool isNextButtonVisible;
        string label;
        #endregion

        #region Properties
        public ResultViewModel PreviousSelectedResultViewModel { get => previousSelectedResultViewModel; set => SetProperty(ref previousSelectedResultViewModel, value); }
        public bool ShowMandant { get => showMandant; set => SetProperty(ref showMandant, value); }
        public bool IsFirstPageButtonVisible { get => isFirstPageButtonVisible; set => SetProperty(ref isFirstPageButtonVisible, value); }
        public bool IsPreviousButtonVisible { get => isPreviousButtonVisible; set => SetProperty(ref isPreviousButtonVisible, value); }
        public bool IsNextButtonVisible { get => isNextButtonVisible; set => SetProperty(ref isNextButtonVisible, value); }
        public string Label { get => label; set => SetProperty(ref label, value); }
        /// <summary>
        /// The instance is created once in the constructor and then only cleared and refilled, so
        /// views bound to it keep the same collection.
        /// </summary>
        public ObservableCollection<ResultViewModel> ResultViewModels { get; set; }
        #endregion

        public SelectPersonPageViewModel()
        {
            previousSelectedResultViewModel = new ResultViewModel();
            ResultViewModels = new ObservableCollection<ResultViewModel>();
        }

        /// <summary>
        /// isMandantAvailable is passed to the service and also controls the buttons: true shows
        /// first-page and previous, false hides both.
        /// </summary>
        public async Task LoadPersons(bool isMandantAvailable, Guid mandantGuid)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Clearing before the await keeps old entries out of the new result set.
                ResultViewModels.Clear();

                IsFirstPageButtonVisible = isMandantAvailable;
                IsPreviousButtonVisible = isMandantAvailable;
                // Only this loader resets IsNextButtonVisible; LoadMandanten leaves it as it was.
                IsNextButtonVisible = false;
                ShowMandant = false;

                // Items are added one at a time, so the ObservableCollection raises a change for
                // each person.
                foreach (var person in await MandantService.GetPersonsAsync(mandantGuid, isMandantAvailable))
                {
                    ResultViewModels.Add(new ResultViewModel(person));
                }
            }
            catch (Exception exc)
            {
                // If the service fails partway, the list may keep whatever was added before the
                // exception.
                CxCommon.HandleError(this, exc);
            }
            finally
            {
                // Running in finally hides the dialog on success and on error alike.
                UserDialogs.Instance.HideLoading();
            }
        }

        public async Task LoadMandanten()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                ResultViewModels.Clear();
                // Label is cleared only here; LoadPersons does not touch it.
                Label = string.Empty;
                IsFirstPageButtonVisible = false;
                IsPreviousButtonVisible = false;
                ShowMandant = true;

                // The service is called with an empty string argument.
                foreach (var mandant in await MandantService.GetMandantenAsync(""))
                {
                    ResultViewModels.Add(new ResultViewModel(mandant));
                }
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
