// Stand-in for ZXing.Net.Mobile.Forms.ZXingScannerView: the camera view that scans barcodes. The camera is a
// device; here it sees the picture in the file named by ZXingScannerView.CameraImagePath (default: the
// environment variable ZXING_CAMERA_IMAGE), a PGM or PPM file (see CameraFrame.cs). While IsScanning and
// IsAnalyzing, the file is read as a frame every Options.DelayBetweenAnalyzingFrames ms (a missing file is a
// frame with nothing in it) and decoded with ZXing.Net; a result raises OnScanResult on the camera's
// thread, not the main thread, and sets Result on the main thread.
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning),
            typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ZXingScannerView)b).OnScanningChanged((bool)n));

        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing),
            typeof(bool), typeof(ZXingScannerView), true, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ZXingScannerView)b).mAnalyzing = (bool)n);

        public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(nameof(IsTorchOn),
            typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public static readonly BindableProperty HasTorchProperty = BindableProperty.Create(nameof(HasTorch),
            typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public static readonly BindableProperty ResultProperty = BindableProperty.Create(nameof(Result),
            typeof(Result), typeof(ZXingScannerView), null, BindingMode.TwoWay);

        /// <summary>The picture file the camera sees (PGM/PPM); null or missing: the camera sees nothing.</summary>
        public static string CameraImagePath { get; set; } = Environment.GetEnvironmentVariable("ZXING_CAMERA_IMAGE");

        private volatile bool mAnalyzing = true;
        private CancellationTokenSource mCamera;

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        public bool HasTorch
        {
            get => (bool)GetValue(HasTorchProperty);
            set => SetValue(HasTorchProperty, value);
        }

        public Result Result
        {
            get => (Result)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        /// <summary>Switches the torch when the device has one.</summary>
        public void ToggleTorch()
        {
            if (HasTorch) IsTorchOn = !IsTorchOn;
        }

        /// <summary>A picture file is always in focus.</summary>
        public void AutoFocus()
        {
        }

        /// <summary>A picture file is always in focus.</summary>
        public void AutoFocus(int x, int y)
        {
        }

        private void OnScanningChanged(bool scanning)
        {
            mCamera?.Cancel();
            mCamera = null;
            if (!scanning) return;
            mCamera = new CancellationTokenSource();
            var token = mCamera.Token;
            Task.Run(() => CameraLoop(token));
        }

        private async Task CameraLoop(CancellationToken token)
        {
            string lastError = null;
            while (!token.IsCancellationRequested)
            {
                var options = Options ?? new MobileBarcodeScanningOptions();
                var delay = options.DelayBetweenAnalyzingFrames;
                if (mAnalyzing)
                {
                    Result result = null;
                    try
                    {
                        result = Analyze(options);
                        lastError = null;
                    }
                    catch (Exception e) when (e is System.IO.IOException || e is System.IO.InvalidDataException || e is FormatException || e is OverflowException || e is UnauthorizedAccessException)
                    {
                        if (e.Message != lastError) Console.Error.WriteLine($"[ZXingScannerView] {e.Message}");
                        lastError = e.Message;
                    }
                    if (result != null && !token.IsCancellationRequested)
                    {
                        OnScanResult?.Invoke(result);
                        Device.BeginInvokeOnMainThread(() => Result = result);
                        delay = options.DelayBetweenContinuousScans;
                    }
                }
                try
                {
                    await Task.Delay(Math.Max(1, delay), token).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }

        private static Result Analyze(MobileBarcodeScanningOptions options)
        {
            var path = CameraImagePath;
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path)) return null;
            var reader = new BarcodeReaderGeneric();
            reader.Options.TryHarder = true;
            if (options.PossibleFormats != null && options.PossibleFormats.Count > 0)
                reader.Options.PossibleFormats = options.PossibleFormats;
            return reader.Decode(CameraFrame.Read(path));
        }
    }
}
