/*
 * Describes where a visual page sits in view pixels (left, top, width, height). It converts view
 * points into page units and measures how much of the page rectangle lies inside a given viewport,
 * storing that share in variable. namesID is the key MenuContext sorts these objects by.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Diagnostics.CodeAnalysis;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DialogFactory
	{
		internal int versionMap;

		internal int uriLength;

		internal int rootVersion;

		internal int dataList;

		internal int captionInstance;

		internal int lastFilter;

		internal double variable;

		internal int namesID;

		internal PdfVisualPage captionHandle;

		internal object nodeDisposed;

		internal DialogFactory(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			this.captionHandle = visualPage;
			this.versionMap = left;
			this.uriLength = top;
			this.rootVersion = width;
			this.dataList = height;
			this.captionInstance = 0;
			this.lastFilter = 0;
		}

		/// <summary>
		/// Scales linearly: with left 100, width 200 and a page 612 units wide, x = 200 maps to
		/// (200 − 100) / 200 × 612 = 306.
		/// </summary>
		internal PdfPoint UncheckView(double x, double y)
		{
			PdfPoint point = new PdfPoint();
			point.X = (x - (double)this.versionMap) / (double)this.rootVersion * this.captionHandle.Page.Width;
			point.Y = (y - (double)this.uriLength) / (double)this.dataList * this.captionHandle.Page.Height;
			return point;
		}

		/// <summary>
		/// Example: page left 0 and width 100, viewport left 50 and width 200. The page starts
		/// before the viewport, so the visible width is 0 + 100 − 50 = 50; with the full height
		/// visible, the share is 50 × h / (100 × h) = 0.5.
		/// </summary>
		internal void SortMethod(double left, double top, double width, double height)
		{
			double visibleWidth = 0;
			double visibleHeight = 0;
			if ((double)this.versionMap < left)
			{
				visibleWidth = (double)(this.versionMap + this.rootVersion) - left;
				if (visibleWidth > width)
				{
					visibleWidth = width;
				}
			}
			else
			{
				visibleWidth = this.rootVersion;
				// The page starts inside the viewport, so only the part running past its far edge
				// is cut off.
				if ((double)this.versionMap - left + visibleWidth > width)
				{
					visibleWidth = width - ((double)this.versionMap - left);
				}
			}
			if ((double)this.uriLength < top)
			{
				visibleHeight = (double)(this.uriLength + this.dataList) - top;
				if (visibleHeight > height)
				{
					visibleHeight = height;
				}
			}
			else
			{
				visibleHeight = this.dataList;
				if ((double)this.uriLength - top + visibleHeight > height)
				{
					visibleHeight = height - ((double)this.uriLength - top);
				}
			}
			this.variable = visibleWidth * visibleHeight / (double)(this.rootVersion * this.dataList);
		}
	}
}
