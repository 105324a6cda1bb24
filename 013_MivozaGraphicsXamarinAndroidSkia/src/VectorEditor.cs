/*
 * Composites pixel rows between RGBA rendering surfaces in several ways: it copies one surface
 * over another at full or partial opacity, fills a solid color through a single-channel coverage
 * mask, draws a source through a mask, and combines surfaces under PDF blend modes. The entry
 * methods SplitAction, ConnectToolbar, CleanImage, InsertSolution and ChangeStore first intersect
 * the relevant bounds into one rectangle in shared absolute coordinates, then walk that rectangle
 * one row at a time. Most rows go to a helper chosen by the destination's concrete type. Byte
 * surfaces store four bytes per pixel, while int surfaces pack a pixel into one int, with the
 * first channel in the low byte and alpha in the high byte. The blend path instead reads and
 * writes rows through GetSpan and SetSpan. Per-channel arithmetic is delegated to ControlLayout,
 * and the class keeps no state of its own.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds no fields; each method works only on the surfaces and buffers passed in, with x and y
    /// in the same absolute space as the surfaces' own X and Y.
    /// </summary>
    internal class VectorEditor
    {
        /// <summary>
        /// Full-opacity copy of the rectangle (x, y, width, height). Each row goes to ChangeDomain
        /// for byte surfaces or to DisposeConnection for int surfaces. The source is cast to the
        /// destination's type, so both must share a pixel layout. Callers pass a rectangle already
        /// clipped to both surfaces; no bounds check is done here.
        /// </summary>
        internal static void ResolveTemplate(PdfRenderingSurface destination, PdfRenderingSurface source, int x, int y, int width, int height)
        {
            PdfRgbaByteRenderingSurface byteDestination = destination as PdfRgbaByteRenderingSurface;
            if (byteDestination != null)
            {
                // height counts the remaining rows and y moves down one row per pass, while x and
                // width stay fixed; for example y=5 and height=3 visit rows 5, 6 and 7.
                while (height-- > 0)
                {
                    ChangeDomain(byteDestination, source as PdfRgbaByteRenderingSurface, x, y, width);
                    y++;
                }
            }
            else
            {
                PdfRgbaIntRenderingSurface intDestination = destination as PdfRgbaIntRenderingSurface;
                if (intDestination == null)
                {
                    // Only the two RGBA surface types have row helpers; a destination of any other
                    // type ends the call here.
                    throw new NotSupportedException(MenuItemContext.SelectIcon(1));
                }
                while (height-- > 0)
                {
                    DisposeConnection(intDestination, source as PdfRgbaIntRenderingSurface, x, y, width);
                    y++;
                }
            }
        }

        /// <summary>
        /// Same row walk as ResolveTemplate but for partial opacity: each row goes to OpenMethod or
        /// IncreaseDevice, which apply the opacity value pixel by pixel.
        /// </summary>
        internal static void SelectIcon(PdfRenderingSurface destination, PdfRenderingSurface source, int x, int y, int width, int height, int opacity)
        {
            PdfRgbaByteRenderingSurface byteDestination = destination as PdfRgbaByteRenderingSurface;
            if (byteDestination != null)
            {
                while (height-- > 0)
                {
                    OpenMethod(byteDestination, source as PdfRgbaByteRenderingSurface, x, y, width, opacity);
                    y++;
                }
            }
            else
            {
                PdfRgbaIntRenderingSurface intDestination = destination as PdfRgbaIntRenderingSurface;
                if (intDestination == null)
                {
                    throw new NotSupportedException(MenuItemContext.SelectIcon(1));
                }
                while (height-- > 0)
                {
                    IncreaseDevice(intDestination, source as PdfRgbaIntRenderingSurface, x, y, width, opacity);
                    y++;
                }
            }
        }

        /// <summary>
        /// Composites the whole overlap of source onto destination. An opacity of 255 takes the
        /// full-opacity copy path, any other positive value takes the scaled path, and zero or less
        /// draws nothing.
        /// </summary>
        internal static void SplitAction(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, byte[] buffer)
        {
            int x;
            int y;
            int width;
            int height;
            // x and y taken from this overlap are passed unchanged to the row helpers, which
            // subtract each surface's own origin.
            BoundingBox boundingBox = BoundingBox.Intersect(destination.Bounds, source.Bounds);
            x = boundingBox.X1;
            y = boundingBox.Y1;
            width = boundingBox.X2 - boundingBox.X1;
            height = boundingBox.Y2 - boundingBox.Y1;
            // The OR is zero only when both extents are zero. If only width is zero the row
            // helpers run but touch no pixel, and if only height is zero no row runs.
            if ((width | height) == 0)
            {
                return;
            }
            if (opacity == 255)
            {
                ResolveTemplate(destination, source, x, y, width, height);
                return;
            }
            if (opacity > 0)
            {
                SelectIcon(destination, source, x, y, width, height, opacity);
            }
        }

        /// <summary>
        /// Fills color into destination wherever the mask has coverage, with the mask shifted by
        /// (offsetX, offsetY). color holds three color bytes followed by alpha at index 3.
        /// </summary>
        internal static void CleanImage(PdfRenderingSurface destination, PdfRenderingSurface mask, int offsetX, int offsetY, byte[] color)
        {
            int x;
            int y;
            int width;
            int height;
            BoundingBox boundingBox = new BoundingBox(mask.Bounds);
            // The box starts from the mask bounds and is moved by the offset before clipping: mask
            // bounds (0,0)-(10,10) with offset (5,5) become (5,5)-(15,15), which is then
            // intersected with the destination.
            boundingBox.X1 += offsetX;
            boundingBox.Y1 += offsetY;
            boundingBox.X2 += offsetX;
            boundingBox.Y2 += offsetY;
            boundingBox = BoundingBox.Intersect(boundingBox, destination.Bounds);
            x = boundingBox.X1;
            y = boundingBox.Y1;
            width = boundingBox.X2 - boundingBox.X1;
            height = boundingBox.Y2 - boundingBox.Y1;
            if (width == 0 || height == 0)
            {
                return;
            }
            // Moves the mask by the same offset after the empty check and before any row is drawn,
            // because TestProcess and BatchBuildQueue index the mask through its X and Y. The move
            // is never reverted, so the mask keeps the shifted location after the call.
            mask.SetLocation(mask.Bounds.X1 + offsetX, mask.Bounds.Y1 + offsetY);
            // A destination without a color space gets no drawing, although the mask has already
            // been moved.
            if (destination.ColorSpace != null)
            {
                PdfRgbaByteRenderingSurface byteDestination = destination as PdfRgbaByteRenderingSurface;
                if (byteDestination != null)
                {
                    while (height-- > 0)
                    {
                        TestProcess(byteDestination, mask as SingleChannelRenderingSurface, x, y, width, color);
                        y++;
                    }
                }
                else
                {
                    PdfRgbaIntRenderingSurface intDestination = destination as PdfRgbaIntRenderingSurface;
                    if (intDestination == null)
                    {
                        throw new NotSupportedException(MenuItemContext.SelectIcon(1));
                    }
                    while (height-- > 0)
                    {
                        BatchBuildQueue(intDestination, mask as SingleChannelRenderingSurface, x, y, width, color);
                        y++;
                    }
                }
            }
        }

        internal static void ConnectToolbar(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, BoundingBox clip, byte[] buffer)
        {
            BoundingBox.Intersect(clip, destination.Bounds, ref clip);
            BoundingBox.Intersect(clip, source.Bounds, ref clip);
            int x = clip.X1;
            int y = clip.Y1;
            int width = clip.X2 - clip.X1;
            int height = clip.Y2 - clip.Y1;
            if ((width | height) == 0)
            {
                return;
            }
            if (opacity == 255)
            {
                ResolveTemplate(destination, source, x, y, width, height);
                return;
            }
            if (opacity > 0)
            {
                SelectIcon(destination, source, x, y, width, height, opacity);
            }
        }

        /// <summary>
        /// Fills one row of a byte surface through the mask. Color alpha and each coverage byte are
        /// widened from 0..255 to 0..256 by adding their top bit: 255 becomes 256 and 127 stays
        /// 127. A full value therefore multiplies by 256, and the later &gt;&gt; 8 leaves the other
        /// factor unchanged.
        /// </summary>
        internal static void TestProcess(PdfRgbaByteRenderingSurface destination, SingleChannelRenderingSurface mask, int x, int y, int width, byte[] color)
        {
            int alpha = color[3] + (color[3] >> 7);
            int red = color[0];
            int green = color[1];
            int blue = color[2];
            int coverage = 0;
            byte[] destinationBitmap = destination.Bitmap;
            // Byte offset of (x, y) from the surface origin at four bytes per pixel; for example
            // origin (10, 20), width 100, x=15 and y=22 give (2*100+5)*4 = 820.
            int destinationIndex = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
            byte[] maskBitmap = mask.Bitmap;
            // The mask holds one byte per pixel, so its index has no factor of four.
            int maskIndex = (y - mask.Y) * mask.Width + (x - mask.X);
            for (int i = 0; i < width; i++, destinationIndex += 4)
            {
                // maskIndex advances before the zero test and destinationIndex advances in the
                // loop header, so the two stay in step when a pixel is skipped.
                coverage = maskBitmap[maskIndex++];
                if (coverage <= 0)
                {
                    continue;
                }
                // The direct store happens only when the mask byte is 255 and the color alpha was
                // 255, widened to 256; every other case blends.
                if (coverage < 255 || alpha < 256)
                {
                    // The weight ends in 0..256: coverage 255 (widened to 256) with color alpha
                    // 128 (widened to 129) gives 256*129>>8 = 129. Each channel then moves from d
                    // toward the color by weight/256. Red 200 over d=0 gives 200*129>>8 = 100, and
                    // red 0 over d=200 gives (-25800+51200)>>8 = 99.
                    coverage = (coverage + (coverage >> 7)) * alpha >> 8;
                    destinationBitmap[destinationIndex] = (byte)(((red - destinationBitmap[destinationIndex]) * coverage + (destinationBitmap[destinationIndex] << 8)) >> 8);
                    destinationBitmap[destinationIndex + 1] = (byte)(((green - destinationBitmap[destinationIndex + 1]) * coverage + (destinationBitmap[destinationIndex + 1] << 8)) >> 8);
                    destinationBitmap[destinationIndex + 2] = (byte)(((blue - destinationBitmap[destinationIndex + 2]) * coverage + (destinationBitmap[destinationIndex + 2] << 8)) >> 8);
                    // Alpha moves toward 255 by the same weight, so a covered pixel's alpha never
                    // decreases.
                    destinationBitmap[destinationIndex + 3] = (byte)(((255 - destinationBitmap[destinationIndex + 3]) * coverage + (destinationBitmap[destinationIndex + 3] << 8)) >> 8);
                }
                else
                {
                    destinationBitmap[destinationIndex] = color[0];
                    destinationBitmap[destinationIndex + 1] = color[1];
                    destinationBitmap[destinationIndex + 2] = color[2];
                    destinationBitmap[destinationIndex + 3] = 255;
                }
            }
        }

        /// <summary>
        /// Same fill as TestProcess for an int surface. The first color byte sits in bits 0-7, the
        /// second in bits 8-15, the third in bits 16-23 and alpha in bits 24-31.
        /// </summary>
        internal static void BatchBuildQueue(PdfRgbaIntRenderingSurface destination, SingleChannelRenderingSurface mask, int x, int y, int width, byte[] color)
        {
            int alpha = color[3] + (color[3] >> 7);
            // red, green and blue are reassigned on every covered pixel, from the destination or
            // from color, so these starting values never reach a pixel.
            int red = color[0];
            int green = color[1];
            int blue = color[2];
            int resultAlpha = 255;
            int coverage = 0;
            int[] destinationBitmap = destination.Bitmap;
            int destinationIndex = (y - destination.Y) * destination.Width + (x - destination.X);
            byte[] maskBitmap = mask.Bitmap;
            int maskIndex = (y - mask.Y) * mask.Width + (x - mask.X);
            for (int i = 0; i < width; i++, destinationIndex++)
            {
                coverage = maskBitmap[maskIndex++];
                if (coverage <= 0)
                {
                    continue;
                }
                if (coverage < 255 || alpha < 256)
                {
                    coverage = (coverage + (coverage >> 7)) * alpha >> 8;
                    // Each channel is unpacked from its field, moved toward the color by the
                    // weight, and truncated to a byte, using the same formula as TestProcess.
                    red = destinationBitmap[destinationIndex] & 0xFF;
                    red = (byte)(((color[0] - red) * coverage + (red << 8)) >> 8);
                    green = (destinationBitmap[destinationIndex] >> 8) & 0xFF;
                    green = (byte)(((color[1] - green) * coverage + (green << 8)) >> 8);
                    blue = (destinationBitmap[destinationIndex] >> 16) & 0xFF;
                    blue = (byte)(((color[2] - blue) * coverage + (blue << 8)) >> 8);
                    resultAlpha = (destinationBitmap[destinationIndex] >> 24) & 0xFF;
                    resultAlpha = (byte)(((255 - resultAlpha) * coverage + (resultAlpha << 8)) >> 8);
                }
                else
                {
                    resultAlpha = 255;
                    red = color[0];
                    green = color[1];
                    blue = color[2];
                }
                // The four fields do not overlap, so + acts like a bitwise OR. An alpha of 128 or
                // more makes the int negative without changing its bits.
                destinationBitmap[destinationIndex] = (resultAlpha << 24) + (blue << 16) + (green << 8) + red;
            }
        }

        /// <summary>
        /// Full-opacity row for byte surfaces. A factor is derived from 255 minus the source alpha
        /// via ControlLayout.ResolveTemplate. Each destination channel is scaled with it through
        /// ControlLayout.SelectIcon, then the unscaled source channel is added. The byte cast keeps
        /// only the low eight bits of the sum.
        /// </summary>
        internal static void ChangeDomain(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source, int x, int y, int width)
        {
            int inverseAlpha = 0;
            int i = 0;
            int sourceIndex = ((y - source.Y) * source.Width + (x - source.X)) * 4;
            byte[] sourceBitmap = source.Bitmap;
            int destinationIndex = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
            byte[] destinationBitmap = destination.Bitmap;
            for (i = 0; i < width; i++)
            {
                // Source alpha is read at sourceIndex + 3 before the four post-increments below
                // move sourceIndex to the next pixel, so this line must stay first in the loop.
                inverseAlpha = ControlLayout.ResolveTemplate(255 - sourceBitmap[sourceIndex + 3]);
                destinationBitmap[destinationIndex] = (byte)(sourceBitmap[sourceIndex++] + ControlLayout.SelectIcon(destinationBitmap[destinationIndex], inverseAlpha));
                destinationBitmap[destinationIndex + 1] = (byte)(sourceBitmap[sourceIndex++] + ControlLayout.SelectIcon(destinationBitmap[destinationIndex + 1], inverseAlpha));
                destinationBitmap[destinationIndex + 2] = (byte)(sourceBitmap[sourceIndex++] + ControlLayout.SelectIcon(destinationBitmap[destinationIndex + 2], inverseAlpha));
                destinationBitmap[destinationIndex + 3] = (byte)(sourceBitmap[sourceIndex++] + ControlLayout.SelectIcon(destinationBitmap[destinationIndex + 3], inverseAlpha));
                destinationIndex += 4;
            }
        }

        /// <summary>
        /// Int-surface counterpart of ChangeDomain: the same per-channel formula runs on the four
        /// packed bytes, with alpha taken from bits 24-31, and the pixel is then repacked.
        /// </summary>
        internal static void DisposeConnection(PdfRgbaIntRenderingSurface destination, PdfRgbaIntRenderingSurface source, int x, int y, int width)
        {
            int inverseAlpha = 0;
            int i = 0;
            byte channel0;
            byte channel1;
            byte channel2;
            byte channel3;
            int sourceIndex = (y - source.Y) * source.Width + (x - source.X);
            int[] sourceBitmap = source.Bitmap;
            int destinationIndex = (y - destination.Y) * destination.Width + (x - destination.X);
            int[] destinationBitmap = destination.Bitmap;
            for (i = 0; i < width; i++)
            {
                inverseAlpha = ControlLayout.ResolveTemplate(255 - ((sourceBitmap[sourceIndex] >> 24) & 0xFF));
                channel0 = (byte)((sourceBitmap[sourceIndex] & 0xFF) + ControlLayout.SelectIcon(destinationBitmap[destinationIndex] & 0xFF, inverseAlpha));
                channel1 = (byte)(((sourceBitmap[sourceIndex] >> 8) & 0xFF) + ControlLayout.SelectIcon((destinationBitmap[destinationIndex] >> 8) & 0xFF, inverseAlpha));
                channel2 = (byte)(((sourceBitmap[sourceIndex] >> 16) & 0xFF) + ControlLayout.SelectIcon((destinationBitmap[destinationIndex] >> 16) & 0xFF, inverseAlpha));
                channel3 = (byte)(((sourceBitmap[sourceIndex] >> 24) & 0xFF) + ControlLayout.SelectIcon((destinationBitmap[destinationIndex] >> 24) & 0xFF, inverseAlpha));
                // The byte locals already hold truncated values, so each shift lands in its own
                // 8-bit field.
                destinationBitmap[destinationIndex] = (channel3 << 24) + (channel2 << 16) + (channel1 << 8) + channel0;
                sourceIndex++;
                destinationIndex++;
            }
        }

        /// <summary>
        /// Partial-opacity row for byte surfaces. opacity is converted once through
        /// ControlLayout.ResolveTemplate and combined per pixel with the source alpha by
        /// ControlLayout.SelectIcon. That alpha then drives ControlLayout.TestProcess for each
        /// source and destination channel pair.
        /// </summary>
        internal static void OpenMethod(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source, int x, int y, int width, int opacity)
        {
            opacity = ControlLayout.ResolveTemplate(opacity);
            int alpha = 0;
            int sourceIndex = ((y - source.Y) * source.Width + (x - source.X)) * 4;
            byte[] sourceBitmap = source.Bitmap;
            int destinationIndex = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
            byte[] destinationBitmap = destination.Bitmap;
            // The width parameter itself is the countdown, so it no longer holds the row width
            // after the loop.
            while (width-- > 0)
            {
                // Read before the channel lines below advance sourceIndex past this pixel.
                alpha = ControlLayout.SelectIcon(sourceBitmap[sourceIndex + 3], opacity);
                destinationBitmap[destinationIndex] = (byte)ControlLayout.TestProcess(sourceBitmap[sourceIndex++], destinationBitmap[destinationIndex], alpha);
                destinationBitmap[destinationIndex + 1] = (byte)ControlLayout.TestProcess(sourceBitmap[sourceIndex++], destinationBitmap[destinationIndex + 1], alpha);
                destinationBitmap[destinationIndex + 2] = (byte)ControlLayout.TestProcess(sourceBitmap[sourceIndex++], destinationBitmap[destinationIndex + 2], alpha);
                destinationBitmap[destinationIndex + 3] = (byte)ControlLayout.TestProcess(sourceBitmap[sourceIndex++], destinationBitmap[destinationIndex + 3], alpha);
                destinationIndex += 4;
            }
        }

        /// <summary>
        /// Int-surface counterpart of OpenMethod: each channel is unpacked from its byte field, put
        /// through the same ControlLayout.TestProcess step, and repacked.
        /// </summary>
        internal static void IncreaseDevice(PdfRgbaIntRenderingSurface destination, PdfRgbaIntRenderingSurface source, int x, int y, int width, int opacity)
        {
            opacity = ControlLayout.ResolveTemplate(opacity);
            int alpha = 0;
            int channel0;
            int channel1;
            int channel2;
            int channel3;
            int sourceIndex = (y - source.Y) * source.Width + (x - source.X);
            int[] sourceBitmap = source.Bitmap;
            int destinationIndex = (y - destination.Y) * destination.Width + (x - destination.X);
            int[] destinationBitmap = destination.Bitmap;
            while (width-- > 0)
            {
                alpha = ControlLayout.SelectIcon((sourceBitmap[sourceIndex] >> 24) & 0xFF, opacity);
                channel0 = (byte)ControlLayout.TestProcess(sourceBitmap[sourceIndex] & 0xFF, destinationBitmap[destinationIndex] & 0xFF, alpha);
                channel1 = (byte)ControlLayout.TestProcess((sourceBitmap[sourceIndex] >> 8) & 0xFF, (destinationBitmap[destinationIndex] >> 8) & 0xFF, alpha);
                channel2 = (byte)ControlLayout.TestProcess((sourceBitmap[sourceIndex] >> 16) & 0xFF, (destinationBitmap[destinationIndex] >> 16) & 0xFF, alpha);
                channel3 = (byte)ControlLayout.TestProcess((sourceBitmap[sourceIndex] >> 24) & 0xFF, (destinationBitmap[destinationIndex] >> 24) & 0xFF, alpha);
                destinationBitmap[destinationIndex] = (channel3 << 24) + (channel2 << 16) + (channel1 << 8) + channel0;
                sourceIndex++;
                destinationIndex++;
            }
        }

        /// <summary>
        /// Draws source onto destination through a single-channel mask over the overlap of all
        /// three bounds, choosing the row helper by destination type. Unlike CleanImage, this
        /// method does not move the mask, so the mask must already sit where it applies.
        /// </summary>
        internal static void InsertSolution(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask)
        {
            BoundingBox boundingBox = BoundingBox.Intersect(destination.Bounds, source.Bounds);
            boundingBox = BoundingBox.Intersect(boundingBox, mask.Bounds);
            int x = boundingBox.X1;
            int y = boundingBox.Y1;
            int width = boundingBox.X2 - boundingBox.X1;
            int height = boundingBox.Y2 - boundingBox.Y1;
            // Here either extent being zero ends the call.
            if (width == 0 || height == 0)
            {
                return;
            }
            PdfRgbaByteRenderingSurface byteDestination = destination as PdfRgbaByteRenderingSurface;
            if (byteDestination != null)
            {
                while (height-- > 0)
                {
                    DisposeResource(byteDestination, source as PdfRgbaByteRenderingSurface, mask as SingleChannelRenderingSurface, x, y, width);
                    y++;
                }
                return;
            }
            PdfRgbaIntRenderingSurface intDestination = destination as PdfRgbaIntRenderingSurface;
            if (intDestination == null)
            {
                throw new NotSupportedException(MenuItemContext.SelectIcon(1));
            }
            while (height-- > 0)
            {
                UnregisterDockingPane(intDestination, source as PdfRgbaIntRenderingSurface, mask as SingleChannelRenderingSurface, x, y, width);
                y++;
            }
        }

        /// <summary>
        /// Masked row for byte surfaces. Pixels with mask 0 are left untouched, and a full mask
        /// over an opaque source copies the four source bytes. Otherwise the mask value and source
        /// alpha give an inverse weight, and ControlLayout.SplitAction mixes each source channel
        /// with the matching destination channel.
        /// </summary>
        internal static void DisposeResource(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source, SingleChannelRenderingSurface mask, int x, int y, int width)
        {
            int maskValue = 0;
            int inverseAlpha = 0;
            int sourceIndex = ((y - source.Y) * source.Width + (x - source.X)) * 4;
            byte[] sourceBitmap = source.Bitmap;
            int destinationIndex = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
            byte[] destinationBitmap = destination.Bitmap;
            int maskIndex = (y - mask.Y) * mask.Width + (x - mask.X);
            byte[] maskBitmap = mask.Bitmap;
            for (int i = width; i > 0; i--)
            {
                // All three indices advance at the bottom of the loop, so they stay aligned
                // whether or not this pixel is drawn.
                maskValue = maskBitmap[maskIndex];
                if (maskValue > 0)
                {
                    if (maskValue == 255 && sourceBitmap[sourceIndex + 3] == byte.MaxValue)
                    {
                        destinationBitmap[destinationIndex + 3] = sourceBitmap[sourceIndex + 3];
                        destinationBitmap[destinationIndex] = sourceBitmap[sourceIndex];
                        destinationBitmap[destinationIndex + 1] = sourceBitmap[sourceIndex + 1];
                        destinationBitmap[destinationIndex + 2] = sourceBitmap[sourceIndex + 2];
                    }
                    else
                    {
                        // maskValue is converted once and reused for all four channels;
                        // inverseAlpha is 255 minus the source alpha combined with it, then
                        // converted the same way.
                        maskValue = ControlLayout.ResolveTemplate(maskValue);
                        inverseAlpha = ControlLayout.SelectIcon(sourceBitmap[sourceIndex + 3], maskValue);
                        inverseAlpha = 255 - inverseAlpha;
                        inverseAlpha = ControlLayout.ResolveTemplate(inverseAlpha);
                        destinationBitmap[destinationIndex + 3] = (byte)ControlLayout.SplitAction(sourceBitmap[sourceIndex + 3], maskValue, destinationBitmap[destinationIndex + 3], inverseAlpha);
                        destinationBitmap[destinationIndex] = (byte)ControlLayout.SplitAction(sourceBitmap[sourceIndex], maskValue, destinationBitmap[destinationIndex], inverseAlpha);
                        destinationBitmap[destinationIndex + 1] = (byte)ControlLayout.SplitAction(sourceBitmap[sourceIndex + 1], maskValue, destinationBitmap[destinationIndex + 1], inverseAlpha);
                        destinationBitmap[destinationIndex + 2] = (byte)ControlLayout.SplitAction(sourceBitmap[sourceIndex + 2], maskValue, destinationBitmap[destinationIndex + 2], inverseAlpha);
                    }
                }
                sourceIndex += 4;
                destinationIndex += 4;
                maskIndex++;
            }
        }

        /// <summary>
        /// Int counterpart of DisposeResource: an opaque source under a full mask is copied as one
        /// int, and other covered pixels are combined whole by ControlLayout.ConnectToolbar rather
        /// than channel by channel.
        /// </summary>
        internal static void UnregisterDockingPane(PdfRgbaIntRenderingSurface destination, PdfRgbaIntRenderingSurface source, SingleChannelRenderingSurface mask, int x, int y, int width)
        {
            int maskValue = 0;
            int alpha = 0;
            int sourceIndex = (y - source.Y) * source.Width + (x - source.X);
            int[] sourceBitmap = source.Bitmap;
            int destinationIndex = (y - destination.Y) * destination.Width + (x - destination.X);
            int[] destinationBitmap = destination.Bitmap;
            int maskIndex = (y - mask.Y) * mask.Width + (x - mask.X);
            byte[] maskBitmap = mask.Bitmap;
            for (int i = width; i > 0; i--)
            {
                maskValue = maskBitmap[maskIndex];
                if (maskValue > 0)
                {
                    // Source alpha lives in bits 24-31 of the packed pixel.
                    alpha = (sourceBitmap[sourceIndex] >> 24) & 0xFF;
                    if (maskValue == 255 && alpha == 255)
                    {
                        destinationBitmap[destinationIndex] = sourceBitmap[sourceIndex];
                    }
                    else
                    {
                        maskValue = ControlLayout.ResolveTemplate(maskValue);
                        alpha = ControlLayout.SelectIcon(alpha, maskValue);
                        alpha = 255 - alpha;
                        alpha = ControlLayout.ResolveTemplate(alpha);
                        destinationBitmap[destinationIndex] = ControlLayout.ConnectToolbar(sourceBitmap[sourceIndex], maskValue, destinationBitmap[destinationIndex], alpha);
                    }
                }
                sourceIndex++;
                destinationIndex++;
                maskIndex++;
            }
        }

        /// <summary>
        /// Blends source onto destination with a PDF blend mode over their overlap, one row at a
        /// time through spans. Each source row is read into a new buffer, and each destination row
        /// into the caller's destinationBuffer, which must hold a full destination row.
        /// </summary>
        internal static void ChangeStore(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, byte[] destinationBuffer, PdfBlendMode blendMode)
        {
            int x;
            int y;
            int width;
            int height;
            BoundingBox boundingBox = BoundingBox.Intersect(destination.Bounds, source.Bounds);
            x = boundingBox.X1;
            y = boundingBox.Y1;
            width = boundingBox.X2 - boundingBox.X1;
            height = boundingBox.Y2 - boundingBox.Y1;
            if ((width | height) == 0)
            {
                return;
            }
            // ClearDevice serves as bytes per pixel; for example width 20 at 4 gives an 80-byte
            // buffer, allocated once and reused for every row.
            byte[] sourceBuffer = new byte[width * source.ClearDevice];
            // The per-channel ViewDatabase takes every source that is not 4 bytes per pixel and
            // every mode ordered before Hue in PdfBlendMode. Only a 4-byte source with Hue or a
            // later mode goes to SplitStream.
            if (source.ClearDevice != 4 || blendMode < PdfBlendMode.Hue)
            {
                while (height-- > 0)
                {
                    // Span coordinates are relative to the surface, so each surface's X and Y are
                    // subtracted from the absolute x and y.
                    source.GetSpan(x - source.X, y - source.Y, width, sourceBuffer, 0);
                    ViewDatabase(destination, x, y, sourceBuffer, 0, width, blendMode, destinationBuffer);
                    y++;
                }
                return;
            }
            while (height-- > 0)
            {
                source.GetSpan(x - source.X, y - source.Y, width, sourceBuffer, 0);
                SplitStream(destination, x, y, sourceBuffer, 0, width, blendMode, destinationBuffer);
                y++;
            }
        }

        /// <summary>
        /// Blends one row in place for modes computed channel by channel. The destination row is
        /// read into destinationSpan, each pixel is blended with its last byte treated as alpha,
        /// and the row is written back with SetSpan. The channel count comes from the destination
        /// but also steps the source span, so both need the same layout.
        /// </summary>
        internal static void ViewDatabase(PdfRenderingSurface destination, int x, int y, byte[] sourceSpan, int sourceOffset, int width, PdfBlendMode blendMode, byte[] destinationSpan)
        {
            int components = destination.ClearDevice;
            destination.GetSpan(x - destination.X, y - destination.Y, width, destinationSpan, 0);
            int destinationOffset = 0;
            int alphaIndex = components - 1;
            int count = width;
            while (count-- > 0)
            {
                int sourceAlpha = sourceSpan[sourceOffset + alphaIndex];
                int destinationAlpha = destinationSpan[destinationOffset + alphaIndex];
                int combinedAlpha = ControlLayout.BatchBuildQueue(sourceAlpha, destinationAlpha);
                // 65280 is 255*256, so (value*scale)>>8 is about value*255/alpha: value 64 at
                // alpha 128 gives scale 510 and 64*510>>8 = 127. A zero alpha gives scale 0, so
                // the channel becomes 0 and no division by zero occurs.
                int sourceScale = ((sourceAlpha != 0) ? (65280 / sourceAlpha) : 0);
                int destinationScale = ((destinationAlpha != 0) ? (65280 / destinationAlpha) : 0);
                int channel = 0;
                while (channel < alphaIndex)
                {
                    int sourceValue = (sourceSpan[sourceOffset + channel] * sourceScale) >> 8;
                    int destinationValue = (destinationSpan[destinationOffset + channel] * destinationScale) >> 8;
                    // A mode not listed in the switch keeps this 255. That includes Hue and the
                    // later modes when they arrive here with a source that is not 4 bytes per
                    // pixel.
                    int result = 255;
                    switch (blendMode)
                    {
                        case PdfBlendMode.Normal:
                            result = sourceValue;
                            break;
                        case PdfBlendMode.Multiply:
                            result = ControlLayout.BatchBuildQueue(destinationValue, sourceValue);
                            break;
                        case PdfBlendMode.Screen:
                            result = ControlLayout.ChangeDomain(destinationValue, sourceValue);
                            break;
                        case PdfBlendMode.Overlay:
                            result = ControlLayout.DisposeConnection(sourceValue, destinationValue);
                            break;
                        case PdfBlendMode.Darken:
                            // Darken keeps the lower of the two scaled values and Lighten the
                            // higher; Difference and Exclusion are also computed inline.
                            result = ((destinationValue < sourceValue) ? destinationValue : sourceValue);
                            break;
                        case PdfBlendMode.Lighten:
                            result = ((destinationValue > sourceValue) ? destinationValue : sourceValue);
                            break;
                        case PdfBlendMode.ColorDodge:
                            result = ControlLayout.OpenMethod(destinationValue, sourceValue);
                            break;
                        case PdfBlendMode.ColorBurn:
                            result = ControlLayout.IncreaseDevice(destinationValue, sourceValue);
                            break;
                        case PdfBlendMode.HardLight:
                            // HardLight reuses the Overlay helper with destination and source
                            // swapped.
                            result = ControlLayout.DisposeConnection(destinationValue, sourceValue);
                            break;
                        case PdfBlendMode.SoftLight:
                            result = ControlLayout.InsertSolution(destinationValue, sourceValue);
                            break;
                        case PdfBlendMode.Difference:
                            result = Math.Abs(destinationValue - sourceValue);
                            break;
                        case PdfBlendMode.Exclusion:
                            result = destinationValue + sourceValue - (ControlLayout.BatchBuildQueue(destinationValue, sourceValue) << 1);
                            break;
                    }
                    // The stored channel combines three BatchBuildQueue terms: 255 minus source
                    // alpha with the stored destination byte, 255 minus destination alpha with the
                    // stored source byte, and combinedAlpha with the blend result. The first two
                    // terms use the stored bytes rather than the scaled values, and this channel's
                    // destination byte is read before it is overwritten.
                    destinationSpan[destinationOffset + channel] = (byte)(ControlLayout.BatchBuildQueue(255 - sourceAlpha, destinationSpan[destinationOffset + channel]) + ControlLayout.BatchBuildQueue(255 - destinationAlpha, sourceSpan[sourceOffset + channel]) + ControlLayout.BatchBuildQueue(combinedAlpha, result));
                    channel++;
                }
                // After the inner loop channel equals alphaIndex, so this line writes the alpha
                // byte as destination alpha plus source alpha minus combinedAlpha.
                destinationSpan[destinationOffset + channel] = (byte)(destinationAlpha + sourceAlpha - combinedAlpha);
                sourceOffset += components;
                destinationOffset += components;
            }
            // The surface is not changed until this call, which writes the whole row back at once.
            destination.SetSpan(x - destination.X, y - destination.Y, width, destinationSpan, 0);
        }

        /// <summary>
        /// Blends one 4-byte row for modes that handle the three color channels of a pixel together
        /// in one ControlLayout routine. Saturation, Color and Luminosity have their own routines,
        /// and every other mode, Hue included, uses the default one. Alpha is byte 3 and is
        /// combined as in ViewDatabase.
        /// </summary>
        internal static void SplitStream(PdfRenderingSurface destination, int x, int y, byte[] sourceSpan, int sourceOffset, int width, PdfBlendMode blendMode, byte[] destinationSpan)
        {
            destination.GetSpan(x - destination.X, y - destination.Y, width, destinationSpan, 0);
            int destinationOffset = 0;
            // Every branch of the switch assigns these through out, so the 255 starting values
            // never reach a pixel.
            int resultChannel2 = 255;
            int resultChannel1 = 255;
            int resultChannel0 = 255;
            int count = width;
            while (count-- > 0)
            {
                int sourceAlpha = sourceSpan[sourceOffset + 3];
                int destinationAlpha = destinationSpan[destinationOffset + 3];
                int combinedAlpha = ControlLayout.BatchBuildQueue(sourceAlpha, destinationAlpha);
                int sourceScale = ((sourceAlpha != 0) ? (65280 / sourceAlpha) : 0);
                int destinationScale = ((destinationAlpha != 0) ? (65280 / destinationAlpha) : 0);
                // Channels are scaled by 255/alpha as in ViewDatabase and passed in the order 2,
                // 1, 0, destination first and then source.
                int sourceChannel2 = (sourceSpan[sourceOffset + 2] * sourceScale) >> 8;
                int sourceChannel1 = (sourceSpan[sourceOffset + 1] * sourceScale) >> 8;
                int sourceChannel0 = (sourceSpan[sourceOffset] * sourceScale) >> 8;
                int destinationChannel2 = (destinationSpan[destinationOffset + 2] * destinationScale) >> 8;
                int destinationChannel1 = (destinationSpan[destinationOffset + 1] * destinationScale) >> 8;
                int destinationChannel0 = (destinationSpan[destinationOffset] * destinationScale) >> 8;
                switch (blendMode)
                {
                    case PdfBlendMode.Saturation:
                        ControlLayout.ViewDatabase(destinationChannel2, destinationChannel1, destinationChannel0, sourceChannel2, sourceChannel1, sourceChannel0, out resultChannel2, out resultChannel1, out resultChannel0);
                        break;
                    case PdfBlendMode.Color:
                        ControlLayout.DisposeResource(destinationChannel2, destinationChannel1, destinationChannel0, sourceChannel2, sourceChannel1, sourceChannel0, out resultChannel2, out resultChannel1, out resultChannel0);
                        break;
                    case PdfBlendMode.Luminosity:
                        ControlLayout.ChangeStore(destinationChannel2, destinationChannel1, destinationChannel0, sourceChannel2, sourceChannel1, sourceChannel0, out resultChannel2, out resultChannel1, out resultChannel0);
                        break;
                    default:
                        ControlLayout.UnregisterDockingPane(destinationChannel2, destinationChannel1, destinationChannel0, sourceChannel2, sourceChannel1, sourceChannel0, out resultChannel2, out resultChannel1, out resultChannel0);
                        break;
                }
                // Each color channel uses the same three-term sum as ViewDatabase; channels are
                // written from index 2 down to 0, then alpha.
                destinationSpan[destinationOffset + 2] = (byte)(ControlLayout.BatchBuildQueue(255 - sourceAlpha, destinationSpan[destinationOffset + 2]) + ControlLayout.BatchBuildQueue(255 - destinationAlpha, sourceSpan[sourceOffset + 2]) + ControlLayout.BatchBuildQueue(combinedAlpha, resultChannel2));
                destinationSpan[destinationOffset + 1] = (byte)(ControlLayout.BatchBuildQueue(255 - sourceAlpha, destinationSpan[destinationOffset + 1]) + ControlLayout.BatchBuildQueue(255 - destinationAlpha, sourceSpan[sourceOffset + 1]) + ControlLayout.BatchBuildQueue(combinedAlpha, resultChannel1));
                destinationSpan[destinationOffset] = (byte)(ControlLayout.BatchBuildQueue(255 - sourceAlpha, destinationSpan[destinationOffset]) + ControlLayout.BatchBuildQueue(255 - destinationAlpha, sourceSpan[sourceOffset]) + ControlLayout.BatchBuildQueue(combinedAlpha, resultChannel0));
                destinationSpan[destinationOffset + 3] = (byte)(destinationAlpha + sourceAlpha - combinedAlpha);
                sourceOffset += 4;
                destinationOffset += 4;
            }
            destination.SetSpan(x - destination.X, y - destination.Y, width, destinationSpan, 0);
        }
    }
}
