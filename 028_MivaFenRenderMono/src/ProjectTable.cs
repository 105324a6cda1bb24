/*
 * Renders palette-indexed images into a row of ARGB pixels. Subclasses override DisconnectXmlFile
 * to return the palette index of one source pixel. UnregisterView steps count destination pixels
 * through the FileInvoker, clamps each point to the image and looks up its colour in a palette of
 * four bytes per entry.
 */
namespace MivaFen.Render.Mono
{
 internal class ProjectTable : PartitionStack
 {
 private byte[] palette;

 internal ProjectTable(MivaFen.Content.PdfVisualImage image,
 FileInvoker mapper, byte[] palette,
 byte alpha) : base(image, mapper, alpha)
 {
 this.sessionSet = 1;
 this.palette = palette;
 }

 internal virtual int DisconnectXmlFile(int x, int y)
 {
 return 0;
 }

 internal override void UnregisterView(int[] pixels,
 int offset, int left, int top,
 int count)
 {
 this.currentVersion.QuoteAspect(left + this.firstUri,
 top + this.timerCache,
 count);
 int width = this.reasonPosition.Width;
 int height = this.reasonPosition.Height;
 // The do-while writes at least one pixel even when count is 0 or less.
 do
 {
 int index;
 int x = 0;
 int y = 0;
 this.currentVersion.SplitWindow(ref x, ref y);
 // Dropping the 8 fraction bits gives the nearest-lower source pixel; the clamps below repeat edge
 // pixels for points outside the image.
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
 // Rows are flipped, so _y = 0 reads row Height - 1 of the data.
 index = DisconnectXmlFile(_x,
 this.reasonPosition.Height - _y - 1);
 // Entries are stored as R, G, B, A and packed as 0xAARRGGBB; index 2 reads palette bytes 8 to 11.
 pixels[offset] =
 ((int)this.palette[4 * index + 3] << 24) +
 ((int)this.palette[4 * index] << 16) +
 ((int)this.palette[4 * index + 1] << 8) +
 (int)this.palette[4 * index + 2];
 ++offset;

 // go to next point
 this.currentVersion =
 FileInvoker.ProcessGroup(this.currentVersion);
 }
 while (--count > 0);
 }
 }
}
