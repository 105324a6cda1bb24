/*
 * Places a text annotation with one click on a page. The click location is passed through the
 * page's ResolveSelection, the annotation is colored from the view's default text annotation
 * appearance, and it is handed to the base ClosePartition for insertion.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class ConditionOptions : Package
	{
		PathVisualAppearance appearance;

		internal ConditionOptions(PdfDocumentView view)
			:
			base(view)
		{
			appearance = view.DefaultTextAnnotationAppearance;
		}

		internal override bool TestNetwork(Point location, MouseButtons button)
		{
			return button != MouseButtons.Left;
		}

		/// <summary>
		/// Press and move do nothing; the annotation is created in HideCommand alone.
		/// </summary>
		internal override void ListPartition(ActivatorStream page, Point location, MouseButtons button) {}
		
		internal override void AddAction(ActivatorStream page, Point location, MouseButtons button) {}

		internal override void HideCommand(ActivatorStream page, Point location, MouseButtons button)
		{
			if (page != null)
			{
				userDataCache = page;

				PdfTextAnnotation annotation = new PdfTextAnnotation();

				annotation.Location = userDataCache.ResolveSelection(location.X, location.Y);

				SolidBrush brush = appearance.Fill;

				if (brush != null)
				{
					annotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

					// Fill alpha below 255 becomes Opacity, so 128 gives about 0.502. When an
					// outline exists, its alpha decides Opacity instead, because it is assigned
					// afterwards.
					if (brush.Color.A < 255)
					{
						annotation.Opacity = brush.Color.A / 255.0;
					}
				}

				Pen pen = appearance.Outline;

				if (pen != null)
				{
					annotation.OutlineColor = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);

					annotation.Opacity = pen.Color.A / 255.0;
				}

				ClosePartition(annotation);
			}
		}
	}
}
