// Stands in for Mono.Android: Android.Graphics (Bitmap, BitmapFactory, Matrix), drawn with SkiaSharp.
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Value { get; private set; } = SKMatrix.Identity;

        public bool PostRotate(float degrees)
        {
            Value = Value.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        private SKBitmap bitmap;

        internal Bitmap(SKBitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public int Width => bitmap.Width;
        public int Height => bitmap.Height;

        /// <summary>
        /// Unlike Android, which throws IllegalArgumentException when the region runs past the
        /// source's edges, this stub has no bounds check.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var matrix = m?.Value ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)System.Math.Round(bounds.Width), (int)System.Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint { IsAntialias = filter })
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(matrix);
                canvas.DrawBitmap(source.bitmap, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), paint);
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
            return new Bitmap(src.bitmap.Resize(new SKImageInfo(dstWidth, dstHeight), sampling));
        }

        public void Recycle()
        {
            bitmap?.Dispose();
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return bitmap.Encode(stream, format.Format, quality);
        }

        public class CompressFormat : Java.Lang.Object
        {
            private CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            internal SKEncodedImageFormat Format { get; }

            public static CompressFormat Png { get; } = new CompressFormat(SKEncodedImageFormat.Png);
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// opts is ignored here, while Android's BitmapFactory applies decoding options such as
        /// InSampleSize.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var decoded = SKBitmap.Decode(new System.ReadOnlySpan<byte>(data, offset, length));
            return decoded == null ? null : new Bitmap(decoded);
        }

        public class Options : Java.Lang.Object
        {
        }
    }
}
