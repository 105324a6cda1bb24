/*
 * Palette-index source for images with one byte per pixel: DisconnectXmlFile reads byte y * Width
 * + x of the first strip without clamping, so callers must pass in-range points.
 */
using MivaFen.Core;
namespace MivaFen.Render.Mono
{
 internal class EmulatorStream : ProjectTable
 {
 internal EmulatorStream(MivaFen.Content.PdfVisualImage image,
 FileInvoker mapper, byte alpha) : base(image,
 mapper, image.Palette, alpha)
 {
 this.sessionSet = 1;
 }

 internal override int DisconnectXmlFile(int x, int y)
 {
 return (this.reasonPosition.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][y *
 this.reasonPosition.Width + x];
 }
 }
}
