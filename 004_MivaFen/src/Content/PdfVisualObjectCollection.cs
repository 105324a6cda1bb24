/*
 * Wraps a list of visual objects as a read-only view that only internal code constructs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	public class PdfVisualObjectCollection : ReadOnlyCollection<PdfVisualObject>
	{
		internal PdfVisualObjectCollection(IList<PdfVisualObject> visualObjects)
			: base(visualObjects)
		{
		}
	}
}
