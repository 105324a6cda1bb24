/*
 * Read-only list of color spaces that can only be built internally; ReadOnlyCollection wraps the
 * given list rather than copying it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Collection of PdfColorSpace.
  /// </summary>
  public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
  {
    internal PdfColorSpaceCollection(IList<PdfColorSpace> colorSpaces) : base(colorSpaces)
    {
    }
  }
}
