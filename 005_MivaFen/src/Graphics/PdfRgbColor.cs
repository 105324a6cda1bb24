/*
 * Holds a colour as three 0–255 channel bytes, always bound to the shared
 * PdfRgbColorSpace.Instance, and converts it to and from other forms. FreeAddin writes a "#RRGGBB"
 * hex string and InsertWindow parses one back. ChangeResource writes the channels as doubles in
 * 0–1 into a caller's array. ConnectDeployment scales the channels toward black and NavigateForm
 * blends them toward white. Copies, derived colours and the named colour properties each return a
 * new instance; ToRgbColor is the exception and returns this. Equality and hashing depend only on
 * the three channel values.
 */
using System;
using System.Globalization;

namespace MivaFen.Graphics
{
	public class PdfRgbColor : PdfColor
	{
		/// <summary>
		/// Channel fields are mutable through R, G and B, so every holder of the same reference
		/// sees a change.
		/// </summary>
		private byte red;

		private byte green;

		private byte blue;

		/// <summary>
		/// The byte fields default to 0, so this constructor gives black in the shared RGB colour
		/// space.
		/// </summary>
		public PdfRgbColor()
			: base(PdfRgbColorSpace.Instance)
		{
		}

		/// <summary>
		/// Chains to this() so the colour space is set before the channels are assigned.
		/// </summary>
		public PdfRgbColor(byte r, byte g, byte b)
			: this()
		{
			red = r;
			green = g;
			blue = b;
		}

		public byte R
		{
			get
			{
				return red;
			}
			set
			{
				red = value;
			}
		}

		public byte G
		{
			get
			{
				return green;
			}
			set
			{
				green = value;
			}
		}

		public byte B
		{
			get
			{
				return blue;
			}
			set
			{
				blue = value;
			}
		}

		/// <summary>
		/// Accepts only PdfRgbColor (or a subclass) and compares the three channels; the colour
		/// space is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			PdfRgbColor pdfRgbColor = obj as PdfRgbColor;
			if (pdfRgbColor == null)
			{
				return false;
			}
			if (pdfRgbColor.R == red && pdfRgbColor.G == green)
			{
				return pdfRgbColor.B == blue;
			}
			return false;
		}

		/// <summary>
		/// Packs the channels into one 24-bit integer as 0xRRGGBB. For example, (1, 2, 3) gives
		/// 65536 + 512 + 3 = 66051, so distinct colours get distinct hash codes. This agrees with
		/// Equals, which compares the same three values.
		/// </summary>
		public override int GetHashCode()
		{
			return ((red << 16) + (green << 8) + blue).GetHashCode();
		}

		/// <summary>
		/// Returns an independent instance, so changing the copy's channels leaves this one
		/// untouched.
		/// </summary>
		public override PdfColor Copy()
		{
			return new PdfRgbColor(red, green, blue);
		}

		/// <summary>
		/// Already RGB, so it returns this rather than a copy, and writes through R, G or B on the
		/// result change this colour.
		/// </summary>
		public override PdfRgbColor ToRgbColor()
		{
			return this;
		}

		/// <summary>
		/// Gives two uppercase hex digits per channel, e.g. (255, 128, 0) becomes "#FF8000", which
		/// InsertWindow parses back to the same channels.
		/// </summary>
		internal string FreeAddin()
		{
			return $"#{red:X2}{green:X2}{blue:X2}";
		}

		/// <summary>
		/// Multiplies each channel by factor, darkening toward black. Any factor below 0 or above 1
		/// is replaced by 1, which yields an unchanged copy. Adding 0.5 before the truncating byte
		/// cast rounds to the nearest value: red 255 with factor 0.5 gives 127.5 + 0.5 = 128.
		/// Results stay within 0–255 because factor is at most 1.
		/// </summary>
		internal PdfRgbColor ConnectDeployment(double factor)
		{
			double r = red;
			double g = green;
			double b = blue;
			if (factor < 0.0 || factor > 1.0)
			{
				factor = 1.0;
			}
			r *= factor;
			g *= factor;
			b *= factor;
			return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
		}

