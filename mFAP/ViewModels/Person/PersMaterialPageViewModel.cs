/*
 * Lists and deletes the materials assigned to one person. LoadHeader resolves the person from
 * App.PersonSelectedGuid. LoadPersArticles fetches that person's materials by PersonViewModel.Guid
 * and wraps each with the theme's icon list. DeletePersArticlesAsync removes the selected entries
 * after a confirmation. LoadHeader should therefore finish before LoadPersArticles, or the list is
 * fetched for the previous or empty person.
 */
using Acr.UserDialogs;

using ObvaZo.Mobile.CxPool;

using mFAP.Classes;
using mFAP.Models;
using mFAP.Resx;
using mFAP.Services;
using mFAP.ViewModels.Common;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace mFAP.ViewModels.Person
{
    public class PersMaterialPageViewModel : BaseViewModel
    {
        private PersonViewModel personViewModel;
        private string searchValue;
        private uint secRightSelected;
        private uint secRightMaterial;

        public PersMaterialPageViewModel()
        {
            PersonViewModel = new PersonViewModel();
            MaterialViewModels = new ObservableCollection<MaterialViewModel>();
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

        public uint SecRightSelected
        {
            set
            {
                SetProperty(ref secRightSelected, value);
            }
            get
            {
                return secRightSelected;
            }
        }

        public uint SecRightMaterial
        {
            set
            {
                SetProperty(ref secRightMaterial, value);
            }
            get
            {
                return secRightMaterial;
            }
        }

        /// <summary>
        /// Icon names in a fixed order that MaterialViewModel indexes into. Both theme lists have
        /// nine entries, and "item" is the same in both. The getter builds a new list on every
        /// read.
        /// </summary>
        public List<string> Images
        {
            get
            {
                return App.IsDarkTheme ? new List<string>() { "root_white", "item", "item_consumable_white", "item_box_white", "item_stk_white", "item_fahrzeug_white", "item_gebaude_white", "personicon_white", "mandant_white" } : new List<string>() { "root", "item", "item_consumable", "item_box", "item_stk", "item_fahrzeug", "item_gebaude", "personicon", "mandant" };
            }
        }

        public ObservableCollection<MaterialViewModel> MaterialViewModels { get; set; }

        public async Task LoadHeader()
        {
            try
            {
                // Guid.Empty means no person is selected, which resets the header to an empty
                // person view model. This method shows no loading indicator.
                if (App.PersonSelectedGuid != Guid.Empty)
                {
                    var person = await PersonService.GetPerson(App.PersonSelectedGuid);
                    PersonViewModel = new PersonViewModel(person);
                }
                else
                    PersonViewModel = new PersonViewModel();
            }
            catch (System.Exception e)
            {
                CxCommon.HandleError(this, e);
            }
        }

        public async Task LoadPersArticles()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                MaterialViewModels.Clear();

                (await MaterialService.GetMaterialsOfPerson(PersonViewModel.Guid)).ToList().ForEach(a =>
                {
                    // Images is read once per item, so each material receives its own newly built
                    // list.
                    MaterialViewModels.Add(new MaterialViewModel(a, Images));
                });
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

        public async Task DeletePersArticlesAsync()
        {
            try
            {
                // Nothing is deleted unless the user confirms the question.
                if (await CxCommon.ShowQuestion(AppResources.DeleteMessage))
                {
                    // ToList takes a snapshot of the selected items first, because removing from
                    // MaterialViewModels while enumerating the live Where query would throw
                    // InvalidOperationException. With nothing selected, the loop does nothing.
                    foreach (var materialViewModel in MaterialViewModels.Where(p => p.IsSelected).ToList())
                    {
                        // The service deletion for an entry is issued before its row leaves the
                        // list.
                        MaterialService.DeleteMaterialOfPerson(materialViewModel.Guid);
                        MaterialViewModels.Remove(materialViewModel);
                    }
                }
            }
            catch (Exception e)
            {
                CxCommon.HandleError(this, e);
            }
        }
    }
}
