/*
 * A page destination that points at a page object, storing the page's ContentStreamContainer in
 * element 0. Its Top converts between the stored value and one measured from the page's top, using
 * Height and, on writes, the page's Rotation.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Destinations
{
    public class PdfPageDirectDestination : PdfPageDestination
    {
        private PdfPage page;

        public PdfPage Page
        {
            get
            {
                return this.page;
            }
            set
            {
                // Assigning the same page again leaves the array untouched; clearing the page puts
                // a null object in element 0.
                if (this.page != value)
                {
                    this.page = value;
                    if (this.page == null)
                    {
                        base.CosArray[0] = new PdfCosNull();
                    }
                    else
                    {
                        base.CosArray[0] = this.page.ContentStreamContainer;
                    }
                }
            }
        }

        public override double Top
        {
            get
            {
                double num = base.Top;
                if (this.Page != null)
                {
                    // E.g. Height 800 with a stored 700 reads as 100; without a page the stored
                    // value is returned.
                    num = this.Page.Height - num;
                }
                return num;
            }
            set
            {
                double num = 0.0;
                // Left starts from its current value so rotations that do not move it keep it.
                double num2 = this.Left;
                if (this.Page != null)
                {
                    switch (this.Page.Rotation)
                    {
                        // Rotation 0 stores Height minus value; 90 moves value into Left and
                        // stores 0; 180 sets Left to Width and stores value; 270 stores Width and
                        // puts Height minus value into Left; other rotations store 0.
                        case 0:
                            {
                                num = this.Page.Height - value;
                                break;
                            }
                        case 90:
                            {
                                num2 = value;
                                num = 0.0;
                                break;
                            }
                        case 180:
                            {
                                num2 = this.Page.Width;
                                num = value;
                                break;
                            }
                        case 270:
                            {
                                num = this.Page.Width;
                                num2 = this.Page.Height - value;
                                break;
                            }
                    }
                }
                else
                {
                    num = value;
                }
                base.Top = num;
                // Left is written after Top, and is ignored in modes without a left edge.
                this.Left = num2;
            }
        }

        public PdfPageDirectDestination()
        {
            this.type = PdfDestinationType.PageDestination;
        }

        internal PdfPageDirectDestination(PdfCosArray cosArray)
        {
            // Wraps an existing array; the page field stays null, so Top here returns the stored
            // value unchanged.
            base.CosArray = cosArray;
            this.type = PdfDestinationType.PageDestination;
        }
    }
}
