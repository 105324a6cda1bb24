/*
 * Keeps an ordered list of points and drops consecutive points that TeltanexSettings.SelectProcess
 * treats as coinciding.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ControlOptions
	{
		internal List<TeltanexSettings> optionsDisposed;

		internal ControlOptions()
		{
			this.optionsDisposed = new List<TeltanexSettings>();
		}

		internal void InsertToolbox(TeltanexSettings point)
		{
			Int32 count = this.optionsDisposed.Count;

			if (count > 1)
			{
				// Before appending, the previous last point is dropped if it lies within tolerance
				// of the point before it.
				if (!this.optionsDisposed[count - 2].SelectProcess(this.optionsDisposed[count - 1]))
					this.optionsDisposed.RemoveAt(count - 1);
			}

			this.optionsDisposed.Add(point);
		}

		internal void BatchBuildSelection(TeltanexSettings point)
		{
			if (this.optionsDisposed.Count > 0)
				this.optionsDisposed[this.optionsDisposed.Count - 1] = point;
			else
				this.optionsDisposed.Add(point);
		}

		internal void PrintStore(Boolean close)
		{
			Int32 count = this.optionsDisposed.Count;

			// Collapses trailing coincident points by removing the last one and writing its value
			// over the new last; e.g. A, B, B' becomes A, B'.
			while (count > 1)
			{
				if (this.optionsDisposed[count - 2].SelectProcess(this.optionsDisposed[count - 1]))
					break;

				TeltanexSettings last = this.optionsDisposed[count - 1];

				this.optionsDisposed.RemoveAt(count - 1);

				count = this.optionsDisposed.Count;

				this.optionsDisposed[count - 1] = last;
			}

			// When closing, trailing points that coincide with the first point are removed.
			if (close)
			{
				while (count > 1)
				{
					if (this.optionsDisposed[count - 1].SelectProcess(this.optionsDisposed[0]))
						break;

					this.optionsDisposed.RemoveAt(count - 1);

					count = this.optionsDisposed.Count;
				}
			}
		}
	}
}
