/*
 * Creates a file attachment annotation at a single point on a page, using the view's default file
 * attachment appearance. There is no drag: ListPartition and AddAction do nothing, and HideCommand
 * builds the annotation and passes it on for any non-null page.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using MivaFen.Graphics;
using MivaFen.Annotations;


namespace MivaFen.View.Win
{
	internal class DriveLayout : Package
	{
		private PathVisualAppearance appearance = null;

		internal DriveLayout(PdfDocumentView drawer)
				: base(drawer)
		{
			appearance = drawer.DefaultFileAttachmentAnnotationAppearance;
		}

		// certain message types -> no change of scroll
		internal override bool TestNetwork(System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			// With no drag state to check, this returns false only while the left button is
			// reported.
			return (!(buttons == System.Windows.Forms.MouseButtons.Left));
		}

		internal override void ListPartition(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
		}

		internal override void AddAction(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
		}

		internal override void HideCommand(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (visualPage != null)
			{
				userDataCache = visualPage;

				PdfFileAttachmentAnnotation annot = new PdfFileAttachmentAnnotation();
				// The point is passed through userDataCache.ResolveSelection, and that result
				// becomes the annotation location.
				annot.Location = userDataCache.ResolveSelection(location.X, location.Y);

				// set fill and outline
				SolidBrush fillBrush = appearance.Fill;
				if (fillBrush != null)
				{
					annot.InteriorColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);

					if (fillBrush.Color.A < 255)
					{
						annot.Opacity = (double)fillBrush.Color.A / 255.0;
					}
				}

				Pen outlinePen = appearance.Outline;
				if (outlinePen != null)
				{
					annot.OutlineColor = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
					// The outline alpha replaces any opacity set from the fill; for example, alpha
					// 51 gives 0.2.
					annot.Opacity = (double)outlinePen.Color.A / 255.0;
				}

				ClosePartition(annot);
			}
		}
	}
}
