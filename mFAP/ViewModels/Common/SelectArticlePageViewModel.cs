/*
 * Drives a page that browses articles level by level below a parent article. Callers set
 * ParentArticle, and LoadArticles then refills ResultViewModels with that parent's children of a
 * given type and updates the navigation buttons. LoadLabel, called after loading, takes the
 * heading from the first result's article link.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace mFAP.ViewModels.Common
{
    public class SelectArticlePageViewModel : BaseViewModel
    {
        Article parentArticle;
        Article backArticle;
        bool isFirstPageButtonVisible;
        bool isPreviousButtonVisible;
        bool isNextButtonVisible;
        string label;
        public SelectArticlePageViewModel()
        {
            ResultViewModels = new ObservableCollection<ResultViewModel>();
            // Both start as new Article objects, so LoadArticles can read ParentArticle.Guid
            // without a null check.
            ParentArticle = new Article();
            BackArticle = new Article();
        }

        public Article ParentArticle { get => parentArticle; set => SetProperty(ref parentArticle, value); }
        public Article BackArticle { get => backArticle; set => SetProperty(ref backArticle, value); }
        public bool IsFirstPageButtonVisible { get => isFirstPageButtonVisible; set => SetProperty(ref isFirstPageButtonVisible, value); }
        public bool IsPreviousButtonVisible { get => isPreviousButtonVisible; set => SetProperty(ref isPreviousButtonVisible, value); }
        public bool IsNextButtonVisible { get => isNextButtonVisible; set => SetProperty(ref isNextButtonVisible, value); }
        public string Label { get => label; set => SetProperty(ref label, value); }
        public ObservableCollection<ResultViewModel> ResultViewModels { get; set; }

        public List<string> Images
        {
            get
            {
                // Positions 7 to 9 hold "no_item" where SearchPageViewModel.Images has the person,
                // Mandant and "no_item" entries. Because of this, "item_30" sits at index 10 in
                // both lists.
                return App.IsDarkTheme ?
                    new List<string> { "root_white", "item", "item_consumable_white", "item_box_white", "item_stk_white", "item_fahrzeug_white", "item_gebaude_white",
                                "no_item", "no_item", "no_item",
                                "item_30_white", "item_32_white", "item_34_white", "item_36_white", "item_38_white", "item_40_white", "item_42_white", "item_44_white", "item_46_white",
                                "item_48_white", "item_50_white", "item_52_white", "item_54_white", "item_56_white", "item_58_white", "item_60_white", "item_62_white", "item_64_white",
                                "item_66_white", "item_68_white", "item_70_white", "item_72_white", "item_74_white" } :
                    new List<string> { "root", "item", "item_consumable", "item_box", "item_stk", "item_fahrzeug", "item_gebaude",
                                "no_item", "no_item", "no_item",
                                "item_30", "item_32", "item_34", "item_36", "item_38", "item_40", "item_42", "item_44", "item_46", "item_48", "item_50",
                                "item_52", "item_54", "item_56", "item_58", "item_60", "item_62", "item_64", "item_66", "item_68", "item_70", "item_72", "item_74" };
            }
        }

        /// <summary>
        /// articleType is passed with ParentArticle to ArticleService.GetArticlesOfAParentAsync,
        /// which decides what it selects.
        /// </summary>
        public async System.Threading.Tasks.Task LoadArticles(int articleType)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Cleared first, so if the query fails the list stays empty while the buttons have
                // already been updated.
                ResultViewModels.Clear();
                // A parent with Guid.Empty counts as the top level, which hides the first-page and
                // previous buttons; any other parent shows both.
                IsFirstPageButtonVisible = ParentArticle.Guid != Guid.Empty;
                IsPreviousButtonVisible = ParentArticle.Guid != Guid.Empty;
                // The next button is always hidden by this method.
                IsNextButtonVisible = false;
                (await ArticleService.GetArticlesOfAParentAsync(articleType, ParentArticle)).ToList().ForEach(a => ResultViewModels.Add(new ResultViewModel(a, Images)));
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

        public void LoadLabel()
        {
            // "#" is the fallback heading when there are no results or the first result has no
            // article link.
            Label = "#";
            try
            {
                if (ResultViewModels != null)
                {
                    // Only the first result decides the label: if its link's parent name is "A",
                    // Label becomes "A" whatever the later rows hold.
                    ResultViewModel firstResult = ResultViewModels.ToList().FirstOrDefault();
                    if (firstResult != null && firstResult.ArticleLinkViewModel != null)
                    {
                        Label = firstResult.ArticleLinkViewModel.ParentName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Label was set before the try, so it stays "#" when an exception occurs.
                CxCommon.HandleError(this, ex);
            }

        }
    }
}
