using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a read-only collection of MivaFen.Graphics.PdfColorSpace objects.
    /// </summary>
	public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
	{
		/// <summary>
		/// Wraps the given list without copying, so later changes to that list appear in the
		/// collection.
		/// </summary>
		internal PdfColorSpaceCollection( IList<PdfColorSpace> colorSpaces )
		: base( colorSpaces )
		{
		}
	}
}
