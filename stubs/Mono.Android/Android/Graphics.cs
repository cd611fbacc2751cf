// Stand-in for Android (Mono.Android), namespaces Android.Graphics and Android.Graphics.Drawables: colours,
// colour filters and drawables. Nothing is drawn here; a drawable keeps the filter it is given.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
    }

    public class ColorFilter
    {
    }

    public class PorterDuff
    {
        public sealed class Mode
        {
            Mode()
            {
            }

            public static Mode Multiply { get; } = new Mode();
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        internal Color Color { get; }
        internal PorterDuff.Mode Mode { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal ColorFilter ColorFilter { get; private set; }

        public void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }
}
