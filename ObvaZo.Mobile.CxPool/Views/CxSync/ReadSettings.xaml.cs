/*
 * Modal page that collects settings text, typed into the editor or scanned from a Data Matrix
 * code. Scanned text is written into the editor, so both inputs reach the same change check, which
 * broadcasts the text under "popped" and closes the page once it ends with "</Data>".
 */
using System;
using System.Collections.Generic;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObvaZo.Mobile.CxPool.Resx;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadSettings : ContentPage
    {
        public ReadSettings()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the dark theme swaps in white icons; otherwise the icons set in XAML stay.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                CloseToolbarItem.IconImageSource = "close_white";
                ScanBarcodeButton.Source = "camera_white";
            }

            settingsEditor.Focus();
            settingsEditor.CursorPosition = 0;
        }

        private async void Cancel_ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void settingsEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text without the closing tag keeps the page open, so partial input can still be
            // edited.
            if (settingsEditor.Text.EndsWith("</Data>"))
            {
                MessagingCenter.Send(this, "popped", settingsEditor.Text);
                await Navigation.PopModalAsync();
            }
        }

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            List<ZXing.BarcodeFormat> formats = new List<ZXing.BarcodeFormat>
            {
                ZXing.BarcodeFormat.DATA_MATRIX
            };

            // Going back from the scanner gives null and leaves the text as it is.
            settingsEditor.Text = await Camera.ReadBarcode(this, AppResources.ReadDataMatrixCode, formats, null) ?? settingsEditor.Text;
        }
    }

}
