/*
 * Four mouse-driven annotation creators share one gesture lifecycle from ImageSettings: a left
 * press on a page (UnregisterDomain) starts tracking and keeps the page designer in versionHandle,
 * each move (AllocateEmulator) updates a live preview, and the release (GenerateDialog) stops
 * tracking, builds a PDF annotation from the default appearance and passes it to ExitOutline. The
 * free-text, line and link creators repaint through an off-screen bitmap covering the old and new
 * preview areas, so the stale preview is erased in one blit. The ink creator instead draws each
 * new segment straight onto a Graphics it holds from press to release. ExtractCommand reports,
 * from the points tracked so far, whether the gesture still sits at its start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	using Graphics = System.Drawing.Graphics;

	/// <summary>
	/// Represents the FreeText annotation creator.
	/// </summary>
	internal class VectorConverter : ImageSettings
	{
		/// <summary>
		/// True only between a left press on a page and the matching release; moves and releases
		/// are ignored while it is false.
		/// </summary>
		private bool isTracking;
		private Point startPoint;
		private Point endPoint;
		/// <summary>
		/// Between calls this holds the normalized rectangle of the last preview; UpdateTracking
		/// briefly widens it to the union with the new rectangle, then resets it.
		/// </summary>
		private Rectangle trackingRectangle;
		/// <summary>
		/// Read once in the constructor; its Fill and Outline drive both the preview padding and
		/// the colours written into the annotation.
		/// </summary>
		private PathVisualAppearance appearance;

		internal VectorConverter(PdfDocumentView view) : base(view)
		{
			this.trackingRectangle = Rectangle.Empty;

			this.appearance = view.DefaultFreeTextAnnotationAppearance;
		}

		/// <summary>
		/// After a drag with extent, only a non-left button gives true; a press and release on the
		/// same point gives true for every button, e.g. start (10,10) and end (10,10).
		/// </summary>
		internal override bool ExtractCommand(Point point, MouseButtons button)
		{
			if (this.startPoint.X != this.endPoint.X || this.startPoint.Y != this.endPoint.Y)
			{
				return(button != MouseButtons.Left);
			}
			return(true);
		}

		/// <summary>
		/// Both corners start at the press point, so the first preview is zero-sized and grows as
		/// the mouse moves.
		/// </summary>
		internal override void UnregisterDomain(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				if (pageDesigner != null)
				{
					this.isTracking = true;

					this.startPoint = point;
					this.endPoint = point;

					// Kept because the release handler converts coordinates with this designer,
					// not with the one it is given at release.
					base.versionHandle = pageDesigner;
				}
			}
		}

		/// <summary>
		/// The pageDesigner argument is forwarded, but UpdateTracking does not use it.
		/// </summary>
		internal override void AllocateEmulator(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (this.isTracking)
			{
				if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
				{
					point = this.SortStream(point);
				}

				this.UpdateTracking(pageDesigner, point, true);
			}
		}

		internal override void GenerateDialog(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (!this.isTracking)
			{
				return;
			}
			
			// Cleared before the final repaint, which runs with drawOverlay false, so the view
			// content is painted back over the preview.
			this.isTracking = false;

			if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				point = this.SortStream(point);
			}

			this.UpdateTracking(base.versionHandle, point, false);

			// A drag along one axis yields no annotation, e.g. (10,10) to (50,10) gives height 0;
			// UpdateTracking has just set trackingRectangle to this final rectangle.
			if (this.trackingRectangle.Width <= 0 || this.trackingRectangle.Height <= 0)
			{
				return;
			}
			
			// draw a high-level annotation
			PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();
			// The view-space rectangle is converted by the designer kept from the press.
			annotation.VisualRectangle = base.versionHandle.IncreaseCommand(this.trackingRectangle);
			SolidBrush fill = this.appearance.Fill;
			if (fill != null)
			{
				annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
				// Opacity is set only for a translucent fill, e.g. alpha 128 gives about 0.502; an
				// opaque fill leaves it untouched.
				if (fill.Color.A < 255)
				{
					annotation.Opacity = fill.Color.A / 255d;
				}
			}
			Pen outline = this.appearance.Outline;
			if (outline != null)
			{
				annotation.BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				annotation.BorderWidth = outline.Width;
				// Set unconditionally from the outline alpha, so it replaces any fill-based
				// opacity, e.g. fill alpha 128 with outline alpha 255 ends at 1.0.
				annotation.Opacity = outline.Color.A / 255d;
			}

			base.ExitOutline(annotation);
		}

		private void UpdateTracking(DeviceDesigner pageDesigner, Point point, bool drawOverlay)
		{
			this.endPoint = point;
			
			// Normalizes the drag so width and height are non-negative whichever way it goes:
			// start (100,80) and point (60,120) give x 60, width 40, y 80, height 40.
			int x = this.startPoint.X;
			int width = this.endPoint.X - this.startPoint.X;
			if (width < 0)
			{
				x = this.endPoint.X;
				width = -width;
			}
			
			int y = this.startPoint.Y;
			int height = this.endPoint.Y - this.startPoint.Y;
			if (height < 0)
			{
				y = this.endPoint.Y;
				height = -height;
			}
			
			Rectangle seed = new Rectangle(x, y, width, height);

			// The buffer must cover both the previous and the new rectangle so the old preview is
			// erased; the first call seeds it and repaints only the current area.
			if (!this.trackingRectangle.IsEmpty)
			{
				if (!this.trackingRectangle.Contains(seed))
				{
					this.trackingRectangle = Rectangle.Union(this.trackingRectangle, seed);
				}
			}
			else
			{
				this.trackingRectangle = seed;
			}
			
			// Padding grows the repainted area so strokes reaching past the rectangle edge are
			// covered: outline width 2 gives (int)7.5 = 7 pixels per side.
			var padding = 0;
			if (this.appearance.Outline != null)
			{
				padding = (int)(this.appearance.Outline.Width + 5.5);
			}
			
			// Math.Max keeps the bitmap at least 1×1, because a zero-sized drag with no outline
			// would otherwise ask for a zero dimension.
			using (Bitmap buffer = new Bitmap(Math.Max(1, this.trackingRectangle.Width + 2 * padding), Math.Max(1, this.trackingRectangle.Height + 2 * padding), PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(buffer))
				{
					// Shifts view coordinates so the padded area's top-left corner (X - padding, Y
					// - padding) lands on the bitmap origin.
					graphics.TranslateTransform(-this.trackingRectangle.X + padding, -this.trackingRectangle.Y + padding);
					this.messageSet.SortTemplate(graphics, new Rectangle(this.trackingRectangle.X - padding, this.trackingRectangle.Y - padding, this.trackingRectangle.Width + 2 * padding, this.trackingRectangle.Height + 2 * padding), false, null);

					// The preview goes on top only during moves; the final call at release leaves
					// just the repainted view content.
					if (drawOverlay)
					{
						this.RemoveNetwork(graphics);
					}
				}
				
				// One DrawImageUnscaled copies the composed bitmap back at the same padded offset,
				// replacing old preview and content together.
				using(Graphics graphics = this.messageSet.CreateGraphics())
				{
					graphics.DrawImageUnscaled(buffer, this.trackingRectangle.X - padding, this.trackingRectangle.Y - padding);
				}
			}

			// Reset to the current rectangle so the next move unions only the last preview with
			// the new one, not the whole drag history.
			this.trackingRectangle.X = x;
			this.trackingRectangle.Y = y;
			this.trackingRectangle.Width = width;
			this.trackingRectangle.Height = height;
		}

		/// <summary>
		/// Draws the preview through the adorner's IncreaseSelection using the same normalization
		/// as UpdateTracking; nothing is drawn once tracking ends.
		/// </summary>
		internal override void RemoveNetwork(Graphics graphics)
		{
			if (this.isTracking)
			{
				int x = this.startPoint.X;
				int width = this.endPoint.X - this.startPoint.X;
				if (width < 0)
				{
					x = this.endPoint.X;
					width = -width;
				}
				
				int y = this.startPoint.Y;
				int height = this.endPoint.Y - this.startPoint.Y;
				if (height < 0)
				{
					y = this.endPoint.Y;
					height = -height;
				}
				
				Rectangle contentStream = new Rectangle(x, y, width, height);
				
				DialogToken  dialogToken = (DialogToken)this.messageSet.GetAnnotationResizeAdorner(DialogState.Open);
				dialogToken.IncreaseSelection(graphics, contentStream, this.appearance);
			}
		}
	}
	
	/// <summary>
	/// Represents the Ink annotation creator.
	/// </summary>
	internal class AspectToken : ImageSettings
	{
		private bool isTracking;
		/// <summary>
		/// View points in gesture order, the press point first; cleared after each annotation is
		/// built.
		/// </summary>
		private List<Point> trackedPoints;
		private RectangleF trackingRectangle;
		private PathVisualAppearance appearance;
		/// <summary>
		/// Created at the press and disposed at the release; moves draw on it directly.
		/// </summary>
		private Graphics viewGraphics;

		internal AspectToken(PdfDocumentView view) : base(view)
		{
			this.trackingRectangle = Rectangle.Empty;
			
			this.appearance = view.DefaultInkAnnotationAppearance;

			this.trackedPoints = new List<Point>();
		}

		/// <summary>
		/// For a left button, true only with one point or exactly two equal points; an empty list
		/// or three equal points gives false.
		/// </summary>
		internal override bool ExtractCommand(Point point, MouseButtons button)
		{
			if (button != MouseButtons.Left)
			{
				return(true);
			}
			
			return (
				this.trackedPoints.Count == 1 ||
				(
					this.trackedPoints.Count == 2 &&
					this.trackedPoints[0].X == this.trackedPoints[1].X &&
					this.trackedPoints[0].Y == this.trackedPoints[1].Y)
				);
		}

		internal override void UnregisterDomain(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				if (pageDesigner != null)
				{
					// Held for the whole gesture so each move can draw one segment without
					// repainting.
					this.viewGraphics = this.messageSet.CreateGraphics();
					
					this.isTracking = true;

					base.versionHandle = pageDesigner;
					
					this.trackedPoints.Add(point);
				}
			}
		}

		internal override void AllocateEmulator(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (this.isTracking)
			{
				if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
				{
					point = this.SortStream(point);
				}
				
				if (this.appearance.Outline != null)
				{
					// Draws only the newest segment, from the last stored point to the new one;
					// with no outline the points are still recorded.
					this.viewGraphics.DrawLine(this.appearance.Outline, this.trackedPoints[this.trackedPoints.Count - 1].X, this.trackedPoints[this.trackedPoints.Count - 1].Y, point.X, point.Y);
				}

				// Added after drawing, because the segment needs the previous last point.
				this.trackedPoints.Add(point);
			}
		}

		internal override void GenerateDialog(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (!this.isTracking)
			{
				return;
			}
			
			this.isTracking = false;

			this.viewGraphics.Dispose();

			if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				point = this.SortStream(point);
			}

			PdfInkAnnotation annotation = new PdfInkAnnotation();

			// The whole gesture becomes one stroke, with each view point converted by the designer
			// kept from the press.
			PdfPoint[][] points = new PdfPoint[1][];
			points[0] = new PdfPoint[this.trackedPoints.Count];
			for (int i = 0; i < this.trackedPoints.Count; i++)
			{
				points[0][i] = base.versionHandle.ClonePackage(this.trackedPoints[i].X, this.trackedPoints[i].Y);
			}
			annotation.Points = points;
	
			Pen outline = this.appearance.Outline;
			if (outline != null)
			{
				annotation.Ink = new PdfAnnotationBorder();
				annotation.Ink.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				annotation.Ink.Width = outline.Width;
				// Any non-solid pen gives the Dashed style, while the dash pattern is always taken
				// from the pen.
				if (outline.DashStyle != DashStyle.Solid)
				{
					annotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
				}
				annotation.Ink.DashPattern = PathVisualAppearance.DisconnectMemory(outline);
				annotation.Opacity = outline.Color.A / 255.0d;
			}

			base.ExitOutline(annotation);
			
			// Cleared only after the annotation is handed off, so the next press starts a fresh
			// stroke.
			this.trackedPoints.Clear();
		}

		/// <summary>
		/// Redraws the full polyline, n points giving n - 1 segments; fewer than two points draw
		/// nothing.
		/// </summary>
		internal override void RemoveNetwork(Graphics graphics)
		{
			if (this.isTracking)
			{
				if (this.appearance.Outline != null)
				{
					for (int i = 0; i < this.trackedPoints.Count - 1; i++)
					{
						graphics.DrawLine(this.appearance.Outline, this.trackedPoints[i].X, this.trackedPoints[i].Y, this.trackedPoints[i + 1].X, this.trackedPoints[i + 1].Y);
					}
				}
			}
		}
	}

	/// <summary>
	/// Represents the Line annotation creator.
	/// </summary>
	internal class ConditionToken : ImageSettings
	{
		private bool isTracking;
		/// <summary>
		/// Floats because Shift snapping can place the end at fractional coordinates.
		/// </summary>
		private PointF startPoint;
		private PointF endPoint;
		private RectangleF trackingRectangle;
		private PathVisualAppearance appearance;
		/// <summary>
		/// Records the order of the edited annotation's points, so the points are written back in
		/// their original order at release.
		/// </summary>
		private bool startIsFirst;

		/// <summary>
		/// A non-null editedAnnotation means an existing line is being changed; its RemoveNetwork
		/// flag is cleared for the edit and set back to true at release.
		/// </summary>
		internal ConditionToken(PdfDocumentView view, SolutionType editedAnnotation) : base(view)
		{
			this.trackingRectangle = Rectangle.Empty;
			
			this.appearance = view.DefaultLineAnnotationAppearance;

			base.currentReason = editedAnnotation;
			
			if (editedAnnotation != null)
			{
				editedAnnotation.RemoveNetwork = false;
			}
		}

		internal override bool ExtractCommand(Point point, MouseButtons button)
		{
			if (button != MouseButtons.Left)
			{
				return true;
			}
			
			// For a left button, true while both ends coincide, e.g. a click with no move.
			return (this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y);
		}

		/// <summary>
		/// Expects an object[] holding an int flag and a PointF[] of at least two points; flag 1
		/// keeps the order, any other value swaps it, so endPoint is always the end that moves.
		/// </summary>
		internal override void EnableDevice(object state)
		{
			object[] arr = (object[])state;
			
			this.startIsFirst = (((int)arr[0]) == 1);

			var points = (PointF[])arr[1];
			if (this.startIsFirst)
			{
				this.startPoint = points[0];
				this.endPoint = points[1];
			}
			else
			{
				this.startPoint = points[1];
				this.endPoint = points[0];
			}
		}
		
		internal override void UnregisterDomain(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				if (pageDesigner != null)
				{
					this.isTracking = true;

					base.versionHandle = pageDesigner;

					// When editing, the points set by EnableDevice are kept, so the first move
					// drags endPoint while startPoint stays fixed.
					if (base.currentReason == null)
					{
						this.startPoint = point;
						this.endPoint = point;
					}
				}
			}
		}

		internal override void AllocateEmulator(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (this.isTracking)
			{
				if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
				{
					point = this.SortStream(point);
				}
				
				this.UpdateTracking(pageDesigner, point, true);
			}
		}

		internal override void GenerateDialog(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (!this.isTracking)
			{
				return;
			}
			
			this.isTracking = false;

			if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				point = this.SortStream(point);
			}
			
			this.UpdateTracking(base.versionHandle, point, false);

			// A null currentReason creates a new line; otherwise the edited annotation is updated
			// in place.
			if (base.currentReason == null)
			{
				PdfLineAnnotation annotation = new PdfLineAnnotation();
				annotation.SetPoints(base.versionHandle.ClonePackage(this.startPoint.X, this.startPoint.Y), base.versionHandle.ClonePackage(this.endPoint.X, this.endPoint.Y));
			
				SolidBrush fill = this.appearance.Fill;
				if (fill != null)
				{
					annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

					if (fill.Color.A < 255)
					{
						annotation.Opacity = fill.Color.A / 255d;
					}
				}

				Pen  outline  =  this.appearance.Outline;
				if (outline != null)
				{
					annotation.Line = new PdfAnnotationBorder();
					annotation.Line.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
					annotation.Line.Width = outline.Width;
					if (outline.DashStyle != DashStyle.Solid)
					{
						annotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
					}
					annotation.Line.DashPattern = PathVisualAppearance.DisconnectMemory(outline);
					// As with free text, the outline alpha overrides any opacity taken from the
					// fill.
					annotation.Opacity = outline.Color.A / 255d;
				}

				base.ExitOutline(annotation);
			}
			else
			{
				base.currentReason.RemoveNetwork = true;

				PdfPoint point1;
				PdfPoint point2;
				
				// Restores the order recorded by EnableDevice, so swapped points go back to their
				// original slots.
				if (this.startIsFirst)
				{
					point1 = base.versionHandle.ClonePackage(this.startPoint.X, this.startPoint.Y);
					point2 = base.versionHandle.ClonePackage(this.endPoint.X, this.endPoint.Y);
				}
				else
				{
					point1 = base.versionHandle.ClonePackage(this.endPoint.X, this.endPoint.Y);
					point2 = base.versionHandle.ClonePackage(this.startPoint.X, this.startPoint.Y);
				}
				
				// The `as` cast yields null for a non-line annotation, and SetPoints would then
				// throw.
				var lineAnnotation = (base.currentReason.GenerateBuilder.Annotation as PdfLineAnnotation);
				lineAnnotation.SetPoints(point1, point2);
				
				base.currentReason.GenerateBuilder.SortControl = true;
				
				// After its points change, the edited annotation is marked by SortControl and
				// refreshed with the view's current zoom and DPI.
				base.currentReason.SelectToolbar(this.messageSet.Zoom, this.messageSet.ActiveDpi);
			}
			
			// Only startPoint is reset; endPoint keeps its last value until the next press.
			this.startPoint = PointF.Empty;
		}

		private void UpdateTracking(DeviceDesigner pageDesigner, Point point, bool drawOverlay)
		{
			this.endPoint = point;

			// With Shift held the end snaps to vertical, horizontal or 45°, using tan 22.5° ≈
			// 0.414 and tan 67.5° ≈ 2.414: from (0,0), (30,100) gives ratio 0.3 and becomes
			// (0,100); (60,50) gives ratio 1.2 and becomes (60,60).
			if ((Control.ModifierKeys).HasFlag(Keys.Shift))
			{
				int signX = Math.Sign(this.endPoint.X - this.startPoint.X);
				int signY = Math.Sign(this.endPoint.Y - this.startPoint.Y);

				float deltaX = Math.Abs(this.endPoint.X - this.startPoint.X);
				float deltaY = Math.Abs(this.endPoint.Y - this.startPoint.Y);
				// A zero delta is already axis-aligned, and the ratio would divide by zero, so no
				// snap is done.
				if (deltaX != 0 && deltaY != 0)
				{
					if ((deltaX / deltaY) < Math.Tan(Math.PI / 8)) // 22.5 deg snap
					{
						this.endPoint.X = this.startPoint.X;
					}
					else if ((deltaX / deltaY) > Math.Tan(3 * Math.PI / 8)) // 67.5 deg snap
					{
						this.endPoint.Y = this.startPoint.Y;
					}
					else
					{
						float maxAbs = Math.Max(deltaX, deltaY);
						this.endPoint.X = this.startPoint.X + signX * maxAbs;
						this.endPoint.Y = this.startPoint.Y + signY * maxAbs;
					}

					// Clamped again because the 45° case can push the end past the visible area.
					if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
					{
						this.endPoint = this.SortStream(this.endPoint);
					}
				}
			}
			
			var x = this.startPoint.X;
			var width = this.endPoint.X - this.startPoint.X;
			if (width < 0)
			{
				x = this.endPoint.X;
				width = -width;
			}
			
			var y = this.startPoint.Y;
			var height = this.endPoint.Y - this.startPoint.Y;
			if (height < 0)
			{
				y = this.endPoint.Y;
				height = -height;
			}
			
			var seed = new RectangleF(x, y, width, height);
			
			if(this.trackingRectangle != RectangleF.Empty)
			{
				if(!this.trackingRectangle.Contains(seed))
				{
					this.trackingRectangle = RectangleF.Union(this.trackingRectangle, seed);
				}
			}
			else
			{
				this.trackingRectangle = seed;
			}

			int padding = 0;
			if (this.appearance.Outline != null)
			{
				padding = (int)(this.appearance.Outline.Width + 5.5);
			}
			
			// Float sizes are rounded to whole pixels by adding 0.5 before truncation, e.g. 40.6
			// plus 14 padding becomes 55.
			int bufferWidth  = Math.Max(1, (int)(this.trackingRectangle.Width + 2 * padding + 0.5));
			int bufferHeight = Math.Max(1, (int)(this.trackingRectangle.Height + 2 * padding + 0.5));
			
			using (Bitmap buffer = new Bitmap(bufferWidth, bufferHeight, PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(buffer))
				{
					// Anti-aliasing smooths the diagonal preview line.
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					// Uses the same rounded origin as the paint region and the final blit, so all
					// three line up to the pixel.
					graphics.TranslateTransform(-(int)(this.trackingRectangle.X - padding + 0.5), -(int)(this.trackingRectangle.Y - padding + 0.5));
					this.messageSet.SortTemplate(graphics, new Rectangle((int)(this.trackingRectangle.X - padding + 0.5), (int)(this.trackingRectangle.Y - padding + 0.5), bufferWidth, bufferHeight), false, null);

					if (drawOverlay)
					{
						this.RemoveNetwork(graphics);
					}
				}
				
				using(Graphics graphics = this.messageSet.CreateGraphics())
				{
					graphics.DrawImageUnscaled(buffer, (int)(this.trackingRectangle.X - padding + 0.5), (int)(this.trackingRectangle.Y - padding + 0.5));
				}
			}

			this.trackingRectangle.X = x;
			this.trackingRectangle.Y = y;
			this.trackingRectangle.Width = width;
			this.trackingRectangle.Height = height;
		}

		/// <summary>
		/// Draws the line and, when editing, a marker at each end rounded to the nearest pixel.
		/// </summary>
		internal override void RemoveNetwork(Graphics graphics)
		{
			if (this.isTracking)
			{
				if (this.appearance.Outline != null)
				{
					graphics.DrawLine(this.appearance.Outline, this.startPoint.X, this.startPoint.Y, this.endPoint.X, this.endPoint.Y);
				}
				
				if (base.currentReason != null)
				{
					DialogToken  dialogToken = (DialogToken)this.messageSet.GetAnnotationResizeAdorner(DialogState.Open);
					// The brush from AttachStream sits in SelectSolution only while both markers
					// are drawn, then it is cleared before the using block disposes the brush.
					using(SolidBrush brush = dialogToken.AttachStream(this.messageSet.AnnotationSelectionRectangleAppearance))
					{
						this.messageSet.AnnotationSelectionRectangleAppearance.SelectSolution = brush;

						dialogToken.DisconnectFile(graphics, (int)(this.startPoint.X + 0.5), (int)(this.startPoint.Y + 0.5), this.messageSet.AnnotationSelectionRectangleAppearance);
						dialogToken.DisconnectFile(graphics, (int)(this.endPoint.X + 0.5), (int)(this.endPoint.Y + 0.5), this.messageSet.AnnotationSelectionRectangleAppearance);
						
						this.messageSet.AnnotationSelectionRectangleAppearance.SelectSolution = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Represents the Link annotation creator.
	/// </summary>
	internal class ControlAttribute : ImageSettings
	{
		private bool isTracking;
		private Point startPoint;
		private Point endPoint;
		private Rectangle trackingRectangle;
		private PathVisualAppearance appearance;

		internal ControlAttribute(PdfDocumentView view) : base(view)
		{
			this.trackingRectangle = Rectangle.Empty;

			// Same rectangle-drag flow as the free-text creator, but the result is a link
			// annotation.
			this.appearance = view.DefaultLinkAnnotationAppearance;
		}

		internal override bool ExtractCommand(Point point, MouseButtons button)
		{
			if (button != MouseButtons.Left)
			{
				return true;
			}
			
			return (this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y);
		}

		internal override void UnregisterDomain(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				if (pageDesigner != null)
				{
					this.isTracking = true;

					this.startPoint = point;
					this.endPoint = point;

					base.versionHandle = pageDesigner;
				}
			}
		}

		internal override void AllocateEmulator(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (this.isTracking)
			{
				if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
				{
					point = this.SortStream(point);
				}

				this.UpdateTracking(pageDesigner, point, true);
			}
		}

		internal override void GenerateDialog(DeviceDesigner pageDesigner, Point point, MouseButtons button)
		{
			if (!this.isTracking)
			{
				return;
			}
			
			this.isTracking = false;

			if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				point = this.SortStream(point);
			}

			// No size check follows, so even a zero-sized drag produces a link annotation.
			this.UpdateTracking(base.versionHandle, point, false);
			
			// draw a high-level annotation
			PdfLinkAnnotation annotation = new PdfLinkAnnotation();
			annotation.VisualRectangle = base.versionHandle.IncreaseCommand(this.trackingRectangle);

			// The URI action's string comes from DatabaseDesigner.ConnectActivity(4504).
			PdfUriAction action = new PdfUriAction(DatabaseDesigner.ConnectActivity(4504));
			annotation.Action = action;

			Pen outline = this.appearance.Outline;
			if (outline != null)
			{
				annotation.Border = new PdfAnnotationBorder();
				annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				annotation.Border.Width = outline.Width;
				if (outline.DashStyle != DashStyle.Solid)
				{
					annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}
				// The link border takes colour, width and dashes from the pen; no opacity is set
				// here.
				annotation.Border.DashPattern = PathVisualAppearance.DisconnectMemory(outline);
			}
			
			base.ExitOutline(annotation);
		}

		/// <summary>
		/// Same update as the free-text creator: normalize, union with the last preview, repaint
		/// the padded area, then keep only the current rectangle.
		/// </summary>
		private void UpdateTracking(DeviceDesigner pageDesigner, Point point, bool drawOverlay)
		{
			this.endPoint = point;
			
			int x = this.startPoint.X;
			int width = this.endPoint.X - this.startPoint.X;
			if (width < 0)
			{
				x = this.endPoint.X;
				width = -width;
			}
			
			int y = this.startPoint.Y;
			int height = this.endPoint.Y - this.startPoint.Y;
			if (height < 0)
			{
				y = this.endPoint.Y;
				height = -height;
			}
			
			Rectangle seed = new Rectangle(x, y, width, height);

			if (!this.trackingRectangle.IsEmpty)
			{
				if (!this.trackingRectangle.Contains(seed))
				{
					this.trackingRectangle = Rectangle.Union(this.trackingRectangle, seed);
				}
			}
			else
			{
				this.trackingRectangle = seed;
			}
			
			var padding = 0;
			if (this.appearance.Outline != null)
			{
				padding = (int)(this.appearance.Outline.Width + 5.5);
			}
			
			using (Bitmap buffer = new Bitmap(Math.Max(1, this.trackingRectangle.Width + 2 * padding), Math.Max(1, this.trackingRectangle.Height + 2 * padding), PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(buffer))
				{
					graphics.TranslateTransform(-this.trackingRectangle.X + padding, -this.trackingRectangle.Y + padding);
					this.messageSet.SortTemplate(graphics, new Rectangle(this.trackingRectangle.X - padding, this.trackingRectangle.Y - padding, this.trackingRectangle.Width + 2 * padding, this.trackingRectangle.Height + 2 * padding), false, null);

					if (drawOverlay)
					{
						this.RemoveNetwork(graphics);
					}
				}
				
				using(Graphics graphics = this.messageSet.CreateGraphics())
				{
					graphics.DrawImageUnscaled(buffer, this.trackingRectangle.X - padding, this.trackingRectangle.Y - padding);
				}
			}

			this.trackingRectangle.X = x;
			this.trackingRectangle.Y = y;
			this.trackingRectangle.Width = width;
			this.trackingRectangle.Height = height;
		}

		/// <summary>
		/// Draws the current normalized rectangle through the resize adorner, only while tracking.
		/// </summary>
		internal override void RemoveNetwork(Graphics graphics)
		{
			if (this.isTracking)
			{
				int x = this.startPoint.X;
				int width = this.endPoint.X - this.startPoint.X;
				if (width < 0)
				{
					x = this.endPoint.X;
					width = -width;
				}
				
				int y = this.startPoint.Y;
				int height = this.endPoint.Y - this.startPoint.Y;
				if (height < 0)
				{
					y = this.endPoint.Y;
					height = -height;
				}
				
				Rectangle contentStream = new Rectangle(x, y, width, height);
				
				DialogToken  dialogToken = (DialogToken)this.messageSet.GetAnnotationResizeAdorner(DialogState.Open);
				dialogToken.IncreaseSelection(graphics, contentStream, this.appearance);
			}
		}
	}
}
