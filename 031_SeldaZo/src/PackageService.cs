/*
 * Blends a mask colour into a destination pixel buffer in place, pixel by pixel, using a
 * soft-light style formula weighted by a per-pixel coverage byte. Each overload runs the same
 * per-channel math and differs only in memory layout. The destination is either packed ARGB ints
 * or 4-byte RGBA, and the mask colour is either read per pixel from a buffer or given as one
 * packed ARGB int. PublishStub writes to 3-byte RGB treated as opaque. Pixels with zero coverage
 * or a fully transparent mask are left untouched.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using MivaFen.Drawing;

namespace SeldaZo
{
    /// <summary>
    /// Holds no state of its own; every overload works only on the buffers and offsets passed in.
    /// </summary>
    internal class PackageService : NetworkList
    {
        public PackageService() : base()
        {
        }

        /// <summary>
        /// Per-pixel mask variant on packed ints. For pixel i it reads the destination at
        /// firstFont[categoryMap + i], the mask colour at childNode[rootFilter + i] and the
        /// coverage at activeFont[namesDisposed + i], for fontInstance pixels. All three ranges
        /// must fit their arrays.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            for (int i = 0; i < fontInstance; i++)
            {
                if (activeFont[namesDisposed + i] == 0)
                {
                    continue;
                }
                // Unpacks the mask int as ARGB, with alpha in the top byte and blue in the lowest.
                // This is the same layout used to write firstFont back.
                byte maskAlpha = (byte)((childNode[rootFilter + i] >> 24) & 0xFF);
                byte maskRed = (byte)((childNode[rootFilter + i] >> 16) & 0xFF);
                byte maskGreen = (byte)((childNode[rootFilter + i] >> 8) & 0xFF);
                byte maskBlue = (byte)((childNode[rootFilter + i] >> 0) & 0xFF);
                // Each channel times coverage is divided by 65025, which is 255 squared, giving a
                // 0 to 1 weight. For example, mask red 128 at coverage 255 gives 32640 / 65025,
                // about 0.502.
                double redMask = (double)(maskRed * activeFont[namesDisposed + i]) / 65025d;
                double greenMask = (double)(maskGreen * activeFont[namesDisposed + i]) / 65025d;
                double blueMask = (double)(maskBlue * activeFont[namesDisposed + i]) / 65025d;
                double alphaMask = (double)(maskAlpha * activeFont[namesDisposed + i]) / 65025d;
                // Coverage is already non-zero here, so this only skips pixels whose mask alpha is
                // 0, leaving them unchanged.
                if (alphaMask <= 0)
                {
                    continue;
                }
                alpha = (byte)((firstFont[categoryMap + i] >> 24) & 0xFF);
                red = (byte)((firstFont[categoryMap + i] >> 16) & 0xFF);
                green = (byte)((firstFont[categoryMap + i] >> 8) & 0xFF);
                blue = (byte)((firstFont[categoryMap + i] >> 0) & 0xFF);
                double r = (double)red / 255d;
                double g = (double)green / 255d;
                double b = (double)blue / 255d;
                // A destination alpha of 0 is read as 1 so the r / a, g / a and b / a ratios below
                // never divide by zero. The alpha byte itself still holds 0 for the alpha union at
                // the end.
                double a = (double)(alpha == 0 ? 1 : alpha) / 255d;

                // opacity
                if (activeFont[namesDisposed + i] < 255)
                {
                    // Scales mask alpha by coverage with an integer approximation of x * c / 255;
                    // for example, 200 at coverage 128 gives (25600 + 255) >> 8 = 100. At coverage
                    // 255 the formula returns the value unchanged, which is why the step is
                    // skipped then. Reassigning maskAlpha affects only this pixel, because it is
                    // read fresh from the mask on each iteration.
                    maskAlpha = (byte)(((maskAlpha * activeFont[namesDisposed + i]) + 255) >> 8);
                }

                // red
                if ((2 * redMask) < alphaMask)
                {
                    // Branch for a dark mask channel (2 * redMask below alphaMask). The ratio r /
                    // a darkens the result, and the terms redMask * (1 - a) and r * (1 -
                    // alphaMask) add the parts covered only by the mask or only by the
                    // destination.
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask)) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else if ((8 * r) <= a)
                {
                    // Branch for a light mask channel over a dark destination channel (8 * r at
                    // most a). The factor (3 - 8 * r / a) scales the light-mask term instead of
                    // the square-root form used below.
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask) * (3d - 8d * (r / a))) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else
                {
                    // Light mask over a brighter destination: the result moves toward sqrt(r / a)
                    // * a. With a = 1, alphaMask = 1 and redMask = 1, a destination of 0.25
                    // becomes 0.25 + (0.5 - 0.25) * 1 = 0.5.
                    r = r * alphaMask + ((Math.Sqrt(r / a) * a) - r) * ((2 * redMask) - alphaMask) + redMask * (1d - a) + r * (1d - alphaMask);
                }

                // green
                if ((2 * greenMask) < alphaMask)
                {
                    // Green repeats the red branches exactly, and blue does the same below. A
                    // change to one channel's formula has to be made in all three channels and in
                    // every overload.
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask)) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else if ((8 * g) <= a)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask) * (3d - 8d * (g / a))) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else
                {
                    g = g * alphaMask + ((Math.Sqrt(g / a) * a) - g) * ((2 * greenMask) - alphaMask) + greenMask * (1d - a) + g * (1d - alphaMask);
                }

                // blue
                if ((2 * blueMask) < alphaMask)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask)) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else if ((8 * b) <= a)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask) * (3d - 8d * (b / a))) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else
                {
                    b = b * alphaMask + ((Math.Sqrt(b / a) * a) - b) * ((2 * blueMask) - alphaMask) + blueMask * (1d - a) + b * (1d - alphaMask);
                }

                // Adding 0.5 before the byte cast rounds to the nearest value instead of
                // truncating. For example, 0.7 * 255 = 178.5 becomes 179 rather than 178.
                red = (byte)((r * 255d) + 0.5);
                green = (byte)((g * 255d) + 0.5);
                blue = (byte)((b * 255d) + 0.5);
                // Combines the scaled mask alpha with the destination alpha as a + b - a * b /
                // 255. Since + binds tighter than >>, the subtracted part is (maskAlpha * alpha +
                // 255) >> 8, so 128 over 128 gives 128 + 128 - 64 = 192.
                alpha = (byte)(maskAlpha + alpha - ((maskAlpha * alpha) + 255 >> 8));

                // Repacks in the same ARGB order as read. An alpha of 128 or more sets the sign
                // bit, so stored ints can be negative.
                firstFont[categoryMap + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
            }
        }

        /// <summary>
        /// Single-colour variant on packed ints. childNode is one ARGB colour applied to every
        /// pixel, and rootFilter is the coverage buffer, read at activeFont + i for fontInstance
        /// pixels of firstFont starting at categoryMap.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            // The colour is unpacked once before the loop because it is the same for every pixel.
            byte maskAlpha = (byte)((childNode >> 24) & 0xFF);
            byte maskRed = (byte)((childNode >> 16) & 0xFF);
            byte maskGreen = (byte)((childNode >> 8) & 0xFF);
            byte maskBlue = (byte)((childNode >> 0) & 0xFF);
            for (int i = 0; i < fontInstance; i++)
            {
                if (rootFilter[activeFont + i] == 0)
                {
                    continue;
                }
                double redMask = (double)(maskRed * rootFilter[activeFont + i]) / 65025d;
                double greenMask = (double)(maskGreen * rootFilter[activeFont + i]) / 65025d;
                double blueMask = (double)(maskBlue * rootFilter[activeFont + i]) / 65025d;
                double alphaMask = (double)(maskAlpha * rootFilter[activeFont + i]) / 65025d;
                if (alphaMask <= 0)
                {
                    continue;
                }
                alpha = (byte)((firstFont[categoryMap + i] >> 24) & 0xFF);
                red = (byte)((firstFont[categoryMap + i] >> 16) & 0xFF);
                green = (byte)((firstFont[categoryMap + i] >> 8) & 0xFF);
                blue = (byte)((firstFont[categoryMap + i] >> 0) & 0xFF);
                double r = (double)red / 255d;
                double g = (double)green / 255d;
                double b = (double)blue / 255d;
                double a = (double)(alpha == 0 ? 1 : alpha) / 255d;

                // opacity
                byte pixelAlpha = maskAlpha;
                // Works on the copy pixelAlpha rather than maskAlpha, because maskAlpha is shared
                // by all iterations. Scaling it in place would carry earlier pixels' coverage into
                // later ones.
                if (rootFilter[activeFont + i] < 255)
                {
                    pixelAlpha = (byte)(((maskAlpha * rootFilter[activeFont + i]) + 255) >> 8);
                }

                // red
                if ((2 * redMask) < alphaMask)
                {
                    // Same three-branch blend as the per-pixel overload, with every pixel using
                    // weights from the one colour.
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask)) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else if ((8 * r) <= a)
                {
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask) * (3d - 8d * (r / a))) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else
                {
                    r = r * alphaMask + ((Math.Sqrt(r / a) * a) - r) * ((2 * redMask) - alphaMask) + redMask * (1d - a) + r * (1d - alphaMask);
                }

                // green
                if ((2 * greenMask) < alphaMask)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask)) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else if ((8 * g) <= a)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask) * (3d - 8d * (g / a))) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else
                {
                    g = g * alphaMask + ((Math.Sqrt(g / a) * a) - g) * ((2 * greenMask) - alphaMask) + greenMask * (1d - a) + g * (1d - alphaMask);
                }

                // blue
                if ((2 * blueMask) < alphaMask)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask)) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else if ((8 * b) <= a)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask) * (3d - 8d * (b / a))) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else
                {
                    b = b * alphaMask + ((Math.Sqrt(b / a) * a) - b) * ((2 * blueMask) - alphaMask) + blueMask * (1d - a) + b * (1d - alphaMask);
                }

                red = (byte)((r * 255d) + 0.5);
                green = (byte)((g * 255d) + 0.5);
                blue = (byte)((b * 255d) + 0.5);
                // Uses pixelAlpha so each pixel's alpha union sees only its own coverage.
                alpha = (byte)(pixelAlpha + alpha - ((pixelAlpha * alpha) + 255 >> 8));

                firstFont[categoryMap + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
            }
        }

        /// <summary>
        /// Per-pixel mask variant on byte buffers. Destination and mask both hold 4 bytes per pixel
        /// in red, green, blue, alpha order, so pixel i starts at offset + i * 4. Coverage stays
        /// one byte per pixel at activeFont[namesDisposed + i].
        /// </summary>
        internal override void ReduceResource(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            for (int i = 0; i < fontInstance; i++)
            {
                if (activeFont[namesDisposed + i] == 0)
                {
                    continue;
                }
                // Byte order here puts red first and alpha last, unlike the packed ints where
                // alpha is the top byte. For i = 2 and rootFilter = 0, the mask occupies bytes 8
                // to 11.
                byte maskRed = childNode[rootFilter + (i * 4) + 0];
                byte maskGreen = childNode[rootFilter + (i * 4) + 1];
                byte maskBlue = childNode[rootFilter + (i * 4) + 2];
                byte maskAlpha = childNode[rootFilter + (i * 4) + 3];
                double redMask = (double)(maskRed * activeFont[namesDisposed + i]) / 65025d;
                double greenMask = (double)(maskGreen * activeFont[namesDisposed + i]) / 65025d;
                double blueMask = (double)(maskBlue * activeFont[namesDisposed + i]) / 65025d;
                double alphaMask = (double)(maskAlpha * activeFont[namesDisposed + i]) / 65025d;
                if (alphaMask <= 0)
                {
                    continue;
                }
                // The destination uses the same 4-byte red-first order as the mask, starting at
                // categoryMap.
                red = firstFont[categoryMap + (i * 4) + 0];
                green = firstFont[categoryMap + (i * 4) + 1];
                blue = firstFont[categoryMap + (i * 4) + 2];
                alpha = firstFont[categoryMap + (i * 4) + 3];
                double r = (double)red / 255d;
                double g = (double)green / 255d;
                double b = (double)blue / 255d;
                double a = (double)(alpha == 0 ? 1 : alpha) / 255d;

                // opacity
                if (activeFont[namesDisposed + i] < 255)
                {
                    // maskAlpha was just read from this pixel's bytes, so scaling it in place
                    // affects only this pixel.
                    maskAlpha = (byte)(((maskAlpha * activeFont[namesDisposed + i]) + 255) >> 8);
                }

                // red
                if ((2 * redMask) < alphaMask)
                {
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask)) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else if ((8 * r) <= a)
                {
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask) * (3d - 8d * (r / a))) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else
                {
                    r = r * alphaMask + ((Math.Sqrt(r / a) * a) - r) * ((2 * redMask) - alphaMask) + redMask * (1d - a) + r * (1d - alphaMask);
                }

                // green
                if ((2 * greenMask) < alphaMask)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask)) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else if ((8 * g) <= a)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask) * (3d - 8d * (g / a))) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else
                {
                    g = g * alphaMask + ((Math.Sqrt(g / a) * a) - g) * ((2 * greenMask) - alphaMask) + greenMask * (1d - a) + g * (1d - alphaMask);
                }

                // blue
                if ((2 * blueMask) < alphaMask)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask)) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else if ((8 * b) <= a)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask) * (3d - 8d * (b / a))) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else
                {
                    b = b * alphaMask + ((Math.Sqrt(b / a) * a) - b) * ((2 * blueMask) - alphaMask) + blueMask * (1d - a) + b * (1d - alphaMask);
                }

                red = (byte)((r * 255d) + 0.5);
                green = (byte)((g * 255d) + 0.5);
                blue = (byte)((b * 255d) + 0.5);
                alpha = (byte)(maskAlpha + alpha - ((maskAlpha * alpha) + 255 >> 8));

                // Writes all four bytes back in the order they were read, overwriting the
                // destination in place.
                firstFont[categoryMap + (i * 4) + 0] = red;
                firstFont[categoryMap + (i * 4) + 1] = green;
                firstFont[categoryMap + (i * 4) + 2] = blue;
                firstFont[categoryMap + (i * 4) + 3] = alpha;
            }
        }

        /// <summary>
        /// Single-colour variant on 4-byte RGBA destinations: one packed ARGB colour in childNode,
        /// with coverage bytes in rootFilter starting at activeFont.
        /// </summary>
        internal override void ReduceResource(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            // The colour argument stays a packed ARGB int even though the destination is byte
            // RGBA. Channels are therefore unpacked by shift here and stored by byte position
            // below.
            byte maskAlpha = (byte)((childNode >> 24) & 0xFF);
            byte maskRed = (byte)((childNode >> 16) & 0xFF);
            byte maskGreen = (byte)((childNode >> 8) & 0xFF);
            byte maskBlue = (byte)((childNode >> 0) & 0xFF);
            for (int i = 0; i < fontInstance; i++)
            {
                if (rootFilter[activeFont + i] == 0)
                {
                    continue;
                }
                double redMask = (double)(maskRed * rootFilter[activeFont + i]) / 65025d;
                double greenMask = (double)(maskGreen * rootFilter[activeFont + i]) / 65025d;
                double blueMask = (double)(maskBlue * rootFilter[activeFont + i]) / 65025d;
                double alphaMask = (double)(maskAlpha * rootFilter[activeFont + i]) / 65025d;
                if (alphaMask <= 0)
                {
                    continue;
                }
                red = firstFont[categoryMap + (i * 4) + 0];
                green = firstFont[categoryMap + (i * 4) + 1];
                blue = firstFont[categoryMap + (i * 4) + 2];
                alpha = firstFont[categoryMap + (i * 4) + 3];
                double r = (double)red / 255d;
                double g = (double)green / 255d;
                double b = (double)blue / 255d;
                double a = (double)(alpha == 0 ? 1 : alpha) / 255d;

                // opacity
                byte pixelAlpha = maskAlpha;
                if (rootFilter[activeFont + i] < 255)
                {
                    // pixelAlpha again keeps the shared maskAlpha unchanged between pixels.
                    pixelAlpha = (byte)(((maskAlpha * rootFilter[activeFont + i]) + 255) >> 8);
                }

                // red
                if ((2 * redMask) < alphaMask)
                {
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask)) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else if ((8 * r) <= a)
                {
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask) * (3d - 8d * (r / a))) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else
                {
                    r = r * alphaMask + ((Math.Sqrt(r / a) * a) - r) * ((2 * redMask) - alphaMask) + redMask * (1d - a) + r * (1d - alphaMask);
                }

                // green
                if ((2 * greenMask) < alphaMask)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask)) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else if ((8 * g) <= a)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask) * (3d - 8d * (g / a))) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else
                {
                    g = g * alphaMask + ((Math.Sqrt(g / a) * a) - g) * ((2 * greenMask) - alphaMask) + greenMask * (1d - a) + g * (1d - alphaMask);
                }

                // blue
                if ((2 * blueMask) < alphaMask)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask)) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else if ((8 * b) <= a)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask) * (3d - 8d * (b / a))) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else
                {
                    b = b * alphaMask + ((Math.Sqrt(b / a) * a) - b) * ((2 * blueMask) - alphaMask) + blueMask * (1d - a) + b * (1d - alphaMask);
                }

                red = (byte)((r * 255d) + 0.5);
                green = (byte)((g * 255d) + 0.5);
                blue = (byte)((b * 255d) + 0.5);
                // Alpha union as in the other overloads, using this pixel's own scaled mask alpha.
                alpha = (byte)(pixelAlpha + alpha - ((pixelAlpha * alpha) + 255 >> 8));

                firstFont[categoryMap + (i * 4) + 0] = red;
                firstFont[categoryMap + (i * 4) + 1] = green;
                firstFont[categoryMap + (i * 4) + 2] = blue;
                firstFont[categoryMap + (i * 4) + 3] = alpha;
            }
        }

        /// <summary>
        /// Blends into a 3-byte-per-pixel RGB destination with no alpha channel. The mask is still
        /// 4-byte RGBA and coverage is one byte per pixel. Pixel i therefore reads the destination
        /// at categoryMap + i * 3 but the mask at rootFilter + i * 4.
        /// </summary>
        internal override void PublishStub(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte red;
            byte green;
            byte blue;
            for (int i = 0; i < fontInstance; i++)
            {
                if (activeFont[namesDisposed + i] == 0)
                {
                    continue;
                }
                byte maskAlpha = childNode[rootFilter + (i * 4) + 3];
                byte maskRed = childNode[rootFilter + (i * 4) + 0];
                byte maskGreen = childNode[rootFilter + (i * 4) + 1];
                byte maskBlue = childNode[rootFilter + (i * 4) + 2];
                double redMask = (double)(maskRed * activeFont[namesDisposed + i]) / 65025d;
                double greenMask = (double)(maskGreen * activeFont[namesDisposed + i]) / 65025d;
                double blueMask = (double)(maskBlue * activeFont[namesDisposed + i]) / 65025d;
                double alphaMask = (double)(maskAlpha * activeFont[namesDisposed + i]) / 65025d;
                if (alphaMask <= 0)
                {
                    continue;
                }
                // Destination pixel i starts at categoryMap + i * 3; for i = 2 that is bytes 6 to
                // 8.
                red = firstFont[categoryMap + (i * 3) + 0];
                green = firstFont[categoryMap + (i * 3) + 1];
                blue = firstFont[categoryMap + (i * 3) + 2];
                // The destination is treated as fully opaque, so a is exactly 1. The r / a ratios
                // then equal r and the (1 - a) terms drop out, while the shared formula text stays
                // unchanged.
                const int alpha = 255;
                double r = red / 255d;
                double g = green / 255d;
                double b = blue / 255d;
                double a = (alpha == 0 ? 1 : alpha) / 255d;

                // opacity
                if (activeFont[namesDisposed + i] < 255)
                {
                    maskAlpha = (byte)(((maskAlpha * activeFont[namesDisposed + i]) + 255) >> 8);
                }

                // red
                if ((2 * redMask) < alphaMask)
                {
                    // With a = 1 this dark-mask branch reduces to r * (alphaMask + (1 - r) * (2 *
                    // redMask - alphaMask)) + r * (1 - alphaMask).
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask)) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else if ((8 * r) <= a)
                {
                    r = r * (alphaMask + (1d - (r / a)) * ((2 * redMask) - alphaMask) * (3d - 8d * (r / a))) + redMask * (1d - a) + r * (1d - alphaMask);
                }
                else
                {
                    r = r * alphaMask + ((Math.Sqrt(r / a) * a) - r) * ((2 * redMask) - alphaMask) + redMask * (1d - a) + r * (1d - alphaMask);
                }

                // green
                if ((2 * greenMask) < alphaMask)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask)) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else if ((8 * g) <= a)
                {
                    g = g * (alphaMask + (1d - (g / a)) * ((2 * greenMask) - alphaMask) * (3d - 8d * (g / a))) + greenMask * (1d - a) + g * (1d - alphaMask);
                }
                else
                {
                    g = g * alphaMask + ((Math.Sqrt(g / a) * a) - g) * ((2 * greenMask) - alphaMask) + greenMask * (1d - a) + g * (1d - alphaMask);
                }

                // blue
                if ((2 * blueMask) < alphaMask)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask)) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else if ((8 * b) <= a)
                {
                    b = b * (alphaMask + (1d - (b / a)) * ((2 * blueMask) - alphaMask) * (3d - 8d * (b / a))) + blueMask * (1d - a) + b * (1d - alphaMask);
                }
                else
                {
                    b = b * alphaMask + ((Math.Sqrt(b / a) * a) - b) * ((2 * blueMask) - alphaMask) + blueMask * (1d - a) + b * (1d - alphaMask);
                }

                // Only the three colour bytes are rounded and stored, since the destination keeps
                // no alpha.
                red = (byte)((r * 255d) + 0.5);
                green = (byte)((g * 255d) + 0.5);
                blue = (byte)((b * 255d) + 0.5);

                // Writes back at the 3-byte stride, matching the reads above.
                firstFont[categoryMap + (i * 3) + 0] = red;
                firstFont[categoryMap + (i * 3) + 1] = green;
                firstFont[categoryMap + (i * 3) + 2] = blue;
            }
        }
    }
}
