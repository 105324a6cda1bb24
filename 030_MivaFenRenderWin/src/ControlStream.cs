/*
 * Recycling chain of XmlFileSerializer points behind a head sentinel. SortTeltanex fills the node
 * after current and returns it, creating and linking a new node only when the chain runs out.
 * CloneStore rewinds to the head, so later calls overwrite points handed out earlier. SearchQueue
 * drops the chain and starts a new head.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	class ControlStream
	{
		private XmlFileSerializer first;

		private XmlFileSerializer current;

		internal ControlStream ()
		{
			this.SearchQueue ();
		}

		internal XmlFileSerializer SortTeltanex (double x, double y, int command)
		{
			XmlFileSerializer point = this.current.containerHeader;
			if (point == null) {
				point = new XmlFileSerializer (x, y, command);
				this.current.containerHeader = point;
			} else {
				point.reasonSet = x;
				point.wrapperSet = y;
				point.queryID = command;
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
			this.first = this.current = new XmlFileSerializer (0d, 0d, 0);
		}
	}
}
