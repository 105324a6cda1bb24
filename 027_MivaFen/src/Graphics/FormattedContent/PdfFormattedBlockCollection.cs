using System.Collections.ObjectModel;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Collection of blocks.
	/// </summary>
	public class PdfFormattedBlockCollection : Collection<PdfFormattedBlock>
	{
		/// <summary>
		/// Internal constructor: only library code can create collections, callers get them through
		/// properties.
		/// </summary>
		internal PdfFormattedBlockCollection() { }
	}
}
