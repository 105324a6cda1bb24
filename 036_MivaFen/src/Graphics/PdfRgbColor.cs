/*
 * Represents a color as three byte channels, and ties every instance to the shared RGB color space
 * singleton through the base constructor. Instances come from bytes, a System.Drawing.Color, a hex
 * string or one of the named static properties, and they stay mutable through R, G and B. Darken
 * and Lighten scale the channels in double precision and round the result into new instances.
 * ToHexString and FromHexString convert to and from a "#rrggbb" text form. GetComponents hands the
 * channels on as three values in the 0 to 1 range, the same range that
 * PdfRgbColorSpace.CreateColor converts back from.
 */
using System;
using System.Globalization;

namespace MivaFen.Graphics
{
  public class PdfRgbColor
    : PdfColor
  {
    /// <summary>
    /// Chains to the base with the shared RGB color space; the channel fields keep their default of
    /// 0, so this yields black. PdfRgbColorSpace.CreateColor also falls back to this constructor
    /// when its input is unusable.
    /// </summary>
    public PdfRgbColor()
      : base(PdfRgbColorSpace.Instance)
    {
    }

    /// <summary>
    /// The System.Drawing.Color constructor also routes through here, so the color space is set
    /// before any channel is assigned.
    /// </summary>
    public PdfRgbColor(byte r, byte g, byte b)
      : this()
    {
      this.r = r;
      this.g = g;
      this.b = b;
    }

    /// <summary>
    /// Only the R, G and B bytes are taken and the alpha of the source color is dropped, so a half
    /// transparent red becomes an opaque (255, 0, 0).
    /// </summary>
    public PdfRgbColor(System.Drawing.Color color)
      : this(color.R, color.G, color.B)
    {
    }

    /// <summary>
    /// The channels can be set after construction, so a color held elsewhere can be changed in
    /// place; call Copy before editing a color that is shared.
    /// </summary>
    public byte R
    {
      get { return r; }

      set { r = value; }
    }

    public byte G
    {
      get { return g; }

      set { g = value; }
    }

    public byte B
    {
      get { return b; }

      set { b = value; }
    }

    /// <summary>
    /// Equality compares the three channels only. The color space is not checked, because every
    /// constructor passes the same singleton. An object that is not a PdfRgbColor, including null,
    /// gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
      PdfRgbColor rgbColor = obj as PdfRgbColor;

      if (rgbColor == null)
      {
        return false;
      }

      if (rgbColor.R == r)
      {
        if (rgbColor.G == g)
        {
          return rgbColor.B == b;
        }
      }

      return false;
    }

    /// <summary>
    /// The hash comes only from the three channels, so colors that are Equal hash the same. Because
    /// the channels are settable, changing one after the color is put in a hash set or used as a
    /// dictionary key changes its hash.
    /// </summary>
    public override int GetHashCode()
    {
      return (r << 16 + g << 8 + b).GetHashCode();
    }

    /// <summary>
    /// Returns an independent instance, so changing the copy's channels leaves this one untouched.
    /// </summary>
    public override PdfColor Copy()
    {
      return new PdfRgbColor(r, g, b);
    }

    /// <summary>
    /// Returns this same object rather than a copy, so setting R, G or B on the result also changes
    /// the original.
    /// </summary>
    public override PdfRgbColor ToRgbColor()
    {
      return this;
    }

    #region Built-In Colors

    /// <summary>
    /// Each named color getter builds a new instance on every read, so callers may change the
    /// channels of the result without altering what later reads return.
    /// </summary>
    public static PdfRgbColor AliceBlue
    {
      get { return new PdfRgbColor(240, 248, 255); }
    }

    public static PdfRgbColor AntiqueWhite
    {
      get { return new PdfRgbColor(250, 235, 215); }
    }

    public static PdfRgbColor Aqua
    {
      get { return new PdfRgbColor(0, 255, 255); }
    }

    public static PdfRgbColor Aquamarine
    {
      get { return new PdfRgbColor(127, 255, 212); }
    }

    public static PdfRgbColor Azure
    {
      get { return new PdfRgbColor(240, 255, 255); }
    }

