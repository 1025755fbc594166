using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QRCoder;

namespace SyvaDex
{
    /// <summary>
    /// View model of the user profile window; with two-factor login it shows the QR code of the
    /// user's authenticator key.
    /// </summary>
    public sealed class UserProfileViewModel : BaseWinViewModel
    {
        private readonly UserProfileWin view;

        public UserProfileViewModel(UserProfileWin window)
        {
            view = window;
        }

        /// <summary>
        /// QR code of the authenticator key (null until built).
        /// </summary>
        private ImageSource _gaQRCodeImg;
        public ImageSource gaQRCodeImg { get => _gaQRCodeImg; set => SetProperty(ref _gaQRCodeImg, value); }

        /// <summary>
        /// Builds the QR code image of the given authenticator key; an empty key leaves it unset.
        /// </summary>
        public void BuildQRCodeImage(string qrValue)
        {
            if (string.IsNullOrEmpty(qrValue))
                return;
            using QRCodeGenerator generator = new QRCodeGenerator();
            using QRCodeData data = generator.CreateQrCode(qrValue, QRCodeGenerator.ECCLevel.Q);
            byte[] png = new PngByteQRCode(data).GetGraphic(8);
            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(png))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            gaQRCodeImg = image;
        }
    }
}
