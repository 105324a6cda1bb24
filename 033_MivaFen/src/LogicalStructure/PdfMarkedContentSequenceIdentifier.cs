/*
 * Represents structure content as a bare number object rather than a dictionary, and Identifier
 * reads and writes that number in place.
 */
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
  public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
  {
    private PdfCosNumber _mcidDictionary;

    public PdfMarkedContentSequenceIdentifier() => this._mcidDictionary = new PdfCosNumber();

    public PdfMarkedContentSequenceIdentifier(int id) => this._mcidDictionary = new PdfCosNumber((double) id);

    internal PdfMarkedContentSequenceIdentifier(PdfCosNumber mcidDictionary) => this._mcidDictionary = mcidDictionary;

    public PdfCosObject CosContent => (PdfCosObject) this._mcidDictionary;

    public int Identifier
    {
      // The stored double is truncated to int, so 3.7 reads as 3.
      get => (int) this._mcidDictionary.Value;
      set => this._mcidDictionary.Value = (double) value;
    }
  }
}
