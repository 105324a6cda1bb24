/*
 * Orders DialogFactory items ascending by their namesID field; equal values compare as 0, so a
 * sort leaves their relative order undefined.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class MenuContext : IComparer<DialogFactory>
	{
		public MenuContext()
		{
		}

		public int Compare(DialogFactory x, DialogFactory y)
		{
			if (x.namesID < y.namesID)
			{
				return -1;
			}
			if (x.namesID > y.namesID)
			{
				return 1;
			}
			return 0;
		}
	}
}