    public static PdfRgbColor Beige
    {
      get { return new PdfRgbColor(245, 245, 220); }
    }

    public static PdfRgbColor Bisque
    {
      get { return new PdfRgbColor(255, 228, 196); }
    }

    public static PdfRgbColor Black
    {
      get { return new PdfRgbColor(0, 0, 0); }
    }

    public static PdfRgbColor BlanchedAlmond
    {
      get { return new PdfRgbColor(255, 235, 205); }
    }

    public static PdfRgbColor Blue
    {
      get { return new PdfRgbColor(0, 0, 255); }
    }

    public static PdfRgbColor BlueViolet
    {
      get { return new PdfRgbColor(138, 43, 226); }
    }

    public static PdfRgbColor Brown
    {
      get { return new PdfRgbColor(165, 42, 42); }
    }

    public static PdfRgbColor BurlyWood
    {
      get { return new PdfRgbColor(222, 184, 135); }
    }

    public static PdfRgbColor CadetBlue
    {
      get { return new PdfRgbColor(95, 158, 160); }
    }

    public static PdfRgbColor Chartreuse
    {
      get { return new PdfRgbColor(127, 255, 0); }
    }

    public static PdfRgbColor Chocolate
    {
      get { return new PdfRgbColor(210, 105, 30); }
    }

    public static PdfRgbColor Coral
    {
      get { return new PdfRgbColor(255, 127, 80); }
    }

    public static PdfRgbColor CornflowerBlue
    {
      get { return new PdfRgbColor(100, 149, 237); }
    }

    public static PdfRgbColor Cornsilk
    {
      get { return new PdfRgbColor(255, 248, 220); }
    }

    public static PdfRgbColor Crimson
    {
      get { return new PdfRgbColor(220, 20, 60); }
    }

    /// <summary>
    /// Same channels as Aqua, so the two compare equal through Equals and give the same hex string.
    /// </summary>
    public static PdfRgbColor Cyan
    {
      get { return new PdfRgbColor(0, 255, 255); }
    }

    public static PdfRgbColor DarkBlue
    {
      get { return new PdfRgbColor(0, 0, 139); }
    }

    public static PdfRgbColor DarkCyan
    {
      get { return new PdfRgbColor(0, 139, 139); }
    }

    public static PdfRgbColor DarkGoldenrod
    {
      get { return new PdfRgbColor(184, 134, 11); }
    }

    /// <summary>
    /// DarkGray is 169 per channel while Gray is 128, so DarkGray is the lighter of the two.
    /// </summary>
    public static PdfRgbColor DarkGray
    {
      get { return new PdfRgbColor(169, 169, 169); }
    }

    public static PdfRgbColor DarkGreen
    {
      get { return new PdfRgbColor(0, 100, 0); }
    }

    public static PdfRgbColor DarkKhaki
    {
      get { return new PdfRgbColor(189, 183, 107); }
    }

    public static PdfRgbColor DarkMagenta
    {
      get { return new PdfRgbColor(139, 0, 139); }
    }

    public static PdfRgbColor DarkOliveGreen
    {
      get { return new PdfRgbColor(85, 107, 47); }
    }

    public static PdfRgbColor DarkOrange
    {
      get { return new PdfRgbColor(255, 140, 0); }
    }

    public static PdfRgbColor DarkOrchid
    {
      get { return new PdfRgbColor(153, 50, 204); }
    }

    public static PdfRgbColor DarkRed
    {
      get { return new PdfRgbColor(139, 0, 0); }
    }

    public static PdfRgbColor DarkSalmon
    {
      get { return new PdfRgbColor(233, 150, 122); }
    }

    public static PdfRgbColor DarkSeaGreen
    {
      get { return new PdfRgbColor(143, 188, 139); }
    }

    public static PdfRgbColor DarkSlateBlue
    {
      get { return new PdfRgbColor(72, 61, 139); }
    }

    public static PdfRgbColor DarkSlateGray
    {
      get { return new PdfRgbColor(47, 79, 79); }
    }

    public static PdfRgbColor DarkTurquoise
    {
      get { return new PdfRgbColor(0, 206, 209); }
    }

