/*
 * A List of PathOptions with no members of its own, used as a named collection type.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	internal class StoreStream : System.Collections.Generic.List<PathOptions>
	{
		internal StoreStream()
		{
		}
	}
}
