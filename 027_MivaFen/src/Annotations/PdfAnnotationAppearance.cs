/*
 * Wraps a form XObject that serves as an annotation's appearance stream, built either from a width
 * and height or from an existing COS stream. Its one extra member turns a quarter-turn value into
 * the stream's Matrix entry, computed from the stream's BBox.
 */
namespace MivaFen.Annotations
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    public class PdfAnnotationAppearance : PdfFormXObject
    {
        public PdfAnnotationAppearance(double width, double height) 
            : base(width, height)
        {

        }

        internal PdfAnnotationAppearance(PdfCosStream cosStream) 
            : base(cosStream)
        {
        }

        /// <summary>
        /// The getter always reports 0. Only the setter has an effect, rewriting Matrix from the
        /// value and the current BBox.
        /// </summary>
        internal virtual int HideGroup
        {
            get
            {
                return 0;
            }
            set
            {
                // BBox must already be an array in the stream dictionary, since its numbers are
                // read without a null check.
                PdfCosArray bbox = this.ContentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double[] bboxArray = bbox.UnregisterSymbol();

                double[] vectorArray = null;

                // Example with BBox [0 0 100 50] and 90: the matrix is [0 1 -1 0 50 0], so x' = 50
                // - y and y' = x, which maps the box onto 0..50 by 0..100. With 0, the box is only
                // shifted so its lower-left corner sits at the origin.
                switch (value)
                {
                    case -270:
                    case 90:
                        vectorArray = new double[] { 0, 1, -1, 0, bboxArray[3], -bboxArray[0] };
                        break;
                    case -180:
                    case 180:
                        vectorArray = new double[] { -1, 0, 0, -1, bboxArray[2], bboxArray[3] };
                        break;
                    case -90:
                    case 270:
                        vectorArray = new double[] { 0, -1, 1, 0, -bboxArray[1], bboxArray[2] };
                        break;
                    case 0:
                        vectorArray = new double[] { 1, 0, 0, 1, -bboxArray[0], -bboxArray[1] };
                        break;
                }

                this.ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(vectorArray);
            }
        }
    }
}
