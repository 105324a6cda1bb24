/*
 * Places a text annotation at a single click point. ChangeMenu and ClosePartition do nothing.
 * ClearTemplate on a page converts the cursor with JoinDevice, copies fill and outline colours
 * from the default text-annotation appearance, and adds the annotation through CloneTextFile.
 */
namespace MivaFen.View.Win
{
	using System.Drawing;
	using System.Windows.Forms;

	using MivaFen.Annotations;
	using MivaFen.Graphics;

	internal class PaneTable : StubFactory
	{
		private PathVisualAppearance pathVisualAppearance;

		internal PaneTable(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			this.pathVisualAppearance = pdfDocumentView.DefaultTextAnnotationAppearance;
		}

		internal override bool RegisterResource(Point cursorLocation, MouseButtons buttons)
		{
			// Returns false only for the left button.
			return buttons != MouseButtons.Left;
		}

		internal override void ChangeMenu(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal override void ClosePartition(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal override void ClearTemplate(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			// A click off any page, where pageInfo is null, adds nothing.
			if (pageInfo != null)
			{
				this.renderConfig = pageInfo;

				PdfTextAnnotation annotation = new PdfTextAnnotation();

				annotation.Location = this.renderConfig.JoinDevice(cursorLocation.X, cursorLocation.Y);

				SolidBrush fill = this.pathVisualAppearance.Fill;

				if (fill != null)
				{
					annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
					// Opacity follows a fill alpha below 255, and is then overwritten by the
					// outline alpha when an outline exists.
					if (fill.Color.A < 255)
					{
						annotation.Opacity = fill.Color.A / 255.0;
					}
				}

				Pen outline = this.pathVisualAppearance.Outline;

				if (outline != null)
				{
					annotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
					annotation.Opacity = outline.Color.A / 255.0;
				}

				this.CloneTextFile(annotation);
			}
		}
	}
}
