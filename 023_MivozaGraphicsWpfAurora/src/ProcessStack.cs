/*
 * Rasterizes PDF shadings into pixel buffers: function-based shadings, axial and radial gradients,
 * free-form triangle meshes and lattice meshes. Each kind has three overloads: one for strip
 * surfaces with int rows, one for strip surfaces with byte rows, and one for flat surfaces whose
 * concrete buffer type is tested at run time. The gradient methods map each device pixel back into
 * shading space through an inverted matrix and ask the shading's CalculateColor and
 * ColorSpace.ConvertToRgb for its colour. The mesh methods pull vertices from a TeltanexToken
 * reader and hand each triangle to AllocateAction, which fills it row by row using UncheckActivity
 * for the edge crossings. No state is kept between calls, and the alpha value passed in is written
 * unchanged into every pixel drawn.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Groups the shading rasterizers; every working method is static and writes straight into the
    /// bitmap arrays of the surface it is given, returning nothing.
    /// </summary>
    internal class ProcessStack
    {
        /// <summary>
        /// Number of entries in the precomputed gradient colour table; each entry holds four bytes,
        /// which is why the tables are 1024 bytes long, and per-pixel indices are tested against
        /// this bound before being clamped to 0 or 255. Parameters named dataPosition hide this
        /// field inside the methods, so they refer to it as ProcessStack.dataPosition.
        /// </summary>
        internal const int dataPosition = 256;

        /// <summary>
        /// Создает нового менеджера ProcessStack.
        /// </summary>
        public ProcessStack()
        {
        }

        /// <summary>
        /// Builds the pixel-to-domain matrix for a function-based shading. It inverts a copy of the
        /// device matrix activeNode, inverts a copy of the shading's own Matrix entry (or of a
        /// default-constructed PdfMatrix when that entry is not an array), and combines the two
        /// with Multiply(..., true). Copies are taken before each Invert, so the caller's matrix is
        /// never modified. BatchBuildTemplate uses the result to turn every pixel into the
        /// coordinates it compares against the Domain rectangle.
        /// </summary>
        private static PdfMatrix CloseTeltanex(GraphicShading dataPosition, PdfMatrix activeNode)
        {
            PdfMatrix value = new PdfMatrix();
            // Any value that is not a PdfCosArray, including an absent one, leaves the default
            // matrix in place; a present array supplies the six numbers in order.
            PdfCosArray matrix = dataPosition.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
            {
                value = new PdfMatrix(
                    matrix.GetElementAsNumber(0),
                    matrix.GetElementAsNumber(1),
                    matrix.GetElementAsNumber(2),
                    matrix.GetElementAsNumber(3),
                    matrix.GetElementAsNumber(4),
                    matrix.GetElementAsNumber(5));
            }

            // Inverting the device matrix turns device pixels back into the space in which the
            // shading Matrix is defined.
            PdfMatrix result = new PdfMatrix(activeNode);
            result.Invert();

            PdfMatrix inverted = new PdfMatrix(value);
            inverted.Invert();
            result.Multiply(inverted, true);

            return result;
        }

        /// <summary>
        /// Finds where the horizontal row y = dataPosition crosses the edge from (activeNode,
        /// previousVersion) to (firstUserData, syncObjectHeader), and writes that x into
        /// parentLock. It returns false and leaves parentLock untouched when the edge is horizontal
        /// or the row lies outside the edge's half-open y range [lower, upper). Example: the edge
        /// from (0, 0) to (10, 10) and row 5 give parentLock = 0 + 10 * 5 / 10 = 5.
        /// </summary>
        private static bool UncheckActivity(int dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader, ref double parentLock)
        {
            // A horizontal edge has no single crossing point with a row; rejecting it here also
            // keeps the division below from using a zero denominator.
            if (previousVersion == syncObjectHeader)
            {
                return false;
            }

            // The lower y end is included and the upper end excluded, whichever direction the edge
            // runs. With triangle vertices at y = 0, 5 and 10, row 5 counts only the edge starting
            // at 5 and the long edge, so a row through a shared vertex still yields two crossings
            // and not three; row 10 yields none.
            if (previousVersion < syncObjectHeader)
            {
                if (dataPosition < previousVersion || dataPosition >= syncObjectHeader)
                {
                    return false;
                }
            }
            else
            {
                if (dataPosition < syncObjectHeader || dataPosition >= previousVersion)
                {
                    return false;
                }
            }

            // Interpolates x by the fraction of the edge's height the row has travelled;
            // previousVersion is subtracted in both numerator and denominator, so the same formula
            // serves edges running up or down.
            parentLock = activeNode + ((firstUserData - activeNode) * (dataPosition - previousVersion)) / (syncObjectHeader - previousVersion);

            return true;
        }

        /// <summary>
        /// Fills a function-based shading into a strip surface whose rows are int arrays of packed
        /// pixels. Each pixel is mapped with the matrix from CloseTeltanex; pixels landing outside
        /// the Domain rectangle are left as they were, and the rest receive the colour the shading
        /// function gives for the mapped point. firstUserData becomes the top byte of every written
        /// pixel, and syncObjectHeader is only passed on to ConvertToRgb.
        /// </summary>
        internal static void BatchBuildTemplate(GraphicShading dataPosition, PdfStripRenderingSurface<int> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfMatrix matrix = CloseTeltanex(dataPosition, previousVersion);
            if (matrix == null)
            {
                return;
            }

            // Without a Domain array the rectangle defaults to x in [0, 1] and y in [0, 1]; an
            // array with fewer than four numbers cannot describe both ranges, so nothing is drawn.
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (dataPositions.Length < 4)
            {
                return;
            }

            // Domain order is x-min, x-max, y-min, y-max, and the bounds test below includes both
            // ends of each range.
            double xLeft = dataPositions.GetElementAsNumber(0);
            double xRight = dataPositions.GetElementAsNumber(1);
            double yBottom = dataPositions.GetElementAsNumber(2);
            double yTop = dataPositions.GetElementAsNumber(3);

            int width = activeNode.Width;
            int height = activeNode.Height;
            // Scratch buffers are allocated once and reused for every pixel: shapes holds the two
            // function inputs, and dataBackground receives the converted colour in its first three
            // bytes.
            double[] shapes = new double[2];
            double[] shapePoints;
            byte[] dataBackground = new byte[4];
            // Alpha does not change during the fill, so it is stored in the scratch buffer once,
            // before the loops.
            dataBackground[3] = (byte)firstUserData;
            // Row-indexed bitmap: element activePoint is the int array for that row, with one
            // packed pixel per element.
            int[][] resource = activeNode.Bitmap;
            // Each pixel is sampled at its integer coordinates (i, activePoint), with no
            // half-pixel offset.
            for (int activePoint = 0; activePoint < height; activePoint++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = activePoint;
                    matrix.TransformPoint(ref x, ref y);

                    // Points outside the Domain keep whatever the surface already held, so the
                    // shading covers only its declared rectangle after mapping.
                    if (x < xLeft || x > xRight || y < yBottom || y > yTop)
                    {
                        continue;
                    }

                    shapes[0] = x;
                    shapes[1] = y;

                    // CalculateColor evaluates the shading function at the mapped point; its
                    // components are converted into the first three bytes of dataBackground.
                    shapePoints = dataPosition.CalculateColor(shapes);
                    dataPosition.ColorSpace.ConvertToRgb(shapePoints, 0, dataBackground, 0, syncObjectHeader);

                    // Packs alpha and the three converted bytes from the most significant byte
                    // down. Example: alpha 255 with bytes 10, 20, 30 gives 0xFF0A141E. An alpha
                    // above 127 sets the sign bit, which is simply the top byte of the packed
                    // value; the smaller terms each occupy their own byte, so adding them cannot
                    // carry into it.
                    resource[activePoint][i] =
                        (firstUserData << 24) +
                        (dataBackground[0] << 16) +
                        (dataBackground[1] << 8) +
                        (dataBackground[2]);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the function-based fill. Sampling, the Domain test and the
        /// colour evaluation are identical; each pixel is stored as the four scratch bytes in
        /// memory order, the three converted bytes followed by alpha at offset 3.
        /// </summary>
        internal static void BatchBuildTemplate(GraphicShading dataPosition, PdfStripRenderingSurface<byte> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfMatrix matrix = CloseTeltanex(dataPosition, previousVersion);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (dataPositions.Length < 4)
            {
                return;
            }

            double xLeft = dataPositions.GetElementAsNumber(0);
            double xRight = dataPositions.GetElementAsNumber(1);
            double yBottom = dataPositions.GetElementAsNumber(2);
            double yTop = dataPositions.GetElementAsNumber(3);

            int width = activeNode.Width;
            int height = activeNode.Height;
            double[] shapes = new double[2];
            double[] shapePoints;
            byte[] dataBackground = new byte[4];
            dataBackground[3] = (byte)firstUserData;
            // Each row is a byte array holding four bytes per pixel.
            byte[][] resource = activeNode.Bitmap;
            for (int activePoint = 0; activePoint < height; activePoint++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = activePoint;
                    matrix.TransformPoint(ref x, ref y);

                    if (x < xLeft || x > xRight || y < yBottom || y > yTop)
                    {
                        continue;
                    }

                    shapes[0] = x;
                    shapes[1] = y;

                    shapePoints = dataPosition.CalculateColor(shapes);
                    dataPosition.ColorSpace.ConvertToRgb(shapePoints, 0, dataBackground, 0, syncObjectHeader);

                    // Pixel i of the row starts at byte i * 4; the scratch buffer is copied whole,
                    // so the alpha byte set before the loop travels with every pixel.
                    Buffer.BlockCopy(dataBackground, 0, resource[activePoint], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an axial gradient into a strip surface with int rows. Coords gives the axis from
        /// (x0, y0) to (x1, y1). Each pixel, mapped back through the inverted device matrix, is
        /// projected onto that axis, and the resulting parameter is scaled into a 256-entry colour
        /// table built once from the shading function over the Domain. Indices past either end of
        /// the table are drawn only when the matching Extend flag is set, and then take the end
        /// colour.
        /// </summary>
        internal static void CloneSelection(GraphicShading dataPosition, PdfStripRenderingSurface<int> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            // Fewer than four coordinates cannot define the axis, so nothing is drawn.
            if (dataPositions == null || dataPositions.Length < 4)
            {
                return;
            }

            double firstBackground = dataPositions.GetElementAsNumber(0);
            double syncRegister = dataPositions.GetElementAsNumber(1);
            double endObjectHeader = dataPositions.GetElementAsNumber(2);
            double previousFamilyImage = dataPositions.GetElementAsNumber(3);

            // The Domain defaults to [0, 1]; only its first two entries are read, and an array
            // with fewer than two leaves the default in place.
            double xLeft = 0d;
            double xRight = 1d;

            PdfCosArray dataPositions2 = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dataPositions2 != null)
            {
                if (dataPositions2.Length > 1)
                {
                    xLeft = dataPositions2.GetElementAsNumber(0);
                    xRight = dataPositions2.GetElementAsNumber(1);
                }
            }

            int width = activeNode.Width;
            int height = activeNode.Height;

            // revisedTemplate and footerData form the axis vector and firstBuild its squared
            // length, so the projection below needs no square root. Example: an axis from (0, 0)
            // to (100, 0) gives the vector (100, 0) and firstBuild 10000.
            double revisedTemplate = endObjectHeader - firstBackground;
            double footerData = previousFamilyImage - syncRegister;
            double firstBuild = revisedTemplate * revisedTemplate + footerData * footerData;

            // Only the device matrix is inverted here; Coords are compared directly in the space
            // that inverse produces, without the Matrix entry used by the function-based fill.
            PdfMatrix matrix = new PdfMatrix(previousVersion);
            matrix.Invert();

            // Rows are int arrays with one packed pixel per element; BlockCopy below addresses
            // them as raw bytes.
            int[][] destinationPhase = activeNode.Bitmap;
            // Byte offsets of the channels inside one int pixel. On little-endian hardware the
            // lowest-addressed byte is the least significant, so this layout produces the same
            // alpha-red-green-blue packing that BatchBuildTemplate builds with shifts.
            int destinationOrigin = 3; // a
            int initSection = 2; // r
            int initAction = 1; // g
            int initInstance = 0; // b

            double[] startAssistant = new double[1];
            double[] undoInstance;
            // Colour table of 256 four-byte entries laid out in the surface's own pixel byte
            // order, so a whole entry can be block-copied into a row; startOwner receives the
            // three converted bytes for one entry.
            byte[] parentOption = new byte[1024];
            byte[] startOwner = new byte[3];
            // Entry k holds the colour at Domain value xLeft + (xRight - xLeft) * k / 256.
            // Example: Domain [0, 1] samples 0 for entry 0 and 0.99609375 for entry 255.
            for (int activeNext = 0; activeNext < ProcessStack.dataPosition; activeNext++)
            {
                startAssistant[0] = (xRight - xLeft) * activeNext / 256.0 + xLeft;
                undoInstance = dataPosition.CalculateColor(startAssistant);
                dataPosition.ColorSpace.ConvertToRgb(undoInstance, 0, startOwner, 0, syncObjectHeader);

                // Alpha is the same in every entry; the three converted bytes go to the red, green
                // and blue offsets in that order.
                parentOption[4 * activeNext + destinationOrigin] = (byte)firstUserData;
                parentOption[4 * activeNext + initSection] = startOwner[0];
                parentOption[4 * activeNext + initAction] = startOwner[1];
                parentOption[4 * activeNext + initInstance] = startOwner[2];
            }

            // Pixels are visited row by row, and each is mapped into Coords space before it is
            // projected.
            for (int i = 0; i < height; i++)
            {
                for (int b = 0; b < width; b++)
                {
                    double x = b;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    // Projects the pixel onto the axis as dot(p - start, axis) / |axis|², scales
                    // by 255 and truncates toward zero. Example: with the axis from (0, 0) to
                    // (100, 0), pixel x = 50 gives 0.5 and index 127; x = -0.2 gives -0.51, which
                    // truncates to 0 and is therefore treated as inside.
                    int activeRead = (int)(((x - firstBackground) * revisedTemplate + (y - syncRegister) * footerData) / firstBuild * 255);
                    // Before the start of the axis the pixel is skipped unless Extend[0] is set,
                    // in which case it takes the first entry; at index 256 or more the same rule
                    // applies with Extend[1] and the last entry.
                    if (activeRead < 0)
                    {
                        if (!dataPosition.Extend[0])
                        {
                            continue;
                        }
                        activeRead = 0;
                    }
                    else if (activeRead >= ProcessStack.dataPosition)
                    {
                        if (!dataPosition.Extend[1])
                        {
                            continue;
                        }
                        activeRead = 255;
                    }

                    // Copies one four-byte table entry into the int row; BlockCopy counts the
                    // destination offset in bytes, hence b * 4 for pixel b.
                    Buffer.BlockCopy(parentOption, activeRead * 4, destinationPhase[i], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the axial fill. The projection, table and Extend handling are
        /// unchanged; only the channel offsets differ, so each entry lands in the row as red,
        /// green, blue and alpha in memory order.
        /// </summary>
        internal static void CloneSelection(GraphicShading dataPosition, PdfStripRenderingSurface<byte> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (dataPositions == null || dataPositions.Length < 4)
            {
                return;
            }

            double firstBackground = dataPositions.GetElementAsNumber(0);
            double syncRegister = dataPositions.GetElementAsNumber(1);
            double endObjectHeader = dataPositions.GetElementAsNumber(2);
            double previousFamilyImage = dataPositions.GetElementAsNumber(3);

            double xLeft = 0d;
            double xRight = 1d;

            PdfCosArray dataPositions2 = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dataPositions2 != null)
            {
                if (dataPositions2.Length > 1)
                {
                    xLeft = dataPositions2.GetElementAsNumber(0);
                    xRight = dataPositions2.GetElementAsNumber(1);
                }
            }

            int width = activeNode.Width;
            int height = activeNode.Height;

            double revisedTemplate = endObjectHeader - firstBackground;
            double footerData = previousFamilyImage - syncRegister;
            double firstBuild = revisedTemplate * revisedTemplate + footerData * footerData;

            PdfMatrix matrix = new PdfMatrix(previousVersion);
            matrix.Invert();

            // Byte rows store channels in the order red, green, blue, alpha, so the table is laid
            // out that way and not in the reversed order used for int rows.
            int destinationOrigin = 0; // r
            int initAction = 1; // g
            int initSection = 2; // b
            int destinationPhase = 3; // a
            byte[][] startRegister = activeNode.Bitmap;
            double[] startAssistant = new double[1];
            double[] undoInstance;
            byte[] parentOption = new byte[1024];
            byte[] startOwner = new byte[3];
            for (int activeBackground = 0; activeBackground < ProcessStack.dataPosition; activeBackground++)
            {
                startAssistant[0] = (xRight - xLeft) * activeBackground / 256.0 + xLeft;
                undoInstance = dataPosition.CalculateColor(startAssistant);
                dataPosition.ColorSpace.ConvertToRgb(undoInstance, 0, startOwner, 0, syncObjectHeader);

                parentOption[4 * activeBackground + destinationPhase] = (byte)firstUserData;
                parentOption[4 * activeBackground + destinationOrigin] = startOwner[0];
                parentOption[4 * activeBackground + initAction] = startOwner[1];
                parentOption[4 * activeBackground + initSection] = startOwner[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int activeBackground = 0; activeBackground < width; activeBackground++)
                {
                    double x = activeBackground;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    // Same projection and truncation as in the int-row overload; the chosen entry
                    // is copied to byte offset activeBackground * 4 of row i.
                    int visualResource = (int)(((x - firstBackground) * revisedTemplate + (y - syncRegister) * footerData) / firstBuild * 255);
                    if (visualResource < 0)
                    {
                        if (!dataPosition.Extend[0])
                        {
                            continue;
                        }

                        visualResource = 0;
                    }
                    else if (visualResource >= ProcessStack.dataPosition)
                    {
                        if (!dataPosition.Extend[1])
                        {
                            continue;
                        }

                        visualResource = 255;
                    }

                    Buffer.BlockCopy(parentOption, visualResource * 4, startRegister[i], activeBackground * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial gradient into a strip surface with int rows. Coords gives a start circle
        /// (x0, y0, r0) and an end circle (x1, y1, r1). For each pixel mapped back through the
        /// inverted device matrix, the method solves for the parameter t at which the interpolated
        /// circle passes through the pixel, chooses one root according to the Extend flags, and
        /// uses t to index a 256-entry colour table built as in the axial fill.
        /// </summary>
        internal static void NavigateMemory(GraphicShading dataPosition, PdfStripRenderingSurface<int> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (dataPositions == null || dataPositions.Length < 6)
            {
                return;
            }

            // Coords order is x0, y0, r0, x1, y1, r1, so baseCache is the start radius and
            // staticShape the end radius.
            double firstBackground = dataPositions.GetElementAsNumber(0);
            double syncRegister = dataPositions.GetElementAsNumber(1);
            double baseCache = dataPositions.GetElementAsNumber(2);
            double endObjectHeader = dataPositions.GetElementAsNumber(3);
            double previousFamilyImage = dataPositions.GetElementAsNumber(4);
            double staticShape = dataPositions.GetElementAsNumber(5);

            double xLeft = 0d;
            double xRight = 1d;

            PdfCosArray dataPositions2 = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dataPositions2 != null)
            {
                if (dataPositions2.Length > 1)
                {
                    xLeft = dataPositions2.GetElementAsNumber(0);
                    xRight = dataPositions2.GetElementAsNumber(1);
                }
            }

            // lastBatch is the quadratic coefficient a = |c1 - c0|² - (r1 - r0)². It does not
            // depend on the pixel, so it is computed once; it is zero when the centre distance
            // equals the radius difference, and the per-pixel code then solves a linear equation
            // instead.
            double lastBatch = (firstBackground - endObjectHeader) * (firstBackground - endObjectHeader) + (syncRegister - previousFamilyImage) * (syncRegister - previousFamilyImage) - (baseCache - staticShape) * (baseCache - staticShape);

            int width = activeNode.Width;
            int height = activeNode.Height;

            PdfMatrix matrix = new PdfMatrix(previousVersion);
            matrix.Invert();

            // Set when the end circle lies inside the start circle: the start radius is larger and
            // the centre distance, truncated to an integer, is less than the radius difference.
            // The smaller root is then preferred below. Example: equal centres with r0 = 100 and
            // r1 = 10 give distance 0 < 90, so the flag is set.
            bool largePieces = false;
            if (baseCache > staticShape && (int)Math.Sqrt((firstBackground - endObjectHeader) * (firstBackground - endObjectHeader) + (syncRegister - previousFamilyImage) * (syncRegister - previousFamilyImage)) < baseCache - staticShape)
            {
                largePieces = true;
            }

            // Same little-endian alpha-red-green-blue byte layout as the axial fill for int rows.
            int initSection = 2; // r
            int initAction = 1; // g
            int initInstance = 0; // b
            int activeRequest = 3; // a

            int[][] destinationPhase = activeNode.Bitmap;
            double[] startAssistant = new double[1];
            double[] undoInstance;
            byte[] parentOption = new byte[1024];
            byte[] startOwner = new byte[3];
            // The table is built exactly as in the axial fill; t in [0, 1] later selects an entry,
            // so the Domain affects the result only through these samples.
            for (int activeBackground = 0; activeBackground < ProcessStack.dataPosition; activeBackground++)
            {
                startAssistant[0] = (xRight - xLeft) * activeBackground / 256.0 + xLeft;
                undoInstance = dataPosition.CalculateColor(startAssistant);
                dataPosition.ColorSpace.ConvertToRgb(undoInstance, 0, startOwner, 0, syncObjectHeader);

                parentOption[4 * activeBackground + activeRequest] = (byte)firstUserData;
                parentOption[4 * activeBackground + initSection] = startOwner[0];
                parentOption[4 * activeBackground + initAction] = startOwner[1];
                parentOption[4 * activeBackground + initInstance] = startOwner[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int b = 0; b < width; b++)
                {
                    double x = b;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    // With p the mapped pixel, firstGuide is the linear coefficient b = -2 *
                    // (dot(p - c0, c1 - c0) + r0 * (r1 - r0)) and syncCache is the constant c = |p
                    // - c0|² - r0² of a*t² + b*t + c = 0. The equation says p lies on the circle
                    // with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0).
                    double firstGuide = -2.0 * ((x - firstBackground) * (endObjectHeader - firstBackground) + (y - syncRegister) * (previousFamilyImage - syncRegister) + baseCache * (staticShape - baseCache));
                    double syncCache = (x - firstBackground) * (x - firstBackground) + (y - syncRegister) * (y - syncRegister) - baseCache * baseCache;

                    double yBottom = 0d;
                    // When a is zero the equation is linear and t = -c / b.
                    if (lastBatch == 0d)
                    {
                        yBottom = -syncCache / firstGuide;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so it is left untouched.
                        double startPhase = firstGuide * firstGuide - 4 * lastBatch * syncCache;
                        if (startPhase < 0)
                        {
                            continue;
                        }
                        double emphasizedMemory = Math.Sqrt(startPhase);
                        double shapeStack;
                        double precisionManager;
                        // Dividing by a negative a reverses the order of the two roots, so the
                        // branches swap assignments; shapeStack always receives the smaller t and
                        // precisionManager the larger.
                        if (lastBatch > 0)
                        {
                            shapeStack = (-firstGuide - emphasizedMemory) / (2.0 * lastBatch);
                            precisionManager = (-firstGuide + emphasizedMemory) / (2.0 * lastBatch);
                        }
                        else
                        {
                            precisionManager = (-firstGuide - emphasizedMemory) / (2.0 * lastBatch);
                            shapeStack = (-firstGuide + emphasizedMemory) / (2.0 * lastBatch);
                        }

                        // When the end circle sits inside the start circle, the smaller root is
                        // taken if it is non-negative or the start is extended, otherwise the
                        // larger one. In every other case the larger root is taken if it is at
                        // most 1 or the end is extended, otherwise the smaller. Example: c0 = c1 =
                        // (0, 0), r0 = 0, r1 = 100 and pixel (50, 0) give a = -10000, b = 0, c =
                        // 2500, roots -0.5 and 0.5, and t = 0.5.
                        if (largePieces)
                        {
                            if (shapeStack >= 0 || dataPosition.Extend[0])
                            {
                                yBottom = shapeStack;
                            }
                            else
                            {
                                yBottom = precisionManager;
                            }
                        }
                        else
                        {
                            if (precisionManager <= 1 || dataPosition.Extend[1])
                            {
                                yBottom = precisionManager;
                            }
                            else
                            {
                                yBottom = shapeStack;
                            }
                        }

                        // A root that gives the circle a negative radius, r0 + t(r1 - r0) < 0,
                        // describes no real circle, so the pixel is skipped; in the example above
                        // t = 0.5 gives radius 50 and passes.
                        if (baseCache + yBottom * (staticShape - baseCache) < 0)
                        {
                            continue;
                        }
                    }

                    // t is scaled to a table index and truncated toward zero, so t = 0.5 gives
                    // 127; indices below 0 or at 256 and above follow the same Extend rules as the
                    // axial fill.
                    int activeRead = (int)(yBottom * 255);
                    if (activeRead < 0)
                    {
                        if (!dataPosition.Extend[0])
                        {
                            continue;
                        }

                        activeRead = 0;
                    }

                    if (activeRead >= ProcessStack.dataPosition)
                    {
                        if (!dataPosition.Extend[1])
                        {
                            continue;
                        }

                        activeRead = 255;
                    }

                    // Writes the four bytes of the chosen entry at byte offset b * 4 of row i.
                    Buffer.BlockCopy(parentOption, activeRead * 4, destinationPhase[i], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the radial fill. The quadratic set-up and root selection are
        /// unchanged, and table entries are laid out red, green, blue, alpha to match the byte
        /// rows.
        /// </summary>
        internal static void NavigateMemory(GraphicShading dataPosition, PdfStripRenderingSurface<byte> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (dataPositions == null || dataPositions.Length < 6)
            {
                return;
            }

            double firstBackground = dataPositions.GetElementAsNumber(0);
            double syncRegister = dataPositions.GetElementAsNumber(1);
            double baseCache = dataPositions.GetElementAsNumber(2);
            double endObjectHeader = dataPositions.GetElementAsNumber(3);
            double previousFamilyImage = dataPositions.GetElementAsNumber(4);
            double staticShape = dataPositions.GetElementAsNumber(5);

            double xLeft = 0d;
            double xRight = 1d;

            PdfCosArray dataPositions2 = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dataPositions2 != null)
            {
                if (dataPositions2.Length > 1)
                {
                    xLeft = dataPositions2.GetElementAsNumber(0);
                    xRight = dataPositions2.GetElementAsNumber(1);
                }
            }

            double lastBatch = (firstBackground - endObjectHeader) * (firstBackground - endObjectHeader) + (syncRegister - previousFamilyImage) * (syncRegister - previousFamilyImage) - (baseCache - staticShape) * (baseCache - staticShape);

            int width = activeNode.Width;
            int height = activeNode.Height;

            PdfMatrix matrix = new PdfMatrix(previousVersion);
            matrix.Invert();

            // The start circle is larger and encloses the end circle, which decides below which of
            // the two roots is preferred.
            bool largePieces = false;
            if (baseCache > staticShape && (int)Math.Sqrt((firstBackground - endObjectHeader) * (firstBackground - endObjectHeader) + (syncRegister - previousFamilyImage) * (syncRegister - previousFamilyImage)) < baseCache - staticShape)
            {
                largePieces = true;
            }

            int destinationOrigin = 0; // r
            int initAction = 1; // g
            int initSection = 2; // b
            int destinationPhase = 3; // a
            byte[][] startRegister = activeNode.Bitmap;
            double[] startAssistant = new double[1];
            double[] undoInstance;
            byte[] parentOption = new byte[1024];
            byte[] startOwner = new byte[3];
            for (int activeBackground = 0; activeBackground < ProcessStack.dataPosition; activeBackground++)
            {
                startAssistant[0] = (xRight - xLeft) * activeBackground / 256.0 + xLeft;
                undoInstance = dataPosition.CalculateColor(startAssistant);
                dataPosition.ColorSpace.ConvertToRgb(undoInstance, 0, startOwner, 0, syncObjectHeader);

                parentOption[4 * activeBackground + destinationPhase] = (byte)firstUserData;
                parentOption[4 * activeBackground + destinationOrigin] = startOwner[0];
                parentOption[4 * activeBackground + initAction] = startOwner[1];
                parentOption[4 * activeBackground + initSection] = startOwner[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int b = 0; b < width; b++)
                {
                    double x = b;
                    double y = i;
                    matrix.TransformPoint(ref x, ref y);

                    double firstGuide = -2.0 * ((x - firstBackground) * (endObjectHeader - firstBackground) + (y - syncRegister) * (previousFamilyImage - syncRegister) + baseCache * (staticShape - baseCache));
                    double syncCache = (x - firstBackground) * (x - firstBackground) + (y - syncRegister) * (y - syncRegister) - baseCache * baseCache;

                    double yBottom = 0d;
                    if (lastBatch == 0d)
                    {
                        yBottom = -syncCache / firstGuide;
                    }
                    else
                    {
                        // The discriminant b² - 4ac; from here on the computation matches the
                        // int-row overload step for step.
                        double startPhase = firstGuide * firstGuide - 4 * lastBatch * syncCache;
                        if (startPhase < 0)
                        {
                            continue;
                        }

                        double emphasizedMemory = Math.Sqrt(startPhase);
                        double shapeStack;
                        double precisionManager;
                        if (lastBatch > 0)
                        {
                            shapeStack = (-firstGuide - emphasizedMemory) / (2.0 * lastBatch);
                            precisionManager = (-firstGuide + emphasizedMemory) / (2.0 * lastBatch);
                        }
                        else
                        {
                            precisionManager = (-firstGuide - emphasizedMemory) / (2.0 * lastBatch);
                            shapeStack = (-firstGuide + emphasizedMemory) / (2.0 * lastBatch);
                        }

                        if (largePieces)
                        {
                            if (shapeStack >= 0 || dataPosition.Extend[0])
                            {
                                yBottom = shapeStack;
                            }
                            else
                            {
                                yBottom = precisionManager;
                            }
                        }
                        else
                        {
                            if (precisionManager <= 1 || dataPosition.Extend[1])
                            {
                                yBottom = precisionManager;
                            }
                            else
                            {
                                yBottom = shapeStack;
                            }
                        }

                        if (baseCache + yBottom * (staticShape - baseCache) < 0)
                        {
                            continue;
                        }
                    }

                    int activeRead = (int)(yBottom * 255);
                    if (activeRead < 0)
                    {
                        if (!dataPosition.Extend[0])
                        {
                            continue;
                        }

                        activeRead = 0;
                    }

                    if (activeRead >= ProcessStack.dataPosition)
                    {
                        if (!dataPosition.Extend[1])
                        {
                            continue;
                        }

                        activeRead = 255;
                    }

                    Buffer.BlockCopy(parentOption, activeRead * 4, startRegister[i], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. BatchBuildProject prepares the TeltanexToken reader
        /// from the shading, and AttachAssistant then fills one StoreManager per call using the
        /// given matrix and syncObjectHeader and returns a flag. The loop runs until the reader's
        /// AddPackage becomes true. The flag decides how the new vertex combines with the previous
        /// triangle, and every pass hands the current three vertices to AllocateAction.
        /// </summary>
        internal static void UnregisterBuilder(GraphicShading dataPosition, PdfStripRenderingSurface<int> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            TeltanexToken lastClosure = new TeltanexToken();

            // If the reader cannot be prepared from this shading, nothing is drawn.
            if (!lastClosure.BatchBuildProject(dataPosition))
            {
                return;
            }

            // Holds the current triangle's three vertices; slots are reassigned by reference, so a
            // vertex shared by consecutive triangles remains a single object.
            StoreManager[] firstDefinition = new StoreManager[] { new StoreManager(), new StoreManager(), new StoreManager() };
            while (!lastClosure.AddPackage)
            {
                StoreManager startCustom = new StoreManager();
                // A fresh StoreManager is used for each vertex read, because the slots keep
                // references and reading into one of them would change a vertex that is still in
                // use.
                int activeQuery = lastClosure.AttachAssistant(startCustom, previousVersion, syncObjectHeader);

                // Flag 0 starts a new triangle: the vertex just read becomes the first corner, and
                // two more vertices are read in place into the objects in slots 1 and 2, with
                // their flags not examined.
                if (activeQuery == 0)
                {
                    firstDefinition[0] = startCustom;
                    for (int i = 1; i < 3; i++)
                    {
                        int activeBackground = lastClosure.AttachAssistant(firstDefinition[i], previousVersion, syncObjectHeader);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third vertices as the new first and
                    // second; any other non-zero flag keeps the previous first and third. In both
                    // cases the new vertex becomes the third corner. Example: after triangle (A,
                    // B, C) and new vertex D, flag 1 gives (B, C, D) and flag 2 gives (A, C, D).
                    if (activeQuery == 1)
                    {
                        firstDefinition[0] = firstDefinition[1];
                    }

                    firstDefinition[1] = firstDefinition[2];
                    firstDefinition[2] = startCustom;
                }

                // Each triangle is filled as soon as it is complete, so a later triangle
                // overwrites pixels it shares with an earlier one.
                AllocateAction(activeNode, firstUserData, firstDefinition);
            }
        }

        /// <summary>
        /// Byte-row counterpart of the free-form mesh; the vertex bookkeeping is identical, and
        /// only the AllocateAction overload that writes byte rows is different.
        /// </summary>
        internal static void UnregisterBuilder(GraphicShading dataPosition, PdfStripRenderingSurface<byte> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            TeltanexToken lastClosure = new TeltanexToken();

            if (!lastClosure.BatchBuildProject(dataPosition))
            {
                return;
            }

            StoreManager[] firstDefinition = new StoreManager[] { new StoreManager(), new StoreManager(), new StoreManager() };
            while (!lastClosure.AddPackage)
            {
                StoreManager startCustom = new StoreManager();
                int activeQuery = lastClosure.AttachAssistant(startCustom, previousVersion, syncObjectHeader);

                if (activeQuery == 0)
                {
                    firstDefinition[0] = startCustom;
                    for (int i = 1; i < 3; i++)
                    {
                        lastClosure.AttachAssistant(firstDefinition[i], previousVersion, syncObjectHeader);
                    }
                }
                else
                {
                    if (activeQuery == 1)
                    {
                        firstDefinition[0] = firstDefinition[1];
                    }

                    firstDefinition[1] = firstDefinition[2];
                    firstDefinition[2] = startCustom;
                }

                AllocateAction(activeNode, firstUserData, firstDefinition);
            }
        }

        /// <summary>
        /// Draws a lattice-form mesh. AttachFunction reads whole rows of VerticesPerRow vertices
        /// into one half of a two-row buffer. Each pair of neighbouring rows is split into two
        /// triangles per cell, and each triangle is filled by AllocateAction. The halves swap roles
        /// on every pass, so only two rows are ever held, and the loop ends when AttachFunction
        /// reports that no further row could be read.
        /// </summary>
        internal static void DisablePackage(GraphicShading dataPosition, PdfStripRenderingSurface<int> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            // Rejects counts whose doubling for the two-row buffer would overflow an int; the
            // value is then read again and truncated to an int.
            if (dataPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0) > int.MaxValue / 2)
            {
                return;
            }

            int verticesPerBatch = (int)dataPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell; a missing key reads as 0
            // and also ends here.
            if (verticesPerBatch < 2)
            {
                return;
            }

            TeltanexToken lastClosure = new TeltanexToken();

            if (!lastClosure.BatchBuildProject(dataPosition))
            {
                return;
            }

            // Buffer for two rows: slots 0 to n - 1 and n to 2n - 1. Every slot is given its own
            // StoreManager before the array is passed to AttachFunction.
            StoreManager[] startResource = new StoreManager[verticesPerBatch * 2];
            for (int i = 0; i < startResource.Length; i++)
            {
                startResource[i] = new StoreManager();
            }

            // The first row goes into the lower half; if it cannot be read, nothing is drawn.
            if (!lastClosure.AttachFunction(startResource, 0, verticesPerBatch, previousVersion, syncObjectHeader))
            {
                return;
            }

            // x selects the half that holds the previous row. y is that half's start and z the
            // start of the other half, into which the next row is read, replacing the row before
            // the previous one. Example: n = 3 gives y = 0 and z = 3 on the first pass, then y = 3
            // and z = 0.
            int x = 0;
            while (true)
            {
                int y = x * verticesPerBatch;
                int z = (1 - x) * verticesPerBatch;

                if (!lastClosure.AttachFunction(startResource, z, verticesPerBatch, previousVersion, syncObjectHeader))
                {
                    return;
                }

                // Each cell between columns i - 1 and i yields two triangles that share the
                // diagonal from previous-row vertex i to current-row vertex i - 1. Example: with n
                // = 3, y = 0 and z = 3, the slots used are (1, 3, 0), (1, 3, 4), (2, 4, 1) and (2,
                // 4, 5). The same three-element array serves every triangle, since AllocateAction
                // only reads it.
                StoreManager[] activeComplete = new StoreManager[3];
                for (int i = 1; i < verticesPerBatch; i++)
                {
                    activeComplete[0] = startResource[y + i];
                    activeComplete[1] = startResource[z + i - 1];
                    activeComplete[2] = startResource[y + i - 1];
                    AllocateAction(activeNode, firstUserData, activeComplete);

                    activeComplete[2] = startResource[z + i];
                    AllocateAction(activeNode, firstUserData, activeComplete);
                }

                // Swaps halves so that the row just read becomes the previous row for the next
                // pass.
                x = 1 - x;
            }
        }

        /// <summary>
        /// Byte-row counterpart of the lattice mesh; the row buffering and the split of each cell
        /// into triangles are the same as in the int-row overload.
        /// </summary>
        internal static void DisablePackage(GraphicShading dataPosition, PdfStripRenderingSurface<byte> activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            if (dataPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0) > int.MaxValue / 2)
            {
                return;
            }

            int verticesPerBatch = (int)dataPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerBatch < 2)
            {
                return;
            }

            TeltanexToken lastClosure = new TeltanexToken();

            if (!lastClosure.BatchBuildProject(dataPosition))
            {
                return;
            }

            StoreManager[] startResource = new StoreManager[verticesPerBatch * 2];
            for (int i = 0; i < startResource.Length; i++)
            {
                startResource[i] = new StoreManager();
            }

            if (!lastClosure.AttachFunction(startResource, 0, verticesPerBatch, previousVersion, syncObjectHeader))
            {
                return;
            }

            int x = 0;
            while (true)
            {
                int y = x * verticesPerBatch;
                int z = (1 - x) * verticesPerBatch;

                if (!lastClosure.AttachFunction(startResource, z, verticesPerBatch, previousVersion, syncObjectHeader))
                {
                    return;
                }

                StoreManager[] activeComplete = new StoreManager[3];
                for (int i = 1; i < verticesPerBatch; i++)
                {
                    activeComplete[0] = startResource[y + i];
                    activeComplete[1] = startResource[z + i - 1];
                    activeComplete[2] = startResource[y + i - 1];
                    AllocateAction(activeNode, firstUserData, activeComplete);

                    activeComplete[2] = startResource[z + i];
                    AllocateAction(activeNode, firstUserData, activeComplete);
                }

                x = 1 - x;
            }
        }

        /// <summary>
        /// Fills one triangle with Gouraud shading into a strip surface with int rows. Each
        /// StoreManager vertex supplies a position, with dataPosition used as x and activeNode as
        /// y, and three colour components (previousVersion, firstUserData, syncObjectHeader). Each
        /// component is multiplied by 255 and rounded to a byte. Every covered row is intersected
        /// with the three edges, colours are interpolated along the edges to the two crossings, and
        /// then linearly across the span between them.
        /// </summary>
        private static void AllocateAction(PdfStripRenderingSurface<int> dataPosition, int activeNode, StoreManager[] previousVersion)
        {
            // Finds the triangle's lowest and highest y; when they are equal the triangle has no
            // height and nothing is drawn.
            double firstPropositionOnDisk = previousVersion[0].activeNode;
            double secondPropositionOnDisk = previousVersion[0].activeNode;

            for (int i = 1; i < 3; i++)
            {
                if (firstPropositionOnDisk > previousVersion[i].activeNode)
                {
                    firstPropositionOnDisk = previousVersion[i].activeNode;
                }

                if (secondPropositionOnDisk < previousVersion[i].activeNode)
                {
                    secondPropositionOnDisk = previousVersion[i].activeNode;
                }
            }

            if (firstPropositionOnDisk == secondPropositionOnDisk)
            {
                return;
            }

            // Rows run from floor(min y) to ceil(max y), clamped to 0 and height - 1. Example: y
            // from 2.3 to 7.6 covers rows 2 through 8.
            int firstMemory = (int)Math.Floor(firstPropositionOnDisk);
            int secondMemory = (int)Math.Ceiling(secondPropositionOnDisk);

            if (firstMemory < 0)
            {
                firstMemory = 0;
            }

            int width = dataPosition.Width;
            int height = dataPosition.Height;

            byte[] dataBackground = new byte[4];

            double[] sourceItem = new double[3];
            double[] startFrame = new double[3];
            double[] complexPiece = new double[3];
            double[] startDescription = new double[3];
            // Byte offsets inside one int pixel, giving alpha-red-green-blue packing on
            // little-endian hardware; alpha is set once from activeNode and stays fixed for the
            // whole triangle.
            int destinationOrigin = 2; // r
            int initAction = 1; // g
            int initSection = 0; // b
            int destinationPhase = 3; // a

            int[][] destinationPhase2 = dataPosition.Bitmap;

            dataBackground[destinationPhase] = (byte)activeNode;

            if (secondMemory >= height)
            {
                secondMemory = height - 1;
            }

            // For each row, the three edges are tested, edge y running from vertex y to vertex (y
            // + 1) % 3. The arrays have three slots so that a third crossing still has room, but
            // the row is drawn only when exactly two crossings are found.
            for (int i = firstMemory; i <= secondMemory; i++)
            {
                int x = 0;
                for (int y = 0; y < 3; y++)
                {
                    StoreManager z = previousVersion[y];
                    StoreManager aa = previousVersion[(y + 1) % 3];

                    if (UncheckActivity(i, z.dataPosition, z.activeNode, aa.dataPosition, aa.activeNode, ref sourceItem[x]))
                    {
                        // Interpolates each colour component along the edge by the same fraction
                        // of the edge's height used for the crossing x. Example: a component going
                        // from 0 at y = 0 to 1 at y = 10 gives 0.5 on row 5.
                        startFrame[x] = z.previousVersion + ((aa.previousVersion - z.previousVersion) * (i - z.activeNode)) / (aa.activeNode - z.activeNode);
                        complexPiece[x] = z.firstUserData + (aa.firstUserData - z.firstUserData) * (i - z.activeNode) / (aa.activeNode - z.activeNode);
                        startDescription[x] = z.syncObjectHeader + (aa.syncObjectHeader - z.syncObjectHeader) * (i - z.activeNode) / (aa.activeNode - z.activeNode);
                        x++;
                    }
                }

                // Orders the crossings left to right: insertPhaseReplaceItem indexes the left
                // crossing's colours and lastDescriptionItem the right one's, and the span is
                // widened to whole pixels with floor on the left and ceil on the right. Example:
                // triangle (0, 0), (10, 0), (0, 10) on row 5 has crossings x = 5 and x = 0, so the
                // span runs from 0 to 5.
                if (x == 2)
                {
                    int activeReminderItem1;
                    int activeReminderItem2;
                    int insertPhaseReplaceItem;
                    int lastDescriptionItem;
                    if (sourceItem[0] < sourceItem[1])
                    {
                        activeReminderItem1 = (int)Math.Floor(sourceItem[0]);
                        activeReminderItem2 = (int)Math.Ceiling(sourceItem[1]);
                        insertPhaseReplaceItem = 0;
                        lastDescriptionItem = 1;
                    }
                    else
                    {
                        activeReminderItem1 = (int)Math.Floor(sourceItem[1]);
                        activeReminderItem2 = (int)Math.Ceiling(sourceItem[0]);
                        insertPhaseReplaceItem = 1;
                        lastDescriptionItem = 0;
                    }

                    // Clips the span to the surface, from 0 up to width exclusive; the unclipped
                    // ends are kept for the step size, so clipping does not stretch the gradient.
                    int visitActiveAction = activeReminderItem1;
                    int onlyActiveAction = activeReminderItem2;
                    if (visitActiveAction < 0)
                    {
                        visitActiveAction = 0;
                    }

                    if (onlyActiveAction > width)
                    {
                        onlyActiveAction = width;
                    }

                    // Per-pixel colour steps are the right colour minus the left colour, divided
                    // by the whole-pixel span length. When both ends round to the same pixel the
                    // span is empty and the loop below writes nothing.
                    double recalculateAction = (startFrame[lastDescriptionItem] - startFrame[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);
                    double turnAction = (complexPiece[lastDescriptionItem] - complexPiece[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);
                    double finishAction = (startDescription[lastDescriptionItem] - startDescription[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);

                    // Starting colours are advanced by the number of pixels clipped off the left,
                    // so a span that is partly off the surface keeps the colours it would
                    // otherwise have had.
                    double passedAction = startFrame[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * recalculateAction;
                    double complexionAction = complexPiece[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * turnAction;
                    double designationAction = startDescription[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * finishAction;
                    // Each step is added before the pixel is written, so pixel visitActiveAction
                    // receives the left colour plus one step. Components are scaled by 255 and
                    // have 0.5 added before the byte conversion, so 0.5 becomes 128.
                    for (int y = visitActiveAction; y < onlyActiveAction; y++)
                    {
                        passedAction += recalculateAction;
                        complexionAction += turnAction;
                        designationAction += finishAction;

                        dataBackground[destinationOrigin] = (byte)(passedAction * 255 + 0.5);
                        dataBackground[initAction] = (byte)(complexionAction * 255 + 0.5);
                        dataBackground[initSection] = (byte)(designationAction * 255 + 0.5);

                        // Copies the four-byte pixel to byte offset y * 4 of row i.
                        Buffer.BlockCopy(dataBackground, 0, destinationPhase2[i], y * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the triangle fill. Rows are byte arrays holding red, green, blue
        /// and alpha in memory order; the row range, edge crossings and span interpolation are the
        /// same.
        /// </summary>
        private static void AllocateAction(PdfStripRenderingSurface<byte> dataPosition, int activeNode, StoreManager[] previousVersion)
        {
            double firstPropositionOnDisk = previousVersion[0].activeNode;
            double secondPropositionOnDisk = previousVersion[0].activeNode;

            for (int i = 1; i < 3; i++)
            {
                if (firstPropositionOnDisk > previousVersion[i].activeNode)
                {
                    firstPropositionOnDisk = previousVersion[i].activeNode;
                }

                if (secondPropositionOnDisk < previousVersion[i].activeNode)
                {
                    secondPropositionOnDisk = previousVersion[i].activeNode;
                }
            }

            if (firstPropositionOnDisk == secondPropositionOnDisk)
            {
                return;
            }

            int firstMemory = (int)Math.Floor(firstPropositionOnDisk);
            int secondMemory = (int)Math.Ceiling(secondPropositionOnDisk);

            if (firstMemory < 0)
            {
                firstMemory = 0;
            }

            int width = dataPosition.Width;
            int height = dataPosition.Height;

            byte[] dataBackground = new byte[4];

            double[] sourceItem = new double[3];
            double[] startFrame = new double[3];
            double[] complexPiece = new double[3];
            double[] startDescription = new double[3];
            int destinationOrigin = 0; // r
            int initAction = 1; // g
            int initSection = 2; // b
            int destinationPhase = 3; // a

            byte[][] destinationPhase2 = dataPosition.Bitmap;

            dataBackground[destinationPhase] = (byte)activeNode;

            // Clamping the last row to height - 1 keeps row indexing within the bitmap, just as
            // rows above the surface were moved to 0.
            if (secondMemory >= height)
            {
                secondMemory = height - 1;
            }

            for (int i = firstMemory; i <= secondMemory; i++)
            {
                int x = 0;
                for (int y = 0; y < 3; y++)
                {
                    StoreManager z = previousVersion[y];
                    StoreManager aa = previousVersion[(y + 1) % 3];

                    // Each edge that crosses row i stores its crossing x and its three
                    // interpolated components in the next free slot.
                    if (UncheckActivity(i, z.dataPosition, z.activeNode, aa.dataPosition, aa.activeNode, ref sourceItem[x]))
                    {
                        startFrame[x] = z.previousVersion + ((aa.previousVersion - z.previousVersion) * (i - z.activeNode)) / (aa.activeNode - z.activeNode);
                        complexPiece[x] = z.firstUserData + (aa.firstUserData - z.firstUserData) * (i - z.activeNode) / (aa.activeNode - z.activeNode);
                        startDescription[x] = z.syncObjectHeader + (aa.syncObjectHeader - z.syncObjectHeader) * (i - z.activeNode) / (aa.activeNode - z.activeNode);
                        x++;
                    }
                }

                if (x == 2)
                {
                    int activeReminderItem1;
                    int activeReminderItem2;
                    int insertPhaseReplaceItem;
                    int lastDescriptionItem;
                    if (sourceItem[0] < sourceItem[1])
                    {
                        activeReminderItem1 = (int)Math.Floor(sourceItem[0]);
                        activeReminderItem2 = (int)Math.Ceiling(sourceItem[1]);
                        insertPhaseReplaceItem = 0;
                        lastDescriptionItem = 1;
                    }
                    else
                    {
                        activeReminderItem1 = (int)Math.Floor(sourceItem[1]);
                        activeReminderItem2 = (int)Math.Ceiling(sourceItem[0]);
                        insertPhaseReplaceItem = 1;
                        lastDescriptionItem = 0;
                    }

                    int visitActiveAction = activeReminderItem1;
                    int onlyActiveAction = activeReminderItem2;
                    if (visitActiveAction < 0)
                    {
                        visitActiveAction = 0;
                    }

                    if (onlyActiveAction > width)
                    {
                        onlyActiveAction = width;
                    }

                    double recalculateAction = (startFrame[lastDescriptionItem] - startFrame[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);
                    double turnAction = (complexPiece[lastDescriptionItem] - complexPiece[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);
                    double finishAction = (startDescription[lastDescriptionItem] - startDescription[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);

                    double passedAction = startFrame[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * recalculateAction;
                    double complexionAction = complexPiece[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * turnAction;
                    double designationAction = startDescription[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * finishAction;

                    for (int y = visitActiveAction; y < onlyActiveAction; y++)
                    {
                        passedAction += recalculateAction;
                        complexionAction += turnAction;
                        designationAction += finishAction;

                        dataBackground[destinationOrigin] = (byte)(passedAction * 255 + 0.5);
                        dataBackground[initAction] = (byte)(complexionAction * 255 + 0.5);
                        dataBackground[initSection] = (byte)(designationAction * 255 + 0.5);

                        Buffer.BlockCopy(dataBackground, 0, destinationPhase2[i], y * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface version of the function-based fill. It checks whether the surface is a
        /// PdfIntRenderingSurface or a PdfByteRenderingSurface and writes into that one-dimensional
        /// bitmap, which is row-major with width pixels per row. A surface of any other type is
        /// left unchanged.
        /// </summary>
        internal static void BatchBuildTemplate(GraphicShading dataPosition, PdfRenderingSurface activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfMatrix matrix = CloseTeltanex(dataPosition, previousVersion);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (dataPositions.Length < 4)
            {
                return;
            }

            double xLeft = dataPositions.GetElementAsNumber(0);
            double xRight = dataPositions.GetElementAsNumber(1);
            double yBottom = dataPositions.GetElementAsNumber(2);
            double yTop = dataPositions.GetElementAsNumber(3);

            int width = activeNode.Width;
            int height = activeNode.Height;
            double[] shapes = new double[2];
            double[] shapePoints;
            byte[] dataBackground = new byte[4];
            dataBackground[3] = (byte)firstUserData;

            // Int surfaces hold one packed pixel per element, with pixel (i, activePoint) at index
            // activePoint * width + i.
            PdfIntRenderingSurface surface1 = activeNode as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                int[] resource = surface1.Bitmap;

                for (int activePoint = 0; activePoint < height; activePoint++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = activePoint;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < xLeft || x > xRight || y < yBottom || y > yTop)
                        {
                            continue;
                        }

                        shapes[0] = x;
                        shapes[1] = y;

                        shapePoints = dataPosition.CalculateColor(shapes);
                        dataPosition.ColorSpace.ConvertToRgb(shapePoints, 0, dataBackground, 0, syncObjectHeader);

                        resource[activePoint * width + i] =
                            (firstUserData << 24) +
                            (dataBackground[0] << 16) +
                            (dataBackground[1] << 8) +
                            (dataBackground[2]);
                    }
                }
                return;
            }

            // Byte surfaces hold four bytes per pixel, so the pixel index is multiplied by 4 to
            // get the byte offset. Example: with width 100, pixel (3, 2) starts at byte (2 * 100 +
            // 3) * 4 = 812.
            PdfByteRenderingSurface surface2 = activeNode as PdfByteRenderingSurface;
            if (surface2 != null)
            {
                byte[] resource = surface2.Bitmap;

                for (int activePoint = 0; activePoint < height; activePoint++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = activePoint;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < xLeft || x > xRight || y < yBottom || y > yTop)
                        {
                            continue;
                        }

                        shapes[0] = x;
                        shapes[1] = y;

                        shapePoints = dataPosition.CalculateColor(shapes);
                        dataPosition.ColorSpace.ConvertToRgb(shapePoints, 0, dataBackground, 0, syncObjectHeader);

                        Buffer.BlockCopy(dataBackground, 0, resource, (activePoint * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface axial fill. The target array and channel offsets are chosen from the
        /// surface's runtime type, then the table is built and pixels are projected exactly as in
        /// the strip overloads. If the surface is neither an int nor a byte surface, the array
        /// stays null and nothing is drawn.
        /// </summary>
        internal static void CloneSelection(GraphicShading dataPosition, PdfRenderingSurface activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (dataPositions == null || dataPositions.Length < 4)
            {
                return;
            }

            double firstBackground = dataPositions.GetElementAsNumber(0);
            double syncRegister = dataPositions.GetElementAsNumber(1);
            double endObjectHeader = dataPositions.GetElementAsNumber(2);
            double previousFamilyImage = dataPositions.GetElementAsNumber(3);

            double xLeft = 0;
            double xRight = 1;

            PdfCosArray dataPositions2 = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dataPositions2 != null)
            {
                if (dataPositions2.Length > 1)
                {
                    xLeft = dataPositions2.GetElementAsNumber(0);
                    xRight = dataPositions2.GetElementAsNumber(1);
                }
            }

            int width = activeNode.Width;
            int height = activeNode.Height;

            double revisedTemplate = endObjectHeader - firstBackground;
            double footerData = previousFamilyImage - syncRegister;
            double firstBuild = revisedTemplate * revisedTemplate + footerData * footerData;

            PdfMatrix matrix = new PdfMatrix(previousVersion);
            matrix.Invert();

            // Typed as System.Array so that one Buffer.BlockCopy call can write into either an
            // int[] or a byte[] bitmap by byte offset.
            System.Array destinationPhase = null;
            int destinationOrigin = 0; // r
            int initAction = 0; // g
            int initSection = 0; // b
            int destinationPhase2 = 0; // a

            // Int surfaces get the little-endian alpha-red-green-blue offsets and byte surfaces
            // the red-green-blue-alpha memory order, matching the strip overloads.
            PdfIntRenderingSurface surface1 = activeNode as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                destinationPhase = surface1.Bitmap;
                destinationPhase2 = 3; // a
                destinationOrigin = 2; // r
                initAction = 1; // g
                initSection = 0; // b
            }
            else
            {
                PdfByteRenderingSurface surface2 = activeNode as PdfByteRenderingSurface;
                if (surface2 != null)
                {
                    destinationOrigin = 0; // r
                    initAction = 1; // g
                    initSection = 2; // b
                    destinationPhase2 = 3; // a
                    destinationPhase = surface2.Bitmap;
                }
            }

            if (destinationPhase != null)
            {
                double[] startAssistant = new double[1];
                double[] undoInstance;
                byte[] parentOption = new byte[1024];
                byte[] startOwner = new byte[3];
                for (int activeBackground = 0; activeBackground < ProcessStack.dataPosition; activeBackground++)
                {
                    startAssistant[0] = (xRight - xLeft) * activeBackground / 256.0 + xLeft;
                    undoInstance = dataPosition.CalculateColor(startAssistant);
                    dataPosition.ColorSpace.ConvertToRgb(undoInstance, 0, startOwner, 0, syncObjectHeader);

                    parentOption[4 * activeBackground + destinationPhase2] = (byte)firstUserData;
                    parentOption[4 * activeBackground + destinationOrigin] = startOwner[0];
                    parentOption[4 * activeBackground + initAction] = startOwner[1];
                    parentOption[4 * activeBackground + initSection] = startOwner[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int b = 0; b < width; b++)
                    {
                        double x = b;
                        double y = i;
                        matrix.TransformPoint(ref x, ref y);

                        int activeRead = (int)(((x - firstBackground) * revisedTemplate + (y - syncRegister) * footerData) / firstBuild * 255);
                        if (activeRead < 0)
                        {
                            if (!dataPosition.Extend[0])
                            {
                                continue;
                            }

                            activeRead = 0;
                        }
                        else if (activeRead >= ProcessStack.dataPosition)
                        {
                            if (!dataPosition.Extend[1])
                            {
                                continue;
                            }

                            activeRead = 255;
                        }

                        // The destination offset is the pixel's row-major index times four bytes,
                        // which works for both array types because BlockCopy counts bytes.
                        Buffer.BlockCopy(parentOption, activeRead * 4, destinationPhase, (i * width + b) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface radial fill. The quadratic set-up and root choice match the strip
        /// overloads; only the target array and channel offsets depend on whether the surface is an
        /// int or a byte surface.
        /// </summary>
        internal static void NavigateMemory(GraphicShading dataPosition, PdfRenderingSurface activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            PdfCosArray dataPositions = dataPosition.CosShading[PdfNames.Coords] as PdfCosArray;

            if (dataPositions == null || dataPositions.Length < 6)
            {
                return;
            }

            double firstBackground = dataPositions.GetElementAsNumber(0);
            double syncRegister = dataPositions.GetElementAsNumber(1);
            double baseCache = dataPositions.GetElementAsNumber(2);
            double endObjectHeader = dataPositions.GetElementAsNumber(3);
            double previousFamilyImage = dataPositions.GetElementAsNumber(4);
            double staticShape = dataPositions.GetElementAsNumber(5);

            double xLeft = 0;
            double xRight = 1;

            PdfCosArray dataPositions2 = dataPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dataPositions2 != null)
            {
                if (dataPositions2.Length > 1)
                {
                    xLeft = dataPositions2.GetElementAsNumber(0);
                    xRight = dataPositions2.GetElementAsNumber(1);
                }
            }

            // The pixel-independent quadratic coefficient a is computed before the surface type is
            // examined.
            double lastBatch = (firstBackground - endObjectHeader) * (firstBackground - endObjectHeader) + (syncRegister - previousFamilyImage) * (syncRegister - previousFamilyImage) - (baseCache - staticShape) * (baseCache - staticShape);

            int width = activeNode.Width;
            int height = activeNode.Height;

            PdfMatrix matrix = new PdfMatrix(previousVersion);
            matrix.Invert();

            bool largePieces = false;
            if (baseCache > staticShape && (int)Math.Sqrt((firstBackground - endObjectHeader) * (firstBackground - endObjectHeader) + (syncRegister - previousFamilyImage) * (syncRegister - previousFamilyImage)) < baseCache - staticShape)
            {
                largePieces = true;
            }

            System.Array destinationPhase = null;
            int destinationOrigin = 0; // r
            int initAction = 0; // g
            int initSection = 0; // b
            int destinationPhase2 = 0; // a

            PdfIntRenderingSurface surface1 = activeNode as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                destinationPhase = surface1.Bitmap;
                destinationPhase2 = 3; // a
                destinationOrigin = 2; // r
                initAction = 1; // g
                initSection = 0; // b
            }
            else
            {
                PdfByteRenderingSurface surface2 = activeNode as PdfByteRenderingSurface;
                if (surface2 != null)
                {
                    destinationOrigin = 0; // r
                    initAction = 1; // g
                    initSection = 2; // b
                    destinationPhase2 = 3; // a
                    destinationPhase = surface2.Bitmap;
                }
            }

            if (destinationPhase != null)
            {
                double[] startAssistant = new double[1];
                double[] undoInstance;
                byte[] parentOption = new byte[1024];
                byte[] startOwner = new byte[3];
                for (int activeBackground = 0; activeBackground < ProcessStack.dataPosition; activeBackground++)
                {
                    startAssistant[0] = (xRight - xLeft) * activeBackground / 256.0 + xLeft;
                    undoInstance = dataPosition.CalculateColor(startAssistant);
                    dataPosition.ColorSpace.ConvertToRgb(undoInstance, 0, startOwner, 0, syncObjectHeader);

                    parentOption[4 * activeBackground + destinationPhase2] = (byte)firstUserData;
                    parentOption[4 * activeBackground + destinationOrigin] = startOwner[0];
                    parentOption[4 * activeBackground + initAction] = startOwner[1];
                    parentOption[4 * activeBackground + initSection] = startOwner[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int b = 0; b < width; b++)
                    {
                        double x = b;
                        double y = i;
                        matrix.TransformPoint(ref x, ref y);

                        double firstGuide = -2.0 * ((x - firstBackground) * (endObjectHeader - firstBackground) + (y - syncRegister) * (previousFamilyImage - syncRegister) + baseCache * (staticShape - baseCache));
                        double syncCache = (x - firstBackground) * (x - firstBackground) + (y - syncRegister) * (y - syncRegister) - baseCache * baseCache;

                        double yBottom = 0;
                        // Same linear fallback t = -c / b when a is zero.
                        if (lastBatch == 0)
                        {
                            yBottom = -syncCache / firstGuide;
                        }
                        else
                        {
                            double startPhase = firstGuide * firstGuide - 4 * lastBatch * syncCache;
                            if (startPhase < 0)
                            {
                                continue;
                            }

                            double emphasizedMemory = Math.Sqrt(startPhase);

                            double shapeStack;
                            double precisionManager;
                            if (lastBatch > 0)
                            {
                                shapeStack = (-firstGuide - emphasizedMemory) / (2.0 * lastBatch);
                                precisionManager = (-firstGuide + emphasizedMemory) / (2.0 * lastBatch);
                            }
                            else
                            {
                                precisionManager = (-firstGuide - emphasizedMemory) / (2.0 * lastBatch);
                                shapeStack = (-firstGuide + emphasizedMemory) / (2.0 * lastBatch);
                            }

                            if (largePieces)
                            {
                                if (shapeStack >= 0 || dataPosition.Extend[0])
                                {
                                    yBottom = shapeStack;
                                }
                                else
                                {
                                    yBottom = precisionManager;
                                }
                            }
                            else
                            {
                                if (precisionManager <= 1 || dataPosition.Extend[1])
                                {
                                    yBottom = precisionManager;
                                }
                                else
                                {
                                    yBottom = shapeStack;
                                }
                            }

                            // Skips roots that would give the interpolated circle a negative
                            // radius.
                            if (baseCache + yBottom * (staticShape - baseCache) < 0)
                            {
                                continue;
                            }
                        }

                        int activeRead = (int)(yBottom * 255);
                        if (activeRead < 0)
                        {
                            if (!dataPosition.Extend[0])
                            {
                                continue;
                            }

                            activeRead = 0;
                        }

                        if (activeRead >= ProcessStack.dataPosition)
                        {
                            if (!dataPosition.Extend[1])
                            {
                                continue;
                            }

                            activeRead = 255;
                        }

                        // Writes the chosen table entry at byte offset (i * width + b) * 4 in
                        // whichever bitmap was selected.
                        Buffer.BlockCopy(parentOption, activeRead * 4, destinationPhase, (i * width + b) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface free-form mesh. Vertex reading and the flag handling are identical to the
        /// strip overloads; triangles are filled by the PdfRenderingSurface overload of
        /// AllocateAction.
        /// </summary>
        internal static void UnregisterBuilder(GraphicShading dataPosition, PdfRenderingSurface activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            TeltanexToken lastClosure = new TeltanexToken();
            if (!lastClosure.BatchBuildProject(dataPosition))
            {
                return;
            }

            StoreManager[] firstDefinition = new StoreManager[] { new StoreManager(), new StoreManager(), new StoreManager() };
            while (!lastClosure.AddPackage)
            {
                StoreManager startCustom = new StoreManager();
                int activeQuery = lastClosure.AttachAssistant(startCustom, previousVersion, syncObjectHeader);

                if (activeQuery == 0)
                {
                    firstDefinition[0] = startCustom;
                    for (int i = 1; i < 3; i++)
                    {
                        lastClosure.AttachAssistant(firstDefinition[i], previousVersion, syncObjectHeader);
                    }
                }
                else
                {
                    if (activeQuery == 1)
                    {
                        firstDefinition[0] = firstDefinition[1];
                    }

                    firstDefinition[1] = firstDefinition[2];
                    firstDefinition[2] = startCustom;
                }

                AllocateAction(activeNode, firstUserData, firstDefinition);
            }
        }

        /// <summary>
        /// Flat-surface lattice mesh; the two-row buffering and the split of each cell into two
        /// triangles are the same as in the strip overloads.
        /// </summary>
        internal static void DisablePackage(GraphicShading dataPosition, PdfRenderingSurface activeNode, PdfMatrix previousVersion, int firstUserData, int syncObjectHeader)
        {
            if (dataPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0) > int.MaxValue / 2)
            {
                return;
            }

            int verticesPerBatch = (int)dataPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerBatch < 2)
            {
                return;
            }

            TeltanexToken lastClosure = new TeltanexToken();
            if (!lastClosure.BatchBuildProject(dataPosition))
            {
                return;
            }

            StoreManager[] startResource = new StoreManager[verticesPerBatch * 2];
            for (int i = 0; i < startResource.Length; i++)
            {
                startResource[i] = new StoreManager();
            }

            if (!lastClosure.AttachFunction(startResource, 0, verticesPerBatch, previousVersion, syncObjectHeader))
            {
                return;
            }

            int x = 0;
            while (true)
            {
                int y = x * verticesPerBatch;
                int z = (1 - x) * verticesPerBatch;

                if (!lastClosure.AttachFunction(startResource, z, verticesPerBatch, previousVersion, syncObjectHeader))
                {
                    return;
                }

                StoreManager[] activeComplete = new StoreManager[3];
                for (int i = 1; i < verticesPerBatch; i++)
                {
                    activeComplete[0] = startResource[y + i];
                    activeComplete[1] = startResource[z + i - 1];
                    activeComplete[2] = startResource[y + i - 1];
                    AllocateAction(activeNode, firstUserData, activeComplete);

                    activeComplete[2] = startResource[z + i];
                    AllocateAction(activeNode, firstUserData, activeComplete);
                }

                x = 1 - x;
            }
        }

        /// <summary>
        /// Flat-surface triangle fill. It chooses the bitmap and channel offsets from the surface's
        /// runtime type, then runs the same row and span interpolation, writing each pixel at byte
        /// offset (row * width + column) * 4.
        /// </summary>
        private static void AllocateAction(PdfRenderingSurface dataPosition, int activeNode, StoreManager[] previousVersion)
        {
            double firstPropositionOnDisk = previousVersion[0].activeNode;
            double secondPropositionOnDisk = previousVersion[0].activeNode;

            for (int i = 1; i < 3; i++)
            {
                if (firstPropositionOnDisk > previousVersion[i].activeNode)
                {
                    firstPropositionOnDisk = previousVersion[i].activeNode;
                }

                if (secondPropositionOnDisk < previousVersion[i].activeNode)
                {
                    secondPropositionOnDisk = previousVersion[i].activeNode;
                }
            }

            if (firstPropositionOnDisk == secondPropositionOnDisk)
            {
                return;
            }

            int firstMemory = (int)Math.Floor(firstPropositionOnDisk);
            int secondMemory = (int)Math.Ceiling(secondPropositionOnDisk);

            if (firstMemory < 0)
            {
                firstMemory = 0;
            }

            int width = dataPosition.Width;
            int height = dataPosition.Height;

            byte[] dataBackground = new byte[4];

            double[] sourceItem = new double[3];
            double[] startFrame = new double[3];
            double[] complexPiece = new double[3];
            double[] startDescription = new double[3];

            // Typed as System.Array so the same BlockCopy call can write int or byte bitmaps.
            System.Array startRegister = null;
            int destinationOrigin = 0; // r
            int initAction = 0; // g
            int initSection = 0; // b
            int destinationPhase = 0; // a

            PdfIntRenderingSurface surface1 = dataPosition as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                startRegister = surface1.Bitmap;
                destinationPhase = 3; // a
                destinationOrigin = 2; // r
                initAction = 1; // g
                initSection = 0; // b
            }
            else
            {
                PdfByteRenderingSurface surface2 = dataPosition as PdfByteRenderingSurface;
                if (surface2 != null)
                {
                    destinationOrigin = 0; // r
                    initAction = 1; // g
                    initSection = 2; // b
                    destinationPhase = 3; // a
                    startRegister = surface2.Bitmap;
                }
            }

            // Alpha is written once, at the offset chosen for the surface type, before any row is
            // processed.
            dataBackground[destinationPhase] = (byte)activeNode;

            if (secondMemory >= height)
            {
                secondMemory = height - 1;
            }

            for (int i = firstMemory; i <= secondMemory; i++)
            {
                int x = 0;
                for (int y = 0; y < 3; y++)
                {
                    StoreManager z = previousVersion[y];
                    StoreManager aa = previousVersion[(y + 1) % 3];

                    // Edge crossings and their colours are gathered exactly as in the strip
                    // overloads.
                    if (UncheckActivity(i, z.dataPosition, z.activeNode, aa.dataPosition, aa.activeNode, ref sourceItem[x]))
                    {
                        startFrame[x] = z.previousVersion + ((aa.previousVersion - z.previousVersion) * (i - z.activeNode)) / (aa.activeNode - z.activeNode);
                        complexPiece[x] = z.firstUserData + (aa.firstUserData - z.firstUserData) * (i - z.activeNode) / (aa.activeNode - z.activeNode);
                        startDescription[x] = z.syncObjectHeader + (aa.syncObjectHeader - z.syncObjectHeader) * (i - z.activeNode) / (aa.activeNode - z.activeNode);
                        x++;
                    }
                }

                if (x == 2)
                {
                    int activeReminderItem1;
                    int activeReminderItem2;
                    int insertPhaseReplaceItem;
                    int lastDescriptionItem;
                    if (sourceItem[0] < sourceItem[1])
                    {
                        activeReminderItem1 = (int)Math.Floor(sourceItem[0]);
                        activeReminderItem2 = (int)Math.Ceiling(sourceItem[1]);
                        insertPhaseReplaceItem = 0;
                        lastDescriptionItem = 1;
                    }
                    else
                    {
                        activeReminderItem1 = (int)Math.Floor(sourceItem[1]);
                        activeReminderItem2 = (int)Math.Ceiling(sourceItem[0]);
                        insertPhaseReplaceItem = 1;
                        lastDescriptionItem = 0;
                    }

                    int visitActiveAction = activeReminderItem1;
                    int onlyActiveAction = activeReminderItem2;
                    if (visitActiveAction < 0)
                    {
                        visitActiveAction = 0;
                    }

                    if (onlyActiveAction > width)
                    {
                        onlyActiveAction = width;
                    }

                    // Step sizes use the unclipped span, as in the strip overloads, so clipping
                    // does not shift the colours.
                    double recalculateAction = (startFrame[lastDescriptionItem] - startFrame[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);
                    double turnAction = (complexPiece[lastDescriptionItem] - complexPiece[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);
                    double finishAction = (startDescription[lastDescriptionItem] - startDescription[insertPhaseReplaceItem]) / (activeReminderItem2 - activeReminderItem1);

                    double passedAction = startFrame[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * recalculateAction;
                    double complexionAction = complexPiece[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * turnAction;
                    double designationAction = startDescription[insertPhaseReplaceItem] + (visitActiveAction - activeReminderItem1) * finishAction;

                    for (int y = visitActiveAction; y < onlyActiveAction; y++)
                    {
                        passedAction += recalculateAction;
                        complexionAction += turnAction;
                        designationAction += finishAction;

                        dataBackground[destinationOrigin] = (byte)(passedAction * 255 + 0.5);
                        dataBackground[initAction] = (byte)(complexionAction * 255 + 0.5);
                        dataBackground[initSection] = (byte)(designationAction * 255 + 0.5);

                        // Row-major byte offset into the flat bitmap, where row i starts i * width
                        // pixels in.
                        Buffer.BlockCopy(dataBackground, 0, startRegister, (i * width + y) * 4, 4);
                    }
                }
            }
        }
    }
}
