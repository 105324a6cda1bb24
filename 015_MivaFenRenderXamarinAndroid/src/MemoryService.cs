/*
 * Collects the points of a path and collapses consecutive points that lie closer than
 * ProjectQueue's distance threshold. Each ResolveDialog call also stores the segment length in the
 * earlier point.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class MemoryService
	{
		internal List<ProjectQueue> lastNode;

		internal MemoryService()
		{
			lastNode = new List<ProjectQueue>();
		}

		internal void DetachAction(ProjectQueue point)
		{
			int count = lastNode.Count;
			if (count > 1)
			{
				// Before a new point is added, the previous last point is dropped if it coincides
				// with the one before it.
				if (!lastNode[count - 2].ResolveDialog(lastNode[count - 1])) 
				{
					lastNode.RemoveAt(count - 1);
				}	
			}

			lastNode.Add(point);
		}

		internal void ClearMenu(ProjectQueue point)
		{
			if (lastNode.Count > 0)
			{
				lastNode[lastNode.Count - 1] = point;
				return;
			}

			lastNode.Add(point);
		}

		internal void PublishWindow(bool closed)
		{
			int count = lastNode.Count;

			while (count > 1)
			{
				if (lastNode[count - 2].ResolveDialog(lastNode[count - 1]))
				{
					break;
				}

				// The newest point overwrites its coincident predecessor, so the list shrinks by
				// one.
				ProjectQueue temp = lastNode[count - 1];

				lastNode.RemoveAt(count - 1);

				count = lastNode.Count;

				lastNode[count - 1] = temp;
			}

			if (closed)
			{
				// A closed path also drops trailing points that coincide with the first one.
				while (count > 1)
				{
					if (lastNode[count - 1].ResolveDialog(lastNode[0]))
						break;

					lastNode.RemoveAt(count - 1);

					count = lastNode.Count;
				}
			}
		}
	}
}
