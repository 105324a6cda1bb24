/*
 * Resamples a three-bytes-per-pixel image: for each output pixel it gets an 8-bit-fraction source
 * position from the Project, sums kernel-weighted nearby source pixels with edge clamping, divides
 * by the total weight and writes packed ARGB.
 */
using MivaFen.Core;
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.Android
{
internal class PackageLoader : MenuItemDesigner
{
protected byte[] timerSet;
protected int query;
protected int pathEnabled;
protected int wrapperMap = 14;
internal PackageLoader(PdfVisualImage image, Project project, GroupScope filter, byte alpha) : base(image, project, filter, alpha)
{
parentLog = 3;
query = image.Width;
pathEnabled = image.Height;
timerSet = (image.ImageStream as PdfImageStream).Strips[0];
}
internal override void NavigateOutline(int[] pixels, int offset, int pixelX, int pixelY, int count)
{
sessionInstance.BatchBuildDisk(pixelX + windowList, pixelY + handlerHeader, count);
int[] rgb = new int[3];
int idx = 0;
int w = (int)parentHandler.UpdateMemory;
int ws = w << 8;
int left2 = w * containerHeader >> 1;
int top2 = w * managerHeader >> 1;
int w2 = (w * containerHeader + 255) >> 8;
short[] scaledKernel = parentHandler.LoadToolbox;
do
{
sessionInstance.SplitContext(ref pixelX, ref pixelY);
pixelX += childValues - left2;
pixelY += parentReason - top2;
rgb[0] = rgb[1] = rgb[2] = 8192;
// The integer part (>> 8) picks the first source row or column, and the fraction (& 255) sets
// where the first kernel tap falls, e.g. fraction 64 starts at 191 * step >> 8.
int ty = pixelY >> 8;
int y = (255 - (pixelY & 255)) * urlSet >> 8;
int d = 0;
int tx = pixelX >> 8;
int x = (255 - (pixelX & 255)) * reasonList >> 8;
int x2 = x;
int y2 = tx;
int row = ty;
int col = y2;
int row2 = row;
do
{
row2 = row;
if (row2 < 0)
row2 = 0;
else if (row2 >= pathEnabled)
row2 = pathEnabled - 1;
int wky = scaledKernel[y];
x = x2;
do
{
col = y2;
if (col < 0)
col = 0;
else if (col >= query)
col = query - 1;
// Rows are read bottom-up with parentLog bytes per pixel; for height 10, width 4, row 0, column 1:
// ((10-0-1)*4+1)*3 = 111.
idx = ((pathEnabled - row2 - 1) * query + col) * parentLog;
// Product of a row tap and a column tap, rounded and scaled down by 2^14.
int weight = (wky * scaledKernel[x] + 8192) >> wrapperMap;
rgb[0] += timerSet[idx] * weight;
rgb[1] += timerSet[idx + 1] * weight;
rgb[2] += timerSet[idx + 2] * weight;
d += weight;
x += reasonList;
y2++;
}
while (x < ws);
y += urlSet;
y2 = tx;
row++;
}
while (y < ws);
rgb[0] /= d;
rgb[1] /= d;
rgb[2] /= d;
if (rgb[0] < 0)
rgb[0] = 0;
if (rgb[1] < 0)
rgb[1] = 0;
if (rgb[2] < 0)
rgb[2] = 0;
if (rgb[0] > 255)
rgb[0] = 255;
if (rgb[1] > 255)
rgb[1] = 255;
if (rgb[2] > 255)
rgb[2] = 255;
// Maps pathLength 0..255 onto alpha 0..255: 255 gives (65025+255)>>8 = 255, and 0 gives 255>>8 =
// 0.
pixels[offset] = ((((255 * pathLength + 255) >> 8) << 24) +
(rgb[0] << 16) +
(rgb[1] << 8) +
rgb[2]);
offset++;
sessionInstance = Project.JoinControl(sessionInstance);
count--;
}
while (count > 0);
}
}
}
