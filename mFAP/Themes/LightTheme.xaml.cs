/*
 * Resource dictionary whose entries come from its compiled XAML, loaded when the constructor runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace mFAP.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
