/*
 * Backs the list of journal entries of one article. The caller sets ArticleViewModel.Guid before
 * calling LoadJournalsAsync. That method clears JournalViewModels and refills it from
 * JournalService. DeleteJournalAsync removes one entry after the user confirms.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Services;
using mFAP.ViewModels.Common;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace mFAP.ViewModels.Material
{
    public class JournalPageViewModel : BaseViewModel
    {
        #region Attributes
        private ArticleViewModel articleViewModel;
        private string searchValue;
        #endregion Attributes

        #region Properties

        public ArticleViewModel ArticleViewModel { get => articleViewModel; set => SetProperty(ref articleViewModel, value); }
        public string SearchValue { get => searchValue; set => SetProperty(ref searchValue, value); }

        public ObservableCollection<JournalViewModel> JournalViewModels { get; set; }
        #endregion Properties

        #region Constructors
        public JournalPageViewModel()
        {
            ArticleViewModel = new ArticleViewModel();
            JournalViewModels = new ObservableCollection<JournalViewModel>();
        }

        #endregion Constructors

        #region Methods
        public async Task LoadJournalsAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // Clearing first means a repeated load replaces the list instead of appending to
                // it.
                JournalViewModels.Clear();
                (await JournalService.GetJournalsOfAnArticleAsync(ArticleViewModel.Guid)).ToList().ForEach(j => JournalViewModels.Add(new JournalViewModel(j)));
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

        public async Task DeleteJournalAsync(JournalViewModel journalViewModel)
        {
            try
            {
                // If the user declines the question, nothing is deleted and the list stays
                // unchanged. Unlike loading, deletion shows no loading overlay.
                if (await CxCommon.ShowQuestion(Resx.AppResources.DeleteMessage))
                {
                    // The entry is deleted in the service first and then removed from the bound
                    // collection, so the visible list updates without a reload.
                    JournalService.DeleteJournalOfArticle(journalViewModel.Guid);
                    JournalViewModels.Remove(journalViewModel);
                }
            }
            catch (Exception e)
            {
                CxCommon.HandleError(this, e);
            }
        }
        #endregion Methods
    }
}
