using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
    /// <summary>
    /// Representation of a collection of PDF text fragments.
    /// </summary>
    public class PdfTextFragmentCollection : ReadOnlyCollection<PdfTextFragment>
    {
        /// <summary>
        /// Creates new instance of PDF text fragment collection.
        /// </summary>
        /// <param name="fragments">PDF text fragments.</param>
        public PdfTextFragmentCollection(IList<PdfTextFragment> fragments)
            : base(fragments)
        {

        }
    }
}
