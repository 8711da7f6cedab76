// Stand-in for the WPF types in the document models' API (PresentationCore), which don't run here.
namespace System.Windows
{
    public enum FontStyle
    {
        Normal,
        Italic
    }

    public static class FontStyles
    {
        public static FontStyle Normal { get { return FontStyle.Normal; } }

        public static FontStyle Italic { get { return FontStyle.Italic; } }
    }

    /// <summary>
    /// WPF's FontWeight is a struct; here it is an enum with only Normal and Bold.
    /// </summary>
    public enum FontWeight
    {
        Normal = 400,
        Bold = 700
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return FontWeight.Normal; } }

        public static FontWeight Bold { get { return FontWeight.Bold; } }
    }
}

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

    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            this.Source = familyName;
        }

        public string Source { get; private set; }
    }
}
