/*
 * Rasterizes PDF shadings into pixel buffers, one pixel or one triangle at a time. Function-based
 * shadings sample a colour for each pixel inside the domain. Axial and radial shadings first build
 * a 256-entry colour table, then map each pixel to a parameter t and copy the matching table
 * entry. Triangle and lattice meshes stream vertices from a DockingPaneTree and hand each triangle
 * to a shared scanline filler, which uses EditActivator to find edge crossings. Each algorithm has
 * three overloads: strip surfaces with one int[] or byte[] per row, and a flat surface whose
 * single row-major bitmap is found by type test.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Stateless holder of static rasterizers; callers pass the shading, the target surface, the
    /// device matrix, the value written into every pixel's fourth byte, and an extra integer that
    /// is only passed on to colour conversion and vertex reading.
    /// </summary>
    internal class ProjectProvider
    {
        /// <summary>
        /// Number of entries in the colour table built by the axial and radial rasterizers; each
        /// entry is 4 bytes, hence the 1024-byte tables, and parameter indices at or above this
        /// value count as past the end of the gradient.
        /// </summary>
        internal const int dataHeader = 256;

        

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space, by combining the inverse of the device matrix with the inverse of the shading's
        /// Matrix entry.
        /// </summary>
        private static PdfMatrix UncheckTeltanex(GraphicShading dataHeader, PdfMatrix wrapperSet)
        {
            // Stays default-constructed when the shading dictionary has no Matrix entry, or one
            // that is not an array.
            PdfMatrix dockingArea = new PdfMatrix();
            PdfCosArray displayDialog = dataHeader.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (displayDialog != null)
            {
                // The six array numbers are taken in order as the matrix coefficients; an array
                // shorter than six is not checked here and depends on GetElementAsNumber's
                // behaviour.
                dockingArea = new PdfMatrix(displayDialog.GetElementAsNumber(0), displayDialog.GetElementAsNumber(1), displayDialog.GetElementAsNumber(2), displayDialog.GetElementAsNumber(3), displayDialog.GetElementAsNumber(4), displayDialog.GetElementAsNumber(5));
            }
            // The caller's device matrix is copied before Invert so the caller's instance is not
            // changed; the same applies to the shading matrix copy below.
            PdfMatrix logBase = new PdfMatrix(wrapperSet);
            logBase.Invert();
            PdfMatrix widthMethod = new PdfMatrix(dockingArea);
            widthMethod.Invert();
            // The two inverses are joined into logBase, which is returned and used once per pixel
            // by the function-based rasterizers.
            logBase.Multiply(widthMethod, true);
            return logBase;
        }

        /// <summary>
        /// Intersects scanline dataHeader with the edge from (wrapperSet, variableHandle) to
        /// (firstLine, keywordsHeader) and writes the crossing x into filterSet. It returns false
        /// for horizontal edges and for rows outside the edge's half-open y range. The lower y is
        /// included and the upper excluded, so a vertex shared by two edges is counted once and the
        /// filler gets exactly two crossings per row.
        /// </summary>
        private static bool EditActivator(int dataHeader, double wrapperSet, double variableHandle, double firstLine, double keywordsHeader, ref double filterSet)
        {
            // A horizontal edge has no single crossing and would divide by zero below, so it is
            // rejected before any arithmetic.
            if (variableHandle == keywordsHeader)
                return false;
            // The range test depends on the edge's direction, so edges listed bottom-up and
            // top-down both give the same half-open interval [min y, max y).
            if (variableHandle < keywordsHeader)
            {
                if (dataHeader < variableHandle || dataHeader >= keywordsHeader)
                    return false;
            }
            else
            {
                if (dataHeader < keywordsHeader || dataHeader >= variableHandle)
                    return false;
            }
            // Linear interpolation along the edge: for the edge (0,0) to (10,10) at row 4, x = 0 +
            // 10 * 4 / 10 = 4; at row 10 the method has already returned false.
            filterSet = wrapperSet + (firstLine - wrapperSet) * (dataHeader - variableHandle) / (keywordsHeader - variableHandle);
            return true;
        }

        /// <summary>
        /// Function-based shading into a strip surface of int rows. Every pixel is mapped into
        /// shading space, and only pixels whose mapped point lies inside the Domain rectangle are
        /// coloured. Each colour comes from the shading function directly, with no lookup table, so
        /// cost grows with pixel count times function cost.
        /// </summary>
        internal static void UncheckProcess(GraphicShading dataHeader, PdfStripRenderingSurface<int> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfMatrix pageName = UncheckTeltanex(dataHeader, variableHandle);
            if (pageName == null)
                return;
            // A missing Domain falls back to the unit square [0 1 0 1].
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain with fewer than four numbers leaves the surface untouched.
            if (textElement.Length < 4)
                return;
            // Domain order is xmin, xmax, ymin, ymax, so cbBuffer/wxWindowID bound x and
            // nameType/xType bound y.
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double nameType = textElement.GetElementAsNumber(2);
            double xType = textElement.GetElementAsNumber(3);
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            // The input and output buffers are allocated once and reused for every pixel, so the
            // inner loop allocates nothing except whatever CalculateColor returns.
            double[] cbcData = new double[2];
            double[] scanLineColor;
            byte[] cbFunctionSize = new byte[4];
            // The fourth byte is fixed for the whole call; in this int overload it is not read,
            // because the packing below uses firstLine directly.
            cbFunctionSize[3] = (byte)firstLine;
            int[][] cbGeometryType = wrapperSet.Bitmap;
            for (int cbValue = 0; cbValue < cbSegment; cbValue++)
            {
                for (int cbPoints = 0; cbPoints < cbCompositeType; cbPoints++)
                {
                    double x = cbPoints;
                    double y = cbValue;
                    // Pixel corners (integer column, row) are mapped, not pixel centres.
                    pageName.TransformPoint(ref x, ref y);
                    // The domain bounds are inclusive, and pixels outside them are skipped,
                    // leaving whatever the surface already held there.
                    if (x < cbBuffer || x > wxWindowID || y < nameType || y > xType)
                        continue;
                    cbcData[0] = x;
                    cbcData[1] = y;
                    // CalculateColor evaluates the shading function at the mapped (x, y);
                    // ConvertToRgb then fills bytes 0 to 2 of cbFunctionSize from those
                    // components.
                    scanLineColor = dataHeader.CalculateColor(cbcData);
                    dataHeader.ColorSpace.ConvertToRgb(scanLineColor, 0, cbFunctionSize, 0, keywordsHeader);
                    // Packs A<<24 | R<<16 | G<<8 | B. For example, firstLine 255 with RGB (10, 20,
                    // 30) gives 0xFF0A141E.
                    cbGeometryType[cbValue][cbPoints] = (firstLine << 24) + (cbFunctionSize[0] << 16) + (cbFunctionSize[1] << 8) + cbFunctionSize[2];
                }
            }
        }

        /// <summary>
        /// Same function-based sampling as the int-row overload, but each row is a byte[] holding
        /// four bytes per pixel.
        /// </summary>
        internal static void UncheckProcess(GraphicShading dataHeader, PdfStripRenderingSurface<byte> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfMatrix pageName = UncheckTeltanex(dataHeader, variableHandle);
            if (pageName == null)
                return;
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (textElement.Length < 4)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double nameType = textElement.GetElementAsNumber(2);
            double xType = textElement.GetElementAsNumber(3);
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            double[] cbcData = new double[2];
            double[] scanLineColor;
            byte[] cbFunctionSize = new byte[4];
            // Byte 3 of the scratch pixel carries firstLine and is copied together with the three
            // colour bytes for every painted pixel.
            cbFunctionSize[3] = (byte)firstLine;
            byte[][] cbGeometryType = wrapperSet.Bitmap;
            for (int cbValue = 0; cbValue < cbSegment; cbValue++)
            {
                for (int cbPoints = 0; cbPoints < cbCompositeType; cbPoints++)
                {
                    double x = cbPoints;
                    double y = cbValue;
                    pageName.TransformPoint(ref x, ref y);
                    if (x < cbBuffer || x > wxWindowID || y < nameType || y > xType)
                        continue;
                    cbcData[0] = x;
                    cbcData[1] = y;
                    scanLineColor = dataHeader.CalculateColor(cbcData);
                    dataHeader.ColorSpace.ConvertToRgb(scanLineColor, 0, cbFunctionSize, 0, keywordsHeader);
                    // Copies the bytes in R, G, B, fourth-byte order into column cbPoints;
                    // BlockCopy offsets are in bytes, hence cbPoints * 4.
                    Buffer.BlockCopy(cbFunctionSize, 0, cbGeometryType[cbValue], cbPoints * 4, 4); 
                }
            }
        }

        /// <summary>
        /// Axial shading into int rows. Colours for 256 evenly spaced parameter values are computed
        /// once. Each pixel is then projected onto the axis from (x0, y0) to (x1, y1) and given the
        /// table entry for its position. Extend flags decide whether pixels before the start or
        /// past the end are clamped to the end colours or left untouched.
        /// </summary>
        internal static void ReduceComponent(GraphicShading dataHeader, PdfStripRenderingSurface<int> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            // Coords must hold at least x0, y0, x1, y1; otherwise nothing is drawn.
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (textElement == null || textElement.Length < 4)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double nameType = textElement.GetElementAsNumber(2);
            double xType = textElement.GetElementAsNumber(3);
            // Default parameter range [0, 1]; it is replaced only when Domain has at least two
            // numbers.
            double cbArgument = 0.0;
            double alertMessageIndex = 1.0;
            PdfCosArray publishMethodType = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (publishMethodType != null)
            {
                if (publishMethodType.Length > 1)
                {
                    cbArgument = publishMethodType.GetElementAsNumber(0);
                    alertMessageIndex = publishMethodType.GetElementAsNumber(1);
                }
            }
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            // Axis vector and its squared length, used to project each pixel onto the axis without
            // a square root.
            double cbWidth = nameType - cbBuffer;
            double cbHeight = xType - wxWindowID;
            double cbLength = cbWidth * cbWidth + cbHeight * cbHeight;
            // The device matrix is copied and inverted so pixels can be mapped back into shading
            // space; the caller's matrix is not modified.
            PdfMatrix cbValue = new PdfMatrix(variableHandle);
            cbValue.Invert();
            int[][] cbPoints = wrapperSet.Bitmap;
            // Byte positions within a table entry: fourth byte at 3, then R at 2, G at 1, B at 0.
            // On a little-endian machine, copying these four bytes into an int gives the same
            // A<<24 | R<<16 | G<<8 | B value as the function-based packing.
            int cbMetrics = 3;
            int cbContent = 2;
            int cbLocal = 1;
            int collectType = 0;
            double[] storeType = new double[1];
            double[] cbcData;
            // 256 entries of 4 bytes; entry i starts at byte 4 * i.
            byte[] cbBlank = new byte[1024];
            byte[] cbPreviousSize = new byte[3];
            for (int cbSize = 0; cbSize < ProjectProvider.dataHeader; cbSize++)
            {
                // Entry i samples t0 + (t1 - t0) * i / 256. With Domain [0, 1], entry 128 samples
                // 0.5 and entry 255 samples 0.99609375, so t1 itself is never sampled.
                storeType[0] = (alertMessageIndex - cbArgument) * cbSize / 256.0 + cbArgument;
                cbcData = dataHeader.CalculateColor(storeType);
                dataHeader.ColorSpace.ConvertToRgb(cbcData, 0, cbPreviousSize, 0, keywordsHeader);
                // The same fourth byte goes into every entry, so each pixel needs only one 4-byte
                // copy from the table.
                cbBlank[4 * cbSize + cbMetrics] = (byte)firstLine;
                cbBlank[4 * cbSize + cbContent] = cbPreviousSize[0];
                cbBlank[4 * cbSize + cbLocal] = cbPreviousSize[1];
                cbBlank[4 * cbSize + collectType] = cbPreviousSize[2];
            }
            for (int cbService = 0; cbService < cbSegment; cbService++)
            {
                for (int cbControl = 0; cbControl < cbCompositeType; cbControl++)
                {
                    double x = cbControl;
                    double y = cbService;
                    cbValue.TransformPoint(ref x, ref y);
                    // Normalised projection scaled to 0 to 255 and truncated toward zero. For
                    // Coords (0,0)-(100,0) and a pixel mapped to (50, 0): 50 * 100 / 10000 = 0.5,
                    // times 255 = 127.5, so index 127. Because of the truncation, small negative
                    // projections above -1/255 still give index 0.
                    int actionMethodName = (int)(((x - cbBuffer) * cbWidth + (y - wxWindowID) * cbHeight) / cbLength * 255);
                    // Before the start of the axis: clamp to the first entry when Extend[0] is
                    // set, otherwise leave the pixel unpainted.
                    if (actionMethodName < 0)
                    {
                        if (!dataHeader.Extend[0])
                            continue;
                        actionMethodName = 0;
                    }
                    else if (actionMethodName >= ProjectProvider.dataHeader)
                    {
                        if (!dataHeader.Extend[1])
                            continue;
                        actionMethodName = 255;
                    }
                    // The byte offset cbControl * 4 into an int[] row addresses element cbControl,
                    // because BlockCopy counts bytes for primitive arrays.
                    Buffer.BlockCopy(cbBlank, actionMethodName * 4, cbPoints[cbService], cbControl * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading into byte rows. The table and projection work as in the int-row overload;
        /// only the byte order inside each table entry differs.
        /// </summary>
        internal static void ReduceComponent(GraphicShading dataHeader, PdfStripRenderingSurface<byte> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (textElement == null || textElement.Length < 4)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double nameType = textElement.GetElementAsNumber(2);
            double xType = textElement.GetElementAsNumber(3);
            double cbArgument = 0.0;
            double alertMessageIndex = 1.0;
            PdfCosArray publishMethodType = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (publishMethodType != null)
            {
                if (publishMethodType.Length > 1)
                {
                    cbArgument = publishMethodType.GetElementAsNumber(0);
                    alertMessageIndex = publishMethodType.GetElementAsNumber(1);
                }
            }
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            double cbWidth = nameType - cbBuffer;
            double cbHeight = xType - wxWindowID;
            double cbLength = cbWidth * cbWidth + cbHeight * cbHeight;
            PdfMatrix cbValue = new PdfMatrix(variableHandle);
            cbValue.Invert();
            // Byte order for byte surfaces: R at 0, G at 1, B at 2, the fourth byte at 3, matching
            // the function-based byte overload.
            int collectType = 0;
            int retriveType = 1;
            int jumpType = 2;
            int cbMetrics = 3;
            byte[][] cbPoints = wrapperSet.Bitmap;
            double[] storeType = new double[1];
            double[] cbcData;
            byte[] cbBlank = new byte[1024];
            byte[] cbPreviousSize = new byte[3];
            for (int cbSize = 0; cbSize < ProjectProvider.dataHeader; cbSize++)
            {
                // Same sampling as before: t0 + (t1 - t0) * i / 256 for entries 0 to 255.
                storeType[0] = (alertMessageIndex - cbArgument) * cbSize / 256.0 + cbArgument;
                cbcData = dataHeader.CalculateColor(storeType);
                dataHeader.ColorSpace.ConvertToRgb(cbcData, 0, cbPreviousSize, 0, keywordsHeader);
                cbBlank[4 * cbSize + cbMetrics] = (byte)firstLine;
                cbBlank[4 * cbSize + collectType] = cbPreviousSize[0];
                cbBlank[4 * cbSize + retriveType] = cbPreviousSize[1];
                cbBlank[4 * cbSize + jumpType] = cbPreviousSize[2];
            }
            for (int cbService = 0; cbService < cbSegment; cbService++)
            {
                for (int cbControl = 0; cbControl < cbCompositeType; cbControl++)
                {
                    double x = cbControl;
                    double y = cbService;
                    cbValue.TransformPoint(ref x, ref y);
                    // Projection scaled by 255; indices below 0 or at least 256 go to the Extend
                    // checks below.
                    int actionMethodName = (int)(((x - cbBuffer) * cbWidth + (y - wxWindowID) * cbHeight) / cbLength * 255);
                    if (actionMethodName < 0)
                    {
                        if (!dataHeader.Extend[0])
                            continue;
                        actionMethodName = 0;
                    }
                    else if (actionMethodName >= ProjectProvider.dataHeader)
                    {
                        if (!dataHeader.Extend[1])
                            continue;
                        actionMethodName = 255;
                    }                    
                    // Copies table entry actionMethodName into column cbControl of row cbService.
                    Buffer.BlockCopy(cbBlank, actionMethodName * 4, cbPoints[cbService], cbControl * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading into int rows. Each pixel solves the quadratic for the parameter t of the
        /// circle that passes through it, where the circle centre and radius both run linearly from
        /// (x0, y0, r0) to (x1, y1, r1). It picks a root according to the Extend flags and the
        /// circles' nesting, discards circles of negative radius, and copies the matching entry
        /// from a 256-entry colour table.
        /// </summary>
        internal static void PrintXmlFile(GraphicShading dataHeader, PdfStripRenderingSurface<int> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0, y0, r0, x1, y1, r1 in that order; anything shorter draws
            // nothing.
            if (textElement == null || textElement.Length < 6)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double className = textElement.GetElementAsNumber(2);
            double nameType = textElement.GetElementAsNumber(3);
            double atomExpression = textElement.GetElementAsNumber(4);
            double xType = textElement.GetElementAsNumber(5);
            double cbArgument = 0.0;
            double alertMessageIndex = 1.0;
            PdfCosArray publishMethodType = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (publishMethodType != null)
            {
                if (publishMethodType.Length > 1)
                {
                    cbArgument = publishMethodType.GetElementAsNumber(0);
                    alertMessageIndex = publishMethodType.GetElementAsNumber(1);
                }
            }
            // Quadratic coefficient a = |c0 - c1|^2 - (r0 - r1)^2. It is independent of the pixel,
            // so it is computed once. When a is zero, each pixel's equation is linear.
            double cbResult = ((cbBuffer - nameType) * (cbBuffer - nameType) + (wxWindowID - atomExpression) * (wxWindowID - atomExpression) - (className - xType) * (className - xType));
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            PdfMatrix cbValue = new PdfMatrix(variableHandle);
            cbValue.Invert();
            // Set only when the end circle lies strictly inside a larger start circle (distance
            // between centres below r0 - r1). In that case the smaller root is preferred for every
            // pixel.
            bool cbLowType = false;
            if (className > xType)
            {
                if (Math.Sqrt((cbBuffer - nameType) * (cbBuffer - nameType) + (wxWindowID - atomExpression) * (wxWindowID - atomExpression)) < className - xType)
                    cbLowType = true;
            }
            // Table byte layout: R at 2, G at 1, B at 0, fourth byte at 3, giving A<<24 | R<<16 |
            // G<<8 | B on a little-endian machine.
            int cbContent = 2;
            int cbLocal = 1;
            int collectType = 0;
            int cbMetrics = 3;
            int[][] cbPoints = wrapperSet.Bitmap;
            double[] storeType = new double[1];
            double[] cbcData;
            byte[] cbBlank = new byte[1024];
            byte[] cbPreviousSize = new byte[3];
            // 256 colours sampled at t0 + (t1 - t0) * i / 256; Domain changes only which colours
            // fill the table, not how t maps to indices.
            for (int cbSize = 0; cbSize < ProjectProvider.dataHeader; cbSize++)
            {
                storeType[0] = (alertMessageIndex - cbArgument) * cbSize / 256.0 + cbArgument;
                cbcData = dataHeader.CalculateColor(storeType);
                dataHeader.ColorSpace.ConvertToRgb(cbcData, 0, cbPreviousSize, 0, keywordsHeader);
                cbBlank[4 * cbSize + cbMetrics] = (byte)firstLine;
                cbBlank[4 * cbSize + cbContent] = cbPreviousSize[0];
                cbBlank[4 * cbSize + cbLocal] = cbPreviousSize[1];
                cbBlank[4 * cbSize + collectType] = cbPreviousSize[2];
            }
            for (int cbService = 0; cbService < cbSegment; cbService++)
            {
                for (int cbControl = 0; cbControl < cbCompositeType; cbControl++)
                {
                    double x = cbControl;
                    double y = cbService;
                    cbValue.TransformPoint(ref x, ref y);
                    double actionMethodBuilder = 0.0;
                    // Linear coefficient b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)), where p is the
                    // mapped pixel.
                    double cbDataType = -2.0 * ((x - cbBuffer) * (nameType - cbBuffer) + (y - wxWindowID) * (atomExpression - wxWindowID) + className * (xType - className));
                    // Constant term c = |p - c0|^2 - r0^2, which is zero exactly when p lies on
                    // the start circle.
                    double browserList = (x - cbBuffer) * (x - cbBuffer) + (y - wxWindowID) * (y - wxWindowID) - className * className;
                    // With a == 0 the equation is linear and t = -c / b. If b is also zero, the
                    // double result is NaN or infinite and is left to the index checks below.
                    if (cbResult == 0.0)
                        actionMethodBuilder = -browserList / cbDataType;
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so it stays unpainted.
                        double cbOdd = cbDataType * cbDataType - 4.0 * cbResult * browserList;
                        if (cbOdd < 0.0)
                            continue;
                        double cbTransparentIndex = Math.Sqrt(cbOdd);
                        double cbasteType, actionMethodValue;
                        // Whatever the sign of a, both branches put the smaller root in cbasteType
                        // and the larger in actionMethodValue. Example: centres (0,0), r0 = 0, r1
                        // = 10, pixel (5,0): a = -100, b = 0, c = 25, square root of discriminant
                        // = 100, roots -0.5 and 0.5.
                        if (cbResult > 0)
                        {
                            cbasteType = (-cbDataType - cbTransparentIndex) / (2.0 * cbResult);
                            actionMethodValue = (-cbDataType + cbTransparentIndex) / (2.0 * cbResult);
                        }
                        else
                        {
                            actionMethodValue = (-cbDataType - cbTransparentIndex) / (2.0 * cbResult);
                            cbasteType = (-cbDataType + cbTransparentIndex) / (2.0 * cbResult);
                        }
                        // Nested case: take the smaller root if it is not before the start or
                        // start extension is on; otherwise use the larger one.
                        if (cbLowType)
                        {
                            if (cbasteType >= 0.0 || dataHeader.Extend[0] == true)
                                actionMethodBuilder = cbasteType;
                            else
                                actionMethodBuilder = actionMethodValue;
                        }
                        else
                        {
                            // Usual case: take the larger root, since later circles are drawn over
                            // earlier ones, unless it lies past the end without Extend[1]. In the
                            // example above t = 0.5.
                            if (actionMethodValue <= 1.0 || dataHeader.Extend[1] == true)
                                actionMethodBuilder = actionMethodValue;
                            else
                                actionMethodBuilder = cbasteType;
                        }
                        // r(t) = r0 + t(r1 - r0) must not be negative; in the example r = 0 + 0.5
                        // * 10 = 5, so the pixel is kept.
                        if (className + actionMethodBuilder * (xType - className) < 0.0)
                            continue;
                    }
                    // t is scaled to 0 to 255 and truncated, so t = 0.5 gives index 127; unlike
                    // Domain, t itself always spans 0 to 1 here.
                    int actionMethodName = (int)(actionMethodBuilder * 255);
                    if (actionMethodName < 0)
                    {
                        if (!dataHeader.Extend[0])
                            continue;
                        actionMethodName = 0;
                    }
                    // Because the low check either continues or sets the index to 0, this check
                    // can only fire for indices of 256 or more.
                    if (actionMethodName >= ProjectProvider.dataHeader)
                    {
                        if (!dataHeader.Extend[1])
                            continue;
                        actionMethodName = 255;
                    }
                    // One 4-byte copy per pixel from the table into int column cbControl of row
                    // cbService.
                    Buffer.BlockCopy(cbBlank, actionMethodName * 4, cbPoints[cbService], cbControl * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading into byte rows, using the same root solving and selection as the int-row
        /// overload with an R, G, B, fourth-byte table layout.
        /// </summary>
        internal static void PrintXmlFile(GraphicShading dataHeader, PdfStripRenderingSurface<byte> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (textElement == null || textElement.Length < 6)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double className = textElement.GetElementAsNumber(2);
            double nameType = textElement.GetElementAsNumber(3);
            double atomExpression = textElement.GetElementAsNumber(4);
            double xType = textElement.GetElementAsNumber(5);
            double cbArgument = 0.0;
            double alertMessageIndex = 1.0;
            PdfCosArray publishMethodType = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (publishMethodType != null)
            {
                if (publishMethodType.Length > 1)
                {
                    cbArgument = publishMethodType.GetElementAsNumber(0);
                    alertMessageIndex = publishMethodType.GetElementAsNumber(1);
                }
            }
            // Same pixel-independent coefficient a; when it is zero, the per-pixel equation is
            // linear.
            double cbResult = ((cbBuffer - nameType) * (cbBuffer - nameType) + (wxWindowID - atomExpression) * (wxWindowID - atomExpression) - (className - xType) * (className - xType));
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            PdfMatrix cbValue = new PdfMatrix(variableHandle);
            cbValue.Invert();
            // True only for a smaller end circle fully inside the start circle, which switches
            // root preference to the smaller root.
            bool cbLowType = false;
            if (className > xType)
            {
                if (Math.Sqrt((cbBuffer - nameType) * (cbBuffer - nameType) + (wxWindowID - atomExpression) * (wxWindowID - atomExpression)) < className - xType)
                    cbLowType = true;
            }
            // Byte positions for byte surfaces: R 0, G 1, B 2, fourth byte 3.
            int collectType = 0;
            int retriveType = 1;
            int jumpType = 2;
            int cbMetrics = 3;
            byte[][] cbPoints = wrapperSet.Bitmap;
            double[] storeType = new double[1];
            double[] cbcData;
            byte[] cbBlank = new byte[1024];
            byte[] cbPreviousSize = new byte[3];
            for (int cbSize = 0; cbSize < ProjectProvider.dataHeader; cbSize++)
            {
                storeType[0] = (alertMessageIndex - cbArgument) * cbSize / 256.0 + cbArgument;
                cbcData = dataHeader.CalculateColor(storeType);
                dataHeader.ColorSpace.ConvertToRgb(cbcData, 0, cbPreviousSize, 0, keywordsHeader);
                cbBlank[4 * cbSize + cbMetrics] = (byte)firstLine;
                cbBlank[4 * cbSize + collectType] = cbPreviousSize[0];
                cbBlank[4 * cbSize + retriveType] = cbPreviousSize[1];
                cbBlank[4 * cbSize + jumpType] = cbPreviousSize[2];
            }
            for (int cbService = 0; cbService < cbSegment; cbService++)
            {
                for (int cbControl = 0; cbControl < cbCompositeType; cbControl++)
                {
                    double x = cbControl;
                    double y = cbService;
                    cbValue.TransformPoint(ref x, ref y);
                    double actionMethodBuilder = 0.0;
                    double cbDataType = -2.0 * ((x - cbBuffer) * (nameType - cbBuffer) + (y - wxWindowID) * (atomExpression - wxWindowID) + className * (xType - className));
                    double browserList = (x - cbBuffer) * (x - cbBuffer) + (y - wxWindowID) * (y - wxWindowID) - className * className;
                    if (cbResult == 0.0)
                        actionMethodBuilder = -browserList / cbDataType;
                    else
                    {
                        // No real root means the pixel is not covered by any circle and is
                        // skipped.
                        double cbOdd = cbDataType * cbDataType - 4.0 * cbResult * browserList;
                        if (cbOdd < 0.0)
                            continue;
                        double cbTransparentIndex = Math.Sqrt(cbOdd);
                        double cbasteType, actionMethodValue;
                        // The branches swap so that cbasteType always holds the smaller root and
                        // actionMethodValue the larger.
                        if (cbResult > 0)
                        {
                            cbasteType = (-cbDataType - cbTransparentIndex) / (2.0 * cbResult);
                            actionMethodValue = (-cbDataType + cbTransparentIndex) / (2.0 * cbResult);
                        }
                        else
                        {
                            actionMethodValue = (-cbDataType - cbTransparentIndex) / (2.0 * cbResult);
                            cbasteType = (-cbDataType + cbTransparentIndex) / (2.0 * cbResult);
                        }
                        if (cbLowType)
                        {
                            if (cbasteType >= 0.0 || dataHeader.Extend[0] == true)
                                actionMethodBuilder = cbasteType;
                            else
                                actionMethodBuilder = actionMethodValue;
                        }
                        else
                        {
                            if (actionMethodValue <= 1.0 || dataHeader.Extend[1] == true)
                                actionMethodBuilder = actionMethodValue;
                            else
                                actionMethodBuilder = cbasteType;
                        }
                        // Circles with negative interpolated radius do not exist, so pixels that
                        // resolve to one are skipped.
                        if (className + actionMethodBuilder * (xType - className) < 0.0)
                            continue;
                    }
                    // Truncating t * 255: t = 0.999 gives 254, and t = 1.0 gives 255.
                    int actionMethodName = (int)(actionMethodBuilder * 255);
                    if (actionMethodName < 0)
                    {
                        if (!dataHeader.Extend[0])
                            continue;
                        actionMethodName = 0;
                    }
                    if (actionMethodName >= ProjectProvider.dataHeader)
                    {
                        if (!dataHeader.Extend[1])
                            continue;
                        actionMethodName = 255;
                    }
                    // Copies table entry actionMethodName into byte row cbService at pixel
                    // cbControl.
                    Buffer.BlockCopy(cbBlank, actionMethodName * 4, cbPoints[cbService], cbControl * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh into int rows. Vertices are read one at a time with a flag. Flag
        /// 0 starts a new triangle and reads two more vertices. Flag 1 builds on the last two
        /// vertices; any other flag keeps the first vertex and the last. Each resulting triangle is
        /// filled by DisableReference.
        /// </summary>
        internal static void UncheckSelection(GraphicShading dataHeader, PdfStripRenderingSurface<int> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            // ReduceStore prepares the vertex reader from the shading; when it fails, nothing is
            // drawn.
            DockingPaneTree cbMapping = new DockingPaneTree();
            if (!cbMapping.ReduceStore(dataHeader))
                return;
            // Sliding window of the current triangle's three vertices.
            TextFileType[] cbValue = new TextFileType[3] { new TextFileType(), new TextFileType(), new TextFileType() };
            // Reading continues until the reader reports HideTreeNode, so the loop's termination
            // rests on the reader.
            while (!cbMapping.HideTreeNode)
            {
                TextFileType cbPoints = new TextFileType();
                // Reads one vertex into a fresh object, mapping through the device matrix. The
                // returned flag decides how the vertex joins the previous triangle.
                int cbMetrics = cbMapping.AllocateComponent(cbPoints, variableHandle, keywordsHeader);
                if (cbMetrics == 0)
                {
                    // Flag 0: this vertex opens a new triangle, and the next two are read into the
                    // existing window slots.
                    cbValue[0] = cbPoints;
                    for (int cbContent = 1; cbContent < 3; cbContent++)
                    {
                        int cbLocal = cbMapping.AllocateComponent(cbValue[cbContent], variableHandle, keywordsHeader);
                    }
                }
                else
                {
                    // Flag 1 shifts the window to (v1, v2, new). Any other flag gives (v0, v2,
                    // new), so the triangles fan out around v0.
                    if (cbMetrics == 1)
                        cbValue[0] = cbValue[1];
                    cbValue[1] = cbValue[2];
                    cbValue[2] = cbPoints;
                }
                // Every step, including a fresh start, yields exactly one triangle to fill.
                DisableReference(wrapperSet, firstLine, cbValue);
            }
        }
        /// <summary>
        /// Free-form triangle mesh into byte rows, with the same flag handling and vertex window as
        /// the int-row overload.
        /// </summary>
        internal static void UncheckSelection(GraphicShading dataHeader, PdfStripRenderingSurface<byte> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            DockingPaneTree cbMapping = new DockingPaneTree();
            if (!cbMapping.ReduceStore(dataHeader))
                return;
            TextFileType[] cbValue = new TextFileType[3] { new TextFileType(), new TextFileType(), new TextFileType() };
            while (!cbMapping.HideTreeNode)
            {
                TextFileType cbPoints = new TextFileType();
                // The flag returned for this vertex chooses between starting over and sharing an
                // edge with the previous triangle.
                int cbMetrics = cbMapping.AllocateComponent(cbPoints, variableHandle, keywordsHeader);
                if (cbMetrics == 0)
                {
                    cbValue[0] = cbPoints;
                    for (int cbContent = 1; cbContent < 3; cbContent++)
                    {
                        int cbLocal = cbMapping.AllocateComponent(cbValue[cbContent], variableHandle, keywordsHeader);
                    }
                }
                else
                {
                    // Flag 1 drops v0; any other nonzero flag keeps v0 and drops v1.
                    if (cbMetrics == 1)
                        cbValue[0] = cbValue[1];
                    cbValue[1] = cbValue[2];
                    cbValue[2] = cbPoints;
                }
                DisableReference(wrapperSet, firstLine, cbValue);
            }
        }

        /// <summary>
        /// Lattice mesh into int rows. Vertices come in rows of VerticesPerRow. Two rows are held
        /// in one buffer whose halves alternate. Each new row is joined to the previous one by two
        /// triangles per cell.
        /// </summary>
        internal static void ResolveContext(GraphicShading dataHeader, PdfStripRenderingSurface<int> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            // VerticesPerRow must be at least 2 to form a cell. The upper bound keeps cbBlob * 2
            // from overflowing when the row buffer is sized.
            int cbBlob = (int)dataHeader.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (cbBlob < 2 || cbBlob > int.MaxValue / 2)
                return;
            DockingPaneTree cbLiteral = new DockingPaneTree();
            if (!cbLiteral.ReduceStore(dataHeader))
                return;
            // Holds two rows: indices [0, n) and [n, 2n), where n is cbBlob; the roles of the
            // halves switch after every row.
            TextFileType[] cbNumeric = new TextFileType[cbBlob * 2];
            for (int cbSymbol = 0; cbSymbol < cbNumeric.Length; cbSymbol++)
                cbNumeric[cbSymbol] = new TextFileType();
            // The first row goes into the lower half. If even one row cannot be read, nothing is
            // drawn.
            if (!cbLiteral.PublishTeltanex(cbNumeric, 0, cbBlob, variableHandle, keywordsHeader))
                return;
            int collectedValue = 0;
            while (true)
            {
                // cbMapping is the start of the previous row and cbValue the start of the half
                // about to receive the new row; with collectedValue 0 they are 0 and n.
                int cbMapping = collectedValue * cbBlob;
                int cbValue = (1 - collectedValue) * cbBlob;
                // The only way out of the loop is a failed row read, which is how the end of the
                // vertex data ends the method.
                if (!cbLiteral.PublishTeltanex(cbNumeric, cbValue, cbBlob, variableHandle, keywordsHeader))
                    return;
                TextFileType[] cbPoints = new TextFileType[3];
                // Column cbMetrics spans the cell between columns cbMetrics - 1 and cbMetrics. The
                // cell is split into (prev[i], cur[i-1], prev[i-1]) and (prev[i], cur[i-1],
                // cur[i]).
                for (int cbMetrics = 1; cbMetrics < cbBlob; cbMetrics++)
                {
                    cbPoints[0] = cbNumeric[cbMapping + cbMetrics];
                    cbPoints[1] = cbNumeric[cbValue + cbMetrics - 1];
                    cbPoints[2] = cbNumeric[cbMapping + cbMetrics - 1];
                    DisableReference(wrapperSet, firstLine, cbPoints);
                    // Reuses the same three-element array, replacing only the third vertex for the
                    // second triangle of the cell.
                    cbPoints[2] = cbNumeric[cbValue + cbMetrics];
                    DisableReference(wrapperSet, firstLine, cbPoints);
                }
                // The row just read becomes the previous row, and the older half is overwritten by
                // the next read.
                collectedValue = 1 - collectedValue;
            }
        }

        /// <summary>
        /// Lattice mesh into byte rows, using the same two-row buffer and two triangles per cell as
        /// the int-row overload.
        /// </summary>
        internal static void ResolveContext(GraphicShading dataHeader, PdfStripRenderingSurface<byte> wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            int cbBlob = (int)dataHeader.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (cbBlob < 2 || cbBlob > int.MaxValue / 2)
                return;
            DockingPaneTree cbLiteral = new DockingPaneTree();
            if (!cbLiteral.ReduceStore(dataHeader))
                return;
            TextFileType[] cbNumeric = new TextFileType[cbBlob * 2];
            for (int cbSymbol = 0; cbSymbol < cbNumeric.Length; cbSymbol++)
                cbNumeric[cbSymbol] = new TextFileType();
            if (!cbLiteral.PublishTeltanex(cbNumeric, 0, cbBlob, variableHandle, keywordsHeader))
                return;
            int collectedValue = 0;
            while (true)
            {
                int cbMapping = collectedValue * cbBlob;
                // Half receiving the next row; it is the opposite half from cbMapping.
                int cbValue = (1 - collectedValue) * cbBlob;
                if (!cbLiteral.PublishTeltanex(cbNumeric, cbValue, cbBlob, variableHandle, keywordsHeader))
                    return;
                TextFileType[] cbPoints = new TextFileType[3];
                for (int cbMetrics = 1; cbMetrics < cbBlob; cbMetrics++)
                {
                    cbPoints[0] = cbNumeric[cbMapping + cbMetrics];
                    cbPoints[1] = cbNumeric[cbValue + cbMetrics - 1];
                    cbPoints[2] = cbNumeric[cbMapping + cbMetrics - 1];
                    DisableReference(wrapperSet, firstLine, cbPoints);
                    cbPoints[2] = cbNumeric[cbValue + cbMetrics];
                    DisableReference(wrapperSet, firstLine, cbPoints);
                }
                collectedValue = 1 - collectedValue;
            }
        }

        /// <summary>
        /// Fills one Gouraud-shaded triangle into int rows. Each row between the triangle's lowest
        /// and highest y is intersected with the three edges. The three colour values are
        /// interpolated along the edges and then across the span. Each component is scaled by 255
        /// and written with the fixed fourth byte. Vertex fields: dataHeader is x, wrapperSet is y,
        /// and variableHandle, firstLine and keywordsHeader are the three colour values.
        /// </summary>
        private static void DisableReference(PdfStripRenderingSurface<int> dataHeader, int wrapperSet, TextFileType[] variableHandle)
        {
            // Finds the triangle's y extent; the loop also compares against vertex 0 again, which
            // changes nothing.
            double firstLine = variableHandle[0].wrapperSet;
            double keywordsHeader = variableHandle[0].wrapperSet;
            for (int filterSet = 1; filterSet < 3; filterSet++)
            {
                if (firstLine > variableHandle[filterSet].wrapperSet)
                    firstLine = variableHandle[filterSet].wrapperSet;
                if (keywordsHeader < variableHandle[filterSet].wrapperSet)
                    keywordsHeader = variableHandle[filterSet].wrapperSet;
            }
            // A triangle with all three vertices on one y has no area for the scanline method and
            // is skipped.
            if (firstLine == keywordsHeader)
                return;
            // Rows floor(min y) to ceil(max y) are scanned; for y from 2.4 to 7.1 that is rows 2
            // to 8, clipped below at 0 and above at Height - 1.
            int handleLongPressedError = (int)Math.Floor(firstLine);
            int cbFormatType = (int)Math.Ceiling(keywordsHeader);
            if (handleLongPressedError < 0)
                handleLongPressedError = 0;
            int cbMainType = dataHeader.Width;
            int cbTotalValue = dataHeader.Height;
            // intervalV holds the crossing x per edge, and the other arrays hold the interpolated
            // colour at that crossing; there are three slots, though at most two are used when the
            // filler draws.
            byte[] cbFunctionType = new byte[4];
            double[] intervalV = new double[3];
            double[] intervalX = new double[3];
            double[] intervalC = new double[3];
            double[] intervalM = new double[3];
            // Byte positions for int surfaces: first colour value at 2, second at 1, third at 0,
            // fourth byte at 3, giving A<<24 | R<<16 | G<<8 | B on a little-endian machine.
            int smallValue = 2;
            int really = 1;
            int belongs = 0;
            int managementDescriptor = 3;
            int[][] cbTreeType = dataHeader.Bitmap;
            // The fourth byte is set once and reused for every pixel of the triangle.
            cbFunctionType[managementDescriptor] = (byte)wrapperSet;
            if (cbFormatType >= cbTotalValue)
                cbFormatType = cbTotalValue - 1;
            // Each row is filled independently; rows that produce other than two crossings are
            // left alone.
            for (int roarPrint = handleLongPressedError; roarPrint <= cbFormatType; roarPrint++)
            {
                int cbKeyType = 0;
                for (int cbShaderType = 0; cbShaderType < 3; cbShaderType++)
                {
                    TextFileType cbMap = variableHandle[cbShaderType];
                    // Edges are taken in order v0→v1, v1→v2, v2→v0.
                    TextFileType cbMessageSize = variableHandle[(cbShaderType + 1) % 3];
                    // EditActivator's half-open y test stores the crossing x in the next free
                    // slot; at a shared vertex only one of the two edges reports a crossing.
                    if (EditActivator(roarPrint, cbMap.dataHeader, cbMap.wrapperSet, cbMessageSize.dataHeader, cbMessageSize.wrapperSet, ref intervalV[cbKeyType]))
                    {
                        // Colours are interpolated linearly in y along the edge; EditActivator has
                        // already excluded horizontal edges, so the divisor is not zero here.
                        intervalX[cbKeyType] = cbMap.variableHandle + (cbMessageSize.variableHandle - cbMap.variableHandle) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        intervalC[cbKeyType] = cbMap.firstLine + (cbMessageSize.firstLine - cbMap.firstLine) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        intervalM[cbKeyType] = cbMap.keywordsHeader + (cbMessageSize.keywordsHeader - cbMap.keywordsHeader) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        cbKeyType++;
                    }
                }
                // Exactly two crossings bound the span; rows at the apex or touching only a
                // horizontal edge produce fewer and are skipped.
                if (cbKeyType == 2)
                {
                    int cbSerialDataType, cbTypeList, cbFinalList, cbPrimaryType;
                    // Puts the left crossing at cbFinalList and the right at cbPrimaryType, and
                    // widens the span to floor(left) and ceil(right); crossings 2.3 and 7.6 give
                    // columns 2 to 8.
                    if (intervalV[0] < intervalV[1])
                    {
                        cbSerialDataType = (int)Math.Floor(intervalV[0]);
                        cbTypeList = (int)Math.Ceiling(intervalV[1]);
                        cbFinalList = 0;
                        cbPrimaryType = 1;
                    }
                    else
                    {
                        cbSerialDataType = (int)Math.Floor(intervalV[1]);
                        cbTypeList = (int)Math.Ceiling(intervalV[0]);
                        cbFinalList = 1;
                        cbPrimaryType = 0;
                    }
                    int pauseSystem = cbSerialDataType;
                    int pauseWorker = cbTypeList;
                    // Clips to the surface width, with pauseWorker as an exclusive end, while
                    // keeping the unclipped ends for the colour step.
                    if (pauseSystem < 0)
                        pauseSystem = 0;
                    if (pauseWorker > cbMainType)
                        pauseWorker = cbMainType;
                    // Per-column step over the unclipped width, for example (c_right - c_left) / 6
                    // for columns 2 to 8. When both crossings round to the same integer, the width
                    // is zero, but the loop below then runs zero times.
                    double cbPrivateValue = (intervalX[cbPrimaryType] - intervalX[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double cbChangeValue = (intervalC[cbPrimaryType] - intervalC[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double cbPopupValue = (intervalM[cbPrimaryType] - intervalM[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    // Starts from the left colour advanced by the columns cut off by clipping on
                    // the left, so clipped and unclipped spans share the same gradient.
                    double optionSet = intervalX[cbFinalList] + (pauseSystem - cbSerialDataType) * cbPrivateValue;
                    double dangerType = intervalC[cbFinalList] + (pauseSystem - cbSerialDataType) * cbChangeValue;
                    double spellingType = intervalM[cbFinalList] + (pauseSystem - cbSerialDataType) * cbPopupValue;
                    // The accumulators advance by one step at the top of each column, before that
                    // column's value is written.
                    for (int linkType = pauseSystem; linkType < pauseWorker; linkType++)
                    {
                        optionSet += cbPrivateValue;
                        dangerType += cbChangeValue;
                        spellingType += cbPopupValue;
                        // Converts a 0 to 1 value to a byte with rounding: 0.5 * 255 + 0.5 =
                        // 128.0, which truncates to 128.
                        cbFunctionType[smallValue] = (byte)(optionSet * 255 + 0.5);
                        cbFunctionType[really] = (byte)(dangerType * 255 + 0.5);
                        cbFunctionType[belongs] = (byte)(spellingType * 255 + 0.5);
                        // Writes the pixel at column linkType of row roarPrint; the byte offset
                        // linkType * 4 addresses int element linkType.
                        Buffer.BlockCopy(cbFunctionType, 0, cbTreeType[roarPrint], linkType * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Gouraud triangle filler for byte rows, using the same row scan, edge crossings and span
        /// interpolation as the int-row overload, with four bytes per pixel in R, G, B, fourth-byte
        /// order.
        /// </summary>
        private static void DisableReference(PdfStripRenderingSurface<byte> dataHeader, int wrapperSet, TextFileType[] variableHandle)
        {
            double firstLine = variableHandle[0].wrapperSet;
            double keywordsHeader = variableHandle[0].wrapperSet;
            for (int filterSet = 1; filterSet < 3; filterSet++)
            {
                if (firstLine > variableHandle[filterSet].wrapperSet)
                    firstLine = variableHandle[filterSet].wrapperSet;
                if (keywordsHeader < variableHandle[filterSet].wrapperSet)
                    keywordsHeader = variableHandle[filterSet].wrapperSet;
            }
            // Zero height: nothing to scan.
            if (firstLine == keywordsHeader)
                return;
            int handleLongPressedError = (int)Math.Floor(firstLine);
            int cbFormatType = (int)Math.Ceiling(keywordsHeader);
            if (handleLongPressedError < 0)
                handleLongPressedError = 0;
            int cbMainType = dataHeader.Width;
            int cbTotalValue = dataHeader.Height;
            byte[] cbFunctionType = new byte[4];
            double[] intervalV = new double[3];
            double[] intervalX = new double[3];
            double[] intervalC = new double[3];
            double[] intervalM = new double[3];
            // Byte positions for byte surfaces: first colour value at 0, second at 1, third at 2,
            // fourth byte at 3.
            int smallValue = 0;
            int really = 1;
            int belongs = 2;
            int managementDescriptor = 3;
            byte[][] cbTreeType = dataHeader.Bitmap;
            cbFunctionType[managementDescriptor] = (byte)wrapperSet;
            // Rows are clipped to the last row of the surface, and columns below are clipped to
            // its width.
            if (cbFormatType >= cbTotalValue)
                cbFormatType = cbTotalValue - 1;
            for (int roarPrint = handleLongPressedError; roarPrint <= cbFormatType; roarPrint++)
            {
                int cbKeyType = 0;
                for (int cbShaderType = 0; cbShaderType < 3; cbShaderType++)
                {
                    TextFileType cbMap = variableHandle[cbShaderType];
                    TextFileType cbMessageSize = variableHandle[(cbShaderType + 1) % 3];
                    if (EditActivator(roarPrint, cbMap.dataHeader, cbMap.wrapperSet, cbMessageSize.dataHeader, cbMessageSize.wrapperSet, ref intervalV[cbKeyType]))
                    {
                        intervalX[cbKeyType] = cbMap.variableHandle + (cbMessageSize.variableHandle - cbMap.variableHandle) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        intervalC[cbKeyType] = cbMap.firstLine + (cbMessageSize.firstLine - cbMap.firstLine) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        intervalM[cbKeyType] = cbMap.keywordsHeader + (cbMessageSize.keywordsHeader - cbMap.keywordsHeader) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        cbKeyType++;
                    }
                }
                // Only rows with exactly two edge crossings are spanned.
                if (cbKeyType == 2)
                {
                    int cbSerialDataType, cbTypeList, cbFinalList, cbPrimaryType;
                    if (intervalV[0] < intervalV[1])
                    {
                        cbSerialDataType = (int)Math.Floor(intervalV[0]);
                        cbTypeList = (int)Math.Ceiling(intervalV[1]);
                        cbFinalList = 0;
                        cbPrimaryType = 1;
                    }
                    else
                    {
                        cbSerialDataType = (int)Math.Floor(intervalV[1]);
                        cbTypeList = (int)Math.Ceiling(intervalV[0]);
                        cbFinalList = 1;
                        cbPrimaryType = 0;
                    }
                    int pauseSystem = cbSerialDataType;
                    int pauseWorker = cbTypeList;
                    if (pauseSystem < 0)
                        pauseSystem = 0;
                    if (pauseWorker > cbMainType)
                        pauseWorker = cbMainType;
                    // Colour step per column is taken over the unclipped integer span, so clipping
                    // does not stretch the gradient.
                    double cbPrivateValue = (intervalX[cbPrimaryType] - intervalX[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double cbChangeValue = (intervalC[cbPrimaryType] - intervalC[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double cbPopupValue = (intervalM[cbPrimaryType] - intervalM[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double optionSet = intervalX[cbFinalList] + (pauseSystem - cbSerialDataType) * cbPrivateValue;
                    double dangerType = intervalC[cbFinalList] + (pauseSystem - cbSerialDataType) * cbChangeValue;
                    double spellingType = intervalM[cbFinalList] + (pauseSystem - cbSerialDataType) * cbPopupValue;
                    for (int linkType = pauseSystem; linkType < pauseWorker; linkType++)
                    {
                        optionSet += cbPrivateValue;
                        dangerType += cbChangeValue;
                        spellingType += cbPopupValue;
                        cbFunctionType[smallValue] = (byte)(optionSet * 255 + 0.5);
                        cbFunctionType[really] = (byte)(dangerType * 255 + 0.5);
                        cbFunctionType[belongs] = (byte)(spellingType * 255 + 0.5);
                        // Column linkType occupies bytes linkType * 4 to linkType * 4 + 3 of the
                        // row.
                        Buffer.BlockCopy(cbFunctionType, 0, cbTreeType[roarPrint], linkType * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading into a flat surface. The surface type picks the pixel format: int
        /// bitmaps receive packed ARGB values and byte bitmaps receive four bytes per pixel. A
        /// surface of neither type is left untouched. Sampling and domain clipping work as in the
        /// strip overloads.
        /// </summary>
        internal static void UncheckProcess(GraphicShading dataHeader, PdfRenderingSurface wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfMatrix pageName = UncheckTeltanex(dataHeader, variableHandle);
            if (pageName == null)
                return;
            // Unit square used when Domain is absent.
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (textElement.Length < 4)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double nameType = textElement.GetElementAsNumber(2);
            double xType = textElement.GetElementAsNumber(3);

            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            double[] cbcData = new double[2];
            double[] scanLineColor;
            byte[] cbFunctionSize = new byte[4];
            cbFunctionSize[3] = (byte)firstLine;
            // The bitmap is a single row-major array here, so each pixel's index is row * width +
            // column.
            PdfIntRenderingSurface ntSurface = wrapperSet as PdfIntRenderingSurface;
            if (ntSurface != null)
            {
                int[] cbGeometryType = ntSurface.Bitmap;
                for (int cbValue = 0; cbValue < cbSegment; cbValue++)
                {
                    for (int cbPoints = 0; cbPoints < cbCompositeType; cbPoints++)
                    {
                        double x = cbPoints;
                        double y = cbValue;
                        pageName.TransformPoint(ref x, ref y);
                        // Inclusive domain test; pixels mapped outside it keep their existing
                        // value.
                        if (x < cbBuffer || x > wxWindowID || y < nameType || y > xType)
                            continue;
                        cbcData[0] = x;
                        cbcData[1] = y;
                        scanLineColor = dataHeader.CalculateColor(cbcData);
                        dataHeader.ColorSpace.ConvertToRgb(scanLineColor, 0, cbFunctionSize, 0, keywordsHeader);
                        // Same ARGB packing as the strip int overload, stored at row-major index
                        // cbValue * cbCompositeType + cbPoints.
                        cbGeometryType[cbValue * cbCompositeType + cbPoints] = (firstLine << 24) + (cbFunctionSize[0] << 16) + (cbFunctionSize[1] << 8) + cbFunctionSize[2];
                    }
                }
            }
            else
            {
                // Falls back to the byte bitmap; when the surface is neither type, the method ends
                // without drawing.
                PdfByteRenderingSurface arraySurface = wrapperSet as PdfByteRenderingSurface;
                if (arraySurface != null)
                {
                    byte[] cbGeometryType = arraySurface.Bitmap;
                    for (int cbValue = 0; cbValue < cbSegment; cbValue++)
                    {
                        for (int cbPoints = 0; cbPoints < cbCompositeType; cbPoints++)
                        {
                            double x = cbPoints;
                            double y = cbValue;
                            pageName.TransformPoint(ref x, ref y);
                            if (x < cbBuffer || x > wxWindowID || y < nameType || y > xType)
                                continue;
                            cbcData[0] = x;
                            cbcData[1] = y;
                            scanLineColor = dataHeader.CalculateColor(cbcData);
                            dataHeader.ColorSpace.ConvertToRgb(scanLineColor, 0, cbFunctionSize, 0, keywordsHeader);
                            // Byte offset is the row-major pixel index times 4, with bytes in R,
                            // G, B, fourth-byte order.
                            Buffer.BlockCopy(cbFunctionSize, 0, cbGeometryType, (cbValue * cbCompositeType + cbPoints) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading into a flat surface. The surface type selects the byte layout of the
        /// colour table and the target array, and the projection and Extend handling work as in the
        /// strip overloads. Nothing is drawn when the surface is neither int nor byte based.
        /// </summary>
        internal static void ReduceComponent(GraphicShading dataHeader, PdfRenderingSurface wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (textElement == null || textElement.Length < 4)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double nameType = textElement.GetElementAsNumber(2);
            double xType = textElement.GetElementAsNumber(3);
            double cbArgument = 0.0;
            double alertMessageIndex = 1.0;
            PdfCosArray publishMethodType = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (publishMethodType != null)
            {
                if (publishMethodType.Length > 1)
                {
                    cbArgument = publishMethodType.GetElementAsNumber(0);
                    alertMessageIndex = publishMethodType.GetElementAsNumber(1);
                }
            }
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            double cbWidth = nameType - cbBuffer;
            double cbHeight = xType - wxWindowID;
            double cbLength = cbWidth * cbWidth + cbHeight * cbHeight;
            PdfMatrix cbValue = new PdfMatrix(variableHandle);
            cbValue.Invert();
            // cbPoints stays null for an unrecognised surface type, which the check below uses to
            // skip all work, including building the table.
            Array cbPoints = null;
            int cbMetrics = 0;
            int cbContent = 0;
            int cbLocal = 0;
            int collectType = 0;
            PdfIntRenderingSurface ntSurface = wrapperSet as PdfIntRenderingSurface;
            if (ntSurface != null)
            {
                cbPoints = ntSurface.Bitmap;
                // Int layout puts the fourth byte at 3 and the colour bytes at 2, 1, 0, giving
                // A<<24 | R<<16 | G<<8 | B on a little-endian machine.
                collectType = 3;
                cbMetrics = 2;
                cbContent = 1;
                cbLocal = 0;
            }
            else
            {
                PdfByteRenderingSurface arraySurface = wrapperSet as PdfByteRenderingSurface;
                if (arraySurface != null)
                {
                    // Byte layout keeps the colour bytes in R, G, B order at 0 to 2, with the
                    // fourth byte at 3.
                    cbMetrics = 0;
                    cbContent = 1;
                    cbLocal = 2;
                    collectType = 3;
                    cbPoints = arraySurface.Bitmap;
                }
            }
            if (cbPoints != null)
            {
                double[] storeType = new double[1];
                double[] cbcData;
                byte[] cbBlank = new byte[1024];
                byte[] cbPreviousSize = new byte[3];
                for (int cbSize = 0; cbSize < ProjectProvider.dataHeader; cbSize++)
                {
                    // Entry i samples t0 + (t1 - t0) * i / 256, so the last entry stops one step
                    // short of t1.
                    storeType[0] = (alertMessageIndex - cbArgument) * cbSize / 256.0 + cbArgument;
                    cbcData = dataHeader.CalculateColor(storeType);
                    dataHeader.ColorSpace.ConvertToRgb(cbcData, 0, cbPreviousSize, 0, keywordsHeader);
                    cbBlank[4 * cbSize + collectType] = (byte)firstLine;
                    cbBlank[4 * cbSize + cbMetrics] = cbPreviousSize[0];
                    cbBlank[4 * cbSize + cbContent] = cbPreviousSize[1];
                    cbBlank[4 * cbSize + cbLocal] = cbPreviousSize[2];
                }
                for (int cbService = 0; cbService < cbSegment; cbService++)
                {
                    for (int cbControl = 0; cbControl < cbCompositeType; cbControl++)
                    {
                        double x = cbControl;
                        double y = cbService;
                        cbValue.TransformPoint(ref x, ref y);
                        // Same normalised projection onto the axis, scaled by 255 and truncated to
                        // a table index.
                        int actionMethodName = (int)(((x - cbBuffer) * cbWidth + (y - wxWindowID) * cbHeight) / cbLength * 255);
                        if (actionMethodName < 0)
                        {
                            if (!dataHeader.Extend[0])
                                continue;
                            actionMethodName = 0;
                        }
                        else if (actionMethodName >= ProjectProvider.dataHeader)
                        {
                            if (!dataHeader.Extend[1])
                                continue;
                            actionMethodName = 255;
                        }
                        // For both array types the destination offset is the row-major pixel index
                        // times 4, in bytes; BlockCopy accepts the untyped Array because both
                        // element types are primitive.
                        Buffer.BlockCopy(cbBlank, actionMethodName * 4, cbPoints, (cbService * cbCompositeType + cbControl) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading into a flat surface. The quadratic solving and root selection match the
        /// strip overloads, and the table layout and target array follow the surface type. A
        /// surface of neither type draws nothing.
        /// </summary>
        internal static void PrintXmlFile(GraphicShading dataHeader, PdfRenderingSurface wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            PdfCosArray textElement = dataHeader.CosShading[PdfNames.Coords] as PdfCosArray;
            if (textElement == null || textElement.Length < 6)
                return;
            double cbBuffer = textElement.GetElementAsNumber(0);
            double wxWindowID = textElement.GetElementAsNumber(1);
            double className = textElement.GetElementAsNumber(2);
            double nameType = textElement.GetElementAsNumber(3);
            double atomExpression = textElement.GetElementAsNumber(4);
            double xType = textElement.GetElementAsNumber(5);
            double cbArgument = 0.0;
            double alertMessageIndex = 1.0;
            PdfCosArray publishMethodType = dataHeader.CosShading[PdfNames.Domain] as PdfCosArray;
            if (publishMethodType != null)
            {
                if (publishMethodType.Length > 1)
                {
                    cbArgument = publishMethodType.GetElementAsNumber(0);
                    alertMessageIndex = publishMethodType.GetElementAsNumber(1);
                }
            }
            // Pixel-independent coefficient a of the circle-parameter quadratic; zero switches
            // every pixel to the linear solution.
            double cbResult = ((cbBuffer - nameType) * (cbBuffer - nameType) + (wxWindowID - atomExpression) * (wxWindowID - atomExpression) - (className - xType) * (className - xType));
            int cbCompositeType = wrapperSet.Width;
            int cbSegment = wrapperSet.Height;
            PdfMatrix cbValue = new PdfMatrix(variableHandle);
            cbValue.Invert();
            // Marks the end circle strictly enclosed in a larger start circle, which makes the
            // smaller root preferred.
            bool cbLowType = false;
            if (className > xType)
            {
                if (Math.Sqrt((cbBuffer - nameType) * (cbBuffer - nameType) + (wxWindowID - atomExpression) * (wxWindowID - atomExpression)) < className - xType)
                    cbLowType = true;
            }
            Array cbPoints = null;
            int cbContent = 0;
            int cbLocal = 0;
            int collectType = 0;
            int cbMetrics = 0;
            // Selects the table layout: int bitmaps take B, G, R, fourth byte in byte order 0 to
            // 3, and byte bitmaps take R, G, B, fourth byte.
            PdfIntRenderingSurface ntSurface = wrapperSet as PdfIntRenderingSurface;
            if (ntSurface != null)
            {
                cbPoints = ntSurface.Bitmap;
                cbMetrics = 3;
                cbContent = 2;
                cbLocal = 1;
                collectType = 0;
            }
            else
            {
                PdfByteRenderingSurface arraySurface = wrapperSet as PdfByteRenderingSurface;
                if (arraySurface != null)
                {
                    cbContent = 0;
                    cbLocal = 1;
                    collectType = 2;
                    cbMetrics = 3;
                    cbPoints = arraySurface.Bitmap;
                }
            }
            // Skips both table building and pixel work when the surface type was not recognised.
            if (cbPoints != null)
            {
                double[] storeType = new double[1];
                double[] cbcData;
                byte[] cbBlank = new byte[1024];
                byte[] cbPreviousSize = new byte[3];
                for (int cbSize = 0; cbSize < ProjectProvider.dataHeader; cbSize++)
                {
                    storeType[0] = (alertMessageIndex - cbArgument) * cbSize / 256.0 + cbArgument;
                    cbcData = dataHeader.CalculateColor(storeType);
                    dataHeader.ColorSpace.ConvertToRgb(cbcData, 0, cbPreviousSize, 0, keywordsHeader);
                    cbBlank[4 * cbSize + cbMetrics] = (byte)firstLine;
                    cbBlank[4 * cbSize + cbContent] = cbPreviousSize[0];
                    cbBlank[4 * cbSize + cbLocal] = cbPreviousSize[1];
                    cbBlank[4 * cbSize + collectType] = cbPreviousSize[2];
                }
                for (int cbService = 0; cbService < cbSegment; cbService++)
                {
                    for (int cbControl = 0; cbControl < cbCompositeType; cbControl++)
                    {
                        double x = cbControl;
                        double y = cbService;
                        cbValue.TransformPoint(ref x, ref y);
                        double actionMethodBuilder = 0.0;
                        // Linear coefficient b of the per-pixel quadratic, built from the mapped
                        // pixel and the two circles.
                        double cbDataType = -2.0 * ((x - cbBuffer) * (nameType - cbBuffer) + (y - wxWindowID) * (atomExpression - wxWindowID) + className * (xType - className));
                        double browserList = (x - cbBuffer) * (x - cbBuffer) + (y - wxWindowID) * (y - wxWindowID) - className * className;
                        if (cbResult == 0.0)
                            actionMethodBuilder = -browserList / cbDataType;
                        else
                        {
                            // A negative discriminant means no circle of the family passes through
                            // the pixel.
                            double cbOdd = cbDataType * cbDataType - 4.0 * cbResult * browserList;
                            if (cbOdd < 0.0)
                                continue;
                            double cbTransparentIndex = Math.Sqrt(cbOdd);
                            double cbasteType, actionMethodValue;
                            // Orders the roots so that actionMethodValue is always the larger t,
                            // whatever the sign of a.
                            if (cbResult > 0)
                            {
                                cbasteType = (-cbDataType - cbTransparentIndex) / (2.0 * cbResult);
                                actionMethodValue = (-cbDataType + cbTransparentIndex) / (2.0 * cbResult);
                            }
                            else
                            {
                                actionMethodValue = (-cbDataType - cbTransparentIndex) / (2.0 * cbResult);
                                cbasteType = (-cbDataType + cbTransparentIndex) / (2.0 * cbResult);
                            }
                            // With nested circles the smaller root is used unless it lies before
                            // the start without Extend[0].
                            if (cbLowType)
                            {
                                if (cbasteType >= 0.0 || dataHeader.Extend[0] == true)
                                    actionMethodBuilder = cbasteType;
                                else
                                    actionMethodBuilder = actionMethodValue;
                            }
                            else
                            {
                                // Otherwise the larger root is used unless it lies past 1 without
                                // Extend[1].
                                if (actionMethodValue <= 1.0 || dataHeader.Extend[1] == true)
                                    actionMethodBuilder = actionMethodValue;
                                else
                                    actionMethodBuilder = cbasteType;
                            }
                            // Rejects a solution whose interpolated radius is negative.
                            if (className + actionMethodBuilder * (xType - className) < 0.0)
                                continue;
                        }
                        // t in [0, 1] maps to table indices 0 to 255 by truncating t * 255.
                        int actionMethodName = (int)(actionMethodBuilder * 255);
                        if (actionMethodName < 0)
                        {
                            if (!dataHeader.Extend[0])
                                continue;
                            actionMethodName = 0;
                        }
                        if (actionMethodName >= ProjectProvider.dataHeader)
                        {
                            if (!dataHeader.Extend[1])
                                continue;
                            actionMethodName = 255;
                        }
                        // Writes the chosen table entry at the row-major pixel position; offsets
                        // are in bytes for both bitmap types.
                        Buffer.BlockCopy(cbBlank, actionMethodName * 4, cbPoints, (cbService * cbCompositeType + cbControl) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh into a flat surface: the vertex window and flag rules match the
        /// strip overloads, and each triangle goes to the flat-surface filler.
        /// </summary>
        internal static void UncheckSelection(GraphicShading dataHeader, PdfRenderingSurface wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            DockingPaneTree cbMapping = new DockingPaneTree();
            if (!cbMapping.ReduceStore(dataHeader))
                return;
            TextFileType[] cbValue = new TextFileType[3] { new TextFileType(), new TextFileType(), new TextFileType() };
            while (!cbMapping.HideTreeNode)
            {
                TextFileType cbPoints = new TextFileType();
                // The flag for each newly read vertex decides whether the window restarts or
                // shares an edge with the previous triangle.
                int cbMetrics = cbMapping.AllocateComponent(cbPoints, variableHandle, keywordsHeader);
                if (cbMetrics == 0)
                {
                    cbValue[0] = cbPoints;
                    for (int cbContent = 1; cbContent < 3; cbContent++)
                    {
                        int cbLocal = cbMapping.AllocateComponent(cbValue[cbContent], variableHandle, keywordsHeader);
                    }
                }
                else
                {
                    // Flag 1 continues from (v1, v2); any other nonzero flag keeps v0 and
                    // continues from (v0, v2).
                    if (cbMetrics == 1)
                        cbValue[0] = cbValue[1];
                    cbValue[1] = cbValue[2];
                    cbValue[2] = cbPoints;
                }
                DisableReference(wrapperSet, firstLine, cbValue);
            }
        }

        /// <summary>
        /// Lattice mesh into a flat surface, with the same alternating two-row buffer and two
        /// triangles per cell as the strip overloads.
        /// </summary>
        internal static void ResolveContext(GraphicShading dataHeader, PdfRenderingSurface wrapperSet, PdfMatrix variableHandle, int firstLine, int keywordsHeader)
        {
            // VerticesPerRow below 2 cannot form a cell; the upper bound keeps the two-row buffer
            // size from overflowing.
            int cbBlob = (int)dataHeader.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (cbBlob < 2 || cbBlob > int.MaxValue / 2)
                return;
            DockingPaneTree cbLiteral = new DockingPaneTree();
            if (!cbLiteral.ReduceStore(dataHeader))
                return;
            TextFileType[] cbNumeric = new TextFileType[cbBlob * 2];
            for (int cbSymbol = 0; cbSymbol < cbNumeric.Length; cbSymbol++)
                cbNumeric[cbSymbol] = new TextFileType();
            if (!cbLiteral.PublishTeltanex(cbNumeric, 0, cbBlob, variableHandle, keywordsHeader))
                return;
            int collectedValue = 0;
            while (true)
            {
                int cbMapping = collectedValue * cbBlob;
                int cbValue = (1 - collectedValue) * cbBlob;
                // Reading stops the method at the first row that cannot be read completely.
                if (!cbLiteral.PublishTeltanex(cbNumeric, cbValue, cbBlob, variableHandle, keywordsHeader))
                    return;
                TextFileType[] cbPoints = new TextFileType[3];
                // For each column, splits the cell into (prev[i], cur[i-1], prev[i-1]) and
                // (prev[i], cur[i-1], cur[i]).
                for (int cbMetrics = 1; cbMetrics < cbBlob; cbMetrics++)
                {
                    cbPoints[0] = cbNumeric[cbMapping + cbMetrics];
                    cbPoints[1] = cbNumeric[cbValue + cbMetrics - 1];
                    cbPoints[2] = cbNumeric[cbMapping + cbMetrics - 1];
                    DisableReference(wrapperSet, firstLine, cbPoints);
                    cbPoints[2] = cbNumeric[cbValue + cbMetrics];
                    DisableReference(wrapperSet, firstLine, cbPoints);
                }
                // Swaps the roles of the two buffer halves so the next row overwrites the older
                // one.
                collectedValue = 1 - collectedValue;
            }
        }

        /// <summary>
        /// Gouraud triangle filler for a flat surface. The surface type picks the byte layout and
        /// the target array. Rows and columns are computed as in the strip fillers, and pixels are
        /// addressed as (row * width + column) * 4 bytes.
        /// </summary>
        private static void DisableReference(PdfRenderingSurface dataHeader, int wrapperSet, TextFileType[] variableHandle)
        {
            double firstLine = variableHandle[0].wrapperSet;
            double keywordsHeader = variableHandle[0].wrapperSet;
            for (int filterSet = 1; filterSet < 3; filterSet++)
            {
                if (firstLine > variableHandle[filterSet].wrapperSet)
                    firstLine = variableHandle[filterSet].wrapperSet;
                if (keywordsHeader < variableHandle[filterSet].wrapperSet)
                    keywordsHeader = variableHandle[filterSet].wrapperSet;
            }
            // A triangle with all vertices on the same y has no rows to fill.
            if (firstLine == keywordsHeader)
                return;
            int handleLongPressedError = (int)Math.Floor(firstLine);
            int cbFormatType = (int)Math.Ceiling(keywordsHeader);
            if (handleLongPressedError < 0)
                handleLongPressedError = 0;
            int cbMainType = dataHeader.Width;
            int cbTotalValue = dataHeader.Height;
            byte[] cbFunctionType = new byte[4];
            double[] intervalV = new double[3];
            double[] intervalX = new double[3];
            double[] intervalC = new double[3];
            double[] intervalM = new double[3];
            // Layout and bitmap are chosen by surface type: int bitmaps put the first colour value
            // at byte 2 and the third at 0, while byte bitmaps use 0, 1, 2. In both, the fourth
            // byte sits at 3.
            Array cbTreeType = null;
            int smallValue = 0;
            int really = 0;
            int belongs = 0;
            int managementDescriptor = 0;
            PdfIntRenderingSurface ntSurface = dataHeader as PdfIntRenderingSurface;
            if (ntSurface != null)
            {
                cbTreeType = ntSurface.Bitmap;
                managementDescriptor = 3;
                smallValue = 2;
                really = 1;
                belongs = 0;
            }
            else
            {
                PdfByteRenderingSurface arraySurface = dataHeader as PdfByteRenderingSurface;
                if (arraySurface != null)
                {
                    smallValue = 0;
                    really = 1;
                    belongs = 2;
                    managementDescriptor = 3;
                    cbTreeType = arraySurface.Bitmap;
                }
            }
            // The fourth byte comes from the caller's value and is the same for every pixel of the
            // triangle.
            cbFunctionType[managementDescriptor] = (byte)wrapperSet;
            if (cbFormatType >= cbTotalValue)
                cbFormatType = cbTotalValue - 1;
            // Scans rows floor(min y) to ceil(max y), clipped to 0 and Height - 1.
            for (int roarPrint = handleLongPressedError; roarPrint <= cbFormatType; roarPrint++)
            {
                int cbKeyType = 0;
                for (int cbShaderType = 0; cbShaderType < 3; cbShaderType++)
                {
                    TextFileType cbMap = variableHandle[cbShaderType];
                    TextFileType cbMessageSize = variableHandle[(cbShaderType + 1) % 3];
                    // Collects the x where each non-horizontal edge crosses this row, using the
                    // half-open rule so a shared vertex is counted once.
                    if (EditActivator(roarPrint, cbMap.dataHeader, cbMap.wrapperSet, cbMessageSize.dataHeader, cbMessageSize.wrapperSet, ref intervalV[cbKeyType]))
                    {
                        intervalX[cbKeyType] = cbMap.variableHandle + (cbMessageSize.variableHandle - cbMap.variableHandle) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        intervalC[cbKeyType] = cbMap.firstLine + (cbMessageSize.firstLine - cbMap.firstLine) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        intervalM[cbKeyType] = cbMap.keywordsHeader + (cbMessageSize.keywordsHeader - cbMap.keywordsHeader) * (roarPrint - cbMap.wrapperSet) / (cbMessageSize.wrapperSet - cbMap.wrapperSet);
                        cbKeyType++;
                    }
                }
                // A span is drawn only when exactly two edges cross the row.
                if (cbKeyType == 2)
                {
                    int cbSerialDataType, cbTypeList, cbFinalList, cbPrimaryType;
                    if (intervalV[0] < intervalV[1])
                    {
                        cbSerialDataType = (int)Math.Floor(intervalV[0]);
                        cbTypeList = (int)Math.Ceiling(intervalV[1]);
                        cbFinalList = 0;
                        cbPrimaryType = 1;
                    }
                    else
                    {
                        cbSerialDataType = (int)Math.Floor(intervalV[1]);
                        cbTypeList = (int)Math.Ceiling(intervalV[0]);
                        cbFinalList = 1;
                        cbPrimaryType = 0;
                    }
                    int pauseSystem = cbSerialDataType;
                    int pauseWorker = cbTypeList;
                    if (pauseSystem < 0)
                        pauseSystem = 0;
                    if (pauseWorker > cbMainType)
                        pauseWorker = cbMainType;
                    // Colour step per column, taken over the unclipped span width so the gradient
                    // does not depend on clipping.
                    double cbPrivateValue = (intervalX[cbPrimaryType] - intervalX[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double cbChangeValue = (intervalC[cbPrimaryType] - intervalC[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double cbPopupValue = (intervalM[cbPrimaryType] - intervalM[cbFinalList]) / (cbTypeList - cbSerialDataType);
                    double optionSet = intervalX[cbFinalList] + (pauseSystem - cbSerialDataType) * cbPrivateValue;
                    double dangerType = intervalC[cbFinalList] + (pauseSystem - cbSerialDataType) * cbChangeValue;
                    double spellingType = intervalM[cbFinalList] + (pauseSystem - cbSerialDataType) * cbPopupValue;
                    for (int linkType = pauseSystem; linkType < pauseWorker; linkType++)
                    {
                        optionSet += cbPrivateValue;
                        dangerType += cbChangeValue;
                        spellingType += cbPopupValue;
                        cbFunctionType[smallValue] = (byte)(optionSet * 255 + 0.5);
                        cbFunctionType[really] = (byte)(dangerType * 255 + 0.5);
                        cbFunctionType[belongs] = (byte)(spellingType * 255 + 0.5);
                        // Row-major byte offset (row * width + column) * 4, which for an int
                        // bitmap is element row * width + column.
                        Buffer.BlockCopy(cbFunctionType, 0, cbTreeType, (roarPrint * cbMainType + linkType) * 4, 4);
                    }
                }
            }
        }
    }
}