    public static PdfRgbColor DarkViolet
    {
      get { return new PdfRgbColor(148, 0, 211); }
    }

    public static PdfRgbColor DeepPink
    {
      get { return new PdfRgbColor(255, 20, 147); }
    }

    public static PdfRgbColor DeepSkyBlue
    {
      get { return new PdfRgbColor(0, 191, 255); }
    }

    public static PdfRgbColor DimGray
    {
      get { return new PdfRgbColor(105, 105, 105); }
    }

    public static PdfRgbColor DodgerBlue
    {
      get { return new PdfRgbColor(30, 144, 255); }
    }

    public static PdfRgbColor Firebrick
    {
      get { return new PdfRgbColor(178, 34, 34); }
    }

    public static PdfRgbColor FloralWhite
    {
      get { return new PdfRgbColor(255, 250, 240); }
    }

    public static PdfRgbColor ForestGreen
    {
      get { return new PdfRgbColor(34, 139, 34); }
    }

    public static PdfRgbColor Fuchsia
    {
      get { return new PdfRgbColor(255, 0, 255); }
    }

    public static PdfRgbColor Gainsboro
    {
      get { return new PdfRgbColor(220, 220, 220); }
    }

    public static PdfRgbColor GhostWhite
    {
      get { return new PdfRgbColor(248, 248, 255); }
    }

    public static PdfRgbColor Gold
    {
      get { return new PdfRgbColor(255, 215, 0); }
    }

    public static PdfRgbColor Goldenrod
    {
      get { return new PdfRgbColor(218, 165, 32); }
    }

    public static PdfRgbColor Gray
    {
      get { return new PdfRgbColor(128, 128, 128); }
    }

    public static PdfRgbColor Green
    {
      get { return new PdfRgbColor(0, 128, 0); }
    }

    public static PdfRgbColor GreenYellow
    {
      get { return new PdfRgbColor(173, 255, 47); }
    }

    public static PdfRgbColor Honeydew
    {
      get { return new PdfRgbColor(240, 255, 240); }
    }

    public static PdfRgbColor HotPink
    {
      get { return new PdfRgbColor(255, 105, 180); }
    }

    public static PdfRgbColor IndianRed
    {
      get { return new PdfRgbColor(205, 92, 92); }
    }

    public static PdfRgbColor Indigo
    {
      get { return new PdfRgbColor(75, 0, 130); }
    }

    public static PdfRgbColor Ivory
    {
      get { return new PdfRgbColor(255, 255, 240); }
    }

    public static PdfRgbColor Khaki
    {
      get { return new PdfRgbColor(240, 230, 140); }
    }

    public static PdfRgbColor Lavender
    {
      get { return new PdfRgbColor(230, 230, 250); }
    }

    public static PdfRgbColor LavenderBlush
    {
      get { return new PdfRgbColor(255, 240, 245); }
    }

    public static PdfRgbColor LawnGreen
    {
      get { return new PdfRgbColor(124, 252, 0); }
    }

    public static PdfRgbColor LemonChiffon
    {
      get { return new PdfRgbColor(255, 250, 205); }
    }

    public static PdfRgbColor LightBlue
    {
      get { return new PdfRgbColor(173, 216, 230); }
    }

    public static PdfRgbColor LightCoral
    {
      get { return new PdfRgbColor(240, 128, 128); }
    }

    public static PdfRgbColor LightCyan
    {
      get { return new PdfRgbColor(224, 255, 255); }
    }

    public static PdfRgbColor LightGoldenrodYellow
    {
      get { return new PdfRgbColor(250, 250, 210); }
    }

    public static PdfRgbColor LightGreen
    {
      get { return new PdfRgbColor(144, 238, 144); }
    }

    public static PdfRgbColor LightGray
    {
      get { return new PdfRgbColor(211, 211, 211); }
    }

    public static PdfRgbColor LightPink
    {
      get { return new PdfRgbColor(255, 182, 193); }
    }

    public static PdfRgbColor LightSalmon
    {
      get { return new PdfRgbColor(255, 160, 122); }
    }

