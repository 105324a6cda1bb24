/*
 * Wraps a form XObject used as an annotation's appearance, built either from a fresh width and
 * height or from an existing COS stream. An internal rotation setter rewrites the stream's Matrix
 * from its BBox, so that content turned by a multiple of 90 degrees lands back in positive
 * coordinates.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF annotation appearance.
    /// </summary>
    public class PdfAnnotationAppearance : PdfFormXObject
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfAnnotationAppearance"/>.
        /// </summary>
        /// <param name="width">Appearance width.</param>
        /// <param name="height">Appearance height.</param>
        public PdfAnnotationAppearance(double width, double height) : base(width, height) { }

        /// <summary>
        /// Wraps a COS stream that already exists, as the circle annotation does with the
        /// appearance stream it has just built.
        /// </summary>
        internal PdfAnnotationAppearance(PdfCosStream cosAppearanceStream)
            : base(cosAppearanceStream)
        {
        }

        /// <summary>
        /// The getter always returns 0, and the setter takes a rotation in degrees. Each matrix
        /// moves the turned BBox back to the origin: for BBox [0 0 100 50] and 90 it gives [0 1 -1
        /// 0 50 0], which maps corner (100,50) to (0,100). Negative angles reuse the positive
        /// cases, -180 as 180, -270 as 90 and -90 as 270.
        /// </summary>
        internal virtual int FreeFile
        {
            get
            {
                return 0;
            }
            set
            {
                double[] bbox = (this.ContentStreamContainer[PdfNames.BBox] as PdfCosArray).ExtractCommand();
                double[] transformationMatrix = null;
                switch (value)
                {
                    case 0:
                        transformationMatrix = new double[] { 1, 0, 0, 1, -bbox[0], -bbox[1] };
                        break;
                    case 90:
                        transformationMatrix = new double[] { 0, 1, -1, 0, bbox[3], -bbox[0] };
                        break;
                    case 180:
                        transformationMatrix = new double[] { -1, 0, 0, -1, bbox[2], bbox[3] };
                        break;
                    case 270:
                    case -90:
                        transformationMatrix = new double[] { 0, -1, 1, 0, -bbox[1], bbox[2] };
                        break;
                    case -180:
                        transformationMatrix = new double[] { -1, 0, 0, -1, bbox[2], bbox[3] };
                        break;
                    case -270:
                        transformationMatrix = new double[] { 0, 1, -1, 0, bbox[3], -bbox[0] };
                        break;
                }
                this.ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(transformationMatrix);
            }
        }
    }
}
