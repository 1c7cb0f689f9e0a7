/*
 * Lists and deletes the assignments of one article to persons and mandants. The caller sets
 * ArticleViewModel, and LoadPersMaterial fetches every material record for its Guid, wrapping each
 * with the theme's icon list. After confirmation, DeletePersMaterialsAsync deletes each selected
 * entry through the service call that matches its SearchForType. IsPersMaterialAvailable is
 * refreshed only by deletion, not by loading.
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

namespace mFAP.ViewModels.PersonMaterial
{
    public class PersonMaterialPageViewModel : BaseViewModel
    {
        private ArticleViewModel articleViewModel;
        private string searchValue;
        private uint secRightSelected;
        private uint secRightMaterial;
        /// <summary>
        /// Holds the result of MaterialService.IsPersMaterialAvailable for the current article. It
        /// stays false until a deletion sets it.
        /// </summary>
        private bool isPersMaterialAvailable;

        public PersonMaterialPageViewModel()
        {
            ArticleViewModel = new ArticleViewModel();
            MaterialViewModels = new ObservableCollection<MaterialViewModel>();
        }

        public ArticleViewModel ArticleViewModel
        {
            set
            {
                SetProperty(ref articleViewModel, value);
            }
            get
            {
                return articleViewModel;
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

        public bool IsPersMaterialAvailable
        {
            set
            {
                SetProperty(ref isPersMaterialAvailable, value);
            }
            get
            {
                return isPersMaterialAvailable;
            }
        }

        public List<string> Images
        {
            get
            {
                // Nine icon names in an order that MaterialViewModel indexes into. A new list is
                // built on each read, so each item built in LoadPersMaterial gets its own.
                return App.IsDarkTheme ? new List<string>() { "root_white", "item", "item_consumable_white", "item_box_white", "item_stk_white", "item_fahrzeug_white", "item_gebaude_white", "personicon_white", "mandant_white" } : new List<string>() { "root", "item", "item_consumable", "item_box", "item_stk", "item_fahrzeug", "item_gebaude", "personicon", "mandant" };
            }
        }

        public ObservableCollection<MaterialViewModel> MaterialViewModels { get; set; }

        public async Task LoadPersMaterial()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // Clearing first and adding in place keeps the bound collection instance. On
                // failure the list stays empty.
                MaterialViewModels.Clear();

                (await MaterialService.GetMaterialsOfArticle(ArticleViewModel.Guid)).ToList().ForEach(a =>
                {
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

        public async Task DeletePersMaterialsAsync()
        {
            try
            {
                if (await CxCommon.ShowQuestion(AppResources.DeleteMessage))
                {
                    // The snapshot lets the loop remove items from the very collection it filtered
                    // without an enumeration error.
                    foreach (var materialViewModel in MaterialViewModels.Where(p => p.IsSelected).ToList())
                    {
                        // Person entries go to DeleteMaterialOfPerson and Mandant entries to
                        // DeleteMaterialOfMandant. An entry of any other type is removed from the
                        // list with no service call.
                        if (materialViewModel.SearchForType == SearchForType.Person)
                        {
                            MaterialService.DeleteMaterialOfPerson(materialViewModel.Guid);
                        }
                        else if (materialViewModel.SearchForType == SearchForType.Mandant)
                        {
                            MaterialService.DeleteMaterialOfMandant(materialViewModel.Guid);
                        }

                        MaterialViewModels.Remove(materialViewModel);

                        // Recomputed after each removal, so the value left after the last selected
                        // entry is the one that remains. With nothing selected, it is not touched.
                        IsPersMaterialAvailable = MaterialService.IsPersMaterialAvailable(ArticleViewModel.Guid);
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
