/*
 * Read-only view over a list of color spaces; ReadOnlyCollection wraps the given list without
 * copying, so later changes to the list show through.
 */
namespace MivaFen.Graphics
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
  {


    internal PdfColorSpaceCollection(IList<PdfColorSpace> pdfColorSpaceList)
      : base(pdfColorSpaceList)
    {

    }






  }
}
