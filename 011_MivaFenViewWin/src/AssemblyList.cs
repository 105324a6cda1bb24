/*
 * Lets the user drag out a rectangle on a page and turns it into a new form field of the kind
 * chosen by the view's interaction mode. ListPartition starts a drag and stores the start point
 * and page. AddAction redraws a rubber-band trace as endPoint moves. HideCommand erases the trace
 * and builds the field from the final rectangle. The trace state (isDrawing, startPoint, endPoint,
 * traceRect) is shared by these three calls, which must come in that order, and ResolvePackage
 * adds the field to the page unless the view's hook refuses it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Forms;

using System.Windows.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class AssemblyList : Package
	{
		/// <summary>
		/// Copied from the view once in the constructor, so changing the view's mode later does not
		/// change which field type this instance creates.
		/// </summary>
		private PdfUserInteractionMode userInteractionMode = PdfUserInteractionMode.NavigateAnnotations;
		private bool isDrawing = false;
		private System.Drawing.Point startPoint = new System.Drawing.Point();

		private System.Drawing.Point endPoint = new System.Drawing.Point();
		/// <summary>
		/// Holds the last drawn trace in view coordinates; RedrawTrace unions it with the new
		/// rectangle so the area the old trace covered is repainted too.
		/// </summary>
		private System.Drawing.Rectangle traceRect = new System.Drawing.Rectangle();

		private PathVisualAppearance appearance = null;
		
		internal AssemblyList(PdfDocumentView drawer)
				: base(drawer)
		{
			appearance = drawer.DefaultFormFieldAppearance;
			userInteractionMode = drawer.UserInteractionMode;
		}

		// certain message types -> no change of scroll
		internal override bool TestNetwork(System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			// startPoint == endPoint ... if DragOver comes with a different location, the MouseMove wasn't called in between -> no trace drawn
			return (startPoint.X == endPoint.X) && (startPoint.Y == endPoint.Y) || (!(buttons == System.Windows.Forms.MouseButtons.Left));
		}

		/// <summary>
		/// Begins a drag only for the left button on a non-null page. Start and end are set to the
		/// same point, so TestNetwork reports no movement until AddAction moves endPoint.
		/// </summary>
		internal override void ListPartition(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (buttons == System.Windows.Forms.MouseButtons.Left)
			{
				if (visualPage != null)
				{
					this.isDrawing = true;

					startPoint = location;
					endPoint = location;

					userDataCache = visualPage;
				}
			}
		}

		internal override void AddAction(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (isDrawing)
			{
				if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
				{
					// When the view restricts annotations to the visible page area, the pointer
					// position goes through BuildPlugin before it becomes the trace corner.
					location = BuildPlugin(location);
				}

				RedrawTrace(visualPage, location, true);
			}
		}

		internal override void HideCommand(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			// Without a drag begun in ListPartition there is no stored page or start point, so the
			// call returns at once.
			if (!isDrawing) { return; }

			// Cleared before the erasing redraw, so RebuildImage no longer paints the trace into
			// the view.
			isDrawing = false;

			if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
			{
				location = BuildPlugin(location);
			}

			// erase the trace
			RedrawTrace(userDataCache, location, false);

			// left button up - make form field
			PdfField newField = null;
			
			// unique name
			string name = EditorProvider.JoinLine(4451) + DateTime.Now.ToString(EditorProvider.JoinLine(4454));

			// After the erasing RedrawTrace, traceRect holds only the final normalized drag
			// rectangle, and that rectangle becomes the widget's rectangle below.
			switch (this.userInteractionMode)
			{
				case PdfUserInteractionMode.AddTextBoxField :
					newField = new PdfTextBoxField(name);
					break;
				case PdfUserInteractionMode.AddCheckBoxField:
					newField = new PdfCheckBoxField(name);
					((newField.Widgets[0] as PdfCheckBoxWidget) as PdfCheckWidget).ExportValue = EditorProvider.JoinLine(4471);
					((newField.Widgets[0] as PdfCheckBoxWidget) as PdfCheckWidget).CheckStyle = PdfCheckStyle.Check;
					break;
				case PdfUserInteractionMode.AddRadioButtonField:
					newField = new PdfRadioButtonField(name);
					// A radio widget is added here before Widgets[0] is used for its export value
					// and circle check style.
					newField.Widgets.Add(new PdfRadioButtonWidget());
					(newField.Widgets[0] as PdfRadioButtonWidget as PdfCheckWidget).ExportValue = EditorProvider.JoinLine(4471);
					(newField.Widgets[0] as PdfRadioButtonWidget as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
					break;
				case PdfUserInteractionMode.AddListBoxField:
					newField = new PdfListBoxField(name);
					break;
				case PdfUserInteractionMode.AddComboBoxField:
					newField = new PdfComboBoxField(name);
					break;
				case PdfUserInteractionMode.AddPushButtonField:
					newField = new PdfPushButtonField(name);
					break;
				case PdfUserInteractionMode.AddSignatureField:
					newField = new PdfSignatureField(name);
					break;
			}

			// The widget rectangle is what userDataCache.CloseFunction derives from the view-space
			// traceRect.
			newField.Widgets[0].VisualRectangle = userDataCache.CloseFunction(traceRect);

			// set fill and outline
			SolidBrush fillBrush = appearance.Fill;
			// Only the RGB part of the fill and outline colors is copied; alpha is not used for
			// form fields.
			if (fillBrush != null)
			{
				newField.Widgets[0].BackgroundColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);
			}

			Pen outlinePen = appearance.Outline;
			if (outlinePen != null)
			{
				newField.Widgets[0].BorderColor = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
				newField.Widgets[0].BorderWidth = (double)outlinePen.Width;
			}

			ResolvePackage(newField);
		}

		/// <summary>
		/// The visual field is added to the page stored by ListPartition only if the BatchBuildIcon
		/// hook leaves AllowAdd true. The ConnectTemplate hook is raised only after a successful
		/// add.
		/// </summary>
		protected void ResolvePackage(PdfField newField)
		{
			// create visual field, which automatically creates a visual widget (which is first widget is the annotation)
			PdfVisualField visualField = PdfVisualField.SearchQueue(newField);

			// don't create the acrobat appearance (it's to slow -> create widget appearance (AP/N) first)
			visualField.VisualWidgets[0].ResolveConfig = false;

			visualField.SortTeltanex = true;

			bool allowVisualFieldAdd = true;
			// The page is set on the widget before the hook is raised, so the handler sees where
			// the field will go. A false AllowAdd drops the field without adding it.
			if (handlerHeader.BatchBuildIcon)
			{
				visualField.VisualWidgets[0].VisualPage = userDataCache.CloseDatabase;
				PdfVisualFieldAddEventArgs en = new PdfVisualFieldAddEventArgs(visualField);
				handlerHeader.BatchBuildForm(en);
				allowVisualFieldAdd = en.AllowAdd;
			}

			if (allowVisualFieldAdd)
			{
				userDataCache.CloseDatabase.VisualFields.Add(visualField);

				if (handlerHeader.ConnectTemplate)
				{
					PdfVisualFieldAddEventArgs en = new PdfVisualFieldAddEventArgs(visualField);
					handlerHeader.CloneComponent(en);
				}

				// create acrobat widget appearance - this speed ups the appearance generation (still a lot slow then .NET generation code)
				visualField.VisualWidgets[0].ResolveConfig = true;
				// ResolveConfig is switched back on before EndUpdate, so the update finishes with
				// it enabled.
				visualField.VisualWidgets[0].EndUpdate();
			}
		}


		/// <summary>
		/// Example: start (10,10) and pointer (4,30) give a rectangle at X 4, width 6, Y 10, height
		/// 20. The bitmap covers this rectangle joined with the previous trace, plus a margin on
		/// all sides, so the old trace is painted over too.
		/// </summary>
		private void RedrawTrace(ActivatorStream drawPage, System.Drawing.Point location, bool drawTrace)
		{
			endPoint = location;
			int rectX = this.startPoint.X;
			int rectWidth = this.endPoint.X - this.startPoint.X;

			if (rectWidth < 0)
			{
				rectX = this.endPoint.X;
				rectWidth = -rectWidth;
			}

			int rectY = this.startPoint.Y;
			int rectHeight = this.endPoint.Y - this.startPoint.Y;
			if (rectHeight < 0)
			{
				rectY = this.endPoint.Y;
				rectHeight = -rectHeight;
			}

			Rectangle rect = new Rectangle(rectX, rectY, rectWidth, rectHeight);

			// union the drawn trace with the elements in traceRect
			if (!traceRect.IsEmpty)
			{
				if (!traceRect.Contains(rect))
				{
					traceRect = Rectangle.Union(traceRect, rect);
				}
			}
			else
			{
				traceRect = rect;
			}

			// window margin around the shape
			int outline = 0;

			if (appearance.Outline != null)
			{
				// The margin is the outline width plus 5.5, truncated: a 1-pixel pen gives 6, and
				// no outline gives 0.
				outline = (int)(appearance.Outline.Width + 5.5);
			}

			// Math.Max keeps the bitmap at least 1×1 when the padded rectangle has zero width or
			// height.
			using (Bitmap tempImg = new Bitmap(Math.Max(1, traceRect.Width + 2 * outline), Math.Max(1, traceRect.Height + 2 * outline), PixelFormat.Format32bppArgb))
			{
				using (Graphics tempGraphics = Graphics.FromImage(tempImg))
				{
					// Shifts view coordinates so the padded area's top-left corner lands at bitmap
					// (0,0). CloseDialog and RebuildImage can then draw in view coordinates.
					tempGraphics.TranslateTransform(-traceRect.X + outline, -traceRect.Y + outline);

					handlerHeader.CloseDialog(tempGraphics,
						new Rectangle(traceRect.X - outline, traceRect.Y - outline,
											traceRect.Width + 2 * outline, traceRect.Height + 2 * outline),
						false, null);

					if (drawTrace)
					{
						RebuildImage(tempGraphics);
					}
				}

				using (Graphics g = handlerHeader.CreateGraphics())
				{
					// A single unscaled blit at the padded origin updates the view, so the trace
					// is not painted in visible steps.
					g.DrawImageUnscaled(tempImg, traceRect.X-outline, traceRect.Y-outline);
				}
			}

			// remember the current trace rectangle
			traceRect.X = rectX;
			// traceRect is narrowed back to just the current rectangle, so the next call unions it
			// with the new one and covers both.
			traceRect.Y = rectY;
			traceRect.Width = rectWidth;
			traceRect.Height = rectHeight;
		}

		/// <summary>
		/// Draws the rubber-band box from startPoint and endPoint only while a drag is in progress.
		/// The box is normalized the same way as in RedrawTrace and is drawn by the adorner from
		/// GetAnnotationResizeAdorner(0) with the field appearance.
		/// </summary>
		internal override void RebuildImage(System.Drawing.Graphics g)
		{
			if (isDrawing)
			{
				int rectX = startPoint.X;
				int rectWidth = endPoint.X - startPoint.X;

				if (rectWidth < 0)
				{
					rectX = endPoint.X;
					rectWidth = -rectWidth;
				}

				int rectY = startPoint.Y;
				int rectHeight = endPoint.Y - startPoint.Y;
				if (rectHeight < 0)
				{
					rectY = endPoint.Y;
					rectHeight = -rectHeight;
				}

				((BitmapType)(handlerHeader.GetAnnotationResizeAdorner(0))).NavigateMemory(g, new Rectangle(rectX, rectY, rectWidth, rectHeight),
																								appearance);
			}
		}
	}
}
