/*
 * Writes scanline output into a PdfByteRenderingSurface that stores 3 bytes per pixel, handing
 * each run to the RegistryLayout in nextReason together with its byte offset. An offset is ((y −
 * Bounds.Y1) · Width + (x − Bounds.X1)) · 3, so with Bounds at 0,0 and Width 100, pixel (5, 2)
 * starts at byte 615. It handles spans with shared data, rows of per-pixel colours, and rows
 * copied from a 4-byte surface through an optional gray mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp;

internal class ReferenceInfo : StreamStack
{
private readonly PdfByteRenderingSurface parentLine;
private readonly byte[] childLock;
private const int currentUrl = 16384;
internal ReferenceInfo(PdfByteRenderingSurface parentLine)
{
this.parentLine = parentLine;
// Staging row of 4 bytes per pixel; a RegisterConnection count above 16384 would run past it.
childLock = new byte[65536];
}
/// <summary>
/// Span input: the row comes from RebuildSymbol, and spans are numbered 1 to FreeReference(), each
/// supplying an x, a length and its own value.
/// </summary>
internal override void DisposeOutline(DeploymentEventArgs parentLine)
{
var nextReasonCleanArray = parentLine.RebuildSymbol;
var rebuildActivatorNormalizeContext = parentLine.FreeReference();
var managerCollectionLine = 1;
while (managerCollectionLine <= rebuildActivatorNormalizeContext)
{
var nextNameFunction = parentLine.reasonPosition[managerCollectionLine];
nextReason.QuotePlugin(this.parentLine.Bitmap, ((nextReasonCleanArray - this.parentLine.Bounds.Y1) * this.parentLine.Width + (nextNameFunction.parentLine - this.parentLine.Bounds.X1)) * 3, nextNameFunction.childLock, parentLine.filterHeader, parentLine.captionLength, nextNameFunction.currentUrl);
managerCollectionLine = managerCollectionLine + 1;
}
}
/// <summary>
/// Repacks currentUrl colours from filterSet, starting at nextName, so that bits 16–23, 8–15, 0–7
/// and 24–31 land in bytes 0, 1, 2 and 3; for example, 0x80FF2010 becomes FF 20 10 80.
/// </summary>
internal override void RegisterConnection(int parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
{
var colorEnableEntityContext = 0;
while (colorEnableEntityContext < currentUrl)
{
this.childLock[4 * colorEnableEntityContext + 3] = (byte)((filterSet[nextName + colorEnableEntityContext] >> 24) & 0xFF);
this.childLock[4 * colorEnableEntityContext] = (byte)((filterSet[nextName + colorEnableEntityContext] >> 16) & 0xFF);
this.childLock[(4 * colorEnableEntityContext) + 1] = (byte)((filterSet[nextName + colorEnableEntityContext] >> 8) & 0xFF);
this.childLock[(4 * colorEnableEntityContext) + 2] = (byte)(filterSet[nextName + colorEnableEntityContext] & 0xFF);
colorEnableEntityContext = colorEnableEntityContext + 1;
}
this.nextReason.QuotePlugin(this.parentLine.Bitmap, ((childLock - this.parentLine.Bounds.Y1) * this.parentLine.Width + (parentLine - this.parentLine.Bounds.X1)) * 3, currentUrl, this.childLock, 0, nextReason, optionsCache);
}
internal override void DetachActivator(PdfRenderingSurface parentLine, int childLock, int currentUrl, int filterSet, int nextName, int nextReason, int optionsCache, IMaskRenderingSurface managerCollection, int lineID)
{
var sBitmap = (parentLine as PdfByteRenderingSurface).Bitmap;
var colorEnable = childLock;
var lineWidth = parentLine.Width;
byte[] maskBitmap;
// Without a mask, one row of 255s is used, and zeroing the mask offset and stride makes every row
// read it from index 0.
if (managerCollection == null)
{
lineID = 0;
colorEnable = 0;
lineWidth = 0;
maskBitmap = new byte[parentLine.Width];
var i = 0;
while (i < parentLine.Width)
{
maskBitmap[i] = 255;
i++;
}
}
else
{
maskBitmap = (managerCollection as PdfGray8RenderingSurface).Bitmap;
}
var colorEnableCleanArray = 0;
while (colorEnableCleanArray < nextName)
{
// The destination uses 3 bytes per pixel and the source 4, so each row computes its two offsets
// separately; the mask offset is the row times lineWidth plus colorEnable.
this.nextReason.QuotePlugin(this.parentLine.Bitmap, ((colorEnableCleanArray + optionsCache - this.parentLine.Bounds.Y1 ) * this.parentLine.Width + (nextReason - this.parentLine.Bounds.X1)) * 3, filterSet, sBitmap, ((colorEnableCleanArray + currentUrl - parentLine.Bounds.Y1) * parentLine.Width + (childLock - parentLine.Bounds.X1)) * 4, maskBitmap, colorEnableCleanArray * lineWidth + colorEnable);
colorEnableCleanArray = colorEnableCleanArray + 1;
}
}
}
