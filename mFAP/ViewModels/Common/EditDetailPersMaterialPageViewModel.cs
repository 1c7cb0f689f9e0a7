/*
 * Wraps the single material shown on a detail page in one bindable MaterialViewModel property.
 */
namespace mFAP.ViewModels.Common
{
    public class EditDetailPersMaterialPageViewModel : BaseViewModel
    {
        MaterialViewModel materialViewModel;

        public MaterialViewModel MaterialViewModel
        {
            get => materialViewModel;
            set => SetProperty(ref materialViewModel, value);
        }
    }
}
