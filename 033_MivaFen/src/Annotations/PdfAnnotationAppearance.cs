/*
 * Wraps a form XObject that serves as an annotation's appearance. It is built either from a width
 * and height or around an existing COS stream. Its rotation setter rewrites the form's /Matrix
 * from the form's own /BBox, so the drawn content lands at the origin in the requested
 * orientation.
 */
using System.Xml.Serialization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
        public class PdfAnnotationAppearance : PdfFormXObject
        {
                /// <summary>
                /// Builds a new appearance form of the given size, through the PdfFormXObject size
                /// constructor.
                /// </summary>
                public PdfAnnotationAppearance(double width, double height)
                    : base(width, height)
                {}

                /// <summary>
                /// Wraps an appearance stream that already exists, such as the one
                /// PdfCircleAnnotation.CleanContext builds and stores under /N.
                /// </summary>
                internal PdfAnnotationAppearance(PdfCosStream versionID)
                    : base(versionID)
                {}

                /// <summary>
                /// Sets the rotation of the appearance form by updating its transformation matrix.
                /// </summary>
                internal virtual int UncheckConnection
                {
                        get
                        {
                                return 0;
                        }
                        set
                        {
                                // The /BBox entry must be present and must be an array. It is read
                                // as [x0, y0, x1, y1] doubles, and each matrix below is built from
                                // these corners.
                                double[] bbox = ((PdfCosArray)ContentStreamContainer[PdfNames.BBox]).DisableDeployment();
                                double[] matrix = null;

                                switch (value)
                                {
                                        case 0:
                                                {
                                                        // Unrotated, the matrix only translates, moving the
                                                        // box's lower-left corner (x0, y0) to the origin.
                                                        matrix = new double[6] {1, 0, 0, 1, -bbox[0], -bbox[1]};

                                                        break;
                                                }
                                        case -270:
                                        case 90:
                                                {
                                                        // Maps (x, y) to (-y + y1, x - x0). For a bbox of
                                                        // [10, 20, 110, 70], the corner (10, 20) goes to
                                                        // (50, 0) and (110, 70) goes to (0, 100), so the
                                                        // 100x50 box becomes 50x100 at the origin.
                                                        matrix = new double[6] {0, 1, -1, 0, bbox[3], -bbox[0]};

                                                        break;
                                                }
                                        case -180:
                                        case 180:
                                                {
                                                        // A half turn maps (x, y) to (-x + x1, -y + y1), so
                                                        // the upper-right corner (x1, y1) lands on the
                                                        // origin.
                                                        matrix = new double[6] {-1, 0, 0, -1, bbox[2], bbox[3]};

                                                        break;
                                                }
                                        case -90:
                                        case 270:
                                                {
                                                        // Maps (x, y) to (y - y1, -x + x1), the quarter turn
                                                        // in the other direction. A -90 request uses the
                                                        // same matrix as 270.
                                                        matrix = new double[6] {0, -1, 1, 0, -bbox[1], bbox[2]};

                                                        break;
                                                }
                                }

                                // Replaces any earlier /Matrix entry in the form dictionary.
                                ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(matrix);
                        }
                }
        }
}
