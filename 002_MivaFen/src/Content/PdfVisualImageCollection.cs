/*
 * Read-only view over a list of images. Changes to the wrapped list show through, and only this
 * assembly can construct one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a collection of <see cref="PdfVisualImage" />.
	/// </summary>
	public class PdfVisualImageCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfVisualImage>
	{
		internal PdfVisualImageCollection(IList<PdfVisualImage> list) : base (list)
		{

		}
	}
}
