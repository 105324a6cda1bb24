/*
 * Points a page destination at a page object by putting the page's ContentStreamContainer into
 * slot 0 of the array. Top converts between a distance from the page's top edge and the stored
 * coordinate. The internal constructor adopts an array read from a document, while the public one
 * starts from the base default array.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{

    /// <summary>
    /// Represents direct destination to specified page.
    /// </summary>
    public class PdfPageDirectDestination : PdfPageDestination
    {

        /// <summary>
        /// PdfPageDirectDestination constructor
        /// </summary>
        public PdfPageDirectDestination()
        {
            type = PdfDestinationType.PageDestination;
        }

        internal PdfPageDirectDestination(PdfCosArray destinationArray)
        {
            // The same array instance stays in the caller's dictionary, so edits made here change
            // it too.
            RebuildActivity = destinationArray;

            type = PdfDestinationType.PageDestination;
        }

        /// <summary>
        /// Page to which the destination object leads.
        /// </summary>
        public PdfPage Page
        {
            get => page;

            set
            {

                // Assigning the same page again does nothing, and assigning null writes a null
                // object into slot 0.
                if (page != value)
                {

                    page = value;

                    if (page == null)
                    {
                        RebuildActivity[0] = new PdfCosNull();
                    }
                    else
                    {
                        RebuildActivity[0] = page.ContentStreamContainer;
                    }

                }

            }

        }

        /// <summary>
        /// Location of upper border on the destination page.
        /// </summary>
        public override double Top
        {

            get
            {
                double top = base.Top;

                if (Page != null)
                {
                    // Example: a page height of 792 and a stored 692 read as 100. Page rotation is
                    // not used when reading.
                    top = Page.Height - top;
                }

                return top;

            }

            set
            {

                double top = 0;
                double left = Left;

                if (Page != null)
                {
                    // Rotation decides which stored slots carry the value. At 0 the stored top is
                    // height minus value; at 90 the value goes into Left and top is 0; at 180 top
                    // is the value and Left is the page width; at 270 top is the width and Left is
                    // height minus value. Any other rotation stores top 0 and keeps Left.
                    switch (Page.Rotation)
                    {
                        case 0:
                            top = Page.Height - value;
                            break;
                        case 90:
                            left = value;
                            top = 0;
                            break;
                        case 180:
                            left = Page.Width;
                            top = value;
                            break;
                        case 270:
                            top = Page.Width;
                            left = Page.Height - value;
                            break;
                    }
                }
                else
                {
                    top = value;
                }

                // Both writes take effect only in zoom modes that have those slots.
                base.Top = top;
                Left = left;

            }

        }

        #region Private and protected members

        PdfPage page;

        #endregion

    }

}
