/*
 * Reads palette indices from image samples packed at 1, 2 or 4 bits each, for the palette lookup
 * in ProjectTable. The constructor works out the row stride and bit mask once. DisconnectXmlFile
 * then takes one sample from the first strip, reading the leftmost pixel from the most significant
 * bits of each byte.
 */
using MivaFen.Core;
namespace MivaFen.Render.Mono
{
 internal class BuilderInfo : ProjectTable
 {
 private int mask;
 private int pixelsPerByte;
 private int bytesPerRow;
 private int bitsPerComponent;

 internal BuilderInfo(MivaFen.Content.PdfVisualImage image,
 FileInvoker mapper, byte[] palette,
 byte alpha) : base(image, mapper, palette,
 alpha)
 {
 this.sessionSet = 1;
 this.bitsPerComponent = image.BitsPerComponent;
 this.pixelsPerByte = 8 / this.bitsPerComponent;

 switch (this.bitsPerComponent)
 {
 case 1:
 this.mask = 1;
 // Rows are padded to whole bytes: a width of 10 at 1 bit gives (10 + 7) / 8 = 2 bytes per row.
 this.bytesPerRow = (image.Width + 7) / 8;
 break;
 case 2:
 this.mask = 3;
 this.bytesPerRow = (image.Width + 3) / 4;
 break;
 case 4:
 this.mask = 15;
 this.bytesPerRow = (image.Width + 1) / 2;
 break;
 default:
 this.mask = 255;
 break;
 }
 }

 internal override int DisconnectXmlFile(int x, int y)
 {
 byte[] strip =
 (this.reasonPosition.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

 int streamIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
 int bit = x % this.pixelsPerByte;
 // Example at 2 bits: x = 5 gives byte 5 / 4 = 1 of the row, slot 1, and a shift of (4 - 1 - 1) *
 // 2 = 4, so mask 3 picks bits 4 and 5.
 int br = (this.pixelsPerByte - 1 - bit) * this.bitsPerComponent;

 return (strip[streamIndex] >> br) & this.mask;
 }
 }
}
