/*
 * Per-annotation handler for a line annotation in the WPF view. It decides whether a selection
 * rectangle touches the line, whether a point lies within the stroke, and whether a point falls on
 * one of the two 12-by-12 endpoint handles. A handle hit picks which endpoint the AssemblyStack
 * moves. ReplaceRegistry later writes the endpoints held by the PluginLayout back into the
 * PdfLineAnnotation. Lock state sets the value from ProcessPlugin, and the resize handle style
 * picks which ConfigContext is built.
 */
using System;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Editor;
namespace MivaFen.View.Wpf
{
	class ControlCollection : ActionEventArgs
	{
		internal ControlCollection(PdfVisualLineAnnotation item, XmlFileQueue list)
			: base(item, list)
		{
		}
		/// <summary>
		/// Returns 255 while the annotation is unlocked and 0 once it is locked.
		/// </summary>
		internal override int ProcessPlugin()
		{
			if (!managerDisposed.Annotation.Locked)
				return 255;
			return 0;
		}
		internal override bool RemoveTemplate(Rect queryToken)
		{
			var rect = syncObjectCount.EnableRegistry(queryToken);
			var x0 = rect.Left;
			var y0 = rect.Top;
			var x1 = rect.Left + rect.Width;
			var y1 = rect.Top + rect.Height;

			var p1 = ((PdfVisualLineAnnotation)managerDisposed).StartPoint;
			var p2 = ((PdfVisualLineAnnotation)managerDisposed).EndPoint;

			// If both endpoints lie on the same outer side of any edge, the segment cannot reach
			// the rectangle.
			if (p1.X <= x0 && p2.X <= x0)
				return false;
			if (p1.Y <= y0 && p2.Y <= y0)
				return false;
			if (p1.X >= x1 && p2.X >= x1)
				return false;
			if (p1.Y >= y1 && p2.Y >= y1)
				return false;

			// A vertical segment that passed all four rejections has its X between x0 and x1 and
			// spans the vertical range, so it crosses the rectangle and the else branch returns
			// true.
			var dx = Math.Abs(p2.X - p1.X) > 0.00001;
			if (dx)
			{
				var k = (p2.Y - p1.Y) / (p2.X - p1.X);
				// The tolerance w widens each edge by half the stroke width times 1.41. Example:
				// line (0,0)-(10,10), rect 2..4 by 5..8, width 2, so w=1.41. The left edge gives
				// y=2, outside 3.59..9.41. The right edge gives y=4, inside, so the result is
				// true.
				var w = ((PdfVisualLineAnnotation)managerDisposed).Line.Width / 2 * 1.41d;
				//left
				var y = k * (x0 - p1.X) + p1.Y;
				if (y > y0 - w && y < y1 + w)
					return true;

				//right
				y = k * (x1 - p1.X) + p1.Y;
				if (y > y0 - w && y < y1 + w)
					return true;

				//top
				var x = (y0 - p1.Y) / k + p1.X;
				if (x > x0 - w && x < x1 + w)
					return true;

				//bottom
				x = (y1 - p1.Y) / k + p1.X;
				if (x > x0 - w && x < x1 + w)
					return true;

				return false;
			}
			else
				return true;
		}
		internal override bool DisconnectPlugin(int queryToken, int dataInitialized)
		{
			// Only refines a hit the base class already accepted; a false from the base is
			// returned unchanged.
			var result = base.DisconnectPlugin(queryToken, dataInitialized);
			if (result)
			{
				var p = syncObjectCount.AllocateWindow(queryToken, dataInitialized);
				var p1 = ((PdfVisualLineAnnotation)managerDisposed).StartPoint;
				var p2 = ((PdfVisualLineAnnotation)managerDisposed).EndPoint;
				var width = ((PdfVisualLineAnnotation)managerDisposed).Line.Width;

				// Orders the endpoints so p1 has the smaller X, which the X-range checks below
				// rely on.
				if (p1.X > p2.X)
				{
					var v = p1.X;
					p1.X = p2.X;
					p2.X = v;
					v = p1.Y;
					p1.Y = p2.Y;
					p2.Y = v;
				}

				// Within one unit of horizontal or vertical the bounding box is nearly flat, so
				// only the other axis is checked.
				var haveVSize = Math.Abs(p1.Y - p2.Y) < 1;
				var haveHSize = Math.Abs(p1.X - p2.X) < 1;

				if (haveVSize && p.X >= p1.X && p.X <= p2.X || haveHSize && p.Y >= Math.Min(p1.Y, p2.Y) && p.Y <= Math.Max(p1.Y, p2.Y) || (p.X >= p1.X && p.X <= p2.X && p.Y >= Math.Min(p1.Y, p2.Y) && p.Y <= Math.Max(p1.Y, p2.Y)))
				{
					// A near-vertical segment would give an unbounded slope, so it falls back to
					// the horizontal distance from p to p1.X.
					if (Math.Abs(p2.X - p1.X) > 0.00001)
					{
						//y=kx+c
						//(yp-ya)/(xp-xa)=k
						//ya=kxa+c
						//c=ya-kxa
						//(ya-yb)x-(xa-xb)y+xaya-xayb+xbya-xaya=0
						//dist = | ax + bу + c | / sqrt( а2+b2)
						var k = (p1.Y - p2.Y) / (p1.X - p2.X);
						var c = p1.Y - k * p1.X;
						// The perpendicular distance from p to the line must be at most width+2.
						// Example: ends (0,0),(10,10), p=(5,6), width 1: k=1, c=0, distance
						// |5-6|/√2≈0.71, so it is a hit.
						result = Math.Abs(k * p.X - p.Y + c) / Math.Sqrt(k * k + 1) <= width + 2;
					}
					else
						result = Math.Abs(p.X - p1.X) <= width + 2;
				}
				else
					result = false;
			}
			return result;
		}
		/// <summary>
		/// True when (x, y) lies in a 12-by-12 square centred on the converted point shifted by
		/// RebuildBuilder and ReduceNode. For example, a point mapped to (100,50) with zero offsets
		/// accepts 94..106 by 44..56, edges included.
		/// </summary>
		bool DeployMethod(double x, double y, PdfPoint registry)
		{
			var p = syncObjectCount.CloneNode(registry.X, registry.Y);
			var rect = new Rect(syncObjectCount.RebuildBuilder + p.X - 6, syncObjectCount.ReduceNode + p.Y - 6, 12, 12);
			return rect.Contains(x, y);
		}
		internal override void ReplaceRegistry(double mouseX, double mouseY)
		{
			var manager = rootOutput as PluginLayout;
			// Reads the new endpoint positions from the PluginLayout, converted through
			// JoinToolbar.OpenCommand.
			var p1 = syncObjectCount.JoinToolbar.OpenCommand(manager.HideDisk.X, manager.HideDisk.Y);
			var p2 = syncObjectCount.JoinToolbar.OpenCommand(manager.DetachActivity.X, manager.DetachActivity.Y);

			managerDisposed.RemoveDevice = true;
			// Stores the mouse position and the layout size, each passed through RebuildConfig,
			// before the points are written.
			reasonSet = rootOptions.RebuildConfig(mouseX);
			generatorList = rootOptions.RebuildConfig(mouseY);
			windowCount = rootOptions.RebuildConfig(rootOutput.ActualWidth);
			queryMap = rootOptions.RebuildConfig(rootOutput.ActualHeight);
			(managerDisposed.Annotation as PdfLineAnnotation).SetPoints(new PdfPoint(p1.X, p1.Y), new PdfPoint(p2.X, p2.Y));
		}

