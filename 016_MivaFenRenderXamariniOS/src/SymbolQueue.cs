/*
 * Collects points while dropping any that coincide with their neighbour. Each check calls
 * OpenPlugin, which also stores the distance on the earlier of the two points.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
/// <summary>
/// Represents list of points with simple distance optimization algorithm
/// </summary>
	internal class SymbolQueue
	{
		internal List<ProjectSerializer> activeValues;


		internal SymbolQueue()
		{
			activeValues = new List<ProjectSerializer>();
		}

		internal void TestLine(ProjectSerializer activeValues)
		{
			int count = this.activeValues.Count;
			if (count > 1)
			{
				// A duplicate last point is removed only when the next point arrives, so the
				// newest point is never tested here.
				if (!this.activeValues[count - 2].OpenPlugin(this.activeValues[count - 1]))
				{
					this.activeValues.RemoveAt(count - 1);
				}
			}
			this.activeValues.Add(activeValues);
		}

		internal void CheckVector(ProjectSerializer activeValues)
		{
			if (this.activeValues.Count > 0)
			{
				this.activeValues[this.activeValues.Count - 1] = activeValues;
			}
			else
			{
				this.activeValues.Add(activeValues);
			}
		}

		internal void CopyPackage(bool activeValues)
		{
			int count = this.activeValues.Count;

			// remove bad points within the loop
			while (count > 1)
			{
				if (this.activeValues[count - 2].OpenPlugin(this.activeValues[count - 1]))
				{
					break;
				}
				// The final point survives by taking its predecessor's slot: [A, B, B'] with B' on
				// top of B becomes [A, B'].
				ProjectSerializer lastpoint = this.activeValues[count - 1];
				this.activeValues.RemoveAt(count - 1);
				count = this.activeValues.Count;
				this.activeValues[count - 1] = lastpoint;
			}

			if (activeValues)
			{
				// remove bad points in the loop start
				while (count > 1)
				{
					// For a closed path, end points that lie on the first point are dropped.
					if (this.activeValues[count - 1].OpenPlugin(this.activeValues[0]))
					{
						break;
					}
					this.activeValues.RemoveAt(count - 1);
					count = this.activeValues.Count;
				}
			}
		}
	};
}