    public static PdfRgbColor LightSeaGreen
    {
      get { return new PdfRgbColor(32, 178, 170); }
    }

    public static PdfRgbColor LightSkyBlue
    {
      get { return new PdfRgbColor(135, 206, 250); }
    }

    public static PdfRgbColor LightSlateGray
    {
      get { return new PdfRgbColor(119, 136, 153); }
    }

    public static PdfRgbColor LightSteelBlue
    {
      get { return new PdfRgbColor(176, 196, 222); }
    }

    public static PdfRgbColor LightYellow
    {
      get { return new PdfRgbColor(255, 255, 224); }
    }

    public static PdfRgbColor Lime
    {
      get { return new PdfRgbColor(0, 255, 0); }
    }

    public static PdfRgbColor LimeGreen
    {
      get { return new PdfRgbColor(50, 205, 50); }
    }

    public static PdfRgbColor Linen
    {
      get { return new PdfRgbColor(250, 240, 230); }
    }

    /// <summary>
    /// Same channels as Fuchsia, so Equals cannot tell the two apart.
    /// </summary>
    public static PdfRgbColor Magenta
    {
      get { return new PdfRgbColor(255, 0, 255); }
    }

    public static PdfRgbColor Maroon
    {
      get { return new PdfRgbColor(128, 0, 0); }
    }

    public static PdfRgbColor MediumAquamarine
    {
      get { return new PdfRgbColor(102, 205, 170); }
    }

    public static PdfRgbColor MediumBlue
    {
      get { return new PdfRgbColor(0, 0, 205); }
    }

    public static PdfRgbColor MediumOrchid
    {
      get { return new PdfRgbColor(186, 85, 211); }
    }

    public static PdfRgbColor MediumPurple
    {
      get { return new PdfRgbColor(147, 112, 219); }
    }

    public static PdfRgbColor MediumSeaGreen
    {
      get { return new PdfRgbColor(60, 179, 113); }
    }

    public static PdfRgbColor MediumSlateBlue
    {
      get { return new PdfRgbColor(123, 104, 238); }
    }

    public static PdfRgbColor MediumSpringGreen
    {
      get { return new PdfRgbColor(0, 250, 154); }
    }

    public static PdfRgbColor MediumTurquoise
    {
      get { return new PdfRgbColor(72, 209, 204); }
    }

    public static PdfRgbColor MediumVioletRed
    {
      get { return new PdfRgbColor(199, 21, 133); }
    }

    public static PdfRgbColor MidnightBlue
    {
      get { return new PdfRgbColor(25, 25, 112); }
    }

    public static PdfRgbColor MintCream
    {
      get { return new PdfRgbColor(245, 255, 250); }
    }

    public static PdfRgbColor MistyRose
    {
      get { return new PdfRgbColor(255, 228, 225); }
    }

    public static PdfRgbColor Moccasin
    {
      get { return new PdfRgbColor(255, 228, 181); }
    }

    public static PdfRgbColor NavajoWhite
    {
      get { return new PdfRgbColor(255, 222, 173); }
    }

    public static PdfRgbColor Navy
    {
      get { return new PdfRgbColor(0, 0, 128); }
    }

    public static PdfRgbColor OldLace
    {
      get { return new PdfRgbColor(253, 245, 230); }
    }

    public static PdfRgbColor Olive
    {
      get { return new PdfRgbColor(128, 128, 0); }
    }

    public static PdfRgbColor OliveDrab
    {
      get { return new PdfRgbColor(107, 142, 35); }
    }

    public static PdfRgbColor Orange
    {
      get { return new PdfRgbColor(255, 165, 0); }
    }

    public static PdfRgbColor OrangeRed
    {
      get { return new PdfRgbColor(255, 69, 0); }
    }

    public static PdfRgbColor Orchid
    {
      get { return new PdfRgbColor(218, 112, 214); }
    }

    public static PdfRgbColor PaleGoldenrod
    {
      get { return new PdfRgbColor(238, 232, 170); }
    }

    public static PdfRgbColor PaleGreen
    {
      get { return new PdfRgbColor(152, 251, 152); }
    }

