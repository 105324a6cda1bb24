/*
 * Gives a read-only view over a supplied fragment list, so changes made to that list elsewhere
 * still show through.
 */
namespace MivaFen.Content
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class PdfTextFragmentCollection : ReadOnlyCollection<PdfTextFragment>
    {
        public PdfTextFragmentCollection(IList<PdfTextFragment> fragments)
            : base(fragments)
        {
        }
    }
}
