/*
 * Keeps an ordered list of points and prunes it using each point's EnableXmlFile test against a
 * neighbour.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal class EmulatorTable
	{
		internal List<AssemblyDictionary> categoryList;

		internal EmulatorTable()
		{
			categoryList = new List<AssemblyDictionary>();
		}

		/// <summary>
		/// Before appending, drops the last point when the point before it fails EnableXmlFile
		/// against it. The new point is not tested yet.
		/// </summary>
		internal void CleanServer(AssemblyDictionary point)
		{
			int count = this.categoryList.Count;
			if (count > 1)
			{
				AssemblyDictionary prev = this.categoryList[count - 2];
				if (!prev.EnableXmlFile(this.categoryList[count - 1]))
				{
					this.categoryList.RemoveAt(count - 1);
				}
			}
			this.categoryList.Add(point);
		}

		/// <summary>
		/// Replaces the last point, or adds the point when the list is empty.
		/// </summary>
		internal void SortActivator(AssemblyDictionary point)
		{
			if (this.categoryList.Count > 0)
			{
				this.categoryList[this.categoryList.Count - 1] = point;
			}
			else
			{
				this.categoryList.Add(point);
			}
		}

		internal void ViewPath(bool closed)
		{
			int count = this.categoryList.Count;
			// Removes the second-to-last point while its test against the last fails. For example,
			// [A,B,C] with B failing becomes [A,C].
			while (count > 1)
			{
				AssemblyDictionary prev = this.categoryList[count - 2];
				if (prev.EnableXmlFile(this.categoryList[count - 1]))
				{
					break;
				}
				AssemblyDictionary value = this.categoryList[count - 1];
				this.categoryList.RemoveAt(count - 1);
				count = this.categoryList.Count;
				this.categoryList[count - 1] = value;
			}
			// For a closed path, it then drops trailing points that fail against the first point.
			if (!closed)
			{
				return;
			}
			int remaining = count;
			while (remaining > 1)
			{
				AssemblyDictionary prev = this.categoryList[remaining - 1];
				if (prev.EnableXmlFile(this.categoryList[0]))
				{
					break;
				}
				this.categoryList.RemoveAt(remaining - 1);
				remaining = this.categoryList.Count;
			}
		}
	}
}
