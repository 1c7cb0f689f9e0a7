/*
 * Loads one person's data for a data page. The caller sets PersonViewModel with the person's Guid;
 * Load then fetches the data for that Guid and replaces PersonViewModel with a view model built
 * from the result, showing a loading indicator meanwhile.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;

using mFAP.Services;
using mFAP.ViewModels.Common;

using System;
using System.Threading.Tasks;

namespace mFAP.ViewModels.Person
{
    public class DataPageViewModel : BaseViewModel
    {
        private string searchValue;
        private PersonViewModel personViewModel;

        public DataPageViewModel()
        {
            PersonViewModel = new PersonViewModel();
        }

        public string SearchValue
        {
            set
            {
                SetProperty(ref searchValue, value);
            }
            get
            {
                return searchValue;
            }
        }

        public PersonViewModel PersonViewModel
        {
            set
            {
                SetProperty(ref personViewModel, value);
            }
            get
            {
                return personViewModel;
            }
        }

        public async Task Load()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                var person = await PersonService.GetPersonDataAsync(PersonViewModel.Guid);
                // Replaced whole rather than updated field by field. If the fetch throws, the
                // previous PersonViewModel stays and the error goes to CxCommon.HandleError.
                PersonViewModel = new PersonViewModel(person);
            }
            catch (Exception e)
            {
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
