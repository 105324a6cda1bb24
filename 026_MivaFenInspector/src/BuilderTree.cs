/*
 * A read-only list of PaneQueue items. It wraps the list it is given without copying it, so later
 * changes to that list show through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	public class BuilderTree : System.Collections.ObjectModel.ReadOnlyCollection<PaneQueue>
	{
		internal BuilderTree(System.Collections.Generic.IList<PaneQueue> lineAvailable)
			: base(lineAvailable)
		{
		}
	}
}
