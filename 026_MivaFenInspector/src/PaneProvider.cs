using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The visual objects extracted from a page's content (as 002's PdfVisualObjectCollection).
	/// </summary>
	public class PaneProvider : ReadOnlyCollection<AssemblyConverter>
	{
		internal PaneProvider(IList<AssemblyConverter> lineAvailable)
			: base(lineAvailable)
		{
		}
	}
}
