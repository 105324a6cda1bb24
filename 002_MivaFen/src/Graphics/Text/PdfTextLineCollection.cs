using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Represents the read-only collection of the PdfTextLine objects.
    /// </summary>
    public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the PdfTextLineCollection class.
        /// </summary>
        /// <param name="list">The list with text lines.</param>
        internal PdfTextLineCollection(IList<PdfTextLine> list)
            : base(list)
        {
        }

        #endregion
    }
}
