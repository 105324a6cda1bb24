/*
 * Renders four-byte RGBA images with bilinear filtering and an optional soft mask. For each
 * destination pixel, UnregisterView weights the four source pixels around the fixed-point position
 * by its 8-bit fractions. It scales alpha by fontList and packs 0xAARRGGBB. When softMask is set,
 * the same span is first rendered into a temporary buffer, and its low byte then replaces the
 * alpha of each output pixel.
 */
namespace MivaFen.Render.Mono
{
 internal class WindowOptions : PartitionStack
 {
 private PartitionStack softMask;

 internal WindowOptions(MivaFen.Content.PdfVisualImage image,
 FileInvoker mapper,
 byte alpha, PartitionStack softMask)
 : base(image, mapper, alpha)
 {
 this.sessionSet = 4;
 this.softMask = softMask;
 }

 internal override void UnregisterView(int[] pixels,
 int offset, int left, int top,
 int count)
 {
 this.currentVersion.QuoteAspect(left + this.firstUri,
 top + this.timerCache,
 count);

 byte[] strip =
 (this.reasonPosition.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
 int width = this.reasonPosition.Width;
 int height = this.reasonPosition.Height;
 // Accumulates red, green, blue and alpha, in that order, as weighted sums.
 int[] pixel = new int[4];
 int[] tmp = new int[count];
 int index;
 // Keeps the first output index for the soft-mask pass after the loop has advanced offset.
 int k = offset;
 if (this.softMask != null)
 {
 // The mask covers the same left, top and count, so tmp[i] lines up with pixels[k + i].
 this.softMask.UnregisterView(tmp, 0, left,
 top, count);
 }
 do
 {
 int x = 0;
 int y = 0;
 this.currentVersion.SplitWindow(ref x, ref y);
 // Offsets the point by rootWrapper and pathAvailable before splitting it into whole and
 // fractional parts.
 x = x - this.rootWrapper;
 y = y - this.pathAvailable;
 int _x = x >> 8;
 int _y = y >> 8;
 // bilinear filtering
 pixel[0] = pixel[1] = pixel[2] = pixel[3] = 1 << 15;
 // Keeps only the fraction bits, 0 to 255, as the position inside the source pixel.
 x &= 0xff;
 y &= 0xff;
 int coef;

 int tx = _x;
 if (tx < 0)
 {
 tx = 0;
 }
 if (tx >= width)
 {
 tx = width - 1;
 }
 int uy = _y;
 if (uy < 0)
 {
 uy = 0;
 }
 if (uy >= height)
 {
 uy = height - 1;
 }
 index = ((this.reasonPosition.Height - uy - 1) * width + tx) * this.sessionSet;
 // The top-left weight grows as the point nears it: with wrapperID 256, x = 64 and y = 0, it is
 // 192 * 256 = 49152, three quarters of 65536.
 coef = (this.wrapperID - x) * (this.wrapperID - y);
 // A source pixel with zero alpha adds white to the colour sums and nothing to alpha.
 if (strip[index + 3] == 0) // top left
 {
 pixel[0] += coef * 255;
 pixel[1] += coef * 255;
 pixel[2] += coef * 255;
 }
 else
 {
 pixel[0] += coef * strip[index++];
 pixel[1] += coef * strip[index++];
 pixel[2] += coef * strip[index++];
 pixel[3] += coef * strip[index];
 }

 // Right neighbour; clamping at the last column reuses the edge pixel.
 tx = _x + 1;
 if (tx < 0)
 {
 tx = 0;
 }
 if (tx >= width)
 {
 tx = width - 1;
 }
 index = ((this.reasonPosition.Height - uy - 1) * width + tx) * this.sessionSet;
 coef = x * (this.wrapperID - y);
 if (strip[index + 3] == 0) // top right
 {
 pixel[0] += coef * 255;
 pixel[1] += coef * 255;
 pixel[2] += coef * 255;
 }
 else
 {
 pixel[0] += coef * strip[index++];
 pixel[1] += coef * strip[index++];
 pixel[2] += coef * strip[index++];
 pixel[3] += coef * strip[index];
 }

 tx = _x;
 if (tx < 0)
 {
 tx = 0;
 }
 if (tx >= width)
 {
 tx = width - 1;
 }
 // The lower pair uses row _y + 1, clamped the same way.
 uy = _y + 1;
 if (uy < 0)
 {
 uy = 0;
 }
 if (uy >= height)
 {
 uy = height - 1;
 }
 index = ((this.reasonPosition.Height - uy - 1) * width + tx) * this.sessionSet;
 coef = (this.wrapperID - x) * y;
 if (strip[index + 3] == 0)
 {
 pixel[0] += coef * 255;
 pixel[1] += coef * 255;
 pixel[2] += coef * 255;
 }
 else
 {
 pixel[0] += coef * strip[index++];
 pixel[1] += coef * strip[index++];
 pixel[2] += coef * strip[index++];
 pixel[3] += coef * strip[index];
 }

 tx = _x + 1;
 if (tx < 0)
 {
 tx = 0;
 }
 if (tx >= width)
 {
 tx = width - 1;
 }
 index = ((this.reasonPosition.Height - uy- 1) * width + tx) * this.sessionSet;
 coef = x * y;
 if (strip[index + 3] == 0)
 {
 pixel[0] += coef * 255;
 pixel[1] += coef * 255;
 pixel[2] += coef * 255;
 }
 else
 {
 pixel[0] += coef * strip[index++];
 pixel[1] += coef * strip[index++];
 pixel[2] += coef * strip[index++];
 pixel[3] += coef * strip[index];
 }
 // Alpha is the filtered value times fontList / 255, and each colour drops its 16 weight bits.
 pixels[offset] = ((pixel[3] >> 16) * this.fontList / 255
 << 24) + ((pixel[0] >> 16) << 16)
 + ((pixel[1] >> 16) << 8) + (pixel[2] >> 16);
 ++offset;

 // go to next point
 this.currentVersion =
 FileInvoker.ProcessGroup(this.currentVersion);
 }
 while (--count > 0);

 if (this.softMask != null)
 {
 for (int i = 0; i < tmp.Length; i++)
 {
 pixels[k + i] =
 (pixels[k + i] & 0xffffff) +
 ((((tmp[i] & 0xff) * this.fontList + 0xff) >> 8) << 24);
 }
 }
 }
 }
}