    public static PdfRgbColor PaleTurquoise
    {
      get { return new PdfRgbColor(175, 238, 238); }
    }

    public static PdfRgbColor PaleVioletRed
    {
      get { return new PdfRgbColor(219, 112, 147); }
    }

    public static PdfRgbColor PapayaWhip
    {
      get { return new PdfRgbColor(255, 239, 213); }
    }

    public static PdfRgbColor PeachPuff
    {
      get { return new PdfRgbColor(255, 218, 185); }
    }

    public static PdfRgbColor Peru
    {
      get { return new PdfRgbColor(205, 133, 63); }
    }

    public static PdfRgbColor Pink
    {
      get { return new PdfRgbColor(255, 192, 203); }
    }

    public static PdfRgbColor Plum
    {
      get { return new PdfRgbColor(221, 160, 221); }
    }

    public static PdfRgbColor PowderBlue
    {
      get { return new PdfRgbColor(176, 224, 230); }
    }

    public static PdfRgbColor Purple
    {
      get { return new PdfRgbColor(128, 0, 128); }
    }

    public static PdfRgbColor Red
    {
      get { return new PdfRgbColor(255, 0, 0); }
    }

    public static PdfRgbColor RosyBrown
    {
      get { return new PdfRgbColor(188, 143, 143); }
    }

    public static PdfRgbColor RoyalBlue
    {
      get { return new PdfRgbColor(65, 105, 225); }
    }

    public static PdfRgbColor SaddleBrown
    {
      get { return new PdfRgbColor(139, 69, 19); }
    }

    public static PdfRgbColor Salmon
    {
      get { return new PdfRgbColor(250, 128, 114); }
    }

    public static PdfRgbColor SandyBrown
    {
      get { return new PdfRgbColor(244, 164, 96); }
    }

    public static PdfRgbColor SeaGreen
    {
      get { return new PdfRgbColor(46, 139, 87); }
    }

    public static PdfRgbColor SeaShell
    {
      get { return new PdfRgbColor(255, 245, 238); }
    }

    public static PdfRgbColor Sienna
    {
      get { return new PdfRgbColor(160, 82, 45); }
    }

    public static PdfRgbColor Silver
    {
      get { return new PdfRgbColor(192, 192, 192); }
    }

    public static PdfRgbColor SkyBlue
    {
      get { return new PdfRgbColor(135, 206, 235); }
    }

    public static PdfRgbColor SlateBlue
    {
      get { return new PdfRgbColor(106, 90, 205); }
    }

    public static PdfRgbColor SlateGray
    {
      get { return new PdfRgbColor(112, 128, 144); }
    }

    public static PdfRgbColor Snow
    {
      get { return new PdfRgbColor(255, 250, 250); }
    }

    public static PdfRgbColor SpringGreen
    {
      get { return new PdfRgbColor(0, 255, 127); }
    }

    public static PdfRgbColor SteelBlue
    {
      get { return new PdfRgbColor(70, 130, 180); }
    }

    public static PdfRgbColor Tan
    {
      get { return new PdfRgbColor(210, 180, 140); }
    }

    public static PdfRgbColor Teal
    {
      get { return new PdfRgbColor(0, 128, 128); }
    }

    public static PdfRgbColor Thistle
    {
      get { return new PdfRgbColor(216, 191, 216); }
    }

    public static PdfRgbColor Tomato
    {
      get { return new PdfRgbColor(255, 99, 71); }
    }

    public static PdfRgbColor Turquoise
    {
      get { return new PdfRgbColor(64, 224, 208); }
    }

    public static PdfRgbColor Violet
    {
      get { return new PdfRgbColor(238, 130, 238); }
    }

    public static PdfRgbColor Wheat
    {
      get { return new PdfRgbColor(245, 222, 179); }
    }

    public static PdfRgbColor White
    {
      get { return new PdfRgbColor(255, 255, 255); }
    }

    public static PdfRgbColor WhiteSmoke
    {
      get { return new PdfRgbColor(245, 245, 245); }
    }

    public static PdfRgbColor Yellow
    {
      get { return new PdfRgbColor(255, 255, 0); }
    }

