using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a collection of visual images.
	/// </summary>
	public class PdfVisualImageCollection
			: ReadOnlyCollection<PdfVisualImage>
	{
		#region [.ctor().]

		/// <summary>
		/// Wraps the given list as a read-only view. Changes to the list still show through it.
		/// </summary>
		internal PdfVisualImageCollection(IList<PdfVisualImage> list)
			: base(list)
		{
		}

		#endregion
	}
}
