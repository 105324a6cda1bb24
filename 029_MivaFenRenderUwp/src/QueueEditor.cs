/*
 * Fills spans of packed 32-bit ARGB pixels by sampling a PDF image through a transform matrix,
 * with one class per source pixel layout. DeviceDesigner turns a span start and length into
 * fixed-point source coordinates through the matrix. Each InsertCommand override reads those
 * coordinates per pixel, samples the image bytes and moves to the next pixel with Allocate. The
 * QueueEditor family weighs a filter window sized by ShowContext from the matrix scale, while
 * MenuItemDesigner and AspectProvider blend the four nearest pixels. ShowContext has to run before
 * a QueueEditor's InsertCommand, because the scale and step fields it sets are zero until then.
 * Optional mask contexts render a parallel span whose low byte replaces the output alpha.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp;

/// <summary>
/// Base for the filtered resamplers: holds the kernel source and the fixed-point scale and step
/// values that ShowContext derives from the matrix.
/// </summary>
internal class QueueEditor : ActivityContext
{
    /// <summary>
    /// Supplies the filter radius (ClearStub) and the signed weight table (SelectBitmap) that the
    /// filtered InsertCommand overrides index with 8.8 offsets.
    /// </summary>
    protected StubAttribute pathInstance;
    /// <summary>
    /// firstOptions and userDataAvailable hold the x and y scale in 8.8 fixed point, and
    /// childContainer and variable hold the reciprocal steps; all four stay zero until ShowContext
    /// runs.
    /// </summary>
    protected int firstOptions;
    protected int userDataAvailable;
    protected int childContainer;
    protected int variable;

    /// <summary>
    /// Upper bound for each axis scale and for their product; the constructor sets it to 200.
    /// </summary>
    double addressInitialized;
    /// <summary>
    /// Extra per-axis multipliers, both set to 1.0, which leaves the clamped scale as it is.
    /// </summary>
    double categoryCollection;
    double nextVersion;

    internal QueueEditor(PdfVisualImage versionID,
    DeviceDesigner lastData,
        StubAttribute colorInitialized,
        byte reasonHeader) : base(versionID, lastData, reasonHeader)
    {
        // Bytes per source pixel; derived constructors overwrite it with the width of their own
        // layout.
        this.userDataHandle = 1;
        this.categoryCollection = this.nextVersion = 1.0;
        this.addressInitialized = 200.0;

        this.pathInstance = colorInitialized;
    }

    internal override void ShowContext()
    {
        // Reads the scale from the matrix of the current interpolator, so replacing SearchDrive
        // before this call changes the result.
        double xscale = this.nodeCollection.RebuildActivity.XScale;
        double yscale = this.nodeCollection.RebuildActivity.YScale;



        // Caps the combined scale: for 20 by 20 the area 400 exceeds 200, and each axis becomes 20
        // * 200 / 400 = 10.
        if ((xscale * yscale) > this.addressInitialized)
        {
            double area = xscale * yscale;
            xscale = xscale * this.addressInitialized / area;
            yscale = yscale * this.addressInitialized / area;
        }


        // Keeps each axis within 1 to 200, so the reciprocal step computed below never exceeds
        // 256.
        if (xscale < 1.0)
            xscale = 1.0;
        if (yscale < 1.0)
            yscale = 1.0;
        if (xscale > this.addressInitialized)
            xscale = this.addressInitialized;
        if (yscale > this.addressInitialized)
            yscale = this.addressInitialized;

        // Applies the per-axis multipliers, then clamps again because a multiplier could bring a
        // value under 1.
        xscale *= this.categoryCollection;
        yscale *= this.nextVersion;

        if (xscale < 1.0)
            xscale = 1.0;
        if (yscale < 1.0)
            yscale = 1.0;


        // Converts to 8.8 fixed point with rounding: a scale of 2.0 gives firstOptions 512 and
        // childContainer (1 / 2) * 256 = 128, so the kernel index advances half as fast and the
        // window spans twice as many source pixels.
        this.firstOptions = (int)(xscale * 256.0 + 0.5);
        this.childContainer = (int)((1.0 / xscale) * 256.0 + 0.5);

        this.userDataAvailable = (int)(yscale * 256.0 + 0.5);
        this.variable = (int)((1.0 / yscale) * 256.0 + 0.5);
    }

}
/// <summary>
/// Filtered resampler for indexed images: SplitAssistant, which returns 0 here, turns a source
/// coordinate into a palette index, and the palette supplies four bytes for that index.
/// </summary>
internal class OutlineContext : QueueEditor
{
    /// <summary>
    /// Right shift applied to the product of two kernel weights, giving each sample's weight on the
    /// scale that the 8192 rounding term assumes.
    /// </summary>
    protected int handlerCollection = 14;


    /// <summary>
    /// First strip of the image stream; stored here, but the sampling loop reads pixels only
    /// through SplitAssistant.
    /// </summary>
    protected byte[] childUri;
    protected int wrapperToken;
    protected int uriInstance;

    /// <summary>
    /// Palette bytes, four per entry; entry n starts at n * 4, and its bytes become red, green,
    /// blue and alpha of the output in that order.
    /// </summary>
    protected byte[] timerToken;

    internal OutlineContext(PdfVisualImage versionID,
     DeviceDesigner lastData,
        StubAttribute colorInitialized,
        byte[] reasonHeader, byte currentData) :
        base(versionID, lastData, colorInitialized, currentData)
    {
        this.userDataHandle = 1;
        this.timerToken = reasonHeader;

        this.wrapperToken = versionID.Width;
        // Image height is used to flip rows: source row sy is read from stored row uriInstance -
        // sy - 1.
        this.uriInstance = versionID.Height;
        this.childUri = (versionID.ImageStream as PdfImageStream).Strips[0];
    }

    /// <summary>
    /// Default returns index 0 for every coordinate; overrides decode the real index from the image
    /// bytes. Coordinates arrive unclamped and already row-flipped.
    /// </summary>
    internal virtual int SplitAssistant(int versionID, int lastData)
    {
        return 0;
    }


    internal virtual void SortWindow(int versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData)
    {

    }

    /// <summary>
    /// Writes currentData packed ARGB pixels into versionID starting at index lastData, for the
    /// span that begins at pixel (colorInitialized, reasonHeader).
    /// </summary>
    internal override void InsertCommand(int[] versionID, int lastData, int colorInitialized, int reasonHeader, int currentData)
    {
        // Adding 0.5 samples at pixel centres; the interpolator is then read once and stepped once
        // per output pixel.
        this.nodeCollection.RegisterView(colorInitialized + currentCaption, reasonHeader + currentGenerator, currentData);

        int[] sumc = new int[4];
        int p = 0;

        // unit is the kernel extent in 8.8 form: radius 2 gives 512, and the inner loops stop once
        // the kernel index reaches it.
        uint radius = pathInstance.ClearStub;
        int unit = (int)radius << 8;
        // Half the filter window in source 8.8 units; subtracting it from the sample position,
        // after adding 128, gives the window's top-left corner.
        int w = ((int)radius * this.firstOptions) >> 1;
        int h = ((int)radius * this.userDataAvailable) >> 1;
        short[] imask = pathInstance.SelectBitmap;

        do
        {
            // Overwrites the span start arguments with the interpolated source position for this
            // output pixel.
            this.nodeCollection.RemoveProject(ref colorInitialized, ref reasonHeader);
            colorInitialized += this.reason - w;
            reasonHeader += this.messageInstance - h;

            // Each channel starts at 8192, half of 1 << 14, as a rounding term ahead of the
            // weighted sum.
            sumc[0] = sumc[1] = sumc[2] = sumc[3] = 8192;

            // The integer part picks the first source row, and the fraction sets the first kernel
            // index: a fraction of 0 with step 256 gives (255 * 256) >> 8 = 255.
            int oy = reasonHeader >> 8;
            int fy_256 = ((255 - (reasonHeader & 255)) * this.variable) >> 8;

            int ssum = 0;
            int ox = colorInitialized >> 8;
            int fx_256 = ((255 - (colorInitialized & 255)) * this.childContainer) >> 8;


            // Rows and columns are not clamped here, so SplitAssistant overrides receive whatever
            // positions the window reaches.
            p = this.SplitAssistant(ox, this.uriInstance - oy - 1);

            int sx = ox, sy = oy;
            while (true)
            {
                while (true)
                {
                    // Separable weight from the row and column kernel entries; ssum collects the
                    // weights so the division below normalises the sum.
                    int msk = (imask[fy_256] * imask[fx_256] + 8192) >> this.handlerCollection;
                    sumc[0] += this.timerToken[p * 4] * msk;
                    sumc[1] += this.timerToken[p * 4 + 1] * msk;
                    sumc[2] += this.timerToken[p * 4 + 2] * msk;
                    sumc[3] += this.timerToken[p * 4 + 3] * msk;
                    ssum += msk;

                    // With radius 2 (unit 512) and step 128 at scale 2, the index takes 127, 255,
                    // 383 and 511, so four columns are sampled before it reaches 639 and stops.
                    fx_256 += this.childContainer;
                    if (fx_256 >= unit)
                        break;
                    ++sx;
                    p = this.SplitAssistant(sx, this.uriInstance - sy - 1);
                }

                fy_256 += this.variable;
                if (fy_256 >= unit)
                    break;
                // The next row restarts at the window's first column and recomputes the same
                // starting column index.
                sx = ox;
                fx_256 = ((255 - (colorInitialized & 255)) * this.childContainer) >> 8;
                ++sy;
                p = this.SplitAssistant(sx, this.uriInstance - sy - 1);
            }
            // Normalises by the weight total; a window whose weights sum to zero raises
            // DivideByZeroException here.
            sumc[0] /= ssum;
            sumc[1] /= ssum;
            sumc[2] /= ssum;
            sumc[3] /= ssum;

            // Kernel entries are signed shorts, so sums can fall below zero; each channel is
            // clamped to 0 to 255 before packing.
            if (sumc[0] < 0) sumc[0] = 0;
            if (sumc[1] < 0) sumc[1] = 0;
            if (sumc[2] < 0) sumc[2] = 0;
            if (sumc[3] < 0) sumc[3] = 0;

            if (sumc[3] > (byte)255)
                sumc[3] = (byte)255;
            // Scales alpha by the opacity: alpha 255 with opacity 128 gives (32640 + 255) >> 8 =
            // 128.
            sumc[3] = (sumc[3] * this.propStoreCount + (byte)255) >> 8;

            if (sumc[0] > (byte)255)
                sumc[0] = (byte)255;
            if (sumc[1] > (byte)255)
                sumc[1] = (byte)255;
            if (sumc[2] > (byte)255)
                sumc[2] = (byte)255;

            // Packs alpha and then the first, second and third palette bytes into bits 24, 16, 8
            // and 0.
            versionID[lastData] = (sumc[3] << 24) + (sumc[0] << 16) + (sumc[1] << 8) + sumc[2];
            ++lastData;
            // Steps both coordinate axes to the next output pixel; Allocate returns the same
            // instance.
            this.nodeCollection = DeviceDesigner.Allocate(this.nodeCollection);
            // The do/while writes at least one pixel even when currentData is zero.
            --currentData;
        } while (currentData > 0);
    }
}
/// <summary>
/// Filtered resampler for images with four bytes per pixel, read directly, with edge pixels
/// repeated outside the image and an optional mask context whose output replaces alpha.
/// </summary>
internal class ActivatorEditor : QueueEditor
{
    /// <summary>
    /// Mask context; when set, the low byte of its span becomes the alpha of each output pixel.
    /// </summary>
    private ActivityContext activeNode;


    protected int handlerCollection = 14;


    protected byte[] childUri;
    protected int wrapperToken;
    protected int uriInstance;

    internal ActivatorEditor(PdfVisualImage versionID,
        DeviceDesigner lastData,
        StubAttribute colorInitialized,
        byte reasonHeader, ActivityContext currentData) : base(versionID, lastData, colorInitialized, reasonHeader)
    {
        this.userDataHandle = 4;
        this.wrapperToken = versionID.Width;
        this.uriInstance = versionID.Height;
        this.activeNode = currentData;
        this.childUri = (versionID.ImageStream as PdfImageStream).Strips[0];
    }

    internal override void InsertCommand(int[] versionID, int lastData, int colorInitialized, int reasonHeader, int currentData)
    {
        this.nodeCollection.RegisterView(colorInitialized + currentCaption, reasonHeader + currentGenerator, currentData);

        int[] sumc = new int[4];
        int p = 0;


        // ret keeps the span's first output index for the mask pass after the loop, since lastData
        // advances per pixel.
        int ret = lastData;
        uint radius = pathInstance.ClearStub;
        int unit = (int)radius << 8;
        int w = ((int)radius * this.firstOptions) >> 1;
        int h = ((int)radius * this.userDataAvailable) >> 1;
        short[] imask = pathInstance.SelectBitmap;

        // The mask is rendered first, into its own buffer of the same length and from the same
        // span start, through its own InsertCommand.
        int[] colors = new int[currentData];
        if (this.activeNode != null)
            this.activeNode.InsertCommand(colors, 0, colorInitialized, reasonHeader, currentData);

        do
        {
            this.nodeCollection.RemoveProject(ref colorInitialized, ref reasonHeader);
            colorInitialized += this.reason - w;
            reasonHeader += this.messageInstance - h;

            sumc[0] = sumc[1] = sumc[2] = sumc[3] = 8192;

            int oy = reasonHeader >> 8;
            int fy_256 = ((255 - (reasonHeader & 255)) * this.variable) >> 8;

            int ssum = 0;
            int ox = colorInitialized >> 8;
            int fx_256 = ((255 - (colorInitialized & 255)) * this.childContainer) >> 8;

            int sx = ox, sy = oy;
            while (true)
            {
                // Rows outside the image repeat the nearest edge row, and columns do the same
                // below, so the window may extend past the borders.
                int cy = sy;
                if (cy < 0)
                    cy = 0;
                else if (cy >= this.uriInstance)
                    cy = this.uriInstance - 1;

                while (true)
                {
                    int cx = sx;
                    if (cx < 0)
                        cx = 0;
                    else if (cx >= this.wrapperToken)
                        cx = this.wrapperToken - 1;

                    // Row-major byte offset with the row flipped: for width 10, height 5, cx 3, cy
                    // 0 and 4 bytes per pixel, p = ((5 - 0 - 1) * 10 + 3) * 4 = 172.
                    p = ((this.uriInstance - cy - 1) * this.wrapperToken + cx) * this.userDataHandle;
                    int msk = (imask[fy_256] * imask[fx_256] + 8192) >> this.handlerCollection;
                    sumc[0] += this.childUri[p] * msk;
                    sumc[1] += this.childUri[p + 1] * msk;
                    sumc[2] += this.childUri[p + 2] * msk;
                    sumc[3] += this.childUri[p + 3] * msk;
                    ssum += msk;

                    fx_256 += this.childContainer;
                    if (fx_256 >= unit)
                        break;
                    ++sx;
                }

                fy_256 += this.variable;
                if (fy_256 >= unit)
                    break;
                sx = ox;
                fx_256 = ((255 - (colorInitialized & 255)) * this.childContainer) >> 8;
                ++sy;
            }
            sumc[0] /= ssum;
            sumc[1] /= ssum;
            sumc[2] /= ssum;
            sumc[3] /= ssum;

            if (sumc[0] < 0) sumc[0] = 0;
            if (sumc[1] < 0) sumc[1] = 0;
            if (sumc[2] < 0) sumc[2] = 0;
            if (sumc[3] < 0) sumc[3] = 0;
            if (sumc[3] > (byte)255)
                sumc[3] = (byte)255;

            if (sumc[0] > (byte)255)
                sumc[0] = (byte)255;
            if (sumc[1] > (byte)255)
                sumc[1] = (byte)255;
            if (sumc[2] > (byte)255)
                sumc[2] = (byte)255;

            // Alpha is clamped, then scaled by opacity as it is packed; the mask pass below may
            // replace it.
            versionID[lastData] = ((((sumc[3] * this.propStoreCount + (byte)255) >> 8) << 24) +
                (sumc[0] << 16) + (sumc[1] << 8) + sumc[2]);
            ++lastData;
            this.nodeCollection = DeviceDesigner.Allocate(this.nodeCollection);
            --currentData;
        } while (currentData > 0);

        if (this.activeNode != null)
        {
            for (int ii = 0; ii < colors.Length; ii++)
            {
                // Keeps the low 24 colour bits and swaps in the mask's low byte scaled by opacity:
                // mask 200 with opacity 255 gives (51000 + 255) >> 8 = 200.
                versionID[ret + ii] = (versionID[ret + ii] & 0x00FFFFFF) + (((colors[ii] & 0xFF) * this.propStoreCount + (byte)255) >> 8 << 24);
            }
        }


    }

}
/// <summary>
/// Filtered resampler for images with three bytes per pixel, with edge rows and columns repeated
/// and an alpha set by the opacity alone.
/// </summary>
internal class BuilderOptions : QueueEditor
{
    protected int handlerCollection = 14;


    protected byte[] childUri;
    protected int wrapperToken;
    protected int uriInstance;


    internal BuilderOptions(PdfVisualImage versionID,
DeviceDesigner lastData,
        StubAttribute colorInitialized,
        byte reasonHeader) :
        base(versionID, lastData, colorInitialized, reasonHeader)
    {
        this.userDataHandle = 3;
        this.wrapperToken = versionID.Width;
        this.uriInstance = versionID.Height;

        this.childUri = (versionID.ImageStream as PdfImageStream).Strips[0];
    }

    internal override void InsertCommand(int[] versionID, int lastData, int colorInitialized, int reasonHeader, int currentData)
    {
        this.nodeCollection.RegisterView(colorInitialized + currentCaption, reasonHeader + currentGenerator, currentData);

        // Three channels only, because the source has no alpha bytes.
        int[] sumc = new int[3];
        int p = 0;

        uint radius = pathInstance.ClearStub;
        int unit = (int)radius << 8;
        int w = ((int)radius * this.firstOptions) >> 1;
        int h = ((int)radius * this.userDataAvailable) >> 1;
        short[] imask = pathInstance.SelectBitmap;

        do
        {
            this.nodeCollection.RemoveProject(ref colorInitialized, ref reasonHeader);
            colorInitialized += this.reason - w;
            reasonHeader += this.messageInstance - h;

            sumc[0] = sumc[1] = sumc[2] = 8192;

            int oy = reasonHeader >> 8;
            int fy_256 = ((255 - (reasonHeader & 255)) * this.variable) >> 8;

            int ssum = 0;
            int ox = colorInitialized >> 8;
            int fx_256 = ((255 - (colorInitialized & 255)) * this.childContainer) >> 8;
            int sx = ox, sy = oy;
            while (true)
            {
                int cy = sy;
                if (cy < 0)
                    cy = 0;
                else if (cy >= this.uriInstance)
                    cy = this.uriInstance - 1;

                while (true)
                {
                    int cx = sx;
                    if (cx < 0)
                        cx = 0;
                    else if (cx >= this.wrapperToken)
                        cx = this.wrapperToken - 1;

                    // Same flipped row-major offset as above, with 3 bytes per pixel.
                    p = ((this.uriInstance - cy - 1) * this.wrapperToken + cx) * this.userDataHandle;
                    int msk = (imask[fy_256] * imask[fx_256] + 8192) >> this.handlerCollection;
                    sumc[0] += this.childUri[p] * msk;
                    sumc[1] += this.childUri[p + 1] * msk;
                    sumc[2] += this.childUri[p + 2] * msk;
                    ssum += msk;

                    fx_256 += this.childContainer;
                    if (fx_256 >= unit)
                        break;
                    ++sx;
                }

                fy_256 += this.variable;
                if (fy_256 >= unit)
                    break;
                sx = ox;
                fx_256 = ((255 - (colorInitialized & 255)) * this.childContainer) >> 8;
                ++sy;
            }
            sumc[0] /= ssum;
            sumc[1] /= ssum;
            sumc[2] /= ssum;

            if (sumc[0] < 0) sumc[0] = 0;
            if (sumc[1] < 0) sumc[1] = 0;
            if (sumc[2] < 0) sumc[2] = 0;

            if (sumc[0] > (byte)255)
                sumc[0] = (byte)255;
            if (sumc[1] > (byte)255)
                sumc[1] = (byte)255;
            if (sumc[2] > (byte)255)
                sumc[2] = (byte)255;

            // Alpha is full coverage scaled by opacity: opacity 255 gives (65025 + 255) >> 8 =
            // 255, and opacity 0 gives 255 >> 8 = 0.
            versionID[lastData] = ((((255 * this.propStoreCount + (byte)255) >> 8) << 24) +
                (sumc[0] << 16) + (sumc[1] << 8) + sumc[2]);
            ++lastData;
            this.nodeCollection = DeviceDesigner.Allocate(this.nodeCollection);
            --currentData;
        } while (currentData > 0);
    }
}
/// <summary>
/// Shared state for every span generator: the source image, the coordinate interpolator, the
/// half-pixel offsets, bytes per pixel and opacity. The base ShowContext and InsertCommand do
/// nothing.
/// </summary>
internal class ActivityContext
{
    /// <summary>
    /// 256, 8 and 255 are the scale, shift and fraction mask of the 8.8 fixed-point coordinates
    /// used throughout.
    /// </summary>
    protected const int syncObjectInitialized = 256;
    protected const int linePosition = 8;
    protected const int childPropStore = 255;


    protected DeviceDesigner nodeCollection;
    protected PdfVisualImage idCount;



    /// <summary>
    /// Half a source pixel in 8.8 form, added to or subtracted from interpolated positions.
    /// </summary>
    protected int reason;
    protected int messageInstance;
    /// <summary>
    /// Added to the span start before RegisterView, so sampling happens at pixel centres.
    /// </summary>
    protected double currentCaption;
    protected double currentGenerator;
    /// <summary>
    /// Bytes per source pixel, used as the multiplier in row-major offsets.
    /// </summary>
    protected int userDataHandle;
    /// <summary>
    /// 透明度
    /// </summary>
    protected byte propStoreCount;

    internal ActivityContext(PdfVisualImage versionID, DeviceDesigner lastData, byte colorInitialized)
    {
        this.idCount = versionID;
        this.nodeCollection = lastData;
        this.propStoreCount = colorInitialized;
        this.currentCaption = this.currentGenerator = 0.5;
        this.reason = this.messageInstance = 128;
    }

    /// <summary>
    /// Exposes the interpolator so callers can swap it; InsertCommand reassigns it from Allocate on
    /// each pixel.
    /// </summary>
    internal DeviceDesigner SearchDrive { get => nodeCollection; set => nodeCollection = value; }
    internal PdfVisualImage CheckIcon => idCount;

    internal virtual void ShowContext()
    {

    }

    internal virtual void InsertCommand(int[] versionID, int lastData, int colorInitialized, int reasonHeader, int currentData)
    {

    }
}
/// <summary>
/// Unpacks 1, 2, 4 or 8 bits per index from packed rows and returns the palette index at a
/// coordinate.
/// </summary>
internal class AssemblyOptions : AssistantTable
{
    /// <summary>
    /// versionID masks one value, lastData counts values per byte, colorInitialized is the row
    /// length in bytes and currentData is the bit depth.
    /// </summary>
    private int versionID;

    private int lastData;

    private int colorInitialized;
    private int currentData;
    internal AssemblyOptions(PdfVisualImage versionID,
        DeviceDesigner lastData,
        byte[] colorInitialized, byte reasonHeader) :
        base(versionID, lastData, colorInitialized, reasonHeader)
    {
        this.userDataHandle = 1;
        this.currentData = versionID.BitsPerComponent;


        // 每个Byte对象存储的位图数量
        this.lastData = 8 / this.currentData;
        // Rows are padded to whole bytes: width 10 at 2 bits needs (10 + 3) / 4 = 3 bytes. Any
        // depth other than 1, 2 or 4 falls to the default and is read as one byte per value.
        switch (this.currentData)
        {
            case 1:
                this.versionID = 0x01;
                this.colorInitialized = (versionID.Width + 7) / 8;
                break;
            case 2:
                this.versionID = 0x03;
                this.colorInitialized = (versionID.Width + 3) / 4;
                break;
            case 4:
                this.versionID = 0x0F;
                this.colorInitialized = (versionID.Width + 1) / 2;
                break;
            default:
                this.versionID = 0xFF;
                this.colorInitialized = versionID.Width;
                break;
        }
    }

    /// <summary>
    /// Finds the byte in row lastData that holds column versionID, with the leftmost pixel in the
    /// high bits. At 2 bits, column 5 lies in byte 1 at slot 1, so pos = (4 - 1 - 1) * 2 = 4 and
    /// the result is (s[idx] &gt;&gt; 4) &amp; 3.
    /// </summary>
    internal override int SplitAssistant(int versionID, int lastData)
    {
        byte[] s = (idCount.ImageStream as PdfImageStream).Strips[0];
        int idx = lastData * this.colorInitialized + versionID / this.lastData;
        int p = versionID % this.lastData;

        int pos = (this.lastData - 1 - p) * this.currentData;
        return (s[idx] >> pos) & this.versionID;
    }
}
/// <summary>
/// Index lookup for images with one byte per value and rows Width bytes long; the image's palette
/// is passed to the base.
/// </summary>
internal class ServerCollection : AssistantTable
{
    internal ServerCollection(PdfVisualImage versionID,
        DeviceDesigner lastData,
        byte colorInitialized) :
        base(versionID, lastData, versionID.Palette, colorInitialized)
    {
        this.userDataHandle = 1;
    }

    /// <summary>
    /// Reads the byte directly; coordinates are not clamped here.
    /// </summary>
    internal override int SplitAssistant(int versionID, int lastData)
    {
        return (idCount.ImageStream as PdfImageStream).Strips[0][lastData * idCount.Width + versionID];
    }
}

/// <summary>
/// Bilinear sampler for images with four bytes per pixel: each output pixel blends the 2 by 2
/// source block around the sample point, then an optional mask replaces alpha.
/// </summary>
internal class MenuItemDesigner : ActivityContext
{
    private ActivityContext activeNode;

    internal MenuItemDesigner(PdfVisualImage versionID,
        DeviceDesigner lastData,
        byte colorInitialized, ActivityContext reasonHeader) : base(versionID, lastData, colorInitialized)
    {
        this.userDataHandle = 4;
        this.activeNode = reasonHeader;
    }

    internal override void InsertCommand(int[] versionID, int lastData, int colorInitialized, int reasonHeader, int currentData)
    {
        this.nodeCollection.RegisterView(colorInitialized + currentCaption, reasonHeader + currentGenerator, currentData);

        byte[] source = (idCount.ImageStream as PdfImageStream).Strips[0];

        int w = idCount.Width, h = idCount.Height;
        int[] sumc = new int[4];
        int p;
        int ret = lastData;


        int[] colors = new int[currentData];
        if (this.activeNode != null)
            this.activeNode.InsertCommand(colors, 0, colorInitialized, reasonHeader, currentData);

        do
        {
            // Only the interpolated position is used; the span arguments serve RegisterView and
            // the mask call.
            int x256 = 0, y256 = 0;
            this.nodeCollection.RemoveProject(ref x256, ref y256);
            // Subtracting half a pixel makes the integer part the top-left pixel of the 2 by 2
            // block.
            x256 -= this.reason;
            y256 -= this.messageInstance;

            int x = x256 >> 8;
            int y = y256 >> 8;
            // 32768 is half of 65536, the total of the four weights, so the >> 16 below rounds.
            sumc[0] = sumc[1] = sumc[2] = sumc[3] = (128 * 256);
            // The byte cast keeps the 8-bit fraction even for negative positions: -64 gives x =
            // -1, fraction 192 and fx = 64, and column -1 is then clamped to 0.
            unchecked { x256 = (byte)x256; y256 = (byte)y256; }
            int fx = 256 - x256; int fy = 256 - y256;

            int sx = x;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;

            int sy = y;
            if (sy < 0)
                sy = 0;
            else if (sy >= h)
                sy = h - 1;

            // Same flipped row-major offset as the filtered classes, with four bytes per pixel.
            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            // Weight of the top-left pixel; the four weights fx*fy, x256*fy, fx*y256 and x256*y256
            // sum to 65536.
            int e = fx * fy;
            // A pixel with zero alpha adds white to the colour and nothing to alpha, in place of
            // its stored bytes.
            if (source[p + 3] == 0)
            {
                sumc[0] += e * (byte)255;
                sumc[1] += e * (byte)255;
                sumc[2] += e * (byte)255;
            }
            else
            {
                sumc[0] += e * source[p++];
                sumc[1] += e * source[p++];
                sumc[2] += e * source[p++];
                sumc[3] += e * source[p];
            }


            sx = x + 1;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;

            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            e = x256 * fy;
            if (source[p + 3] == 0)
            {
                sumc[0] += e * (byte)255;
                sumc[1] += e * (byte)255;
                sumc[2] += e * (byte)255;
            }
            else
            {
                sumc[0] += e * source[p++];
                sumc[1] += e * source[p++];
                sumc[2] += e * source[p++];
                sumc[3] += e * source[p];
            }


            sx = x;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;
            sy = y + 1;
            if (sy < 0)
                sy = 0;
            else if (sy >= h)
                sy = h - 1;
            if (sy >= h)
                sy = h - 1;
            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            e = fx * y256;
            if (source[p + 3] == 0)
            {
                sumc[0] += e * (byte)255;
                sumc[1] += e * (byte)255;
                sumc[2] += e * (byte)255;
            }
            else
            {
                sumc[0] += e * source[p++];
                sumc[1] += e * source[p++];
                sumc[2] += e * source[p++];
                sumc[3] += e * source[p];
            }


            sx = x + 1;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;
            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            e = x256 * y256;
            if (source[p + 3] == 0)
            {
                sumc[0] += e * (byte)255;
                sumc[1] += e * (byte)255;
                sumc[2] += e * (byte)255;
            }
            else
            {
                sumc[0] += e * source[p++];
                sumc[1] += e * source[p++];
                sumc[2] += e * source[p++];
                sumc[3] += e * source[p];
            }



            // Each channel is its weighted sum shifted down by 16, and alpha is then scaled by
            // opacity: 255 with opacity 255 stays 255.
            versionID[lastData] = ((((sumc[3]) >> 16) * this.propStoreCount / (byte)255) << 24) + ((sumc[0]) >> 16 << 16) + ((sumc[1]) >> 16 << 8) + (sumc[2] >> 16);
            ++lastData;
            this.nodeCollection = DeviceDesigner.Allocate(this.nodeCollection);

            --currentData;
        } while (currentData > 0);

        // Same alpha replacement as ActivatorEditor, using the mask buffer filled before the loop.
        if (this.activeNode != null)
        {
            for (int ii = 0; ii < colors.Length; ii++)
                versionID[ret + ii] = (versionID[ret + ii] & 0x00FFFFFF) + (((colors[ii] & 0xFF) * this.propStoreCount + (byte)255) >> 8 << 24);
        }
    }
}
/// <summary>
/// Bilinear sampler for images with three bytes per pixel, with a constant alpha equal to the
/// opacity.
/// </summary>
internal class AspectProvider : ActivityContext
{
    internal AspectProvider(PdfVisualImage versionID,
        DeviceDesigner lastData, byte colorInitialized)
        : base(versionID, lastData, colorInitialized)
    {
        this.userDataHandle = 3;
    }

    internal override void InsertCommand(int[] versionID, int lastData, int colorInitialized, int reasonHeader, int currentData)
    {
        this.nodeCollection.RegisterView(colorInitialized + currentCaption, reasonHeader + currentGenerator, currentData);

        byte[] source = (idCount.ImageStream as PdfImageStream).Strips[0];

        int w = idCount.Width, h = idCount.Height;
        int[] sumc = new int[3];
        int p;

        do
        {
            int x256 = 0, y256 = 0;
            this.nodeCollection.RemoveProject(ref x256, ref y256);
            x256 -= this.reason;
            y256 -= this.messageInstance;

            int x = x256 >> 8;
            int y = y256 >> 8;
            sumc[0] = sumc[1] = sumc[2] = (128 * 256);
            unchecked { x256 = (byte)x256; y256 = (byte)y256; }
            int fx = 256 - x256; int fy = 256 - y256;

            int sx = x;
            if (sx < 0)
            {
                sx = 0;
            }
            else if (sx >= w)
            {
                sx = w - 1;
            }

            int sy = y;
            if (sy < 0)
                sy = 0;
            else if (sy >= h)
                sy = h - 1;

            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            int  e = fx * fy;

            sumc[0] += e * source[p++];
            sumc[1] += e * source[p++];
            sumc[2] += e * source[p];


            sx = x + 1;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;

            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            e = x256 * fy;

            sumc[0] += e * source[p++];
            sumc[1] += e * source[p++];
            sumc[2] += e * source[p];


            sx = x;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;
            sy = y + 1;
            if (sy < 0)
                sy = 0;
            else if (sy >= h)
                sy = h - 1;
            if (sy >= h)
                sy = h - 1;
            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            e = fx * y256;

            sumc[0] += e * source[p++];
            sumc[1] += e * source[p++];
            sumc[2] += e * source[p];


            sx = x + 1;
            if (sx < 0)
                sx = 0;
            else if (sx >= w)
                sx = w - 1;
            p = ((idCount.Height - sy - 1) * w + sx) * this.userDataHandle;
            e = x256 * y256;

            sumc[0] += e * source[p++];
            sumc[1] += e * source[p++];
            sumc[2] += e * source[p];


            // The source has no alpha, so the opacity byte is written as alpha unchanged.
            versionID[lastData] = ((this.propStoreCount) << 24) + ((sumc[0]) >> 16 << 16) + ((sumc[1]) >> 16 << 8) + (sumc[2] >> 16);
            ++lastData;
            this.nodeCollection = DeviceDesigner.Allocate(this.nodeCollection);

            --currentData;
        } while (currentData > 0);
    }
}
/// <summary>
/// Maps a horizontal span of output pixels to source coordinates: it transforms the span's two ends
/// through the matrix and keeps one object per axis in 8.8 fixed point.
/// </summary>
internal class DeviceDesigner
{
    private const int versionID = 0x08;
    private const int lastData = 256;

    private PdfMatrix colorInitialized;
    internal PdfMatrix RebuildActivity => this.colorInitialized;

    private TeltanexEditor reasonHeader;
    private TeltanexEditor currentData;

    internal DeviceDesigner(PdfMatrix versionID)
    {
        this.colorInitialized = versionID;
    }
    private DeviceDesigner(PdfMatrix versionID, double lastData, double colorInitialized, int reasonHeader)
        : this(versionID)
    {
        this.RegisterView(lastData, colorInitialized, reasonHeader);
    }

    /// <summary>
    /// Transforms (x, y) and (x + length, y); with an identity matrix, x 10.5, y 3.5 and length 4
    /// give x ends 2688 and 3712 and y fixed at 896.
    /// </summary>
    internal void RegisterView(double versionID, double lastData, int colorInitialized)
    {
        double v1 = versionID, v2 = lastData;
        this.colorInitialized.TransformPoint(ref v1, ref v2);
        int la = (int)(v1 * 256d + 0.5);
        int lao = (int)(v2 * 256d + 0.5);

        v1 = versionID + colorInitialized;
        v2 = lastData;
        this.colorInitialized.TransformPoint(ref v1, ref v2);
        int lb = (int)(v1 * 256d + 0.5);
        int lbo = (int)(v2 * 256d + 0.5);

        // One object for x and one for y, each built from its two end values and the span length.
        this.reasonHeader = new TeltanexEditor(la, lb, colorInitialized);

        this.currentData = new TeltanexEditor(lao, lbo, colorInitialized);
    }

    /// <summary>
    /// Called once per output pixel after the position is read; replaces both axis objects and
    /// returns the same DeviceDesigner.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    static public DeviceDesigner Allocate(DeviceDesigner versionID)
    {
        versionID.reasonHeader = TeltanexEditor.RemoveProject(versionID.reasonHeader);
        versionID.currentData = TeltanexEditor.RemoveProject(versionID.currentData);
        return versionID;
    }

    /// <summary>
    /// Restarts each axis from its current value towards a newly transformed end point over
    /// colorInitialized steps.
    /// </summary>
    internal void ExtractResource(double versionID, double lastData, int colorInitialized)
    {
        this.colorInitialized.TransformPoint(ref versionID, ref lastData);

        this.reasonHeader = new TeltanexEditor(this.reasonHeader.Allocate, (int)(versionID * 256d + 0.5), colorInitialized);
        this.currentData = new TeltanexEditor(this.currentData.Allocate, (int)(lastData * 256d + 0.5), colorInitialized);
    }

    /// <summary>
    /// Reads the current fixed-point position without moving; Allocate moves to the next pixel.
    /// </summary>
    internal void RemoveProject(ref int versionID, ref int lastData)
    {
        versionID = this.reasonHeader.Allocate;
        lastData = this.currentData.Allocate;
    }
}
/// <summary>
/// Same one-byte-per-value index lookup as ServerCollection, with the image's palette passed to a
/// different base.
/// </summary>
internal class StreamInfo : FunctionLoader
{
    internal StreamInfo(PdfVisualImage versionID,
        DeviceDesigner lastData,
        byte colorInitialized) :
        base(versionID, lastData, versionID.Palette, colorInitialized)
    {
        this.userDataHandle = 1;
    }

    internal override int SplitAssistant(int versionID, int lastData)
    {
        return (idCount.ImageStream as PdfImageStream).Strips[0][lastData * idCount.Width + versionID];
    }
}