    public static PdfRgbColor YellowGreen
    {
      get { return new PdfRgbColor(154, 205, 50); }
    }

    #endregion Built-In Colors

    /// <summary>
    /// Writes each channel as two lowercase hex digits padded with zero. For example, (255, 128, 0)
    /// gives "#ff8000" and (0, 10, 5) gives "#000a05". The output parses back through FromHexString
    /// to the same channels.
    /// </summary>
    internal string ToHexString()
    {
      return string.Format("#{0:x2}{1:x2}{2:x2}", r, g, b);
    }

    /// <summary>
    /// Scales each channel toward 0 and returns a new color, leaving this one unchanged. A factor
    /// of 0 gives black and 1 keeps the same channels. A factor outside 0 to 1 is replaced by 1, so
    /// it has no effect.
    /// </summary>
    internal PdfRgbColor Darken(double factor)
    {
      // The channels are copied into doubles that shadow the fields, so the multiplication keeps
      // its fractions until the final rounding.
      double r = this.r;
      double g = this.g;
      double b = this.b;

      //multiply color by factor
      if (factor < 0 || factor > 1)
      {
        factor = 1;
      }
      r *= factor;
      g *= factor;
      b *= factor;

      // Adding 0.5 before the byte cast rounds to the nearest value, since the cast truncates. For
      // example, channel 255 with factor 0.5 gives 127.5, and adding 0.5 gives 128. Results stay
      // within 0 to 255 because the factor is at most 1.
      return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
    }

    /// <summary>
    /// Moves each channel toward 255 by the given share of the remaining distance and returns a new
    /// color. A factor of 0 keeps the channels and 1 gives white. A factor outside 0 to 1 is
    /// replaced by 1, so unlike in Darken it yields white.
    /// </summary>
    internal PdfRgbColor Lighten(double factor)
    {
      double r = this.r;
      double g = this.g;
      double b = this.b;

      //lighten color
      if (factor < 0 || factor > 1)
      {
        factor = 1;
      }

      // For example, channel 100 with factor 0.5 gives (255 - 100) * 0.5 + 100 = 177.5, which the
      // rounding below turns into 178.
      r = (255 - r) * factor + r;
      g = (255 - g) * factor + g;
      b = (255 - b) * factor + b;

      return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
    }

    /// <summary>
    /// Parses "#rrggbb" or "rrggbb" text into a new color. Null or empty input returns null rather
    /// than a color, so callers must check the result.
    /// </summary>
    internal static PdfRgbColor FromHexString(string hex)
    {
      if (string.IsNullOrEmpty(hex))
      {
        return null;
      }

      if (hex.StartsWith("#"))
      {
        hex = hex.Substring(1);
      }

      // Strings shorter than six characters are padded so the three two-character slices below
      // cannot run past the end. For example, "fff" becomes "fff000000", which reads as (255, 240,
      // 0) and not as white. A lone "#" leaves an empty string here, which becomes "000000",
      // black.
      if (hex.Length < 6)
      {
        hex += "000000";
      }

      byte r = 0;
      // A slice that is not valid hex leaves its channel at 0, because TryParse outputs 0 on
      // failure and its return value is ignored. Characters past the sixth, such as an alpha pair,
      // are never read.
      byte.TryParse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
      byte g = 0;
      byte.TryParse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
      byte b = 0;
      byte.TryParse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

      return new PdfRgbColor(r, g, b);
    }

    /// <summary>
    /// Writes the channels as values from 0 to 1 into three consecutive slots starting at offset,
    /// and returns the number of slots written. The array must have room through offset + 2. For
    /// example, 128 becomes 128 / 255, about 0.502.
    /// </summary>
    internal override int GetComponents(double[] components, int offset)
    {
      // The cast to double keeps this from being integer division, which would give 0 for every
      // channel below 255.
      components[offset] = (double)r / 255;
      components[offset + 1] = (double)g / 255;
      components[offset + 2] = (double)b / 255;
      return 3;
    }

    /// <summary>
    /// Backing storage for R, G and B; the whole byte range 0 to 255 is valid, so the setters need
    /// no checks.
    /// </summary>
    private byte r, g, b;
  }
}
