/*
 * Exposes three yes/no flags that are stored as boolean entries of one dictionary, which either
 * starts empty or is the dictionary read from the document.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
  public class PdfMarkInformation
  {
    private PdfCosDictionary _markInformationDictionary;

    public PdfMarkInformation() => this._markInformationDictionary = new PdfCosDictionary();

    internal PdfMarkInformation(PdfCosDictionary markInformationDictionary) => this._markInformationDictionary = markInformationDictionary;

    internal PdfCosDictionary UnregisterClient => this._markInformationDictionary;

    public bool IsTaggedPdf
    {
      // An absent entry reads as false, so a new instance reports false for all three flags; each
      // setter writes an explicit boolean, even for false.
      get => this._markInformationDictionary.GetKeyValueAsBool(PdfNames.Marked, false);
      set => this._markInformationDictionary[PdfNames.Marked] = (PdfCosObject) new PdfCosBoolean(value);
    }

    public bool HasUserProperties
    {
      get => this._markInformationDictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
      set => this._markInformationDictionary[PdfNames.UserProperties] = (PdfCosObject) new PdfCosBoolean(value);
    }

    public bool HasTagSuspects
    {
      get => this._markInformationDictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
      set => this._markInformationDictionary[PdfNames.Suspects] = (PdfCosObject) new PdfCosBoolean(value);
    }
  }
}
