/*
 * Rasterizes PDF shadings into 32-bit pixel surfaces. Function-based, axial and radial shadings
 * map each device pixel back through an inverted transform and pick a colour for it. Axial and
 * radial shadings first sample the shading function into a 256-entry table spread over the Domain.
 * Free-form and lattice mesh shadings read vertices through a ComponentDictionary and pass each
 * triangle to a scan-line filler, which interpolates colour down the edges and across each span.
 * Every shading kind has three overloads: strip surfaces with int rows, strip surfaces with byte
 * rows, and a general surface whose int or byte bitmap is one flat array.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora {

    /// <summary>
    /// Stateless static helpers: every method builds its own matrices, tables and vertex slots and
    /// writes only into the surface it is given. Pixels a shading does not cover are skipped and
    /// keep whatever the surface held. In every public method, idInitialized is the alpha byte
    /// written with each pixel, and sessionSet is passed unchanged to ConvertToRgb or to the vertex
    /// readers.
    /// </summary>
    internal class DirectoryStack {

        /// <summary>
        /// Has the same value as the entry count of the colour tables below, which spell out 256
        /// directly.
        /// </summary>
        internal const int previousFont = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the function-based shading's
        /// domain space: the inverse of the passed transform combined with the inverse of the
        /// shading's own Matrix entry. Both matrices are copied before they are inverted, so
        /// neither the caller's matrix nor the shading is changed.
        /// </summary>
        private static PdfMatrix ListMethod(GraphicShading container, PdfMatrix reasonSet) {
            PdfMatrix pdfMatrix = new PdfMatrix();
            // When Matrix is missing or is not an array, the default-constructed matrix from the
            // line above stays in use.
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (pdfCosArray != null)
                pdfMatrix = new PdfMatrix(pdfCosArray.GetElementAsNumber(0), pdfCosArray.GetElementAsNumber(1), pdfCosArray.GetElementAsNumber(2), pdfCosArray.GetElementAsNumber(3), pdfCosArray.GetElementAsNumber(4), pdfCosArray.GetElementAsNumber(5));
            PdfMatrix pdfMatrix2 = new PdfMatrix(reasonSet);
            pdfMatrix2.Invert();
            PdfMatrix matrix = new PdfMatrix(pdfMatrix);
            matrix.Invert();
            // The two inverses are combined in place into pdfMatrix2, and that matrix is the
            // result.
            pdfMatrix2.Multiply(matrix, true);
            return pdfMatrix2;
        }

        /// <summary>
        /// Finds where scan row containerToken crosses the edge from (reasonSet, idOn) to
        /// (idInitialized, sessionSet). On a hit it stores the crossing x in idGroup and returns
        /// true. Rejecting horizontal edges first also keeps the division below from dividing by
        /// zero. Example: row 5 and the edge (0, 0) to (10, 10) give 0 + (10 × 5) / 10 = 5. Row 10
        /// misses, because the end with larger y is excluded.
        /// </summary>
        private static bool DisconnectToolbar(int containerToken, double reasonSet, double idOn, double idInitialized, double sessionSet, ref double idGroup) {
            if (idOn == sessionSet)
                return false;
            // The y range check works for edges in either direction. Only the endpoint of smaller
            // y counts as inside, so a row through a vertex is counted once.
            if (idOn < sessionSet) {
                if (containerToken < idOn || containerToken >= sessionSet)
                    return false;
            } else if (containerToken < sessionSet || containerToken >= idOn)
                return false;
            // Linear interpolation of x at the row's fraction along the edge. The cast puts the
            // row number into floating point before the subtraction.
            idGroup = reasonSet + ((idInitialized - reasonSet) * ((double)containerToken - idOn)) / (sessionSet - idOn);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading into a strip surface that holds one int per pixel. Each
        /// pixel's column and row go through the matrix from ListMethod. Only points that land
        /// inside the Domain rectangle are evaluated and written.
        /// </summary>
        internal static void CleanSelection(GraphicShading container, PdfStripRenderingSurface<int> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfMatrix pdfMatrix = ListMethod(container, reasonSet);
            if (pdfMatrix == null)
                return;
            // Domain is read as xmin, xmax, ymin, ymax and defaults to 0 to 1 on both axes. A
            // Domain array with fewer than four numbers stops the method before any pixel is
            // touched.
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
                return;
            double keyName = pdfCosArray.GetElementAsNumber(0);
            double keyValue = pdfCosArray.GetElementAsNumber(1);
            double containerToken1 = pdfCosArray.GetElementAsNumber(2);
            double containerToken2 = pdfCosArray.GetElementAsNumber(3);
            int width = containerToken.Width;
            int height = containerToken.Height;
            // The input and colour buffers are allocated once and reused for every pixel, so the
            // loop makes no per-pixel buffer allocations for them.
            double[] input = new double[2];
            byte[] colorComponentToken = new byte[4];
            // In this overload only slots 0 to 2 are read when the pixel is packed; alpha comes
            // straight from idInitialized.
            colorComponentToken[3] = (byte)idInitialized;
            int[][] bitmap = containerToken.Bitmap;
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    // The pixel's integer corner is transformed, not its centre: column 3 goes in
                    // as x = 3.0.
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    // The negated comparisons make the rectangle inclusive on every side. With
                    // Domain 0 to 1, the point (1.0, 0.5) is painted and (1.01, 0.5) is skipped.
                    if (!(transformTokenX < keyName) && !(transformTokenX > keyValue) && !(transformTokenY < containerToken1) && !(transformTokenY > containerToken2)) {
                        input[0] = transformTokenX;
                        input[1] = transformTokenY;
                        double[] components = container.CalculateColor(input);
                        container.ColorSpace.ConvertToRgb(components, 0, colorComponentToken, 0, sessionSet);
                        // Packs alpha, then the three converted bytes, from high to low. With
                        // alpha 255 and colour (10, 20, 30) the value is 0xFF0A141E.
                        bitmap[rowToken][colToken] = (idInitialized << 24) + (colorComponentToken[0] << 16) + (colorComponentToken[1] << 8) + colorComponentToken[2];
                    }
                }
            }
        }

        /// <summary>
        /// Samples exactly as the int strip overload does; only the write differs, since each pixel
        /// here is four consecutive bytes of a byte row.
        /// </summary>
        internal static void CleanSelection(GraphicShading container, PdfStripRenderingSurface<byte> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfMatrix pdfMatrix = ListMethod(container, reasonSet);
            if (pdfMatrix == null)
                return;
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
                return;
            double keyName = pdfCosArray.GetElementAsNumber(0);
            double keyValue = pdfCosArray.GetElementAsNumber(1);
            double containerToken1 = pdfCosArray.GetElementAsNumber(2);
            double containerToken2 = pdfCosArray.GetElementAsNumber(3);
            int width = containerToken.Width;
            int height = containerToken.Height;
            double[] input = new double[2];
            byte[] colorComponentToken = new byte[4];
            // Set once, before the loop. The four-byte copy below carries slot 3 as the pixel's
            // fourth byte.
            colorComponentToken[3] = (byte)idInitialized;
            byte[][] bitmap = containerToken.Bitmap;
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    if (!(transformTokenX < keyName) && !(transformTokenX > keyValue) && !(transformTokenY < containerToken1) && !(transformTokenY > containerToken2)) {
                        input[0] = transformTokenX;
                        input[1] = transformTokenY;
                        double[] components = container.CalculateColor(input);
                        container.ColorSpace.ConvertToRgb(components, 0, colorComponentToken, 0, sessionSet);
                        // The offset is in bytes: column 7 lands at bytes 28 to 31 of its row.
                        Buffer.BlockCopy((Array)colorComponentToken, 0, (Array)bitmap[rowToken], colToken * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Paints an axial shading into an int strip surface. Each pixel is projected onto the axis
        /// from (x0, y0) to (x1, y1) given in Coords, and the projection selects one of 256
        /// precomputed colours. Coords with fewer than four numbers end the method. A missing
        /// Domain, or one with fewer than two numbers, falls back to 0 to 1.
        /// </summary>
        internal static void ClearAction(GraphicShading container, PdfStripRenderingSurface<int> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 4)
                return;
            double keyName1 = pdfCosArray.GetElementAsNumber(0);
            double keyValue1 = pdfCosArray.GetElementAsNumber(1);
            double keyName2 = pdfCosArray.GetElementAsNumber(2);
            double keyValue2 = pdfCosArray.GetElementAsNumber(3);
            double num1 = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = container.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1) {
                num1 = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = containerToken.Width;
            int height = containerToken.Height;
            // dx, dy and the squared axis length. Dividing the dot product by the squared length
            // gives the projection parameter directly, with no square root.
            double num3 = keyName2 - keyName1;
            double num4 = keyValue2 - keyValue1;
            double num5 = num3 * num3 + num4 * num4;
            // Only the passed transform is inverted here. Unlike the function-based path, no
            // Matrix entry is read. The copy keeps the caller's matrix unchanged.
            PdfMatrix pdfMatrix = new PdfMatrix(reasonSet);
            pdfMatrix.Invert();
            int[][] numArray = containerToken.Bitmap;
            // Table byte positions for an int surface: blue, green, red, alpha. On a little-endian
            // machine these bytes read as the same 0xAARRGGBB value that the function-based int
            // path builds by shifting.
            int numIndex1 = 3;
            int numIndex2 = 2;
            int numIndex3 = 1;
            int numIndex4 = 0;
            double[] input1 = new double[1];
            byte[] numArray2 = new byte[4 * 256];
            byte[] input2 = new byte[3];
            // Entry i samples t = t0 + (t1 − t0) × i / 256. With Domain 0 to 1, entry 128 uses 0.5
            // and entry 255 uses 0.99609375, so t1 itself is never sampled.
            for (int index = 0; index < 256; ++index) {
                input1[0] = (num2 - num1) * ((double)index / 256.0) + num1;
                double[] components = container.CalculateColor(input1);
                // input2 has room for three bytes. They are spread into the table entry at the
                // positions chosen above.
                container.ColorSpace.ConvertToRgb(components, 0, input2, 0, sessionSet);
                numArray2[4 * index + numIndex1] = (byte)idInitialized;
                numArray2[4 * index + numIndex2] = input2[0];
                numArray2[4 * index + numIndex3] = input2[1];
                numArray2[4 * index + numIndex4] = input2[2];
            }
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    // Projection parameter times 255, truncated toward zero. With Coords (0, 0,
                    // 100, 0): x = 50 gives 127, x = 100 gives 255, and x = 100.3 gives 255.765,
                    // still 255. x = 100.5 gives 256.275, i.e. 256, which goes to the Extend
                    // check. x = −0.3 gives −0.765, which truncates to 0 and is painted without
                    // any extension.
                    int index = (int)(255.0 * (((transformTokenX - keyName1) * num3 + (transformTokenY - keyValue1) * num4) / num5));
                    // Before the axis start: Extend[0] clamps to the first table colour; otherwise
                    // the pixel is left as it was.
                    if (index < 0) {
                        if (!container.Extend[0])
                            continue;
                        index = 0;
                    } else if (index >= 256) {
                        if (!container.Extend[1])
                            continue;
                        index = 255;
                    }
                    // A raw four-byte copy into the int row. A byte offset of colToken × 4 is
                    // exactly element colToken.
                    Buffer.BlockCopy((Array)numArray2, index * 4, (Array)numArray[rowToken], colToken * 4, 4);
                }
            }
        }

        /// <summary>
        /// Identical to the int strip axial overload except for the table layout, which holds red,
        /// green, blue, alpha in byte order to match the byte rows.
        /// </summary>
        internal static void ClearAction(GraphicShading container, PdfStripRenderingSurface<byte> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 4)
                return;
            double keyName1 = pdfCosArray.GetElementAsNumber(0);
            double keyValue1 = pdfCosArray.GetElementAsNumber(1);
            double keyName2 = pdfCosArray.GetElementAsNumber(2);
            double keyValue2 = pdfCosArray.GetElementAsNumber(3);
            double num1 = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = container.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1) {
                num1 = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = containerToken.Width;
            int height = containerToken.Height;
            double num3 = keyName2 - keyName1;
            double num4 = keyValue2 - keyValue1;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix = new PdfMatrix(reasonSet);
            pdfMatrix.Invert();
            // Byte positions for a byte row: red, green, blue, then alpha in position 3.
            int numIndex1 = 0;
            int numIndex2 = 1;
            int numIndex3 = 2;
            int numIndex4 = 3;
            byte[][] numArray = containerToken.Bitmap;
            double[] input1 = new double[1];
            byte[] numArray2 = new byte[4 * 256];
            byte[] input2 = new byte[3];
            for (int index = 0; index < 256; ++index) {
                input1[0] = (num2 - num1) * ((double)index / 256.0) + num1;
                double[] components = container.CalculateColor(input1);
                container.ColorSpace.ConvertToRgb(components, 0, input2, 0, sessionSet);
                numArray2[4 * index + numIndex4] = (byte)idInitialized;
                numArray2[4 * index + numIndex1] = input2[0];
                numArray2[4 * index + numIndex2] = input2[1];
                numArray2[4 * index + numIndex3] = input2[2];
            }
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    int index = (int)(255.0 * (((transformTokenX - keyName1) * num3 + (transformTokenY - keyValue1) * num4) / num5));
                    if (index < 0) {
                        if (!container.Extend[0])
                            continue;
                        index = 0;
                    } else if (index >= 256) {
                        if (!container.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Copies the table entry as the pixel's four bytes, at byte offset colToken ×
                    // 4 in the row.
                    Buffer.BlockCopy((Array)numArray2, index * 4, (Array)numArray[rowToken], colToken * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading from Coords x0, y0, r0, x1, y1, r1 into an int strip surface.
        /// For each pixel it solves for the parameter s of the circle that passes through the
        /// point. That circle's centre moves from (x0, y0) to (x1, y1) and its radius from r0 to r1
        /// as s goes from 0 to 1. s then picks a colour from a 256-entry table.
        /// </summary>
        internal static void DisconnectGroup(GraphicShading container, PdfStripRenderingSurface<int> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 6)
                return;
            // Local names as read: keyName1 = x0, keyValue1 = y0, keyName2 = r0, keyValue2 = x1,
            // num1 = y1, keyValue3 = r1. Coords with fewer than six numbers end the method above.
            double keyName1 = pdfCosArray.GetElementAsNumber(0);
            double keyValue1 = pdfCosArray.GetElementAsNumber(1);
            double keyName2 = pdfCosArray.GetElementAsNumber(2);
            double keyValue2 = pdfCosArray.GetElementAsNumber(3);
            double num1 = pdfCosArray.GetElementAsNumber(4);
            double keyValue3 = pdfCosArray.GetElementAsNumber(5);
            double num2 = 0.0;
            double num3 = 1.0;
            PdfCosArray pdfCosArray2 = container.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1) {
                num2 = pdfCosArray2.GetElementAsNumber(0);
                num3 = pdfCosArray2.GetElementAsNumber(1);
            }
            // Leading coefficient a = |c1 − c0|² − (r1 − r0)². It is zero when the centre distance
            // equals the radius difference: centres (0, 0) and (3, 4) with radii 0 and 5 give 25 −
            // 25 = 0, which takes the linear branch below.
            double num4 = (keyName1 - keyValue2) * (keyName1 - keyValue2) + (keyValue1 - num1) * (keyValue1 - num1) - (keyName2 - keyValue3) * (keyName2 - keyValue3);
            int width = containerToken.Width;
            int height = containerToken.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(reasonSet);
            pdfMatrix.Invert();
            // flag marks an end circle lying inside the start circle: r0 > r1 and the centre
            // distance, truncated to an int, is below r0 − r1. Centres (0, 0) and (2, 0) with
            // radii 10 and 3 give 2 < 7, so flag is true. A distance of 6.9 counts as 6.
            bool flag = false;
            if (keyName2 > keyValue3 && (int)Math.Sqrt((keyName1 - keyValue2) * (keyName1 - keyValue2) + (keyValue1 - num1) * (keyValue1 - num1)) < keyName2 - keyValue3)
                flag = true;
            // Same int layout as the axial table: blue, green, red, alpha.
            int numIndex1 = 2;
            int numIndex2 = 1;
            int numIndex3 = 0;
            int numIndex4 = 3;
            int[][] numArray = containerToken.Bitmap;
            double[] input1 = new double[1];
            byte[] numArray2 = new byte[4 * 256];
            byte[] input2 = new byte[3];
            // The table is sampled over the Domain exactly as in the axial case.
            for (int index = 0; index < 256; ++index) {
                input1[0] = (num3 - num2) * ((double)index / 256.0) + num2;
                double[] components = container.CalculateColor(input1);
                container.ColorSpace.ConvertToRgb(components, 0, input2, 0, sessionSet);
                numArray2[4 * index + numIndex4] = (byte)idInitialized;
                numArray2[4 * index + numIndex1] = input2[0];
                numArray2[4 * index + numIndex2] = input2[1];
                numArray2[4 * index + numIndex3] = input2[2];
            }
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    // Expanding |p − c(s)|² = r(s)² gives a·s² + b·s + c = 0. This line is b =
                    // −2((p − c0)·(c1 − c0) + r0(r1 − r0)).
                    double num5 = -2.0 * ((transformTokenX - keyName1) * (keyValue2 - keyName1) + (transformTokenY - keyValue1) * (num1 - keyValue1) + keyName2 * (keyValue3 - keyName2));
                    // c = |p − c0|² − r0², the squared distance from the start centre minus the
                    // squared start radius.
                    double num6 = (transformTokenX - keyName1) * (transformTokenX - keyName1) + (transformTokenY - keyValue1) * (transformTokenY - keyValue1) - keyName2 * keyName2;
                    double num7;
                    // With a exactly zero the equation is linear, so s = −c / b. The
                    // negative-radius test further down runs only in the quadratic branch.
                    if (num4 == 0.0) {
                        num7 = -num6 / num5;
                    } else {
                        double num8 = num5 * num5 - 4.0 * num4 * num6;
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel is left untouched whatever Extend says.
                        if (num8 < 0.0)
                            continue;
                        double num9 = Math.Sqrt(num8);
                        double num10;
                        double num11;
                        // Dividing by 2a flips the order of the roots when a is negative. The swap
                        // keeps num10 as the smaller root and num11 as the larger.
                        if (num4 > 0.0) {
                            num10 = (-num5 - num9) / (2.0 * num4);
                            num11 = (-num5 + num9) / (2.0 * num4);
                        } else {
                            num11 = (-num5 - num9) / (2.0 * num4);
                            num10 = (-num5 + num9) / (2.0 * num4);
                        }
                        // When the end circle is nested inside the start, the smaller root is
                        // taken if it is at least 0 or Extend[0] is set; otherwise the larger one.
                        // In all other cases the larger root wins if it is at most 1 or Extend[1]
                        // is set; otherwise the smaller one.
                        if (flag) {
                            if (num10 >= 0.0 || container.Extend[0])
                                num7 = num10;
                            else
                                num7 = num11;
                        } else if (num11 <= 1.0 || container.Extend[1])
                            num7 = num11;
                        else
                            num7 = num10;
                        // A circle with negative radius paints nothing. With r0 = 10 and r1 = 0, s
                        // = 1.2 gives 10 + 1.2 × (−10) = −2, so the pixel is skipped.
                        if (keyName2 + num7 * (keyValue3 - keyName2) < 0.0)
                            continue;
                    }
                    // s times 255, truncated toward zero. s = 0.5 gives 127, s = 1 gives 255, and
                    // s = 1.004 gives 256.02, i.e. 256, which goes to the Extend[1] check. These
                    // are two separate ifs, but after the first one clamps to 0 the second cannot
                    // fire.
                    int index = (int)(num7 * 255.0);
                    if (index < 0) {
                        if (!container.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= 256) {
                        if (!container.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Raw four-byte copy of the table entry into the int row.
                    Buffer.BlockCopy((Array)numArray2, index * 4, (Array)numArray[rowToken], colToken * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same root solving and root choice as the int strip radial overload. The table here is
        /// laid out red, green, blue, alpha to match the byte rows.
        /// </summary>
        internal static void DisconnectGroup(GraphicShading container, PdfStripRenderingSurface<byte> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 6)
                return;
            double keyName1 = pdfCosArray.GetElementAsNumber(0);
            double keyValue1 = pdfCosArray.GetElementAsNumber(1);
            double keyName2 = pdfCosArray.GetElementAsNumber(2);
            double keyValue2 = pdfCosArray.GetElementAsNumber(3);
            double num1 = pdfCosArray.GetElementAsNumber(4);
            double keyValue3 = pdfCosArray.GetElementAsNumber(5);
            double num2 = 0.0;
            double num3 = 1.0;
            PdfCosArray pdfCosArray2 = container.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1) {
                num2 = pdfCosArray2.GetElementAsNumber(0);
                num3 = pdfCosArray2.GetElementAsNumber(1);
            }
            double num4 = (keyName1 - keyValue2) * (keyName1 - keyValue2) + (keyValue1 - num1) * (keyValue1 - num1) - (keyName2 - keyValue3) * (keyName2 - keyValue3);
            int width = containerToken.Width;
            int height = containerToken.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(reasonSet);
            pdfMatrix.Invert();
            bool flag = false;
            // Nested-circle test, as in the int strip overload: r0 > r1 and the truncated centre
            // distance below r0 − r1.
            if (keyName2 > keyValue3 && (int)Math.Sqrt((keyName1 - keyValue2) * (keyName1 - keyValue2) + (keyValue1 - num1) * (keyValue1 - num1)) < keyName2 - keyValue3)
                flag = true;
            int numIndex1 = 0;
            int numIndex2 = 1;
            int numIndex3 = 2;
            int numIndex4 = 3;
            byte[][] numArray = containerToken.Bitmap;
            double[] input1 = new double[1];
            byte[] numArray2 = new byte[4 * 256];
            byte[] input2 = new byte[3];
            for (int index = 0; index < 256; ++index) {
                input1[0] = (num3 - num2) * ((double)index / 256.0) + num2;
                double[] components = container.CalculateColor(input1);
                container.ColorSpace.ConvertToRgb(components, 0, input2, 0, sessionSet);
                numArray2[4 * index + numIndex4] = (byte)idInitialized;
                numArray2[4 * index + numIndex1] = input2[0];
                numArray2[4 * index + numIndex2] = input2[1];
                numArray2[4 * index + numIndex3] = input2[2];
            }
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    // Linear coefficient b of the circle equation for this pixel.
                    double num5 = -2.0 * ((transformTokenX - keyName1) * (keyValue2 - keyName1) + (transformTokenY - keyValue1) * (num1 - keyValue1) + keyName2 * (keyValue3 - keyName2));
                    // Constant coefficient c: squared distance to the start centre minus r0².
                    double num6 = (transformTokenX - keyName1) * (transformTokenX - keyName1) + (transformTokenY - keyValue1) * (transformTokenY - keyValue1) - keyName2 * keyName2;
                    double num7;
                    if (num4 == 0.0) {
                        num7 = -num6 / num5;
                    } else {
                        double num8 = num5 * num5 - 4.0 * num4 * num6;
                        if (num8 < 0.0)
                            continue;
                        double num9 = Math.Sqrt(num8);
                        double num10;
                        double num11;
                        if (num4 > 0.0) {
                            num10 = (-num5 - num9) / (2.0 * num4);
                            num11 = (-num5 + num9) / (2.0 * num4);
                        } else {
                            num11 = (-num5 - num9) / (2.0 * num4);
                            num10 = (-num5 + num9) / (2.0 * num4);
                        }
                        // The root choice follows the nested flag and the two Extend entries
                        // exactly as in the int strip overload.
                        if (flag) {
                            if (num10 >= 0.0 || container.Extend[0])
                                num7 = num10;
                            else
                                num7 = num11;
                        } else if (num11 <= 1.0 || container.Extend[1])
                            num7 = num11;
                        else
                            num7 = num10;
                        if (keyName2 + num7 * (keyValue3 - keyName2) < 0.0)
                            continue;
                    }
                    int index = (int)(num7 * 255.0);
                    if (index < 0) {
                        if (!container.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= 256) {
                        if (!container.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Copies the selected table entry as four bytes at byte offset colToken × 4.
                    Buffer.BlockCopy((Array)numArray2, index * 4, (Array)numArray[rowToken], colToken * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh into an int strip surface. Vertices are read one at a
        /// time from the shading through a ComponentDictionary, kept in a three-slot window, and
        /// each time the window changes the triangle in it is filled by CopyTextFile.
        /// </summary>
        internal static void FreeSelection(GraphicShading container, PdfStripRenderingSurface<int> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            ComponentDictionary componentDictionary = new ComponentDictionary();
            // If SplitClient returns false, nothing is drawn.
            if (!componentDictionary.SplitClient(container))
                return;
            // Placeholder vertices so the slots are never null. They are filled or replaced before
            // any triangle uses them.
            PaneAttribute[] attributeArray = new PaneAttribute[3] { new PaneAttribute(), new PaneAttribute(), new PaneAttribute() };
            while (!componentDictionary.FormatToolbox) {
                // A fresh object for each read, so a vertex already held by a slot is not
                // overwritten.
                PaneAttribute attribute = new PaneAttribute();
                // The read's return value is treated like a PDF free-form mesh edge flag. 0 starts
                // a fresh triangle, 1 keeps the last two vertices, and any other value keeps the
                // first and the last.
                switch (componentDictionary.ExitTemplate(attribute, reasonSet, sessionSet)) {
                    case 0:
                        attributeArray[0] = attribute;
                        // The two follow-up reads reuse the slot objects, because the triangle
                        // they belonged to has already been drawn. The values those two reads
                        // return are not inspected.
                        for (int index = 1; index < 3; ++index)
                            componentDictionary.ExitTemplate(attributeArray[index], reasonSet, sessionSet);
                        break;
                    case 1:
                        // Flag 1: the window slides by one, dropping vertex 0.
                        attributeArray[0] = attributeArray[1];
                        attributeArray[1] = attributeArray[2];
                        attributeArray[2] = attribute;
                        break;
                    default:
                        // Any other flag keeps vertex 0 and replaces vertex 1 with the old vertex
                        // 2, so the triangles fan around a shared vertex.
                        attributeArray[1] = attributeArray[2];
                        attributeArray[2] = attribute;
                        break;
                }
                // The end-of-data check runs only after this call, so every pass through the loop
                // draws one triangle.
                CopyTextFile(containerToken, idInitialized, attributeArray);
            }
        }

        /// <summary>
        /// Same vertex window and edge-flag handling as the int strip overload. Only the
        /// CopyTextFile overload differs, since it writes byte rows.
        /// </summary>
        internal static void FreeSelection(GraphicShading container, PdfStripRenderingSurface<byte> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            ComponentDictionary componentDictionary = new ComponentDictionary();
            if (!componentDictionary.SplitClient(container))
                return;
            PaneAttribute[] attributeArray = new PaneAttribute[3] { new PaneAttribute(), new PaneAttribute(), new PaneAttribute() };
            while (!componentDictionary.FormatToolbox) {
                PaneAttribute attribute = new PaneAttribute();
                switch (componentDictionary.ExitTemplate(attribute, reasonSet, sessionSet)) {
                    case 0:
                        attributeArray[0] = attribute;
                        for (int index = 1; index < 3; ++index)
                            componentDictionary.ExitTemplate(attributeArray[index], reasonSet, sessionSet);
                        break;
                    case 1:
                        attributeArray[0] = attributeArray[1];
                        attributeArray[1] = attributeArray[2];
                        attributeArray[2] = attribute;
                        break;
                    default:
                        attributeArray[1] = attributeArray[2];
                        attributeArray[2] = attribute;
                        break;
                }
                // Fills the current three-vertex window into the byte rows.
                CopyTextFile(containerToken, idInitialized, attributeArray);
            }
        }

        /// <summary>
        /// Paints a lattice-form mesh into an int strip surface. Vertices arrive row by row,
        /// VerticesPerRow at a time, and each pair of neighbouring rows is split into two triangles
        /// per cell.
        /// </summary>
        internal static void BuildControl(GraphicShading container, PdfStripRenderingSurface<int> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            double verticesPerRow = container.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            // The negated test rejects values below 2 as well as NaN. The upper bound of
            // int.MaxValue / 2 = 1073741823 keeps keyName * 2 from overflowing when the slot array
            // is sized below.
            if (!(verticesPerRow >= 2.0) || verticesPerRow > int.MaxValue / 2)
                return;
            int keyName = (int)verticesPerRow;
            if (keyName < 2)
                return;
            ComponentDictionary componentDictionary = new ComponentDictionary();
            if (!componentDictionary.SplitClient(container))
                return;
            // Two rows of slots, halves 0 to n − 1 and n to 2n − 1. Rows alternate between the
            // halves, so the previous row never has to be copied.
            PaneAttribute[] attributeArray = new PaneAttribute[keyName * 2];
            for (int column = 0; column < attributeArray.Length; ++column)
                attributeArray[column] = new PaneAttribute();
            // The first row goes into the first half. If it cannot be read, nothing is drawn.
            if (!componentDictionary.ProcessOutline(attributeArray, 0, keyName, reasonSet, sessionSet))
                return;
            int num1 = 0;
            while (true) {
                // num2 is where the previous row starts and num3 is the other half, which receives
                // the new row. With n = 3 the first pass has previous row 0 to 2 and new row 3 to
                // 5.
                int num2 = num1 * keyName;
                int num3 = (1 - num1) * keyName;
                // Returns false once no full row can be read, which ends the loop.
                if (componentDictionary.ProcessOutline(attributeArray, num3, keyName, reasonSet, sessionSet)) {
                    PaneAttribute[] attributes = new PaneAttribute[3];
                    // Each cell gives two triangles sharing the diagonal from prev[i] to new[i −
                    // 1]. With n = 3 the first pass draws (1, 3, 0), (1, 3, 4), (2, 4, 1) and (2,
                    // 4, 5).
                    for (int index = 1; index < keyName; ++index) {
                        attributes[0] = attributeArray[num2 + index];
                        attributes[1] = attributeArray[num3 + index - 1];
                        attributes[2] = attributeArray[num2 + index - 1];
                        CopyTextFile(containerToken, idInitialized, attributes);
                        // Only the third vertex changes for the cell's second triangle. The array
                        // can be reused because CopyTextFile only reads it.
                        attributes[2] = attributeArray[num3 + index];
                        CopyTextFile(containerToken, idInitialized, attributes);
                    }
                    // The new row becomes the previous row. The next read overwrites the half just
                    // used as the previous row.
                    num1 = 1 - num1;
                } else
                    break;
            }
        }

        /// <summary>
        /// Same row alternation and two-triangles-per-cell split as the int strip overload, written
        /// into byte rows.
        /// </summary>
        internal static void BuildControl(GraphicShading container, PdfStripRenderingSurface<byte> containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            double verticesPerRow = container.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (!(verticesPerRow >= 2.0) || verticesPerRow > int.MaxValue / 2)
                return;
            int keyName = (int)verticesPerRow;
            if (keyName < 2)
                return;
            ComponentDictionary componentDictionary = new ComponentDictionary();
            if (!componentDictionary.SplitClient(container))
                return;
            PaneAttribute[] attributeArray = new PaneAttribute[keyName * 2];
            for (int column = 0; column < attributeArray.Length; ++column)
                attributeArray[column] = new PaneAttribute();
            if (!componentDictionary.ProcessOutline(attributeArray, 0, keyName, reasonSet, sessionSet))
                return;
            int num1 = 0;
            while (true) {
                int num2 = num1 * keyName;
                int num3 = (1 - num1) * keyName;
                // Reads the next row into the half not holding the previous row; failure ends the
                // mesh.
                if (componentDictionary.ProcessOutline(attributeArray, num3, keyName, reasonSet, sessionSet)) {
                    PaneAttribute[] attributes = new PaneAttribute[3];
                    for (int index = 1; index < keyName; ++index) {
                        attributes[0] = attributeArray[num2 + index];
                        attributes[1] = attributeArray[num3 + index - 1];
                        attributes[2] = attributeArray[num2 + index - 1];
                        CopyTextFile(containerToken, idInitialized, attributes);
                        attributes[2] = attributeArray[num3 + index];
                        CopyTextFile(containerToken, idInitialized, attributes);
                    }
                    num1 = 1 - num1;
                } else
                    break;
            }
        }

        /// <summary>
        /// Scan-line fills one triangle into an int strip surface. For each PaneAttribute,
        /// previousFont is x, containerToken is y, and reasonSet, idInitialized and sessionSet are
        /// three colour channels scaled as 0 to 1. In this method the parameter previousFont is the
        /// surface (it hides the class constant) and containerToken is the alpha byte.
        /// </summary>
        private static void CopyTextFile(PdfStripRenderingSurface<int> previousFont, int containerToken, PaneAttribute[] reasonSet) {
            // The smallest and largest vertex y among the three vertices bound the rows to scan.
            double containerToken1 = reasonSet[0].containerToken;
            double containerToken2 = reasonSet[0].containerToken;
            for (int index = 1; index < 3; ++index) {
                if (containerToken1 > reasonSet[index].containerToken)
                    containerToken1 = reasonSet[index].containerToken;
                if (containerToken2 < reasonSet[index].containerToken)
                    containerToken2 = reasonSet[index].containerToken;
            }
            // A triangle with all three vertices at the same y covers no rows and is skipped.
            if (containerToken1 == containerToken2)
                return;
            // Rows run from floor(minY) to ceil(maxY) inclusive, clamped to the surface. A
            // triangle spanning y 2.4 to 7.6 scans rows 2 through 8.
            int index1 = (int)Math.Floor(containerToken1);
            int index2 = (int)Math.Ceiling(containerToken2);
            if (index1 < 0)
                index1 = 0;
            int width = previousFont.Width;
            int height = previousFont.Height;
            byte[] numArray = new byte[4];
            double[] numArray2 = new double[3];
            double[] numArray3 = new double[3];
            double[] numArray4 = new double[3];
            double[] numArray5 = new double[3];
            // Int-row byte positions: red at 2, green at 1, blue at 0, alpha at 3. Each write is
            // then 0xAARRGGBB on a little-endian machine.
            int num1 = 2;
            int num2 = 1;
            int num3 = 0;
            int num4 = 3;
            int[][] bitmap = previousFont.Bitmap;
            // Alpha is set once; only the colour bytes change per pixel.
            numArray[num4] = (byte)containerToken;
            // Clamped here so the row index below stays inside the bitmap. A triangle that lies
            // entirely below the surface leaves index1 above index2, and the row loop does not
            // run.
            if (index2 >= height)
                index2 = height - 1;
            for (int containerToken3 = index1; containerToken3 <= index2; ++containerToken3) {
                int num5 = 0;
                // Edge i runs from vertex i to vertex (i + 1) mod 3. For each edge that crosses
                // the row, its x and colours are stored at the next free slot.
                for (int index3 = 0; index3 < 3; ++index3) {
                    PaneAttribute attribute1 = reasonSet[index3];
                    PaneAttribute attribute2 = reasonSet[(index3 + 1) % 3];
                    if (DisconnectToolbar(containerToken3, attribute1.previousFont, attribute1.containerToken, attribute2.previousFont, attribute2.containerToken, ref numArray2[num5])) {
                        // Each colour is interpolated at the same fraction along the edge as the
                        // x. The divisor is non-zero because horizontal edges were already
                        // rejected.
                        numArray3[num5] = attribute1.reasonSet + (attribute2.reasonSet - attribute1.reasonSet) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        numArray4[num5] = attribute1.idInitialized + (attribute2.idInitialized - attribute1.idInitialized) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        numArray5[num5] = attribute1.sessionSet + (attribute2.sessionSet - attribute1.sessionSet) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        ++num5;
                    }
                }
                // A span is drawn only when exactly two edges cross the row. A row through a
                // vertex is counted once, as each edge leaves out its end of larger y.
                if (num5 == 2) {
                    int index3;
                    int index4;
                    int num6;
                    int num7;
                    // Orders the two crossings left to right. num6 indexes the left edge's colours
                    // and num7 the right edge's.
                    if (numArray2[0] < numArray2[1]) {
                        index3 = (int)Math.Floor(numArray2[0]);
                        index4 = (int)Math.Ceiling(numArray2[1]);
                        num6 = 0;
                        num7 = 1;
                    } else {
                        index3 = (int)Math.Floor(numArray2[1]);
                        index4 = (int)Math.Ceiling(numArray2[0]);
                        num6 = 1;
                        num7 = 0;
                    }
                    // The span covers columns floor(left) to ceil(right) − 1, clipped to 0 and
                    // width.
                    int index5 = index3;
                    int index6 = index4;
                    if (index5 < 0)
                        index5 = 0;
                    if (index6 > width)
                        index6 = width;
                    // Per-column colour steps over the unclipped span, so clipping does not change
                    // the gradient. When both crossings fall on the same integer the span is
                    // empty, and the zero divisor never reaches a write.
                    double num8 = (numArray3[num7] - numArray3[num6]) / (index4 - index3);
                    double num9 = (numArray4[num7] - numArray4[num6]) / (index4 - index3);
                    double num10 = (numArray5[num7] - numArray5[num6]) / (index4 - index3);
                    // When the span starts left of column 0, the start values are advanced by the
                    // columns cut off.
                    double num11 = numArray3[num6] + (index5 - index3) * num8;
                    double num12 = numArray4[num6] + (index5 - index3) * num9;
                    double num13 = numArray5[num6] + (index5 - index3) * num10;
                    // The accumulators are advanced before each write. For colours 0 to 1 over
                    // columns 0 to 4 the step is 0.25, and columns 0 to 3 receive 0.25, 0.5, 0.75
                    // and 1.0.
                    for (int index7 = index5; index7 < index6; ++index7) {
                        num11 += num8;
                        num12 += num9;
                        num13 += num10;
                        // Scales 0 to 1 into a byte, rounding half up: 0.5 gives 128.
                        numArray[num1] = (byte)(num11 * (double)byte.MaxValue + 0.5);
                        numArray[num2] = (byte)(num12 * (double)byte.MaxValue + 0.5);
                        numArray[num3] = (byte)(num13 * (double)byte.MaxValue + 0.5);
                        // Four raw bytes into the int row, at element index7.
                        Buffer.BlockCopy((Array)numArray, 0, (Array)bitmap[containerToken3], index7 * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same scan-line fill as the int strip overload; the byte positions are red, green, blue,
        /// alpha to suit byte rows.
        /// </summary>
        private static void CopyTextFile(PdfStripRenderingSurface<byte> previousFont, int containerToken, PaneAttribute[] reasonSet) {
            double containerToken1 = reasonSet[0].containerToken;
            double containerToken2 = reasonSet[0].containerToken;
            for (int index = 1; index < 3; ++index) {
                if (containerToken1 > reasonSet[index].containerToken)
                    containerToken1 = reasonSet[index].containerToken;
                if (containerToken2 < reasonSet[index].containerToken)
                    containerToken2 = reasonSet[index].containerToken;
            }
            if (containerToken1 == containerToken2)
                return;
            int index1 = (int)Math.Floor(containerToken1);
            int index2 = (int)Math.Ceiling(containerToken2);
            if (index1 < 0)
                index1 = 0;
            int width = previousFont.Width;
            int height = previousFont.Height;
            byte[] numArray = new byte[4];
            double[] numArray2 = new double[3];
            double[] numArray3 = new double[3];
            double[] numArray4 = new double[3];
            double[] numArray5 = new double[3];
            int num1 = 0;
            int num2 = 1;
            int num3 = 2;
            int num4 = 3;
            byte[][] bitmap = previousFont.Bitmap;
            // The alpha byte at position 3 stays fixed for every pixel of this triangle.
            numArray[num4] = (byte)containerToken;
            if (index2 >= height)
                index2 = height - 1;
            // One pass per covered row; only rows crossed by exactly two edges paint a span.
            for (int containerToken3 = index1; containerToken3 <= index2; ++containerToken3) {
                int num5 = 0;
                for (int index3 = 0; index3 < 3; ++index3) {
                    PaneAttribute attribute1 = reasonSet[index3];
                    PaneAttribute attribute2 = reasonSet[(index3 + 1) % 3];
                    if (DisconnectToolbar(containerToken3, attribute1.previousFont, attribute1.containerToken, attribute2.previousFont, attribute2.containerToken, ref numArray2[num5])) {
                        numArray3[num5] = attribute1.reasonSet + (attribute2.reasonSet - attribute1.reasonSet) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        numArray4[num5] = attribute1.idInitialized + (attribute2.idInitialized - attribute1.idInitialized) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        numArray5[num5] = attribute1.sessionSet + (attribute2.sessionSet - attribute1.sessionSet) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        ++num5;
                    }
                }
                if (num5 == 2) {
                    int index3;
                    int index4;
                    int num6;
                    int num7;
                    if (numArray2[0] < numArray2[1]) {
                        index3 = (int)Math.Floor(numArray2[0]);
                        index4 = (int)Math.Ceiling(numArray2[1]);
                        num6 = 0;
                        num7 = 1;
                    } else {
                        index3 = (int)Math.Floor(numArray2[1]);
                        index4 = (int)Math.Ceiling(numArray2[0]);
                        num6 = 1;
                        num7 = 0;
                    }
                    int index5 = index3;
                    int index6 = index4;
                    if (index5 < 0)
                        index5 = 0;
                    if (index6 > width)
                        index6 = width;
                    // Colour step per column over the full span before clipping.
                    double num8 = (numArray3[num7] - numArray3[num6]) / (index4 - index3);
                    double num9 = (numArray4[num7] - numArray4[num6]) / (index4 - index3);
                    double num10 = (numArray5[num7] - numArray5[num6]) / (index4 - index3);
                    double num11 = numArray3[num6] + (index5 - index3) * num8;
                    double num12 = numArray4[num6] + (index5 - index3) * num9;
                    double num13 = numArray5[num6] + (index5 - index3) * num10;
                    for (int index7 = index5; index7 < index6; ++index7) {
                        num11 += num8;
                        num12 += num9;
                        num13 += num10;
                        // Each channel is scaled from 0 to 1 into a byte with half-up rounding
                        // before the copy.
                        numArray[num1] = (byte)(num11 * (double)byte.MaxValue + 0.5);
                        numArray[num2] = (byte)(num12 * (double)byte.MaxValue + 0.5);
                        numArray[num3] = (byte)(num13 * (double)byte.MaxValue + 0.5);
                        // Writes the pixel at byte offset index7 × 4 within the row.
                        Buffer.BlockCopy((Array)numArray, 0, (Array)bitmap[containerToken3], index7 * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a general surface. The bitmap is one flat array with
        /// row-major pixels, and the sampling matches the strip overloads. Surfaces that are
        /// neither the int nor the byte kind are left unpainted.
        /// </summary>
        internal static void CleanSelection(GraphicShading container, PdfRenderingSurface containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfMatrix pdfMatrix = ListMethod(container, reasonSet);
            if (pdfMatrix == null)
                return;
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
                return;
            double keyName = pdfCosArray.GetElementAsNumber(0);
            double keyValue = pdfCosArray.GetElementAsNumber(1);
            double containerToken1 = pdfCosArray.GetElementAsNumber(2);
            double containerToken2 = pdfCosArray.GetElementAsNumber(3);
            int width = containerToken.Width;
            int height = containerToken.Height;
            double[] input = new double[2];
            byte[] colorComponentToken = new byte[4];
            colorComponentToken[3] = (byte)idInitialized;
            if (containerToken is PdfIntRenderingSurface intRenderingSurface) {
                int[] bitmap = intRenderingSurface.Bitmap;
                for (int rowToken = 0; rowToken < height; ++rowToken) {
                    for (int colToken = 0; colToken < width; ++colToken) {
                        double transformTokenX = colToken;
                        double transformTokenY = rowToken;
                        pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                        if (!(transformTokenX < keyName) && !(transformTokenX > keyValue) && !(transformTokenY < containerToken1) && !(transformTokenY > containerToken2)) {
                            input[0] = transformTokenX;
                            input[1] = transformTokenY;
                            double[] components = container.CalculateColor(input);
                            container.ColorSpace.ConvertToRgb(components, 0, colorComponentToken, 0, sessionSet);
                            // Flat index row × width + column: with width 100, row 2, column 5 is
                            // element 205.
                            bitmap[rowToken * width + colToken] = (idInitialized << 24) + (colorComponentToken[0] << 16) + (colorComponentToken[1] << 8) + colorComponentToken[2];
                        }
                    }
                }
            } else {
                // Any surface that is not the byte kind either ends the method here.
                if (!(containerToken is PdfByteRenderingSurface byteRenderingSurface))
                    return;
                byte[] bitmap = byteRenderingSurface.Bitmap;
                for (int rowToken = 0; rowToken < height; ++rowToken) {
                    for (int colToken = 0; colToken < width; ++colToken) {
                        double transformTokenX = colToken;
                        double transformTokenY = rowToken;
                        pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                        if (!(transformTokenX < keyName) && !(transformTokenX > keyValue) && !(transformTokenY < containerToken1) && !(transformTokenY > containerToken2)) {
                            input[0] = transformTokenX;
                            input[1] = transformTokenY;
                            double[] components = container.CalculateColor(input);
                            container.ColorSpace.ConvertToRgb(components, 0, colorComponentToken, 0, sessionSet);
                            // Byte offset (row × width + column) × 4: width 100, row 2, column 5
                            // starts at byte 820.
                            Buffer.BlockCopy((Array)colorComponentToken, 0, (Array)bitmap, (rowToken * width + colToken) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a general surface. The surface type picks both the bitmap and the
        /// table byte layout, and pixels are addressed in one flat row-major array.
        /// </summary>
        internal static void ClearAction(GraphicShading container, PdfRenderingSurface containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 4)
                return;
            double keyName1 = pdfCosArray.GetElementAsNumber(0);
            double keyValue1 = pdfCosArray.GetElementAsNumber(1);
            double keyName2 = pdfCosArray.GetElementAsNumber(2);
            double keyValue2 = pdfCosArray.GetElementAsNumber(3);
            double num1 = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = container.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1) {
                num1 = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = containerToken.Width;
            int height = containerToken.Height;
            double num3 = keyName2 - keyName1;
            double num4 = keyValue2 - keyValue1;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix = new PdfMatrix(reasonSet);
            pdfMatrix.Invert();
            System.Array numArray1 = null;
            int numIndex1 = 0;
            int numIndex2 = 0;
            int numIndex3 = 0;
            int numIndex4 = 0;
            // An int bitmap gets blue, green, red, alpha in table order; a byte bitmap gets red,
            // green, blue, alpha. Any other surface leaves the array null and ends the method
            // below, before the table is built.
            if (containerToken is PdfIntRenderingSurface intRenderingSurface) {
                numArray1 = (System.Array)intRenderingSurface.Bitmap;
                numIndex4 = 3;
                numIndex1 = 2;
                numIndex2 = 1;
                numIndex3 = 0;
            } else if (containerToken is PdfByteRenderingSurface byteRenderingSurface) {
                numIndex1 = 0;
                numIndex2 = 1;
                numIndex3 = 2;
                numIndex4 = 3;
                numArray1 = (System.Array)byteRenderingSurface.Bitmap;
            }
            if (numArray1 == null)
                return;
            double[] input1 = new double[1];
            byte[] numArray2 = new byte[4 * 256];
            byte[] input2 = new byte[3];
            for (int index = 0; index < 256; ++index) {
                input1[0] = (num2 - num1) * ((double)index / 256.0) + num1;
                double[] components = container.CalculateColor(input1);
                container.ColorSpace.ConvertToRgb(components, 0, input2, 0, sessionSet);
                numArray2[4 * index + numIndex4] = (byte)idInitialized;
                numArray2[4 * index + numIndex1] = input2[0];
                numArray2[4 * index + numIndex2] = input2[1];
                numArray2[4 * index + numIndex3] = input2[2];
            }
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    // Same projection and truncation as the strip overloads: with Coords (0, 0,
                    // 100, 0), x = 50 gives index 127.
                    int index = (int)(255.0 * (((transformTokenX - keyName1) * num3 + (transformTokenY - keyValue1) * num4) / num5));
                    if (index < 0) {
                        if (!container.Extend[0])
                            continue;
                        index = 0;
                    } else if (index >= 256) {
                        if (!container.Extend[1])
                            continue;
                        index = 255;
                    }
                    // One BlockCopy serves both bitmap kinds, because the offset is in bytes: for
                    // an int array, byte (row × width + col) × 4 is element row × width + col.
                    Buffer.BlockCopy((Array)numArray2, index * 4, numArray1, (rowToken * width + colToken) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for a general surface. The circle solving and root choice match the strip
        /// overloads, the surface type picks the table layout, and the writes go into a single
        /// row-major array.
        /// </summary>
        internal static void DisconnectGroup(GraphicShading container, PdfRenderingSurface containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            PdfCosArray pdfCosArray = container.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 6)
                return;
            double keyName1 = pdfCosArray.GetElementAsNumber(0);
            double keyValue1 = pdfCosArray.GetElementAsNumber(1);
            double keyName2 = pdfCosArray.GetElementAsNumber(2);
            double keyValue2 = pdfCosArray.GetElementAsNumber(3);
            double num1 = pdfCosArray.GetElementAsNumber(4);
            double keyValue3 = pdfCosArray.GetElementAsNumber(5);
            double num2 = 0.0;
            double num3 = 1.0;
            PdfCosArray pdfCosArray2 = container.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1) {
                num2 = pdfCosArray2.GetElementAsNumber(0);
                num3 = pdfCosArray2.GetElementAsNumber(1);
            }
            double num4 = (keyName1 - keyValue2) * (keyName1 - keyValue2) + (keyValue1 - num1) * (keyValue1 - num1) - (keyName2 - keyValue3) * (keyName2 - keyValue3);
            int width = containerToken.Width;
            int height = containerToken.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(reasonSet);
            pdfMatrix.Invert();
            bool flag = false;
            // Marks an end circle nested inside the start circle, using the truncated centre
            // distance as in the strip overloads.
            if (keyName2 > keyValue3 && (int)Math.Sqrt((keyName1 - keyValue2) * (keyName1 - keyValue2) + (keyValue1 - num1) * (keyValue1 - num1)) < keyName2 - keyValue3)
                flag = true;
            System.Array numArray1 = null;
            int numIndex1 = 0;
            int numIndex2 = 0;
            int numIndex3 = 0;
            int numIndex4 = 0;
            // Int bitmaps take blue, green, red, alpha; byte bitmaps take red, green, blue, alpha.
            // Any other surface stops the method before the table is sampled.
            if (containerToken is PdfIntRenderingSurface intRenderingSurface) {
                numArray1 = (System.Array)intRenderingSurface.Bitmap;
                numIndex4 = 3;
                numIndex1 = 2;
                numIndex2 = 1;
                numIndex3 = 0;
            } else if (containerToken is PdfByteRenderingSurface byteRenderingSurface) {
                numIndex1 = 0;
                numIndex2 = 1;
                numIndex3 = 2;
                numIndex4 = 3;
                numArray1 = (System.Array)byteRenderingSurface.Bitmap;
            }
            if (numArray1 == null)
                return;
            double[] input1 = new double[1];
            byte[] numArray2 = new byte[4 * 256];
            byte[] input2 = new byte[3];
            for (int index = 0; index < 256; ++index) {
                input1[0] = (num3 - num2) * ((double)index / 256.0) + num2;
                double[] components = container.CalculateColor(input1);
                container.ColorSpace.ConvertToRgb(components, 0, input2, 0, sessionSet);
                numArray2[4 * index + numIndex4] = (byte)idInitialized;
                numArray2[4 * index + numIndex1] = input2[0];
                numArray2[4 * index + numIndex2] = input2[1];
                numArray2[4 * index + numIndex3] = input2[2];
            }
            for (int rowToken = 0; rowToken < height; ++rowToken) {
                for (int colToken = 0; colToken < width; ++colToken) {
                    double transformTokenX = colToken;
                    double transformTokenY = rowToken;
                    pdfMatrix.TransformPoint(ref transformTokenX, ref transformTokenY);
                    // Linear coefficient b of a·s² + b·s + c = 0 for this pixel.
                    double num5 = -2.0 * ((transformTokenX - keyName1) * (keyValue2 - keyName1) + (transformTokenY - keyValue1) * (num1 - keyValue1) + keyName2 * (keyValue3 - keyName2));
                    // Constant coefficient c: squared distance from the start centre minus r0².
                    double num6 = (transformTokenX - keyName1) * (transformTokenX - keyName1) + (transformTokenY - keyValue1) * (transformTokenY - keyValue1) - keyName2 * keyName2;
                    double num7;
                    if (num4 == 0.0) {
                        num7 = -num6 / num5;
                    } else {
                        double num8 = num5 * num5 - 4.0 * num4 * num6;
                        if (num8 < 0.0)
                            continue;
                        double num9 = Math.Sqrt(num8);
                        double num10;
                        double num11;
                        if (num4 > 0.0) {
                            num10 = (-num5 - num9) / (2.0 * num4);
                            num11 = (-num5 + num9) / (2.0 * num4);
                        } else {
                            num11 = (-num5 - num9) / (2.0 * num4);
                            num10 = (-num5 + num9) / (2.0 * num4);
                        }
                        // Root choice driven by the nested-circle flag and the two Extend entries,
                        // as in the strip overloads.
                        if (flag) {
                            if (num10 >= 0.0 || container.Extend[0])
                                num7 = num10;
                            else
                                num7 = num11;
                        } else if (num11 <= 1.0 || container.Extend[1])
                            num7 = num11;
                        else
                            num7 = num10;
                        if (keyName2 + num7 * (keyValue3 - keyName2) < 0.0)
                            continue;
                    }
                    int index = (int)(num7 * 255.0);
                    if (index < 0) {
                        if (!container.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= 256) {
                        if (!container.Extend[1])
                            continue;
                        index = 255;
                    }
                    // Four table bytes to the pixel's flat byte offset, which serves int and byte
                    // bitmaps alike.
                    Buffer.BlockCopy((Array)numArray2, index * 4, numArray1, (rowToken * width + colToken) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for a general surface. The vertex window and edge-flag handling
        /// match the strip overloads, and each triangle is filled through the flat-array
        /// CopyTextFile.
        /// </summary>
        internal static void FreeSelection(GraphicShading container, PdfRenderingSurface containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            ComponentDictionary componentDictionary = new ComponentDictionary();
            if (!componentDictionary.SplitClient(container))
                return;
            PaneAttribute[] attributeArray = new PaneAttribute[3] { new PaneAttribute(), new PaneAttribute(), new PaneAttribute() };
            while (!componentDictionary.FormatToolbox) {
                PaneAttribute attribute = new PaneAttribute();
                switch (componentDictionary.ExitTemplate(attribute, reasonSet, sessionSet)) {
                    case 0:
                        attributeArray[0] = attribute;
                        for (int index = 1; index < 3; ++index)
                            componentDictionary.ExitTemplate(attributeArray[index], reasonSet, sessionSet);
                        break;
                    case 1:
                        attributeArray[0] = attributeArray[1];
                        attributeArray[1] = attributeArray[2];
                        attributeArray[2] = attribute;
                        break;
                    default:
                        attributeArray[1] = attributeArray[2];
                        attributeArray[2] = attribute;
                        break;
                }
                // Fills the triangle held in the three slots.
                CopyTextFile(containerToken, idInitialized, attributeArray);
            }
        }

        /// <summary>
        /// Lattice-form mesh for a general surface, with the same alternating two-row slot array
        /// and two triangles per cell as the strip overloads.
        /// </summary>
        internal static void BuildControl(GraphicShading container, PdfRenderingSurface containerToken, PdfMatrix reasonSet, int idInitialized, int sessionSet) {
            double verticesPerRow = container.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (!(verticesPerRow >= 2.0) || verticesPerRow > int.MaxValue / 2)
                return;
            int keyName = (int)verticesPerRow;
            if (keyName < 2)
                return;
            ComponentDictionary componentDictionary = new ComponentDictionary();
            if (!componentDictionary.SplitClient(container))
                return;
            PaneAttribute[] attributeArray = new PaneAttribute[keyName * 2];
            for (int column = 0; column < attributeArray.Length; ++column)
                attributeArray[column] = new PaneAttribute();
            if (!componentDictionary.ProcessOutline(attributeArray, 0, keyName, reasonSet, sessionSet))
                return;
            int num1 = 0;
            while (true) {
                int num2 = num1 * keyName;
                int num3 = (1 - num1) * keyName;
                // Reads the next row into the free half; the loop stops when no row is returned.
                if (componentDictionary.ProcessOutline(attributeArray, num3, keyName, reasonSet, sessionSet)) {
                    PaneAttribute[] attributes = new PaneAttribute[3];
                    for (int index = 1; index < keyName; ++index) {
                        attributes[0] = attributeArray[num2 + index];
                        attributes[1] = attributeArray[num3 + index - 1];
                        attributes[2] = attributeArray[num2 + index - 1];
                        CopyTextFile(containerToken, idInitialized, attributes);
                        attributes[2] = attributeArray[num3 + index];
                        CopyTextFile(containerToken, idInitialized, attributes);
                    }
                    num1 = 1 - num1;
                } else
                    break;
            }
        }

        /// <summary>
        /// Scan-line fills one triangle into a general surface whose int or byte bitmap is a single
        /// row-major array. The row range, edge crossing, span clipping and colour stepping match
        /// the strip overloads.
        /// </summary>
        private static void CopyTextFile(PdfRenderingSurface previousFont, int containerToken, PaneAttribute[] reasonSet) {
            double containerToken1 = reasonSet[0].containerToken;
            double containerToken2 = reasonSet[0].containerToken;
            for (int index = 1; index < 3; ++index) {
                if (containerToken1 > reasonSet[index].containerToken)
                    containerToken1 = reasonSet[index].containerToken;
                if (containerToken2 < reasonSet[index].containerToken)
                    containerToken2 = reasonSet[index].containerToken;
            }
            if (containerToken1 == containerToken2)
                return;
            int index1 = (int)Math.Floor(containerToken1);
            int index2 = (int)Math.Ceiling(containerToken2);
            if (index1 < 0)
                index1 = 0;
            int width = previousFont.Width;
            int height = previousFont.Height;
            byte[] numArray = new byte[4];
            double[] numArray2 = new double[3];
            double[] numArray3 = new double[3];
            double[] numArray4 = new double[3];
            double[] numArray5 = new double[3];
            System.Array numArray6 = null;
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            // The surface type picks the bitmap and the colour byte positions: blue, green, red,
            // alpha for int bitmaps, and red, green, blue, alpha for byte bitmaps.
            if (previousFont is PdfIntRenderingSurface intRenderingSurface) {
                numArray6 = (System.Array)intRenderingSurface.Bitmap;
                num4 = 3;
                num1 = 2;
                num2 = 1;
                num3 = 0;
            } else if (previousFont is PdfByteRenderingSurface byteRenderingSurface) {
                num1 = 0;
                num2 = 1;
                num3 = 2;
                num4 = 3;
                numArray6 = (System.Array)byteRenderingSurface.Bitmap;
            }
            // Alpha is written once to its position for the surface kind.
            numArray[num4] = (byte)containerToken;
            if (index2 >= height)
                index2 = height - 1;
            for (int containerToken3 = index1; containerToken3 <= index2; ++containerToken3) {
                int num5 = 0;
                for (int index3 = 0; index3 < 3; ++index3) {
                    PaneAttribute attribute1 = reasonSet[index3];
                    PaneAttribute attribute2 = reasonSet[(index3 + 1) % 3];
                    if (DisconnectToolbar(containerToken3, attribute1.previousFont, attribute1.containerToken, attribute2.previousFont, attribute2.containerToken, ref numArray2[num5])) {
                        numArray3[num5] = attribute1.reasonSet + (attribute2.reasonSet - attribute1.reasonSet) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        numArray4[num5] = attribute1.idInitialized + (attribute2.idInitialized - attribute1.idInitialized) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        numArray5[num5] = attribute1.sessionSet + (attribute2.sessionSet - attribute1.sessionSet) * ((double)containerToken3 - attribute1.containerToken) / (attribute2.containerToken - attribute1.containerToken);
                        ++num5;
                    }
                }
                if (num5 == 2) {
                    int index3;
                    int index4;
                    int num6;
                    int num7;
                    if (numArray2[0] < numArray2[1]) {
                        index3 = (int)Math.Floor(numArray2[0]);
                        index4 = (int)Math.Ceiling(numArray2[1]);
                        num6 = 0;
                        num7 = 1;
                    } else {
                        index3 = (int)Math.Floor(numArray2[1]);
                        index4 = (int)Math.Ceiling(numArray2[0]);
                        num6 = 1;
                        num7 = 0;
                    }
                    int index5 = index3;
                    int index6 = index4;
                    if (index5 < 0)
                        index5 = 0;
                    if (index6 > width)
                        index6 = width;
                    // Per-column steps over the unclipped span, so clipping does not change the
                    // colours.
                    double num8 = (numArray3[num7] - numArray3[num6]) / (index4 - index3);
                    double num9 = (numArray4[num7] - numArray4[num6]) / (index4 - index3);
                    double num10 = (numArray5[num7] - numArray5[num6]) / (index4 - index3);
                    double num11 = numArray3[num6] + (index5 - index3) * num8;
                    double num12 = numArray4[num6] + (index5 - index3) * num9;
                    double num13 = numArray5[num6] + (index5 - index3) * num10;
                    for (int index7 = index5; index7 < index6; ++index7) {
                        num11 += num8;
                        num12 += num9;
                        num13 += num10;
                        numArray[num1] = (byte)(num11 * (double)byte.MaxValue + 0.5);
                        numArray[num2] = (byte)(num12 * (double)byte.MaxValue + 0.5);
                        numArray[num3] = (byte)(num13 * (double)byte.MaxValue + 0.5);
                        // Flat byte offset (row × width + column) × 4, which lands on the pixel
                        // whichever bitmap kind was chosen.
                        Buffer.BlockCopy((Array)numArray, 0, numArray6, (containerToken3 * width + index7) * 4, 4);
                    }
                }
            }
        }
    }
}
