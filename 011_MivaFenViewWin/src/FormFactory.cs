/*
 * Lets the user drag out a link annotation. A left press records the start point and the page, and
 * moves redraw a rubber-band preview over an off-screen copy of the page. The release builds a
 * PdfLinkAnnotation over the final rectangle with a URI action and passes it to CloseDockingPane.
 * The press, move and release handlers share startPoint, endPoint and isDrawing, and
 * invalidRectangle carries the previous preview area between UpdatePreview calls. Only the outline
 * of the view's default link appearance is used; no fill or opacity is set on the annotation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class FormFactory:PaneEditor
	{
		private bool isDrawing;
		private Point startPoint;
		private Point endPoint;
		/// <summary>
		/// Previous preview area in view coordinates. It is unioned with the new rectangle before
		/// repainting, then reset to the current one.
		/// </summary>
		private Rectangle invalidRectangle;

		private PathVisualAppearance appearance;

		internal FormFactory(PdfDocumentView view):base (view)
		{
			invalidRectangle=new Rectangle();
			appearance=view.DefaultLinkAnnotationAppearance;
		}

		internal override bool JoinAssistant(Point location,MouseButtons button)
		{
			if(button==MouseButtons.Left)
			{
				// For the left button this is true only when start equals end; any other button
				// returns true.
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

					// Stored for ReplaceLine, which maps the final rectangle through this page.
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
					// passed through Uncheck here and again on release.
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

			// Cleared first so the following UpdatePreview call draws no outline and only restores
			// the background.
			isDrawing = false;

			if(lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				location=Uncheck(location);
			}

			UpdatePreview(syncObjectInitialized,location,false);

			PdfLinkAnnotation cloudAnnotation = new PdfLinkAnnotation();
			// Reads invalidRectangle after UpdatePreview has reset it to the normalized final
			// rectangle.
			cloudAnnotation.VisualRectangle=syncObjectInitialized.ViewDirectory(invalidRectangle);
			PdfUriAction action=new PdfUriAction("http://www.vendor.example");
			// The target is a constant string, so every link created here carries the same URI
			// action.
			cloudAnnotation.Action=action;

			Pen pen = appearance.Outline;
			if (pen != null)
			{
				cloudAnnotation.Border = new PdfAnnotationBorder();
				cloudAnnotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
				cloudAnnotation.Border.Width = pen.Width;

				// Any non-solid pen style becomes Dashed; the dash pattern itself comes from
				// DisconnectGroup(pen).
				if (pen.DashStyle != DashStyle.Solid)
				{
					cloudAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}

				cloudAnnotation.Border.DashPattern = PathVisualAppearance.DisconnectGroup(pen);
			}
			
			CloseDockingPane(cloudAnnotation);
		}

	
		private void UpdatePreview(ConditionHelper page, Point location, bool drawShape)
        {
			this.endPoint = location;

			// Normalizes the drag: start (10,80) and end (70,30) give left 10, width 60, top 30,
			// height 50.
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

			// Only the all-zero rectangle counts as empty, which holds before the first preview.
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
				// Padding covers the outline stroke outside the rectangle; pen width 2 gives
				// (int)7.5 = 7 pixels per side.
				rect_offset = (int)(appearance.Outline.Width + 5.5);
			}

			// Bitmap is at least 1×1 and translated so view coordinates map into it. The page is
			// rendered first, then the outline, and the result is copied to the control once.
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

			// Keeps only the current rectangle so the next frame's union covers exactly what this
			// frame drew.
			invalidRectangle.X = left;
			invalidRectangle.Y = top;
			invalidRectangle.Width = width;
			invalidRectangle.Height = height;
		}

		internal override void UnregisterSymbol(System.Drawing.Graphics graphics)
		{
			// No outline is drawn once the release has cleared isDrawing.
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

				lastUrl.ExtractServer(0).SplitClient(graphics, new Rectangle(left, top, width, height), appearance);
			}
		}
	
	}
}
