using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/* Class name: FileManager
	 * Base class: ProcessEventArgs
	 * Purpose: 'Polygon' tool
	 * Target .NET framework: .NET 4.5 or above
	 */
	internal class FileManager : ProcessEventArgs
	{
		// Local variables.
		List<Point> points;
		/// <summary>
		/// Cursor position for the preview. It is passed to AddPagePoint on mouse-up as the new
		/// vertex.
		/// </summary>
		Point endPoint;
		/// <summary>
		/// Screen box covered by the last preview segment, used to erase it on the next frame.
		/// </summary>
		RectangleF shapeBounds;
		/// <summary>
		/// Pen taken from the owner at construction.
		/// </summary>
		DeploymentType toolStyle;
		/// <summary>
		/// Fill style passed in by the caller, separate from the pen set.
		/// </summary>
		EmulatorList fillStyle;

		// Constructor.
		internal FileManager(TemplateDesigner owner, EmulatorList fill)
			: base(owner)
		{
			// Initialize rectangle.
			shapeBounds = new Rectangle();

			// Get already selected pen.
			this.toolStyle = owner.ChangePartition;

			// Set list for drawing coordinates.
			points = new List<Point>();

			// Get already selected data.
			this.fillStyle = fill;
		}

		// Finds drawing coordinates relative a page origin.
		private void AddPagePoint(Point location)
		{
			// Shift origin from drawing area top-left corner to page top-left corner (because dealing with pdf page).
			location.X = location.X - reasonInstance.PrintResource;
			// Vertices are stored relative to the page origin. DrawPreview and DeleteProject add
			// the offset back before drawing on screen.
			location.Y = location.Y - reasonInstance.ProcessImage;

			// Stored without snapping, so snapping must be applied before this call.
			points.Add(location);
		}

		// Checks conditions that make allow to proceed with drawing.
		internal override bool AttachAspect(Point location, MouseButtons buttons)
		{
			// The result depends only on the mouse button.
			return (((int)buttons == PaneScopeAspectDesigner.HideSolution(10712)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10716);
		}

		// Checks when to start drawing polygon.
		internal override void RemoveToolbar(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that the expected mouse button was clicked, active page is set and we are not drawing already.
			if ((int)buttons == PaneScopeAspectDesigner.HideSolution(10720) && page != null ? points.Count == PaneScopeAspectDesigner.HideSolution(10724) : PaneScopeAspectDesigner.HideSolution(10728) != 0)
			{
				// Save active page.
				reasonInstance = page;

				// Add drawing start location.  
				AddPagePoint(location);
			}
		}

		// Handles mouse move event.
		internal override void DisposeOutline(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started drawing polygon.
			if (points.Count > PaneScopeAspectDesigner.HideSolution(10732))
			{
				// Check whether to draw with approximation.
				if (versionToken.BuildPlugin)
					location = GenerateImage(location);

				// Draw temporary line.
				DrawPreview(page, location, PaneScopeAspectDesigner.HideSolution(10736) != 0);
			}
		}

		// Check whether to end polygon drawing.
		internal override void BatchBuildDeployment(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started polygon drawing.
			if (points.Count == PaneScopeAspectDesigner.HideSolution(10740))
				return;

			// Check whether to draw with approximation.
			if (versionToken.BuildPlugin)
				location = GenerateImage(location);

			// Draw last line.
			DrawPreview(page, location, PaneScopeAspectDesigner.HideSolution(10744) != 0);

			// Add ending polygon point.
			AddPagePoint(this.endPoint);

			// Check whether to draw a polygon.
			if (IsClosingPoint())
			{
				// Remove last point before approximation.
				points.RemoveAt(points.Count - PaneScopeAspectDesigner.HideSolution(10748));
			}

			// Begin defining polygon properties, that will be sent to other library.
			InformationQueue polygon = new InformationQueue();

			// Get polygon coordinates.
			points.CopyTo(polygon.PartitionStream = new Point[points.Count]);

			// Get fill color.
			System.Drawing.SolidBrush brush = fillStyle.ReduceAspect;
			// A null brush leaves the polygon unfilled.
			if (brush != null)
			{
				// Get brush
				polygon.DetachActivator = new OptionsOptions(brush.Color.R, brush.Color.G, brush.Color.B);

				// Check whether to use alpha channel.
				if (brush.Color.A < Options.DriveTable)
				{
					// Specify transparent brush color.
					polygon.ReduceDockingPane = brush.Color.A / Options.ReduceAspect;
				}
			}

			// Get pen color.
			System.Drawing.Pen pen = toolStyle.Publish;
			// The pen block runs after the fill block and overwrites ReduceDockingPane with the
			// pen alpha when a pen exists.
			if (pen != null)
			{
				// Get pen data.
				polygon.EnableImage = new VectorStack();

				// Get pen color
				polygon.EnableImage.ToggleResource = new OptionsOptions(pen.Color.R, pen.Color.G, pen.Color.B);

				// Get pen line thickness
				polygon.EnableImage.Join = pen.Width;

				// Get pen line cap style.
				if ((uint)pen.DashStyle > NodeThrottling.JsonProcessMultiPreview)
					polygon.EnableImage.ReduceAspect = NodeThrottling.DriveTable;

				// Get pen line join style.
				polygon.EnableImage.SplitBookmark = DeploymentType.Join(pen);

				// Check whether to use alpha channel.
				polygon.ReduceDockingPane = pen.Color.A / Options.ReduceAspect;
			}

			// Draw a polygon in a pdf file.
			OrderProject(polygon);

			// Clear list.
			points.Clear();
		}

		// Determines whether to exclude first point.
		private bool IsClosingPoint()
		{
			// Get first point.
			Point firstPoint = points[PaneScopeAspectDesigner.HideSolution(10808)];

			// Get last point.
			Point lastPoint = points[points.Count - PaneScopeAspectDesigner.HideSolution(10812)];

			// Get distance between points.
			double distance = Math.Sqrt((lastPoint.X - firstPoint.X) * (lastPoint.X - firstPoint.X) + (lastPoint.Y - firstPoint.Y) * (lastPoint.Y - firstPoint.Y));

			// Get pen thickness.
			double penWidth = toolStyle.Publish != null ? toolStyle.Publish.Width : PaneScopeAspectDesigner.Publish(10816);

			// Check whether points are very close.
			return distance < penWidth;
		}

		// Approximates a polygon.
		private void NormalizeOrientation()
		{
			// Calculate area by the Gauss' area formula (shoelace formula).
			int area = PaneScopeAspectDesigner.HideSolution(10820);
			// Shoelace sum over every edge, including the wrap-around edge from the last point to
			// the first.
			for (int i = PaneScopeAspectDesigner.HideSolution(10824); i < points.Count; i += PaneScopeAspectDesigner.HideSolution(10836))
			{
				// For the first vertex the previous one is the last vertex, which closes the
				// polygon.
				Point previous = (i == 0) ? points[points.Count - PaneScopeAspectDesigner.HideSolution(10832)] : points[i - PaneScopeAspectDesigner.HideSolution(10828)];
				// Sum of (dx)·(y1+y2). Its sign gives the winding direction, e.g. the square
				// (0,0),(10,0),(10,10),(0,10) sums to 200. The sum is an int, so very large
				// coordinates can overflow.
				area += (points[i].X - previous.X) * (points[i].Y + previous.Y);
			}

			// Reverse points order.
			if (area > PaneScopeAspectDesigner.HideSolution(10840))
				points.Reverse();
		}

		// Displays temporary polygon.
		private void DrawPreview(BookmarkStack page, Point location, bool drawShape)
		{
			// Save current location.
			this.endPoint = location;

			// Get last point
			Point lastPoint = this.points[this.points.Count - PaneScopeAspectDesigner.HideSolution(10844)];

			// Move beginning.
			lastPoint.X = lastPoint.X + reasonInstance.PrintResource;
			// Turn the page-relative vertex back into control coordinates to match the cursor
			// location.
			lastPoint.Y = lastPoint.Y + reasonInstance.ProcessImage;

			// Check whether modifier key is pressed.
			if (Control.ModifierKeys.HasFlag((Keys)PaneScopeAspectDesigner.HideSolution(10848)))
			{
				// To 0°, 90°, -0°, or -90°.
				int signX = Math.Sign(endPoint.X - lastPoint.X);
				// The signs keep the snapped point in the same quadrant as the cursor.
				int signY = Math.Sign(endPoint.Y - lastPoint.Y);
				// Absolute distances are used for the angle test.
				int deltaX = Math.Abs(endPoint.X - lastPoint.X);
				// Both deltas are non-negative.
				int deltaY = Math.Abs(endPoint.Y - lastPoint.Y);

				// Check for insufficient data.
				if (deltaX == 0 ? PaneScopeAspectDesigner.HideSolution(10856) != 0 : (uint)deltaY > (uint)PaneScopeAspectDesigner.HideSolution(10852))
				{
					// Draw vertical line.
					if ((double)deltaX / deltaY < Math.Tan(PaneScopeAspectDesigner.ReduceAspect(10860)))
					{
						// Near-vertical: keep x of the previous vertex. The ratio is computed in
						// floating point before the comparison.
						endPoint.X = lastPoint.X;
					}
					// Draw horizontal line.
					else if ((double)deltaX / deltaY > Math.Tan(PaneScopeAspectDesigner.ReduceAspect(10868)))
					{
						// Near-horizontal: keep y of the previous vertex.
						endPoint.Y = lastPoint.Y;
					}
					// Draw 45° line.
					else
					{
						// Find max distance.
						int distance = Math.Max(deltaX, deltaY);

						// Get final position.
						endPoint.X = lastPoint.X + signX * distance;
						// Diagonal: step the larger delta along both axes, e.g. deltas 30 and 20
						// give an end point 30 away on each axis.
						endPoint.Y = lastPoint.Y + signY * distance;
					}

					// Check whether to draw with approximation.
					if (versionToken.BuildPlugin)
						endPoint = GenerateImage(endPoint);
				}
			}

			// Add new point data in the list.
			AddPagePoint(endPoint);

			// Get polygon location (along x axis).
			float x = lastPoint.X;
			// Signed horizontal extent of the last segment.
			float Width = endPoint.X - lastPoint.X;
			// Normalise to a left edge and non-negative width.
			if (Width < PaneScopeAspectDesigner.Publish(10876))
			{
				// A leftward segment makes the end point the left edge.
				x = endPoint.X;
				// Width becomes non-negative.
				Width = -Width;
			}

			// Get polygon location (along y axis).
			float y = lastPoint.Y;
			// Signed vertical extent of the last segment.
			float Height = endPoint.Y - lastPoint.Y;
			// Normalise to a top edge and non-negative height.
			if (Height < PaneScopeAspectDesigner.Publish(10880))
			{
				// An upward segment makes the end point the top edge.
				y = endPoint.Y;
				// Height becomes non-negative.
				Height = -Height;
			}

			// Create polygon rectangle.
			RectangleF rectangle = new RectangleF(x, y, Width, Height);

			// Check that max size of polygon taking into account pen thickness was not calculated yet.
			if ((shapeBounds.IsEmpty ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10884))
			{
				// Check whether new polygon exceeds already calculated max size.
				if ((shapeBounds.Contains(rectangle) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10888))
				{
					// Get polygon rectangle.
					shapeBounds = RectangleF.Union(shapeBounds, rectangle);
				}
			}

			// Get pen thickness to take it into account when dealing with polygon max size.
			int PenAdjustment = PaneScopeAspectDesigner.HideSolution(10892);
			// Margin for the pen width so thick segments are not clipped.
			if (toolStyle.Publish != null)
				PenAdjustment = (int)(toolStyle.Publish.Width + PaneScopeAspectDesigner.ReduceAspect(10896));

			// Create bitmap to draw polygon.
			int bitmapWidth = (int)(shapeBounds.Width + PaneScopeAspectDesigner.HideSolution(10904) * PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10908));
			// Same padding as the width. The float bounds are truncated to int here.
			int bitmapHeight = (int)(shapeBounds.Height + PaneScopeAspectDesigner.HideSolution(10916) * PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10920));
			// The bitmap covers only the segment area plus margins, not the whole polygon.
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapWidth, bitmapHeight, (System.Drawing.Imaging.PixelFormat)PaneScopeAspectDesigner.HideSolution(10928)))
			{
				// Create graphics to draw polygon.
				using (System.Drawing.Graphics bufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Set anti-aliasing.
					bufferGraphics.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)PaneScopeAspectDesigner.HideSolution(10932);

					// Shift origin to polygon location (with regard to specified insets).
					bufferGraphics.TranslateTransform(-(int)(shapeBounds.X - PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10936)), -(int)(shapeBounds.Y - PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10944)));

					// Redraws PDF page to cover parts of a polygon outside a page.
					versionToken.CheckToolbar(bufferGraphics, new Rectangle((int)(shapeBounds.X - PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10952)), (int)(shapeBounds.Y - PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10960)), bitmapWidth, bitmapHeight), PaneScopeAspectDesigner.HideSolution(10968) != 0, null);

					// Draw polygon.
					if (drawShape)
						DeleteProject(bufferGraphics);
				}

				// Draw polygon.
				using (System.Drawing.Graphics formGraphics = versionToken.CreateGraphics())
				{
					// Display bitmap on a form.
					formGraphics.DrawImageUnscaled(bitmap, (int)(shapeBounds.X - PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10972)), (int)(shapeBounds.Y - PenAdjustment + PaneScopeAspectDesigner.ReduceAspect(10980)));
				}
			}

			// Restore polygon rectangle.
			shapeBounds.X = x;
			// Only the latest segment's box is kept, since earlier segments were already painted
			// on screen.
			shapeBounds.Y = y;
			// Width is non-negative after normalisation.
			shapeBounds.Width = Width;
			// Height is non-negative after normalisation.
			shapeBounds.Height = Height;

			// Remove drawn point data from the list.
			points.RemoveAt(points.Count - PaneScopeAspectDesigner.HideSolution(10988));
		}

		// Draws polygon to a buffer.
		internal override void DeleteProject(System.Drawing.Graphics graphics)
		{
			// Create path.
			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				// Draw path element using Cartesian syntax in PDF space.
				for (int i = PaneScopeAspectDesigner.HideSolution(10992); i < points.Count - PaneScopeAspectDesigner.HideSolution(11008); i += PaneScopeAspectDesigner.HideSolution(11004))
				{
					// Vertices are page-relative, so the page offset is added back. Consecutive
					// points form open segments, and no closing edge is added here.
					path.AddLine(reasonInstance.PrintResource + points[i].X, reasonInstance.ProcessImage + points[i].Y, reasonInstance.PrintResource + points[i + PaneScopeAspectDesigner.HideSolution(10996)].X, reasonInstance.ProcessImage + points[i + PaneScopeAspectDesigner.HideSolution(11000)].Y);
				}

				// Draw polygon.
				if (toolStyle.Publish != null)
					graphics.DrawPath(toolStyle.Publish, path);
			}
		}
	}
}
