/*
 * Collects a sequence of LineSerializer points while dropping points that coincide with a
 * neighbour, using LineSerializer.TestFile as the distance test.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class LineLayout
	{
		/// <summary>
		/// The points
		/// </summary>
		internal List<LineSerializer> lineInstance;

		/// <summary>
		/// Initializes a new instance of the <see cref="LineLayout"/> class.
		/// </summary>
		internal LineLayout()
		{
			this.lineInstance = new List<LineSerializer>();
		}

		/// <summary>
		/// Adds the point.
		/// </summary>
		/// <param name="p">The p.</param>
		internal void SaveOptions(LineSerializer p)
		{
			int size = this.lineInstance.Count;

			if (size > 1)
			{
				// The check runs on the two points already stored, not on p, so a duplicate is
				// removed only when the following point arrives.
				if (!this.lineInstance[size - 2].TestFile(this.lineInstance[size - 1]))
				{
					this.lineInstance.RemoveAt(size - 1);
				}
			}

			this.lineInstance.Add(p);
		}

		/// <summary>
		/// Modifies the last point.
		/// </summary>
		/// <param name="p">The p.</param>
		internal void UpdateSolution(LineSerializer p)
		{
			if (lineInstance.Count > 0)
			{
				this.lineInstance[this.lineInstance.Count - 1] = p;
			}
			else
			{
				this.lineInstance.Add(p);
			}
		}

		/// <summary>
		/// Optimizes the specified trim close.
		/// </summary>
		/// <param name="p0">The trim close.</param>
		internal void LoadBitmap(bool p0)
		{
			int count = this.lineInstance.Count;
			while (count > 1)
			{
				// Collapses duplicates at the end: when the last two points coincide, the last
				// object is moved into the earlier slot, so the final point survives.
				if (this.lineInstance[count - 2].TestFile(this.lineInstance[count - 1]))
				{
					break;
				}

				LineSerializer currentPoint = this.lineInstance[count - 1];
				this.lineInstance.RemoveAt(count - 1);
				count = this.lineInstance.Count;
				this.lineInstance[count - 1] = currentPoint;
			}

			if (p0)
			{
				// For a closed line, trailing points equal to the first point are removed; the
				// list never shrinks below one point.
				while (count > 1)
				{
					if (this.lineInstance[count - 1].TestFile(this.lineInstance[0]))
					{
						break;
					}

					this.lineInstance.RemoveAt(count - 1);
					count = this.lineInstance.Count;
				}
			}
		}
	}
}
