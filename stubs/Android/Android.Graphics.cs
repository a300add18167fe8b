// Stand-in for Mono.Android's Android.Graphics: Color, Bitmap (an ARGB pixel buffer), BitmapFactory,
// Canvas, Paint, Rect and the PorterDuff transfer mode. The stand-in decodes no image files.
using System;
using System.Globalization;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));

        /// <summary>Parses #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString == null || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color " + colorString);
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (colorString.Length == 7)
                value |= 0xFF000000;
            return new Color(unchecked((int)value));
        }

        public static implicit operator int(Color color) => color.argb;
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly int[] Pixels;

        internal Bitmap(int width, int height, int resourceId = 0)
        {
            Width = width;
            Height = height;
            ResourceId = resourceId;
            Pixels = new int[width * height];
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>The drawable resource the bitmap was decoded from, or 0.</summary>
        public int ResourceId { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        /// <summary>Scales by taking the nearest source pixel.</summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var scaled = new Bitmap(dstWidth, dstHeight);
            for (int y = 0; y < dstHeight; y++)
            {
                for (int x = 0; x < dstWidth; x++)
                    scaled.Pixels[y * dstWidth + x] = src.Pixels[(y * src.Height / dstHeight) * src.Width + x * src.Width / dstWidth];
            }
            return scaled;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();

            Config()
            {
            }
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The resource's bitmap; without a resource table the stand-in knows it only by its id.</summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            return new Bitmap(0, 0, id);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            throw new NotSupportedException("The Android stand-in decodes no image data.");
        }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
            Mode = mode;
        }

        public PorterDuff.Mode Mode { get; }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcIn = 5
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        public bool FilterBitmap { get; set; }

        public bool Dither { get; set; }

        public Color Color { get; set; }

        public Xfermode Xfermode { get; private set; }

        public Xfermode SetXfermode(Xfermode xfermode)
        {
            Xfermode = xfermode;
            return xfermode;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void DrawARGB(int a, int r, int g, int b)
        {
            int argb = (a << 24) | (r << 16) | (g << 8) | b;
            for (int i = 0; i < bitmap.Pixels.Length; i++)
                bitmap.Pixels[i] = argb;
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    float dx = x + 0.5f - cx, dy = y + 0.5f - cy;
                    if (dx * dx + dy * dy <= radius * radius)
                        bitmap.Pixels[y * bitmap.Width + x] = paint.Color;
                }
            }
        }

        /// <summary>Copies src into dst scaled; with SrcIn the source shows only where the canvas is painted.</summary>
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
            bool srcIn = (paint?.Xfermode as PorterDuffXfermode)?.Mode == PorterDuff.Mode.SrcIn;
            int width = dst.Right - dst.Left, height = dst.Bottom - dst.Top;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int tx = dst.Left + x, ty = dst.Top + y;
                    if (tx < 0 || ty < 0 || tx >= this.bitmap.Width || ty >= this.bitmap.Height)
                        continue;
                    int sx = src.Left + x * (src.Right - src.Left) / width, sy = src.Top + y * (src.Bottom - src.Top) / height;
                    int source = bitmap.Pixels[sy * bitmap.Width + sx];
                    int target = ty * this.bitmap.Width + tx;
                    if (srcIn)
                    {
                        int alpha = ((source >> 24) & 0xFF) * ((this.bitmap.Pixels[target] >> 24) & 0xFF) / 255;
                        source = (alpha << 24) | (source & 0xFFFFFF);
                    }
                    this.bitmap.Pixels[target] = source;
                }
            }
        }
    }
}
