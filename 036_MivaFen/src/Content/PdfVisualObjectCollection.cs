/*
 * Read-only view over a list of visual objects. Only library code can build one, and changes to
 * the wrapped list show through it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual object collection.
    /// </summary>
    public class PdfVisualObjectCollection : ReadOnlyCollection<PdfVisualObject>
    {
        internal PdfVisualObjectCollection(IList<PdfVisualObject> list)
            : base(list)
        {
        }
    }
}
