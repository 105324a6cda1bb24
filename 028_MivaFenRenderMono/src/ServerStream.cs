/*
 * Renders images with four bytes per pixel and no palette. UnregisterView maps count destination
 * pixels through the FileInvoker, clamps each point to the image and copies the nearest source
 * pixel. It packs the pixel as 0xAARRGGBB, with rows read bottom-up like ProjectTable.
 */
using MivaFen.Core;
namespace MivaFen.Render.Mono
{
 internal class ServerStream : PartitionStack
 {
 internal ServerStream(MivaFen.Content.PdfVisualImage image,
 FileInvoker mapper,
 byte alpha) : base(image, mapper, alpha)
 {
 this.sessionSet = 4;
 }

 internal override void UnregisterView(int[] pixels,
 int offset, int left, int top,
 int count)
 {
 this.currentVersion.QuoteAspect(left + this.firstUri,
 top + this.timerCache,
 count);
 byte[] strip =
 (this.reasonPosition.ImageStream as
 MivaFen.Core.PdfImageStream).Strips[0];
 int width = this.reasonPosition.Width;
 int height = this.reasonPosition.Height;
 do
 {
 int index;
 int x = 0;
 int y = 0;
 this.currentVersion.SplitWindow(ref x, ref y);
 int _x = x >> 8;
 int _y = y >> 8;
 if (_x < 0)
 {
 _x = 0;
 }
 if (_x >= width)
 {
 _x = width - 1;
 }
 if (_y < 0)
 {
 _y = 0;
 }
 if (_y >= height)
 {
 _y = height - 1;
 }

 // sessionSet is 4 bytes per pixel; width 10, height 5, _x 2, _y 0 gives ((5 - 0 - 1) * 10 + 2) *
 // 4 = 168.
 index = ((this.reasonPosition.Height - _y - 1) * width + _x) *
 this.sessionSet;
 // Source bytes are R, G, B, A, and alpha moves to the top byte.
 pixels[offset] = (strip[index + 3] << 24) +
 (strip[index] << 16) + (strip[index + 1] << 8) +
 strip[index + 2];
 ++offset;

 // go to next point
 this.currentVersion =
 FileInvoker.ProcessGroup(this.currentVersion);
 }
 while (--count > 0);
 }
 }
}
