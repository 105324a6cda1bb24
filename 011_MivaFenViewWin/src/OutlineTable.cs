/*
 * Lets the user drag out an ellipse on a page with the left mouse button and turns it into a
 * circle annotation. ChangeMenu starts the drag and remembers the page. ClosePartition redraws the
 * live ellipse on each move. ClearTemplate ends the drag, builds a PdfCircleAnnotation from the
 * final rectangle converted to page units, and passes it to CloneTextFile. Move and release both
 * go through UncheckOptions, which repaints the area of the previous and current rectangles off
 * screen. dragging, the two points and updateBounds are shared state across these calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using MivaFen.View.Content;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.View.Win
{
	using Graphics = System.Drawing.Graphics;

	internal class OutlineTable : StubFactory
	{
		/// <summary>
		/// True between a left-button press on a page and the matching release; while false, move
		/// and release events do nothing.
		/// </summary>
		private bool dragging;
		private Point initialPoint;
		private Point finalPoint;
		/// <summary>
		/// Control-space rectangle drawn in the previous frame, grown to cover the new one so stale
		/// ellipse pixels are repainted, then replaced by it.
		/// </summary>
		private Rectangle updateBounds;
		private PathVisualAppearance shapeStyle;

		internal OutlineTable(PdfDocumentView viewer) : base(viewer)
		{
			this.updateBounds = new Rectangle();
			this.shapeStyle = viewer.DefaultCircleAnnotationAppearance;
		}

		internal override bool RegisterResource(Point loc, MouseButtons button)
		{
			// True for any other button, and for the left button only when the drag ended exactly
			// where it started.
			return button != MouseButtons.Left || (this.initialPoint.X == this.finalPoint.X) && (this.initialPoint.Y == this.finalPoint.Y);
		}

		internal override void ChangeMenu(RegistryCollection targetPage, Point loc, MouseButtons button)
		{
			if (button == MouseButtons.Left && targetPage != null)
			{
				this.dragging = true;
				this.initialPoint = loc;
				this.finalPoint = loc;
				// Kept so the release converts coordinates with the page the drag began on,
				// whatever page the pointer ends over.
				this.colorInstance = targetPage;
			}
		}

		internal override void ClosePartition(RegistryCollection targetPage, Point loc, MouseButtons button)
		{
			if (this.dragging)
			{
				if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
				{
					loc = this.UnregisterConfig(loc);
				}
				this.UncheckOptions(targetPage, loc, true);
			}
		}

		internal override void ClearTemplate(RegistryCollection targetPage, Point loc, MouseButtons button)
		{
			if (!this.dragging)
			{
				return;
			}
			this.dragging = false;

			if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
			{
				loc = this.UnregisterConfig(loc);
			}

			this.UncheckOptions(this.colorInstance, loc, false);

			PdfCircleAnnotation annotation = new PdfCircleAnnotation();

			annotation.VisualRectangle = this.colorInstance.FormatPath(this.updateBounds);

			SolidBrush fill = this.shapeStyle.Fill;
			if (fill != null)
			{
				annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
				if (fill.Color.A < 255)
				{
					annotation.Opacity = fill.Color.A / 255.0;
				}
			}
			Pen outline = this.shapeStyle.Outline;
			if (outline != null)
			{
				annotation.Border = new PdfAnnotationBorder();
				annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				annotation.Border.Width = outline.Width;
				if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				{
					annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}
				annotation.Border.DashPattern = PathVisualAppearance.TogglePage(outline);

				// Runs whenever an outline exists, so the outline's alpha replaces any opacity
				// taken from the fill; an opaque pen gives 1.0.
				annotation.Opacity = outline.Color.A / 255.0;

			}

			this.CloneTextFile(annotation);
		}

		/// <summary>
		/// Example: start (50,40) and end (20,60) normalize to l=20, t=40, w=30, h=20.
		/// </summary>
		private void UncheckOptions(RegistryCollection targetPage, Point loc, bool hideFeedback)
		{
			this.finalPoint = loc;

			int l = initialPoint.X;
			int w = finalPoint.X - initialPoint.X;

			if (w < 0)
			{
				l = finalPoint.X;
				w = -w;
			}

			int t = initialPoint.Y;
			int h = finalPoint.Y - initialPoint.Y;

			if (h < 0)
			{
				t = finalPoint.Y;
				h = -h;
			}

			Rectangle rect = new Rectangle(l, t, w, h);

			// An empty updateBounds stays empty, and one that already covers rect is not shrunk.
			if (!this.updateBounds.IsEmpty)
			{
				if (!this.updateBounds.Contains(rect))
				{
					this.updateBounds = Rectangle.Union(this.updateBounds, rect);
				}
			}

			// Margin for the stroke outside the rectangle: a 2-pixel pen gives (int)7.5 = 7 pixels
			// per side.
			int border = 0;
			if (shapeStyle.Outline != null)
			{
				border = (int)(shapeStyle.Outline.Width + 5.5);
			}

			using (Bitmap tmpBmp = new Bitmap(this.updateBounds.Width + 2 * border, this.updateBounds.Height + 2 * border, PixelFormat.Format32bppArgb))
			{
				using (Graphics tmpGr = Graphics.FromImage(tmpBmp))
				{
					// Maps control point (updateBounds.X - border, updateBounds.Y - border) to the
					// bitmap origin, so ChangeGroup and CloneReference can use control
					// coordinates.
					tmpGr.TranslateTransform(-this.updateBounds.X + border, -this.updateBounds.Y + border);
					wrapperMap.ChangeGroup(tmpGr, new Rectangle(this.updateBounds.X - border, this.updateBounds.Y - border, this.updateBounds.Width + 2 * border, this.updateBounds.Height + 2 * border), false, null);

					if (hideFeedback)
					{
						tmpGr.SmoothingMode = SmoothingMode.AntiAlias;
						this.CloneReference(tmpGr);
					}
				}

				using (Graphics gr = this.wrapperMap.CreateGraphics())
				{
					gr.DrawImageUnscaled(tmpBmp, this.updateBounds.X - border, this.updateBounds.Y - border);
				}
			}

			this.updateBounds.X = l;
			this.updateBounds.Y = t;
			this.updateBounds.Width = w;
			this.updateBounds.Height = h;

		}

#pragma warning disable 1591
		/// <summary>
		/// While dragging, draws the fill and then the outline in the normalized drag rectangle,
		/// then passes that rectangle with SelectionRectangleAppearance to TestToolbar; otherwise
		/// draws nothing.
		/// </summary>
		internal override void CloneReference(Graphics graphics)
#pragma warning restore 1591
		{
			if (this.dragging)
			{
				int l = initialPoint.X;
				int w = finalPoint.X - initialPoint.X;

				if (w < 0)
				{
					l = finalPoint.X;
					w = -w;
				}

				int t = initialPoint.Y;
				int h = finalPoint.Y - initialPoint.Y;

				if (h < 0)
				{
					t = finalPoint.Y;
					h = -h;
				}

				if (this.shapeStyle.Fill != null)
				{
					graphics.FillEllipse(this.shapeStyle.Fill, l, t, w, h);
				}
				if (this.shapeStyle.Outline != null)
				{
					graphics.DrawEllipse(this.shapeStyle.Outline, l, t, w, h);
				}

				this.wrapperMap.LoadProcess(0).TestToolbar(graphics, new Rectangle(l, t, w, h), this.wrapperMap.SelectionRectangleAppearance);
			}
		}
	}
}
