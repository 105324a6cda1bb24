using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
#if !WPF && !SILVERLIGHT
    /// <summary>
    /// A collection of PdfTextWord class instances.
    /// </summary>
#else
	/// <summary>
	/// A collection of PdfTextWord class instances.
	/// </summary>
#endif
	public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
	{
        internal PdfTextWordCollection(IList<PdfTextWord> words) : base(words)
        {
        }
    }
}
