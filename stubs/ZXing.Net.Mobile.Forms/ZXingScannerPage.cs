// Stand-in for ZXing.Net.Mobile.Forms (not served here): the scanner page that OrganiserPage and
// QRScanPage push. The camera is a device and is not rebuilt: the Android stand-in's camera hands
// the page the text of each code it reads through Read, and the result is raised off the UI
// thread, as a real scanner raises it.
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public delegate void ScanResultDelegate(Result result);
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; } = true;

        public Task Read(string text)
        {
            return Task.Run(() =>
            {
                if (IsScanning)
                {
                    OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
                }
            });
        }
    }
}
