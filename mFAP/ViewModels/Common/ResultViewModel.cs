/*
 * Turns a person, Mandant, article or maintenance plan into one uniform search-result row with
 * label, detail, icon, colour and type. Each constructor fills only the fields that apply to its
 * source and tags the row with the matching SearchForType. Other code, such as
 * NewPersMaterialPageViewModel, branches on that tag. The parameterless constructor gives a "-"
 * placeholder with empty link and Mandant objects.
 */
using mFAP.Classes;
using mFAP.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace mFAP.ViewModels.Common
{
    public class ResultViewModel : BaseViewModel
    {
        SearchForType searchForType;
        Color backgroundColor;
        Color foregroundColor;
        string imageSource;
        Guid guid;
        string name;
        string label;
        string detail;
        MandantViewModel mandantViewModel;
        bool countable;
        ArticleLinkViewModel articleLinkViewModel;

        public ResultViewModel()
        {
            Label = "-";
            Detail = "-";
            Name = "-";
            ArticleLinkViewModel = new ArticleLinkViewModel();
            MandantViewModel = new MandantViewModel();
        }

        public ResultViewModel(Models.Person person)
        {
            // With null input every field keeps its default and MandantViewModel stays null; the
            // same holds for the other model constructors.
            if (person != null)
            {
                ForegroundColor = person.ForegroundColor;
                ImageSource = App.IsDarkTheme ? "personicon_white" : "personicon";
                SearchForType = SearchForType.Person;
                Guid = person.Guid;
                Label = person.NumberAndPerson;
                Detail = person.Address;
                Name = person.Name;
                // For a non-null person MandantViewModel is never null; without a Mandant it is an
                // empty one.
                MandantViewModel = person.Mandant == null ? new MandantViewModel() : new MandantViewModel { Guid = person.Mandant.Guid, Name = person.Mandant.Name };
            }
        }
        public ResultViewModel(Mandant mandant)
        {
            if (mandant != null)
            {
                ImageSource = App.IsDarkTheme ? "mandant_white" : "mandant";
                ForegroundColor = mandant.ForegroundColor;
                SearchForType = SearchForType.Mandant;
                Guid = mandant.Guid;
                Label = mandant.Name;
                // A Mandant has no detail line, and its name serves as both label and name. Its
                // MandantViewModel carries only the Guid and leaves Name null.
                Detail = string.Empty;
                Name = mandant.Name;
                MandantViewModel = new MandantViewModel() { Guid = mandant.Guid };
            }
        }
        public ResultViewModel(Article article, List<string> images)
        {
            if (article != null)
            {
                // The icon comes from the caller's image list together with the article's icon
                // index.
                ImageSource = GetImageSource(article.IconIndex, images);
                ForegroundColor = article.ForegroundColor;
                SearchForType = SearchForType.Artikel;
                Guid = article.Guid;
                Label = article.Label;
                Detail = article.Detail;
                Name = article.Name;
                Countable = article.Countable;
                // Unlike the parameterless constructor, an article without a link leaves
                // ArticleLinkViewModel null. SelectArticlePageViewModel.LoadLabel checks for this.
                ArticleLinkViewModel = article.ArticleLink == null ? null : new ArticleLinkViewModel { Guid = article.ArticleLink.Guid, ParentName = article.ArticleLink.ParentName, ParentGuid = article.ArticleLink.ParentGuid };
                MandantViewModel = article.Mandant == null ? new MandantViewModel() : new MandantViewModel { Guid = article.Mandant.Guid };
            }
        }
        /// <summary>
        /// Maintenance plan rows set no icon, colour, Name or MandantViewModel, so those stay at
        /// their defaults.
        /// </summary>
        public ResultViewModel(Maintenanceplan wartung)
        {
            if (wartung != null)
            {
                Guid = wartung.Guid;
                Label = wartung.Name;
                // Built from the cycle, so a cycle of "12" gives "Wartungszyklus: 12".
                Detail = $"Wartungszyklus: {wartung.Cycle}";
                SearchForType = SearchForType.Wartung;
            }
        }
        public SearchForType SearchForType { get => searchForType; set => SetProperty(ref searchForType, value); }
        public Color BackgroundColor { get => backgroundColor; set => SetProperty(ref backgroundColor, value); }
        public Color ForegroundColor { get => foregroundColor; set => SetProperty(ref foregroundColor, value); }
        public string ImageSource { get => imageSource; set => SetProperty(ref imageSource, value); }
        public Guid Guid
        {
            get => guid;
            set => SetProperty(ref guid, value);
        }
        public string Name { get => name; set => SetProperty(ref name, value); }
        public string Label { get => label; set => SetProperty(ref label, value); }
        public string Detail { get => detail; set => SetProperty(ref detail, value); }
        public MandantViewModel MandantViewModel { get => mandantViewModel; set => SetProperty(ref mandantViewModel, value); }
        public bool Countable { get => countable; set => SetProperty(ref countable, value); }
        public ArticleLinkViewModel ArticleLinkViewModel { get => articleLinkViewModel; set => SetProperty(ref articleLinkViewModel, value); }
    }
}
