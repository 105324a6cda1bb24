using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal class VertexSequence
	{
		internal List<VertexDistance> vertices;

		internal VertexSequence()
		{
			vertices = new List<VertexDistance>();
		}

		/// <summary>
		/// Checks only the previous pair: the new point is compared on the next call.
		/// </summary>
		internal void Add(VertexDistance point)
		{
			int count = vertices.Count;
			if (count > 1 && !vertices[count - 2].ComputeDistance(vertices[count - 1]))
			{
				vertices.RemoveAt(count - 1);
			}
			vertices.Add(point);
		}

		/// <summary>
		/// Replaces the last point, or adds it when the list is empty.
		/// </summary>
		internal void ModifyLast(VertexDistance point)
		{
			if (vertices.Count > 0)
			{
				vertices[vertices.Count - 1] = point;
			}
			else
			{
				vertices.Add(point);
			}
		}

		/// <summary>
		/// Removes trailing near-duplicates but keeps the final point. When closed, also drops end
		/// points that coincide with the first. At least one point always remains.
		/// </summary>
		internal void Close(bool closed)
		{
			int count = vertices.Count;
			while (count > 1)
			{
				if (vertices[count - 2].ComputeDistance(vertices[count - 1]))
				{
					break;
				}
				VertexDistance last = vertices[count - 1];
				vertices.RemoveAt(count - 1);
				count = vertices.Count;
				vertices[count - 1] = last;
			}
			if (closed)
			{
				while (count > 1)
				{
					if (vertices[count - 1].ComputeDistance(vertices[0]))
					{
						break;
					}
					vertices.RemoveAt(count - 1);
					count = vertices.Count;
				}
			}
		}
	}
}
