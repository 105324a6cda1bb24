/*
 * Helpers that convert library graphics objects into SkiaSharp equivalents, all as static methods
 * with no shared state. Paths are rebuilt by replaying an operator list against a point list, and
 * matrices and double arrays are narrowed to Skia's float forms. Two image decoders expand the
 * first data strip of a packed image into a 32-bit ARGB pixel array, packing alpha, red, green and
 * blue from high byte to low. One decoder paints a 1-bit mask in a single colour. The other looks
 * up each 1-, 2-, 4- or 8-bit pixel index in a 4-byte-per-entry palette.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Rendering.Serialization;
using MivaFen.Rendering.Serialization.Xaml;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.CMap;
using MivaFen.PdfFunctions;

using SkiaSharp;

namespace Mivoza.Graphics.Win.Skia
{
    class ViewEditor
    {
        /// <summary>
        /// Replays the operators from OperatorsStart through OperatorsCount entries, taking
        /// coordinates from Points in order starting at PointsStart. The current point is kept in
        /// userDataLength/keywordsID for the shorthand curve forms. Example: operators 0,1,5 with
        /// points 0,0,10,0 give MoveTo(0,0), LineTo(10,0), Close.
        /// </summary>
        internal static SKPath DetachFunction(GraphicPath valuesCount)
        {
            SKPath handlerCollection = new SKPath();
            float userDataLength = 0;
            float keywordsID = 0;
            float lastCaption, lineAvailable, nextMessage, captionLength, parentHandler, rootQuery;
            int rebuildValidation = valuesCount.PointsStart;
            int metadataLimit = valuesCount.OperatorsStart;

            while (metadataLimit < valuesCount.OperatorsStart + valuesCount.OperatorsCount)
            {
                // An operator code outside 0..5 matches no case, so it is skipped and consumes no
                // points.
                switch (valuesCount.Operators[metadataLimit])
                {
                    case 0:
                        userDataLength = (float)valuesCount.Points[rebuildValidation++];
                        keywordsID = (float)valuesCount.Points[rebuildValidation++];
                        handlerCollection.MoveTo(userDataLength, keywordsID);
                        break;
                    case 1:
                        userDataLength = (float)valuesCount.Points[rebuildValidation++];
                        keywordsID = (float)valuesCount.Points[rebuildValidation++];
                        handlerCollection.LineTo(userDataLength, keywordsID);
                        break;
                    // Full cubic: two control points and an end point, six values in total.
                    case 2:
                        lastCaption = (float)valuesCount.Points[rebuildValidation++];
                        lineAvailable = (float)valuesCount.Points[rebuildValidation++];
                        nextMessage = (float)valuesCount.Points[rebuildValidation++];
                        captionLength = (float)valuesCount.Points[rebuildValidation++];
                        parentHandler = (float)valuesCount.Points[rebuildValidation++];
                        rootQuery = (float)valuesCount.Points[rebuildValidation++];

                        handlerCollection.CubicTo(lastCaption, lineAvailable, nextMessage, captionLength, parentHandler, rootQuery);

                        userDataLength = parentHandler;
                        keywordsID = rootQuery;
                        break;
                    // Cubic whose first control point is the current point, so only four values
                    // are read.
                    case 3:
                        nextMessage = (float)valuesCount.Points[rebuildValidation++];
                        captionLength = (float)valuesCount.Points[rebuildValidation++];
                        parentHandler = (float)valuesCount.Points[rebuildValidation++];
                        rootQuery = (float)valuesCount.Points[rebuildValidation++];

                        handlerCollection.CubicTo(userDataLength, keywordsID, nextMessage, captionLength, parentHandler, rootQuery);

                        userDataLength = parentHandler;
                        keywordsID = rootQuery;

                        break;
                    // Cubic whose second control point coincides with the end point, so the end
                    // point is passed twice.
                    case 4:
                        lastCaption = (float)valuesCount.Points[rebuildValidation++];
                        lineAvailable = (float)valuesCount.Points[rebuildValidation++];
                        parentHandler = (float)valuesCount.Points[rebuildValidation++];
                        rootQuery = (float)valuesCount.Points[rebuildValidation++];

                        handlerCollection.CubicTo(lastCaption, lineAvailable, parentHandler, rootQuery, parentHandler, rootQuery);

                        userDataLength = parentHandler;
                        keywordsID = rootQuery;
                        break;
                    // Closing consumes no points and leaves the tracked current point unchanged.
                    case 5:
                        handlerCollection.Close();
                        break;
                }
                metadataLimit++;
            }
            return handlerCollection;
        }

        /// <summary>
        /// The library matrix is in row-vector form (x' = M11*x + M21*y + TX), so M21 goes to SkewX
        /// and M12 to SkewY. Persp2 is set to 1 because the other perspective terms stay 0; this
        /// gives an affine matrix instead of a degenerate all-zero one.
        /// </summary>
        internal static SKMatrix RebuildFunction(PdfMatrix valuesCount)
        {
            return new SKMatrix()
            {
                Persp2 = 1.0f,
                ScaleX = (float)valuesCount.M11,
                SkewX = (float)valuesCount.M21,
                SkewY = (float)valuesCount.M12,
                ScaleY = (float)valuesCount.M22,
                TransX = (float)valuesCount.TX,
                TransY = (float)valuesCount.TY,
            };
        }

        /// <summary>
        /// Element-by-element narrowing copy; values lose precision beyond float range, and an
        /// empty input gives an empty array.
        /// </summary>
        internal static float[] DisposePackage(double[] valuesCount)
        {
            float[] handlerCollection = new float[valuesCount.Length];
            for (int userDataLength = 0; userDataLength < valuesCount.Length; userDataLength++)
            {
                handlerCollection[userDataLength] = (float)valuesCount[userDataLength];
            }
            return handlerCollection;
        }

        /// <summary>
        /// Expands a 1-bit mask into ARGB pixels using the 4-byte colour in handlerCollection,
        /// ordered R, G, B, A. Set bits get the colour's alpha, and clear bits get alpha 0 but
        /// still carry the RGB.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> ClearPath(GraphicImage valuesCount, byte[] handlerCollection)
        {
            ImageRenderingSurface userDataLength = valuesCount.Image as ImageRenderingSurface;
            PdfImageStream keywordsID = userDataLength.VisualImage.ImageStream as PdfImageStream;
            int lastCaption = userDataLength.Width; int lineAvailable = userDataLength.Height;
            int nextMessage, captionLength, parentHandler; int rootQuery, rebuildValidation, systemConfigurationNull;
            byte[] connectionActive = keywordsID.Strips[0];
            // Each row is padded to a whole byte. Example: a width of 10 gives 2 bytes per row,
            // and the last 6 bits of the second byte are ignored.
            int eventCapacity = (lastCaption + 7) / 8;
            PdfArgbRenderingSurface<int> headerValidation = new PdfArgbRenderingSurface<int>(lastCaption, lineAvailable);
            int[] monitorState = headerValidation.Bitmap;
            for (systemConfigurationNull = 0; systemConfigurationNull < lineAvailable; systemConfigurationNull++)
            {
                for (captionLength = 0; captionLength < lastCaption; captionLength += 8)
                {
                    parentHandler = systemConfigurationNull * eventCapacity + captionLength / 8;
                    // When the strip is shorter than the image, the rest of the row is skipped and
                    // those pixels keep whatever the surface's bitmap already held.
                    if (parentHandler >= connectionActive.Length)
                        break;
                    // The last byte of a row may hold fewer than 8 pixels: with a width of 10 at
                    // x=8, only 2 bits are read.
                    for (rootQuery = Math.Min(lastCaption - captionLength, 8), nextMessage = 0; nextMessage < rootQuery; nextMessage++)
                    {
                        // Subtraction binds tighter than shifting, so this is a shift by (7 - n),
                        // reading bits most significant first.
                        rebuildValidation = (connectionActive[parentHandler] >> 7 - nextMessage) & 1;
                        monitorState[systemConfigurationNull * lastCaption + captionLength + nextMessage] = ((handlerCollection[3] * rebuildValidation) << 24) + (handlerCollection[0] << 16) + (handlerCollection[1] << 8) + handlerCollection[2];
                    }
                }
            }
            return headerValidation;
        }

        /// <summary>
        /// Expands a palette-indexed image into ARGB pixels, choosing the unpacking by bits per
        /// component. A depth other than 1, 2, 4 or 8 matches no case, and the bitmap is returned
        /// without being written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CloseProject(GraphicImage valuesCount)
        {
            ImageRenderingSurface handlerCollection = valuesCount.Image as ImageRenderingSurface;
            PdfImageStream userDataLength = handlerCollection.VisualImage.ImageStream as PdfImageStream;
            int keywordsID = handlerCollection.Width;
            int lastCaption = handlerCollection.Height;
            int lineAvailable, nextMessage, captionLength, parentHandler, rootQuery;
            byte[] rebuildValidation = handlerCollection.VisualImage.Palette;
            PdfArgbIntRenderingSurface metadataLimit = new PdfArgbIntRenderingSurface(keywordsID, lastCaption);
            int[] intelliMemberCache = metadataLimit.Bitmap;
            byte[] systemConfigurationNull = userDataLength.Strips[0];
            int connectionActive, eventCapacity, validationProcess;
            switch (handlerCollection.VisualImage.BitsPerComponent)
            {
                case 1:
                    // Row stride in bytes, padded to a whole byte. Switch sections share one
                    // scope, so the 4-bit case reuses this local.
                    int headerValidation = (keywordsID + 7) / 8;
                    rootQuery = 8;
                    connectionActive = 0;
                    for (lineAvailable = 0; lineAvailable < lastCaption; lineAvailable++)
                    {
                        for (nextMessage = 0; nextMessage < keywordsID; nextMessage += 8)
                        {
                            captionLength = lineAvailable * headerValidation + nextMessage / 8;
                            if (captionLength >= systemConfigurationNull.Length)
                                break;
                            rootQuery = Math.Min(keywordsID - nextMessage, 8);
                            for (parentHandler = 0; parentHandler < rootQuery; parentHandler++)
                            {
                                connectionActive = (systemConfigurationNull[captionLength] >> 7 - parentHandler) & 1;
                                intelliMemberCache[lineAvailable * keywordsID + nextMessage + parentHandler] = GetPaletteColor(rebuildValidation, connectionActive);
                            }
                        }
                    }
                    break;
                case 2:
                    // Four pixels per byte, padded per row: a width of 5 gives 2 bytes per row.
                    int monitorState = (keywordsID + 3) / 4;
                    eventCapacity = 0;
                    for (connectionActive = 0; connectionActive < lastCaption; connectionActive++)
                    {
                        for (rootQuery = 0; rootQuery < keywordsID; rootQuery += 4)
                        {
                            lineAvailable = connectionActive * monitorState + rootQuery / 4;
                            if (lineAvailable >= systemConfigurationNull.Length)
                                break;
                            validationProcess = Math.Min(keywordsID - rootQuery, 4);
                            for (nextMessage = 0; nextMessage < validationProcess; nextMessage++)
                            {
                                // The first pixel is in the top two bits. Example: the byte
                                // 11100100 in binary gives indices 3, 2, 1, 0.
                                eventCapacity = (systemConfigurationNull[lineAvailable] >> 2 * (3 - nextMessage)) & 3;
                                intelliMemberCache[connectionActive * keywordsID + rootQuery + nextMessage] = GetPaletteColor(rebuildValidation, eventCapacity);
                            }
                        }
                    }
                    break;
                case 4:
                    // Two pixels per byte, high nibble first: a width of 3 gives 2 bytes per row.
                    headerValidation = (keywordsID + 1) / 2;
                    validationProcess = 0;
                    for (connectionActive = 0; connectionActive < lastCaption; connectionActive++)
                    {
                        for (rootQuery = 0; rootQuery < keywordsID; rootQuery += 2)
                        {
                            lineAvailable = connectionActive * headerValidation + rootQuery / 2;
                            if (lineAvailable >= systemConfigurationNull.Length)
                                break;
                            int validationMap = Math.Min(keywordsID - rootQuery, 2);
                            for (nextMessage = 0; nextMessage < validationMap; nextMessage++)
                            {
                                validationProcess = (systemConfigurationNull[lineAvailable] >> 4 * (1 - nextMessage)) & 15;
                                intelliMemberCache[connectionActive * keywordsID + rootQuery + nextMessage] = GetPaletteColor(rebuildValidation, validationProcess);
                            }
                        }
                    }
                    break;
                // One byte per pixel and no row padding, so the byte index equals the pixel index.
                case 8:
                    for (connectionActive = 0; connectionActive < lastCaption; connectionActive++)
                    {
                        for (rootQuery = 0; rootQuery < keywordsID; rootQuery++)
                        {
                            if (connectionActive * keywordsID + rootQuery >= systemConfigurationNull.Length)
                                break;
                            eventCapacity = systemConfigurationNull[connectionActive * keywordsID + rootQuery];
                            intelliMemberCache[connectionActive * keywordsID + rootQuery] = GetPaletteColor(rebuildValidation, eventCapacity);
                        }
                    }
                    break;
            }
            return metadataLimit;
        }

        /// <summary>
        /// Each palette entry is 4 bytes, ordered R, G, B, A. Example: index 2 reads bytes 8 to 11,
        /// with alpha from byte 11. A null palette or an index whose entry would run past the end
        /// gives 0, which is transparent black.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int index)
        {
            int offset = index * 4;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
                return 0;
            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
