/*
 * Represents a device RGB color as three byte channels and converts it to and from the forms other
 * code needs: a "#RRGGBB" string and its parser, a darkened or lightened copy, and three doubles
 * in 0–1 written into a caller's array. PdfRgbColorSpace turns such doubles back into a color by
 * scaling by 255 and rounding, so a byte written here comes back unchanged. Equality and hashing
 * use only the three channels. Each named color property builds a fresh instance that can be
 * changed on its own.
 */
using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Every constructor reaches the base constructor with PdfRgbColorSpace.Instance, so every RGB
    /// color created here is bound to that one shared space.
    /// </summary>
    public class PdfRgbColor : PdfColor
    {
        /// <summary>
        /// Channels are bytes, so the type limits each to 0–255. The setters store any byte as
        /// given, and a new color starts at 0, 0, 0 until set.
        /// </summary>
        private byte red;
        private byte green;
        private byte blue;
        /// <summary>
        /// Leaves all channels at zero, so this yields black. PdfRgbColorSpace.EnableMemory returns
        /// such a color when its component array is unusable.
        /// </summary>
        public PdfRgbColor()
            : base(PdfRgbColorSpace.Instance)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the color space is set before the
        /// channels are assigned.
        /// </summary>
        public PdfRgbColor(byte r, byte g, byte b)
            : this()
        {
            this.red = r;
            this.green = g;
            this.blue = b;
        }

        /// <summary>
        /// The channels can be set after construction, so a color from Copy or from a named
        /// property can be changed without touching any other instance.
        /// </summary>
        public byte R
        {
            get
            {
                return this.red;
            }
            set
            {
                this.red = value;
            }
        }

        public byte G
        {
            get
            {
                return this.green;
            }
            set
            {
                this.green = value;
            }
        }

        public byte B
        {
            get
            {
                return this.blue;
            }
            set
            {
                this.blue = value;
            }
        }

        /// <summary>
        /// Compares the channels only and never consults the color space. Any object that is not a
        /// PdfRgbColor, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rgbColor = obj as PdfRgbColor;

            // The cast to object makes this a plain reference test, so no == overload on the color
            // types is involved.
            if ((object)rgbColor == null)
            {
                return false;
            }

            return (rgbColor.R == this.red) && (rgbColor.G == this.green) && (rgbColor.B == this.blue);
        }

        /// <summary>
        /// Packs the channels into one int as 0xRRGGBB, which is distinct for every color, so Equal
        /// colors hash alike. For example, (1, 2, 3) gives 65536 + 512 + 3 = 66051.
        /// </summary>
        public override int GetHashCode()
        {
            return ((this.red << 16) + (this.green << 8) + this.blue).GetHashCode();
        }

        /// <summary>
        /// Returns a separate instance with the same channels, so later changes to either do not
        /// affect the other.
        /// </summary>
        public override PdfColor Copy()
        {
            return new PdfRgbColor(this.red, this.green, this.blue);
        }

        /// <summary>
        /// Returns this same instance rather than a copy, so setting R, G or B on the result
        /// changes this color too. Use Copy when an independent value is needed.
        /// </summary>
        public override PdfRgbColor ToRgbColor()
        {
            return this;
        }

        /// <summary>
        /// Formats each channel as two uppercase hex digits after a "#". For example, (255, 128, 0)
        /// becomes "#FF8000", and CloseResource parses that string back to the same channels.
        /// </summary>
        internal string EnableMemory()
        {
            return string.Concat("#", this.red.ToString("X2"), this.green.ToString("X2"), this.blue.ToString("X2"));
        }

        /// <summary>
        /// Darkens by scaling every channel toward zero. It returns a new color and leaves this one
        /// unchanged.
        /// </summary>
        internal PdfRgbColor BatchBuildTemplate(double factor)
        {
            double red = this.red;
            double green = this.green;
            double blue = this.blue;

	        #region Precondition

	        // A factor outside 0–1 is replaced by 1, which makes the result equal to this color
	        // rather than throwing.
	        if ((factor < 0.0) || (factor > 1.0))
	        {
		        factor = 1.0;
	        }

	        #endregion

            // Factor 0 gives black and factor 1 keeps each channel. No channel can exceed its
            // original value, so the byte cast below cannot overflow.
            red = red * factor;
            green = green * factor;
            blue = blue * factor;
            // Adding 0.5 before the truncating cast rounds to nearest. For example, 201 × 0.5 =
            // 100.5 becomes 101 instead of 100.
            return new PdfRgbColor((byte)(red + 0.5), (byte)(green + 0.5), (byte)(blue + 0.5));
        }

        /// <summary>
        /// Lightens by moving every channel toward 255 by the given fraction of its remaining
        /// distance. It returns a new color and leaves this one unchanged.
        /// </summary>
        internal PdfRgbColor NavigateConnection(double factor)
        {
            double red = this.red;
            double green = this.green;
            double blue = this.blue;

	        #region Precondition

	        // Unlike in BatchBuildTemplate, the fallback factor of 1 here produces pure white, so
	        // an out-of-range factor turns any color into (255, 255, 255).
	        if ((factor < 0.0) || (factor > 1.0))
	        {
		        factor = 1.0;
	        }

	        #endregion

            // Factor 0 keeps the channel and factor 1 reaches 255. For example, 100 with factor
            // 0.5 gives (155 × 0.5) + 100 = 177.5, which rounds to 178 below.
            red = ((255.0 - red) * factor) + red;
            green = ((255.0 - green) * factor) + green;
            blue = ((255.0 - blue) * factor) + blue;
            // Results stay within 0–255: a channel rises at most to 255, and 255.5 after the
            // rounding offset truncates to 255.
            return new PdfRgbColor((byte)(red + 0.5), (byte)(green + 0.5), (byte)(blue + 0.5));
        }

        /// <summary>
        /// Parses a hex color in "#RRGGBB" or "RRGGBB" form into a new color. Null or empty input
        /// returns null instead of a color, so callers must check for it.
        /// </summary>
        internal static PdfRgbColor CloseResource(string hexColor)
        {
            if (string.IsNullOrEmpty(hexColor))
            {
                return null;
            }

            // Only one leading "#" is removed. Everything after it is read as hex digit pairs.
            if (hexColor.StartsWith("#"))
            {
                hexColor = hexColor.Substring(1);
            }

            // Short strings are padded with "666666" so the three two-character substrings below
            // cannot run past the end. For example, "F" becomes "F666666", read as F6, 66, 66, and
            // "#abc" becomes "abc666666", read as ab, c6, 66.
            if (hexColor.Length < 6)
            {
                hexColor = hexColor + "666666";
            }
            
            byte r = 0;
            // TryParse sets the channel to 0 when a pair is not valid hex, so a bad pair gives 0
            // rather than an exception. Characters beyond the first six are ignored, so "FF000080"
            // reads as red.
            byte.TryParse(hexColor.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
            byte g = 0;
            byte.TryParse(hexColor.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
            byte b = 0;
            byte.TryParse(hexColor.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);
            
            return new PdfRgbColor(r, g, b);
        }

        /// <returns>Number of double number needed in array to store color value</returns>
        internal override int AllocateReference(double[] components, int offset)
        {
            // Each byte is divided by 255, so 0 maps to 0.0, 255 to 1.0 and 128 to about 0.502.
            // The caller's array needs room for offset + 3 entries, or the indexing throws.
            components[offset] = this.red / 255.0;
            components[offset + 1] = this.green / 255.0;
            components[offset + 2] = this.blue / 255.0;
            // Three slots match PdfRgbColorSpace.ColorComponentCount.
            return 3;
        }

        /// <summary>
        /// Every named color getter builds a new instance on each read, so changing a returned
        /// color's channels never alters what the property returns next time.
        /// </summary>
        public static PdfRgbColor AliceBlue
        {
            get
            {
                return new PdfRgbColor(240, 248, 255);
            }
        }

        public static PdfRgbColor AntiqueWhite
        {
            get
            {
                return new PdfRgbColor(250, 235, 215);
            }
        }

        /// <summary>
        /// Has the same channels as Cyan, so the two compare Equal and hash alike, though they are
        /// separate objects.
        /// </summary>
        public static PdfRgbColor Aqua
        {
            get
            {
                return new PdfRgbColor(0, 255, 255);
            }
        }

        public static PdfRgbColor Aquamarine
        {
            get
            {
                return new PdfRgbColor(127, 255, 212);
            }
        }

        public static PdfRgbColor Azure
        {
            get
            {
                return new PdfRgbColor(240, 255, 255);
            }
        }

        public static PdfRgbColor Beige
        {
            get
            {
                return new PdfRgbColor(245, 245, 220);
            }
        }

        public static PdfRgbColor Bisque
        {
            get
            {
                return new PdfRgbColor(255, 228, 196);
            }
        }

        /// <summary>
        /// Has the same channels as the parameterless constructor and as BatchBuildTemplate with
        /// factor 0.
        /// </summary>
        public static PdfRgbColor Black
        {
            get
            {
                return new PdfRgbColor(0, 0, 0);
            }
        }

        public static PdfRgbColor BlanchedAlmond
        {
            get
            {
                return new PdfRgbColor(255, 235, 205);
            }
        }

        public static PdfRgbColor Blue
        {
            get
            {
                return new PdfRgbColor(0, 0, 255);
            }
        }

        public static PdfRgbColor BlueViolet
        {
            get
            {
                return new PdfRgbColor(138, 43, 226);
            }
        }

        public static PdfRgbColor Brown
        {
            get
            {
                return new PdfRgbColor(165, 42, 42);
            }
        }

        public static PdfRgbColor BurlyWood
        {
            get
            {
                return new PdfRgbColor(222, 184, 135);
            }
        }

        public static PdfRgbColor CadetBlue
        {
            get
            {
                return new PdfRgbColor(95, 158, 160);
            }
        }

        public static PdfRgbColor Chartreuse
        {
            get
            {
                return new PdfRgbColor(127, 255, 0);
            }
        }

        public static PdfRgbColor Chocolate
        {
            get
            {
                return new PdfRgbColor(210, 105, 30);
            }
        }

        public static PdfRgbColor Coral
        {
            get
            {
                return new PdfRgbColor(255, 127, 80);
            }
        }

        public static PdfRgbColor CornflowerBlue
        {
            get
            {
                return new PdfRgbColor(100, 149, 237);
            }
        }

        public static PdfRgbColor Cornsilk
        {
            get
            {
                return new PdfRgbColor(255, 248, 220);
            }
        }

        public static PdfRgbColor Crimson
        {
            get
            {
                return new PdfRgbColor(220, 20, 60);
            }
        }

        /// <summary>
        /// Equal in value to Aqua.
        /// </summary>
        public static PdfRgbColor Cyan
        {
            get
            {
                return new PdfRgbColor(0, 255, 255);
            }
        }

        public static PdfRgbColor DarkBlue
        {
            get
            {
                return new PdfRgbColor(0, 0, 139);
            }
        }

        public static PdfRgbColor DarkCyan
        {
            get
            {
                return new PdfRgbColor(0, 139, 139);
            }
        }

        public static PdfRgbColor DarkGoldenrod
        {
            get
            {
                return new PdfRgbColor(184, 134, 11);
            }
        }

        /// <summary>
        /// At 169 per channel this is lighter than Gray at 128, so the names do not order the grays
        /// by brightness.
        /// </summary>
        public static PdfRgbColor DarkGray
        {
            get
            {
                return new PdfRgbColor(169, 169, 169);
            }
        }

        public static PdfRgbColor DarkGreen
        {
            get
            {
                return new PdfRgbColor(0, 100, 0);
            }
        }

        public static PdfRgbColor DarkKhaki
        {
            get
            {
                return new PdfRgbColor(189, 183, 107);
            }
        }

        public static PdfRgbColor DarkMagenta
        {
            get
            {
                return new PdfRgbColor(139, 0, 139);
            }
        }

        public static PdfRgbColor DarkOliveGreen
        {
            get
            {
                return new PdfRgbColor(85, 107, 47);
            }
        }

        public static PdfRgbColor DarkOrange
        {
            get
            {
                return new PdfRgbColor(255, 140, 0);
            }
        }

        public static PdfRgbColor DarkOrchid
        {
            get
            {
                return new PdfRgbColor(153, 50, 204);
            }
        }

        public static PdfRgbColor DarkRed
        {
            get
            {
                return new PdfRgbColor(139, 0, 0);
            }
        }

        public static PdfRgbColor DarkSalmon
        {
            get
            {
                return new PdfRgbColor(233, 150, 122);
            }
        }

        public static PdfRgbColor DarkSeaGreen
        {
            get
            {
                return new PdfRgbColor(143, 188, 139);
            }
        }

        public static PdfRgbColor DarkSlateBlue
        {
            get
            {
                return new PdfRgbColor(72, 61, 139);
            }
        }

        public static PdfRgbColor DarkSlateGray
        {
            get
            {
                return new PdfRgbColor(47, 79, 79);
            }
        }

        public static PdfRgbColor DarkTurquoise
        {
            get
            {
                return new PdfRgbColor(0, 206, 209);
            }
        }

        public static PdfRgbColor DarkViolet
        {
            get
            {
                return new PdfRgbColor(148, 0, 211);
            }
        }

        public static PdfRgbColor DeepPink
        {
            get
            {
                return new PdfRgbColor(255, 20, 147);
            }
        }

        public static PdfRgbColor DeepSkyBlue
        {
            get
            {
                return new PdfRgbColor(0, 191, 255);
            }
        }

        /// <summary>
        /// The darkest named neutral gray. From light to dark the order is WhiteSmoke 245,
        /// Gainsboro 220, LightGray 211, Silver 192, DarkGray 169, Gray 128, DimGray 105.
        /// </summary>
        public static PdfRgbColor DimGray
        {
            get
            {
                return new PdfRgbColor(105, 105, 105);
            }
        }

        public static PdfRgbColor DodgerBlue
        {
            get
            {
                return new PdfRgbColor(30, 144, 255);
            }
        }

        public static PdfRgbColor Firebrick
        {
            get
            {
                return new PdfRgbColor(178, 34, 34);
            }
        }

        public static PdfRgbColor FloralWhite
        {
            get
            {
                return new PdfRgbColor(255, 250, 240);
            }
        }

        public static PdfRgbColor ForestGreen
        {
            get
            {
                return new PdfRgbColor(34, 139, 34);
            }
        }

        /// <summary>
        /// Has the same channels as Magenta, so Equals treats the two as one color.
        /// </summary>
        public static PdfRgbColor Fuchsia
        {
            get
            {
                return new PdfRgbColor(255, 0, 255);
            }
        }

        public static PdfRgbColor Gainsboro
        {
            get
            {
                return new PdfRgbColor(220, 220, 220);
            }
        }

        public static PdfRgbColor GhostWhite
        {
            get
            {
                return new PdfRgbColor(248, 248, 255);
            }
        }

        public static PdfRgbColor Gold
        {
            get
            {
                return new PdfRgbColor(255, 215, 0);
            }
        }

        public static PdfRgbColor Goldenrod
        {
            get
            {
                return new PdfRgbColor(218, 165, 32);
            }
        }

        /// <summary>
        /// All channels are at 128, which EnableMemory renders as "#808080".
        /// </summary>
        public static PdfRgbColor Gray
        {
            get
            {
                return new PdfRgbColor(128, 128, 128);
            }
        }

        /// <summary>
        /// The green channel is only at 128. Lime is the full-green (0, 255, 0) color.
        /// </summary>
        public static PdfRgbColor Green
        {
            get
            {
                return new PdfRgbColor(0, 128, 0);
            }
        }

        public static PdfRgbColor GreenYellow
        {
            get
            {
                return new PdfRgbColor(173, 255, 47);
            }
        }

        public static PdfRgbColor Honeydew
        {
            get
            {
                return new PdfRgbColor(240, 255, 240);
            }
        }

        public static PdfRgbColor HotPink
        {
            get
            {
                return new PdfRgbColor(255, 105, 180);
            }
        }

        public static PdfRgbColor IndianRed
        {
            get
            {
                return new PdfRgbColor(205, 92, 92);
            }
        }

        public static PdfRgbColor Indigo
        {
            get
            {
                return new PdfRgbColor(75, 0, 130);
            }
        }

        public static PdfRgbColor Ivory
        {
            get
            {
                return new PdfRgbColor(255, 255, 240);
            }
        }

        public static PdfRgbColor Khaki
        {
            get
            {
                return new PdfRgbColor(240, 230, 140);
            }
        }

        public static PdfRgbColor Lavender
        {
            get
            {
                return new PdfRgbColor(230, 230, 250);
            }
        }

        public static PdfRgbColor LavenderBlush
        {
            get
            {
                return new PdfRgbColor(255, 240, 245);
            }
        }

        public static PdfRgbColor LawnGreen
        {
            get
            {
                return new PdfRgbColor(124, 252, 0);
            }
        }

        public static PdfRgbColor LemonChiffon
        {
            get
            {
                return new PdfRgbColor(255, 250, 205);
            }
        }

        public static PdfRgbColor LightBlue
        {
            get
            {
                return new PdfRgbColor(173, 216, 230);
            }
        }

        public static PdfRgbColor LightCoral
        {
            get
            {
                return new PdfRgbColor(240, 128, 128);
            }
        }

        public static PdfRgbColor LightCyan
        {
            get
            {
                return new PdfRgbColor(224, 255, 255);
            }
        }

        public static PdfRgbColor LightGoldenrodYellow
        {
            get
            {
                return new PdfRgbColor(250, 250, 210);
            }
        }

        public static PdfRgbColor LightGreen
        {
            get
            {
                return new PdfRgbColor(144, 238, 144);
            }
        }

        public static PdfRgbColor LightGray
        {
            get
            {
                return new PdfRgbColor(211, 211, 211);
            }
        }

        public static PdfRgbColor LightPink
        {
            get
            {
                return new PdfRgbColor(255, 182, 193);
            }
        }

        public static PdfRgbColor LightSalmon
        {
            get
            {
                return new PdfRgbColor(255, 160, 122);
            }
        }

        public static PdfRgbColor LightSeaGreen
        {
            get
            {
                return new PdfRgbColor(32, 178, 170);
            }
        }

        public static PdfRgbColor LightSkyBlue
        {
            get
            {
                return new PdfRgbColor(135, 206, 250);
            }
        }

        public static PdfRgbColor LightSlateGray
        {
            get
            {
                return new PdfRgbColor(119, 136, 153);
            }
        }

        public static PdfRgbColor LightSteelBlue
        {
            get
            {
                return new PdfRgbColor(176, 196, 222);
            }
        }

        public static PdfRgbColor LightYellow
        {
            get
            {
                return new PdfRgbColor(255, 255, 224);
            }
        }

        /// <summary>
        /// Full green channel, unlike Green, which stops at 128.
        /// </summary>
        public static PdfRgbColor Lime
        {
            get
            {
                return new PdfRgbColor(0, 255, 0);
            }
        }

        public static PdfRgbColor LimeGreen
        {
            get
            {
                return new PdfRgbColor(50, 205, 50);
            }
        }

        public static PdfRgbColor Linen
        {
            get
            {
                return new PdfRgbColor(250, 240, 230);
            }
        }

        /// <summary>
        /// Equal in value to Fuchsia.
        /// </summary>
        public static PdfRgbColor Magenta
        {
            get
            {
                return new PdfRgbColor(255, 0, 255);
            }
        }

        public static PdfRgbColor Maroon
        {
            get
            {
                // Half-level red at 128, against 139 for DarkRed and 255 for Red.
                return new PdfRgbColor(128, 0, 0);
            }
        }

        public static PdfRgbColor MediumAquamarine
        {
            get
            {
                return new PdfRgbColor(102, 205, 170);
            }
        }

        public static PdfRgbColor MediumBlue
        {
            get
            {
                return new PdfRgbColor(0, 0, 205);
            }
        }

        public static PdfRgbColor MediumOrchid
        {
            get
            {
                return new PdfRgbColor(186, 85, 211);
            }
        }

        public static PdfRgbColor MediumPurple
        {
            get
            {
                return new PdfRgbColor(147, 112, 219);
            }
        }

        public static PdfRgbColor MediumSeaGreen
        {
            get
            {
                return new PdfRgbColor(60, 179, 113);
            }
        }

        public static PdfRgbColor MediumSlateBlue
        {
            get
            {
                return new PdfRgbColor(123, 104, 238);
            }
        }

        public static PdfRgbColor MediumSpringGreen
        {
            get
            {
                return new PdfRgbColor(0, 250, 154);
            }
        }

        public static PdfRgbColor MediumTurquoise
        {
            get
            {
                return new PdfRgbColor(72, 209, 204);
            }
        }

        public static PdfRgbColor MediumVioletRed
        {
            get
            {
                return new PdfRgbColor(199, 21, 133);
            }
        }

        public static PdfRgbColor MidnightBlue
        {
            get
            {
                return new PdfRgbColor(25, 25, 112);
            }
        }

        public static PdfRgbColor MintCream
        {
            get
            {
                return new PdfRgbColor(245, 255, 250);
            }
        }

        public static PdfRgbColor MistyRose
        {
            get
            {
                return new PdfRgbColor(255, 228, 225);
            }
        }

        public static PdfRgbColor Moccasin
        {
            get
            {
                return new PdfRgbColor(255, 228, 181);
            }
        }

        public static PdfRgbColor NavajoWhite
        {
            get
            {
                return new PdfRgbColor(255, 222, 173);
            }
        }

        /// <summary>
        /// Blue-only like DarkBlue (139), MediumBlue (205) and Blue (255), but the darkest of them
        /// at 128.
        /// </summary>
        public static PdfRgbColor Navy
        {
            get
            {
                return new PdfRgbColor(0, 0, 128);
            }
        }

        public static PdfRgbColor OldLace
        {
            get
            {
                return new PdfRgbColor(253, 245, 230);
            }
        }

        /// <summary>
        /// Red and green at 128 each, the half-level form of Yellow.
        /// </summary>
        public static PdfRgbColor Olive
        {
            get
            {
                return new PdfRgbColor(128, 128, 0);
            }
        }

        public static PdfRgbColor OliveDrab
        {
            get
            {
                return new PdfRgbColor(107, 142, 35);
            }
        }

        public static PdfRgbColor Orange
        {
            get
            {
                return new PdfRgbColor(255, 165, 0);
            }
        }

        public static PdfRgbColor OrangeRed
        {
            get
            {
                return new PdfRgbColor(255, 69, 0);
            }
        }

        public static PdfRgbColor Orchid
        {
            get
            {
                return new PdfRgbColor(218, 112, 214);
            }
        }

        public static PdfRgbColor PaleGoldenrod
        {
            get
            {
                return new PdfRgbColor(238, 232, 170);
            }
        }

        public static PdfRgbColor PaleGreen
        {
            get
            {
                return new PdfRgbColor(152, 251, 152);
            }
        }

        public static PdfRgbColor PaleTurquoise
        {
            get
            {
                return new PdfRgbColor(175, 238, 238);
            }
        }

        public static PdfRgbColor PaleVioletRed
        {
            get
            {
                return new PdfRgbColor(219, 112, 147);
            }
        }

        public static PdfRgbColor PapayaWhip
        {
            get
            {
                return new PdfRgbColor(255, 239, 213);
            }
        }

        public static PdfRgbColor PeachPuff
        {
            get
            {
                return new PdfRgbColor(255, 218, 185);
            }
        }

        public static PdfRgbColor Peru
        {
            get
            {
                return new PdfRgbColor(205, 133, 63);
            }
        }

        public static PdfRgbColor Pink
        {
            get
            {
                return new PdfRgbColor(255, 192, 203);
            }
        }

        public static PdfRgbColor Plum
        {
            get
            {
                return new PdfRgbColor(221, 160, 221);
            }
        }

        public static PdfRgbColor PowderBlue
        {
            get
            {
                return new PdfRgbColor(176, 224, 230);
            }
        }

        /// <summary>
        /// Red and blue at 128 each, half of Fuchsia's 255 in both.
        /// </summary>
        public static PdfRgbColor Purple
        {
            get
            {
                return new PdfRgbColor(128, 0, 128);
            }
        }

        /// <summary>
        /// EnableMemory renders this as "#FF0000", and CloseResource on that string gives back an
        /// equal color.
        /// </summary>
        public static PdfRgbColor Red
        {
            get
            {
                return new PdfRgbColor(255, 0, 0);
            }
        }

        public static PdfRgbColor RosyBrown
        {
            get
            {
                return new PdfRgbColor(188, 143, 143);
            }
        }

        public static PdfRgbColor RoyalBlue
        {
            get
            {
                return new PdfRgbColor(65, 105, 225);
            }
        }

        public static PdfRgbColor SaddleBrown
        {
            get
            {
                return new PdfRgbColor(139, 69, 19);
            }
        }

        public static PdfRgbColor Salmon
        {
            get
            {
                return new PdfRgbColor(250, 128, 114);
            }
        }

        public static PdfRgbColor SandyBrown
        {
            get
            {
                return new PdfRgbColor(244, 164, 96);
            }
        }

        public static PdfRgbColor SeaGreen
        {
            get
            {
                return new PdfRgbColor(46, 139, 87);
            }
        }

        public static PdfRgbColor SeaShell
        {
            get
            {
                return new PdfRgbColor(255, 245, 238);
            }
        }

        public static PdfRgbColor Sienna
        {
            get
            {
                return new PdfRgbColor(160, 82, 45);
            }
        }

        public static PdfRgbColor Silver
        {
            get
            {
                return new PdfRgbColor(192, 192, 192);
            }
        }

        public static PdfRgbColor SkyBlue
        {
            get
            {
                return new PdfRgbColor(135, 206, 235);
            }
        }

        public static PdfRgbColor SlateBlue
        {
            get
            {
                return new PdfRgbColor(106, 90, 205);
            }
        }

        public static PdfRgbColor SlateGray
        {
            get
            {
                return new PdfRgbColor(112, 128, 144);
            }
        }

        public static PdfRgbColor Snow
        {
            get
            {
                return new PdfRgbColor(255, 250, 250);
            }
        }

        public static PdfRgbColor SpringGreen
        {
            get
            {
                return new PdfRgbColor(0, 255, 127);
            }
        }

        public static PdfRgbColor SteelBlue
        {
            get
            {
                return new PdfRgbColor(70, 130, 180);
            }
        }

        public static PdfRgbColor Tan
        {
            get
            {
                return new PdfRgbColor(210, 180, 140);
            }
        }

        /// <summary>
        /// Green and blue at 128 each, the half-level form of Cyan.
        /// </summary>
        public static PdfRgbColor Teal
        {
            get
            {
                return new PdfRgbColor(0, 128, 128);
            }
        }

        public static PdfRgbColor Thistle
        {
            get
            {
                return new PdfRgbColor(216, 191, 216);
            }
        }

        public static PdfRgbColor Tomato
        {
            get
            {
                return new PdfRgbColor(255, 99, 71);
            }
        }

        public static PdfRgbColor Turquoise
        {
            get
            {
                return new PdfRgbColor(64, 224, 208);
            }
        }

        public static PdfRgbColor Violet
        {
            get
            {
                return new PdfRgbColor(238, 130, 238);
            }
        }

        public static PdfRgbColor Wheat
        {
            get
            {
                return new PdfRgbColor(245, 222, 179);
            }
        }

        /// <summary>
        /// Also the result of NavigateConnection with factor 1 or an out-of-range factor, whatever
        /// the starting color.
        /// </summary>
        public static PdfRgbColor White
        {
            get
            {
                return new PdfRgbColor(255, 255, 255);
            }
        }

        public static PdfRgbColor WhiteSmoke
        {
            get
            {
                return new PdfRgbColor(245, 245, 245);
            }
        }

        /// <summary>
        /// Full red and green with no blue, rendered by EnableMemory as "#FFFF00".
        /// </summary>
        public static PdfRgbColor Yellow
        {
            get
            {
                return new PdfRgbColor(255, 255, 0);
            }
        }

        public static PdfRgbColor YellowGreen
        {
            get
            {
                return new PdfRgbColor(154, 205, 50);
            }
        }
    }
}
