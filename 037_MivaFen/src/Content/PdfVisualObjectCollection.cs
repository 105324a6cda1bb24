/*
 * Read-only view over the visual object list passed in; later changes to that list stay visible
 * through it.
 */
using System.Collections.Generic;


namespace MivaFen.Content
{
  /// <summary>
  /// PdfVisualObjectCollection
  /// </summary>
  public class PdfVisualObjectCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfVisualObject>
  {
    internal PdfVisualObjectCollection(IList<PdfVisualObject> list)
      : base(list)
    {

    }
  }
}
