/*
 * Describes where one page sits: its rectangle in layout coordinates, its position in the view,
 * and a renderingOrder that TreeNodeOptions sorts by. It maps view points to page units and
 * measures what fraction of the page lies inside a given rectangle.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	class ControlAttribute
	{
		internal int pdfX;
		internal int pdfY;
		internal int pdfWidth;
		internal int pdfHeight;
		internal int pdfRotate;
		internal int viewX;
		internal int viewY;
		/// <summary>
		/// Fraction of the page's layout area inside the rectangle last passed to ResolveActivator.
		/// </summary>
		internal double relativeArea;
		internal int renderingOrder;
		internal PdfVisualPage page;
		internal object sourceSyncObject;

		internal ControlAttribute(PdfVisualPage page, int pdfX, int pdfY, int pdfWidth, int pdfHeight)
		{
			this.page = page;
			this.pdfX = pdfX;
			this.pdfY = pdfY;
			this.pdfWidth = pdfWidth;
			this.pdfHeight = pdfHeight;
			this.pdfRotate = 0;
			this.viewX = 0;
			this.viewY = 0;
        }

		/// <summary>
		/// Offset from viewX/viewY divided by the layout size, then multiplied by the page's own
		/// size. Example: viewX 0, pdfWidth 200, page width 612, view x 100 gives 306.
		/// </summary>
		internal PdfPoint DisconnectAspect(double viewX, double viewY)
		{
			PdfPoint point = new PdfPoint
			{
				X = ((viewX - this.viewX)/this.pdfWidth) * page.Page.Width,
				Y = ((viewY - this.viewY)/this.pdfHeight) * page.Page.Height
			};
			return point;
		}

		/// <summary>
		/// Clips each axis separately. Example: page x 50 width 100 against x 0 width 120 takes the
		/// else branch; 50 + 100 &gt; 120, so the width becomes 70, and at full height relativeArea
		/// is 0.7.
		/// </summary>
		internal void ResolveActivator(double pdfX, double pdfY, double pdfWidth, double pdfHeight)
		{
			double renderedWidth = 0;
			double renderedHeight = 0;

			if(this.pdfX < pdfX)
			{
				renderedWidth = this.pdfX + this.pdfWidth - pdfX;
				if (renderedWidth > pdfWidth)
				{
					renderedWidth = pdfWidth;
				}
			}
			else
			{
				renderedWidth = this.pdfWidth;
				if (this.pdfX - pdfX + renderedWidth > pdfWidth)
				{
					renderedWidth = pdfWidth - (this.pdfX - pdfX);
				}
			}

			if(this.pdfY < pdfY)
			{
				renderedHeight = this.pdfY + this.pdfHeight - pdfY;
				if (renderedHeight > pdfHeight)
				{
					renderedHeight = pdfHeight;
				}
			}
			else
			{
				renderedHeight = this.pdfHeight;
				if (this.pdfY - pdfY + renderedHeight > pdfHeight)
				{
					renderedHeight = pdfHeight - (this.pdfY - pdfY);
				}
			}
			// Divides by the full layout area of the page, so a zero pdfWidth or pdfHeight yields
			// an infinite or NaN result.
			this.relativeArea = (renderedWidth * renderedHeight) / (this.pdfWidth * this.pdfHeight);
		}
	}
}
