using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	/// <summary>
	/// Represents direct destination with page object.
	/// </summary>
	public class PdfPageDirectDestination : PdfPageDestination
	{
		private Pdf.PdfPage pdfPage;

		/// <summary>
		/// Initialize new instance of PdfPageDirectDestination.
		/// </summary>
		public PdfPageDirectDestination()
		{
			type = PdfDestinationType.PageDestination;
		}

		/// <summary>
		/// Initialize new instance of PdfPageDirectDestination.
		/// </summary>
		/// <param name="destinationArray">Contains destination definition.</param>
		internal PdfPageDirectDestination(PdfCosArray destinationArray)
		{
			PdfCosArray = destinationArray;
			type = PdfDestinationType.PageDestination;
		}

		/// <summary>
		/// Gets or sets page object.
		/// </summary>
		public Pdf.PdfPage Page
		{
			get
			{
				return pdfPage;
			}
			set
			{
				// Same page is not set again
				if (pdfPage != value)
				{
					pdfPage = value;

					// A null page writes a null object into the page slot.
					if (pdfPage == null)
						PdfCosArray[0] = new PdfCosNull();
					else
						PdfCosArray[0] = pdfPage.ContentStreamContainer;
				}
			}
		}

		/// <summary>
		/// Gets or sets page view top.
		/// </summary>
		public override double Top
		{
			get
			{
				double top = base.Top;

				// For a known page top is reported measured from the page's top edge, so a stored
				// 692 on a 792-high page reads as 100.
				if (Page != null)
					top = Page.Height - top;

				return top;
			}
			set
			{
				var p = 0.0;

				// Rotated pages swap axes, so setting top may also change left; other rotations
				// leave p at 0.
				var left = Left;

				if (Page != null)
					switch (Page.Rotation)
					{
						case 0:
							p = Page.Height - value;
							break;
						case 90:
							left = value;
							p = 0;
							break;
						case 180:
							left = Page.Width;
							p = value;
							break;
						case 270:
							p = Page.Width;
							left = Page.Height - value;
							break;
					}
				else
					p = value;

				base.Top = p;
				Left = left;
			}
		}
	}
}
