using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies set character spacing operator (Tc).
  /// </summary>
  public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// This value is in unscaled text space units. It may be negative to tighten spacing, and it is
    /// not range-checked.
    /// </summary>
    private double characterSpacing;

    /// <summary>
    /// Initializes a new instance of the PdfSetCharacterSpacingOperator class.
    /// </summary>
    public PdfSetCharacterSpacingOperator()
      : base(PdfContentStreamOperatorType.SetCharacterSpacing)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfSetCharacterSpacingOperator class.
    /// </summary>
    /// <param name="characterSpacing">Character spacing.</param>
    public PdfSetCharacterSpacingOperator(double characterSpacing)
      : base(PdfContentStreamOperatorType.SetCharacterSpacing)
    {
      this.characterSpacing = characterSpacing;
    }

    /// <summary>
    /// Gets or sets character spacing.
    /// </summary>
    public double CharacterSpacing
    {
      get
      {
        return this.characterSpacing;
      }
      set
      {
        this.characterSpacing = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // This single operand precedes the Tc code. For example 0.5 writes "0.5 Tc".
      PackageInvoker.GenerateIcon(stream, new double[] { this.characterSpacing });
      base.Serialize(stream);
    }
  }
}
