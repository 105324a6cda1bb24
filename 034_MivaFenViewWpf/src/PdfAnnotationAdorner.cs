/*
 * Makes every resize handle of the selection adorner a VectorQueue built from the thumb appearance
 * instead of a plain Thumb, and keeps all other behaviour from the base adorner.
 */
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	internal class PdfAnnotationAdorner : PdfVisualAdorner
	{
		internal PdfAnnotationAdorner(CommandSite adornedElement, int thumbs, bool lockAspect) : base(adornedElement, thumbs, lockAspect)
		{
		}

		internal override Thumb CreateResizeThumb(PathVisualAppearance thumbVisualAppearance)
		{
			return new VectorQueue(thumbVisualAppearance);
		}
	}
}