		/// <summary>
		/// Moves each channel toward 255 by the fraction factor, using c + (255 − c) × factor.
		/// Factor 0 leaves the colour unchanged and factor 1 gives white; an out-of-range factor
		/// becomes 1. For example, a channel of 100 with factor 0.5 gives 155 × 0.5 + 100 = 177.5,
		/// which rounds to 178. The result never exceeds 255, so the cast cannot wrap.
		/// </summary>
		internal PdfRgbColor NavigateForm(double factor)
		{
			double r = red;
			double g = green;
			double b = blue;
			if (factor < 0.0 || factor > 1.0)
			{
				factor = 1.0;
			}
			r = (255.0 - r) * factor + r;
			g = (255.0 - g) * factor + g;
			b = (255.0 - b) * factor + b;
			return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
		}

		/// <summary>
		/// Parses "RRGGBB" hex text, with or without a leading '#', into a new colour. It returns
		/// null for null or empty input. Only the first six characters are read and anything after
		/// them is ignored. Each pair is parsed separately, so one bad pair does not spoil the
		/// others.
		/// </summary>
		internal static PdfRgbColor InsertWindow(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			if (value.StartsWith("#"))
			{
				value = value.Substring(1);
			}
			// Padding with six zeros keeps the three two-character substrings in range for short
			// input. The padding appends rather than expands: "F00" becomes "F00000000" and parses
			// to (240, 0, 0), and a lone "#" becomes black.
			if (value.Length < 6)
			{
				value += "000000";
			}
			byte result = 0;
			// The TryParse result is ignored. A failed pair leaves its channel at 0, so "GG8000"
			// gives (0, 128, 0). Surrounding whitespace is allowed, and the invariant culture
			// keeps parsing independent of locale.
			byte.TryParse(value.Substring(0, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result);
			byte result2 = 0;
			byte.TryParse(value.Substring(2, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result2);
			byte result3 = 0;
			byte.TryParse(value.Substring(4, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result3);
			return new PdfRgbColor(result, result2, result3);
		}

		/// <summary>
		/// Writes red, green and blue as fractions of 255 at offset, offset + 1 and offset + 2. For
		/// example, 255 becomes 1.0 and 128 becomes about 0.502. It returns 3, the count written,
		/// so the caller can advance its offset; the array must have room for all three slots.
		/// </summary>
		internal override int ChangeResource(double[] components, int offset)
		{
			components[offset] = red / 255.0;
			components[offset + 1] = green / 255.0;
			components[offset + 2] = blue / 255.0;
			return 3;
		}

		/// <summary>
		/// Each named colour builds a new instance on every access, so callers can change the
		/// result without affecting later reads; byte.MaxValue is 255.
		/// </summary>
		public static PdfRgbColor AliceBlue => new PdfRgbColor(240, 248, byte.MaxValue);

		public static PdfRgbColor AntiqueWhite => new PdfRgbColor(250, 235, 215);

		public static PdfRgbColor Aqua => new PdfRgbColor(0, byte.MaxValue, byte.MaxValue);

		public static PdfRgbColor Aquamarine => new PdfRgbColor(127, byte.MaxValue, 212);

		public static PdfRgbColor Azure => new PdfRgbColor(240, byte.MaxValue, byte.MaxValue);

		public static PdfRgbColor Beige => new PdfRgbColor(245, 245, 220);

		public static PdfRgbColor Bisque => new PdfRgbColor(byte.MaxValue, 228, 196);

		/// <summary>
		/// Same channels as the parameterless constructor produces.
		/// </summary>
		public static PdfRgbColor Black => new PdfRgbColor(0, 0, 0);

		public static PdfRgbColor BlanchedAlmond => new PdfRgbColor(byte.MaxValue, 235, 205);

		public static PdfRgbColor Blue => new PdfRgbColor(0, 0, byte.MaxValue);

		public static PdfRgbColor BlueViolet => new PdfRgbColor(138, 43, 226);

		public static PdfRgbColor Brown => new PdfRgbColor(165, 42, 42);

		public static PdfRgbColor BurlyWood => new PdfRgbColor(222, 184, 135);

		public static PdfRgbColor CadetBlue => new PdfRgbColor(95, 158, 160);

		public static PdfRgbColor Chartreuse => new PdfRgbColor(127, byte.MaxValue, 0);

		public static PdfRgbColor Chocolate => new PdfRgbColor(210, 105, 30);

		public static PdfRgbColor Coral => new PdfRgbColor(byte.MaxValue, 127, 80);

		public static PdfRgbColor CornflowerBlue => new PdfRgbColor(100, 149, 237);

		public static PdfRgbColor Cornsilk => new PdfRgbColor(byte.MaxValue, 248, 220);

		public static PdfRgbColor Crimson => new PdfRgbColor(220, 20, 60);

		/// <summary>
		/// Same channel values as Aqua, so the two compare equal under Equals.
		/// </summary>
		public static PdfRgbColor Cyan => new PdfRgbColor(0, byte.MaxValue, byte.MaxValue);

		public static PdfRgbColor DarkBlue => new PdfRgbColor(0, 0, 139);

		public static PdfRgbColor DarkCyan => new PdfRgbColor(0, 139, 139);

		public static PdfRgbColor DarkGoldenrod => new PdfRgbColor(184, 134, 11);

		public static PdfRgbColor DarkGray => new PdfRgbColor(169, 169, 169);

		public static PdfRgbColor DarkGreen => new PdfRgbColor(0, 100, 0);

		public static PdfRgbColor DarkKhaki => new PdfRgbColor(189, 183, 107);

		public static PdfRgbColor DarkMagenta => new PdfRgbColor(139, 0, 139);

		public static PdfRgbColor DarkOliveGreen => new PdfRgbColor(85, 107, 47);

		public static PdfRgbColor DarkOrange => new PdfRgbColor(byte.MaxValue, 140, 0);

		public static PdfRgbColor DarkOrchid => new PdfRgbColor(153, 50, 204);

		public static PdfRgbColor DarkRed => new PdfRgbColor(139, 0, 0);

		public static PdfRgbColor DarkSalmon => new PdfRgbColor(233, 150, 122);

		public static PdfRgbColor DarkSeaGreen => new PdfRgbColor(143, 188, 139);

		public static PdfRgbColor DarkSlateBlue => new PdfRgbColor(72, 61, 139);

		public static PdfRgbColor DarkSlateGray => new PdfRgbColor(47, 79, 79);

		public static PdfRgbColor DarkTurquoise => new PdfRgbColor(0, 206, 209);

		public static PdfRgbColor DarkViolet => new PdfRgbColor(148, 0, 211);

		public static PdfRgbColor DeepPink => new PdfRgbColor(byte.MaxValue, 20, 147);

		public static PdfRgbColor DeepSkyBlue => new PdfRgbColor(0, 191, byte.MaxValue);

		public static PdfRgbColor DimGray => new PdfRgbColor(105, 105, 105);

		public static PdfRgbColor DodgerBlue => new PdfRgbColor(30, 144, byte.MaxValue);

		public static PdfRgbColor Firebrick => new PdfRgbColor(178, 34, 34);

		public static PdfRgbColor FloralWhite => new PdfRgbColor(byte.MaxValue, 250, 240);

		public static PdfRgbColor ForestGreen => new PdfRgbColor(34, 139, 34);

		public static PdfRgbColor Fuchsia => new PdfRgbColor(byte.MaxValue, 0, byte.MaxValue);

		public static PdfRgbColor Gainsboro => new PdfRgbColor(220, 220, 220);

		public static PdfRgbColor GhostWhite => new PdfRgbColor(248, 248, byte.MaxValue);

		public static PdfRgbColor Gold => new PdfRgbColor(byte.MaxValue, 215, 0);

		public static PdfRgbColor Goldenrod => new PdfRgbColor(218, 165, 32);

		public static PdfRgbColor Gray => new PdfRgbColor(128, 128, 128);

		public static PdfRgbColor Green => new PdfRgbColor(0, 128, 0);

		public static PdfRgbColor GreenYellow => new PdfRgbColor(173, byte.MaxValue, 47);

		public static PdfRgbColor Honeydew => new PdfRgbColor(240, byte.MaxValue, 240);

		public static PdfRgbColor HotPink => new PdfRgbColor(byte.MaxValue, 105, 180);

		public static PdfRgbColor IndianRed => new PdfRgbColor(205, 92, 92);

		public static PdfRgbColor Indigo => new PdfRgbColor(75, 0, 130);

		public static PdfRgbColor Ivory => new PdfRgbColor(byte.MaxValue, byte.MaxValue, 240);

		public static PdfRgbColor Khaki => new PdfRgbColor(240, 230, 140);

		public static PdfRgbColor Lavender => new PdfRgbColor(230, 230, 250);

		public static PdfRgbColor LavenderBlush => new PdfRgbColor(byte.MaxValue, 240, 245);

		public static PdfRgbColor LawnGreen => new PdfRgbColor(124, 252, 0);

		public static PdfRgbColor LemonChiffon => new PdfRgbColor(byte.MaxValue, 250, 205);

		public static PdfRgbColor LightBlue => new PdfRgbColor(173, 216, 230);

		public static PdfRgbColor LightCoral => new PdfRgbColor(240, 128, 128);

		public static PdfRgbColor LightCyan => new PdfRgbColor(224, byte.MaxValue, byte.MaxValue);

		public static PdfRgbColor LightGoldenrodYellow => new PdfRgbColor(250, 250, 210);

		public static PdfRgbColor LightGreen => new PdfRgbColor(144, 238, 144);

		public static PdfRgbColor LightGray => new PdfRgbColor(211, 211, 211);

		public static PdfRgbColor LightPink => new PdfRgbColor(byte.MaxValue, 182, 193);

		public static PdfRgbColor LightSalmon => new PdfRgbColor(byte.MaxValue, 160, 122);

		public static PdfRgbColor LightSeaGreen => new PdfRgbColor(32, 178, 170);

		public static PdfRgbColor LightSkyBlue => new PdfRgbColor(135, 206, 250);

		public static PdfRgbColor LightSlateGray => new PdfRgbColor(119, 136, 153);

		public static PdfRgbColor LightSteelBlue => new PdfRgbColor(176, 196, 222);

		public static PdfRgbColor LightYellow => new PdfRgbColor(byte.MaxValue, byte.MaxValue, 224);

		public static PdfRgbColor Lime => new PdfRgbColor(0, byte.MaxValue, 0);

		public static PdfRgbColor LimeGreen => new PdfRgbColor(50, 205, 50);

		public static PdfRgbColor Linen => new PdfRgbColor(250, 240, 230);

		/// <summary>
		/// Same channel values as Fuchsia, so the two compare equal.
		/// </summary>
		public static PdfRgbColor Magenta => new PdfRgbColor(byte.MaxValue, 0, byte.MaxValue);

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

		public static PdfRgbColor MintCream => new PdfRgbColor(245, byte.MaxValue, 250);

		public static PdfRgbColor MistyRose => new PdfRgbColor(byte.MaxValue, 228, 225);

		public static PdfRgbColor Moccasin => new PdfRgbColor(byte.MaxValue, 228, 181);

		public static PdfRgbColor NavajoWhite => new PdfRgbColor(byte.MaxValue, 222, 173);

		public static PdfRgbColor Navy => new PdfRgbColor(0, 0, 128);

		public static PdfRgbColor OldLace => new PdfRgbColor(253, 245, 230);

		public static PdfRgbColor Olive => new PdfRgbColor(128, 128, 0);

		public static PdfRgbColor OliveDrab => new PdfRgbColor(107, 142, 35);

		public static PdfRgbColor Orange => new PdfRgbColor(byte.MaxValue, 165, 0);

		public static PdfRgbColor OrangeRed => new PdfRgbColor(byte.MaxValue, 69, 0);

		public static PdfRgbColor Orchid => new PdfRgbColor(218, 112, 214);

		public static PdfRgbColor PaleGoldenrod => new PdfRgbColor(238, 232, 170);

		public static PdfRgbColor PaleGreen => new PdfRgbColor(152, 251, 152);

		public static PdfRgbColor PaleTurquoise => new PdfRgbColor(175, 238, 238);

		public static PdfRgbColor PaleVioletRed => new PdfRgbColor(219, 112, 147);

		public static PdfRgbColor PapayaWhip => new PdfRgbColor(byte.MaxValue, 239, 213);

		public static PdfRgbColor PeachPuff => new PdfRgbColor(byte.MaxValue, 218, 185);

		public static PdfRgbColor Peru => new PdfRgbColor(205, 133, 63);

		public static PdfRgbColor Pink => new PdfRgbColor(byte.MaxValue, 192, 203);

		public static PdfRgbColor Plum => new PdfRgbColor(221, 160, 221);

		public static PdfRgbColor PowderBlue => new PdfRgbColor(176, 224, 230);

		public static PdfRgbColor Purple => new PdfRgbColor(128, 0, 128);

		public static PdfRgbColor Red => new PdfRgbColor(byte.MaxValue, 0, 0);

		public static PdfRgbColor RosyBrown => new PdfRgbColor(188, 143, 143);

		public static PdfRgbColor RoyalBlue => new PdfRgbColor(65, 105, 225);

		public static PdfRgbColor SaddleBrown => new PdfRgbColor(139, 69, 19);

		public static PdfRgbColor Salmon => new PdfRgbColor(250, 128, 114);

		public static PdfRgbColor SandyBrown => new PdfRgbColor(244, 164, 96);

		public static PdfRgbColor SeaGreen => new PdfRgbColor(46, 139, 87);

		public static PdfRgbColor SeaShell => new PdfRgbColor(byte.MaxValue, 245, 238);

		public static PdfRgbColor Sienna => new PdfRgbColor(160, 82, 45);

		public static PdfRgbColor Silver => new PdfRgbColor(192, 192, 192);

		public static PdfRgbColor SkyBlue => new PdfRgbColor(135, 206, 235);

		public static PdfRgbColor SlateBlue => new PdfRgbColor(106, 90, 205);

		public static PdfRgbColor SlateGray => new PdfRgbColor(112, 128, 144);

		public static PdfRgbColor Snow => new PdfRgbColor(byte.MaxValue, 250, 250);

		public static PdfRgbColor SpringGreen => new PdfRgbColor(0, byte.MaxValue, 127);

		public static PdfRgbColor SteelBlue => new PdfRgbColor(70, 130, 180);

		public static PdfRgbColor Tan => new PdfRgbColor(210, 180, 140);

		public static PdfRgbColor Teal => new PdfRgbColor(0, 128, 128);

		public static PdfRgbColor Thistle => new PdfRgbColor(216, 191, 216);

		public static PdfRgbColor Tomato => new PdfRgbColor(byte.MaxValue, 99, 71);

		public static PdfRgbColor Turquoise => new PdfRgbColor(64, 224, 208);

		public static PdfRgbColor Violet => new PdfRgbColor(238, 130, 238);

		public static PdfRgbColor Wheat => new PdfRgbColor(245, 222, 179);

		/// <summary>
		/// The colour NavigateForm returns for any input when factor is 1.
		/// </summary>
		public static PdfRgbColor White => new PdfRgbColor(byte.MaxValue, byte.MaxValue, byte.MaxValue);

		public static PdfRgbColor WhiteSmoke => new PdfRgbColor(245, 245, 245);

		public static PdfRgbColor Yellow => new PdfRgbColor(byte.MaxValue, byte.MaxValue, 0);

		public static PdfRgbColor YellowGreen => new PdfRgbColor(154, 205, 50);
	}
}
