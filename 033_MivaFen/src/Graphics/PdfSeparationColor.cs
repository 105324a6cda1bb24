namespace MivaFen.Graphics;
/// <summary>
/// Represents color in a Separation color space.
/// </summary>
public class PdfSeparationColor : PdfColor
{
    /// <summary>
    /// Initializes a new instance of PdfSeparationColor class.
    /// </summary>
    /// <param name="colorSpace">Color space for this color.</param>
    public PdfSeparationColor(PdfSeparationColorSpace colorSpace) :
        base(colorSpace)
    {
        return;
    }
    /// <summary>
    /// Defaults to full tint, 1.0, so a new separation color shows the full colorant.
    /// </summary>
    private double tint = 1.0;
    /// <summary>
    /// Gets or sets tint transformation of the color.
    /// </summary>
    public double Tint
    {
        get => tint;
        set
        {
            // The value is stored first and then clamped, so the field always ends up within 0..1.
            // For example, 1.7 is stored as 1.0 and -0.2 as 0.0.
            tint = value;
            if (tint < 0.0)
                tint = 0.0;
            if (tint > 1.0)
                tint = 1.0;
        }
    }
    /// <summary>
    /// Checks whether this instance equal to the specified color.
    /// </summary>
    /// <param name="obj">Color to check.</param>
    public override bool Equals(object obj)
    {
        PdfSeparationColor sc = obj as PdfSeparationColor;
        if (sc is null)
            return false;
        // Two colors are equal only if they share the same color space object, not merely an equal
        // one, and have the same tint.
        if (!ReferenceEquals(ColorSpace, sc.ColorSpace))
            return false;
        return sc.Tint == Tint;
    }
    /// <summary>
    /// Only the tint goes into the hash. Colors from different spaces with the same tint share a
    /// hash code but are not equal.
    /// </summary>
    public override int GetHashCode() => tint.GetHashCode();
    internal override int FillValueArray(double[] values, int offset)
    {
        // A separation color has exactly one component, so the function returns 1.
        values[offset] = tint;
        return 1;
    }
    /// <summary>
    /// The copy shares this color's color space instance, so it still compares equal under the
    /// reference check in Equals.
    /// </summary>
    public override PdfColor Copy() => new PdfSeparationColor(ColorSpace as PdfSeparationColorSpace) { Tint = this.Tint };
}
