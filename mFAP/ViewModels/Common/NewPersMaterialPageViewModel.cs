/*
 * Collects the materials picked for one issue and saves them. ResultViewModel must be set before
 * items are added, because ArticleViewModelsAdd branches on its SearchForType and on
 * App.PersonSelectedSearchForType to choose the MaterialService lookup. Each accepted item is
 * appended to both MaterialViewModels and MaterialGuids. Foreign items are first checked against
 * the Mandant stock in the local database. SaveAsync passes the whole view model to
 * MaterialService.Add while a loading indicator is shown.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace mFAP.ViewModels.Common
{
    public class NewPersMaterialPageViewModel : BaseViewModel
    {
        string materialLabel;
        ResultViewModel resultViewModel;
        string searchValue;
        DateTime dateOfIssue;
        string remark;
        public NewPersMaterialPageViewModel()
        {
            // The issue date defaults to the moment the view model is created.
            DateOfIssue = DateTime.Now;
            MaterialViewModels = new ObservableCollection<MaterialViewModel>();
            MaterialGuids = new ObservableCollection<Guid>();
        }
        public string MaterialLabel { get => materialLabel; set => SetProperty(ref materialLabel, value); }
        public ResultViewModel ResultViewModel { get => resultViewModel; set => SetProperty(ref resultViewModel, value); }
        public string SearchValue { get => searchValue; set => SetProperty(ref searchValue, value); }

        public ObservableCollection<MaterialViewModel> MaterialViewModels { get; set; }
        public ObservableCollection<Guid> MaterialGuids { get; set; }

        public DateTime DateOfIssue { get => dateOfIssue; set => SetProperty(ref dateOfIssue, value); }
        public string Remark { get => remark; set => SetProperty(ref remark, value); }

        // das sind die Material-Images (Bestand)
        public List<string> Images
        {
            // A new list is built on every read from the current theme, so a theme change takes
            // effect on the next access.
            get
            {
                return App.IsDarkTheme ?
                    new List<String> { "root_white", "item", "item_consumable_white", "item_box_white", "item_stk_white", "item_fahrzeug_white", "item_gebaude_white", "personicon_white", "mandant_white" } :
                    new List<String> { "root", "item", "item_consumable", "item_box", "item_stk", "item_fahrzeug", "item_gebaude", "personicon", "mandant" };
            }
        }

        /// <summary>
        /// Diese Methode fügt die Guids der ausgewählen Materialien hinzu.
        /// </summary>
        public async System.Threading.Tasks.Task ArticleViewModelsAdd(Guid guid)
        {
            // guid is the picked row: an article when the search result is a person or Mandant,
            // otherwise the person or Mandant, looked up together with the search result's Guid.
            try
            {
                MaterialViewModel materialViewModel = new MaterialViewModel();

                // guidArtikel is the article whose stock is checked below. It is the passed guid
                // in the first branch and the search result's own Guid in the other two.
                Guid guidArtikel = Guid.Empty;
                // der Artikel wird gesucht wenn Person oder Mandant
                if (ResultViewModel.SearchForType == SearchForType.Person || ResultViewModel.SearchForType == SearchForType.Mandant)
                {
                    guidArtikel = guid;
                    materialViewModel = new MaterialViewModel(await MaterialService.GetArticle(guid), Images);
                }
                // ansonsten die Person mit dem Material oder der Mandant mit dem Material
                else if (App.PersonSelectedSearchForType == SearchForType.Person)
                {
                    guidArtikel = ResultViewModel.Guid;
                    materialViewModel = new MaterialViewModel(await MaterialService.GetPerson(guid, ResultViewModel.Guid), Images);
                }
                else if (App.PersonSelectedSearchForType == SearchForType.Mandant) // true wenn Mandant ausgesucht
                {
                    guidArtikel = ResultViewModel.Guid;
                    materialViewModel = new MaterialViewModel(await MaterialService.GetMandant(guid, ResultViewModel.Guid), Images);
                }

                // The looked-up Guid moves to PersonGuid and a fresh Guid takes its place. Picking
                // the same record twice therefore gives two distinct entries, while PersonGuid
                // keeps the model key.
                materialViewModel.PersonGuid = materialViewModel.Guid; // der Guid vom Datenmodell
                materialViewModel.Guid = Guid.NewGuid();               // eine neue Guid
                bool isEnough = false;
                // Only foreign items are stock-checked. If DBLookup returns false, isEnough stays
                // false and the item is refused.
                if (materialViewModel.Foreign)
                {
                    //  Prüfen ob der Artikel auf meinem Lager (Mandant) verfügbar ist.
                    object sum = null;
                    // Sums dblAnzahl minus dblToPerson over the syncMandantArtikel rows of this
                    // article.
                    if (CxDatabase.DBLookup($"sum(dblAnzahl - dblToPerson)", "syncMandantArtikel", $"guidArtikel='{guidArtikel}'", out sum))
                    {
                        // The sum is narrowed to float and compared with the double quantity.
                        float quantityMandant = Convert.ToSingle(sum);
                        double quantityFromView = materialViewModel.Quantity;

                        // When issuing an article, the quantities of it already selected on this
                        // page count against the stock too; for example stock 10, already selected
                        // 4 and 3, new 4 gives 11 and is refused.
                        if (ResultViewModel.SearchForType == SearchForType.Artikel)
                        {
                            foreach (var m in MaterialViewModels)
                            {
                                quantityFromView += m.Quantity;
                            }
                        }

                        // The comparison includes equality, so asking for exactly the available
                        // quantity is accepted.
                        if (quantityFromView <= quantityMandant)
                            isEnough = true;
                    }
                }
                else // ok wenn intern
                {
                    isEnough = true;
                }

                if (isEnough) // ok wenn `isEnough` dann kann der Artikel ausgewählt werden
                {
                    MaterialGuids.Add(materialViewModel.PersonGuid); // fügt quasi den PersonGuid dem MaterialGuids als View-Binding hinzu
                    MaterialViewModels.Add(materialViewModel);
                }
                else
                {
                    // A refusal only informs the user; nothing is added and no exception is
                    // raised.
                    CxCommon.ShowInformation(Resx.AppResources.NotEnough4PersMaterialAddMessage);
                }
            }
            catch (Exception ex)
            {
                // Lookup and database errors land here, and then nothing is added to either
                // collection.
                CxCommon.HandleError(this, ex);
            }
        }
        /// <summary>
        /// Runs synchronously; the loading indicator is shown and hidden around the
        /// MaterialService.Add call.
        /// </summary>
        public void SaveAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                MaterialService.Add(this);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
            finally
            {
                // Hidden in finally, so the indicator goes away whether Add succeeds or throws.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
