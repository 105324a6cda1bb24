/*
 * Nearest-pixel palette sampler: each output pixel takes its position from the Project, drops the
 * 8-bit fraction, clamps to the image and packs the palette entry chosen by IncreaseAction.
 */
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.Android
{
internal class TeltanexManager :
NodeProvider
{
private byte[] colorAvailable;
internal TeltanexManager(PdfVisualImage image, Project project, byte[] palette, byte alpha) : base(image, project, alpha)
{
parentLog = 1;
colorAvailable = palette;
}
/// <summary>
/// Palette index for a column and bottom-up row; this version always returns 0, and subclasses can
/// override it.
/// </summary>
internal virtual int IncreaseAction(int column, int row)
{
return 0;
}
internal override void NavigateOutline(int[] pixels, int offset, int pixelX, int pixelY, int count)
{
sessionInstance.BatchBuildDisk(pixelX + windowList, pixelY + handlerHeader, count);
int pictureWidth = propStoreHandle.Width;
int pictureheight = propStoreHandle.Height;
do
{
int d;
int x = 0;
int y = 0;
sessionInstance.SplitContext(ref x, ref y);
int ix = x >> 8;
int iy = y >> 8;
if (ix < 0)
ix = 0;
if (ix >= pictureWidth)
ix = pictureWidth - 1;
if (iy < 0)
iy = 0;
if (iy >= pictureheight)
iy = pictureheight - 1;
d = IncreaseAction(ix, propStoreHandle.Height - iy - 1);
// Palette entries are four bytes stored R, G, B, A and repacked as ARGB; index d reads bytes 4d to
// 4d+3.
pixels[offset] = (colorAvailable[4 * d + 3] << 24) +
(colorAvailable[4 * d] << 16) +
(colorAvailable[4 * d + 1] << 8) +
colorAvailable[4 * d + 2];
offset++;
sessionInstance = Project.JoinControl(sessionInstance);
count--;
}
while (count > 0);
}
}
}
