/*
 * Gives line annotations their own geometry on top of ActivityResolver. CopyForm tests whether the
 * segment, widened by its stroke, crosses a view rectangle, and BuildMethod narrows the base hit
 * test to points near the segment. Each endpoint gets a 12×12 handle square: DetachLine and
 * EnableAddin use it to choose a handle, and InsertProcess builds the handle shape from
 * ResizeHandleStyle. EnableAssembly writes the dragged endpoints held by the EmulatorTree back
 * into the annotation.
 */
using System;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class StreamSerializer : ActivityResolver
	{
		internal StreamSerializer(PdfVisualLineAnnotation annotation, DeploymentProvider provider) : base(annotation, provider)
		{
		}

		internal override int ViewMemory()
		{
			if (!this.lastFont.Annotation.Locked)
			{
				return 255;
			}
			return 0;
		}

		/// <summary>
		/// Converts the bounds through firstAddress, then accepts the line only if it plausibly
		/// crosses one of the four rectangle edges.
		/// </summary>
		internal override bool CopyForm(Rect bounds)
		{
			PdfVisualRectangle pdfVisualRectangle = this.firstAddress.ShowServer(bounds);
			double left = pdfVisualRectangle.Left;
			double top = pdfVisualRectangle.Top;
			double right = pdfVisualRectangle.Left + pdfVisualRectangle.Width;
			double bottom = pdfVisualRectangle.Top + pdfVisualRectangle.Height;
			PdfPoint start = ((PdfVisualLineAnnotation)this.lastFont).StartPoint;
			PdfPoint end = ((PdfVisualLineAnnotation)this.lastFont).EndPoint;
			// Quick rejection: if both endpoints lie beyond the same edge, the segment cannot
			// enter the rectangle.
			if ((start.X <= left && end.X <= left) || (start.Y <= top && end.Y <= top) || (start.X >= right && end.X >= right) || (start.Y >= bottom && end.Y >= bottom))
			{
				return false;
			}
			// A near-vertical line (|dx| ≤ 1e-5) that survives the rejection is treated as
			// crossing; this also avoids dividing by a near-zero dx.
			if (Math.Abs(end.X - start.X) > 1E-05)
			{
				double slope = (end.Y - start.Y) / (end.X - start.X);
				// The tolerance is half the stroke width scaled by 1.41; a width of 2 gives 1.41.
				double tolerance = ((PdfVisualLineAnnotation)this.lastFont).Line.Width / 2.0 * 1.41;
				// Example: start (0,0), end (10,10), rect left 2, top 0, right 4, bottom 1, width
				// 2 gives slope 1 and a crossing of 2 at the left edge, inside (-1.41, 2.41), so
				// the result is true.
				double crossing = (slope * (left - start.X)) + start.Y;
				if (crossing > top - tolerance && crossing < bottom + tolerance)
				{
					return true;
				}
				crossing = (slope * (right - start.X)) + start.Y;
				if (crossing > top - tolerance && crossing < bottom + tolerance)
				{
					return true;
				}
				// The top and bottom edges solve for x from y; slope is nonzero here unless the
				// line is exactly horizontal, in which case the divisions give infinities that
				// fail both range checks.
				crossing = ((top - start.Y) / slope) + start.X;
				if (crossing > left - tolerance && crossing < right + tolerance)
				{
					return true;
				}
				crossing = ((bottom - start.Y) / slope) + start.X;
				if (crossing > left - tolerance && crossing < right + tolerance)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs the base hit test first and then refines it: the point must fall inside the
		/// segment's extent and within lineWidth + 2 of the infinite line through it.
		/// </summary>
		internal override bool BuildMethod(int x, int y)
		{
			bool hit = base.BuildMethod(x, y);
			if (hit)
			{
				PdfPoint location = this.firstAddress.EditForm(x, y);
				PdfPoint start = ((PdfVisualLineAnnotation)this.lastFont).StartPoint;
				PdfPoint end = ((PdfVisualLineAnnotation)this.lastFont).EndPoint;
				double lineWidth = ((PdfVisualLineAnnotation)this.lastFont).Line.Width;
				// Orders the endpoints by X, swapping both coordinates, so the start.X ≤
				// location.X ≤ end.X range checks below are valid.
				if (start.X > end.X)
				{
					double swap = start.X;
					start.X = end.X;
					end.X = swap;
					swap = start.Y;
					start.Y = end.Y;
					end.Y = swap;
				}
				// Within 1 unit counts as horizontal or vertical, so the range check uses only the
				// X span or only the Y span for such thin lines.
				bool horizontal = Math.Abs(start.Y - end.Y) < 1.0;
				bool vertical = Math.Abs(start.X - end.X) < 1.0;
				if ((horizontal && (location.X >= start.X) && (location.X <= end.X)) || (vertical && (location.Y >= Math.Min(start.Y, end.Y)) && (location.Y <= Math.Max(start.Y, end.Y))) || ((location.X >= start.X) && (location.X <= end.X) && (location.Y >= Math.Min(start.Y, end.Y)) && (location.Y <= Math.Max(start.Y, end.Y))))
				{
					if (Math.Abs(end.X - start.X) > 1E-05)
					{
						double slope = (start.Y - end.Y) / (start.X - end.X);
						double intercept = start.Y - (slope * start.X);
						// Perpendicular distance from y = slope·x + intercept. Example: start
						// (0,0), end (10,0), point (5,2.5), width 1 gives a distance of 2.5 ≤ 3,
						// which is a hit.
						hit = Math.Abs((slope * location.X) - location.Y + intercept) / Math.Sqrt((slope * slope) + 1.0) <= lineWidth + 2.0;
					}
					else
					{
						// For a vertical line the distance is just the horizontal offset from it.
						hit = Math.Abs(location.X - start.X) <= lineWidth + 2.0;
					}
				}
				else
				{
					hit = false;
				}
			}
			return hit;
		}

		/// <summary>
		/// The handle is mapped to view space and offset by UpdateConfig and BuildDomain; the hit
		/// area is a 12×12 square centred on that point.
		/// </summary>
		private bool HitsHandle(double x, double y, PdfPoint handle)
		{
			Point point = this.firstAddress.HideStore(handle.X, handle.Y);
			Rect rect = new Rect(this.firstAddress.UpdateConfig + point.X - 6.0, this.firstAddress.BuildDomain + point.Y - 6.0, 12.0, 12.0);
			return rect.Contains(x, y);
		}

		/// <summary>
		/// Reads the dragged endpoints from the EmulatorTree held in nameSet, maps them back
		/// through SortBitmap, records the drag state through queryCollection, and only then
		/// commits the new points to the line annotation.
		/// </summary>
		internal override void EnableAssembly(double x, double y)
		{
			EmulatorTree tree = this.nameSet as EmulatorTree;
			Point start = this.firstAddress.SortBitmap.ExtractForm(tree.SortEmulator.X, tree.SortEmulator.Y);
			Point end = this.firstAddress.SortBitmap.ExtractForm(tree.CheckFunction.X, tree.CheckFunction.Y);
			this.lastFont.ListPane = true;
			this.previousPath = this.queryCollection.InsertEmulator(x);
			this.currentCategory = this.queryCollection.InsertEmulator(y);
			this.lockInitialized = this.queryCollection.InsertEmulator(this.nameSet.ActualWidth);
			this.firstSession = this.queryCollection.InsertEmulator(this.nameSet.ActualHeight);
			(this.lastFont.Annotation as PdfLineAnnotation).SetPoints(new PdfPoint(start.X, start.Y), new PdfPoint(end.X, end.Y));
		}

		/// <summary>
		/// Either endpoint handle yields filterID; any other point yields activeName.
		/// </summary>
		internal override AspectTree DetachLine(int x, int y, Rect bounds)
		{
			if (this.HitsHandle(x, y, ((PdfVisualLineAnnotation)this.lastFont).StartPoint) || this.HitsHandle(x, y, ((PdfVisualLineAnnotation)this.lastFont).EndPoint))
			{
				return AspectTree.filterID;
			}
			return AspectTree.activeName;
		}

		internal override MenuContext EnableAddin(object state)
		{
			Point point = (Point)state;
			// The state must be a boxed Point; index 0 means the start handle was hit, and
			// anything else selects the end handle, index 1.
			int handleIndex = (!this.HitsHandle(point.X, point.Y, ((PdfVisualLineAnnotation)this.lastFont).StartPoint)) ? 1 : 0;
			CommandResolver commandResolver = new CommandResolver(this.queryCollection, this);
			PdfPoint startPoint = ((PdfVisualLineAnnotation)this.lastFont).StartPoint;
			PdfPoint endPoint = ((PdfVisualLineAnnotation)this.lastFont).EndPoint;
			Point startView = this.firstAddress.HideStore(startPoint.X, startPoint.Y);
			Point endView = this.firstAddress.HideStore(endPoint.X, endPoint.Y);
			commandResolver.EditControl(new object[]
			{
				handleIndex,
				new Point[]
				{
					startView,
					endView
				}
			});
			return commandResolver;
		}

		internal override ImageType InsertProcess(int index, bool option)
		{
			(this.nameSet as EmulatorTree).Increase();
			ImageType handle = null;
			// Picks the handle class from ResizeHandleStyle; a style outside Round, Square and
			// Diamond leaves the result null.
			switch (this.queryCollection.ResizeHandleStyle)
			{
			case ResizeHandleStyle.Round:
				handle = new ImageConverter(this.nameSet as PartitionStack, index, option);
				break;
			case ResizeHandleStyle.Square:
				handle = new FunctionSet(this.nameSet as PartitionStack, index, option);
				break;
			case ResizeHandleStyle.Diamond:
				handle = new BookmarkContext(this.nameSet as PartitionStack, index, option);
				break;
			}
			return handle;
		}

		/// <summary>
		/// Supplies the EmulatorTree type that EnableAssembly and InsertProcess later cast nameSet
		/// to.
		/// </summary>
		internal override PartitionStack DisableRegistry()
		{
			return new EmulatorTree(this);
		}
	}
}
