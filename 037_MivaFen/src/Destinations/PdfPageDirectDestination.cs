/*
 * A page destination whose element 0 refers to a PdfPage object. Top is converted between the
 * stored value and a distance measured from the top of the page, taking the page rotation into
 * account when written.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public class PdfPageDirectDestination: PdfPageDestination
    {
        #region Private fields

        private PdfPage page;

        #endregion Private fields

        public PdfPageDirectDestination()
            : base()
        {
            type = PdfDestinationType.PageDestination;
        }

        /// <summary>
        /// Adopts the given array as its data; page stays null here, so Top reads and writes raw
        /// values until Page is set.
        /// </summary>
        internal PdfPageDirectDestination(PdfCosArray dest)
        {
            this.dataArray = dest;
            type = PdfDestinationType.PageDestination;
        }

        public PdfPage Page
        {
            get { return page; }
            set
            {
                if (page != value)
                {
                    page = value;
                    // Clearing Page writes a PDF null into element 0; otherwise element 0 gets the
                    // page's ContentStreamContainer.
                    if (page == null)
                        dataArray[0] = new PdfCosNull();
                    else
                       dataArray[0] = page.ContentStreamContainer;
                }
            }
        }

        public override double Top
        {
            get
            {
                double top = base.Top;
                // With a page height of 792 and a stored 692, Top reads 100.
                if (Page != null)
                    top = Page.Height - top;

                return top;
            }
            set
            {
                double newTop = 0;
                double newLeft = Left;

                if (Page != null)
                {
                    // The target depends on Rotation: 0 stores Height - value as top; 90 moves
                    // value to Left with top 0; 180 sets Left to Width and top to value; 270 sets
                    // top to Width and Left to Height - value. Any other rotation writes top 0 and
                    // keeps the current Left.
                    switch (Page.Rotation)
                    {
                        case 0:
                            {
                                newTop = Page.Height - value;
                                break;
                            }
                        case 90:
                            {
                                newLeft = value;
                                newTop = 0;
                                break;
                            }
                        case 180:
                            {
                                newLeft = Page.Width;
                                newTop = value;
                                break;
                            }
                        case 270:
                            {
                                newTop = Page.Width;
                                newLeft = Page.Height - value;
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    newTop = value;
                }

                base.Top = newTop;
                // Left is written after the base top and only takes effect in modes that have a
                // left value.
                this.Left = newLeft;
            }
        }
    }
}
