/*
 * An ordered list of wrapped lines. TotalHeight simply adds each line's own height, without the
 * paragraph spacing that PdfFormattedContent.Height applies.
 */
namespace MivaFen.Graphics.FormattedContent
{
    internal class PdfFormattedContentLineCollection : System.Collections.ObjectModel.Collection<PdfFormattedContentLine>
    {
        internal PdfFormattedContentLineCollection()
        {

        }

        internal double TotalHeight
        {
            get
            {
                double height = 0;
                for (int i = 0; i < base.Count; i++)
                {
                    height += base[i].Height;
                }
                return height;
            }
        }
    }
}
