using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using ZXing;
using ZXing.Mobile;
using ObvaZo.Mobile.CxPool.Resx;
using Xamarin.Essentials;

namespace ObvaZo.Mobile.CxPool
{
    public class Camera
    {
        public delegate bool CallbackHandler(string barcode);

        #region Private variables

        TaskCompletionSource<string> _tcs;
        ZXingScannerPage _scanPage;
        Page _parentPage;
        MobileBarcodeScanningOptions _options;
        private bool _fTorchOn=false;
        private Camera.CallbackHandler _callbackHandler;
        #endregion

        #region Static

        /// <summary>
        /// Pushes the scanner page, waits until ResultHandler accepts a code, then pops the page
        /// and returns that code. If the user goes back from the scanner page, it returns null.
        /// </summary>
        public static async Task<string> ReadBarcode(Page parentPage,string title=null, List<BarcodeFormat> barcodeFormats = null, CallbackHandler callbackHandler= null ) { 

            TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();

            Camera scanner = new Camera(tcs, parentPage, barcodeFormats);

            // Has title
            if( title != null){
                scanner._scanPage.Title = title;
            }

            // Has callbackHandler
            if (callbackHandler != null)
            {
                // If this handler returns false for a code, scanning resumes and the page stays
                // open.
                scanner._callbackHandler = callbackHandler;
            }

            await parentPage.Navigation.PushAsync(scanner._scanPage);

            string result = await tcs.Task;

            // Null: the user has already left the scanner page
            if (result != null)
                await parentPage.Navigation.PopAsync();

            return result; 
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Without formats, _options stays null and is passed to ZXingScannerPage as null.
        /// </summary>
        private Camera(TaskCompletionSource<string> tcs, Page parentPage,List<BarcodeFormat> barcodeFormats)
        {
            _parentPage = parentPage;
            _tcs = tcs;

            // Has barcode filter
            if( barcodeFormats != null)
            {
                _options = new ZXing.Mobile.MobileBarcodeScanningOptions
                {
                    // Add Possible barcode formats
                    PossibleFormats = barcodeFormats
                };                
            }

            _scanPage = new ZXingScannerPage(_options);
            _scanPage.Title = AppResources.ReadBarcode;
            _scanPage.IsScanning=true;
            _scanPage.OnScanResult += ResultHandler;
            // Going back removes the page from the navigation without a code
            _scanPage.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Page.Parent) && _scanPage.Parent == null)
                {
                    _scanPage.OnScanResult -= ResultHandler;
                    _tcs.TrySetResult(null);
                }
            };


            // Add Torch toolbar items
            ToolbarItem torchToolbar = null;
            // On iOS the page's own torch is hidden and the toolbar drives Xamarin.Essentials
            // Flashlight instead. _fTorchOn tracks the state only on this path.
            if ( Device.RuntimePlatform== Device.iOS)
            {
                _scanPage.HasTorch = false;
                torchToolbar = new ToolbarItem()
                {
                    IconImageSource = "flashlight",
                    Command= new Command(async () =>
                    {
                        if (_fTorchOn)
                        {
                            await Flashlight.TurnOffAsync();
                        }
                        else
                        {
                            await Flashlight.TurnOnAsync();
                        }
                        // Flipped only after the await returns, so a throwing call leaves the flag
                        // unchanged.
                        _fTorchOn = !_fTorchOn;
                    }
                    )
                };
            }
            else
            {
                _scanPage.HasTorch = true;
                torchToolbar = new ToolbarItem()
                {
                    IconImageSource = "flashlight",
                    Command=new Command(() =>
                    {
                        _scanPage.ToggleTorch();
                    }
                    )
                };
            }
            // The theme is read once, at construction, so the icon does not follow a later theme
            // change.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark) torchToolbar.IconImageSource = "flashlight_white";

            _scanPage.ToolbarItems.Add(torchToolbar);
        }


        #endregion

        #region Private methods

        private void ResultHandler(ZXing.Result result)
        {
            // Paused while the result and any callback run. It resumes below unless the code is
            // accepted.
            _scanPage.IsScanning = false;
            bool fExit = false;

            // Has result
            if ( result != null && !string.IsNullOrEmpty(result.Text) )
            {
                // Result Text is valid
                fExit = true;

                // Check for a callback handler
                // If callbackHandler is defined, exit only if the callback returns true
                if (_callbackHandler != null)
                {
                    fExit = _callbackHandler.Invoke(result.Text);
                }

                if (fExit)
                {
                    // Unattach from page event since we destroy the page when result handler returns
                    _scanPage.OnScanResult -= ResultHandler;
                    // SetResult throws if called twice. The handler is detached first to keep a
                    // later scan from reaching it.
                    _tcs.SetResult(result.Text);
                }
            }

            // Also reached for a null result or empty text, which are ignored.
            if (!fExit)
            {
                // Continue scanning
                _scanPage.IsScanning = true;
            }
        }
        #endregion

    }
}