		internal override TeltanexContext ExtractForm(int queryToken, int dataInitialized, Rect currentNames)
		{
			// Either endpoint handle under the point selects TeltanexContext.currentNames;
			// anywhere else gives TeltanexContext.queryToken.
			if (DeployMethod(queryToken, dataInitialized, ((PdfVisualLineAnnotation)managerDisposed).StartPoint) || DeployMethod(queryToken, dataInitialized, ((PdfVisualLineAnnotation)managerDisposed).EndPoint))
				return TeltanexContext.currentNames;
			else
				return TeltanexContext.queryToken;
		}
		internal override ComponentStream RemoveConfig(object queryToken)
		{
			// The argument must be a boxed Point; any other type throws InvalidCastException.
			var p = (Point)queryToken;
			// Index 0 when the start handle is hit, otherwise 1, so a miss on both handles still
			// selects the end point.
			var arg = DeployMethod(p.X, p.Y, ((PdfVisualLineAnnotation)managerDisposed).StartPoint) ? 0 : 1;

			var action = new AssemblyStack(rootOptions, this);
			var p1 = ((PdfVisualLineAnnotation)managerDisposed).StartPoint;
			var p2 = ((PdfVisualLineAnnotation)managerDisposed).EndPoint;
			var point1 = syncObjectCount.CloneNode(p1.X, p1.Y);
			var point2 = syncObjectCount.CloneNode(p2.X, p2.Y);
			action.EnableRegistry(arg, new[] { point1, point2 });
			return action;
		}
		internal override ConfigContext UnregisterMenuItem(int queryToken, bool dataInitialized)
		{
			(rootOutput as PluginLayout).NavigateSolution();

			ConfigContext action = null;
			// Values other than Round, Square and Diamond leave the result null.
			switch (rootOptions.ResizeHandleStyle)
			{
				case ResizeHandleStyle.Round:
					action = new DialogList(rootOutput as ContextFactory, queryToken, dataInitialized);
					break;
				case ResizeHandleStyle.Square:
					action = new BookmarkQueue(rootOutput as ContextFactory, queryToken, dataInitialized);
					break;
				case ResizeHandleStyle.Diamond:
					action = new PackageConverter(rootOutput as ContextFactory, queryToken, dataInitialized);
					break;
			}
			return action;
		}
		internal override ContextFactory EnableDomain()
		{
			return new PluginLayout(this);
		}
	}
}
