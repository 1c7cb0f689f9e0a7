/*
 * Backs the page for creating or editing one journal entry of an article. Before Load runs, the
 * caller sets IsEnabled, ArticleViewModel.Guid and, for an existing entry, JournalViewModel.Guid.
 * Load fetches the article and decides which fields are editable from its type flags. It then
 * fetches the journal entry, if there is one. SaveAsync converts the edited strings to numbers and
 * passes a Journal model to JournalService.InsertOrUpdate.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Material;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace mFAP.ViewModels.Material
{
    public class EditJournalPageViewModel : BaseViewModel
    {
        #region Attributes
        private string title;
        private bool isEnabled;
        private bool isReadOnly;
        private Color textColor;

        private bool operatingHoursIsEnabled;
        private bool operatingHoursIsReadOnly;
        private Color operatingHoursTextColor;

        private bool quantityIsEnabled;
        private bool quantityIsReadOnly;
        private Color quantityTextColor;

        private ArticleViewModel articleViewModel;
        private JournalViewModel journalViewModel;
        #endregion Attributes

        #region Properties
        public string Title { get => title; set => SetProperty(ref title, value); }

        /// <summary>
        /// The setter always updates IsReadOnly and TextColor, even when SetProperty finds no
        /// change, because its result is discarded. This keeps the pair consistent with the value
        /// that was passed in.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                _ = SetProperty(ref isEnabled, value);
                IsReadOnly = !value;
                TextColor = value ? App.TextColor : App.DisabledColor;
            }
        }

        /// <summary>
        /// The setters are private, so this state can only change through IsEnabled. The same
        /// pattern is used for the operating-hours and quantity groups.
        /// </summary>
        public bool IsReadOnly { get => isReadOnly; private set => SetProperty(ref isReadOnly, value); }
        public Color TextColor { get => textColor; private set => SetProperty(ref textColor, value); }

        /// <summary>
        /// Load sets this to gate the operating-hours field. Its setter derives the read-only flag
        /// and the colour, just as IsEnabled does.
        /// </summary>
        public bool OperatingHoursIsEnabled
        {
            get => operatingHoursIsEnabled;
            set
            {
                _ = SetProperty(ref operatingHoursIsEnabled, value);
                OperatingHoursIsReadOnly = !value;
                OperatingHoursTextColor = value ? App.TextColor : App.DisabledColor;
            }
        }

        public bool OperatingHoursIsReadOnly { get => operatingHoursIsReadOnly; private set => SetProperty(ref operatingHoursIsReadOnly, value); }
        public Color OperatingHoursTextColor { get => operatingHoursTextColor; private set => SetProperty(ref operatingHoursTextColor, value); }

        public bool QuantityIsEnabled
        {
            get => quantityIsEnabled;
            set
            {
                _ = SetProperty(ref quantityIsEnabled, value);
                QuantityIsReadOnly = !value;
                QuantityTextColor = value ? App.TextColor : App.DisabledColor;
            }
        }

        public bool QuantityIsReadOnly { get => quantityIsReadOnly; private set => SetProperty(ref quantityIsReadOnly, value); }
        public Color QuantityTextColor { get => quantityTextColor; private set => SetProperty(ref quantityTextColor, value); }

        public ArticleViewModel ArticleViewModel { get => articleViewModel; set => SetProperty(ref articleViewModel, value); }
        public JournalViewModel JournalViewModel { get => journalViewModel; set => SetProperty(ref journalViewModel, value); }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Placeholder view models let the caller set Guids on them before Load replaces them with
        /// loaded data.
        /// </summary>
        public EditJournalPageViewModel()
        {
            ArticleViewModel = new ArticleViewModel();
            JournalViewModel = new JournalViewModel();
        }

        #endregion Constructors

        #region Methods
        public async Task Load()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // Only the Guid of the incoming ArticleViewModel is used. It is replaced by a view
                // model built from the fetched article.
                var article = await ArticleService.GetArticle(ArticleViewModel.Guid);
                ArticleViewModel = new ArticleViewModel(article);
                // Operating hours require a non-countable article and quantity requires a
                // countable one, so the two fields are never editable at the same time. Both also
                // need the page to be enabled and the article not marked Foreign. For example, a
                // countable, non-foreign article on an enabled page gets quantity only.
                OperatingHoursIsEnabled = IsEnabled && !ArticleViewModel.Foreign && !ArticleViewModel.Countable
                    && ArticleViewModel.ArticleType != ArticleType.Container && ArticleViewModel.ArticleType != ArticleType.Haus;
                QuantityIsEnabled = IsEnabled && !ArticleViewModel.Foreign && ArticleViewModel.Countable;
                // An empty Guid means a new entry, so the caller's JournalViewModel is kept as it
                // is.
                if (JournalViewModel.Guid != Guid.Empty)
                {
                    var guid = JournalViewModel.Guid;
                    // The lookup tries the "syncArtikeljournalChanged" store first and falls back
                    // to "syncArtikeljournal" only when the first returns null.
                    var journal = await JournalService.GetJournal(guid, "syncArtikeljournalChanged");
                    if (journal == null)
                        journal = await JournalService.GetJournal(guid, "syncArtikeljournal");
                    JournalViewModel = new JournalViewModel(journal);
                }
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

        /// <summary>
        /// The method is synchronous, and the loading overlay is shown only while the Journal model
        /// is built and handed over.
        /// </summary>
        public void SaveAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                JournalService.InsertOrUpdate(new Journal
                {
                    Guid = journalViewModel.Guid,
                    Article = new Article { Guid = articleViewModel.Guid },
                    Description = journalViewModel.Description,
                    Remark = journalViewModel.Remark,
                    Cost = Convert.ToDouble(journalViewModel.CostString),
                    WorkingHours = Convert.ToDouble(journalViewModel.WorkingHoursString),
                    OperatingHours = Convert.ToDouble(journalViewModel.OperatingHoursString),
                    Quantity = Convert.ToDouble(journalViewModel.QuantityString),
                    Date = journalViewModel.Date,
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
        #endregion Methods
    }
}
