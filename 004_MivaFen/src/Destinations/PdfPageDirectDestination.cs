/*
 * A page destination whose first array element refers to a page object. When a page is set, Top is
 * flipped against the page height and adjusted for rotation.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public class PdfPageDirectDestination : PdfPageDestination
	{
		private PdfPage page;

		public PdfPageDirectDestination()
		{
			this.type = PdfDestinationType.PageDestination;
		}

		internal PdfPageDirectDestination(PdfCosArray cosArray)
		{
			this.CosArray = cosArray;
			this.type = PdfDestinationType.PageDestination;
		}

		public PdfPage Page
		{
			get
			{
				return this.page;
			}

			set
			{
				if (this.page != value)
				{
					this.page = value;
					// Element 0 becomes the page's ContentStreamContainer, or a null object when
					// the page is cleared.
					if (this.page == null)
						CosArray[0] = new PdfCosNull();
					else
						this.CosArray[0] = this.page.ContentStreamContainer;
				}
			}
		}

		public override double Top
		{
			get
			{
				double top = base.Top;

				if (this.Page != null)
				{
					top = this.Page.Height - top;
				}

				return top;
			}

			set
			{
				double top = 0;
				double left = this.Left;

				if (this.Page != null)
				{
					// At rotation 0, setting 100 on a page of height 792 stores 692, which the
					// getter reads back as 100. Rotations 90, 180 and 270 also change Left, and
					// any other angle stores a top of 0.
					switch (this.Page.Rotation)
					{
						case 0:
							top = this.Page.Height - value;
							break;
						case 90:
							top = 0;
							left = value;
							break;
						case 180:
							top = value;
							left = this.Page.Width;
							break;
						case 270:
							top = this.Page.Width;
							left = this.Page.Height - value;
							break;
					}
				}
				else
				{
					top = value;
				}

				base.Top = top;
				this.Left = left;
			}
		}
	}
}
