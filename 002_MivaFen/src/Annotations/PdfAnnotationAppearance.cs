/*
 * Represents an annotation's appearance as a form XObject, either new at a given size or wrapping
 * an appearance stream read from a file. Its Rotation setter writes a /Matrix that rotates the
 * drawing and moves the rotated bounding box back to the origin; PdfAnnotation.Rotation calls it
 * whenever the annotation's rotation changes.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;



namespace MivaFen.Annotations
{
    public class PdfAnnotationAppearance : PdfFormXObject
    {
        public PdfAnnotationAppearance(double width, double height) : 
            base(width, height) { }

        internal PdfAnnotationAppearance(
            PdfCosStream contentStream) : base(contentStream) { }

        internal virtual int Rotation
        {
            // The getter always reports 0; the rotation is kept only in /Matrix.
            get { return 0; }
            set
            {
                // Requires /BBox to be an array of four numbers, read as [llx lly urx ury].
                double[] bbox = 
                    (this.ContentStreamContainer[PdfNames.BBox] as 
                         PdfCosArray).ToDoubleArray();
                double[] matrix = null;

                // For BBox [0 0 100 50], 90 gives [0 1 -1 0 50 0] and 0 gives the plain
                // translation [1 0 0 1 0 0].
                switch (value)
                {
                    case -270:
                    case 90:
                    {
                        matrix = 
                            new double[] { 0.0, 1.0, -1.0, 0.0, bbox[3], -bbox[0] };

                        break;
                    }
                    case -180:
                    case 180:
                    {
                        matrix = 
                            new double[] { -1.0, 0.0, 0.0, -1.0, bbox[2], bbox[3] };

                        break;
                    }
                    case -90:
                    case 270:
                    {
                        matrix = 
                            new double[] { 0.0, -1.0, 1.0, 0.0, -bbox[1], bbox[2] };

                        break;
                    }
                    case 0:
                    {
                        matrix = 
                            new double[] { 1.0, 0.0, 0.0, 1.0, -bbox[0], -bbox[1] };

                        break;
                    }
                }

                this.ContentStreamContainer[PdfNames.Matrix] = 
                    new PdfCosArray(matrix);
            }
        }
    }
}
