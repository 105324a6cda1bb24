/*
 * Draws a transformed image onto a rendering surface one destination row at a time. RebuildSymbol
 * finds the device-space box of the transformed unit square and clips it. It then inverts the
 * image-to-device mapping into 16.16 fixed-point steps and picks one Draw* routine from the
 * surface and image byte counts, whether a colour is given and whether smooth sampling is wanted.
 * Each Draw* routine either forwards to a mask filler or chooses a full-opacity or
 * opacity-weighted blender. Each blender walks one row, steps the source coordinate per pixel,
 * samples nearest or bilinearly, and composites into the destination through ControlLayout
 * helpers.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class BitmapEditor
    {
        public BitmapEditor()
        {
        }

        /// <summary>
        /// Linear blend in 16.16 fixed point, where fraction 0 gives start and 65536 would give
        /// end. Example: start 100, end 200, fraction 32768 gives 100 + ((100 * 32768) &gt;&gt; 16)
        /// = 150. With byte inputs the product stays under 255 * 65535, well inside int range.
        /// </summary>
        static int Interpolate(int start, int end, int fraction)
        {
            return start + (((end - start) * fraction) >> 16);
        }

        /// <summary>
        /// Blends the top pair and the bottom pair along x, then blends those two results along y,
        /// so fractionX and fractionY both use the 0..65535 scale of Interpolate.
        /// </summary>
        static int InterpolateBilinear(int topLeft, int topRight, int bottomLeft, int bottomRight, int fractionX, int fractionY)
        {
            return Interpolate(Interpolate(topLeft, topRight, fractionX), Interpolate(bottomLeft, bottomRight, fractionX), fractionY);
        }

        static void GetClampedPixel(PdfRenderingSurface surface, int width, int height, int bytesPerPixel, int x, int y, byte[] pixel)
        {
            GetClampedPixel(surface, width, height, bytesPerPixel, x, y, pixel, 0);
        }

        /// <summary>
        /// Clamps the coordinate to the nearest edge pixel before reading, so x = -3 reads column 0
        /// and x = width reads column width - 1. The pixel index is row-major, y * width + x, and
        /// the bytes land in pixel starting at offset.
        /// </summary>
        static void GetClampedPixel(PdfRenderingSurface surface, int width, int height, int bytesPerPixel, int x, int y, byte[] pixel, int offset)
        {
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;
            if (x >= width)
                x = width - 1;
            if (y >= height)
                y = height - 1;
            surface.GetNthPixel(y * width + x, pixel, offset);
        }

        /// <summary>
        /// Opacity-weighted bilinear blend of one destination row: each pixel whose integer source
        /// position lies inside the source is mixed from its four neighbours and composited. Pixels
        /// outside the source leave the destination untouched, but the offset and source position
        /// still advance.
        /// </summary>
        private static void BlendBilinearWithOpacity(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, bool isAxisAligned)
        {
            int i;
            // ClearDevice serves as the byte count per pixel, and the last byte of each pixel is
            // treated as alpha.
            int bpp = destination.ClearDevice;
            byte[] a01 = new byte[bpp], a10 = new byte[bpp], a00 = new byte[bpp], a11 = new byte[bpp], z = new byte[bpp];
            // Turns absolute coordinates into an index within the destination, whose origin is (X,
            // Y). Example: X = 10, Y = 20, Width = 100 and a start at (15, 22) give 2 * 100 + 5 =
            // 205.
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, value, fy, fx, px, py;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                // The upper 16 bits of the fixed-point source position give the source pixel, and
                // the lower 16 bits, taken below, give the fraction towards the next one.
                px = sourceX >> 16; py = sourceY >> 16;
                if (px >= 0 && px < aw)
                {
                    if (py >= 0 && py < ah)
                    {
                        fx = sourceX & 65535; fy = sourceY & 65535;
                        GetClampedPixel(source, aw, ah, bpp, px, py, a00);
                        // The right and lower neighbours may fall one past the edge when px or py
                        // is the last column or row, and clamping then reuses the edge pixel.
                        GetClampedPixel(source, aw, ah, bpp, px + 1, py, a01);
                        GetClampedPixel(source, aw, ah, bpp, px, py + 1, a10);
                        GetClampedPixel(source, aw, ah, bpp, px + 1, py + 1, a11);
                        // Alpha is interpolated on its own first, so v can be computed from the
                        // opacity-adjusted alpha before the colour channels are blended.
                        value = InterpolateBilinear(a00[bpp - 1], a01[bpp - 1], a10[bpp - 1], a11[bpp - 1], fx, fy);
                        v = 255 - ControlLayout.BatchBuildQueue(value, opacity);
                        destination.GetNthPixel(off, z, 0);
                        for (i = 0; i < bpp; i++)
                        {
                            value = InterpolateBilinear(a00[i], a01[i], a10[i], a11[i], fx, fy);
                            // z is loaded from the destination above, so the second term
                            // blends against what the surface holds.
                            z[i] = (byte)(ControlLayout.BatchBuildQueue(value, opacity) + ControlLayout.BatchBuildQueue(z[i], v));
                        }
                        destination.SetNthPixel(off, z, 0);
                    }
                }
                // Advances on every pixel, whether or not it was drawn, so off stays in step with
                // the source position.
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Gray-plus-alpha variant with opacity: the source holds two bytes per pixel, gray then
        /// alpha, and the destination's first three channels all get the same gray value while its
        /// fourth gets alpha.
        /// </summary>
        static void BlendGrayAlphaBilinearWithOpacity(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, bool isAxisAligned)
        {
            int bpp = destination.ClearDevice;
            byte[] v1 = new byte[2], v2 = new byte[2], v3 = new byte[2], v4 = new byte[2], p = new byte[bpp];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, gray, alpha, fy, fx, px, py;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                px = sourceX >> 16; py = sourceY >> 16;
                if (px >= 0)
                {
                    if (px < aw && py >= 0 && py < ah)
                    {
                        fx = sourceX & 65535; fy = sourceY & 65535;
                        GetClampedPixel(source, aw, ah, 2, px, py, v1);
                        GetClampedPixel(source, aw, ah, 2, px + 1, py, v2);
                        GetClampedPixel(source, aw, ah, 2, px, py + 1, v3);
                        GetClampedPixel(source, aw, ah, 2, px + 1, py + 1, v4);
                        alpha = InterpolateBilinear(v1[1], v2[1], v3[1], v4[1], fx, fy);
                        v = 255 - ControlLayout.BatchBuildQueue(alpha, opacity);
                        destination.GetNthPixel(off, p, 0);
                        // Gray is interpolated and passed through BatchBuildQueue with the opacity
                        // once, and that one result is reused for all three colour channels.
                        gray = InterpolateBilinear(v1[0], v2[0], v3[0], v4[0], fx, fy);
                        gray = ControlLayout.BatchBuildQueue(gray, opacity);
                        p[0] = (byte)(gray + ControlLayout.BatchBuildQueue(p[0], v));
                        p[1] = (byte)(gray + ControlLayout.BatchBuildQueue(p[1], v));
                        p[2] = (byte)(gray + ControlLayout.BatchBuildQueue(p[2], v));
                        // The alpha channel combines the interpolated source alpha with the
                        // opacity, the same term that was used to derive v.
                        p[3] = (byte)(ControlLayout.BatchBuildQueue(alpha, opacity) + ControlLayout.BatchBuildQueue(p[3], v));
                        destination.SetNthPixel(off, p, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Opacity-weighted blend that takes the single source pixel under each position, with no
        /// interpolation, and composites every channel, alpha included, against the destination.
        /// </summary>
        static void BlendNearestWithOpacity(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, bool isAxisAligned)
        {
            int i;
            int bpp = destination.ClearDevice;
            byte[] p = new byte[bpp], z = new byte[bpp];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, rx, ry;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                rx = sourceX >> 16; ry = sourceY >> 16;
                if (rx >= 0)
                {
                    if (rx < aw && ry >= 0 && ry < ah)
                    {
                        source.GetNthPixel(ry * aw + rx, p, 0);
                        // The source's last byte is its alpha; v is computed after the opacity is
                        // applied, so lower opacity leaves more of the destination showing.
                        v = 255 - ControlLayout.BatchBuildQueue(p[bpp - 1], opacity);
                        destination.GetNthPixel(off, z, 0);
                        for (i = 0; i < bpp; i++)
                        {
                            z[i] = (byte)(ControlLayout.BatchBuildQueue(p[i], opacity) + ControlLayout.BatchBuildQueue(z[i], v));
                        }
                        destination.SetNthPixel(off, z, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        static void BlendGrayAlphaNearestWithOpacity(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, bool isAxisAligned)
        {
            byte[] p = new byte[2], z = new byte[4];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, v0, rx, ry;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                rx = sourceX >> 16; ry = sourceY >> 16;
                if (rx >= 0)
                {
                    if (rx < aw && ry >= 0 && ry < ah)
                    {
                        source.GetNthPixel(ry * aw + rx, p, 0);
                        v0 = 255 - ControlLayout.BatchBuildQueue(p[1], opacity);
                        destination.GetNthPixel(off, z, 0);
                        v = ControlLayout.BatchBuildQueue(p[0], opacity);
                        z[0] = (byte)(v + ControlLayout.BatchBuildQueue(z[0], v0));
                        z[1] = (byte)(v + ControlLayout.BatchBuildQueue(z[1], v0));
                        z[2] = (byte)(v + ControlLayout.BatchBuildQueue(z[2], v0));
                        z[3] = (byte)(ControlLayout.BatchBuildQueue(p[1], opacity) + ControlLayout.BatchBuildQueue(z[3], v0));
                        destination.SetNthPixel(off, z, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Full-opacity bilinear blend: the same sampling as the opacity variant, but the
        /// interpolated source values are added directly without the opacity step.
        /// </summary>
        static void BlendBilinear(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, bool isAxisAligned)
        {
            int i;
            int bpp = destination.ClearDevice;
            byte[] a01 = new byte[bpp], a10 = new byte[bpp], a00 = new byte[bpp], a11 = new byte[bpp], z = new byte[bpp];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, value, fy, fx, px, py;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                px = sourceX >> 16;
                py = sourceY >> 16;
                if (px >= 0)
                {
                    if (px < aw && py >= 0 && py < ah)
                    {
                        // The destination pixel is read before sampling so that z holds the
                        // current surface bytes that the loop below combines with the source.
                        destination.GetNthPixel(off, z, 0);
                        fx = sourceX & 65535; fy = sourceY & 65535;
                        GetClampedPixel(source, aw, ah, bpp, px, py, a00);
                        GetClampedPixel(source, aw, ah, bpp, px + 1, py, a01);
                        GetClampedPixel(source, aw, ah, bpp, px, py + 1, a10);
                        GetClampedPixel(source, aw, ah, bpp, px + 1, py + 1, a11);
                        // v is 255 minus the interpolated alpha; for a fully opaque sample v is 0,
                        // so the destination term passed to BatchBuildQueue gets a zero weight.
                        v = 255 - InterpolateBilinear(a00[bpp - 1], a01[bpp - 1], a10[bpp - 1], a11[bpp - 1], fx, fy);
                        for (i = 0; i < bpp; i++)
                        {
                            value = InterpolateBilinear(a00[i], a01[i], a10[i], a11[i], fx, fy);
                            z[i] = (byte)(value + ControlLayout.BatchBuildQueue(z[i], v));
                        }
                        destination.SetNthPixel(off, z, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Full-opacity gray-plus-alpha bilinear blend: four two-byte neighbours are interpolated,
        /// and gray is spread over the first three destination channels with alpha in the fourth.
        /// </summary>
        static void BlendGrayAlphaBilinear(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, bool isAxisAligned)
        {
            byte[] v1 = new byte[2], v2 = new byte[2], v3 = new byte[2], v4 = new byte[2], p = new byte[4];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, gray, alpha, fy, fx, px, py;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                px = sourceX >> 16; py = sourceY >> 16;
                if (px >= 0)
                {
                    if (px < aw && py >= 0 && py < ah)
                    {
                        destination.GetNthPixel(off, p, 0);
                        fx = sourceX & 65535; fy = sourceY & 65535;
                        GetClampedPixel(source, aw, ah, 2, px, py, v1);
                        GetClampedPixel(source, aw, ah, 2, px + 1, py, v2);
                        GetClampedPixel(source, aw, ah, 2, px, py + 1, v3);
                        GetClampedPixel(source, aw, ah, 2, px + 1, py + 1, v4);
                        alpha = InterpolateBilinear(v1[1], v2[1], v3[1], v4[1], fx, fy);
                        v = 255 - alpha;
                        gray = InterpolateBilinear(v1[0], v2[0], v3[0], v4[0], fx, fy);
                        // The same gray value goes into channels 0, 1 and 2, each added to its own
                        // existing destination value as processed with v.
                        p[0] = (byte)(gray + ControlLayout.BatchBuildQueue(p[0], v));
                        p[1] = (byte)(gray + ControlLayout.BatchBuildQueue(p[1], v));
                        p[2] = (byte)(gray + ControlLayout.BatchBuildQueue(p[2], v));
                        p[3] = (byte)(alpha + ControlLayout.BatchBuildQueue(p[3], v));
                        destination.SetNthPixel(off, p, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Full-opacity nearest blend that works on the whole row at once: the row is read into one
        /// buffer, changed in memory and written back in a single SetSpan call.
        /// </summary>
        static void BlendNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, bool isAxisAligned)
        {
            int i;
            int bpp = destination.ClearDevice;
            // The row buffer holds count pixels of bpp bytes each, and off below is a byte offset
            // into it rather than a pixel index.
            byte[] p = new byte[source.ClearDevice], z = new byte[bpp * count];
            int off = 0;
            destination.GetSpan(x - destination.X, y - destination.Y, count, z, 0);
            int v, rx, ry;
            int px = count;
            int aw = source.Width;
            int ah = source.Height;
            while (px-- > 0)
            {
                rx = sourceX >> 16; ry = sourceY >> 16;
                if (rx >= 0)
                {
                    if (rx < aw && ry >= 0 && ry < ah)
                    {
                        source.GetNthPixel(ry * aw + rx, p, 0);
                        // v = 0 means the source alpha is 255, so the source pixel replaces the
                        // destination bytes outright instead of being blended.
                        v = 255 - p[bpp - 1];
                        if (v == 0)
                        {
                            Array.Copy(p, 0, z, off, bpp);
                        }
                        else
                        {
                            for (i = 0; i < bpp; i++)
                            {
                                z[off + i] = (byte)(p[i] + ControlLayout.BatchBuildQueue(z[off + i], v));
                            }
                        }
                    }
                }
                // Moves one whole pixel, bpp bytes, through the row buffer on every step,
                // including for pixels that were skipped.
                off += bpp;
                sourceX += stepX;
                sourceY += stepY;
            }
            // Writes back the full count pixels, so skipped pixels keep the bytes read by GetSpan.
            destination.SetSpan(x - destination.X, y - destination.Y, count, z, 0);
        }

        /// <summary>
        /// Full-opacity nearest gray plus alpha; z is loaded from the destination first.
        /// </summary>
        static void BlendGrayAlphaNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, bool isAxisAligned)
        {
            // The source pixel is two bytes, gray then alpha, and z holds the four destination
            // bytes.
            byte[] p = new byte[2], z = new byte[4];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, rx, ry;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                rx = sourceX >> 16; ry = sourceY >> 16;
                if (rx >= 0)
                {
                    if (rx < aw && ry >= 0 && ry < ah)
                    {
                        source.GetNthPixel(ry * aw + rx, p, 0);
                        v = 255 - p[1];
                        destination.GetNthPixel(off, z, 0);
                        z[0] = (byte)(p[0] + ControlLayout.BatchBuildQueue(z[0], v));
                        z[1] = (byte)(p[0] + ControlLayout.BatchBuildQueue(z[1], v));
                        z[2] = (byte)(p[0] + ControlLayout.BatchBuildQueue(z[2], v));
                        z[3] = (byte)(p[1] + ControlLayout.BatchBuildQueue(z[3], v));
                        destination.SetNthPixel(off, z, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Paints a solid colour through a one-byte-per-pixel mask with bilinear sampling. The mask
        /// value and the colour's alpha give a coverage value, and each destination channel is
        /// moved towards the colour by that coverage.
        /// </summary>
        static void FillMaskBilinear(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, byte[] color, int colorOffset, bool isAxisAligned)
        {
            int i;
            int bpp = destination.ClearDevice;
            // The colour entry starts at colorOffset and has the destination's byte count, so its
            // last byte is read here as the colour's alpha.
            int colorAlpha = color[colorOffset + bpp - 1];
            byte[] z = new byte[4], p = new byte[bpp];
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int v, fy, fx, px, py;
            int aw = source.Width;
            int ah = source.Height;
            while (count-- > 0)
            {
                px = sourceX >> 16; py = sourceY >> 16;
                if (px >= 0)
                {
                    if (px < aw && py >= 0 && py < ah)
                    {
                        destination.GetNthPixel(off, p, 0);
                        fx = sourceX & 65535; fy = sourceY & 65535;
                        // The four one-byte mask neighbours are packed into z[0]..z[3] through the
                        // offset overload, so a single buffer serves all four reads.
                        GetClampedPixel(source, aw, ah, 1, px, py, z, 0);
                        GetClampedPixel(source, aw, ah, 1, px + 1, py, z, 1);
                        GetClampedPixel(source, aw, ah, 1, px, py + 1, z, 2);
                        GetClampedPixel(source, aw, ah, 1, px + 1, py + 1, z, 3);
                        // Coverage is computed from the interpolated mask byte run through
                        // ResolveTemplate and then combined with the colour's alpha by SelectIcon.
                        v = ControlLayout.SelectIcon(ControlLayout.ResolveTemplate(InterpolateBilinear(z[0], z[1], z[2], z[3], fx, fy)), colorAlpha);
                        for (i = 0; i < bpp - 1; i++)
                        {
                            // Colour bytes are taken from the entry starting at colorOffset,
                            // like the alpha read above.
                            p[i] = (byte)(ControlLayout.TestProcess(color[colorOffset + i], p[i], v));
                        }
                        // When the loop ends, i equals bpp - 1, so this writes the last, alpha,
                        // channel, aiming it at 255 rather than at a colour byte.
                        p[i] = (byte)(ControlLayout.TestProcess(255, p[i], v));
                        destination.SetNthPixel(off, p, 0);
                    }
                }
                off++;
                sourceX += stepX;
                sourceY += stepY;
            }
        }

        /// <summary>
        /// Nearest-sample version of the mask fill, working on a bulk-read row buffer like
        /// BlendNearest: each destination pixel is read, moved towards the colour and written back
        /// with the others in one call.
        /// </summary>
        static void FillMaskNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, byte[] color, int colorOffset, bool isAxisAligned)
        {
            int i;
            int bpp = destination.ClearDevice;
            int colorAlpha = color[colorOffset + bpp - 1];
            byte[] p = new byte[bpp];
            byte[] z = new byte[bpp * count];
            int pos = 0;
            int off = ((y - destination.Y) * destination.Width) + (x - destination.X);
            int value, rx, ry;
            int aw = source.Width;
            int ah = source.Height;
            // Loads the whole destination row before the loop; pos walks this buffer in steps of
            // bpp bytes.
            destination.GetNthPixels(off, count, z, 0);
            while (count-- > 0)
            {
                rx = sourceX >> 16; ry = sourceY >> 16;
                if (rx >= 0)
                {
                    if (rx < aw && ry >= 0 && ry < ah)
                    {
                        source.GetNthPixel(ry * aw + rx, p, 0);
                        value = ControlLayout.SelectIcon(ControlLayout.ResolveTemplate(p[0]), colorAlpha);
                        for (i = 0; i < bpp - 1; i++)
                        {
                            z[pos + i] = (byte)(ControlLayout.TestProcess(color[colorOffset + i], z[pos + i], value));
                        }
                        z[pos + i] = (byte)(ControlLayout.TestProcess(255, z[pos + i], value));
                    }
                }
                pos += bpp;
                sourceX += stepX;
                sourceY += stepY;
            }
            // count has been counted down to below zero by the loop, so the pixel count for the
            // write-back is taken from the buffer length, which still equals the original count.
            destination.SetNthPixels(off, z.Length / bpp, z, 0);
        }

        /// <summary>
        /// Dispatch on opacity: 0xff goes to the cheaper full-opacity routine, values from 1 to 254
        /// to the opacity-weighted one, and 0 or less draws nothing. The colour arguments are only
        /// there so the signature matches the other routines chosen in RebuildSymbol.
        /// </summary>
        static void DrawBilinear(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, byte[] color, int colorOffset, bool isAxisAligned)
        {
            if (opacity == 0xff)
            {
                BlendBilinear(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, isAxisAligned);
                return;
            }
            if (opacity > 0x00)
            {
                BlendBilinearWithOpacity(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, opacity, isAxisAligned);
            }
        }

        /// <summary>
        /// Same opacity dispatch as DrawBilinear, for a two-byte gray-plus-alpha source on a
        /// four-byte destination.
        /// </summary>
        static void DrawGrayAlphaBilinear(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, byte[] color, int colorOffset, bool isAxisAligned)
        {
            if (opacity == 0xff)
            {
                BlendGrayAlphaBilinear(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, isAxisAligned);
                return;
            }
            if (opacity > 0x00)
            {
                BlendGrayAlphaBilinearWithOpacity(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, opacity, isAxisAligned);
            }
        }

        /// <summary>
        /// Same opacity dispatch as DrawBilinear, for nearest-pixel sampling.
        /// </summary>
        static void DrawNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, byte[] color, int colorOffset, bool isAxisAligned)
        {
            if (opacity == 0xff)
            {
                BlendNearest(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, isAxisAligned);
                return;
            }
            if (opacity > 0x00)
            {
                BlendNearestWithOpacity(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, opacity, isAxisAligned);
            }
        }

        /// <summary>
        /// Same opacity dispatch, for a nearest-sampled gray-plus-alpha source.
        /// </summary>
        static void DrawGrayAlphaNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, byte[] color, int colorOffset, bool isAxisAligned)
        {
            if (opacity == 0xff)
            {
                BlendGrayAlphaNearest(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, isAxisAligned);
                return;
            }
            if (opacity > 0x00)
            {
                BlendGrayAlphaNearestWithOpacity(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, opacity, isAxisAligned);
            }
        }

        /// <summary>
        /// Mask drawing forwards directly to the fill routine, with no opacity dispatch.
        /// </summary>
        static void DrawMaskBilinear(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, byte[] color, int colorOffset, bool isAxisAligned)
        {
            FillMaskBilinear(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, color, colorOffset, isAxisAligned);
        }

        static void DrawMaskNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int sourceX, int sourceY, int stepX, int stepY, int count, int opacity, byte[] color, int colorOffset, bool isAxisAligned)
        {
            FillMaskNearest(destination, x, y, source, sourceX, sourceY, stepX, stepY, count, color, colorOffset, isAxisAligned);
        }

        /// <summary>
        /// Draws image through transform into surface, limited to clipBox. The transform maps the
        /// unit square onto the device. It is inverted so that each destination pixel can step back
        /// into image pixel space, then the image is drawn one clipped row at a time.
        /// </summary>
        internal static void RebuildSymbol(GraphicImage image, PdfRenderingSurface surface, BoundingBox clipBox, PdfMatrix transform, byte[] color, int colorOffset, int opacity)
        {
            // When AddinCollection.SelectIcon accepts the transform, the scale and shear terms are
            // rounded away from zero and the translation is floored to whole device pixels.
            // Example: M11 = 99.4 becomes 100, M12 = -0.3 becomes -1, 0 stays 0, and TX = 12.7
            // becomes 12.
            if (AddinCollection.SelectIcon(transform))
            {
                transform.M11 = transform.M11 < 0 ? Math.Floor(transform.M11) : Math.Ceiling(transform.M11);
                transform.M12 = transform.M12 < 0 ? Math.Floor(transform.M12) : Math.Ceiling(transform.M12);
                transform.M21 = transform.M21 < 0 ? Math.Floor(transform.M21) : Math.Ceiling(transform.M21);
                transform.M22 = transform.M22 < 0 ? Math.Floor(transform.M22) : Math.Ceiling(transform.M22);
                transform.TX = Math.Floor(transform.TX);
                transform.TY = Math.Floor(transform.TY);
            }
            // True only when there is no shear or rotation and both scales are nonzero.
            var isAxisAligned = transform.M11 != 0 && transform.M12 == 0 && transform.M21 == 0 && transform.M22 != 0;
            var zoomEffect = false;
            // zoomEffect selects the bilinear routines. It is set when SelectIcon rejects the
            // transform, and set again below when either transformed image axis is longer in
            // device pixels than the image is in source pixels.
            if (!AddinCollection.SelectIcon(transform)) zoomEffect = true;
            // The length of the (M11, M12) vector is the device length of the image's horizontal
            // edge. Example: for a 100-pixel-wide image, M11 = 150 and M12 = 0 give 150 > 100, so
            // the image is being enlarged.
            if (Math.Sqrt(transform.M11 * transform.M11 + transform.M12 * transform.M12) > image.Image.Width) zoomEffect = true;
            if (Math.Sqrt(transform.M21 * transform.M21 + transform.M22 * transform.M22) > image.Image.Height) zoomEffect = true;
            // Without interpolation requested, enlargements beyond twice the image size in either
            // direction fall back to nearest sampling. Example: width 100 and M11 = 250 exceed
            // 200, so zoomEffect is cleared. This clearing also overrides the case set from
            // SelectIcon.
            if (!image.Interpolate)
            {
                if (Math.Sqrt(transform.M11 * transform.M11 + transform.M12 * transform.M12) > image.Image.Width * 2)
                    zoomEffect = false;
                if (Math.Sqrt(transform.M21 * transform.M21 + transform.M22 * transform.M22) > image.Image.Height * 2)
                    zoomEffect = false;
            }
            // The device-space box of the transformed unit square, clipped below, gives the rows
            // (y1 to y1 + dy) and columns (x1 to x1 + dx) that are visited. An empty intersection
            // gives dy <= 0, and then no row is drawn.
            var point = transform.TransformRectangle(0, 0, 1, 1);
            var clip = new BoundingBox(point[0], point[1], point[2], point[3]);
            clip = BoundingBox.Intersect(clip, clipBox);
            int x1 = clip.X1, y1 = clip.Y1, dx = (clip.X2 - clip.X1), dy = (clip.Y2 - clip.Y1);
            var matrix = new PdfMatrix();
            // Builds the mapping from image pixels to the unit square. Scaling by 1/width and
            // -1/height and then shifting by 1 in y flips the image vertically, so pixel row 0
            // meets y = 1 of the unit square.
            matrix.Scale(1.0 / image.Image.Width, -1.0 / image.Image.Height);
            matrix.Multiply(new PdfMatrix(1, 0, 0, 1, 0, 1), true);
            matrix.Multiply(transform, true);
            // After composing with transform, inverting gives the mapping from device pixels back
            // to image pixels, which is what the row walk needs.
            matrix.Invert();
            // The inverse terms become 16.16 fixed point. Example: a 2x enlargement gives M11 =
            // 0.5 and lm11 = 32768, half a source pixel per device pixel.
            var lm11 = (int)(matrix.M11 * 65536);
            var lm12 = (int)(matrix.M12 * 65536);
            var lm21 = (int)(matrix.M21 * 65536);
            var lm22 = (int)(matrix.M22 * 65536);
            // Starting source position for the first row, with half of (lm11 + lm21) added so that
            // sampling lands on the centre of each device pixel rather than its corner.
            var sx = (int)(lm11 * x1 + lm21 * y1 + matrix.TX * 65536 + ((lm11 + lm21) >> 1));
            var sy = (int)(lm12 * x1 + lm22 * y1 + matrix.TY * 65536 + ((lm12 + lm22) >> 1));
            DeploymentSerializer del = null;
            // A four-byte surface with a two-byte image selects the gray-plus-alpha routines
            // whether or not a colour is given. Otherwise a non-null colour selects the mask
            // routines, and zoomEffect chooses between bilinear and nearest.
            if (surface.ClearDevice == 4 && image.Image.ClearDevice == 2)
            {
                if (zoomEffect)
                {
                    del = new DeploymentSerializer(DrawGrayAlphaBilinear);
                }
                else
                {
                    del = new DeploymentSerializer(DrawGrayAlphaNearest);
                }
            }
            else if (zoomEffect)
            {
                if (color != null)
                {
                    del = new DeploymentSerializer(DrawMaskBilinear);
                }
                else
                {
                    del = new DeploymentSerializer(DrawBilinear);
                }
            }
            else
            {
                if (color != null)
                {
                    del = new DeploymentSerializer(DrawMaskNearest);
                }
                else
                {
                    del = new DeploymentSerializer(DrawNearest);
                }
            }
            PdfRenderingSurface source = image.Image;
            // One call per clipped row, each covering dx pixels. Within a row the routine steps
            // the source by (lm11, lm12) per pixel, and between rows the start point moves by
            // (lm21, lm22).
            while (dy-- > 0)
            {
                del(surface, x1, y1, source, sx, sy, lm11, lm12, dx, opacity, color, colorOffset, isAxisAligned);
                y1++;
                sx = sx + lm21;
                sy = sy + lm22;
            }
        }
    }
}
