/*
 * Runs a text search across articles, persons, Mandants and maintenance plans and gathers all hits
 * in one result collection. LoadSearchResultViewModels clears the collection, tests the
 * SearchForType argument flag by flag, and queries each selected service with SearchValue. Each
 * hit is wrapped in a ResultViewModel. Hits are appended in a fixed order: articles, persons,
 * Mandants, then maintenance plans. Errors go to CxCommon.HandleError, and the loading indicator
 * is hidden in every case.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace mFAP.ViewModels.Common
{
    public class SearchPageViewModel : BaseViewModel
    {
        string searchValue;

        public SearchPageViewModel()
        {
            SearchResultViewModels = new ObservableCollection<ResultViewModel>();
        }

        public string SearchValue { get => searchValue; set => SetProperty(ref searchValue, value); }
        public ObservableCollection<ResultViewModel> SearchResultViewModels { get; set; }

        // das sind die Material-Images (Bestand)
        public List<string> Images
        {
            // Starts with the same nine names as NewPersMaterialPageViewModel.Images, then adds
            // "no_item" and the numbered item icons. It is rebuilt from the theme on every read.
            get
            {
                return App.IsDarkTheme ?
                    new List<string> { "root_white", "item", "item_consumable_white", "item_box_white", "item_stk_white", "item_fahrzeug_white", "item_gebaude_white", "personicon_white", "mandant_white",
                                "no_item", "item_30_white", "item_32_white", "item_34_white", "item_36_white", "item_38_white", "item_40_white", "item_42_white", "item_44_white", "item_46_white",
                                "item_48_white", "item_50_white", "item_52_white", "item_54_white", "item_56_white", "item_58_white", "item_60_white", "item_62_white", "item_64_white", "item_66_white",
                                "item_68_white", "item_70_white", "item_72_white", "item_74_white" } :
                    new List<string> { "root", "item", "item_consumable", "item_box", "item_stk", "item_fahrzeug", "item_gebaude", "personicon", "mandant",
                                "no_item", "item_30", "item_32", "item_34", "item_36", "item_38", "item_40", "item_42", "item_44", "item_46", "item_48", "item_50",
                                "item_52", "item_54", "item_56", "item_58", "item_60", "item_62", "item_64", "item_66", "item_68", "item_70", "item_72", "item_74" };
            }
        }
        /// <summary>
        /// artikelWhere is passed unchanged to ArticleService.GetArticlesAsync and affects only the
        /// article query; it defaults to empty.
        /// </summary>
        public async System.Threading.Tasks.Task LoadSearchResultViewModels(SearchForType searchForType, string artikelWhere = "")
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                SearchResultViewModels.Clear();
                // Each category is tested on its own. A combined value such as Artikel | Person
                // runs the article query and then the person query.
                if ((searchForType & SearchForType.Artikel) == SearchForType.Artikel)
                {
                    (await ArticleService.GetArticlesAsync(SearchValue, artikelWhere)).ToList().ForEach(a => SearchResultViewModels.Add(new ResultViewModel(a, Images)));
                }
                if ((searchForType & SearchForType.Person) == SearchForType.Person)
                {
                    (await PersonService.GetPersonsAsync(SearchValue)).ToList().ForEach(p => SearchResultViewModels.Add(new ResultViewModel(p)));
                }
                if ((searchForType & SearchForType.Mandant) == SearchForType.Mandant)
                {
                    (await MandantService.GetMandantenAsync(SearchValue)).ToList().ForEach(m => SearchResultViewModels.Add(new ResultViewModel(m)));
                }
                if ((searchForType & SearchForType.Wartung) == SearchForType.Wartung)
                {
                    (await MaintenanceplanService.GetMaintenancesAsync(SearchValue)).ToList().ForEach(w => SearchResultViewModels.Add(new ResultViewModel(w)));
                }
            }
            catch (Exception ex)
            {
                // A failing service call skips the remaining categories, but rows already added
                // from earlier categories stay in the list.
                CxCommon.HandleError(this, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
