/*
 * Rasterizes PDF shadings into pixel bitmaps by mapping each device pixel back into shading space.
 * Function-based shadings (DeployMethod) evaluate the shading once per pixel. Axial shadings
 * (IncreaseDomain) and radial shadings (LoadAddin) first build a 256-entry colour table across the
 * Domain, then turn each pixel into a table index. Triangle meshes (RegisterDisk for free-form,
 * NavigateXmlFile for lattice) read vertices through a DialogContext and fill each triangle with
 * ClearBitmap, which gets edge crossings from DeployDatabase. Each method has overloads for
 * int-row strips, byte-row strips and flat surfaces. All state is local to one call.
 */
using System;
using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System.Security;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Renders PDF shadings into rendering surfaces
    /// </summary>
    internal class EditorFactory
    {
        /// <summary>
        /// Size of the colour tables built by the axial and radial renderers, and the first index
        /// past their end. Methods whose first parameter is also named uriToken hide this constant,
        /// so they must write EditorFactory.uriToken to reach it. The literal 256 used for table
        /// sizes and bounds elsewhere must stay equal to it.
        /// </summary>
        internal const int uriToken = 256;

        #region Secondary methods
        /// <summary>
        /// Builds the matrix that takes a device pixel back to the shading's own coordinates. It
        /// reads the optional six-number Matrix entry of the shading dictionary, falling back to a
        /// default-constructed matrix. It then inverts new matrices built from both the device
        /// matrix userDataEnabled and the shading matrix, and combines the two inverses.
        /// Function-based renderers then need one TransformPoint per pixel before comparing the
        /// result with the Domain rectangle.
        /// </summary>
        private static PdfMatrix IncreaseFunction(GraphicShading uriToken, PdfMatrix userDataEnabled)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // When the Matrix entry is missing or is not an array, the default matrix stays in
            // place. Elements are read by position 0 to 5 in PDF matrix order.
            PdfCosArray matrixArray = uriToken.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null) {
                shadingMatrix = new PdfMatrix(
                  matrixArray.GetElementAsNumber(0),
                  matrixArray.GetElementAsNumber(1),
                  matrixArray.GetElementAsNumber(2),
                  matrixArray.GetElementAsNumber(3),
                  matrixArray.GetElementAsNumber(4),
                  matrixArray.GetElementAsNumber(5));
            }

            // Invert works on a new PdfMatrix built from the caller's matrix, not on the caller's
            // matrix itself.
            PdfMatrix inverse = new PdfMatrix(userDataEnabled);
            inverse.Invert();

            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();

            // Folds both inverses into one matrix, so each pixel is transformed once instead of
            // twice.
            inverse.Multiply(shadingInverse, true);

            return inverse;
        }

        /// <summary>
        /// Computes where scanline row uriToken crosses the edge from (userDataEnabled, childPath)
        /// to (currentGenerator, lastMessage), and writes that x into lockHandle. The row must lie
        /// in the half-open range from the lower y up to, but not including, the higher y. Because
        /// of this, a scanline through a vertex in the middle of a triangle is counted by only one
        /// of the two edges meeting there. Example: for edge (0,0) to (10,10) and row 5, x = 0 + 10
        /// * 5 / 10 = 5.
        /// </summary>
        private static bool DeployDatabase(int uriToken, double userDataEnabled, double childPath, double currentGenerator, double lastMessage, ref double lockHandle)
        {
            // Equal y values mean a horizontal edge, which gives no crossing. Returning here also
            // keeps the interpolation below from dividing by zero.
            if (childPath == lastMessage) {
                return false;
            }

            // Either endpoint may be the upper one, so the range test is written for both orders.
            // lockHandle is left unchanged whenever the method returns false.
            if (childPath < lastMessage) {
                if (uriToken < childPath || uriToken >= lastMessage) {
                    return false;
                }
            } else {
                if (uriToken < lastMessage || uriToken >= childPath) {
                    return false;
                }
            }

            // Linear interpolation of x by how far the row lies between the two endpoint y values.
            // The edge (4,10) to (8,20) crossed at row 15 gives 4 + 4 * 5 / 10 = 6.
            lockHandle = userDataEnabled + (currentGenerator - userDataEnabled) * (uriToken - childPath) / (lastMessage - childPath);

            return true;
        }
        #endregion

        #region Strip surface methods

        /// <summary>
        /// Renders a function-based shading into a strip surface whose bitmap is an array of int
        /// rows. Each pixel (i, j) is mapped back through the matrix from IncreaseFunction. Points
        /// outside the Domain rectangle are skipped and keep their current content. Other points
        /// are evaluated with CalculateColor, converted to RGB with lastMessage passed through, and
        /// stored as a packed int whose top byte is currentGenerator.
        /// </summary>
        internal static void DeployMethod(GraphicShading uriToken, PdfStripRenderingSurface<int> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfMatrix inverse = IncreaseFunction(uriToken, childPath);
            if (inverse == null) {
                return;
            }

            // Domain defaults to [0 1 0 1] when absent. A Domain array with fewer than four
            // numbers makes the method draw nothing.
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            // position and rgb are allocated once and reused for every pixel. position carries the
            // two shading-space coordinates into CalculateColor.
            double[] position = new double[2];
            double[] components;

            byte[] rgb = new byte[4];
            // The opacity is kept in rgb[3]. The byte overloads copy all four bytes, so it becomes
            // their alpha byte. This overload builds its int from currentGenerator directly.
            rgb[3] = (byte)currentGenerator;

            int[][] value = userDataEnabled.Bitmap;

            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    double x = i;
                    double y = j;
                    // The integer pixel coordinates are transformed as they are, without a
                    // half-pixel offset.
                    inverse.TransformPoint(ref x, ref y);

                    // The bounds are inclusive, so a point exactly on the Domain edge is still
                    // painted.
                    if (x < xMin || x > xMax || y < yMin || y > yMax) {
                        continue;
                    }

                    position[0] = x;
                    position[1] = y;
                    components = uriToken.CalculateColor(position);

                    uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);

                    // Packs alpha, red, green and blue from the high byte down. Alpha 255 with rgb
                    // (255, 128, 0) gives the bit pattern 0xFFFF8000. Any alpha of 128 or more
                    // makes the int negative, with the same bits.
                    value[j][i] = (currentGenerator << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel evaluation as the int-row overload, but each row is a byte array holding
        /// four bytes per pixel.
        /// </summary>
        internal static void DeployMethod(GraphicShading uriToken, PdfStripRenderingSurface<byte> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfMatrix inverse = IncreaseFunction(uriToken, childPath);
            if (inverse == null) {
                return;
            }

            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            double[] position = new double[2];
            double[] components;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)currentGenerator;

            byte[][] value = userDataEnabled.Bitmap;

            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    double x = i;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax) {
                        continue;
                    }

                    position[0] = x;
                    position[1] = y;
                    components = uriToken.CalculateColor(position);

                    uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);

                    // Copies the converted colour and the opacity in rgb[3] to byte offset i * 4
                    // of row j, so bytes are stored red, green, blue, alpha.
                    Buffer.BlockCopy(rgb, 0, value[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders an axial shading into int-row strips. Coords gives the axis from (x0, y0) to
        /// (x1, y1), and Domain gives the parameter range, 0 to 1 by default. Colours for 256
        /// evenly spaced parameter values are computed once. Each pixel's projection onto the axis
        /// then picks a table entry. Extend decides whether pixels before the start or after the
        /// end take the first or last entry, or stay unpainted.
        /// </summary>
        internal static void IncreaseDomain(GraphicShading uriToken, PdfStripRenderingSurface<int> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfCosArray coords = uriToken.CosShading[PdfNames.Coords] as PdfCosArray;
            // A missing Coords array, or one with fewer than four numbers, leaves the surface
            // untouched.
            if (coords == null || coords.Length < 4) {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                // A Domain with fewer than two elements keeps the 0 to 1 default.
                if (domain.Length > 1) {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared axis length, used as the divisor of the projection below. For dx = 100 and
            // dy = 0 it is 10000.
            double lengthSquared = dx * dx + dy * dy;

            // Pixels are mapped back through the inverse of the device matrix alone.
            PdfMatrix inverse = new PdfMatrix(childPath);
            inverse.Invert();

            int[][] value = userDataEnabled.Bitmap;

            // Byte positions inside each int pixel: blue at byte 0 up to alpha at byte 3. On a
            // little-endian machine this reads back as the same packed alpha-red-green-blue int
            // that the function-based renderer writes.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;


            double[] position = new double[1];
            double[] components;
            // 256 entries of four bytes each. Entry k holds the colour for domainStart +
            // (domainEnd - domainStart) * k / 256. With a 0 to 1 Domain, entry 128 is the colour
            // at 0.5 and entry 255 the colour at about 0.996.
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int k = 0; k < EditorFactory.uriToken; k++) {
                position[0] = (domainEnd - domainStart) * k / 256.0 + domainStart;
                components = uriToken.CalculateColor(position);
                uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);
                colorTable[4 * k + alphaIndex] = (byte)currentGenerator;
                colorTable[4 * k + redIndex] = rgb[0];
                colorTable[4 * k + greenIndex] = rgb[1];
                colorTable[4 * k + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    double x = i;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);

                    // Projects the pixel onto the axis. The dot product with the axis direction,
                    // divided by the squared length, is 0 at the start point and 1 at the end
                    // point; it is then scaled by 255 and truncated. Example: axis (0,0) to
                    // (100,0), pixel mapped to (50, 7): 50 * 100 / 10000 = 0.5, giving index 127.
                    // The cast truncates toward zero, so values between -1/255 and 0 give index 0
                    // rather than taking the negative branch.
                    int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    // Before the start point, the pixel is drawn with the first entry only when
                    // Extend[0] is set; otherwise it keeps its current content.
                    if (colorIndex < 0) {
                        if (!uriToken.Extend[0]) {
                            continue;
                        }

                        colorIndex = 0;
                    } else if (colorIndex >= EditorFactory.uriToken) {
                        if (!uriToken.Extend[1]) {
                            continue;
                        }

                        colorIndex = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so i * 4 is the start of int i in row j.
                    // One table entry fills exactly one pixel.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, value[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the axial renderer. The algorithm is the same as the int-row one;
        /// only the table byte order differs, with red first and alpha last.
        /// </summary>
        internal static void IncreaseDomain(GraphicShading uriToken, PdfStripRenderingSurface<byte> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfCosArray coords = uriToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4) {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(childPath);
            inverse.Invert();

            // Byte rows store each pixel as red, green, blue, alpha, so the table is filled in
            // that order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] value = userDataEnabled.Bitmap;

            double[] position = new double[1];
            double[] components;
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int k = 0; k < EditorFactory.uriToken; k++) {
                position[0] = (domainEnd - domainStart) * k / 256.0 + domainStart;
                components = uriToken.CalculateColor(position);
                uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);
                colorTable[4 * k + alphaIndex] = (byte)currentGenerator;
                colorTable[4 * k + redIndex] = rgb[0];
                colorTable[4 * k + greenIndex] = rgb[1];
                colorTable[4 * k + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    double x = i;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);

                    // Same projection as the int-row overload. Index 255 is reached at the end
                    // point, and any index from 256 up takes the Extend[1] path.
                    int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (colorIndex < 0) {
                        if (!uriToken.Extend[0]) {
                            continue;
                        }

                        colorIndex = 0;
                    } else if (colorIndex >= EditorFactory.uriToken) {
                        if (!uriToken.Extend[1]) {
                            continue;
                        }

                        colorIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, colorIndex * 4, value[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a radial shading into int-row strips. Coords holds the start circle (x0, y0, r0)
        /// and the end circle (x1, y1, r1). For each pixel, the code solves for the parameter t at
        /// which the interpolated circle passes through that pixel, then picks one root. t * 255
        /// indexes a 256-entry colour table built across the Domain, as in the axial renderer.
        /// </summary>
        internal static void LoadAddin(GraphicShading uriToken, PdfStripRenderingSurface<int> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfCosArray coords = uriToken.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are required; with fewer, or no Coords array, nothing is drawn.
            if (coords == null || coords.Length < 6) {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic in t that comes from |p - c(t)| = r(t), where
            // centre and radius are interpolated between the two circles. It is the squared centre
            // distance minus the squared radius difference. It is zero when one circle touches the
            // other from inside, and negative when one lies strictly inside the other, as with
            // concentric circles.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            PdfMatrix inverse = new PdfMatrix(childPath);
            inverse.Invert();

            // backward is set when the end circle is smaller and lies inside the start circle; the
            // smaller root is then preferred below. The centre distance is truncated to an int
            // before the comparison. So a distance of 5.5 against a radius difference of 5.2 is
            // tested as 5 < 5.2 and counts as inside.
            bool backward = false;
            if (r0 > r1) {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) {
                    backward = true;
                }
            }

            // Int-row byte positions, as in the axial renderer: blue at byte 0, alpha at byte 3.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            int[][] value = userDataEnabled.Bitmap;

            double[] position = new double[1];
            double[] components;
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];
            // Builds the same 256-entry table as the axial renderer, here indexed by l.
            for (int l = 0; l < EditorFactory.uriToken; l++) {
                position[0] = (domainEnd - domainStart) * l / 256.0 + domainStart;
                components = uriToken.CalculateColor(position);
                uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);
                colorTable[4 * l + alphaIndex] = (byte)currentGenerator;
                colorTable[4 * l + redIndex] = rgb[0];
                colorTable[4 * l + greenIndex] = rgb[1];
                colorTable[4 * l + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    double x = i;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);

                    // Linear and constant coefficients for this pixel: B = -2((p - c0)·(c1 - c0) +
                    // r0(r1 - r0)) and C = |p - c0|^2 - r0^2.
                    double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    int colorIndex;

                    // With a zero leading coefficient the equation is linear, so t = -C / B.
                    if (quadA == 0) {
                        t = -quadC / quadB;
                    } else {
                        // A negative discriminant means no circle of the family passes through
                        // this point, so the pixel stays unpainted. Example: concentric circles at
                        // (0,0) with r0 = 0 and r1 = 100, pixel mapped to (50,0). Then A = -10000,
                        // B = 0, C = 2500, the discriminant is 100000000 and the root is 10000.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0) {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double t1;
                        double t2;
                        // t1 always gets the smaller root and t2 the larger. The formulas swap
                        // when A is negative because dividing by a negative 2A reverses their
                        // order. In the example, A < 0 gives t2 = -10000 / -20000 = 0.5 and t1 =
                        // -0.5.
                        if (quadA > 0) {
                            t1 = (-quadB - root) / (2 * quadA);
                            t2 = (-quadB + root) / (2 * quadA);
                        } else {
                            t2 = (-quadB - root) / (2 * quadA);
                            t1 = (-quadB + root) / (2 * quadA);
                        }

                        // Normally the larger root t2 is used, which paints the circle with the
                        // larger t on top. It falls back to t1 only when t2 exceeds 1 without
                        // Extend[1]. In the backward case, t1 is used unless it is negative
                        // without Extend[0]. In the example, t2 = 0.5 is kept.
                        if (backward) {
                            if (t1 >= 0 || uriToken.Extend[0]) {
                                t = t1;
                            } else {
                                t = t2;
                            }
                        } else {
                            if (t2 <= 1 || uriToken.Extend[1]) {
                                t = t2;
                            } else {
                                t = t1;
                            }
                        }

                        // A negative interpolated radius is not a real circle, so the pixel is
                        // skipped. In the example the radius is 0 + 0.5 * 100 = 50, so the pixel
                        // is drawn.
                        if (r0 + t * (r1 - r0) < 0) {
                            continue;
                        }
                    }

                    // Truncates t into a table index, so t = 0.5 gives 127. The Extend clamping
                    // then works as in the axial renderer, written as two separate tests.
                    colorIndex = (int)(t * 255);
                    if (colorIndex < 0) {
                        if (!uriToken.Extend[0]) {
                            continue;
                        }
                        colorIndex = 0;
                    }

                    if (colorIndex >= EditorFactory.uriToken) {
                        if (!uriToken.Extend[1]) {
                            continue;
                        }
                        colorIndex = 255;
                    }

                    // Copies the chosen table entry into the pixel's four bytes of row j.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, value[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row radial renderer. Root solving and root choice match the int-row overload; the
        /// table is written red, green, blue, alpha.
        /// </summary>
        internal static void LoadAddin(GraphicShading uriToken, PdfStripRenderingSurface<byte> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfCosArray coords = uriToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            PdfMatrix inverse = new PdfMatrix(childPath);
            inverse.Invert();

            bool backward = false;
            if (r0 > r1) {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) {
                    backward = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] value = userDataEnabled.Bitmap;

            double[] position = new double[1];
            double[] colorComponents;
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int l = 0; l < EditorFactory.uriToken; l++) {
                position[0] = (domainEnd - domainStart) * l / 256.0 + domainStart;
                colorComponents = uriToken.CalculateColor(position);
                uriToken.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, lastMessage);
                colorTable[4 * l + alphaIndex] = (byte)currentGenerator;
                colorTable[4 * l + redIndex] = rgb[0];
                colorTable[4 * l + greenIndex] = rgb[1];
                colorTable[4 * l + blueIndex] = rgb[2];
            }

            for (int j = 0; j < height; j++) {
                for (int i = 0; i < width; i++) {
                    double x = i;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);

                    // Per-pixel coefficients, the same as in the int-row overload.
                    double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    int colorIndex;

                    if (quadA == 0) {
                        t = -quadC / quadB;
                    } else {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0) {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double t1;
                        double t2;
                        if (quadA > 0) {
                            t1 = (-quadB - root) / (2 * quadA);
                            t2 = (-quadB + root) / (2 * quadA);
                        } else {
                            t2 = (-quadB - root) / (2 * quadA);
                            t1 = (-quadB + root) / (2 * quadA);
                        }

                        // Same root choice: t1 when backward unless it is negative without
                        // Extend[0], otherwise t2 unless it exceeds 1 without Extend[1].
                        if (backward) {
                            if (t1 >= 0 || uriToken.Extend[0]) {
                                t = t1;
                            } else {
                                t = t2;
                            }
                        } else {
                            if (t2 <= 1 || uriToken.Extend[1]) {
                                t = t2;
                            } else {
                                t = t1;
                            }
                        }

                        if (r0 + t * (r1 - r0) < 0) {
                            continue;
                        }
                    }

                    // Index from t, with the same Extend clamping at both ends.
                    colorIndex = (int)(t * 255);
                    if (colorIndex < 0) {
                        if (!uriToken.Extend[0]) {
                            continue;
                        }
                        colorIndex = 0;
                    }

                    if (colorIndex >= EditorFactory.uriToken) {
                        if (!uriToken.Extend[1]) {
                            continue;
                        }
                        colorIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, colorIndex * 4, value[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading into the surface
        /// </summary>
        /// <param name="uriToken">The shading</param>
        /// <param name="userDataEnabled">The surface</param>
        /// <param name="childPath">The transformation matrix</param>
        /// <param name="currentGenerator">The opacity value</param>
        /// <param name="lastMessage">The value passed on to color conversion</param>
        internal static void RegisterDisk(GraphicShading uriToken, PdfStripRenderingSurface<int> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            // IncreaseNode must succeed before any vertex is read from the context. If it fails,
            // nothing is drawn.
            DialogContext context = new DialogContext();
            if (!context.IncreaseNode(uriToken)) {
                return;
            }

            // Three slots for the current triangle. They are rotated by reference, so after every
            // step they hold three distinct objects.
            MenuItemList[] vertices = new[] { new MenuItemList(), new MenuItemList(), new MenuItemList() };

            // Reads vertices until the context's RegisterCommand property turns true, and draws
            // one triangle per pass.
            while (!context.RegisterCommand) {
                MenuItemList vertex = new MenuItemList();
                // OrderAction receives the vertex to fill, the device matrix and lastMessage, and
                // returns the flag that decides how the vertex joins the previous triangle.
                int flag = context.OrderAction(vertex, childPath, lastMessage);
                // Flag 0 starts a fresh triangle. The vertex just read becomes vertices[0], and
                // two more are read into the objects already in slots 1 and 2.
                if (flag == 0) {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++) {
                        context.OrderAction(vertices[i], childPath, lastMessage);
                    }
                } else {
                    // Any other flag shares an edge with the previous triangle, and the new vertex
                    // becomes the third corner. Flag 1 keeps the old vertices 1 and 2; other
                    // values keep old vertices 0 and 2. Example: previous triangle A, B, C and new
                    // vertex D give B, C, D for flag 1 and A, C, D for flag 2.
                    if (flag == 1) {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                // The triangle is drawn after the slots are updated, so each vertex read completes
                // one triangle.
                ClearBitmap(userDataEnabled, currentGenerator, vertices);
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading into the surface
        /// </summary>
        /// <param name="uriToken">The shading</param>
        /// <param name="userDataEnabled">The surface</param>
        /// <param name="childPath">The transformation matrix</param>
        /// <param name="currentGenerator">The opacity value</param>
        /// <param name="lastMessage">The value passed on to color conversion</param>
        internal static void RegisterDisk(GraphicShading uriToken, PdfStripRenderingSurface<byte> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            // Byte-row free-form reader. The vertex rotation is the same; only the fill target
            // differs.
            DialogContext context = new DialogContext();
            if (!context.IncreaseNode(uriToken)) {
                return;
            }

            MenuItemList[] vertices = new[] { new MenuItemList(), new MenuItemList(), new MenuItemList() };

            while (!context.RegisterCommand) {
                MenuItemList vertex = new MenuItemList();
                int flag = context.OrderAction(vertex, childPath, lastMessage);
                if (flag == 0) {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++) {
                        context.OrderAction(vertices[i], childPath, lastMessage);
                    }
                } else {
                    if (flag == 1) {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                ClearBitmap(userDataEnabled, currentGenerator, vertices);
            }
        }

        /// <summary>
        /// Renders a lattice-form triangle mesh shading into the surface
        /// </summary>
        /// <param name="uriToken">The shading</param>
        /// <param name="userDataEnabled">The surface</param>
        /// <param name="childPath">The transformation matrix</param>
        /// <param name="currentGenerator">The opacity value</param>
        /// <param name="lastMessage">The value passed on to color conversion</param>
        internal static void NavigateXmlFile(GraphicShading uriToken, PdfStripRenderingSurface<int> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            // VerticesPerRow defaults to 0 when absent. A lattice needs at least two vertices per
            // row to form a cell, so smaller values draw nothing.
            int verticesPerRow = (int)uriToken.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2) {
                return;
            }

            DialogContext context = new DialogContext();
            if (!context.IncreaseNode(uriToken)) {
                return;
            }

            // Two rows of storage used in turn: slots 0 to verticesPerRow - 1, and verticesPerRow
            // to 2 * verticesPerRow - 1.
            MenuItemList[] vertices = new MenuItemList[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) {
                vertices[i] = new MenuItemList();
            }

            // CloseMethod fills verticesPerRow slots starting at the given offset. A false result
            // ends drawing, so failing on the first row draws nothing.
            if (!context.CloseMethod(vertices, 0, verticesPerRow, childPath, lastMessage)) {
                return;
            }

            int current = 0;
            int currentRow, nextRow;
            // The loop ends only when CloseMethod returns false for the next row. current toggles
            // between 0 and 1, so each new row overwrites the half that held the row before last.
            // Example with verticesPerRow = 3: the first row goes into slots 0-2 and the second
            // into 3-5. After the toggle, slots 3-5 are the current row and the third row goes
            // into 0-2.
            while (true) {
                currentRow = current * verticesPerRow;
                nextRow = (1 - current) * verticesPerRow;
                if (!context.CloseMethod(vertices, nextRow, verticesPerRow, childPath, lastMessage)) {
                    return;
                }

                MenuItemList[] triangle = new MenuItemList[3];
                // Each cell between columns j - 1 and j of the two rows is split along the
                // diagonal from current column j to next column j - 1. One triangle adds current
                // column j - 1, the other next column j. With rows in slots 0-2 and 3-5, j = 1
                // draws slots (1, 3, 0) and (1, 3, 4).
                for (int j = 1; j < verticesPerRow; j++) {
                    triangle[0] = vertices[currentRow + j];
                    triangle[1] = vertices[nextRow + j - 1];
                    triangle[2] = vertices[currentRow + j - 1];
                    // ClearBitmap only reads the triangle array during the call, so the same array
                    // can be refilled for the second triangle.
                    ClearBitmap(userDataEnabled, currentGenerator, triangle);
                    triangle[2] = vertices[nextRow + j];
                    ClearBitmap(userDataEnabled, currentGenerator, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Renders a lattice-form triangle mesh shading into the surface
        /// </summary>
        /// <param name="uriToken">The shading</param>
        /// <param name="userDataEnabled">The surface</param>
        /// <param name="childPath">The transformation matrix</param>
        /// <param name="currentGenerator">The opacity value</param>
        /// <param name="lastMessage">The value passed on to color conversion</param>
        internal static void NavigateXmlFile(GraphicShading uriToken, PdfStripRenderingSurface<byte> userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            // Byte-row lattice reader; the row handling is identical.
            int verticesPerRow = (int)uriToken.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2) {
                return;
            }

            DialogContext context = new DialogContext();
            if (!context.IncreaseNode(uriToken)) {
                return;
            }

            MenuItemList[] vertices = new MenuItemList[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) {
                vertices[i] = new MenuItemList();
            }

            if (!context.CloseMethod(vertices, 0, verticesPerRow, childPath, lastMessage)) {
                return;
            }

            int current = 0;
            int currentRow, nextRow;
            while (true) {
                currentRow = current * verticesPerRow;
                nextRow = (1 - current) * verticesPerRow;
                if (!context.CloseMethod(vertices, nextRow, verticesPerRow, childPath, lastMessage)) {
                    return;
                }

                MenuItemList[] triangle = new MenuItemList[3];
                for (int j = 1; j < verticesPerRow; j++) {
                    triangle[0] = vertices[currentRow + j];
                    triangle[1] = vertices[nextRow + j - 1];
                    triangle[2] = vertices[currentRow + j - 1];
                    ClearBitmap(userDataEnabled, currentGenerator, triangle);
                    triangle[2] = vertices[nextRow + j];
                    ClearBitmap(userDataEnabled, currentGenerator, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Fills one triangle into int-row strips with smooth colour. For each scanline,
        /// DeployDatabase finds the two edge crossings, vertex colours are interpolated along those
        /// edges, and the colour is stepped linearly across the span between them. MenuItemList
        /// fields are used as x (uriToken), y (userDataEnabled), and red, green and blue
        /// (childPath, currentGenerator, lastMessage). Colours are scaled by 255 and rounded into
        /// bytes. userDataEnabled here is the opacity.
        /// </summary>
        private static void ClearBitmap(PdfStripRenderingSurface<int> uriToken, int userDataEnabled, MenuItemList[] childPath)
        {
            double minY = childPath[0].userDataEnabled;
            double maxY = childPath[0].userDataEnabled;

            for (int i = 1; i < 3; i++) {
                if (minY > childPath[i].userDataEnabled) {
                    minY = childPath[i].userDataEnabled;
                }

                if (maxY < childPath[i].userDataEnabled) {
                    maxY = childPath[i].userDataEnabled;
                }
            }

            // If all three vertices share one y value, the triangle has no rows to fill.
            if (minY == maxY) {
                return;
            }

            // Rows run from the floor of the lowest vertex y to the ceiling of the highest,
            // clamped to 0 and height - 1. For y values 2.4 and 7.6, rows 2 to 8 are visited.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0) {
                startY = 0;
            }

            int width = uriToken.Width;
            int height = uriToken.Height;

            byte[] color = new byte[4];

            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] value = uriToken.Bitmap;

            color[alphaIndex] = (byte)userDataEnabled;

            // Clamps endY so that value[row] stays inside the bitmap.
            if (endY >= height) {
                endY = height - 1;
            }

            for (int row = startY; row <= endY; row++) {
                int count = 0;
                for (int j = 0; j < 3; j++) {
                    MenuItemList vertex = childPath[j];
                    MenuItemList vertex2 = childPath[(j + 1) % 3];
                    // Walks the edges 0-1, 1-2 and 2-0. For each crossing, colour is interpolated
                    // by the same fraction as x, so a row halfway between the endpoint y values
                    // gets the average of their colours.
                    if (DeployDatabase(row, vertex.uriToken, vertex.userDataEnabled, vertex2.uriToken, vertex2.userDataEnabled, ref xs[count])) {
                        reds[count] = vertex.childPath + (vertex2.childPath - vertex.childPath) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        greens[count] = vertex.currentGenerator + (vertex2.currentGenerator - vertex.currentGenerator) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        blues[count] = vertex.lastMessage + (vertex2.lastMessage - vertex.lastMessage) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        count++;
                    }
                }

                // Any row with other than two crossings is skipped, for example a row touching
                // only the top vertex.
                if (count != 2) {
                    continue;
                }

                int start;
                int end;
                int index;
                int index2;
                // Orders the crossings from left to right and records which colour belongs to
                // which end. Floor and ceiling widen the span to whole pixels, so crossings at 3.2
                // and 9.7 give start 3 and end 10.
                if (xs[0] < xs[1]) {
                    start = (int)Math.Floor(xs[0]);
                    end = (int)Math.Ceiling(xs[1]);
                    index = 0;
                    index2 = 1;
                } else {
                    start = (int)Math.Floor(xs[1]);
                    end = (int)Math.Ceiling(xs[0]);
                    index = 1;
                    index2 = 0;
                }

                // from and to clip the span to the row. start and end stay unclipped, so the
                // colour steps match those of the full span.
                int from = start;
                int to = end;
                if (from < 0) {
                    from = 0;
                }

                if (to > width) {
                    to = width;
                }

                // Colour change per pixel across the unclipped span. For red going from 0.0 to 1.0
                // with start 3 and end 10, redStep is 1/7.
                double redStep = (reds[index2] - reds[index]) / (end - start);
                double greenStep = (greens[index2] - greens[index]) / (end - start);
                double blueStep = (blues[index2] - blues[index]) / (end - start);

                // Advances the starting colour past any pixels clipped off on the left, so a span
                // starting at -5 begins five steps in.
                double red = reds[index] + (from - start) * redStep;
                double green = greens[index] + (from - start) * greenStep;
                double blue = blues[index] + (from - start) * blueStep;

                // Colour is advanced before each write, so pixel from gets the value one step past
                // the left end. Each channel is scaled and rounded: 0.5 becomes 127.5 + 0.5,
                // truncated to 128.
                for (int i = from; i < to; i++) {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    color[redIndex] = (byte)(red * 255.0 + 0.5);
                    color[greenIndex] = (byte)(green * 255.0 + 0.5);
                    color[blueIndex] = (byte)(blue * 255.0 + 0.5);

                    // Writes the four colour bytes at byte offset i * 4 of the int row, blue first
                    // and alpha last.
                    Buffer.BlockCopy(color, 0, value[row], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row triangle fill. The scanline steps are the same as the int-row version; pixels
        /// are written red, green, blue, alpha into byte rows.
        /// </summary>
        private static void ClearBitmap(PdfStripRenderingSurface<byte> uriToken, int userDataEnabled, MenuItemList[] childPath)
        {
            double minY = childPath[0].userDataEnabled;
            double maxY = childPath[0].userDataEnabled;

            for (int i = 1; i < 3; i++) {
                if (minY > childPath[i].userDataEnabled) {
                    minY = childPath[i].userDataEnabled;
                }

                if (maxY < childPath[i].userDataEnabled) {
                    maxY = childPath[i].userDataEnabled;
                }
            }

            if (minY == maxY) {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0) {
                startY = 0;
            }

            int width = uriToken.Width;
            int height = uriToken.Height;

            byte[] color = new byte[4];

            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            // Byte rows take red at byte 0 and alpha at byte 3 of each pixel.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] value = uriToken.Bitmap;

            color[alphaIndex] = (byte)userDataEnabled;

            if (endY >= height) {
                endY = height - 1;
            }

            for (int row = startY; row <= endY; row++) {
                int count = 0;
                for (int j = 0; j < 3; j++) {
                    MenuItemList vertex = childPath[j];
                    MenuItemList vertex2 = childPath[(j + 1) % 3];
                    if (DeployDatabase(row, vertex.uriToken, vertex.userDataEnabled, vertex2.uriToken, vertex2.userDataEnabled, ref xs[count])) {
                        reds[count] = vertex.childPath + (vertex2.childPath - vertex.childPath) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        greens[count] = vertex.currentGenerator + (vertex2.currentGenerator - vertex.currentGenerator) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        blues[count] = vertex.lastMessage + (vertex2.lastMessage - vertex.lastMessage) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        count++;
                    }
                }

                if (count != 2) {
                    continue;
                }

                int start;
                int end;
                int index;
                int index2;
                if (xs[0] < xs[1]) {
                    start = (int)Math.Floor(xs[0]);
                    end = (int)Math.Ceiling(xs[1]);
                    index = 0;
                    index2 = 1;
                } else {
                    start = (int)Math.Floor(xs[1]);
                    end = (int)Math.Ceiling(xs[0]);
                    index = 1;
                    index2 = 0;
                }

                int from = start;
                int to = end;
                if (from < 0) {
                    from = 0;
                }

                if (to > width) {
                    to = width;
                }

                double redStep = (reds[index2] - reds[index]) / (end - start);
                double greenStep = (greens[index2] - greens[index]) / (end - start);
                double blueStep = (blues[index2] - blues[index]) / (end - start);

                double red = reds[index] + (from - start) * redStep;
                double green = greens[index] + (from - start) * greenStep;
                double blue = blues[index] + (from - start) * blueStep;

                for (int i = from; i < to; i++) {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    color[redIndex] = (byte)(red * 255.0 + 0.5);
                    color[greenIndex] = (byte)(green * 255.0 + 0.5);
                    color[blueIndex] = (byte)(blue * 255.0 + 0.5);

                    Buffer.BlockCopy(color, 0, value[row], i * 4, 4);
                }
            }
        }

        #endregion

        #region Surface methods
        /// <summary>
        /// Flat-surface version of the function-based renderer. The bitmap is one array, so the
        /// surface's runtime type picks the branch. An int surface gets packed ints at j * width +
        /// i, and a byte surface gets four bytes at (j * width + i) * 4. Any other surface type is
        /// left untouched.
        /// </summary>
        internal static void DeployMethod(GraphicShading uriToken, PdfRenderingSurface userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfMatrix inverse = IncreaseFunction(uriToken, childPath);
            if (inverse == null) {
                return;
            }

            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            double[] position = new double[2];
            double[] components;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)currentGenerator;

            // width is the row stride in both flat layouts.
            PdfIntRenderingSurface intSurface = userDataEnabled as PdfIntRenderingSurface;
            if (intSurface != null) {
                int[] value = intSurface.Bitmap;
                for (int j = 0; j < height; j++) {
                    for (int i = 0; i < width; i++) {
                        double x = i;
                        double y = j;
                        inverse.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax) {
                            continue;
                        }

                        position[0] = x;
                        position[1] = y;
                        components = uriToken.CalculateColor(position);
                        uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);
                        // Packed as in the strip version. With width 100, pixel (3, 2) goes to
                        // index 203.
                        value[j * width + i] = (currentGenerator << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }

                // Returns so that the byte-surface branch is not tried for an int surface.
                return;
            }

            PdfByteRenderingSurface byteSurface = userDataEnabled as PdfByteRenderingSurface;
            if (byteSurface != null) {
                byte[] value = byteSurface.Bitmap;
                for (int j = 0; j < height; j++) {
                    for (int i = 0; i < width; i++) {
                        double x = i;
                        double y = j;
                        inverse.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax) {
                            continue;
                        }

                        position[0] = x;
                        position[1] = y;
                        components = uriToken.CalculateColor(position);
                        uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);
                        // Byte offset (j * width + i) * 4: with width 100, pixel (3, 2) starts at
                        // byte 812.
                        Buffer.BlockCopy(rgb, 0, value, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface axial renderer. The table byte order is chosen from the surface type.
        /// Buffer.BlockCopy writes into either flat array through the common Array type using byte
        /// offsets, so one loop serves both layouts.
        /// </summary>
        internal static void IncreaseDomain(GraphicShading uriToken, PdfRenderingSurface userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfCosArray coords = uriToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4) {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(childPath);
            inverse.Invert();

            // value stays null for surface types other than int and byte, and then nothing is
            // drawn.
            Array value = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = userDataEnabled as PdfIntRenderingSurface;
            if (intSurface != null) {
                value = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            } else {
                PdfByteRenderingSurface byteSurface = userDataEnabled as PdfByteRenderingSurface;
                if (byteSurface != null) {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    value = byteSurface.Bitmap;
                }
            }

            if (value != null) {
                double[] position = new double[1];
                double[] components;
                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];
                // Same 256-entry table over the Domain as the strip versions, in the byte order
                // chosen above.
                for (int k = 0; k < EditorFactory.uriToken; k++) {
                    position[0] = (domainEnd - domainStart) * k / 256.0 + domainStart;
                    components = uriToken.CalculateColor(position);
                    uriToken.ColorSpace.ConvertToRgb(components, 0, rgb, 0, lastMessage);
                    colorTable[4 * k + alphaIndex] = (byte)currentGenerator;
                    colorTable[4 * k + redIndex] = rgb[0];
                    colorTable[4 * k + greenIndex] = rgb[1];
                    colorTable[4 * k + blueIndex] = rgb[2];
                }

                for (int j = 0; j < height; j++) {
                    for (int i = 0; i < width; i++) {
                        double x = i;
                        double y = j;
                        inverse.TransformPoint(ref x, ref y);

                        // Same projection onto the axis as the strip versions: 0 at the start
                        // point, 255 at the end point.
                        int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                        if (colorIndex < 0) {
                            if (!uriToken.Extend[0]) {
                                continue;
                            }
                            colorIndex = 0;
                        } else if (colorIndex >= 256) {
                            if (!uriToken.Extend[1]) {
                                continue;
                            }
                            colorIndex = 255;
                        }

                        // Each int is four bytes, so byte offset (j * width + i) * 4 is the start
                        // of element j * width + i for both layouts.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, value, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface radial renderer. Root solving and root choice match the strip overloads;
        /// only the target array and byte order depend on the surface type.
        /// </summary>
        internal static void LoadAddin(GraphicShading uriToken, PdfRenderingSurface userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            PdfCosArray coords = uriToken.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = uriToken.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = userDataEnabled.Width;
            int height = userDataEnabled.Height;

            PdfMatrix inverse = new PdfMatrix(childPath);
            inverse.Invert();

            // Same backward test as the strip versions, using the int-truncated centre distance.
            bool backward = false;

            if (r0 > r1) {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) {
                    backward = true;
                }
            }

            Array value = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = userDataEnabled as PdfIntRenderingSurface;
            if (intSurface != null) {
                value = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            } else {
                PdfByteRenderingSurface byteSurface = userDataEnabled as PdfByteRenderingSurface;
                if (byteSurface != null) {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    value = byteSurface.Bitmap;
                }
            }

            if (value != null) {
                double[] position = new double[1];
                double[] colorComponents;
                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];
                for (int l = 0; l < EditorFactory.uriToken; l++) {
                    position[0] = (domainEnd - domainStart) * l / 256.0 + domainStart;
                    colorComponents = uriToken.CalculateColor(position);
                    uriToken.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, lastMessage);
                    colorTable[4 * l + alphaIndex] = (byte)currentGenerator;
                    colorTable[4 * l + redIndex] = rgb[0];
                    colorTable[4 * l + greenIndex] = rgb[1];
                    colorTable[4 * l + blueIndex] = rgb[2];
                }

                for (int j = 0; j < height; j++) {
                    for (int i = 0; i < width; i++) {
                        double x = i;
                        double y = j;
                        inverse.TransformPoint(ref x, ref y);

                        double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double t;
                        int colorIndex;

                        // Linear case when the leading coefficient is zero; otherwise the
                        // quadratic is solved below.
                        if (quadA == 0) {
                            t = -quadC / quadB;
                        } else {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0) {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double t1;
                            double t2;
                            // t1 is the smaller root and t2 the larger, whatever the sign of
                            // quadA.
                            if (quadA > 0) {
                                t1 = (-quadB - root) / (2 * quadA);
                                t2 = (-quadB + root) / (2 * quadA);
                            } else {
                                t2 = (-quadB - root) / (2 * quadA);
                                t1 = (-quadB + root) / (2 * quadA);
                            }

                            // Same root choice as the strip versions: t1 when backward unless it
                            // is negative without Extend[0], otherwise t2 unless it exceeds 1
                            // without Extend[1].
                            if (backward) {
                                if (t1 >= 0 || uriToken.Extend[0]) {
                                    t = t1;
                                } else {
                                    t = t2;
                                }
                            } else {
                                if (t2 <= 1 || uriToken.Extend[1]) {
                                    t = t2;
                                } else {
                                    t = t1;
                                }
                            }

                            // Pixels whose interpolated radius is negative are left unpainted.
                            if (r0 + t * (r1 - r0) < 0) {
                                continue;
                            }
                        }

                        // t = 0.5 gives index 127. Indices below 0 or from 256 up are clamped or
                        // skipped according to Extend.
                        colorIndex = (int)(t * 255);
                        if (colorIndex < 0) {
                            if (!uriToken.Extend[0]) {
                                continue;
                            }
                            colorIndex = 0;
                        }

                        if (colorIndex >= 256) {
                            if (!uriToken.Extend[1]) {
                                continue;
                            }
                            colorIndex = 255;
                        }

                        // Writes one table entry at the pixel's byte offset in the flat bitmap.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, value, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading into the surface
        /// </summary>
        /// <param name="uriToken">The shading</param>
        /// <param name="userDataEnabled">The surface</param>
        /// <param name="childPath">The transformation matrix</param>
        /// <param name="currentGenerator">The opacity value</param>
        /// <param name="lastMessage">The value passed on to color conversion</param>
        internal static void RegisterDisk(GraphicShading uriToken, PdfRenderingSurface userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            // Flat-surface free-form reader. The vertex rotation is the same, and triangles go to
            // the flat-array ClearBitmap.
            DialogContext context = new DialogContext();
            if (!context.IncreaseNode(uriToken)) {
                return;
            }

            MenuItemList[] vertices = new[] { new MenuItemList(), new MenuItemList(), new MenuItemList() };

            while (!context.RegisterCommand) {
                MenuItemList vertex = new MenuItemList();
                int flag = context.OrderAction(vertex, childPath, lastMessage);
                if (flag == 0) {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++) {
                        context.OrderAction(vertices[i], childPath, lastMessage);
                    }
                } else {
                    if (flag == 1) {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }

                ClearBitmap(userDataEnabled, currentGenerator, vertices);
            }
        }

        /// <summary>
        /// Renders a lattice-form triangle mesh shading into the surface
        /// </summary>
        /// <param name="uriToken">The shading</param>
        /// <param name="userDataEnabled">The surface</param>
        /// <param name="childPath">The transformation matrix</param>
        /// <param name="currentGenerator">The opacity value</param>
        /// <param name="lastMessage">The value passed on to color conversion</param>
        internal static void NavigateXmlFile(GraphicShading uriToken, PdfRenderingSurface userDataEnabled, PdfMatrix childPath, int currentGenerator, int lastMessage)
        {
            // Flat-surface lattice reader. The two-row alternation and cell splitting match the
            // strip versions.
            int verticesPerRow = (int)uriToken.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2) {
                return;
            }

            DialogContext context = new DialogContext();
            if (!context.IncreaseNode(uriToken)) {
                return;
            }

            MenuItemList[] vertices = new MenuItemList[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) {
                vertices[i] = new MenuItemList();
            }

            if (!context.CloseMethod(vertices, 0, verticesPerRow, childPath, lastMessage)) {
                return;
            }

            int current = 0;
            int currentRow, nextRow;
            while (true) {
                currentRow = current * verticesPerRow;
                nextRow = (1 - current) * verticesPerRow;
                if (!context.CloseMethod(vertices, nextRow, verticesPerRow, childPath, lastMessage)) {
                    return;
                }

                MenuItemList[] triangle = new MenuItemList[3];
                for (int j = 1; j < verticesPerRow; j++) {
                    triangle[0] = vertices[currentRow + j];
                    triangle[1] = vertices[nextRow + j - 1];
                    triangle[2] = vertices[currentRow + j - 1];
                    ClearBitmap(userDataEnabled, currentGenerator, triangle);
                    triangle[2] = vertices[nextRow + j];
                    ClearBitmap(userDataEnabled, currentGenerator, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Flat-array triangle fill. The scanline steps match the strip versions; the target array
        /// and byte order are chosen from the surface type.
        /// </summary>
        private static void ClearBitmap(PdfRenderingSurface uriToken, int userDataEnabled, MenuItemList[] childPath)
        {
            double minY = childPath[0].userDataEnabled;
            double maxY = childPath[0].userDataEnabled;

            for (int i = 1; i < 3; i++) {
                if (minY > childPath[i].userDataEnabled) {
                    minY = childPath[i].userDataEnabled;
                }

                if (maxY < childPath[i].userDataEnabled) {
                    maxY = childPath[i].userDataEnabled;
                }
            }

            if (minY == maxY) {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0) {
                startY = 0;
            }

            int width = uriToken.Width;
            int height = uriToken.Height;

            byte[] color = new byte[4];

            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            // The byte order follows the surface type: blue first for int bitmaps, red first for
            // byte bitmaps. Alpha is always at byte 3.
            Array value = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = uriToken as PdfIntRenderingSurface;
            if (intSurface != null) {
                value = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            } else {
                PdfByteRenderingSurface byteSurface = uriToken as PdfByteRenderingSurface;
                if (byteSurface != null) {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    value = byteSurface.Bitmap;
                }
            }

            // Alpha is set once, because every pixel of the triangle shares the same opacity.
            color[alphaIndex] = (byte)userDataEnabled;

            if (endY >= height) {
                endY = height - 1;
            }

            for (int row = startY; row <= endY; row++) {
                int count = 0;
                for (int j = 0; j < 3; j++) {
                    MenuItemList vertex = childPath[j];
                    MenuItemList vertex2 = childPath[(j + 1) % 3];
                    if (DeployDatabase(row, vertex.uriToken, vertex.userDataEnabled, vertex2.uriToken, vertex2.userDataEnabled, ref xs[count])) {
                        reds[count] = vertex.childPath + (vertex2.childPath - vertex.childPath) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        greens[count] = vertex.currentGenerator + (vertex2.currentGenerator - vertex.currentGenerator) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        blues[count] = vertex.lastMessage + (vertex2.lastMessage - vertex.lastMessage) * (row - vertex.userDataEnabled) / (vertex2.userDataEnabled - vertex.userDataEnabled);
                        count++;
                    }
                }

                if (count != 2) {
                    continue;
                }

                int start;
                int end;
                int index;
                int index2;
                if (xs[0] < xs[1]) {
                    start = (int)Math.Floor(xs[0]);
                    end = (int)Math.Ceiling(xs[1]);
                    index = 0;
                    index2 = 1;
                } else {
                    start = (int)Math.Floor(xs[1]);
                    end = (int)Math.Ceiling(xs[0]);
                    index = 1;
                    index2 = 0;
                }

                int from = start;
                int to = end;
                if (from < 0) {
                    from = 0;
                }

                if (to > width) {
                    to = width;
                }

                double redStep = (reds[index2] - reds[index]) / (end - start);
                double greenStep = (greens[index2] - greens[index]) / (end - start);
                double blueStep = (blues[index2] - blues[index]) / (end - start);

                double red = reds[index] + (from - start) * redStep;
                double green = greens[index] + (from - start) * greenStep;
                double blue = blues[index] + (from - start) * blueStep;

                for (int i = from; i < to; i++) {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    color[redIndex] = (byte)(red * 255.0 + 0.5);
                    color[greenIndex] = (byte)(green * 255.0 + 0.5);
                    color[blueIndex] = (byte)(blue * 255.0 + 0.5);

                    // Byte offset of pixel i in this row of the flat bitmap: with width 100, row 2
                    // and i = 3 give byte 812.
                    Buffer.BlockCopy(color, 0, value, (row * width + i) * 4, 4);
                }
            }
        }
        #endregion
    }
}
