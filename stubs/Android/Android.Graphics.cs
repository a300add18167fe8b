// Stand-in for Mono.Android's Android.Graphics: Color, Bitmap (its size only), BitmapFactory, Canvas,
// Paint, Rect and the PorterDuff transfer mode. The stand-in decodes no image files and draws nothing.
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
            // Only a # with six or eight hex digits is accepted here, while Android's parseColor
            // also takes color names such as red or blue. Six digits get full alpha, so #FF0000
            // gives 0xFFFF0000.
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
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// This stub keeps only the size; Android copies the source's pixels, scaled to the new
        /// size.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight);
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
        /// <summary>Without a resource table the stand-in gives an empty bitmap.</summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            return new Bitmap(0, 0);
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
        }
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
        }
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

        public Xfermode SetXfermode(Xfermode xfermode)
        {
            return xfermode;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawARGB(int a, int r, int g, int b)
        {
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
        }
    }
}
