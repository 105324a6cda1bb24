/*
 * Lets the user drag out a rubber stamp annotation. A left press records the start point and the
 * page, each move repaints a preview of the dragged rectangle, and the release builds a
 * PdfRubberStampAnnotation over the final rectangle and passes it to CloseDockingPane. The
 * handlers share startPoint, endPoint and isDrawing, and invalidRectangle holds the last preview
 * area so the next repaint covers it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	internal class MenuManager:PaneEditor
	{
		private bool isDrawing;
		private Point startPoint;
		private Point endPoint;
		/// <summary>
		/// Last preview area in view coordinates; it is merged with the new rectangle before
		/// repainting.
		/// </summary>
		private Rectangle invalidRectangle;
		private PathVisualAppearance appearance;

		internal MenuManager(PdfDocumentView view):base (view)
		{
			invalidRectangle=new Rectangle();
			appearance = view.DefaultRubberStampAnnotationAppearance;
		}

		internal override bool JoinAssistant(Point location,MouseButtons button)
		{
			if(button==MouseButtons.Left)
			{
				// True for the left button only when start and end coincide; true for every other
				// button.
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
					this.isDrawing = true;
					this.startPoint = location;
					this.endPoint = location;

					// Used on release to convert the rectangle through the page where the drag
					// began.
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
					// When annotations are restricted to the visible page area, the point is
					// passed through Uncheck.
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

			// Reset before the final UpdatePreview so that pass paints only the background.
			isDrawing = false;

			if(lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				location=Uncheck(location);
			}

			UpdatePreview(syncObjectInitialized,location,false);

            PdfRubberStampAnnotation rubberStampAnnotation = new PdfRubberStampAnnotation();
			// Valid only after UpdatePreview, which leaves invalidRectangle equal to the
			// normalized final rectangle.
			rubberStampAnnotation.VisualRectangle=syncObjectInitialized.ViewDirectory(invalidRectangle);
			rubberStampAnnotation.StampName = rubberStampAnnotation.StampName;

			SolidBrush brush=appearance.Fill;
			if(brush!=null)
			{
				// Opacity follows the fill alpha, including 1.0 when alpha is 255. The outline
				// only sizes the preview padding and is passed on for drawing.
				rubberStampAnnotation.Opacity=brush.Color.A / 255.0;
			}			

			CloseDockingPane(rubberStampAnnotation);

		}
	
		private void UpdatePreview(ConditionHelper page, Point location, bool drawShape)
		{
			this.endPoint = location;

			// Normalizes the drag, e.g. start (30,30) and end (10,90) give left 10, width 20, top
			// 30, height 60.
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

			// Rectangle.IsEmpty holds only for the all-zero rectangle, i.e. on the first preview.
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
				// Without an outline the padding is 0; with pen width 3 it is (int)8.5 = 8.
				rect_offset = (int)(appearance.Outline.Width + 5.5);
			}

			// The page is rendered into a translated bitmap of at least 1×1, optionally overlaid
			// with the outline, and then copied to the control in a single call.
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

			// Resetting to the current rectangle keeps the repainted area from growing over the
			// whole drag.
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

				// Draws the normalized rectangle through the view's ExtractServer(0).SplitClient,
				// only while dragging.
				lastUrl.ExtractServer(0).SplitClient(graphics, new Rectangle(left, top, width, height), appearance);
			}
		}
	
	}
}
