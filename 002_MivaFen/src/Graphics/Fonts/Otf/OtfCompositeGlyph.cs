/*
 * Holds one composite glyph element as public mutable fields: an integer flag word, a glyph index,
 * two integer arguments and four double scale values. It has no parsing or validation logic, so
 * whatever code fills it decides what each value means.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf {
  /// <summary>
  /// Class define composite glyph elements
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Advanced)]
  public class OtfCompositeGlyph {
    #region Flags
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public int Flags;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public int GlyphIndex;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public int Argument1;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public int Argument2;
    /// <summary>
    /// The double fields default to 0.0, not 1.0, so any element whose scales are never assigned
    /// carries zero scales rather than an identity scale.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public double XScale;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public double YScale;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public double Scale01;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public double Scale10;
    #endregion Flags
  }
}
