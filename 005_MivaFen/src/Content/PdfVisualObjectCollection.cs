/*
 * Gives a read-only list of visual objects, and only code inside the library can build it.
 */
using System.Collections.Generic;

using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents collection of PdfVisualObject.
    /// </summary>
    public class PdfVisualObjectCollection : ReadOnlyCollection<PdfVisualObject>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through.
        /// </summary>
        internal PdfVisualObjectCollection(IList<PdfVisualObject> list)
            : base(list)
        {
        }
    }
}
