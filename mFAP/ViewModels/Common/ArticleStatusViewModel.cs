/*
 * Pairs a status label with its integer value for selection lists. Equality compares only Label,
 * so entries with equal labels but different values count as equal.
 */
using System;

namespace mFAP.ViewModels.Common
{
    public class ArticleStatusViewModel : BaseViewModel, IEquatable<ArticleStatusViewModel>
    {
        string label;
        int value;

        /// <summary>
        /// Calls Label.Equals on this instance, so Label must be non-null here.
        /// </summary>
        public bool Equals(ArticleStatusViewModel other)
        {
            if (other == null)
                return false;
            else
                return this.Label.Equals(other.Label);
        }
        public string Label
        {
            get => label;
            set => SetProperty(ref label, value);
        }
        public int Value
        {
            get => value;
            set => SetProperty(ref this.value, value);
        }
    }
}
