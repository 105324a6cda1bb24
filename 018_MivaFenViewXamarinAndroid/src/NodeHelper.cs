/*
 * Orders DockingPaneType objects by ascending zOrder for sorting through IComparer, and treats
 * equal zOrder values as equal.
 */
using System.Collections.Generic;

using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	class NodeHelper : IComparer<DockingPaneType>
	{
		public int Compare(DockingPaneType x, DockingPaneType y)
		{
			if (x.zOrder < y.zOrder)
			{
				return -1;
			}

			if (x.zOrder > y.zOrder)
			{
				return  1;
			}

			return 0;
		}
	}
}
