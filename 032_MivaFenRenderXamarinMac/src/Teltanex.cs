/*
 * Reads packed samples of 1, 2 or 4 bits from the first strip of an image stream, with the
 * leftmost sample in the highest bits. The constructor derives samples per byte, a sample mask and
 * the row length in bytes rounded up. DisconnectMemory uses these to locate one sample.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class Teltanex : StreamList
{
    private int captionAvailable;

    private int handlerInitialized;

    private int activeKeywords;

    private int currentLock;

    internal Teltanex(MivaFen.Content.PdfVisualImage captionAvailable, MenuItemEditor handlerInitialized, byte[] activeKeywords, byte previousNames)
        : base(captionAvailable, handlerInitialized, activeKeywords, previousNames)
    {
        rootOutput = 1;
        currentLock = captionAvailable.BitsPerComponent;
        // Gives 8 / BitsPerComponent samples per byte; a BitsPerComponent of 0 would divide by
        // zero.
        this.handlerInitialized = 8 / currentLock;
        switch (currentLock)
        {
        case 1:
            this.captionAvailable = 1;
            this.activeKeywords = (captionAvailable.Width + 7) / 8;
            break;
        case 2:
            this.captionAvailable = 3;
            this.activeKeywords = (captionAvailable.Width + 3) / 4;
            break;
        case 4:
            this.captionAvailable = 15;
            this.activeKeywords = (captionAvailable.Width + 1) / 2;
            break;
        default:
            this.captionAvailable = 255;
            break;
        }
    }

    /// <summary>
    /// With 2 bits and width 10, each row is 3 bytes. Sample (5, row 1) is in byte 3 + 1 = 4 at
    /// position 1, so the shift is (4 - 1 - 1) * 2 = 4 and the mask is 3.
    /// </summary>
    internal override int DisconnectMemory(int captionAvailable, int handlerInitialized)
    {
        byte[] data = (rootAddress.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        int byteIndex = handlerInitialized * activeKeywords + captionAvailable / this.handlerInitialized;
        int pixelInByte = captionAvailable % this.handlerInitialized;
        int shift = (this.handlerInitialized - 1 - pixelInByte) * currentLock;
        return (data[byteIndex] >> shift) & this.captionAvailable;
    }
}
