/*
 * Loads the properties of one article for a data page. The caller sets ArticleViewModel, at least
 * its Guid, and then awaits Load. Load fetches the article's data and refills
 * ArticlePropertyViewModels with property rows built from it, showing a loading indicator
 * meanwhile.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;

using mFAP.ViewModels.Common;

using mFAP.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace mFAP.ViewModels.Material
{
    public class DataPageViewModel : BaseViewModel
    {
        private string searchValue;
        private ArticleViewModel articleViewModel;

        public DataPageViewModel()
        {
            ArticleViewModel = new ArticleViewModel();
            ArticlePropertyViewModels = new ObservableCollection<ArticlePropertyViewModel>();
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

        public ObservableCollection<ArticlePropertyViewModel> ArticlePropertyViewModels { get; set; }

        public async Task Load()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // Cleared before the fetch and refilled in place, so the collection instance bound
                // to the page stays the same. If the fetch fails, the list stays empty.
                ArticlePropertyViewModels.Clear();

                var article = await ArticleService.GetArticleDataAsync(ArticleViewModel.Guid);

                ArticlePropertyViewModel.GetArticlePropertyViewModels(article).ForEach(a =>
                {
                    ArticlePropertyViewModels.Add(a);
                });
            }
            catch (Exception e)
            {
                // Errors go to the shared handler instead of propagating, so Load completes
                // normally. The finally block hides the indicator on both paths.
                CxCommon.HandleError(this, e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
