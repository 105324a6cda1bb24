/*
 * Copies rasterizer output into a strip surface whose rows are separate byte arrays holding 4
 * bytes per pixel; all three write methods hand the pixel work to windowHeader.ClonePlugin.
 * Callers pass absolute coordinates: the row is y minus Bounds.Y1, and the byte offset is (x minus
 * Bounds.X1) times 4. DetachVector writes the spans collected in a DeviceContext. CloneCondition
 * unpacks one run of int colors into a byte buffer first. RemoveVector copies a rectangle from
 * another strip surface through an optional gray mask.
 */
namespace SeldaZo;

/// <summary>
/// Writes rasterized spans into a strip rendering surface that uses 4 bytes per pixel.
/// </summary>
internal class CommandManager : ActionInvoker
{
    private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
    private byte[] lineBuffer;
    private const int MaxLinePixels = 65536;

    /// <summary>
    /// Construct a new instance of the class <see cref="CommandManager"/> for <paramref name="surface"/>.
    /// </summary>
    /// <param name="surface">The surface that receives the pixels.</param>
    internal CommandManager(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
    {
        this.surface = surface;
        // Sized as 1024*4*4*16 = 262144 bytes, which holds 65536 pixels at 4 bytes each.
        // CloneCondition writes 4*length bytes, so length must stay within that.
        this.lineBuffer = new byte[1024 * 4 * 4 * 16];
    }

    internal override void DetachVector(DeviceContext context)
    {
        var y = context.OpenOutline;

        var spanCount = context.UnregisterIcon();
        // Spans are numbered from 1 up to the count from UnregisterIcon. For each span,
        // activeColor is its start x, firstCancel its pixel count, and logLength an offset into
        // context.managerToken.
        for (var index = 1; index <= spanCount; index++)
        {
            var span = context.rootFont[index];
            this.windowHeader.ClonePlugin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.activeColor - this.surface.Bounds.X1) * 4, span.firstCancel, context.messageToken, context.managerToken, span.logLength);
        }
    }

    internal override void CloneCondition(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
    {
        for (var i = 0; i < length; i++)
        {
            // The top byte of each packed color goes to offset 3, and the other three bytes, high
            // to low, go to offsets 0, 1 and 2.
            this.lineBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);

            this.lineBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
            this.lineBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
            this.lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
        }
        // The buffer is filled from index 0, so it is also read starting at index 0.
        this.windowHeader.ClonePlugin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, length, this.lineBuffer, 0, covers, coverOffset);
    }

    internal override void RemoveVector(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
    {
        var bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
        var maskOffset = sourceX;
        var maskStride = 0;

        byte[][] maskBitmap;
        if (mask == null)
        {
            // Without a mask, one all-0xFF row as wide as the source is built and maskStride stays
            // 0, so every copied row reads that same row from offset 0.
            maskY = 0;
            maskOffset = 0;
            maskBitmap = new byte[1][];
            maskBitmap[0] = new byte[source.activeName];
            for (var i = 0; i < source.activeName; i++)
            {
                maskBitmap[0][i] = 0xFF;
            }
        }
        else
        {
            maskStride = 1;
            maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
        }

        for (var i = 0; i < height; i++)
        {
            this.windowHeader.ClonePlugin(this.surface.Bitmap[i + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 4, width, bitmap[i + sourceY - source.Bounds.Y1],
                sourceX * 4, maskBitmap[i * maskStride], maskOffset);
        }
    }
}
