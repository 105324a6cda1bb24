/*
 * Wraps a marked-content reference dictionary and keeps the page and form stream objects alongside
 * the dictionary entries that point to them. Each setter stores the object and writes its
 * dictionary, or null when cleared, so the two stay in step.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
  public class PdfMarkedContentReference : IPdfStructureElementContent
  {
    private PdfCosDictionary _mcrDictionary;
    private PdfPage _mcrPage;
    private PdfFormXObject _mcrPageStm;

    public PdfMarkedContentReference()
    {
      this._mcrDictionary = (PdfCosDictionary) new PdfCosDictionaryContainer();
      this._mcrDictionary[PdfNames.Type] = (PdfCosObject) PdfNames.MCR;
    }

    internal PdfMarkedContentReference(PdfCosDictionary mcrDictionary, PdfFixedDocument pdfDocument)
    {
      this._mcrDictionary = mcrDictionary;
      if (!(mcrDictionary[PdfNames.Pg] is PdfCosDictionary dictionary))
        return;
      // The page dictionary is matched against the document's pages; an index of -1 means no page
      // matched, and Page stays null.
      int index = pdfDocument.Pages.ToggleView(dictionary);
      if (index == -1)
        return;
      this._mcrPage = pdfDocument.Pages[index];
    }

    public PdfCosObject CosContent => (PdfCosObject) this._mcrDictionary;

    public PdfPage Page
    {
      get => this._mcrPage;
      set
      {
        this._mcrPage = value;
        this._mcrDictionary[PdfNames.Pg] = this._mcrPage != null ? (PdfCosObject) this._mcrPage.CosDictionary : (PdfCosObject) null;
      }
    }

    public PdfFormXObject Stream
    {
      get => this._mcrPageStm;
      set
      {
        // The loading constructor never fills this field, so Stream reads null for a loaded
        // reference even when its dictionary has a stream entry.
        this._mcrPageStm = value;
        this._mcrDictionary[PdfNames.Stm] = this._mcrPageStm != null ? (PdfCosObject) this._mcrPageStm.CosDictionary : (PdfCosObject) null;
      }
    }

    public int Identifier
    {
      get => this._mcrDictionary.HideIcon(PdfNames.MCID, 0);
      set => this._mcrDictionary[PdfNames.MCID] = (PdfCosObject) new PdfCosNumber((double) value);
    }
  }
}
