/*
 * Holds an h × w array of doubles alongside the PaneSet fields set by its constructors, and
 * exposes it both as object and as double[].
 */
using System;

namespace MivaFen.Uwp
{
	internal class VectorService : PaneSet
	{
		private double[] data;

		internal VectorService()
		{
		}

		internal VectorService(int res, int x0, int h, int w)
		{
			this.activeFilter = res;
			this.wrapperHeader = x0;
			this.timerHandle = h;
			this.nameInstance = w;
			this.currentGenerator = 0;
			this.filterCollection = h;
			this.data = new double[h * w];
		}

		internal VectorService(VectorService u)
		{
			this.activeFilter = u.activeFilter;
			this.wrapperHeader = u.wrapperHeader;
			this.timerHandle = u.timerHandle;
			this.nameInstance = u.nameInstance;
			this.currentGenerator = 0;
			this.filterCollection = this.timerHandle;
			this.data = new double[this.timerHandle * this.nameInstance];

			// Copies nameInstance runs of timerHandle values each, stepping through the source by
			// its filterCollection and through the copy by timerHandle, so any gaps in the source
			// are dropped.
			for (int i = 0; i < this.nameInstance; i++)
			{
				Array.Copy(u.data, i * u.filterCollection, this.data, i * this.filterCollection, this.timerHandle);
			}
		}

		internal override int DeleteFile => 4;

		internal override object EnableOptions
		{
			get => data;
			set => data = (double[])value;
		}

		internal virtual double[] OpenFunction
		{
			get => data;
			set => data = value;
		}
	}
}
