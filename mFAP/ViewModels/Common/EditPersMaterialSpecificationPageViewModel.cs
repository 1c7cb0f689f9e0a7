/*
 * Loads every specification from MaterialService into SpecificationViewModels. Each entry is built
 * with the material's previous specification, lowercased and wrapped in separators.
 * PreviousSpecification must be set before LoadSpecificationsAsync is called.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace mFAP.ViewModels.Common
{
    public class EditPersMaterialSpecificationPageViewModel : BaseViewModel
    {
        public EditPersMaterialSpecificationPageViewModel()
        {
            SpecificationViewModels = new ObservableCollection<SpecificationViewModel>();
        }

        #region Fields
        /// <summary>
        /// Separator placed around the previous specification text when it is handed to each
        /// SpecificationViewModel.
        /// </summary>
        public const string TRENNZEICHEN = " | ";
        #endregion

        #region Properties
        public ObservableCollection<SpecificationViewModel> SpecificationViewModels { get; set; }

        string previousSpecification;
        public string PreviousSpecification
        {
            get => previousSpecification;
            set => SetProperty(ref previousSpecification, value);
        }
        #endregion

        #region Events
        public async Task LoadSpecificationsAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The list is cleared first, so reloading does not duplicate entries.
                SpecificationViewModels.Clear();

                // For example, "Abc | Def" becomes " | abc | def | ", so the first and last parts
                // are bounded by the separator just like the middle ones. A null previous
                // specification throws here, inside the try, and is handled by
                // CxCommon.HandleError.
                var specs = $"{TRENNZEICHEN}{this.previousSpecification.ToLower()}{TRENNZEICHEN}";

                (await MaterialService.GetSpecificationsAsync()).ToList().ForEach(a =>
                {
                    SpecificationViewModels.Add(new SpecificationViewModel(a, specs));
                });
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion
    }
}
