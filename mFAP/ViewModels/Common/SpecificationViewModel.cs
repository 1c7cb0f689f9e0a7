/*
 * Copies Guid and Description from a Specification and sets IsEnabled if the lowered description
 * appears between " | " separators in specs. For example, "Foo" in " | foo | bar | " is enabled. A
 * null specification leaves every property at its default.
 */
using mFAP.Models;
using System;

namespace mFAP.ViewModels.Common
{
    public class SpecificationViewModel : BaseViewModel
    {
        #region Attributes
        Guid guid;
        string description;
        bool isEnabled;
        #endregion

        #region Properties
        public Guid Guid { get => guid; set => SetProperty(ref guid, value); }
        public string Description { get => description; set => SetProperty(ref description, value); }
        public bool IsEnabled { get => isEnabled; set => SetProperty(ref isEnabled, value); }
        #endregion

        public SpecificationViewModel(Specification specification, string specs)
        {
            if (specification != null)
            {
                Guid = specification.Guid;
                Description = specification.Description;

                // Only the description is lowered and string.Contains is case-sensitive, so specs
                // must already hold lowercase entries for a match.
                string substring = " | " + specification.Description.ToLower() + " | ";

                IsEnabled = specs.Contains(substring);
            }
        }
    }
}
