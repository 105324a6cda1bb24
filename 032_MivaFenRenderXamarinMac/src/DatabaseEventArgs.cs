/*
 * Composites runs of pixels onto a destination buffer using the exclusion blend, with one coverage
 * byte per pixel, one pixel per loop step. There are four PublishForm overloads: packed-int and
 * four-byte-per-pixel destinations, each taking either a per-pixel source array or one solid
 * color. Each overload scales the source channels by coverage and skips pixels whose coverage or
 * scaled alpha is zero. It then mixes source and backdrop with the premultiplied form of the
 * exclusion formula in integer arithmetic, where dividing by 255 is done by adding 255 and
 * shifting right by 8. Nothing is kept between calls, and only the destination array is written.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Has no fields, so one instance can serve any number of calls; the overloads override
	/// TemplateDesigner members and differ only in how pixels are read and written.
	/// </summary>
	class DatabaseEventArgs : TemplateDesigner
	{
        public DatabaseEventArgs()
        {
        }

        // BGRA format.
        internal override void PublishForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
        {
            // Pixel i is at destinationOffset + i and sourceOffset + i, and its coverage is at
            // coverageOffset + i. Each int packs alpha in bits 24 to 31, red in 16 to 23, green in
            // 8 to 15 and blue in 0 to 7. All three ranges must hold at least count entries, or
            // indexing throws.
            for (var i = 0; i < count; i++)
            {
                // Zero coverage means the pixel is outside the shape, so the destination entry is
                // left exactly as it was.
                if (coverage[coverageOffset + i] != 0)
                {
                    var maskAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    var maskRed = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    var maskGreen = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    var maskBlue = (byte)((source[sourceOffset + i] >> 0) & 0xFF);

                    // Scales every source channel as c * coverage / 255, rounded by adding 255 and
                    // shifting by 8: a channel of 200 under coverage 128 becomes (25600 + 255) >>
                    // 8 = 100. For coverage 255 the same formula returns the value unchanged, so
                    // this test only skips work.
                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskRed = (byte)((maskRed * coverage[coverageOffset + i] + 255) >> 8);
                        maskGreen = (byte)((maskGreen * coverage[coverageOffset + i] + 255) >> 8);
                        maskBlue = (byte)((maskBlue * coverage[coverageOffset + i] + 255) >> 8);
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // A source whose alpha is zero after scaling is skipped, leaving the backdrop
                    // pixel untouched.
                    if (maskAlpha != 0)
                    {
                        var backdropAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        var backdropRed = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        var backdropGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        var backdropBlue = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                        // The inverse alphas are the 1 - alpha factors of the compositing formula,
                        // in 0 to 255 units, weighting the part of each layer the other does not
                        // cover.
                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        // Premultiplied exclusion is m*Ab + b*Am - 2*m*b plus the parts of each
                        // layer showing through the other's transparency. With both alphas 255, m
                        // = 200 and b = 100 this is 51000 + 25500 - 40000 + 0 + 0 + 255 = 36755,
                        // and 36755 >> 8 = 143, close to 200 + 100 - 2*200*100/255.
                        backdropRed = (byte)((maskRed * backdropAlpha + backdropRed * maskAlpha - 2 * maskRed * backdropRed + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8);
                        backdropGreen = (byte)((maskGreen * backdropAlpha + backdropGreen * maskAlpha - 2 * maskGreen * backdropGreen + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8);
                        backdropBlue = (byte)((maskBlue * backdropAlpha + backdropBlue * maskAlpha - 2 * maskBlue * backdropBlue + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8);
                        // Result alpha is Am + Ab - Am*Ab/255. With both at 128 this gives 256 -
                        // (16639 >> 8) = 256 - 64 = 192, and two alphas of 255 stay 255.
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        // An alpha above 127 lands in the sign bit and makes the int negative.
                        // This matches the reads above, which mask with 0xFF after the arithmetic
                        // shift.
                        destination[destinationOffset + i] = (backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue;
                    }
                }
            }
        }

        internal override void PublishForm(int[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            // Same blend as the per-pixel overload, but every pixel uses the one packed color with
            // the same ARGB bit layout, so only the coverage varies along the run.
            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    var maskAlpha = (byte)((color >> 24) & 0xFF);
                    var maskRed = (byte)((color >> 16) & 0xFF);
                    var maskGreen = (byte)((color >> 8) & 0xFF);
                    var maskBlue = (byte)((color >> 0) & 0xFF);

                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskRed = (byte)((maskRed * coverage[coverageOffset + i] + 255) >> 8);
                        maskGreen = (byte)((maskGreen * coverage[coverageOffset + i] + 255) >> 8);
                        maskBlue = (byte)((maskBlue * coverage[coverageOffset + i] + 255) >> 8);
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (maskAlpha != 0)
                    {
                        var backdropAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        var backdropRed = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        var backdropGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        var backdropBlue = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        backdropRed = (byte)((maskRed * backdropAlpha + backdropRed * maskAlpha - 2 * maskRed * backdropRed + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8);
                        backdropGreen = (byte)((maskGreen * backdropAlpha + backdropGreen * maskAlpha - 2 * maskGreen * backdropGreen + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8);
                        backdropBlue = (byte)((maskBlue * backdropAlpha + backdropBlue * maskAlpha - 2 * maskBlue * backdropBlue + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8);
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        destination[destinationOffset + i] = (backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue;
                    }
                }
            }
        }

        // BGRA-premul format.
        internal override void PublishForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
        {
            // Pixels here are four bytes in blue, green, red, alpha order. i counts pixels, so
            // byte positions step by i * 4 from the byte offsets destinationOffset and
            // sourceOffset, while coverage still steps by one byte per pixel.
            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    var maskBlue = source[sourceOffset + i * 4 + 0];
                    var maskGreen = source[sourceOffset + i * 4 + 1];
                    var maskRed = source[sourceOffset + i * 4 + 2];
                    var maskAlpha = source[sourceOffset + i * 4 + 3];

                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskRed = (byte)((maskRed * coverage[coverageOffset + i] + 255) >> 8);
                        maskGreen = (byte)((maskGreen * coverage[coverageOffset + i] + 255) >> 8);
                        maskBlue = (byte)((maskBlue * coverage[coverageOffset + i] + 255) >> 8);
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (maskAlpha != 0)
                    {
                        var backdropBlue = destination[destinationOffset + i * 4 + 0];
                        var backdropGreen = destination[destinationOffset + i * 4 + 1];
                        var backdropRed = destination[destinationOffset + i * 4 + 2];
                        var backdropAlpha = destination[destinationOffset + i * 4 + 3];

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        backdropRed = (byte)((maskRed * backdropAlpha + backdropRed * maskAlpha - 2 * maskRed * backdropRed + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8);
                        backdropGreen = (byte)((maskGreen * backdropAlpha + backdropGreen * maskAlpha - 2 * maskGreen * backdropGreen + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8);
                        backdropBlue = (byte)((maskBlue * backdropAlpha + backdropBlue * maskAlpha - 2 * maskBlue * backdropBlue + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8);
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        // Bytes are written back in the same order they were read.
                        destination[destinationOffset + i * 4 + 0] = backdropBlue;
                        destination[destinationOffset + i * 4 + 1] = backdropGreen;
                        destination[destinationOffset + i * 4 + 2] = backdropRed;
                        destination[destinationOffset + i * 4 + 3] = backdropAlpha;
                    }
                }
            }
        }

        internal override void PublishForm(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    // For byte destinations the color int is read with alpha in bits 24 to 31,
                    // blue in 16 to 23 and red in 0 to 7, so red and blue swap places compared
                    // with the int-destination overloads.
                    var maskAlpha = (byte)((color >> 24) & 0xFF);
                    var maskBlue = (byte)((color >> 16) & 0xFF);
                    var maskGreen = (byte)((color >> 8) & 0xFF);
                    var maskRed = (byte)((color >> 0) & 0xFF);

                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskRed = (byte)((maskRed * coverage[coverageOffset + i] + 255) >> 8);
                        maskGreen = (byte)((maskGreen * coverage[coverageOffset + i] + 255) >> 8);
                        maskBlue = (byte)((maskBlue * coverage[coverageOffset + i] + 255) >> 8);
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (maskAlpha != 0)
                    {
                        var backdropBlue = destination[destinationOffset + i * 4 + 0];
                        var backdropGreen = destination[destinationOffset + i * 4 + 1];
                        var backdropRed = destination[destinationOffset + i * 4 + 2];
                        var backdropAlpha = destination[destinationOffset + i * 4 + 3];

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        // Same exclusion and alpha-union arithmetic as the other overloads,
                        // applied to the unpacked bytes.
                        backdropRed = (byte)((maskRed * backdropAlpha + backdropRed * maskAlpha - 2 * maskRed * backdropRed + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8);
                        backdropGreen = (byte)((maskGreen * backdropAlpha + backdropGreen * maskAlpha - 2 * maskGreen * backdropGreen + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8);
                        backdropBlue = (byte)((maskBlue * backdropAlpha + backdropBlue * maskAlpha - 2 * maskBlue * backdropBlue + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8);
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        destination[destinationOffset + i * 4 + 0] = backdropBlue;
                        destination[destinationOffset + i * 4 + 1] = backdropGreen;
                        destination[destinationOffset + i * 4 + 2] = backdropRed;
                        destination[destinationOffset + i * 4 + 3] = backdropAlpha;
                    }
                }
            }
        }
    }
}
