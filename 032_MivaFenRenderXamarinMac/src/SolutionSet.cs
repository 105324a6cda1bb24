/*
 * Composites runs of pixels onto a destination using the color-dodge blend, with one coverage byte
 * per pixel. It handles packed-int ARGB, four-byte BGRA, three-byte RGB and one-byte gray
 * destinations, each with either a per-pixel source array or one solid color. Every method walks
 * count pixels, skips those with zero coverage, scales only the source alpha by coverage, and
 * skips pixels whose scaled alpha is zero. Each channel then takes one of two branches: a
 * saturated result when source and backdrop together reach full intensity, or otherwise a division
 * that brightens the backdrop in proportion to the source. The RGB and gray methods have no stored
 * destination alpha and compute with a backdrop alpha of 255, and only the destination array is
 * written.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Has no fields; PublishForm, ExitQueue and AttachAction override TemplateDesigner members for
	/// the different layouts and share one per-channel formula.
	/// </summary>
	class SolutionSet : TemplateDesigner
    {
        public SolutionSet()
        {
        }

        // BGRA format.
        internal override void PublishForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset,
            byte[] coverage, int coverageOffset)
        {
            // Pixel i is at destinationOffset + i and sourceOffset + i, with coverage at
            // coverageOffset + i. Each int holds alpha in bits 24 to 31, then red, green and blue
            // in the lower bytes.
            for (var i = 0; i < count; i++)
            {
                // A pixel with zero coverage is outside the shape, and its destination entry stays
                // as it was.
                if (coverage[coverageOffset + i] != 0)
                {
                    var maskAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    var maskRed = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    var maskGreen = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    var maskBlue = (byte)((source[sourceOffset + i] >> 0) & 0xFF);

                    // Only alpha is scaled by coverage, as c * coverage / 255 using the add-255,
                    // shift-8 rounding. Red, green and blue keep their full source values, so
                    // partial coverage lowers the source's weight through alpha alone. Coverage
                    // 255 would leave alpha unchanged, so the test only skips work.
                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // Besides skipping invisible source pixels, this keeps maskAlpha nonzero for
                    // the (maskRed << 8) / maskAlpha division below.
                    if (maskAlpha != 0)
                    {
                        var backdropAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        var backdropRed = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        var backdropGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        var backdropBlue = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                        // These are the 1 - alpha factors in 0 to 255 units, used for the parts of
                        // each layer not covered by the other.
                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        // Each product is computed once because it appears both in the branch test
                        // and in the chosen branch.
                        var backdropRedMaskAlpha = backdropRed * maskAlpha;
                        var backdropGreenMaskAlpha = backdropGreen * maskAlpha;
                        var backdropBlueMaskAlpha = backdropBlue * maskAlpha;

                        var maskRedBackdropAlpha = maskRed * backdropAlpha;
                        var maskGreenBackdropAlpha = maskGreen * backdropAlpha;
                        var maskBlueBackdropAlpha = maskBlue * backdropAlpha;

                        // Am*Ab is the threshold the branch test compares against, and also the
                        // saturated result before the uncovered terms are added.
                        var maskAlphaBackdropAlpha = maskAlpha * backdropAlpha;

                        // Color dodge per channel. If m*Ab + b*Am reaches Am*Ab, the channel
                        // saturates to Am*Ab plus the uncovered parts: with both alphas 255, m =
                        // 200 and b = 100, 76500 >= 65025 gives 65280 >> 8 = 255. Otherwise b*Am
                        // is divided by 255 - m*256/Am: for m = b = 100, 51000 < 65025, the
                        // divisor is 255 - 100 = 155, and 25500 / 155 = 164, plus (0 + 0 + 255) >>
                        // 8 = 0.
                        backdropRed = (byte)(maskRedBackdropAlpha + backdropRedMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8 : backdropRedMaskAlpha / (255 - (maskRed << 8) / maskAlpha) + ((maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8));
                        backdropGreen = (byte)(maskGreenBackdropAlpha + backdropGreenMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8 : backdropGreenMaskAlpha / (255 - (maskGreen << 8) / maskAlpha) + ((maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8));
                        backdropBlue = (byte)(maskBlueBackdropAlpha + backdropBlueMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8 : backdropBlueMaskAlpha / (255 - (maskBlue << 8) / maskAlpha) + ((maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8));
                        // Result alpha is Am + Ab - Am*Ab/255, which comes out as 255 over an
                        // opaque backdrop whatever the source alpha.
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        // Packing an alpha above 127 sets the sign bit; the reads above mask after
                        // shifting, so the round trip holds.
                        destination[destinationOffset + i] = (backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue;
                    }
                }
            }
        }

        internal override void PublishForm(int[] destination, int destinationOffset, int count, int color, byte[] coverage,
            int coverageOffset)
        {
            // Same blend with one packed ARGB color for all count pixels; only the coverage-scaled
            // alpha changes from pixel to pixel.
            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    // The color is unpacked again for each covered pixel, since coverage scaling
                    // below overwrites maskAlpha and the next pixel needs the unscaled value.
                    var maskAlpha = (byte)((color >> 24) & 0xFF);
                    var maskRed = (byte)((color >> 16) & 0xFF);
                    var maskGreen = (byte)((color >> 8) & 0xFF);
                    var maskBlue = (byte)((color >> 0) & 0xFF);

                    if (coverage[coverageOffset + i] < 255)
                    {
                        // Only alpha is scaled; the color channels stay at their packed values.
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // Keeps maskAlpha nonzero for the division inside the dodge branch.
                    if (maskAlpha != 0)
                    {
                        var backdropAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        var backdropRed = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        var backdropGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        var backdropBlue = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        var backdropRedMaskAlpha = backdropRed * maskAlpha;
                        var backdropGreenMaskAlpha = backdropGreen * maskAlpha;
                        var backdropBlueMaskAlpha = backdropBlue * maskAlpha;

                        var maskRedBackdropAlpha = maskRed * backdropAlpha;
                        var maskGreenBackdropAlpha = maskGreen * backdropAlpha;
                        var maskBlueBackdropAlpha = maskBlue * backdropAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha * backdropAlpha;

                        // Same dodge branches as the per-pixel overload, evaluated with the fixed
                        // color channels.
                        backdropRed = (byte)(maskRedBackdropAlpha + backdropRedMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8 : backdropRedMaskAlpha / (255 - (maskRed << 8) / maskAlpha) + ((maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8));
                        backdropGreen = (byte)(maskGreenBackdropAlpha + backdropGreenMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8 : backdropGreenMaskAlpha / (255 - (maskGreen << 8) / maskAlpha) + ((maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8));
                        backdropBlue = (byte)(maskBlueBackdropAlpha + backdropBlueMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8 : backdropBlueMaskAlpha / (255 - (maskBlue << 8) / maskAlpha) + ((maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8));
                        // Alpha union; an opaque backdrop stays 255.
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        destination[destinationOffset + i] = (backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue;
                    }
                }
            }
        }

        // BGRA-premul format.
        internal override void PublishForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] coverage, int coverageOffset)
        {
            // Pixels are four bytes in blue, green, red, alpha order, so byte positions step by i
            // * 4 from the given byte offsets, while coverage steps by one per pixel.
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
                        // As in the int overloads, only alpha takes the coverage.
                        maskAlpha = (byte)((maskAlpha * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // A zero alpha skips the pixel and keeps the divisor in the dodge branch
                    // defined.
                    if (maskAlpha != 0)
                    {
                        // Backdrop bytes are read at the same i * 4 positions they are written
                        // back to.
                        var backdropBlue = destination[destinationOffset + i * 4 + 0];
                        var backdropGreen = destination[destinationOffset + i * 4 + 1];
                        var backdropRed = destination[destinationOffset + i * 4 + 2];
                        var backdropAlpha = destination[destinationOffset + i * 4 + 3];

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha);

                        var backdropRedMaskAlpha = backdropRed * maskAlpha;
                        var backdropGreenMaskAlpha = backdropGreen * maskAlpha;
                        var backdropBlueMaskAlpha = backdropBlue * maskAlpha;

                        var maskRedBackdropAlpha = maskRed * backdropAlpha;
                        var maskGreenBackdropAlpha = maskGreen * backdropAlpha;
                        var maskBlueBackdropAlpha = maskBlue * backdropAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha * backdropAlpha;

                        // Same two-branch dodge as the int overloads, on the unpacked bytes; the
                        // byte cast keeps the low 8 bits of each result.
                        backdropRed = (byte)(maskRedBackdropAlpha + backdropRedMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8 : backdropRedMaskAlpha / (255 - (maskRed << 8) / maskAlpha) + ((maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8));
                        backdropGreen = (byte)(maskGreenBackdropAlpha + backdropGreenMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8 : backdropGreenMaskAlpha / (255 - (maskGreen << 8) / maskAlpha) + ((maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8));
                        backdropBlue = (byte)(maskBlueBackdropAlpha + backdropBlueMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8 : backdropBlueMaskAlpha / (255 - (maskBlue << 8) / maskAlpha) + ((maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8));
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        // Channels go back in the order they were read, alpha last.
                        destination[destinationOffset + i * 4 + 0] = backdropBlue;
                        destination[destinationOffset + i * 4 + 1] = backdropGreen;
                        destination[destinationOffset + i * 4 + 2] = backdropRed;
                        destination[destinationOffset + i * 4 + 3] = backdropAlpha;
                    }
                }
            }
        }

        internal override void PublishForm(byte[] destination, int destinationOffset, int count, int color, byte[] coverage,
            int coverageOffset)
        {
            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    // Here the color int is read with blue in bits 16 to 23 and red in 0 to 7, the
                    // reverse of the int-destination overloads; alpha stays in 24 to 31.
                    var maskAlpha = (byte)((color >> 24) & 0xFF);
                    var maskBlue = (byte)((color >> 16) & 0xFF);
                    var maskGreen = (byte)((color >> 8) & 0xFF);
                    var maskRed = (byte)((color >> 0) & 0xFF);

                    if (coverage[coverageOffset + i] < 255)
                    {
                        // Alpha alone takes the coverage factor.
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

                        var backdropRedMaskAlpha = backdropRed * maskAlpha;
                        var backdropGreenMaskAlpha = backdropGreen * maskAlpha;
                        var backdropBlueMaskAlpha = backdropBlue * maskAlpha;

                        var maskRedBackdropAlpha = maskRed * backdropAlpha;
                        var maskGreenBackdropAlpha = maskGreen * backdropAlpha;
                        var maskBlueBackdropAlpha = maskBlue * backdropAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha * backdropAlpha;

                        // Same dodge arithmetic; only where m comes from differs from the
                        // per-pixel overload.
                        backdropRed = (byte)(maskRedBackdropAlpha + backdropRedMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8 : backdropRedMaskAlpha / (255 - (maskRed << 8) / maskAlpha) + ((maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8));
                        backdropGreen = (byte)(maskGreenBackdropAlpha + backdropGreenMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8 : backdropGreenMaskAlpha / (255 - (maskGreen << 8) / maskAlpha) + ((maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8));
                        backdropBlue = (byte)(maskBlueBackdropAlpha + backdropBlueMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8 : backdropBlueMaskAlpha / (255 - (maskBlue << 8) / maskAlpha) + ((maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8));
                        // Destination alpha becomes the union of source and backdrop alpha.
                        backdropAlpha = (byte)(maskAlpha + backdropAlpha - ((maskAlpha * backdropAlpha + 255) >> 8));

                        destination[destinationOffset + i * 4 + 0] = backdropBlue;
                        destination[destinationOffset + i * 4 + 1] = backdropGreen;
                        destination[destinationOffset + i * 4 + 2] = backdropRed;
                        destination[destinationOffset + i * 4 + 3] = backdropAlpha;
                    }
                }
            }
        }

        // RGB-premul format.
        internal override void ExitQueue(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
        {
            // RGB destinations store no alpha, so the backdrop alpha is derived from this constant
            // 255 for every pixel; the source's own alpha is kept in maskAlpha1.
            byte maskAlpha = 255;

            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    // The source is still four bytes per pixel in blue, green, red, alpha order,
                    // but the destination is three bytes per pixel, so the two arrays step by i *
                    // 4 and i * 3.
                    var maskBlue = source[sourceOffset + i * 4 + 0];
                    var maskGreen = source[sourceOffset + i * 4 + 1];
                    var maskRed = source[sourceOffset + i * 4 + 2];
                    var maskAlpha1 = source[sourceOffset + i * 4 + 3];

                    // Coverage scales only the source alpha, as in the four-channel methods.
                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskAlpha1 = (byte)((maskAlpha1 * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // A zero alpha leaves the three destination bytes untouched and avoids
                    // dividing by maskAlpha1.
                    if (maskAlpha1 != 0)
                    {
                        // With maskAlpha at 255 this is 255 - 255 + ((65025 + 255) >> 8) = 255, so
                        // the backdrop counts as opaque and backdropAlphaInv below is 0.
                        var backdropAlpha = (byte)(255 - maskAlpha + ((maskAlpha * 255 + 255) >> 8));  //  Alpha for RGB buffers

                        var backdropBlue = destination[destinationOffset + i * 3 + 0];
                        var backdropGreen = destination[destinationOffset + i * 3 + 1];
                        var backdropRed = destination[destinationOffset + i * 3 + 2];

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        // maskAlphaInv here is 255 minus the coverage-scaled source alpha, not the
                        // constant.
                        var maskAlphaInv = (byte)(255 - maskAlpha1);

                        var backdropRedMaskAlpha = backdropRed * maskAlpha1;
                        var backdropGreenMaskAlpha = backdropGreen * maskAlpha1;
                        var backdropBlueMaskAlpha = backdropBlue * maskAlpha1;

                        var maskRedBackdropAlpha = maskRed * backdropAlpha;
                        var maskGreenBackdropAlpha = maskGreen * backdropAlpha;
                        var maskBlueBackdropAlpha = maskBlue * backdropAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha1 * backdropAlpha;

                        // Because Ab is 255, the terms with backdropAlphaInv vanish. The saturated
                        // branch reduces to (maskAlpha1*255 + b*(255 - maskAlpha1) + 255) >> 8,
                        // and the dodge branch to the division plus the b*(255 - maskAlpha1) term.
                        backdropRed = (byte)(maskRedBackdropAlpha + backdropRedMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8 : backdropRedMaskAlpha / (255 - (maskRed << 8) / maskAlpha1) + ((maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8));
                        backdropGreen = (byte)(maskGreenBackdropAlpha + backdropGreenMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8 : backdropGreenMaskAlpha / (255 - (maskGreen << 8) / maskAlpha1) + ((maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8));
                        backdropBlue = (byte)(maskBlueBackdropAlpha + backdropBlueMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8 : backdropBlueMaskAlpha / (255 - (maskBlue << 8) / maskAlpha1) + ((maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8));

                        // Only the three color bytes are written; no alpha is stored for the
                        // result.
                        destination[destinationOffset + i * 3 + 0] = backdropBlue;
                        destination[destinationOffset + i * 3 + 1] = backdropGreen;
                        destination[destinationOffset + i * 3 + 2] = backdropRed;
                    }
                }
            }
        }

        internal override void ExitQueue(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            // Same constant backdrop alpha of 255 as the per-pixel RGB method.
            byte maskAlpha = 255;

            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    // The color int uses the same byte order as the four-byte overload: alpha in
                    // bits 24 to 31, blue in 16 to 23, red in 0 to 7.
                    var maskAlpha1 = (byte)((color >> 24) & 0xFF);
                    var maskBlue = (byte)((color >> 16) & 0xFF);
                    var maskGreen = (byte)((color >> 8) & 0xFF);
                    var maskRed = (byte)((color >> 0) & 0xFF);

                    if (coverage[coverageOffset + i] < 255)
                    {
                        // Coverage scales only the color's alpha.
                        maskAlpha1 = (byte)((maskAlpha1 * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    if (maskAlpha1 != 0)
                    {
                        // Evaluates to 255 for every pixel, as in the per-pixel method.
                        var backdropAlpha = (byte)(255 - maskAlpha + ((maskAlpha * 255 + 255) >> 8));  //  Alpha for RGB buffers

                        var backdropBlue = destination[destinationOffset + i * 3 + 0];
                        var backdropGreen = destination[destinationOffset + i * 3 + 1];
                        var backdropRed = destination[destinationOffset + i * 3 + 2];

                        var backdropAlphaInv = (byte)(255 - backdropAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha1);

                        var backdropRedMaskAlpha = backdropRed * maskAlpha1;
                        var backdropGreenMaskAlpha = backdropGreen * maskAlpha1;
                        var backdropBlueMaskAlpha = backdropBlue * maskAlpha1;

                        var maskRedBackdropAlpha = maskRed * backdropAlpha;
                        var maskGreenBackdropAlpha = maskGreen * backdropAlpha;
                        var maskBlueBackdropAlpha = maskBlue * backdropAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha1 * backdropAlpha;

                        // Same reduced dodge as the per-pixel RGB method, using the fixed color
                        // channels.
                        backdropRed = (byte)(maskRedBackdropAlpha + backdropRedMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8 : backdropRedMaskAlpha / (255 - (maskRed << 8) / maskAlpha1) + ((maskRed * backdropAlphaInv + backdropRed * maskAlphaInv + 255) >> 8));
                        backdropGreen = (byte)(maskGreenBackdropAlpha + backdropGreenMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8 : backdropGreenMaskAlpha / (255 - (maskGreen << 8) / maskAlpha1) + ((maskGreen * backdropAlphaInv + backdropGreen * maskAlphaInv + 255) >> 8));
                        backdropBlue = (byte)(maskBlueBackdropAlpha + backdropBlueMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8 : backdropBlueMaskAlpha / (255 - (maskBlue << 8) / maskAlpha1) + ((maskBlue * backdropAlphaInv + backdropBlue * maskAlphaInv + 255) >> 8));

                        // No alpha byte is written for three-byte pixels.
                        destination[destinationOffset + i * 3 + 0] = backdropBlue;
                        destination[destinationOffset + i * 3 + 1] = backdropGreen;
                        destination[destinationOffset + i * 3 + 2] = backdropRed;
                    }
                }
            }
        }

        // Alpha format.
        internal override void AttachAction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] coverage, int coverageOffset)
        {
            // The source is gray plus alpha, two bytes per pixel with gray first, blended into a
            // one-byte-per-pixel destination. The backdrop has no alpha, and this constant 255 is
            // used as its alpha.
            byte maskAlpha = 255;

            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    var maskGray = source[sourceOffset + i * 2 + 0];

                    var maskAlpha1 = source[sourceOffset + i * 2 + 1];

                    // Coverage scales only the source alpha byte; gray keeps its full value.
                    if (coverage[coverageOffset + i] < 255)
                    {
                        maskAlpha1 = (byte)((maskAlpha1 * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // Zero alpha skips the pixel and keeps maskAlpha1 usable as a divisor.
                    if (maskAlpha1 != 0)
                    {
                        var backdrop = destination[destinationOffset + i];

                        // Backdrop alpha is 255, so backdropAlphaInv is 0 and the terms it scales
                        // drop out, just as in the RGB methods.
                        var backdropAlphaInv = (byte)(255 - maskAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha1);

                        var backdropMaskAlpha = backdrop * maskAlpha1;

                        // With maskAlpha at 255 this is gray * 255, the source term of the branch
                        // test.
                        var maskBackdropAlpha = maskGray * maskAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha1 * maskAlpha;

                        // Same two-branch dodge on the single channel. With Am = 255, gray 100 and
                        // backdrop 100, the test fails (25500 + 25500 < 65025) and the result is
                        // 25500 / 155 = 164.
                        backdrop = (byte)(maskBackdropAlpha + backdropMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGray * backdropAlphaInv + backdrop * maskAlphaInv + 255) >> 8 : backdropMaskAlpha / (255 - (maskGray << 8) / maskAlpha1) + ((maskGray * backdropAlphaInv + backdrop * maskAlphaInv + 255) >> 8));

                        destination[destinationOffset + i] = backdrop;
                    }
                }
            }
        }

        internal override void AttachAction(byte[] destination, int destinationOffset, int count, int color, byte[] coverage,
            int coverageOffset)
        {
            byte maskAlpha = 255;

            for (var i = 0; i < count; i++)
            {
                if (coverage[coverageOffset + i] != 0)
                {
                    // The color int carries alpha in bits 8 to 15 and gray in bits 0 to 7; its
                    // upper 16 bits are not read.
                    var maskAlpha1 = (byte)((color >> 8) & 0xFF);
                    var maskGray = (byte)((color >> 0) & 0xFF);

                    if (coverage[coverageOffset + i] < 255)
                    {
                        // Alpha only, via the same add-255, shift-8 rounding.
                        maskAlpha1 = (byte)((maskAlpha1 * coverage[coverageOffset + i] + 255) >> 8);
                    }

                    // Zero alpha leaves the destination byte unchanged and protects the division
                    // below.
                    if (maskAlpha1 != 0)
                    {
                        var backdrop = destination[destinationOffset + i];

                        var backdropAlphaInv = (byte)(255 - maskAlpha);
                        var maskAlphaInv = (byte)(255 - maskAlpha1);

                        var backdropMaskAlpha = backdrop * maskAlpha1;

                        var maskBackdropAlpha = maskGray * maskAlpha;

                        var maskAlphaBackdropAlpha = maskAlpha1 * maskAlpha;

                        // Same single-channel dodge as the per-pixel gray method, with the color's
                        // fixed gray.
                        backdrop = (byte)(maskBackdropAlpha + backdropMaskAlpha >= maskAlphaBackdropAlpha ? (maskAlphaBackdropAlpha + maskGray * backdropAlphaInv + backdrop * maskAlphaInv + 255) >> 8 : backdropMaskAlpha / (255 - (maskGray << 8) / maskAlpha1) + ((maskGray * backdropAlphaInv + backdrop * maskAlphaInv + 255) >> 8));

                        // One byte per pixel, so i indexes the destination directly.
                        destination[destinationOffset + i] = backdrop;
                    }
                }
            }
        }
    }
}
