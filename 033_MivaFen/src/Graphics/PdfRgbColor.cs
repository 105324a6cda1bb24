using System;
using System.Globalization;
namespace MivaFen.Graphics;
/// <summary>
/// Specifies color in RGB color space.
/// </summary>
public class PdfRgbColor : PdfColor
{
    /// <summary>
    /// Components are stored as bytes, so every value is already within 0..255 and no setter has to
    /// range-check.
    /// </summary>
    private byte r;
    private byte g;
    private byte b;
    /// <summary>
    /// Initializes a new instance of PdfRgbColor structure with all RGB color components
    /// set to 0 (0, 0, 0 - black).
    /// </summary>
    public PdfRgbColor() :
        base(PdfRgbColorSpace.Instance)
    {
        // Only binds the color to the shared DeviceRGB color space; the components keep their
        // default of 0, which gives black.
        return;
    }
    /// <summary>
    /// Initializes a new instance of PdfRgbColor structure with specified values of the RGB color components.
    /// </summary>
    /// <param name="r">Red component value.</param>
    /// <param name="g">Green component value.</param>
    /// <param name="b">Blue component value.</param>
    public PdfRgbColor(byte r, byte g, byte b) :
        this()
    {
        // The components are copied after this() has run, so the color space is already set when
        // they are assigned.
        this.r = r;
        this.g = g;
        this.b = b;
    }
    /// <summary>
    /// Gets or sets red component value.
    /// </summary>
    public byte R
    {
        get => r;
        // Setters change this instance in place. The named colors hand out a new object on each
        // read, so changing one never affects another caller.
        set => r = value;
    }
    /// <summary>
    /// Gets or sets green component value.
    /// </summary>
    public byte G
    {
        get => g;
        set => g = value;
    }
    /// <summary>
    /// Gets or sets blue component value.
    /// </summary>
    public byte B
    {
        get => b;
        set => b = value;
    }
    /// <summary>
    /// Checks whether this instance equal to the specified color.
    /// </summary>
    /// <param name="obj">Color to check.</param>
    public override bool Equals(object obj)
    {
        // Only the three components are compared. The color space is not checked, because every
        // PdfRgbColor is built on the same DeviceRGB instance.
        PdfRgbColor colorRgb = obj as PdfRgbColor;
        // Null input and any other PdfColor subtype both count as not equal.
        if (colorRgb is null)
            return false;
        if (colorRgb.R != r)
            return false;
        if (colorRgb.G != g)
            return false;
        if (colorRgb.B != b)
            return false;
        return true;
    }
    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override int GetHashCode() => (r << 16 + g << 8 + b).GetHashCode();
    /// <summary>
    /// Returns a new, independent instance. Changing the copy's components leaves this one as it
    /// is.
    /// </summary>
    public override PdfColor Copy() => new PdfRgbColor(r, g, b);
    /// <summary>
    /// Already RGB, so this returns the same object, not a copy. Changes made through the result
    /// also change this color.
    /// </summary>
    public override PdfRgbColor ToRgbColor() => this;
    /// <summary>
    /// Gives uppercase, two-digit, zero-padded hex with a leading '#'. For example, (255, 8, 0)
    /// gives "#FF0800".
    /// </summary>
    internal string ToHexRgbString() => string.Format("#{0:X02}{1:X02}{2:X02}", r, g, b);
    /// <summary>
    /// Multiplies each component by factor, which moves it toward 0. For example, 200 with factor
    /// 0.5 gives 100, and factor 0 gives black.
    /// </summary>
    internal PdfRgbColor MakeBrighter(double factor)
    {
        // The components are copied into doubles so that the products keep their fractions until
        // the final rounding.
        double r = this.r;
        double g = this.g;
        double b = this.b;
        // A factor outside 0..1 is replaced by 1. The result then equals the input color instead
        // of overflowing the byte range.
        if ((factor < 0.0) || (factor > 1.0)) factor = 1.0;
        double rf = r * factor;
        double gf = g * factor;
        double bf = b * factor;
        // Adding 0.5 before the byte cast rounds to nearest. For example, 127 * 0.5 = 63.5 gives
        // 64. With factor limited to 0..1, the value never goes above 255.
        return new PdfRgbColor((byte)(rf + 0.5), (byte)(gf + 0.5), (byte)(bf + 0.5));
    }
    /// <summary>
    /// Moves each component toward 255 by factor: c + (255 - c) * factor. For example, 100 with 0.5
    /// gives 177.5, which rounds to 178. Factor 1 gives white.
    /// </summary>
    internal PdfRgbColor MakeDarker(double factor)
    {
        double r = this.r;
        double g = this.g;
        double b = this.b;
        // As above, an out-of-range factor becomes 1. Here that turns every component into 255.
        if ((factor < 0.0) || (factor > 1.0)) factor = 1.0;
        r = (255 - r) * factor + r;
        g = (255 - g) * factor + g;
        b = (255 - b) * factor + b;
        // The result stays between c and 255, so adding 0.5 and casting cannot go past a byte.
        return new PdfRgbColor((byte)(r + 0.5), (byte)(g + 0.5), (byte)(b + 0.5));
    }
    /// <summary>
    /// Parses "RRGGBB", with or without a leading '#'. Only the first six hex digits are read, and
    /// any characters after them are ignored.
    /// </summary>
    internal static PdfRgbColor FromHexString(string hex)
    {
        // Returns null, not black, for null or empty input. Callers must handle a null result.
        if (string.IsNullOrEmpty(hex))
            return null;
        // A single leading '#' is removed. Any other prefix is left in place and goes into the
        // parse.
        if (hex.StartsWith("#"))
            hex = hex.Substring(1);
        // Short input is padded with zeros so that the three two-character substrings below never
        // run past the end. For example, "F" becomes "F000000" and reads as (240, 0, 0).
        if (hex.Length < 6)
            hex = hex + "000000";
        // When TryParse fails, the out value is 0, so an unreadable pair gives a 0 component
        // instead of an exception.
        byte r = 0;
        var result = byte.TryParse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
        byte g = 0;
        byte.TryParse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
        byte b = 0;
        result = byte.TryParse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);
        return new PdfRgbColor(r, g, b);
    }
    /// <summary>
    /// Writes the components as fractions in 0..1 (for example, 255 becomes 1.0 and 128 becomes
    /// about 0.502). It returns how many slots it used, so callers can move the offset forward. The
    /// array must have room for offset + 3 slots.
    /// </summary>
    internal override int FillValueArray(double[] values, int offset)
    {
        values[offset] = r / 255.0;
        values[offset + 1] = g / 255.0;
        values[offset + 2] = b / 255.0;
        return 3;
    }
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor AliceBlue => new PdfRgbColor(240, 248, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor AntiqueWhite => new PdfRgbColor(250, 235, 215);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Aqua => new PdfRgbColor(0, 255, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Aquamarine => new PdfRgbColor(127, 255, 212);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Azure => new PdfRgbColor(240, 255, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Beige => new PdfRgbColor(245, 245, 220);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Bisque => new PdfRgbColor(255, 228, 196);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Black => new PdfRgbColor(0, 0, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor BlanchedAlmond => new PdfRgbColor(255, 235, 205);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Blue => new PdfRgbColor(0, 0, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor BlueViolet => new PdfRgbColor(138, 43, 226);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Brown => new PdfRgbColor(165, 42, 42);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor BurlyWood => new PdfRgbColor(222, 184, 135);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor CadetBlue => new PdfRgbColor(95, 158, 160);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Chartreuse => new PdfRgbColor(127, 255, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Chocolate => new PdfRgbColor(210, 105, 30);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Coral => new PdfRgbColor(255, 127, 80);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor CornflowerBlue => new PdfRgbColor(100, 149, 237);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Cornsilk => new PdfRgbColor(255, 248, 220);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Crimson => new PdfRgbColor(220, 20, 60);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Cyan => new PdfRgbColor(0, 255, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkBlue => new PdfRgbColor(0, 0, 139);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkCyan => new PdfRgbColor(0, 139, 139);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkGoldenrod => new PdfRgbColor(184, 134, 11);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkGray => new PdfRgbColor(169, 169, 169);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkGreen => new PdfRgbColor(0, 100, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkKhaki => new PdfRgbColor(189, 183, 107);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkMagenta => new PdfRgbColor(139, 0, 139);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkOliveGreen => new PdfRgbColor(85, 107, 47);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkOrange => new PdfRgbColor(255, 140, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkOrchid => new PdfRgbColor(153, 50, 204);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkRed => new PdfRgbColor(139, 0, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkSalmon => new PdfRgbColor(233, 150, 122);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkSeaGreen => new PdfRgbColor(143, 188, 139);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkSlateBlue => new PdfRgbColor(72, 61, 139);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkSlateGray => new PdfRgbColor(47, 79, 79);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkTurquoise => new PdfRgbColor(0, 206, 209);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DarkViolet => new PdfRgbColor(148, 0, 211);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DeepPink => new PdfRgbColor(255, 20, 147);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DeepSkyBlue => new PdfRgbColor(0, 191, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DimGray => new PdfRgbColor(105, 105, 105);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor DodgerBlue => new PdfRgbColor(30, 144, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Firebrick => new PdfRgbColor(178, 34, 34);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor FloralWhite => new PdfRgbColor(255, 250, 240);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor ForestGreen => new PdfRgbColor(34, 139, 34);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Fuchsia => new PdfRgbColor(255, 0, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Gainsboro => new PdfRgbColor(220, 220, 220);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor GhostWhite => new PdfRgbColor(248, 248, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Gold => new PdfRgbColor(255, 215, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Goldenrod => new PdfRgbColor(218, 165, 32);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Gray => new PdfRgbColor(128, 128, 128);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Green => new PdfRgbColor(0, 128, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor GreenYellow => new PdfRgbColor(173, 255, 47);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Honeydew => new PdfRgbColor(240, 255, 240);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor HotPink => new PdfRgbColor(255, 105, 180);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor IndianRed => new PdfRgbColor(205, 92, 92);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Indigo => new PdfRgbColor(75, 0, 130);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Ivory => new PdfRgbColor(255, 255, 240);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Khaki => new PdfRgbColor(240, 230, 140);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Lavender => new PdfRgbColor(230, 230, 250);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LavenderBlush => new PdfRgbColor(255, 240, 245);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LawnGreen => new PdfRgbColor(124, 252, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LemonChiffon => new PdfRgbColor(255, 250, 205);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightBlue => new PdfRgbColor(173, 216, 230);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightCoral => new PdfRgbColor(240, 128, 128);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightCyan => new PdfRgbColor(224, 255, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightGoldenrodYellow => new PdfRgbColor(250, 250, 210);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightGreen => new PdfRgbColor(144, 238, 144);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightGray => new PdfRgbColor(211, 211, 211);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightPink => new PdfRgbColor(255, 182, 193);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightSalmon => new PdfRgbColor(255, 160, 122);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightSeaGreen => new PdfRgbColor(32, 178, 170);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightSkyBlue => new PdfRgbColor(135, 206, 250);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightSlateGray => new PdfRgbColor(119, 136, 153);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightSteelBlue => new PdfRgbColor(176, 196, 222);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LightYellow => new PdfRgbColor(255, 255, 224);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Lime => new PdfRgbColor(0, 255, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor LimeGreen => new PdfRgbColor(50, 205, 50);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Linen => new PdfRgbColor(250, 240, 230);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Magenta => new PdfRgbColor(255, 0, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Maroon => new PdfRgbColor(128, 0, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumAquamarine => new PdfRgbColor(102, 205, 170);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumBlue => new PdfRgbColor(0, 0, 205);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumOrchid => new PdfRgbColor(186, 85, 211);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumPurple => new PdfRgbColor(147, 112, 219);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumSeaGreen => new PdfRgbColor(60, 179, 113);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumSlateBlue => new PdfRgbColor(123, 104, 238);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumSpringGreen => new PdfRgbColor(0, 250, 154);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumTurquoise => new PdfRgbColor(72, 209, 204);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MediumVioletRed => new PdfRgbColor(199, 21, 133);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MidnightBlue => new PdfRgbColor(25, 25, 112);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MintCream => new PdfRgbColor(245, 255, 250);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor MistyRose => new PdfRgbColor(255, 228, 225);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Moccasin => new PdfRgbColor(255, 228, 181);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor NavajoWhite => new PdfRgbColor(255, 222, 173);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Navy => new PdfRgbColor(0, 0, 128);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor OldLace => new PdfRgbColor(253, 245, 230);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Olive => new PdfRgbColor(128, 128, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor OliveDrab => new PdfRgbColor(107, 142, 35);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Orange => new PdfRgbColor(255, 165, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor OrangeRed => new PdfRgbColor(255, 69, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Orchid => new PdfRgbColor(218, 112, 214);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PaleGoldenrod => new PdfRgbColor(238, 232, 170);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PaleGreen => new PdfRgbColor(152, 251, 152);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PaleTurquoise => new PdfRgbColor(175, 238, 238);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PaleVioletRed => new PdfRgbColor(219, 112, 147);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PapayaWhip => new PdfRgbColor(255, 239, 213);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PeachPuff => new PdfRgbColor(255, 218, 185);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Peru => new PdfRgbColor(205, 133, 63);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Pink => new PdfRgbColor(255, 192, 203);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Plum => new PdfRgbColor(221, 160, 221);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor PowderBlue => new PdfRgbColor(176, 224, 230);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Purple => new PdfRgbColor(128, 0, 128);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Red => new PdfRgbColor(255, 0, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor RosyBrown => new PdfRgbColor(188, 143, 143);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor RoyalBlue => new PdfRgbColor(65, 105, 225);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SaddleBrown => new PdfRgbColor(139, 69, 19);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Salmon => new PdfRgbColor(250, 128, 114);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SandyBrown => new PdfRgbColor(244, 164, 96);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SeaGreen => new PdfRgbColor(46, 139, 87);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SeaShell => new PdfRgbColor(255, 245, 238);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Sienna => new PdfRgbColor(160, 82, 45);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Silver => new PdfRgbColor(192, 192, 192);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SkyBlue => new PdfRgbColor(135, 206, 235);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SlateBlue => new PdfRgbColor(106, 90, 205);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SlateGray => new PdfRgbColor(112, 128, 144);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Snow => new PdfRgbColor(255, 250, 250);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SpringGreen => new PdfRgbColor(0, 255, 127);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor SteelBlue => new PdfRgbColor(70, 130, 180);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Tan => new PdfRgbColor(210, 180, 140);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Teal => new PdfRgbColor(0, 128, 128);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Thistle => new PdfRgbColor(216, 191, 216);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Tomato => new PdfRgbColor(255, 99, 71);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Turquoise => new PdfRgbColor(64, 224, 208);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Violet => new PdfRgbColor(238, 130, 238);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Wheat => new PdfRgbColor(245, 222, 179);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor White => new PdfRgbColor(255, 255, 255);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor WhiteSmoke => new PdfRgbColor(245, 245, 245);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor Yellow => new PdfRgbColor(255, 255, 0);
    /// <summary>
    /// Predefined color of the specified name.
    /// </summary>
    public static PdfRgbColor YellowGreen => new PdfRgbColor(154, 205, 50);
}
