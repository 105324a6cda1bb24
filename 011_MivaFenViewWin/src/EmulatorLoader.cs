/*
 * Places a file attachment annotation at the point where a mouse button is released on a page. Its
 * colours come from the view's default file attachment appearance, and pressing or moving the
 * mouse does nothing.
 */
using System.Drawing;
using System.Windows.Forms;

using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class EmulatorLoader : StubFactory
	{
		PathVisualAppearance appearance;

		internal EmulatorLoader(PdfDocumentView renderer) : base (renderer)
		{
			this.appearance = renderer.DefaultFileAttachmentAnnotationAppearance;
		}

		internal override bool RegisterResource(Point screenPosition, MouseButtons leftButton)
		{
			// True for every button except the left one.
			return leftButton != MouseButtons.Left;
		}

        internal override void ChangeMenu(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
        }

        internal override void ClosePartition(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
        }

        internal override void ClearTemplate(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
			if (pageHistory != null)
			{
				colorInstance = pageHistory;

				PdfFileAttachmentAnnotation fileAttachmentAnnotation = new PdfFileAttachmentAnnotation();
				fileAttachmentAnnotation.Location = colorInstance.JoinDevice(screenPosition.X, screenPosition.Y);

                SolidBrush fill = this.appearance.Fill;

				if (fill != null)
				{
					fileAttachmentAnnotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

					if (fill.Color.A < 255)
					{
						fileAttachmentAnnotation.Opacity = fill.Color.A / 255.0;
					}
				}

                Pen outline = this.appearance.Outline;

                // The fill alpha sets the opacity only when it is below 255, and an outline, when
                // present, then overrides it with its own alpha. For example, fill alpha 128 with
                // outline alpha 255 ends at 1.0.
                if (outline != null)
                {
                    fileAttachmentAnnotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    fileAttachmentAnnotation.Opacity = outline.Color.A / 255.0;
                }

				CloneTextFile(fileAttachmentAnnotation);
			}
        }
    }
}
