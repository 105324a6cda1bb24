/*
 * Represents a color in device RGB as three mutable bytes and converts it to other forms:
 * normalized component arrays, a formatted string, tinted variants that are darker or lighter, and
 * a parse from hex text. Every instance is bound to the shared PdfRgbColorSpace.Instance through
 * the base constructor, so the color space never varies between RGB colors, and equality and
 * hashing look only at the three channels. The named colors are properties that build a fresh
 * object on each read, so callers may change the result without affecting later reads. Copy
 * produces an independent object, while ToRgbColor hands back the same instance.
 */
using MivaFen.Wpf;
using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    public class PdfRgbColor : PdfColor
    {
        /// <summary>
        /// Channel values use the 0–255 range of a byte; the conversions below divide or multiply
        /// by 255 to move between this and the 0–1 component scale.
        /// </summary>
        private byte red;
        private byte green;
        private byte blue;

        /// <summary>
        /// Leaves all three channels at zero, so a color made this way is black; the RGB color
        /// space returns such an object when it is given unusable components.
        /// </summary>
        public PdfRgbColor()
            : base(PdfRgbColorSpace.Instance)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the color space is set before the channels
        /// are assigned.
        /// </summary>
        public PdfRgbColor(byte r, byte g, byte b)
            : this()
        {
            red = r;
            green = g;
            blue = b;
        }

        /// <summary>
        /// The setters change the object in place; since Equals and GetHashCode read these values,
        /// a color changed after it is stored in a hash-based collection will no longer be found
        /// under its old hash.
        /// </summary>
        public byte R
        {
            get { return red; }
            set { red = value; }
        }

        public byte G
        {
            get { return green; }
            set { green = value; }
        }

        public byte B
        {
            get { return blue; }
            set { blue = value; }
        }

        /// <summary>
        /// Equal when the other object is a PdfRgbColor, or a derived type, with the same three
        /// channels; the color space is not compared because every instance shares the same one.
        /// Aqua and Cyan, and Fuchsia and Magenta, have identical values and so compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PdfRgbColor color = obj as PdfRgbColor;

            if (color == null) return false;

            return (color.R == red && color.G == green && color.B == blue);
        }

        /// <summary>
        /// Packs the channels into one 24-bit integer with red in the high byte, so equal colors
        /// hash alike; for AliceBlue (240, 248, 255) this is 0xF0F8FF, which is 15792383.
        /// </summary>
        public override int GetHashCode()
        {
            return ((red << 16) + (green << 8) + blue).GetHashCode();
        }

        /// <summary>
        /// Each named color is an expression-bodied getter, so every read allocates a new object;
        /// two reads of the same name are Equal but are not the same reference.
        /// </summary>
        public static PdfRgbColor AliceBlue => new PdfRgbColor(240, 248, 255);
        public static PdfRgbColor AntiqueWhite => new PdfRgbColor(250, 235, 215);
        public static PdfRgbColor Aqua => new PdfRgbColor(0, 255, 255);
        public static PdfRgbColor Aquamarine => new PdfRgbColor(127, 255, 212);
        public static PdfRgbColor Azure => new PdfRgbColor(240, 255, 255);
        public static PdfRgbColor Beige => new PdfRgbColor(245, 245, 220);
        public static PdfRgbColor Bisque => new PdfRgbColor(255, 228, 196);
        public static PdfRgbColor Black => new PdfRgbColor(0, 0, 0);
        public static PdfRgbColor BlanchedAlmond => new PdfRgbColor(255, 235, 205);
        public static PdfRgbColor Blue => new PdfRgbColor(0, 0, 255);
        public static PdfRgbColor BlueViolet => new PdfRgbColor(138, 43, 226);
        public static PdfRgbColor Brown => new PdfRgbColor(165, 42, 42);
        public static PdfRgbColor BurlyWood => new PdfRgbColor(222, 184, 135);
        public static PdfRgbColor CadetBlue => new PdfRgbColor(95, 158, 160);
        public static PdfRgbColor Chartreuse => new PdfRgbColor(127, 255, 0);
        public static PdfRgbColor Chocolate => new PdfRgbColor(210, 105, 30);
        public static PdfRgbColor Coral => new PdfRgbColor(255, 127, 80);
        public static PdfRgbColor CornflowerBlue => new PdfRgbColor(100, 149, 237);
        public static PdfRgbColor Cornsilk => new PdfRgbColor(255, 248, 220);
        public static PdfRgbColor Crimson => new PdfRgbColor(220, 20, 60);
        public static PdfRgbColor Cyan => new PdfRgbColor(0, 255, 255);
        public static PdfRgbColor DarkBlue => new PdfRgbColor(0, 0, 139);
        public static PdfRgbColor DarkCyan => new PdfRgbColor(0, 139, 139);
        public static PdfRgbColor DarkGoldenrod => new PdfRgbColor(184, 134, 11);
        public static PdfRgbColor DarkGray => new PdfRgbColor(169, 169, 169);
        public static PdfRgbColor DarkGreen => new PdfRgbColor(0, 100, 0);
        public static PdfRgbColor DarkKhaki => new PdfRgbColor(189, 183, 107);
        public static PdfRgbColor DarkMagenta => new PdfRgbColor(139, 0, 139);
        public static PdfRgbColor DarkOliveGreen => new PdfRgbColor(85, 107, 47);
        public static PdfRgbColor DarkOrange => new PdfRgbColor(255, 140, 0);
        public static PdfRgbColor DarkOrchid => new PdfRgbColor(153, 50, 204);
        public static PdfRgbColor DarkRed => new PdfRgbColor(139, 0, 0);
        public static PdfRgbColor DarkSalmon => new PdfRgbColor(233, 150, 122);
        public static PdfRgbColor DarkSeaGreen => new PdfRgbColor(143, 188, 139);
        public static PdfRgbColor DarkSlateBlue => new PdfRgbColor(72, 61, 139);
        public static PdfRgbColor DarkSlateGray => new PdfRgbColor(47, 79, 79);
        public static PdfRgbColor DarkTurquoise => new PdfRgbColor(0, 206, 209);
        public static PdfRgbColor DarkViolet => new PdfRgbColor(148, 0, 211);
        public static PdfRgbColor DeepPink => new PdfRgbColor(255, 20, 147);
        public static PdfRgbColor DeepSkyBlue => new PdfRgbColor(0, 191, 255);
        public static PdfRgbColor DimGray => new PdfRgbColor(105, 105, 105);
        public static PdfRgbColor DodgerBlue => new PdfRgbColor(30, 144, 255);
        public static PdfRgbColor Firebrick => new PdfRgbColor(178, 34, 34);
        public static PdfRgbColor FloralWhite => new PdfRgbColor(255, 250, 240);
        public static PdfRgbColor ForestGreen => new PdfRgbColor(34, 139, 34);
        public static PdfRgbColor Fuchsia => new PdfRgbColor(255, 0, 255);
        public static PdfRgbColor Gainsboro => new PdfRgbColor(220, 220, 220);
        public static PdfRgbColor GhostWhite => new PdfRgbColor(248, 248, 255);
        public static PdfRgbColor Gold => new PdfRgbColor(255, 215, 0);
        public static PdfRgbColor Goldenrod => new PdfRgbColor(218, 165, 32);
        public static PdfRgbColor Gray => new PdfRgbColor(128, 128, 128);
        public static PdfRgbColor Green => new PdfRgbColor(0, 128, 0);
        public static PdfRgbColor GreenYellow => new PdfRgbColor(173, 255, 47);
        public static PdfRgbColor Honeydew => new PdfRgbColor(240, 255, 240);
        public static PdfRgbColor HotPink => new PdfRgbColor(255, 105, 180);
        public static PdfRgbColor IndianRed => new PdfRgbColor(205, 92, 92);
        public static PdfRgbColor Indigo => new PdfRgbColor(75, 0, 130);
        public static PdfRgbColor Ivory => new PdfRgbColor(255, 255, 240);
        public static PdfRgbColor Khaki => new PdfRgbColor(240, 230, 140);
        public static PdfRgbColor Lavender => new PdfRgbColor(230, 230, 250);
        public static PdfRgbColor LavenderBlush => new PdfRgbColor(255, 240, 245);
        public static PdfRgbColor LawnGreen => new PdfRgbColor(124, 252, 0);
        public static PdfRgbColor LemonChiffon => new PdfRgbColor(255, 250, 205);
        public static PdfRgbColor LightBlue => new PdfRgbColor(173, 216, 230);
        public static PdfRgbColor LightCoral => new PdfRgbColor(240, 128, 128);
        public static PdfRgbColor LightCyan => new PdfRgbColor(224, 255, 255);
        public static PdfRgbColor LightGoldenrodYellow => new PdfRgbColor(250, 250, 210);
        public static PdfRgbColor LightGreen => new PdfRgbColor(144, 238, 144);
        public static PdfRgbColor LightGray => new PdfRgbColor(211, 211, 211);
        public static PdfRgbColor LightPink => new PdfRgbColor(255, 182, 193);
        public static PdfRgbColor LightSalmon => new PdfRgbColor(255, 160, 122);
        public static PdfRgbColor LightSeaGreen => new PdfRgbColor(32, 178, 170);
        public static PdfRgbColor LightSkyBlue => new PdfRgbColor(135, 206, 250);
        public static PdfRgbColor LightSlateGray => new PdfRgbColor(119, 136, 153);
        public static PdfRgbColor LightSteelBlue => new PdfRgbColor(176, 196, 222);
        public static PdfRgbColor LightYellow => new PdfRgbColor(255, 255, 224);
        public static PdfRgbColor Lime => new PdfRgbColor(0, 255, 0);
        public static PdfRgbColor LimeGreen => new PdfRgbColor(50, 205, 50);
        public static PdfRgbColor Linen => new PdfRgbColor(250, 240, 230);
        public static PdfRgbColor Magenta => new PdfRgbColor(255, 0, 255);
        public static PdfRgbColor Maroon => new PdfRgbColor(128, 0, 0);
        public static PdfRgbColor MediumAquamarine => new PdfRgbColor(102, 205, 170);
        public static PdfRgbColor MediumBlue => new PdfRgbColor(0, 0, 205);
        public static PdfRgbColor MediumOrchid => new PdfRgbColor(186, 85, 211);
        public static PdfRgbColor MediumPurple => new PdfRgbColor(147, 112, 219);
        public static PdfRgbColor MediumSeaGreen => new PdfRgbColor(60, 179, 113);
        public static PdfRgbColor MediumSlateBlue => new PdfRgbColor(123, 104, 238);
        public static PdfRgbColor MediumSpringGreen => new PdfRgbColor(0, 250, 154);
        public static PdfRgbColor MediumTurquoise => new PdfRgbColor(72, 209, 204);
        public static PdfRgbColor MediumVioletRed => new PdfRgbColor(199, 21, 133);
        public static PdfRgbColor MidnightBlue => new PdfRgbColor(25, 25, 112);
        public static PdfRgbColor MintCream => new PdfRgbColor(245, 255, 250);
        public static PdfRgbColor MistyRose => new PdfRgbColor(255, 228, 225);
        public static PdfRgbColor Moccasin => new PdfRgbColor(255, 228, 181);
        public static PdfRgbColor NavajoWhite => new PdfRgbColor(255, 222, 173);
        public static PdfRgbColor Navy => new PdfRgbColor(0, 0, 128);
        public static PdfRgbColor OldLace => new PdfRgbColor(253, 245, 230);
        public static PdfRgbColor Olive => new PdfRgbColor(128, 128, 0);
        public static PdfRgbColor OliveDrab => new PdfRgbColor(107, 142, 35);
        public static PdfRgbColor Orange => new PdfRgbColor(255, 165, 0);
        public static PdfRgbColor OrangeRed => new PdfRgbColor(255, 69, 0);
        public static PdfRgbColor Orchid => new PdfRgbColor(218, 112, 214);
        public static PdfRgbColor PaleGoldenrod => new PdfRgbColor(238, 232, 170);
        public static PdfRgbColor PaleGreen => new PdfRgbColor(152, 251, 152);
        public static PdfRgbColor PaleTurquoise => new PdfRgbColor(175, 238, 238);
        public static PdfRgbColor PaleVioletRed => new PdfRgbColor(219, 112, 147);
        public static PdfRgbColor PapayaWhip => new PdfRgbColor(255, 239, 213);
        public static PdfRgbColor PeachPuff => new PdfRgbColor(255, 218, 185);
        public static PdfRgbColor Peru => new PdfRgbColor(205, 133, 63);
        public static PdfRgbColor Pink => new PdfRgbColor(255, 192, 203);
        public static PdfRgbColor Plum => new PdfRgbColor(221, 160, 221);
        public static PdfRgbColor PowderBlue => new PdfRgbColor(176, 224, 230);
        public static PdfRgbColor Purple => new PdfRgbColor(128, 0, 128);
        public static PdfRgbColor Red => new PdfRgbColor(255, 0, 0);
        public static PdfRgbColor RosyBrown => new PdfRgbColor(188, 143, 143);
        public static PdfRgbColor RoyalBlue => new PdfRgbColor(65, 105, 225);
        public static PdfRgbColor SaddleBrown => new PdfRgbColor(139, 69, 19);
        public static PdfRgbColor Salmon => new PdfRgbColor(250, 128, 114);
        public static PdfRgbColor SandyBrown => new PdfRgbColor(244, 164, 96);
        public static PdfRgbColor SeaGreen => new PdfRgbColor(46, 139, 87);
        public static PdfRgbColor SeaShell => new PdfRgbColor(255, 245, 238);
        public static PdfRgbColor Sienna => new PdfRgbColor(160, 82, 45);
        public static PdfRgbColor Silver => new PdfRgbColor(192, 192, 192);
        public static PdfRgbColor SkyBlue => new PdfRgbColor(135, 206, 235);
        public static PdfRgbColor SlateBlue => new PdfRgbColor(106, 90, 205);
        public static PdfRgbColor SlateGray => new PdfRgbColor(112, 128, 144);
        public static PdfRgbColor Snow => new PdfRgbColor(255, 250, 250);
        public static PdfRgbColor SpringGreen => new PdfRgbColor(0, 255, 127);
        public static PdfRgbColor SteelBlue => new PdfRgbColor(70, 130, 180);
        public static PdfRgbColor Tan => new PdfRgbColor(210, 180, 140);
        public static PdfRgbColor Teal => new PdfRgbColor(0, 128, 128);
        public static PdfRgbColor Thistle => new PdfRgbColor(216, 191, 216);
        public static PdfRgbColor Tomato => new PdfRgbColor(255, 99, 71);
        public static PdfRgbColor Turquoise => new PdfRgbColor(64, 224, 208);
        public static PdfRgbColor Violet => new PdfRgbColor(238, 130, 238);
        public static PdfRgbColor Wheat => new PdfRgbColor(245, 222, 179);
        public static PdfRgbColor White => new PdfRgbColor(255, 255, 255);
        public static PdfRgbColor WhiteSmoke => new PdfRgbColor(245, 245, 245);
        public static PdfRgbColor Yellow => new PdfRgbColor(255, 255, 0);
        public static PdfRgbColor YellowGreen => new PdfRgbColor(154, 205, 50);

        /// <summary>
        /// Copies only the channel values; the new object gets the shared color space from its
        /// constructor.
        /// </summary>
        public override PdfColor Copy()
        {
            return new PdfRgbColor(red, green, blue);
        }

        /// <summary>
        /// Returns this instance rather than a copy, so changing R, G or B on the result changes
        /// the original; use Copy when an independent value is needed.
        /// </summary>
        public override PdfRgbColor ToRgbColor()
        {
            return this;
        }

        /// <summary>
        /// Passes red, green and blue, in that order, as the three format arguments of a string
        /// returned by MemoryInfo.BatchBuildMethod; the values passed are the 0–255 bytes, not 0–1
        /// fractions.
        /// </summary>
        internal string ToggleQueue()
        {
            return string.Format(MemoryInfo.BatchBuildMethod(69051), red, green, blue);
        }

        /// <summary>
        /// Darkens toward black by scaling each channel by tint: tint 1 keeps the color and tint 0
        /// gives black. For red 201 and tint 0.5, 201 × 0.5 = 100.5, and adding 0.5 before the byte
        /// cast rounds this to 101.
        /// </summary>
        internal PdfRgbColor CloneDevice(double tint)
        {
            double r = red;
            double g = green;
            double b = blue;

            // correct tint value.
            if (tint < 0 || tint > 1) tint = 1;

            // With tint in 0–1, each product stays within 0–255, so the byte cast keeps the
            // rounded value.
            r *= tint;
            g *= tint;
            b *= tint;

            return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
        }

        /// <summary>
        /// Lightens toward white by moving each channel the fraction tint of the way to 255: tint 0
        /// keeps the color and tint 1 gives white, so an out-of-range tint, which is replaced by 1,
        /// yields white. For red 100 and tint 0.5, (255 − 100) × 0.5 + 100 = 177.5, which rounds to
        /// 178.
        /// </summary>
        internal PdfRgbColor BuildPartition(double tint)
        {
            double r = red;
            double g = green;
            double b = blue;

            // correct tint value.
            if (tint < 0 || tint > 1) tint = 1;

            r = (255 - r) * tint + r;
            g = (255 - g) * tint + g;
            b = (255 - b) * tint + b;

            return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
        }

        /// <summary>
        /// Parses hex text into a color and returns null for null or empty input. Channels are read
        /// from the first six characters as three two-digit pairs in red, green, blue order, and
        /// any characters after the sixth are ignored. A pair that is not valid hex leaves its
        /// channel at 0, because the TryParse result is not checked and TryParse writes 0 on
        /// failure. For "FF8000" the result is (255, 128, 0).
        /// </summary>
        internal static PdfRgbColor EnableContext(string hex)
        {
            if (string.IsNullOrEmpty(hex)) return null;

            // When the text starts with the prefix string from MemoryInfo.BatchBuildMethod,
            // exactly one leading character is removed before the pairs are read.
            if (hex.StartsWith(MemoryInfo.BatchBuildMethod(69096))) hex = hex.Substring(1);

            // Text shorter than six characters has a fixed suffix appended before slicing, since
            // Substring(4, 2) needs at least six characters.
            if (hex.Length < 6) hex += MemoryInfo.BatchBuildMethod(69099);

            byte r = 0;
            byte.TryParse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);

            byte g = 0;
            byte.TryParse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);

            byte b = 0;
            byte.TryParse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

            return new PdfRgbColor(r, g, b);
        }

        /// <summary>
        /// Writes the channels as fractions of 255 into three consecutive slots starting at offset
        /// and returns 3, the number of slots used, so callers can advance their offset. The array
        /// must have room for offset + 3 entries; a channel of 128, for example, becomes about
        /// 0.502.
        /// </summary>
        internal override int ToggleAspect(double[] components, int offset)
        {
            components[offset] = this.red / 255d;
            components[offset + 1] = this.green / 255d;
            components[offset + 2] = this.blue / 255d;
            return 3;
        }
    }
}
