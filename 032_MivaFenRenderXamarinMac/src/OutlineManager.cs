/*
 * Builds a list of points while dropping points that coincide with a neighbour. Each
 * DisconnectForm call also stores a point's distance to the next point in Distance.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class OutlineManager
	{
		internal List<ResourceTable> list;

		internal OutlineManager()
		{

			this.list = new global::System.Collections.Generic.List<ResourceTable>();
		}

		internal void ListControl(ResourceTable point)
		{
			int count = this.list.Count;
			// Only the previously added point is checked here; the new point is checked on the
			// next add or in UpdateDomain.
			if (count > 1)
			{
				if (!this.list[count - 2].DisconnectForm(this.list[count - 1]))
				{
					this.list.RemoveAt(count - 1);
				}
			}
			this.list.Add(point);
		}

		internal void RemoveCondition(ResourceTable point)
		{
			if (this.list.Count > 0)
			{
				this.list[this.list.Count - 1] = point;
			}
			else
			{
				this.list.Add(point);
			}
		}

		internal void UpdateDomain(bool closed)
		{
			int count = this.list.Count;
			while (count > 1 && !this.list[count - 2].DisconnectForm(this.list[count - 1]))
			{
				ResourceTable last = this.list[count - 1];
				this.list.RemoveAt(count - 1);
				count = this.list.Count;
				// The removed point's object replaces its coincident predecessor, so the latest
				// point is kept.
				this.list[count - 1] = last;
			}
			// For a closed path, trailing points that coincide with the first point are dropped.
			if (closed)
			{
				while (count > 1 && !this.list[count - 1].DisconnectForm(this.list[0]))
				{
					this.list.RemoveAt(count - 1);

					count = this.list.Count;
				}
			}
		}
	}
}
