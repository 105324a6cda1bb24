using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal class ToolbarEventArgs
	{
		internal List<GroupToken> versionID;

		internal ToolbarEventArgs()
		{
			versionID = new List<GroupToken>();
		}

		/// <summary>
		/// Checks only the previous pair: the new point is compared on the next call.
		/// </summary>
		internal void UnregisterClient(GroupToken point)
		{
			int count = versionID.Count;
			if (count > 1 && !versionID[count - 2].RegisterView(versionID[count - 1]))
			{
				versionID.RemoveAt(count - 1);
			}
			versionID.Add(point);
		}

		/// <summary>
		/// Replaces the last point, or adds it when the list is empty.
		/// </summary>
		internal void EnableClient(GroupToken point)
		{
			if (versionID.Count > 0)
			{
				versionID[versionID.Count - 1] = point;
			}
			else
			{
				versionID.Add(point);
			}
		}

		/// <summary>
		/// Removes trailing near-duplicates but keeps the final point. When closed, also drops end
		/// points that coincide with the first. At least one point always remains.
		/// </summary>
		internal void ToggleView(bool closed)
		{
			int count = versionID.Count;
			while (count > 1)
			{
				if (versionID[count - 2].RegisterView(versionID[count - 1]))
				{
					break;
				}
				GroupToken last = versionID[count - 1];
				versionID.RemoveAt(count - 1);
				count = versionID.Count;
				versionID[count - 1] = last;
			}
			if (closed)
			{
				while (count > 1)
				{
					if (versionID[count - 1].RegisterView(versionID[0]))
					{
						break;
					}
					versionID.RemoveAt(count - 1);
					count = versionID.Count;
				}
			}
		}
	}
}
