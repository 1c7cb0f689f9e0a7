/*
 * Turns an Article into labelled display rows and assembles them into the ordered list that an
 * article detail view binds to. Each static Get method builds one row. It sets a localized Label,
 * puts the property as text into Value, and for numbers, dates and status also keeps a typed copy;
 * it then sets DisplayMode. GetArticlePropertyViewModels calls these methods in a fixed order and
 * leaves rows out according to the article's Countable, WithRetirement, Lifespan and PersMaterial
 * flags. ForegroundColor is derived from DisplayMode, so read-only rows get the disabled color.
 */
using mFAP.Models;
using Xamarin.Forms;
using mFAP.Resx;
using System;
using mFAP.Services;
using System.Collections.Generic;
using System.Globalization;

namespace mFAP.ViewModels.Common
{
    public class ArticlePropertyViewModel : BaseViewModel
    {
        /// <summary>
        /// Label and Value start as empty strings rather than null, so a row built for a null
        /// article still has text to show. DisplayMode is not set here and keeps the enum's default
        /// until a Get method assigns it.
        /// </summary>
        public ArticlePropertyViewModel()
        {
            Label = string.Empty;
            Value = string.Empty;
        }

        #region Gets
        /// <summary>
        /// The Type row is read-only whatever the article. With a null article only the label is
        /// filled and Value stays empty.
        /// </summary>
        public static ArticlePropertyViewModel GetType(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleTypeLabel;
            row.DisplayMode = DisplayMode.Readonly;

            if (article != null)
                row.Value = article.Type;

            return row;
        }
        public static ArticlePropertyViewModel GetShortDescription(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleShortDescriptionLabel;
            row.DisplayMode = DisplayMode.Readonly;

            if (article != null)
                row.Value = article.ShortDescription;

            return row;
        }
        public static ArticlePropertyViewModel GetDescription(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleDescriptionLabel;
            row.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                row.Value = article.Description;

            return row;
        }
        /// <summary>
        /// Unlike GetType, DisplayMode is set only inside the null check. For a null article this
        /// row keeps the default DisplayMode, and so do the other rows built the same way.
        /// </summary>
        public static ArticlePropertyViewModel GetPositionInObjectList(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticlePositionInObjectListLabel;
            if (article != null)
            {
                row.Value = article.PositionInObjectList;
                row.DisplayMode = DisplayMode.Readonly;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetLocation(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleLocationLabel;
            if (article != null)
            {
                row.Value = article.Location;
                // Foreign articles give a read-only row and all others an editable one. Every
                // editable property row below uses this same rule.
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetSpecification(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleSpecificationLabel;
            if (article != null)
            {
                row.Value = article.Specification;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetWeight(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleWeightLabel;

            if (article != null)
            {
                // "F3" writes three decimals with the current culture's separator, so a weight of
                // 2.5 shows as "2.500" or "2,500". ValueDouble keeps the unrounded number.
                row.Value = article.Weight.ToString("F3");
                row.ValueDouble = article.Weight;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetDimension(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleSizeLabel;

            if (article != null)
            {
                row.Value = article.Dimension;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetRegisteredBy(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleRegisteredByLabel;
            row.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                row.Value = article.RegisteredBy;

            return row;
        }
        public static ArticlePropertyViewModel GetResponsible(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleResponsibleLabel;
            row.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                row.Value = article.Responsible;

            return row;
        }

        public static ArticlePropertyViewModel GetRemark(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.RemarkLabel;
            row.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                row.Value = article.Remark;

            return row;
        }
        public static ArticlePropertyViewModel GetNumber(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleNumberLabel;

            if (article != null)
            {
                row.Value = article.Number;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetSerialNumber(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleSerialNumberLabel;

            if (article != null)
            {
                row.Value = article.SerialNumber;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetIdentification(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleIdentificationLabel;

            if (article != null)
            {
                row.Value = article.Identification;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetStatus(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleStatusLabel;
            if (article != null)
            {
                // Value gets the display name that ArticleService returns for the status, while
                // ValueArticleStatus keeps the enum value itself.
                row.Value = ArticleService.GetArtikelStatusBezeichnung(article.Status);
                row.ValueArticleStatus = article.Status;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetAcquisition(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.AcquisitionDateLabel;
            row.DisplayMode = DisplayMode.Readonly;

            if (article != null)
            {
                // The date is always formatted with the de-DE short date pattern (day, month and
                // year separated by dots), whatever the device culture. ValueDateTime keeps the
                // DateTime itself.
                row.Value = article.Acquisition.ToString("d", CultureInfo.CreateSpecificCulture("de-DE"));
                row.ValueDateTime = article.Acquisition;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetRetirement(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleRetirementLabel;
            if (article != null)
            {
                // Same fixed German date format as the acquisition row. Unlike acquisition, this
                // row can be editable for non-foreign articles.
                row.Value = article.Retirement.ToString("d", CultureInfo.CreateSpecificCulture("de-DE"));
                row.ValueDateTime = article.Retirement;
                row.DisplayMode = article.Foreign ? DisplayMode.Readonly : DisplayMode.Editable;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetLifespan(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleLifespanLabel;
            row.DisplayMode = DisplayMode.Readonly;

            if (article != null)
            {
                // One decimal place with the current culture's separator, e.g. 12.34 shows as
                // "12.3".
                row.Value = article.Lifespan.ToString("F1");
                row.ValueDouble = article.Lifespan;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetEndOfLife(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleEndOfLifeLabel;
            row.DisplayMode = DisplayMode.Readonly;

            if (article != null)
            {
                row.Value = article.EndOfLife.ToString("d", CultureInfo.CreateSpecificCulture("de-DE"));
                row.ValueDateTime = article.EndOfLife;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetQuantity(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleQuantityLabel;
            row.DisplayMode = DisplayMode.Readonly;
            if (article != null)
            {
                // Two decimals, a space, then the unit text, e.g. a quantity of 3 with unit "kg"
                // shows as "3.00 kg". ValueDouble holds just the number.
                row.Value = article.Quantity.ToString("F2") + " " + article.Unit;
                row.ValueDouble = article.Quantity;
            }

            return row;
        }
        public static ArticlePropertyViewModel GetIssuedTo(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleIssuedToLabel;
            row.DisplayMode = DisplayMode.Readonly;

            if (article != null)
                row.Value = article.IssuedTo;

            return row;
        }
        public static ArticlePropertyViewModel GetIssuedAndAvailable(Article article)
        {
            var row = new ArticlePropertyViewModel();
            row.Label = AppResources.ArticleIssuedAndAvailableLabel;
            row.DisplayMode = DisplayMode.Readonly;
            if (article != null)
                row.Value = article.IssuedAndAvailable;

            return row;
        }

        /// <summary>
        /// Returns null, not an empty list, for a null article, so callers must check for null.
        /// Example: a countable article without retirement or PersMaterial gives 15 rows. These are
        /// the twelve from Type to Number, then Identification and Status, then Quantity.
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

                // Only non-countable articles get a serial number row; countable ones get the
                // Quantity row further down instead.
                if (!article.Countable)
                    list.Add(GetSerialNumber(article));

                list.Add(GetIdentification(article));
                list.Add(GetStatus(article));

                // Acquisition and lifespan rows appear whenever WithRetirement is set, and the
                // retirement row depends on the status check. The end-of-life row is skipped for a
                // lifespan of 0 or less.
                if (article.WithRetirement)
                {
                    list.Add(GetAcquisition(article));

                    // A retirement date is shown only once the status has been changed to Inaktiv
                    // or a later one.
                    if (!article.StatusChangedIsNull && article.StatusNumber >= (int)ArticleStatus.Inaktiv)
                        list.Add(GetRetirement(article));

                    list.Add(GetLifespan(article));

                    if (article.Lifespan > 0)
                        list.Add(GetEndOfLife(article));
                }
                if (article.Countable)
                    list.Add(GetQuantity(article));

                // For personal material the IssuedTo row is always added, but the
                // issued-and-available row only when the article is also countable.
                if (article.PersMaterial)
                {
                    list.Add(GetIssuedTo(article));

                    if (article.Countable)
                        list.Add(GetIssuedAndAvailable(article));
                }

                return list;
            }

            return null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// valueString backs Value, the text the row shows. The typed fields keep the source value
        /// only for rows that set them and stay at their defaults on text-only rows.
        /// </summary>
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

        /// <summary>
        /// There is no backing field: the color is computed on every read. Readonly gives
        /// App.DisabledColor and every other mode gives App.TextColor.
        /// </summary>
        public Color ForegroundColor
        {
            get => DisplayMode == DisplayMode.Readonly ? App.DisabledColor : App.TextColor;
        }
        #endregion
    }
}
