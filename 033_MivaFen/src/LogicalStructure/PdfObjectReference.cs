/*
 * Wraps an object reference dictionary: Page keeps a page object and writes its dictionary to the
 * page entry, while Stream reads and writes the object entry directly.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
  public class PdfObjectReference : IPdfStructureElementContent
  {
    private PdfCosDictionary _objrDictionary;
    private PdfPage _pageReference;

    public PdfObjectReference()
    {
      this._objrDictionary = (PdfCosDictionary) new PdfCosDictionaryContainer();
      this._objrDictionary[PdfNames.Type] = (PdfCosObject) PdfNames.OBJR;
    }

    internal PdfObjectReference(PdfCosDictionary objrDictionary) => this._objrDictionary = objrDictionary;

    public PdfCosObject CosContent => (PdfCosObject) this._objrDictionary;

    public PdfPage Page
    {
      // The loading constructor does not read the page entry, so Page stays null for a loaded
      // reference until it is assigned.
      get => this._pageReference;
      set
      {
        this._pageReference = value;
        PdfCosDictionary objrDictionary = this._objrDictionary;
        PdfCosName pg = PdfNames.Pg;
        PdfCosDictionary dictionary;
        if (this._pageReference == null)
          dictionary = (PdfCosDictionary) null;
        else
          dictionary = this._pageReference.CosDictionary;
        PdfCosObject pdfCosObject = (PdfCosObject) dictionary;
        objrDictionary[pg] = pdfCosObject;
      }
    }

    public PdfCosDictionaryContainer Stream
    {
      // An object entry that is missing or is not a dictionary container reads as null.
      get => this._objrDictionary[PdfNames.Obj] as PdfCosDictionaryContainer;
      set => this._objrDictionary[PdfNames.Obj] = (PdfCosObject) value;
    }
  }
}
