/*
 * Page destination that refers to a page object: it writes the page's content stream container
 * into slot 0 and converts Top between the page's top-down coordinates and the stored value.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    /// <summary>
    /// A destination that points to a page in the document.
    /// </summary>
    public class PdfPageDirectDestination : PdfPageDestination
    {
        #region Fields
        private PdfPage page;
        #endregion

        #region Constructors

        public PdfPageDirectDestination()
        {
            type = PdfDestinationType.PageDestination;
        }

        internal PdfPageDirectDestination(PdfCosArray cosObq)
        {
            this.ListPage = cosObq;
            type = PdfDestinationType.PageDestination;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets reference to the destination page.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return this.page;
            }
            set
            {
                // Slot 0 is rewritten only when a different page is assigned, and clearing the
                // page stores a COS null.
                if (this.page != value)
                {
                    this.page = value;
                    if (this.page == null)
                    {
                        ListPage[0] = new PdfCosNull();
                    }
                    else
                    {
                        ListPage[0] = this.page.ContentStreamContainer;
                    }
                }
            }
        }

        public override double Top
        {
            get
            {
                // The stored value is measured from the bottom, so with a page it is flipped; for
                // example, height 792 and a stored 700 read as 92. Without a page the stored value
                // is returned as it is.
                double top = base.Top;
                if (this.Page != null)
                {
                    top = this.Page.Height - top;
                }
                return top;
            }
            set
            {
                // The rotation decides where the value goes. At 0 it is flipped against Height; at
                // 90 it becomes left; at 180 it is stored unchanged with left set to Width; at 270
                // left becomes Height minus the value and top becomes Width. Any other rotation
                // leaves top at 0 and left unchanged.
                double top = 0;
                double left = this.Left;

                if (this.Page != null)
                {
                    switch (this.Page.Rotation)
                    {
                        case 0:
                            top = this.Page.Height - value;
                            break;
                        case 90:
                            left = value;
                            top = 0;
                            break;
                        case 180:
                            left = this.Page.Width;
                            top = value;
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
                // The Left setter writes only for modes that have a left slot, so for FitH or
                // FitBH only the top is stored.
                base.Top = top;
                this.Left = left;
            }
        }
        #endregion

    }
}
