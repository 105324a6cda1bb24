/*
 * Scan-line image sampling filters that fill a span of packed 32-bit ARGB ints by mapping
 * destination pixels through a SpanInterpolator and reading the source from the first strip of the
 * image's PdfImageStream, in nearest-neighbour, bilinear and kernel-resampling variants for RGB,
 * RGBA and palette-indexed data, plus small vertex helpers. Every Generate override first calls
 * interpolator.Begin with the span start moved by half a pixel. For each destination pixel it then
 * reads the 8.8 fixed-point source position with Coordinates, samples, writes one int and advances
 * with SpanInterpolator.Increment. Palette filters get indices from a virtual GetIndex that the
 * 1/2/4-bit and 8-bit subclasses override. Source rows are read bottom-up, so row r maps to data
 * row Height - r - 1. The resample filter's Prepare must run before its Generate, since it sets
 * the fixed-point scale and step values Generate reads.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo;

/// <summary>
/// Represents surface downsampling image filter. 
/// </summary>
internal class SpanImageResampleFilter : SpanImageFilter
{
    #region members

    /// <summary>
    /// Sampling kernel.
    /// </summary>
    protected ProcessOptions kernel;

    /// <summary>
    /// Stretch factor for X in fixed point.
    /// </summary>
    protected int scaleXFxd;

    /// <summary>
    /// Stretch factor for Y in fixed point.
    /// </summary>
    protected int scaleYFxd;

    /// <summary>
    /// Inverse stretch factor for X in fixed point.
    /// </summary>
    protected int stepXFxd;

    /// <summary>
    /// Inverse stretch factor for Y in fixed point.
    /// </summary>
    protected int stepYFxd;

    /// <summary>
    /// Upper limit of the stretch factors.
    /// </summary>
    private double scaleLimit;

    /// <summary>
    /// Multiplier of the stretch factor for X.
    /// </summary>
    private double scaleFactorX;

    /// <summary>
    /// Multiplier of the stretch factor for Y.
    /// </summary>
    private double scaleFactorY;

    #endregion

    #region constuctors

    /// <summary>
    /// Starts both multipliers at 1.0 and the limit at 200, so Prepare keeps each scale between 1
    /// and 200 and the multipliers leave it unchanged; the kernel is held as given.
    /// </summary>
    internal SpanImageResampleFilter(PdfVisualImage image,
        SpanInterpolator interpolator, ProcessOptions kernel, byte alpha)
        : base(image, interpolator, alpha)
    {
        bytesPerPixel = 1;
        scaleFactorX = scaleFactorY = 1.0;
        scaleLimit = 200.0;
        this.kernel = kernel;
    }

    #endregion

    #region methods

    /// <summary>
    /// Turns the matrix's XScale and YScale into kernel stretch and step factors in 8.8 fixed
    /// point; Generate reads all four results, so this must run after the interpolator is set and
    /// before spans are generated.
    /// </summary>
    internal override void Prepare()
    {
        double xScale = interpolator.Transformer.XScale;
        double yScale = interpolator.Transformer.YScale;

        if (xScale * yScale > scaleLimit)
        {
            xScale = xScale * scaleLimit / (xScale * yScale);
            yScale = yScale * scaleLimit / (xScale * yScale);
        }

        // Scales below 1 are raised to 1, so scaleXFxd ends up at least 256 and stepXFxd at most
        // 256.
        if (xScale < 1.0)
            xScale = 1.0;

        if (yScale < 1.0)
            yScale = 1.0;

        if (xScale > scaleLimit)
            xScale = scaleLimit;

        if (yScale > scaleLimit)
            yScale = scaleLimit;

        // Applies the per-axis multipliers, then clamps the lower bound again because a multiplier
        // below 1 could undo the first clamp.
        xScale *= scaleFactorX;
        yScale *= scaleFactorY;

        if (xScale < 1.0)
            xScale = 1.0;

        if (yScale < 1.0)
            yScale = 1.0;


        // Convert to fixed point.
        scaleXFxd = (int)(xScale * 256.0 + 0.5);
        // Example: xScale 1.5 gives scaleXFxd (int)384.5 = 384 and stepXFxd (int)(170.67 + 0.5) =
        // 171; walking a kernel table of radius × 256 entries by 171 per source pixel covers about
        // radius × 1.5 source pixels.
        stepXFxd = (int)(1.0 / xScale * 256.0 + 0.5);
        scaleYFxd = (int)(yScale * 256.0 + 0.5);
        stepYFxd = (int)(1.0 / yScale * 256.0 + 0.5);
    }
    #endregion

}

/// <summary>
/// Represents surface downsampling index filter. 
/// </summary>
internal class SpanImageResamplePaletteFilter : SpanImageResampleFilter
{
    #region members

    /// <summary>
    /// Image pixel data.
    /// </summary>
    protected byte[] imageData;

    /// <summary>
    /// Image width.
    /// </summary>
    protected int imageWidth;

    /// <summary>
    /// Image height.
    /// </summary>
    protected int imageHeight;

    /// <summary>
    /// Palette with 4 bytes per entry.
    /// </summary>
    protected byte[] palette;

    /// <summary>
    /// Shift applied to the combined kernel weights.
    /// </summary>
    protected int filterShift = 14;
    #endregion

    #region constructors

    /// <summary>
    /// Palettes shorter than 256 four-byte entries are copied into a zero-filled 1024-byte array,
    /// so any index from 0 to 255 finds an entry and missing entries read as all zero; a null
    /// palette is kept as null. Width, height and the first strip are cached for GetIndex and
    /// Generate.
    /// </summary>
    internal SpanImageResamplePaletteFilter(PdfVisualImage image,
        SpanInterpolator interpolator, ProcessOptions kernel, byte[] palette, byte alpha)
        : base(image, interpolator, kernel, alpha)
    {
        bytesPerPixel = 1;
        this.palette = palette;
        if (palette != null && palette.Length < 256 * 4)
        {
            this.palette = new byte[256 * 4];
            Array.Copy(palette, this.palette, palette.Length);
        }
        imageWidth = image.Width;
        imageHeight = image.Height;
        imageData = (image.ImageStream as PdfImageStream).Strips[0];
    }

    #endregion

    #region methods

    /// <summary>
    /// Returns the palette index at column x and data row y; the base returns 0, so every sample
    /// reads palette entry 0 unless a subclass overrides it.
    /// </summary>
    internal virtual int GetIndex(int x, int y)
    {
        return 0;
    }

    internal virtual void ProcessSpan(int x, int y,
        int width, int height, byte[] buffer)
    {
    }

    /// <summary>
    /// Fills length ints of span from offset, each a normalised weighted sum of palette colours
    /// over a kernel window centred on the transformed position. Relies on Prepare having set
    /// scaleXFxd, scaleYFxd, stepXFxd and stepYFxd.
    /// </summary>
    internal override void Generate(int[] span, int offset,
        int x, int y, int length)
    {
        interpolator.Begin(x + offsetX, y + offsetY, length);

        // 32-bit fixed point arithmetic is used here for speed. It is OK since the
        // filtering is much more forgiving than the rasterization.

        int[] color = new int[4];

        int index = 0;

        // Kernel radius from the kernel's ExitView; the weight table must hold at least radius ×
        // 256 entries, since row and column indices run up to just below kernelSizeFxd.
        uint radius = kernel.ExitView;

        // Kernel size in fixed point.
        int kernelSizeFxd = (int)radius << 8;

        // Kernel half-size in fixed point.
        int halfKernelWidthFxd = (int)radius * scaleXFxd >> 1;

        // Like the width above: radius 2 and scaleYFxd 384 give 2 × 384 >> 1 = 384, so the window
        // starts 1.5 source pixels before the sample point.
        int halfKernelHeightFxd = (int)radius * scaleYFxd >> 1;

        // Kernel weight table indexed by fixed-point distance into the kernel; row and column
        // weights both come from it.
        short[] weights = kernel.SelectGroup;
    do
    {
        // Overwrites x and y with the current source position in 8.8 fixed point, then shifts it
        // by half a pixel minus the half kernel extent to reach the first corner of the window.
        interpolator.Coordinates(ref x, ref y);
        x += offsetXFxd - halfKernelWidthFxd;
        y += offsetYFxd - halfKernelHeightFxd;

        // Each channel sum starts at 1 << 13, half of 1 << filterShift.
        color[0] = color[1] = color[2] = color[3] = 1 << 13;

        // Convert to integers aligned to integer pixels
        int rowStart = y >> 8;
        // First row weight index: (255 - fraction) scaled by the step. Example: fraction 0 and
        // stepYFxd 171 give 255 × 171 >> 8 = 170; stepping reaches 341, then 512, so with radius 2
        // (kernelSizeFxd 512) two rows are summed.
        int weightYFxd = (255 - (y & 255)) * stepYFxd >> 8;

        int totalWeight = 0;

        int columnStart = x >> 8;

        // Computed once per pixel and restored at the start of every row through firstWeightXFxd.
        int weightXFxd = (255 - (x & 255)) * stepXFxd >> 8;
        int firstWeightXFxd = weightXFxd;
        // Rows are flipped before lookup, so window row r reads data row imageHeight - r - 1;
        // bounds are left to GetIndex.
        index = GetIndex(columnStart, imageHeight - rowStart - 1);

        int column = columnStart;
        int row = rowStart;

        // Sum -> color
        do
        {
            int weightY = weights[weightYFxd];
            weightXFxd = firstWeightXFxd;

            // Walks columns until the next weight index reaches kernelSizeFxd; both loops are
            // do-while, so at least one column and one row are always summed.
            do
            {
                // Combined weight is the product of row and column table values, rounded by adding
                // 8192 and shifted down by filterShift (14).
                int weight = (weightY * weights[weightXFxd] + 8192) >> filterShift;

                // Palette entries are four bytes; bytes 0 to 3 accumulate into channels 0 to 3,
                // later packed as red, green, blue and alpha positions.
                color[0] += palette[index * 4] * weight;
                color[1] += palette[index * 4 + 1] * weight;
                color[2] += palette[index * 4 + 2] * weight;
                color[3] += palette[index * 4 + 3] * weight;

                // The running total normalises the sums afterwards, so the kernel weights need not
                // add up to a fixed value.
                totalWeight += weight;

                weightXFxd += stepXFxd;
                if (weightXFxd >= kernelSizeFxd)
                    break;

                ++column;
                index = GetIndex(column, imageHeight - row - 1);
            } while (true);

            weightYFxd += stepYFxd;
            if (weightYFxd >= kernelSizeFxd)
                break;

            // Each new row restarts at the window's first column.
            column = columnStart;

            ++row;
            index = GetIndex(column, imageHeight - row - 1);

        } while (true);

        // Divides each weighted sum by the total weight; if the weights summed to zero, this
        // integer division throws DivideByZeroException.
        color[0] /= totalWeight;
        color[1] /= totalWeight;
        color[2] /= totalWeight;
        color[3] /= totalWeight;

        // Negative results, possible only when some weights are negative, are raised to 0.
        if (color[0] < 0)
            color[0] = 0;
        if (color[1] < 0)
            color[1] = 0;
        if (color[2] < 0)
            color[2] = 0;
        if (color[3] < 0)
            color[3] = 0;

        // Alpha is clamped to 255 before being scaled by the filter alpha: (c × alpha + 255) >> 8
        // maps 255 with alpha 255 to 255, and 255 with alpha 128 to (32640 + 255) >> 8 = 128.
        if (color[3] > 255)
            color[3] = 255;

        color[3] = (color[3] * alpha + 255) >> 8;

        if (color[0] > 255)
            color[0] = 255;

        if (color[1] > 255)
            color[1] = 255;

        if (color[2] > 255)
            color[2] = 255;

        // Packs alpha in the top byte and channels 0, 1 and 2 in bits 16, 8 and 0; an alpha of 128
        // or more makes the int negative.
        span[offset] = 
            (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

        ++offset;

            // Advances one destination pixel; Increment mutates and returns the same instance.
            interpolator = SpanInterpolator.Increment(interpolator);

            --length;
        } while(length > 0);

    }
    #endregion
}

/// <summary>
/// Represents the base class of the image span filters. 
/// </summary>
internal class SpanImageFilter
{
    #region constants

    /// <summary>
    /// 8.8 fixed point: 256 subpixel steps per pixel, matching the literal shifts by 8 and masks
    /// with 255 used in the Generate methods.
    /// </summary>
    protected const int SubpixelScale = 256;

    protected const int SubpixelShift = 8;

    protected const int SubpixelMask = 255;

    #endregion

    #region members

    /// <summary>
    /// Maps destination pixels to source coordinates; Generate overrides reassign it from
    /// SpanInterpolator.Increment after each pixel.
    /// </summary>
    protected SpanInterpolator interpolator;

    protected PdfVisualImage image;

    /// <summary>
    /// Half a pixel in 8.8 fixed point (128); the bilinear and resample Generate methods subtract
    /// it from each transformed coordinate.
    /// </summary>
    protected int offsetXFxd;

    protected int offsetYFxd;

    /// <summary>
    /// Half a pixel added to the span start before transforming, so sampling starts at the
    /// destination pixel centre.
    /// </summary>
    protected double offsetX;

    protected double offsetY;

    /// <summary>
    /// Source bytes per pixel; the RGB and RGBA filters multiply pixel offsets by it.
    /// </summary>
    protected int bytesPerPixel;

    /// <summary>
    /// Constant filter opacity; the bilinear palette and resample filters scale their alpha by it,
    /// and the bilinear and nearest RGB filters use it directly as alpha.
    /// </summary>
    protected byte alpha;

    #endregion

    #region constructors

    internal SpanImageFilter(PdfVisualImage image, SpanInterpolator interpolator, byte alpha)
    {
        this.image = image;
        this.interpolator = interpolator;
        this.alpha = alpha;
        offsetX = offsetY = 0.5;
        offsetXFxd = offsetYFxd = 128;
    }

    #endregion

    #region properties

    /// <summary>
    /// Generate reads whichever instance this holds when it starts.
    /// </summary>
    internal SpanInterpolator Interpolator
    {
        get { return interpolator; }
        set { interpolator = value; }
    }

    internal PdfVisualImage Image
    {
        get { return image; }
    }

    #endregion

    #region methods

    /// <summary>
    /// Does nothing here; the resample filter overrides it to compute its fixed-point scales.
    /// </summary>
    internal virtual void Prepare()
    {
    }

    /// <summary>
    /// Writes length packed ARGB ints into span from offset for the destination pixels running
    /// right from (x, y); the base writes nothing.
    /// </summary>
    internal virtual void Generate(int[] span,
        int offset, int x, int y, int length)
    {
    }

    #endregion

}

/// <summary>
/// Represents a bilinear filter for 8-bit indexed images. 
/// </summary>
internal class SpanImageBilinearIndexed8Filter : SpanImageBilinearPaletteFilter
{
    #region constructors

    /// <summary>
    /// Uses the image's own palette with one 8-bit index per pixel.
    /// </summary>
    internal SpanImageBilinearIndexed8Filter(PdfVisualImage image,
        SpanInterpolator interpolator, byte alpha)
        : base(image, interpolator, image.Palette, alpha)
    {
        bytesPerPixel = 1;
    }

    #endregion

    #region methods

    /// <summary>
    /// Reads the index byte at y × Width + x from the first strip; positions outside the strip
    /// return 0, which selects palette entry 0.
    /// </summary>
    internal override int GetIndex(int x, int y)
    {
        byte[] strip = (image.ImageStream as PdfImageStream).Strips[0];
        int position = y * image.Width + x;
        return position >= 0 && position < strip.Length ? strip[position] : 0;
    }

    #endregion
}

/// <summary>
/// Represents a bilinear filter for palette based images.
/// </summary>
internal class SpanImageBilinearPaletteFilter : SpanImageFilter
{
    #region members

    private byte[] palette;

    #endregion

    #region constructors

    /// <summary>
    /// Same palette rule as the resample palette filter: shorter palettes are copied into a
    /// zero-filled 1024-byte array, and null is kept.
    /// </summary>
    internal SpanImageBilinearPaletteFilter(PdfVisualImage image,
        SpanInterpolator interpolator, byte[] palette, byte alpha)
        : base(image, interpolator, alpha)
    {
        bytesPerPixel = 1;
        this.palette = palette;
        if (palette != null && palette.Length < 256 * 4)
        {
            this.palette = new byte[256 * 4];
            Array.Copy(palette, this.palette, palette.Length);
        }
    }

    #endregion

    #region methods

    /// <summary>
    /// Base lookup returns 0; the 8-bit indexed subclass overrides it.
    /// </summary>
    internal virtual int GetIndex(int x, int y)
    {
        return 0;
    }

    /// <summary>
    /// Blends the four palette colours around each transformed position with 8-bit fractional
    /// weights and writes one packed ARGB int per destination pixel.
    /// </summary>
    internal override void Generate(int[] span, int offset, int x, int y, int length)
    {
        interpolator.Begin(x + offsetX, y + offsetY, length);

        int imageWidth = image.Width;
        int imageHeight = image.Height;
        int[] color = new int[4];
    do
    {
        int index;

        int j = 0;
        int i = 0;

        interpolator.Coordinates(ref j, ref i);

        // Removing half a pixel makes pixelX and pixelY the first pixel of the 2×2 neighbourhood
        // and fracX and fracY the weights toward the next column and row.
        j -= offsetXFxd;
        i -= offsetYFxd;

        int pixelX = j >> 8;
        int pixelY = i >> 8;

        // Each channel starts at 1 << 15, half of the 1 << 16 total weight, so the later >> 16
        // rounds to nearest.
        color[0] = color[1] = color[2] = color[3] = 1 << 15;


        int fracX = j & 255;
        int fracY = i & 255;

        // Convert to integer
        int xx = pixelX;
        // Neighbours past the edges are clamped to the nearest column or row, so border pixels
        // repeat.
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        int yy = pixelY;

        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        index = GetIndex(xx, image.Height - yy - 1);

        // Square 1
        int factor = ((1 << 8) - fracX) * ((1 << 8) - fracY);

        // The four factors sum to 65536. Example: fracX 64 and fracY 0 give 192 × 256 = 49152 to
        // square 1 and 64 × 256 = 16384 to square 2, with 0 for squares 3 and 4.
        color[0] += factor * palette[4 * index + 0];
        color[1] += factor * palette[4 * index + 1];
        color[2] += factor * palette[4 * index + 2];
        color[3] += factor * palette[4 * index + 3];

        // Square 2
        xx = pixelX + 1;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        index = GetIndex(xx, image.Height - yy - 1);

        factor = fracX * ((1 << 8) - fracY);

        color[0] += factor * palette[4 * index + 0];
        color[1] += factor * palette[4 * index + 1];
        color[2] += factor * palette[4 * index + 2];
        color[3] += factor * palette[4 * index + 3];

        // Square 3
        xx = pixelX;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        // Square 3 uses the next row; square 4 keeps this clamped yy.
        yy = pixelY + 1;
        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        index = GetIndex(xx, image.Height - yy - 1);

        factor = ((1 << 8) - fracX) * fracY;

        color[0] += factor * palette[4 * index + 0];
        color[1] += factor * palette[4 * index + 1];
        color[2] += factor * palette[4 * index + 2];
        color[3] += factor * palette[4 * index + 3];

        // Square 4
        xx = pixelX + 1;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        index = GetIndex(xx, image.Height - yy - 1);

        factor = fracX * fracY;

        color[0] += factor * palette[4 * index + 0];
        color[1] += factor * palette[4 * index + 1];
        color[2] += factor * palette[4 * index + 2];
        color[3] += factor * palette[4 * index + 3];


        // Drops the 16 fraction bits of each sum; alpha is scaled as (a × alpha + 255) >> 8 and
        // placed above channels 0, 1 and 2.
        span[offset] = 
            (((255 + ((color[3] >> 16) * alpha)) >> 8) << 24)
            + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8)
            + (color[2] >> 16);

        ++offset;

        interpolator = SpanInterpolator.Increment(interpolator);

        --length;
    } while(length > 0);
    }

    #endregion
}

/// <summary>
/// Represents a bilinear filter for 24-bit RGB images. 
/// </summary>
internal class SpanImageBilinearRgbFilter : SpanImageFilter
{
    #region constructors

    internal SpanImageBilinearRgbFilter(PdfVisualImage image,
        SpanInterpolator interpolator, byte alpha)
        : base(image, interpolator, alpha)
    {
        bytesPerPixel = 3;
    }

    #endregion

    #region methods

    /// <summary>
    /// Same bilinear scheme as the palette filter, but reads three bytes per pixel directly from
    /// the first strip.
    /// </summary>
    internal override void Generate(int[] span,
        int offset, int x, int y, int length)
    {
        interpolator.Begin(x + offsetX, y + offsetY, length);

        byte[] imageBuffer = (image.ImageStream as PdfImageStream).Strips[0];

        int imageWidth = image.Width;
        int imageHeight = image.Height;

        // Only three channels are summed; alpha comes from the alpha field.
        int[] color = new int[3];

    do
    {
        int j = 0;
        int i = 0;

        interpolator.Coordinates(ref j, ref i);

        j -= offsetXFxd;
        i -= offsetYFxd;

        int pixelX = j >> 8;
        int pixelY = i >> 8;

        color[0] = color[1] = color[2] = 1 << 15;

        int fracX = j & 255;
        int fracY = i & 255;

        // Convert to integer
        int xx = pixelX;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        int yy = pixelY;

        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        // Byte offset in bottom-up rows of width × 3 bytes. Example: height 10, width 4, yy 2 and
        // xx 1 give ((10 - 2 - 1) × 4 + 1) × 3 = 87.
        int data = ((image.Height - yy - 1) * imageWidth + xx) * bytesPerPixel;

        // Square 1
        int factor = ((1 << 8) - fracX) * ((1 << 8) - fracY);

        // Sample returns 0 for any byte outside the buffer, so a short strip contributes zero for
        // missing bytes instead of throwing.
        color[0] += factor * Sample(imageBuffer, data++);
        color[1] += factor * Sample(imageBuffer, data++);
        color[2] += factor * Sample(imageBuffer, data);

        // Square 2
        xx = pixelX + 1;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        data = ((image.Height - yy - 1) * imageWidth + xx) * bytesPerPixel;

        factor = fracX * ((1 << 8) - fracY);

        color[0] += factor * Sample(imageBuffer, data++);
        color[1] += factor * Sample(imageBuffer, data++);
        color[2] += factor * Sample(imageBuffer, data);

        // Square 3
        xx = pixelX;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        yy = pixelY + 1;

        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        data = ((image.Height - yy - 1) * imageWidth + xx) * bytesPerPixel;

        factor = ((1 << 8) - fracX) * fracY;

        color[0] += factor * Sample(imageBuffer, data++);
        color[1] += factor * Sample(imageBuffer, data++);
        color[2] += factor * Sample(imageBuffer, data);

        // Square 4
        xx = pixelX + 1;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        data = ((image.Height - yy - 1) * imageWidth + xx) * bytesPerPixel;

        factor = fracX * fracY;

        color[0] += factor * Sample(imageBuffer, data++);
        color[1] += factor * Sample(imageBuffer, data++);
        color[2] += factor * Sample(imageBuffer, data);

        // The top byte is the filter alpha unchanged; source bytes 0, 1 and 2 land in bits 16, 8
        // and 0.
        span[offset] =
            (alpha << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) + (color[2] >> 16);

        ++offset;

        interpolator = SpanInterpolator.Increment(interpolator);

            --length;
        } while(length > 0);

    }

    /// <summary>
    /// Bounds-checked byte read; out-of-range positions, including negative ones, yield 0.
    /// </summary>
    private static int Sample(byte[] buffer, int position)
    {
        return position >= 0 && position < buffer.Length ? buffer[position] : 0;
    }

    #endregion
}

/// <summary>
/// Represents an affine transformation mapping cartesian points into the canvas.
/// </summary>
internal class SpanInterpolator
{
    #region constants

    private const int SubpixelShift = 8;

    private const int SubpixelScale = 256;

    #endregion

    #region members

    /// <summary>
    /// Mapping from destination to source; Begin and Resynchronize apply it with TransformPoint.
    /// </summary>
    private PdfMatrix matrix;

    /// <summary>
    /// Per-axis stepping state for the current span in 8.8 fixed point; Coordinates reads its
    /// BatchBuildForm, and Increment replaces it with BookmarkCollection.Build.
    /// </summary>
    private BookmarkCollection interpolatorX;

    private BookmarkCollection interpolatorY;

    #endregion

    #region constructor

    internal SpanInterpolator(PdfMatrix matrix)
    {
        this.matrix = matrix;
    }

    private SpanInterpolator(PdfMatrix matrix, double x, double y, int length)
        : this(matrix)
    {
        Begin(x, y, length);
    }

    #endregion

    #region properties

    /// <summary>
    /// The resample filter's Prepare reads its XScale and YScale.
    /// </summary>
    internal PdfMatrix Transformer
    {
        get { return matrix; }
    }

    #endregion

    #region methods

    /// <summary>
    /// Transforms the span start and the point length pixels to its right, rounds both to 8.8 fixed
    /// point, and builds one stepping object per axis from the start value, end value and length.
    /// Example: if TransformPoint leaves points unchanged, x 10.5 with length 4 gives X values 2688
    /// and 3712.
    /// </summary>
    internal void Begin(double x, double y, int length)
    {
        double tx = x;
        double ty = y;

        matrix.TransformPoint(ref tx, ref ty);

        // Adding 0.5 before the int cast rounds non-negative values to nearest; the cast truncates
        // toward zero, so negative values round differently.
        int ix = (int)((tx * 256.0) + 0.5);
        int iy = (int)((ty * 256.0) + 0.5);

        tx = x + length;
        ty = y;

        matrix.TransformPoint(ref tx, ref ty);

        int ixInc = (int)((tx * 256.0) + 0.5);
        int iyInc = (int)((ty * 256.0) + 0.5);

        interpolatorX = new BookmarkCollection(ix, ixInc, length);
        interpolatorY = new BookmarkCollection(iy, iyInc, length);
    }

    /// <summary>
    /// Keeps each axis's current value and builds new stepping objects toward a freshly transformed
    /// end point over the next length pixels; x and y are value parameters, so the caller's
    /// variables are untouched.
    /// </summary>
    internal void Resynchronize(double x, double y, int length)
    {
        matrix.TransformPoint(ref x, ref y);

        interpolatorX = new BookmarkCollection(interpolatorX.BatchBuildForm,
            (int)(x * 256.0 + 0.5), length);

        interpolatorY = new BookmarkCollection(interpolatorY.BatchBuildForm,
            (int)(y * 256.0 + 0.5), length);
    }

    /// <summary>
    /// Static but mutating: it advances both axes in place and returns the same instance.
    /// </summary>
    public static SpanInterpolator Increment(SpanInterpolator interpolator)
    {
        interpolator.interpolatorX = BookmarkCollection.Build(interpolator.interpolatorX);
        interpolator.interpolatorY = BookmarkCollection.Build(interpolator.interpolatorY);
        return interpolator;
    }

    /// <summary>
    /// Writes the current fixed-point source position; callers shift by 8 for the whole pixel and
    /// mask with 255 for the fraction.
    /// </summary>
    internal void Coordinates(ref int x, ref int y)
    {
        x = interpolatorX.BatchBuildForm;
        y = interpolatorY.BatchBuildForm;
    }

    #endregion

}

/// <summary>
/// Represents a nearest neighbour filter for 1/2/4-bit indexed images. 
/// </summary>
internal class SpanImageNearestIndexed124Filter : SpanImageNearestPaletteFilter
{
    #region members

    /// <summary>
    /// Mask for one index: 1, 3 or 15 for 1, 2 or 4 bits.
    /// </summary>
    private int mask;

    private int pixelsPerByte;

    /// <summary>
    /// Bytes per packed row, rounded up: width 10 at 1 bit gives (10 + 7) / 8 = 2.
    /// </summary>
    private int stride;

    private int bitsPerComponent;

    #endregion

    #region constructors

    internal SpanImageNearestIndexed124Filter(PdfVisualImage image,
        SpanInterpolator interpolator, byte[] palette, byte alpha)
        : base(image, interpolator, palette, alpha)
    {
        bytesPerPixel = 1;
        bitsPerComponent = image.BitsPerComponent;
        // Indices per byte: 8, 4 or 2 for 1, 2 or 4 bits; a BitsPerComponent of 0 makes this throw
        // DivideByZeroException.
        pixelsPerByte = 8 / bitsPerComponent;

        switch (bitsPerComponent)
        {
            case 1:
                {
                    mask = 1;
                    stride = (image.Width + 7) / 8;
                    break;
                }
            case 2:
                {
                    mask = 3;
                    stride = (image.Width + 3) / 4;
                    break;
                }
            case 4:
                {
                    mask = 15;
                    stride = (image.Width + 1) / 2;
                    break;
                }
            default:
                {
                    mask = 255;
                    break;
                }
        }
    }
    #endregion

    #region methods

    /// <summary>
    /// Indices are packed from the high bits down. Example with 2 bits: x 5 reads byte y × stride +
    /// 1 and shifts by (3 - 1) × 2 = 4, returning (b &gt;&gt; 4) &amp; 3. Byte positions outside
    /// the strip return 0.
    /// </summary>
    internal override int GetIndex(int x, int y)
    {
        byte[] strip = (image.ImageStream as PdfImageStream).Strips[0];
        int position = y * stride + x / pixelsPerByte;
        if (position < 0 || position >= strip.Length)
            return 0;

        byte imageBuffer = strip[position];

        int shift = ((pixelsPerByte - 1) - x % pixelsPerByte) * bitsPerComponent;

        return (imageBuffer >> shift) & mask;
    }

    #endregion
}

/// <summary>
/// Represents a nearest neighbour filter for 8-bit indexed images.
/// </summary>
internal class SpanImageNearestIndexed8Filter : SpanImageNearestPaletteFilter
{
    #region constructors

    /// <summary>
    /// Uses the image's own palette with one 8-bit index per pixel.
    /// </summary>
    internal SpanImageNearestIndexed8Filter(PdfVisualImage image,
        SpanInterpolator interpolator, byte alpha)
        : base(image, interpolator, image.Palette, alpha)
    {
        bytesPerPixel = 1;
    }

    #endregion

    #region methods

    /// <summary>
    /// Same lookup as the bilinear 8-bit filter: the byte at y × Width + x, or 0 when it lies
    /// outside the strip.
    /// </summary>
    internal override int GetIndex(int x, int y)
    {
        byte[] strip = (image.ImageStream as PdfImageStream).Strips[0];
        int position = y * image.Width + x;
        return position >= 0 && position < strip.Length ? strip[position] : 0;
    }

    #endregion
}

/// <summary>
/// Represents a nearest neighbour filter for palette based images. 
/// </summary>
internal class SpanImageNearestPaletteFilter : SpanImageFilter
{
    #region members

    private byte[] palette;

    #endregion

    #region constructors

    internal SpanImageNearestPaletteFilter(PdfVisualImage image,
        SpanInterpolator interpolator, byte[] palette, byte alpha)
        : base(image, interpolator, alpha)
    {
        bytesPerPixel = 1;
        this.palette = palette;
        if (palette != null && palette.Length < 256 * 4)
        {
            this.palette = new byte[256 * 4];
            Array.Copy(palette, this.palette, palette.Length);
        }
    }

    #endregion

    #region methods

    internal virtual int GetIndex(int x, int y)
    {
        return 0;
    }

    /// <summary>
    /// Picks the one source pixel containing each transformed position and writes its palette
    /// colour; unlike the bilinear filters, no half pixel is subtracted.
    /// </summary>
    internal override void Generate(int[] span, int offset, int x, int y, int length)
    {
        interpolator.Begin(x + offsetX, y + offsetY, length);

        int imageWidth = image.Width;
        int imageHeight = image.Height;
    do
    {
        int index;

        int j = 0;
        int i = 0;

        interpolator.Coordinates(ref j, ref i);

        // The arithmetic shift floors, so fixed -128 becomes pixel -1 before the clamp below sets
        // it to 0.
        int pixelX = j >> 8;
        int pixelY = i >> 8;

        int xx = pixelX;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        int yy = pixelY;

        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        index = GetIndex(xx, image.Height - yy - 1);

        // Palette byte 3 becomes alpha as stored; the alpha field is not applied here.
        span[offset] = (palette[4 * index + 3] << 24)
            + (palette[4 * index + 0] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];

        ++offset;

        interpolator = SpanInterpolator.Increment(interpolator);

        --length;
        } while(length > 0);

    }

    #endregion
}

/// <summary>
/// Represents a nearest neighbour filter for 32-bit RGBA images.
/// </summary>
internal class SpanImageNearestRgbaFilter : SpanImageFilter
{
    #region constructors

    internal SpanImageNearestRgbaFilter(PdfVisualImage image,
        SpanInterpolator interpolator, byte alpha)
        : base(image, interpolator, alpha)
    {
        bytesPerPixel = 4;
    }

    #endregion

    #region methods

    internal override void Generate(int[] span,
        int offset, int x, int y, int length)
    {
        interpolator.Begin(x + offsetX, y + offsetY, length);

        byte[] imageBuffer = (image.ImageStream as PdfImageStream).Strips[0];

        int imageWidth = image.Width;
        int imageHeight = image.Height;
    do
    {
        int j = 0;
        int i = 0;

        interpolator.Coordinates(ref j, ref i);

        int pixelX = j >> 8;
        int pixelY = i >> 8;

        int xx = pixelX;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        int yy = pixelY;

        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        // Four bytes per pixel in bottom-up rows.
        int data = ((image.Height - yy - 1) * imageWidth + xx) * bytesPerPixel;

        // A pixel that does not fit wholly inside the buffer yields 0, fully transparent black.
        // Otherwise byte 3 becomes alpha and bytes 0 to 2 fill bits 16, 8 and 0, without the alpha
        // field.
        span[offset] = data >= 0 && data + bytesPerPixel <= imageBuffer.Length
            ? imageBuffer[data + 3] << 24 | imageBuffer[data] << 16 | imageBuffer[data + 1] << 8 | imageBuffer[data + 2]
            : 0;

        ++offset;

        interpolator = SpanInterpolator.Increment(interpolator);

        --length;
      } while(length > 0);
    }

    #endregion
}

/// <summary>
/// Represents a nearest neighbour filter for 24-bit RGB images.
/// </summary>
internal class SpanImageNearestRgbFilter : SpanImageFilter
{
    #region constructors

    internal SpanImageNearestRgbFilter(PdfVisualImage image,
        SpanInterpolator interpolator, byte alpha)
        : base(image, interpolator, alpha)
    {
        bytesPerPixel = 3;
    }

    #endregion

    #region methods

    internal override void Generate(int[] span,
        int offset, int x, int y, int length)
    {
        interpolator.Begin(x + offsetX, y + offsetY, length);

        byte[] imageBuffer = (image.ImageStream as PdfImageStream).Strips[0];

        int imageWidth = image.Width;
        int imageHeight = image.Height;
    do
    {
        int j = 0;
        int i = 0;

        interpolator.Coordinates(ref j, ref i);

        int pixelX = j >> 8;
        int pixelY = i >> 8;

        int xx = pixelX;
        if (xx < 0)
        {
            xx = 0;
        }
        if (xx >= imageWidth)
        {
            xx = imageWidth - 1;
        }

        int yy = pixelY;

        if (yy < 0)
        {
            yy = 0;
        }
        if (yy >= imageHeight)
        {
            yy = imageHeight - 1;
        }

        int data = ((image.Height - yy - 1) * imageWidth + xx) * bytesPerPixel;

        // The top byte is the filter alpha; a pixel outside the buffer keeps that alpha with zero
        // colour.
        span[offset] = data >= 0 && data + bytesPerPixel <= imageBuffer.Length
            ? (alpha << 24) + (imageBuffer[data] << 16) + (imageBuffer[data + 1] << 8) + imageBuffer[data + 2]
            : alpha << 24;

        ++offset;

        interpolator = SpanInterpolator.Increment(interpolator);

        --length;
    } while(length > 0);
    }

    #endregion
}

/// <summary>
/// Represents a resampling filter for 8-bit indexed images. 
/// </summary>
internal class SpanImageResampleIndexed8Filter : SpanImageResamplePaletteFilter
{
    #region constructors

    /// <summary>
    /// Uses the image's palette and the given kernel.
    /// </summary>
    internal SpanImageResampleIndexed8Filter(PdfVisualImage image,
        SpanInterpolator interpolator, ProcessOptions kernel, byte alpha)
        : base(image, interpolator, kernel, image.Palette, alpha)
    {
        bytesPerPixel = 1;
    }

    #endregion

    #region methods

    /// <summary>
    /// Clamps x and y into the image first, so kernel windows that reach past the edges repeat
    /// border pixels; then reads the cached strip byte at y × Width + x, or 0 beyond the strip.
    /// </summary>
    internal override int GetIndex(int x, int y)
    {
        if (x < 0)
        {
            x = 0;
        }
        if (x >= imageWidth)
        {
            x = imageWidth - 1;
        }

        if (y < 0)
        {
            y = 0;
        }
        if (y >= imageHeight)
        {
            y = imageHeight - 1;
        }

        int position = y * image.Width + x;
        return position >= 0 && position < imageData.Length ? imageData[position] : 0;
    }

    #endregion
}

/// <summary>
/// Represents a vertex with its distance to another vertex. 
/// </summary>
internal class VertexDistance
{
    /// <summary>
    /// Distances at or below this count as zero length.
    /// </summary>
    internal const double Epsilon = 9.9999998245167E-15;

    internal double x;

    internal double y;

    internal double distance;

    internal VertexDistance(double x, double y)
    {
        this.x = x;
        this.y = y;
        distance = 0.0;
    }

    /// <summary>
    /// Stores the Euclidean distance to other in this vertex and returns whether it exceeds
    /// Epsilon. Example: (0, 0) to (3, 4) stores 5 and returns true; coincident points store 0 and
    /// return false.
    /// </summary>
    internal bool ComputeDistance(VertexDistance other)
    {
        double dX = other.x - x;
        double dY = other.y - y;
        distance = Math.Sqrt(dX * dX + dY * dY);
        return (distance > Epsilon);
    }
}

/// <summary>
/// Represents a reusable linked list of vertices. 
/// </summary>
internal class VertexList
{
    #region members

    /// <summary>
    /// Sentinel node with zero coordinates and command 0; vertices follow it through parentFilter
    /// links.
    /// </summary>
    private ProcessTree head;

    /// <summary>
    /// Last node written; AddVertex fills the node after it.
    /// </summary>
    private ProcessTree current;

    #endregion

    #region constructors

    internal VertexList()
    {
        Clear();
    }

    #endregion

    #region methods

    /// <summary>
    /// Reuses the node after current when one exists, overwriting its optionsCollection,
    /// currentMessage and firstId with x, y and command, and otherwise appends a new node; current
    /// then moves to it and it is returned. Nodes returned earlier are the same objects and change
    /// when a later pass overwrites them.
    /// </summary>
    internal ProcessTree AddVertex(double x, double y, int command)
    {
        ProcessTree data = current.parentFilter;

        if (data == null)
        {
            data = new ProcessTree(x, y, command);
            current.parentFilter = data;
        }
        else
        {
            data.optionsCollection = x;
            data.currentMessage = y;
            data.firstId = command;
        }

        current = current.parentFilter;

        return data;
    }

    /// <summary>
    /// Moves back to the sentinel without discarding nodes, so later AddVertex calls overwrite the
    /// existing chain in order; nodes past the last one written stay linked with their old values.
    /// </summary>
    internal void Rewind()
    {
        current = head;
    }

    /// <summary>
    /// Replaces the sentinel, dropping the whole chain so later AddVertex calls allocate new nodes.
    /// </summary>
    internal void Clear()
    {
        head = current = new ProcessTree(0.0, 0.0, 0);
    }

    #endregion
}

/// <summary>
/// Base for vertex generators; every method here does nothing, and GetVertex returns 0 without
/// changing x or y.
/// </summary>
internal class VertexGenerator
{
    public VertexGenerator() { }

    internal virtual void AddVertex(double x, double y, int command)
    {
    }

    internal virtual void Rewind(int pathId)
    {
    }

    internal virtual int GetVertex(ref double x, ref double y)
    {
        return 0;
    }

    internal virtual void RemoveAll()
    {
    }
}

/// <summary>
/// Base for vertex sources; GetVertex returns 0 without changing x or y, and Rewind does nothing.
/// </summary>
internal class VertexSource
{
    public VertexSource() { }

    internal virtual int GetVertex(ref double x, ref double y)
    {
        return 0;
    }

    internal virtual void Rewind(int pathId)
    {
    }
}
