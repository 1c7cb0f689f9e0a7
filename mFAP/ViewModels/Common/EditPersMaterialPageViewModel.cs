/*
 * Backs a page for editing the issue and return of personal material. It holds the issue and
 * return dates with their enabled and checkbox flags, a remark whose read-only state and color
 * follow its enabled flag, the material list and a result. SetDateAusgabe and SetDateRueckgabe
 * either adopt a given date or reset to today. SaveAsync hands the whole view model to
 * MaterialService.Update behind a loading indicator.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace mFAP.ViewModels.Common
{
    public class EditPersMaterialPageViewModel : BaseViewModel
    {
        public EditPersMaterialPageViewModel()
        {
            // Both dates start at the current time. The SetDate methods treat "date is today" as
            // the sign that no date has been adopted yet.
            DateOfIssue = DateTime.Now;
            DateOfReturn = DateTime.Now;
            MaterialViewModels = new ObservableCollection<MaterialViewModel>();
        }

        #region Properties
        DateTime dateOfIssue;
        DateTime dateOfReturn;
        bool dateOfIssueIsEnabled;
        bool dateOfReturnIsEnabled;
        bool dateOfIssueCheckBoxIsEnabled;
        bool dateOfReturnCheckBoxIsEnabled;
        string remark;

        bool remarkIsEnabled;
        bool remarkIsReadOnly;
        Color remarkTextColor;

        mFAP.ViewModels.Common.ResultViewModel resultViewModel;

        public DateTime DateOfIssue
        {
            get => dateOfIssue;
            set => SetProperty(ref dateOfIssue, value);
        }
        public DateTime DateOfReturn
        {
            get => dateOfReturn;
            set => SetProperty(ref dateOfReturn, value);
        }
        public bool DateOfIssueIsEnabled
        {
            get => dateOfIssueIsEnabled;
            set => SetProperty(ref dateOfIssueIsEnabled, value);
        }
        public bool DateOfReturnIsEnabled
        {
            get => dateOfReturnIsEnabled;
            set => SetProperty(ref dateOfReturnIsEnabled, value);
        }
        public bool DateOfIssueCheckBoxIsEnabled
        {
            get => dateOfIssueCheckBoxIsEnabled;
            set => SetProperty(ref dateOfIssueCheckBoxIsEnabled, value);
        }
        public bool DateOfReturnCheckBoxIsEnabled
        {
            get => dateOfReturnCheckBoxIsEnabled;
            set => SetProperty(ref dateOfReturnCheckBoxIsEnabled, value);
        }
        public string Remark
        {
            get => remark;
            set => SetProperty(ref remark, value);
        }
        public bool RemarkIsEnabled
        {
            get => remarkIsEnabled;
            set
            {
                // The flag is stored first, then the read-only state and color are set together
                // from it. Their setters are private, so this is the only path that changes them.
                SetProperty(ref remarkIsEnabled, value);
                RemarkIsReadOnly = !value;
                RemarkTextColor = value ? App.TextColor : App.DisabledColor;
            }
        }
        public bool RemarkIsReadOnly
        {
            get => remarkIsReadOnly;
            private set => SetProperty(ref remarkIsReadOnly, value);
        }
        public Color RemarkTextColor
        {
            get => remarkTextColor;
            private set => SetProperty(ref remarkTextColor, value);
        }

        public ResultViewModel ResultViewModel
        {
            get => resultViewModel;
            set => SetProperty(ref resultViewModel, value);
        }

        public ObservableCollection<MaterialViewModel> MaterialViewModels { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// If the issue date is still today, the given date is adopted and the field enabled. If it
        /// holds a different date, it is reset to now and disabled. If it already equals the given
        /// date, only the checkbox line runs. Example: issue date today, call with date D, and it
        /// becomes D and enabled. A call with another date E then resets it to today and disables
        /// it.
        /// </summary>
        public void SetDateAusgabe(DateTime date)
        {
            if (DateOfIssue.Date == DateTime.Now.Date)
            {
                DateOfIssue = date;
                DateOfIssueIsEnabled = true;
            }
            else if (DateOfIssue.Date != date.Date)
            {
                DateOfIssue = DateTime.Now;
                DateOfIssueIsEnabled = false;
            }

            // The checkbox becomes enabled after every call, whichever branch ran.
            DateOfIssueCheckBoxIsEnabled = true;
        }
        public void SetDateRueckgabe(DateTime date)
        {
            if (DateOfReturn.Date == DateTime.Now.Date)
            {
                DateOfReturn = date;
                // A date that Service.IsSQLDateNone reports as none is still adopted, but the
                // return field stays disabled.
                if (Service.IsSQLDateNone(DateOfReturn))
                    DateOfReturnIsEnabled = false;
                else
                    DateOfReturnIsEnabled = true;
            }
            else if (DateOfReturn.Date != date.Date)
            {
                DateOfReturn = DateTime.Now;
                DateOfReturnIsEnabled = false;
            }

            DateOfReturnCheckBoxIsEnabled = true;
        }
        /// <summary>
        /// Runs synchronously: MaterialService.Update receives this view model, and any exception
        /// goes to CxCommon.HandleError. The finally block hides the loading indicator on success
        /// and on error.
        /// </summary>
        public void SaveAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                MaterialService.Update(this);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion
    }
}
