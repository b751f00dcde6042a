/*
 * Decodes image bytes, rotates the bitmap upright from its EXIF orientation tag, scales it to the
 * requested box and re-encodes it as PNG. Every intermediate bitmap is recycled before the bytes
 * are returned.
 */
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Media;
using JALBEREX.Common;

namespace JALBEREX.Mobile.Droid.Services
{
    public class MediaService : IMediaService
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height, int qualityPercent = 100)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
            Matrix matrix = new Matrix();
            ExifInterface ei = new ExifInterface(new MemoryStream(imageData));

            int orientation = ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);

            // EXIF values 6, 3 and 8 rotate by 90, 180 and 270 degrees. Any other value, including
            // the mirrored ones, leaves the matrix as identity.
            switch (orientation)
            {
                case 6:
                    matrix.PostRotate(90);
                    break;
                case 3:
                    matrix.PostRotate(180);
                    break;
                case 8:
                    matrix.PostRotate(270);
                    break;
            }

            //rotacionando a imagem
            Bitmap rotatedImage = Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height,
                matrix, true);

            // Example: an upright 3000x4000 bitmap gives nCurrentWidth 4000 and nCurrentHeight
            // 3000. With width 600 and height 800, the first branch gives ratio 5 and newWidth
            // 600, and newHeight stays 800.
            int nCurrentWidth = rotatedImage.Height;
            int nCurrentHeight = rotatedImage.Width;

            float ratio, newHeight = height, newWidth = width;

            //realizando o resize da imagem
            if (nCurrentWidth > nCurrentHeight)
            {
                ratio = nCurrentWidth / height;
                newWidth = nCurrentHeight / ratio;
            }
            else
            {
                ratio = nCurrentHeight / width;
                newHeight = nCurrentWidth / ratio;
            }

            var resizedImage = Bitmap.CreateScaledBitmap(rotatedImage, (int)newWidth, (int)newHeight, true);
            originalImage.Recycle();
            rotatedImage.Recycle();

            using (var memoryStream = new MemoryStream())
            {
                // PNG is lossless, so Android ignores qualityPercent here.
                resizedImage.Compress(Bitmap.CompressFormat.Png, qualityPercent, memoryStream);
                resizedImage.Recycle();
                return memoryStream.ToArray();
            }
        }
    }
}
