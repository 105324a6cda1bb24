using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal class FunctionTree
	{
		#region fields

		/// <summary>
		/// Collected points
		/// </summary>
		internal List<RegistryDictionary> points;

		#endregion

		internal FunctionTree()
		{
			points = new List<RegistryDictionary>();
		}

		/// <summary>
		/// Adds point of flattened path filtering same points
		/// </summary>
		/// <param name="point"></param>
		internal void EditComponent(RegistryDictionary point)
		{
			// Before adding, drops the last point if it coincides with the one before it; only the
			// tail is checked.
			int count = points.Count;

			if (count > 1)
			{
				if (!points[count - 2].ClearBitmap(points[count - 1]))
				{
					points.RemoveAt(count - 1);
				}
			}

			points.Add(point);
		}

		/// <summary>
		/// Sets end point of flattened part of path
		/// </summary>
		/// <param name="point"></param>
		internal void ClearPlugin(RegistryDictionary point)
		{
			// Replaces the tail point, or adds it to an empty list.
			if (points.Count > 0)
			{
				points[points.Count - 1] = point;
			}
			else
			{
				points.Add(point);
			}
		}

		/// <summary>
		/// Filters same flattened points in list
		/// </summary>
		/// <param name="closeFigure">true if figure is closed, otherwise false and figure last point is not taken into consideration</param>
		internal void OpenPackage(bool closeFigure)
		{
			int c = points.Count;

			// Removes trailing duplicates but keeps the final point's value, so the end position
			// survives.
			while (c > 1)
			{
				if (points[c - 2].ClearBitmap(points[c - 1]))
				{
					break;
				}

				RegistryDictionary temp = points[c - 1];
				points.RemoveAt(c - 1);
				c = points.Count;
				points[c - 1] = temp;
			}

			if (closeFigure)
			{
				//do not take last point
				while (c > 1)
				{
					if (points[c - 1].ClearBitmap(points[0]))
					{
						break;
					}
					else
					{
						points.RemoveAt(c - 1);
						c = points.Count;
					}
				}
			}
		}
	}
}
