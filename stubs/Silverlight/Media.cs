// Stand-in for the brushes and colours of Silverlight (System.Windows.Media) that part 017 sets; nothing draws them.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Red
        {
            get { return Color.FromArgb(255, 255, 0, 0); }
        }

        public static Color DarkGray
        {
            get { return Color.FromArgb(255, 169, 169, 169); }
        }
    }

    public abstract class Brush : DependencyObject
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; set; }
    }
}

// Part 017 names these namespaces in using lines without using a type of them; a namespace is only seen in a
// referenced assembly through a type, so each holds an empty internal one.
namespace System.Windows.Ink
{
    internal static class NamespaceHolder
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal static class NamespaceHolder
    {
    }
}
