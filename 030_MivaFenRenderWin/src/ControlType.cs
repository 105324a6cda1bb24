/*
 * Recycling chain of ConfigLoader points behind a head sentinel. SortTeltanex refills the next
 * node, creating and linking one only when the chain ends. CloneStore rewinds, so earlier points
 * get overwritten, and SearchQueue replaces the whole chain.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	class ControlType
	{
		private ConfigLoader first;

		private ConfigLoader current;

		internal ControlType ()
		{
			this.SearchQueue ();
		}

		internal ConfigLoader SortTeltanex (double x, double y, int command)
		{
			ConfigLoader point = this.current.containerHeader;
			if (point == null) {
				point = new ConfigLoader (x, y, command);
				this.current.containerHeader = point;
			} else {
				point.wrapperSet = x;
				point.queryID = y;
				point.reasonSet = command;
			}
			this.current = this.current.containerHeader;
			return point;
		}

		internal void CloneStore ()
		{
			this.current = this.first;
		}

		internal void SearchQueue ()
		{
			this.first = this.current = new ConfigLoader (0d, 0d, 0);
		}
	}
}
