// Stands in for Android.Graphics and Android.Graphics.Drawables of Mono.Android: Color, PorterDuff.Mode, Drawable
// and ColorDrawable (colour values only; nothing is drawn).
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            ToArgb = argb;
        }

        public int ToArgb { get; }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue);
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha << 24) | (red << 16) | (green << 8) | blue);
        }

        /// <summary>
        /// Reads "#RRGGBB" or "#AARRGGBB", as Android does.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var valor = int.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            return new Color(colorString.Length == 7 ? unchecked((int)0xFF000000) | valor : valor);
        }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            Overlay = 17
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Color? ColorFilter { get; private set; }

        /// <summary>
        /// The blend mode is ignored and only the colour is kept, unlike Android, where the
        /// drawable is actually tinted with that colour in that mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = color;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
