using mFAP.Models;
using Xamarin.Forms;
using mFAP.Resx;
using System;
using mFAP.Services;
using System.Collections.Generic;
using System.Globalization;

namespace mFAP.ViewModels.Common
{
    /// <summary>
    /// One labelled row in the article property list, with a display string and, where one applies,
    /// a typed copy of the value.
    /// </summary>
    public class ArticlePropertyViewModel : BaseViewModel
    {
        public ArticlePropertyViewModel()
        {
            Label = string.Empty;
            Value = string.Empty;
        }

        #region Gets
        /// <summary>
        /// The factories accept null and then return a row with a label and an empty value.
        /// </summary>
        public static ArticlePropertyViewModel GetType(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleTypeLabel;
            a.DisplayMode = DisplayMode.Readonly;

            if (article != null)
                a.Value = article.Type;

            return a;
        }
        public static ArticlePropertyViewModel GetShortDescription(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleShortDescriptionLabel;
            a.DisplayMode = DisplayMode.Readonly;

            if (article != null)
                a.Value = article.ShortDescription;

            return a;
        }
        public static ArticlePropertyViewModel GetDescription(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleDescriptionLabel;
            a.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                a.Value = article.Description;

            return a;
        }
        /// <summary>
        /// With a null article this row's DisplayMode stays at its default instead of Readonly, and
        /// the same holds for every factory that sets DisplayMode inside the null check.
        /// </summary>
        public static ArticlePropertyViewModel GetPositionInObjectList(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticlePositionInObjectListLabel;
            if (article != null)
            {
                a.Value = article.PositionInObjectList;
                a.DisplayMode = DisplayMode.Readonly;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetLocation(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleLocationLabel;
            if (article != null)
            {
                a.Value = article.Location;
                // Foreign articles are always read-only; otherwise this field is editable.
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetSpecification(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleSpecificationLabel;
            if (article != null)
            {
                a.Value = article.Specification;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetWeight(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleWeightLabel;

            if (article != null)
            {
                // Shown with three decimals, e.g. 2.5 becomes "2.500"; ValueDouble keeps the
                // unrounded number for editing.
                a.Value = article.Weight.ToString("F3");
                a.ValueDouble = article.Weight;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetDimension(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleSizeLabel;

            if (article != null)
            {
                a.Value = article.Dimension;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetRegisteredBy(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleRegisteredByLabel;
            a.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                a.Value = article.RegisteredBy;

            return a;
        }
        public static ArticlePropertyViewModel GetResponsible(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleResponsibleLabel;
            a.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                a.Value = article.Responsible;

            return a;
        }

        public static ArticlePropertyViewModel GetRemark(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.RemarkLabel;
            a.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                a.Value = article.Remark;

            return a;
        }
        public static ArticlePropertyViewModel GetNumber(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleNumberLabel;

            if (article != null)
            {
                a.Value = article.Number;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetSerialNumber(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleSerialNumberLabel;

            if (article != null)
            {
                a.Value = article.SerialNumber;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetIdentification(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleIdentificationLabel;

            if (article != null)
            {
                a.Value = article.Identification;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetStatus(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleStatusLabel;
            if (article != null)
            {
                // Value holds the display text from the service, ValueArticleStatus the status
                // itself for editing.
                a.Value = ArticleService.GetArtikelStatusBezeichnung(article.Status);
                a.ValueArticleStatus = article.Status;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetAcquisition(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.AcquisitionDateLabel;
            a.DisplayMode = DisplayMode.Readonly;

            if (article != null)
            {
                // Dates always use the German short format regardless of device culture, e.g.
                // 31.12.2024.
                a.Value = article.Acquisition.ToString("d", CultureInfo.CreateSpecificCulture("de-DE"));
                a.ValueDateTime = article.Acquisition;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetRetirement(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleRetirementLabel;
            if (article != null)
            {
                a.Value = article.Retirement.ToString("d", CultureInfo.CreateSpecificCulture("de-DE"));
                a.ValueDateTime = article.Retirement;
                a.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetLifespan(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleLifespanLabel;
            a.DisplayMode = DisplayMode.Readonly;

            if (article != null)
            {
                // One decimal, e.g. 7.25 is shown as "7.3" (or "7.2" depending on rounding of the
                // binary value).
                a.Value = article.Lifespan.ToString("F1");
                a.ValueDouble = article.Lifespan;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetEndOfLife(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleEndOfLifeLabel;
            a.DisplayMode = DisplayMode.Readonly;

            if (article != null)
            {
                a.Value = article.EndOfLife.ToString("d", CultureInfo.CreateSpecificCulture("de-DE"));
                a.ValueDateTime = article.EndOfLife;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetQuantity(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleQuantityLabel;
            a.DisplayMode = DisplayMode.Readonly;
            if (article != null)
            {
                // Two decimals followed by the unit, e.g. 3 with unit "pcs" gives "3.00 pcs".
                a.Value = article.Quantity.ToString("F2") + " " + article.Unit;
                a.ValueDouble = article.Quantity;
            }

            return a;
        }
        public static ArticlePropertyViewModel GetIssuedTo(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleIssuedToLabel;
            a.DisplayMode = DisplayMode.Readonly;

            if (article != null)
                a.Value = article.IssuedTo;

            return a;
        }
        public static ArticlePropertyViewModel GetIssuedAndAvailable(Article article)
        {
            var a = new ArticlePropertyViewModel();
            a.Label = AppResources.ArticleIssuedAndAvailableLabel;
            a.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                a.Value = article.IssuedAndAvailable;

            return a;
        }

        /// <summary>
        /// Returns null, not an empty list, for a null article; callers must check. The order of
        /// adds is the order on screen.
        /// </summary>
        public static List<ArticlePropertyViewModel> GetArticlePropertyViewModels(Article article)
        {
            if (article != null)
            {
                var list = new List<ArticlePropertyViewModel>();

                list.Add(GetType(article));
                list.Add(GetShortDescription(article));
                list.Add(GetDescription(article));
                list.Add(GetPositionInObjectList(article));
                list.Add(GetLocation(article));
                list.Add(GetSpecification(article));
                list.Add(GetWeight(article));
                list.Add(GetDimension(article));
                list.Add(GetRegisteredBy(article));
                list.Add(GetResponsible(article));
                list.Add(GetRemark(article));
                list.Add(GetNumber(article));

                // Serial numbers are listed only for non-countable articles, and quantity only for
                // countable ones.
                if (!article.Countable)
                    list.Add(GetSerialNumber(article));

                list.Add(GetIdentification(article));
                list.Add(GetStatus(article));

                // Acquisition, lifespan and the derived dates appear only for articles with
                // retirement handling.
                if (article.WithRetirement)
                {
                    list.Add(GetAcquisition(article));

                    // A retirement date is shown only once the status has been changed to Inaktiv
                    // or a later one.
                    if (!article.StatusChangedIsNull && article.StatusNumber >= (int)ArticleStatus.Inaktiv)
                        list.Add(GetRetirement(article));

                    list.Add(GetLifespan(article));

                    // End of life is listed only with a positive lifespan.
                    if (article.Lifespan > 0)
                        list.Add(GetEndOfLife(article));
                }
                if (article.Countable)
                    list.Add(GetQuantity(article));

                if (article.PersMaterial)
                {
                    list.Add(GetIssuedTo(article));

                    // Issued-and-available is listed only for personal material that is also
                    // countable.
                    if (article.Countable)
                        list.Add(GetIssuedAndAvailable(article));
                }

                return list;
            }

            return null;
        }
        #endregion

        #region Propertys
        string changed;
        string label;
        string valueString;
        DateTime valueDateTime;
        ArticleStatus valueArticleStatus;
        double valueDouble;
        DisplayMode displayMode;
        public string Changed
        {
            get => changed;
            set => SetProperty(ref changed, value);
        }
        public string Label
        {
            get => label;
            set => SetProperty(ref label, value);
        }
        public string Value
        {
            get => valueString;
            set => SetProperty(ref valueString, value);
        }
        public DateTime ValueDateTime
        {
            get => valueDateTime;
            set => SetProperty(ref valueDateTime, value);
        }
        public ArticleStatus ValueArticleStatus
        {
            get => valueArticleStatus;
            set => SetProperty(ref valueArticleStatus, value);
        }
        public double ValueDouble
        {
            get => valueDouble;
            set => SetProperty(ref valueDouble, value);
        }

        public DisplayMode DisplayMode
        {
            get => displayMode;
            set => SetProperty(ref displayMode, value);
        }

        public Color ForegroundColor
        {
            // Read-only rows are drawn in the disabled colour; editable ones and rows whose
            // DisplayMode was left unset at its default follow whatever the default value maps to.
            get => DisplayMode == DisplayMode.Readonly ? App.DisabledColor : App.TextColor;
        }
        #endregion
    }
}
