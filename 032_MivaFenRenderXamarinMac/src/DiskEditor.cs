/*
 * A point with an integer kind and a next link, chained by Builder.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DiskEditor : TeltanexSettings
	{
		internal Int32 captionList;
		internal DiskEditor currentUrl;

		internal DiskEditor(Double x, Double y, Int32 kind) : base(x, y)
		{
			this.captionList = kind;
		}
	}
}
