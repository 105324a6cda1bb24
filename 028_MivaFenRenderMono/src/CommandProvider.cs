/*
 * Palette-index source for images that go through an ActionAttribute decoder, which is handed with
 * the image palette to ResourceType. DisconnectXmlFile clamps the point to managerID by firstData
 * and reads parentMessage.
 */
using MivaFen.Content;
namespace MivaFen.Render.Mono
{
 internal class CommandProvider : ResourceType
 {

 internal CommandProvider(MivaFen.Content.PdfVisualImage image,
 FileInvoker mapper, ActionAttribute decoder,
 byte alpha) : base(image, mapper, decoder,
 image.Palette, alpha)
 {
 this.sessionSet = 1;
 }

 internal override int DisconnectXmlFile(int x, int y)
 {
 // Out-of-range points are moved to the nearest edge, so x = -3 reads column 0.
 if (x < 0)
 {
 x = 0;
 }
 if (x >= this.managerID)
 {
 x = this.managerID - 1;
 }
 if (y < 0)
 {
 y = 0;
 }
 if (y >= this.firstData)
 {
 y = this.firstData - 1;
 }
 return this.parentMessage[y * this.reasonPosition.Width +
 x];
 }
 }
}
