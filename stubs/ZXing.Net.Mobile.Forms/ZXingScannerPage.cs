// Stand-in for the ZXing.Net.Mobile.Forms scanner page (the camera, a device). A plain ContentPage
// with the called members. What the camera "sees" comes from the file named by the environment
// variable MFAP_CAMERA: one barcode a line, "FORMAT<TAB>text" (FORMAT a ZXing.BarcodeFormat name),
// or just the text. While scanning, with a handler attached, the page raises OnScanResult with the
// first line that fits the possible formats, and takes that line out of the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        readonly MobileBarcodeScanningOptions options;
        bool isScanning;
        ScanResultDelegate onScanResult;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null) => this.options = options;

        public event ScanResultDelegate OnScanResult
        {
            add { onScanResult += value; Scan(); }
            remove { onScanResult -= value; }
        }

        public bool HasTorch { get; set; }
        bool torchOn;
        public void ToggleTorch() => torchOn = !torchOn;

        public bool IsScanning
        {
            get => isScanning;
            set { isScanning = value; Scan(); }
        }

        void Scan()
        {
            if (isScanning && onScanResult != null && Next() is Result result)
                Device.BeginInvokeOnMainThread(() => onScanResult?.Invoke(result));
        }

        Result Next()
        {
            string file = Environment.GetEnvironmentVariable("MFAP_CAMERA");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return null;
            List<string> lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToList();
            foreach (string line in lines)
            {
                string[] parts = line.Split(new[] { '\t' }, 2);
                BarcodeFormat format = parts.Length == 2 ? (BarcodeFormat)Enum.Parse(typeof(BarcodeFormat), parts[0]) : BarcodeFormat.QR_CODE;
                if (options?.PossibleFormats == null || options.PossibleFormats.Contains(format))
                {
                    lines.Remove(line);
                    File.WriteAllLines(file, lines);
                    return new Result(parts.Last(), null, null, format);
                }
            }
            return null;
        }
    }
}
