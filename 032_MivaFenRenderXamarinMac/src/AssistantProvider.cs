/*
 * StreamList over an image, built from the image's palette, that samples one byte per pixel.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class AssistantProvider : StreamList
{
    internal AssistantProvider(MivaFen.Content.PdfVisualImage captionAvailable, MenuItemEditor handlerInitialized, byte activeKeywords)
        : base(captionAvailable, handlerInitialized, captionAvailable.Palette, activeKeywords)
    {
        rootOutput = 1;
    }

    internal override int DisconnectMemory(int captionAvailable, int handlerInitialized)
    {
        // The index is row * Width + column within the first strip, so each row must occupy
        // exactly Width bytes.
        return (rootAddress.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][handlerInitialized * rootAddress.Width + captionAvailable];
    }
}
