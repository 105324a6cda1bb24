/*
 * Lets the user drag out a square or cloud-square annotation on a page. A left press
 * (ExtractPlugin) records the start point and the page. Each move (RemoveCondition) redraws a live
 * preview, and the release (ReplaceLine) builds the annotation from the final rectangle and passes
 * it to CloseDockingPane. startPoint, endPoint and isDrawing are shared by these handlers, and
 * invalidRectangle carries the previous preview area from one UpdatePreview call to the next so
 * the old outline is painted over.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class DialogInvoker:PaneEditor
	{
		/// <summary>
		/// Chooses both the default appearance taken from the view and the class created on
		/// release: PdfCloudSquareAnnotation when true, PdfSquareAnnotation otherwise.
		/// </summary>
		private bool isCloud;
		private bool isDrawing;
		private Point startPoint;
		private Point endPoint;
		/// <summary>
		/// Preview area of the previous frame in view coordinates. UpdatePreview widens it to cover
		/// the new rectangle and afterwards resets it to the current rectangle.
		/// </summary>
		private Rectangle invalidRectangle;

		private PathVisualAppearance appearance;

		internal DialogInvoker(PdfDocumentView view, bool cloud):base (view)
		{
			invalidRectangle=new Rectangle();
			DialogInvoker launcher = this;
			PathVisualAppearance global;
			if (!cloud) {
				global = view.DefaultSquareAnnotationAppearance;
			} else {
				global = view.DefaultCloudSquareAnnotationAppearance;
			}
			launcher.appearance = global;
			this.isCloud=cloud;
		}

		internal override bool JoinAssistant(Point location,MouseButtons button)
		{
			if(button==MouseButtons.Left)
			{
				// For the left button this is true only while start and end coincide: before any
				// drag, or after a zero-size one. Any other button always yields true.
				return this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y;
			}

			return true;
		}
		
		internal override void ExtractPlugin(ConditionHelper page,Point location,MouseButtons button)
		{
			if(button == MouseButtons.Left)
			{
				if(page != null)
				{
					this.isDrawing=true;
					this.startPoint = location;
					this.endPoint = location;

					// Kept in the shared field because ReplaceLine converts the rectangle through
					// this page, not through the page passed on release.
					syncObjectInitialized = page;
				}
			}
		}
		
		internal override void RemoveCondition(ConditionHelper page,Point location,MouseButtons button)
		{
			if(this.isDrawing)
			{
				if(lastUrl.RestrictAnnotationsToVisiblePageArea)
				{
					// When annotations are restricted to the visible page area, the point goes
					// through Uncheck. ReplaceLine does the same, so the preview and the final
					// rectangle use matching points.
					location=Uncheck(location);
				}

				UpdatePreview(page,location,true);
			}

		}

		internal override void ReplaceLine(ConditionHelper page, Point location, MouseButtons button)
		{
			if (!isDrawing) {
				return;
			}

			// Cleared before UpdatePreview, so UnregisterSymbol draws nothing and that final pass,
			// with drawShape false, only repaints the background over the last outline.
			isDrawing = false;

			if(lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				location=Uncheck(location);
			}

			UpdatePreview(syncObjectInitialized,location,false);

			PdfSquareAnnotation cloudAnnotation = this.isCloud ? (PdfSquareAnnotation) new PdfCloudSquareAnnotation() : new PdfSquareAnnotation() ;
			// Must follow UpdatePreview, which leaves invalidRectangle holding exactly the
			// normalized final rectangle.
			cloudAnnotation.VisualRectangle=syncObjectInitialized.ViewDirectory(invalidRectangle);

			SolidBrush brush=appearance.Fill;
			if(brush!=null)
			{
				cloudAnnotation.InteriorColor=new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

				if (brush.Color.A != 255) {
					// Only a fill that is not fully opaque sets Opacity; for example, alpha 128
					// gives 128/255 ≈ 0.50.
					cloudAnnotation.Opacity = brush.Color.A / 255.0;
				}
			}

			Pen pen=appearance.Outline;
			if(pen!=null)
			{
				cloudAnnotation.Border=new PdfAnnotationBorder();
				cloudAnnotation.Border.Color=new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
				cloudAnnotation.Border.Width=pen.Width;

				if (pen.DashStyle!=DashStyle.Solid)
				{
					cloudAnnotation.Border.Style=PdfAnnotationBorderStyle.Dashed;
				}

				cloudAnnotation.Border.DashPattern=PathVisualAppearance.DisconnectGroup(pen);

				// Runs after the fill block, so when an outline exists the pen alpha decides
				// Opacity: fill alpha 128 with pen alpha 255 ends at 1.0.
				cloudAnnotation.Opacity = pen.Color.A / 255.0;
			}

			CloseDockingPane(cloudAnnotation);
		}
	
		private void UpdatePreview(ConditionHelper page, Point location, bool drawShape)
		{
			this.endPoint = location;

			// Normalizes the drag to a non-negative size: start (50,40) and end (20,60) give left
			// 20, top 40, width 30, height 20.
			int left  = this.startPoint.X;
			int width = this.endPoint.X - this.startPoint.X;
			if (width < 0)
			{
				left  = this.endPoint.X;
				width = -width;
			}
			
			int top = this.startPoint.Y;
			int height = this.endPoint.Y - this.startPoint.Y;
			if (height < 0)
			{
				top = this.endPoint.Y;
				height = -height;
			}

			Rectangle base_rect=new Rectangle(left, top, width, height);

			// Rectangle.IsEmpty is true only for the all-zero rectangle, so the first preview
			// simply takes base_rect.
			if(!invalidRectangle.IsEmpty)
			{
				if(!invalidRectangle.Contains(base_rect))
				{
					invalidRectangle = Rectangle.Union(invalidRectangle, base_rect);
				}
			}
			else
			{
				invalidRectangle = base_rect;
			}

			int rect_offset=0;
			if(appearance.Outline!=null)
			{
				// Pads each side by the pen width plus 5.5, truncated; for example, width 1 gives
				// (int)6.5 = 6 pixels.
				rect_offset = (int)(appearance.Outline.Width + 5.5);
			}

			// Background and outline are composed in an off-screen bitmap of at least 1×1,
			// translated so view coordinates land inside it, then copied to the control in one
			// DrawImageUnscaled call.
			using (var gbmp = new Bitmap(Math.Max(1, invalidRectangle.Width + 2 * rect_offset), Math.Max(1, invalidRectangle.Height + 2 * rect_offset), PixelFormat.Format32bppArgb))
			{
				using (var drawingGraphics = System.Drawing.Graphics.FromImage(gbmp))
				{
					drawingGraphics.TranslateTransform(-(invalidRectangle.X - rect_offset), -(invalidRectangle.Y - rect_offset));

					lastUrl.JoinControl(drawingGraphics, new Rectangle(invalidRectangle.X - rect_offset, invalidRectangle.Y - rect_offset, invalidRectangle.Width + 2 * rect_offset, invalidRectangle.Height + 2 * rect_offset), false, null);

					if (drawShape)
					{
						UnregisterSymbol(drawingGraphics);
					}
				}

				using (var previewGraphics = lastUrl.CreateGraphics())
				{
					previewGraphics.DrawImageUnscaled(gbmp, invalidRectangle.X - rect_offset, invalidRectangle.Y - rect_offset);
				}
			}

			// Stores only this frame's rectangle, not the union, so the next call repaints just
			// what was drawn now plus its new area.
			invalidRectangle.X = left;
			invalidRectangle.Y = top;
			invalidRectangle.Width = width;
			invalidRectangle.Height = height;

		}

		internal override void UnregisterSymbol(System.Drawing.Graphics graphics)
		{
			if(this.isDrawing)
			{
				int left  = this.startPoint.X;
				int width = this.endPoint.X - this.startPoint.X;
				if (width < 0)
				{
					left  = this.endPoint.X;
					width = -width;
				}
				
				int top = this.startPoint.Y;
				int height = this.endPoint.Y - this.startPoint.Y;
				if (height < 0)
				{
					top = this.endPoint.Y;
					height = -height;
				}

				// Same normalization as UpdatePreview. The rectangle and the appearance go to the
				// view's ExtractServer(0).SplitClient.
				lastUrl.ExtractServer(0).SplitClient(graphics, new Rectangle(left, top, width, height), appearance);
			}
		}
	
	}
}
