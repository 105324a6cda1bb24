using System.Collections.Generic;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the collection of <see cref="PdfVisualObject" />.
    /// </summary>
    public class PdfVisualObjectCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfVisualObject>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to the underlying list show
        /// through this collection.
        /// </summary>
        internal PdfVisualObjectCollection(IList<PdfVisualObject> collection)
            : base(collection)
        {
        }
    }
}
