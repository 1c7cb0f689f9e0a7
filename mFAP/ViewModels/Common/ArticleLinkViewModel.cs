/*
 * Holds a link from an article to a parent record: the article's Guid, plus the parent's Guid and
 * name. Each setter goes through SetProperty so that bound views see the change.
 */
using System;

namespace mFAP.ViewModels.Common
{
    public class ArticleLinkViewModel : BaseViewModel
    {
        Guid guid;
        public Guid Guid
        {
            get => guid;
            set => SetProperty(ref guid, value);
        }

        Guid parentGuid;
        public Guid ParentGuid
        {
            get => parentGuid;
            set => SetProperty(ref parentGuid, value);
        }

        string parentName;
        public string ParentName
        {
            get => parentName;
            set => SetProperty(ref parentName, value);
        }

        public ArticleLinkViewModel()
        {
        }
    }
}
