/*
 * Backs a page that edits one article. Load fetches the article for ArticleViewModel.Guid through
 * ArticleService, turns each field into an ArticlePropertyViewModel and derives the enabled and
 * visible flags. SaveAsync copies the editable values back into a new Article and passes it to
 * ArticleService.Update. The caller must set ArticleViewModel.Guid before Load, and Load must run
 * before SaveAsync, because saving reads the property view models and the oldStatus that Load
 * sets. The status picker works by index into two lists that the constructor builds in the same
 * order. Both methods show a loading dialog and send any exception to CxCommon.HandleError.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using mFAP.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;

namespace mFAP.ViewModels.Material
{
    public class EditArticlePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Status as last loaded; SaveAsync compares the chosen status with it to detect a change
        /// into Inaktiv.
        /// </summary>
        ArticleStatus oldStatus;

        private ArticleViewModel articleViewModel;
        public ArticleViewModel ArticleViewModel { get => articleViewModel; set { SetProperty(ref articleViewModel, value); } }

        /// <summary>
        /// Copied from article.Changed in Load; SaveAsync doesn't read it.
        /// </summary>
        string changed;
        public string Changed { get => changed; set { SetProperty(ref changed, value); } }

        /// <summary>
        /// This and the other IsVisible flags are set only in Load, from the article's Countable,
        /// WithRetirement, PersMaterial and related values and, for some, the matching IsEnabled
        /// flag.
        /// </summary>
        bool serialNumberIsVisible;
        public bool SerialNumberIsVisible { get => serialNumberIsVisible; set { SetProperty(ref serialNumberIsVisible, value); } }

        bool acquisitionIsVisible;
        public bool AcquisitionIsVisible { get => acquisitionIsVisible; set { SetProperty(ref acquisitionIsVisible, value); } }
        bool retirementIsVisible;
        public bool RetirementIsVisible { get => retirementIsVisible; set { SetProperty(ref retirementIsVisible, value); } }
        bool lifespanIsVisible;
        public bool LifespanIsVisible { get => lifespanIsVisible; set { SetProperty(ref lifespanIsVisible, value); } }
        bool endOfLifeIsVisible;
        public bool EndOfLifeIsVisible { get => endOfLifeIsVisible; set { SetProperty(ref endOfLifeIsVisible, value); } }
        bool quantityIsVisible;
        public bool QuantityIsVisible { get => quantityIsVisible; set { SetProperty(ref quantityIsVisible, value); } }
        bool issuedToIsVisible;
        public bool IssuedToIsVisible { get => issuedToIsVisible; set { SetProperty(ref issuedToIsVisible, value); } }
        bool issuedAndAvailableIsVisible;
        public bool IssuedAndAvailableIsVisible { get => issuedAndAvailableIsVisible; set { SetProperty(ref issuedAndAvailableIsVisible, value); } }

        /// <summary>
        /// Each IsEnabled flag is true exactly when the matching property's DisplayMode is Write
        /// after Load.
        /// </summary>
        bool locationIsEnabled;
        public bool LocationIsEnabled { get => locationIsEnabled; set { SetProperty(ref locationIsEnabled, value); } }
        bool specificationIsEnabled;
        public bool SpecificationIsEnabled { get => specificationIsEnabled; set { SetProperty(ref specificationIsEnabled, value); } }
        bool weightIsEnabled;
        public bool WeightIsEnabled { get => weightIsEnabled; set { SetProperty(ref weightIsEnabled, value); } }
        bool dimensionIsEnabled;
        public bool DimensionIsEnabled { get => dimensionIsEnabled; set { SetProperty(ref dimensionIsEnabled, value); } }
        bool numberIsEnabled;
        public bool NumberIsEnabled { get => numberIsEnabled; set { SetProperty(ref numberIsEnabled, value); } }
        bool serialNumberIsEnabled;
        public bool SerialNumberIsEnabled { get => serialNumberIsEnabled; set { SetProperty(ref serialNumberIsEnabled, value); } }
        bool identificationIsEnabled;
        public bool IdentificationIsEnabled { get => identificationIsEnabled; set { SetProperty(ref identificationIsEnabled, value); } }
        bool statusIsEnabled;
        public bool StatusIsEnabled { get => statusIsEnabled; set { SetProperty(ref statusIsEnabled, value); } }
        bool retirementIsEnabled;
        public bool RetirementIsEnabled { get => retirementIsEnabled; set { SetProperty(ref retirementIsEnabled, value); } }

        /// <summary>
        /// Every selectable status in a fixed order, index 0 being Acquisition and the last Lost;
        /// Value holds the enum as int so SaveAsync can cast it back.
        /// </summary>
        public List<ArticleStatusViewModel> ArticleStatusViewModelsDefault { get; set; }
        /// <summary>
        /// Labels of ArticleStatusViewModelsDefault in the same order, so one index picks the same
        /// entry in both lists.
        /// </summary>
        public ObservableCollection<string> ArticleStatusViewModels { get; set; }
        private int selectedArticleStatusViewModel;
        /// <summary>
        /// Index into both status lists; it is -1 when Load finds no label equal to Status.Value.
        /// </summary>
        public int SelectedArticleStatusViewModel { get => selectedArticleStatusViewModel; set { SetProperty(ref selectedArticleStatusViewModel, value); } }
        
        /// <summary>
        /// Type, ShortDescription, Description, PositionInObjectList, RegisteredBy, Responsible and
        /// Remark are filled by Load but not copied into the Article that SaveAsync sends.
        /// </summary>
        private ArticlePropertyViewModel type;
        public ArticlePropertyViewModel Type { get => type; set { SetProperty(ref type, value); } }
        private ArticlePropertyViewModel shortDescription;
        public ArticlePropertyViewModel ShortDescription { get => shortDescription; set { SetProperty(ref shortDescription, value); } }
        private ArticlePropertyViewModel description;
        public ArticlePropertyViewModel Description { get => description; set { SetProperty(ref description, value); } }
        private ArticlePropertyViewModel positionInObjectList;
        public ArticlePropertyViewModel PositionInObjectList { get => positionInObjectList; set { SetProperty(ref positionInObjectList, value); } }
        private ArticlePropertyViewModel location;
        public ArticlePropertyViewModel Location { get => location; set { SetProperty(ref location, value); } }
        private ArticlePropertyViewModel specification;
        public ArticlePropertyViewModel Specification { get => specification; set { SetProperty(ref specification, value); } }
        private ArticlePropertyViewModel weight;
        public ArticlePropertyViewModel Weight { get => weight; set { SetProperty(ref weight, value); } }
        private ArticlePropertyViewModel dimension;
        public ArticlePropertyViewModel Dimension { get => dimension; set { SetProperty(ref dimension, value); } }
        private ArticlePropertyViewModel registeredBy;
        public ArticlePropertyViewModel RegisteredBy { get => registeredBy; set { SetProperty(ref registeredBy, value); } }
        private ArticlePropertyViewModel responsible;
        public ArticlePropertyViewModel Responsible { get => responsible; set { SetProperty(ref responsible, value); } }
        private ArticlePropertyViewModel remark;
        public ArticlePropertyViewModel Remark { get => remark; set { SetProperty(ref remark, value); } }

        /// <summary>
        /// Number, SerialNumber and Identification are copied into the saved Article from their
        /// Value.
        /// </summary>
        private ArticlePropertyViewModel number;
        public ArticlePropertyViewModel Number { get => number; set { SetProperty(ref number, value); } }
        private ArticlePropertyViewModel serialNumber;
        public ArticlePropertyViewModel SerialNumber { get => serialNumber; set { SetProperty(ref serialNumber, value); } }
        private ArticlePropertyViewModel identification;
        public ArticlePropertyViewModel Identification { get => identification; set { SetProperty(ref identification, value); } }
        private ArticlePropertyViewModel status;
        public ArticlePropertyViewModel Status { get => status; set { SetProperty(ref status, value); } }

        /// <summary>
        /// Of these, only Retirement and EndOfLife go into the saved Article, through
        /// ValueDateTime; the others are for display and visibility.
        /// </summary>
        private ArticlePropertyViewModel acquisition;
        public ArticlePropertyViewModel Acquisition { get => acquisition; set { SetProperty(ref acquisition, value); } }
        private ArticlePropertyViewModel retirement;
        public ArticlePropertyViewModel Retirement { get => retirement; set { SetProperty(ref retirement, value); } }
        private ArticlePropertyViewModel lifespan;
        public ArticlePropertyViewModel Lifespan { get => lifespan; set { SetProperty(ref lifespan, value); } }
        private ArticlePropertyViewModel quantity;
        public ArticlePropertyViewModel Quantity { get => quantity; set { SetProperty(ref quantity, value); } }
        private ArticlePropertyViewModel endOfLife;
        public ArticlePropertyViewModel EndOfLife { get => endOfLife; set { SetProperty(ref endOfLife, value); } }
        private ArticlePropertyViewModel issuedTo;
        public ArticlePropertyViewModel IssuedTo { get => issuedTo; set { SetProperty(ref issuedTo, value); } }
        private ArticlePropertyViewModel issuedAndAvailable;
        public ArticlePropertyViewModel IssuedAndAvailable { get => issuedAndAvailable; set { SetProperty(ref issuedAndAvailable, value); } }

        /// <summary>
        /// Creates an empty ArticleViewModel for the caller to set Guid on, and builds the status
        /// lists once; their order fixes the index mapping that Load and SaveAsync rely on.
        /// </summary>
        public EditArticlePageViewModel()
        {
            ArticleViewModel = new ArticleViewModel();

            ArticleStatusViewModelsDefault = new List<ArticleStatusViewModel>();
            // Load matches Status.Value against these labels, so GetArtikelStatusBezeichnung and
            // the status property must produce the same text or the selection falls to -1.
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Acquisition), Value = (int)ArticleStatus.Acquisition });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.New), Value = (int)ArticleStatus.New });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Used), Value = (int)ArticleStatus.Used });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Spend), Value = (int)ArticleStatus.Spend });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.OutOfLife), Value = (int)ArticleStatus.OutOfLife });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Triage), Value = (int)ArticleStatus.Triage });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Clarify), Value = (int)ArticleStatus.Clarify });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Wartung), Value = (int)ArticleStatus.Wartung });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Cleaning), Value = (int)ArticleStatus.Cleaning });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Reparatur), Value = (int)ArticleStatus.Reparatur });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Inaktiv), Value = (int)ArticleStatus.Inaktiv });
            ArticleStatusViewModelsDefault.Add(new ArticleStatusViewModel { Label = ArticleService.GetArtikelStatusBezeichnung(ArticleStatus.Lost), Value = (int)ArticleStatus.Lost });

            // Copies the labels into a separate collection; later changes to the default list
            // would not reach it.
            ArticleStatusViewModels = new ObservableCollection<string>(ArticleStatusViewModelsDefault.Select(a => a.Label).ToList());
        }

        /// <summary>
        /// Reads the article for ArticleViewModel.Guid and refreshes every property and flag; if
        /// the service returns null, nothing is assigned and earlier values stay.
        /// </summary>
        public async Task Load()
        {
            try
            {
                // Shown before the fetch and hidden in finally, so the dialog closes on success,
                // null result or exception alike.
                UserDialogs.Instance.ShowLoading();

                Article article = await ArticleService.GetArticleDataAsync(ArticleViewModel.Guid);
                if (article != null)
                {
                    Changed = article.Changed;

                    Type = ArticlePropertyViewModel.GetType(article);
                    ShortDescription = ArticlePropertyViewModel.GetShortDescription(article);
                    Description = ArticlePropertyViewModel.GetDescription(article);
                    PositionInObjectList = ArticlePropertyViewModel.GetPositionInObjectList(article);

                    Location = ArticlePropertyViewModel.GetLocation(article);
                    // Write gives true, any other DisplayMode false.
                    LocationIsEnabled = Location.DisplayMode == DisplayMode.Write ? true : false;
                    Specification = ArticlePropertyViewModel.GetSpecification(article);
                    SpecificationIsEnabled = Specification.DisplayMode == DisplayMode.Write ? true : false;
                    Weight = ArticlePropertyViewModel.GetWeight(article);
                    WeightIsEnabled = Weight.DisplayMode == DisplayMode.Write ? true : false;
                    Dimension = ArticlePropertyViewModel.GetDimension(article);
                    DimensionIsEnabled = Dimension.DisplayMode == DisplayMode.Write ? true : false;

                    RegisteredBy = ArticlePropertyViewModel.GetRegisteredBy(article);
                    Responsible = ArticlePropertyViewModel.GetResponsible(article);
                    Remark = ArticlePropertyViewModel.GetRemark(article);

                    Number = ArticlePropertyViewModel.GetNumber(article);
                    NumberIsEnabled = Number.DisplayMode == DisplayMode.Write ? true : false;
                    SerialNumber = ArticlePropertyViewModel.GetSerialNumber(article);
                    SerialNumberIsEnabled = SerialNumber.DisplayMode == DisplayMode.Write ? true : false;
                    // The serial number shows only for an article that isn't countable and only
                    // when the field is writable; a countable article hides it even if writable.
                    SerialNumberIsVisible = article.Countable == false && SerialNumberIsEnabled == true ? true : false;
                    Identification = ArticlePropertyViewModel.GetIdentification(article);
                    IdentificationIsEnabled = Identification.DisplayMode == DisplayMode.Write ? true : false;
                    // Captured at load time so SaveAsync can tell whether the user changed the
                    // status.
                    oldStatus = article.Status;
                    Status = ArticlePropertyViewModel.GetStatus(article);
                    // FirstOrDefault gives null when no label equals Status.Value, and
                    // IndexOf(null) then returns -1; a status whose text equals the third label
                    // yields index 2.
                    SelectedArticleStatusViewModel = ArticleStatusViewModelsDefault.IndexOf(ArticleStatusViewModelsDefault.Where(a => a.Label == Status.Value).FirstOrDefault());
                    StatusIsEnabled = Status.DisplayMode == DisplayMode.Write ? true : false;

                    Acquisition = ArticlePropertyViewModel.GetAcquisition(article);
                    // Acquisition and Lifespan show whenever WithRetirement is set, with no
                    // writable check.
                    AcquisitionIsVisible = article.WithRetirement ? true : false;
                    Retirement = ArticlePropertyViewModel.GetRetirement(article);
                    RetirementIsEnabled = Retirement.DisplayMode == DisplayMode.Write ? true : false;
                    // Shown only when retirement applies, a status change is recorded, the status
                    // is Inaktiv or a later one and the field is writable.
                    RetirementIsVisible = article.WithRetirement && article.StatusChangedIsNull == false && article.StatusNumber >= (int)ArticleStatus.Inaktiv && RetirementIsEnabled == true ? true : false;
                    Lifespan = ArticlePropertyViewModel.GetLifespan(article);
                    LifespanIsVisible = article.WithRetirement ? true : false;

                    EndOfLife = ArticlePropertyViewModel.GetEndOfLife(article);
                    // End of life also needs a positive lifespan: Lifespan 0 hides it even when
                    // WithRetirement is set.
                    EndOfLifeIsVisible = article.WithRetirement && article.Lifespan > 0 ? true : false;

                    Quantity = ArticlePropertyViewModel.GetQuantity(article);
                    QuantityIsVisible = article.Countable ? true : false;
                    IssuedTo = ArticlePropertyViewModel.GetIssuedTo(article);
                    IssuedToIsVisible = article.PersMaterial ? true : false;
                    IssuedAndAvailable = ArticlePropertyViewModel.GetIssuedAndAvailable(article);
                    // Issued-and-available needs both PersMaterial and Countable, while IssuedTo
                    // needs PersMaterial alone.
                    IssuedAndAvailableIsVisible = article.PersMaterial && article.Countable ? true : false;
                }
            }
            catch (Exception e)
            {
                // Errors from the fetch or any property factory land here; properties assigned
                // before the failure keep their new values.
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Builds an Article from the current editor values and hands it to ArticleService.Update;
        /// it returns void, so callers can't await it. Without a prior Load the property view
        /// models are null, and the resulting exception goes to HandleError.
        /// </summary>
        public void SaveAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                Article article = new Article
                {
                    Guid = articleViewModel.Guid,
                    Number = Number.Value,
                    SerialNumber = SerialNumber.Value,
                    Identification = Identification.Value,
                    Location = Location.Value,
                    Specification = Specification.Value,
                    Weight = Convert.ToDouble(Weight.Value),
                    Dimension = Dimension.Value,
                    Status = (ArticleStatus)ArticleStatusViewModelsDefault.ElementAt(SelectedArticleStatusViewModel).Value,
                    EndOfLife = EndOfLife.ValueDateTime,
                    Retirement = Retirement.ValueDateTime
                };

                // Only a change into Inaktiv overrides Retirement; an article already Inaktiv when
                // loaded keeps the Retirement value from the editor.
                if (article.Status != oldStatus && article.Status == ArticleStatus.Inaktiv)
                {
                    // An EndOfLife in year 9999 gives Retirement the current time; any other
                    // EndOfLife value is copied as is.
                    if (article.EndOfLife.Year == 9999)
                        article.Retirement = DateTime.Now;
                    else
                        article.Retirement = article.EndOfLife;
                }

                // Called last, so a failed conversion or index above never reaches the service.
                ArticleService.Update(article);
            }
            catch (Exception e)
            {
                CxCommon.HandleError(this, e);
            }
            finally
            {
                // Hides the dialog after Update returns or after an error was handled.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
