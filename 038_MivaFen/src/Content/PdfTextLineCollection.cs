using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
#if !WPF && !SILVERLIGHT
    /// <summary>
    /// A collection of PdfTextLine class instances.
    /// </summary>
#else
	/// <summary>
	/// A collection of PdfTextLine class instances.
	/// </summary>
#endif
	public sealed class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
        internal PdfTextLineCollection(IList<PdfTextLine> lines)
            : base(lines)
        {
        }
    }
}
