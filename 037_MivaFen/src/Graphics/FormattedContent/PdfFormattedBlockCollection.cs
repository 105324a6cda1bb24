using System.Collections.ObjectModel;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents a collection of PdfFormattedBlock objects.
	/// </summary>
	public class PdfFormattedBlockCollection : Collection<PdfFormattedBlock>
	{
		/// <summary>
		/// The internal constructor means only the library can create these collections.
		/// </summary>
		internal PdfFormattedBlockCollection()
		{
		}
	}
}
