/*
 * Describes an artifact through an attribute dictionary whose owner entry is set to Artifact on
 * construction, and exposes its type, subtype and bounding box as typed values.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.LogicalStructure
{
  public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
  {
    public PdfStandardArtifactAttribute() => this.CosDictionary[PdfNames.O] = (PdfCosObject) PdfNames.Artifact;

    public PdfStandardArtifactType Type
    {
      // The stored name text is converted to the enum by TeltanexQueue.RemoveProject, with Layout
      // as the fallback; the setter writes a slash plus the member's name.
      get => TeltanexQueue.RemoveProject<PdfStandardArtifactType>(this.CosDictionary.GetKeyValueAsString(PdfNames.Type, ""), PdfStandardArtifactType.Layout);
      set => this.CosDictionary[PdfNames.Type] = (PdfCosObject) new PdfCosName("/" + value.ToString());
    }

    public PdfStandardArtifactSubtype Subtype
    {
      get => TeltanexQueue.RemoveProject<PdfStandardArtifactSubtype>(this.CosDictionary.GetKeyValueAsString(PdfNames.Subtype, ""), PdfStandardArtifactSubtype.Unknown);
      set => this.CosDictionary[PdfNames.Subtype] = (PdfCosObject) new PdfCosName("/" + value.ToString());
    }

    public PdfStandardRectangle BoundingBox
    {
      get
      {
        PdfStandardRectangle boundingBox = (PdfStandardRectangle) null;
        // Only an array of exactly four entries yields a rectangle; any other shape reads as null.
        if (this.CosDictionary[PdfNames.BBox] is PdfCosArray pdfCosArray && pdfCosArray.Length == 4)
        {
          boundingBox = new PdfStandardRectangle(pdfCosArray.DisableDeployment());
        }
        return boundingBox;
      }
      set => this.CosDictionary[PdfNames.BBox] = value != null ? (PdfCosObject) value.UnregisterClient : (PdfCosObject) null;
    }
  }
}
