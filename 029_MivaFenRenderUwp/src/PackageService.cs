/*
 * Accumulates edges into pixel cells and bin-sorts them for scanline output. Coordinates are
 * integers with 8 fractional bits, and each line is walked row by row and column by column. Along
 * the way it adds signed cover (vertical extent) and area (cover times the sum of two x fractions)
 * to the current cell, starting a new cell whenever the line enters another pixel. Finished cells
 * are chained from the sentinel reasonPosition; CheckNode then places them into per-row lists
 * sorted by x, which ViewRegistry reads back. CleanXmlFile must run before a new shape, and
 * GenerateAddin calls it itself once cells have been sorted.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp;

internal class PackageService
{
/// <summary>
/// Cell currently receiving cover and area.
/// </summary>
private ServerTable parentLine;
private readonly DeploymentOptions childLock;
/// <summary>
/// currentUrl and filterSet are the pen position in fixed point, where the next edge starts.
/// </summary>
private int currentUrl;
private int filterSet;
/// <summary>
/// nextName and optionsCache are the minimum and maximum cell x, and nextReason and
/// managerCollection the minimum and maximum row. They start at int.MaxValue and int.MinValue, so
/// the first cell sets both ends.
/// </summary>
internal int nextName;
internal int nextReason;
internal int optionsCache;
internal int managerCollection;
/// <summary>
/// True once CheckNode has sorted the cells; any new edge clears it.
/// </summary>
private bool lineID;
/// <summary>
/// Tail of the cell list, which keeps appending constant-time.
/// </summary>
private ServerTable captionLength;
/// <summary>
/// Sentinel head at (32767, 32767); its optionsCache link is the first real cell.
/// </summary>
private readonly ServerTable reasonPosition;
/// <summary>
/// Row buckets indexed by row minus nextReason, reused while they are large enough.
/// </summary>
private ServerTable[] filterHeader;
internal PackageService(DeploymentOptions parentLine)
{
reasonPosition = new ServerTable(32767, 32767, 0, 0);
childLock = parentLine;
filterHeader = new ServerTable[0];
CleanXmlFile();
}
internal bool BuildTemplate => lineID;
internal bool TestProcess => nextName != int.MaxValue;
internal ServerTable BatchBuildBitmap => reasonPosition.optionsCache;
/// <summary>
/// Moves to cell (x, y). If this differs from the current cell, the current one is linked in when
/// non-empty, a new one is created and the bounds widen; staying in the same cell keeps
/// accumulating into it.
/// </summary>
private void SortConfig(int parentLine, int childLock)
{
if (this.parentLine.parentLine != parentLine || this.parentLine.childLock != childLock)
{
SplitCondition();
this.parentLine = this.childLock.CloseEmulator(parentLine, childLock, 0, 0);
if (parentLine < nextName)
{
nextName = parentLine;
}
if (parentLine > optionsCache)
{
optionsCache = parentLine;
}
if (childLock < nextReason)
{
nextReason = childLock;
}
if (childLock > managerCollection)
{
managerCollection = childLock;
}
}
}
private void SplitCondition()
{
// Cells with zero cover and area are never linked, and comparing against the tail stops a cell
// from being appended twice.
if (parentLine != captionLength && (parentLine.filterSet != 0 || parentLine.currentUrl != 0)) //non-empty line?
{
captionLength.optionsCache = parentLine; //add line to current list of lines
captionLength = parentLine; //add line to the tail fo currentline list
}
}
/// <summary>
/// Renders the part of a line inside one pixel row, taking the row, start x, start y fraction, end
/// x and end y fraction. Here yStart and yEnd hold cell columns, while xStart and xEnd hold the x
/// fractions.
/// </summary>
private void RebuildSymbol(int parentLine, int childLock, int currentUrl, int filterSet, int nextName)
{
var yStart = childLock >> 8;
var yEnd = filterSet >> 8;
var xStart = childLock & 0xFF;
var xEnd = filterSet & 0xFF;
// With no vertical extent, only the current cell moves to the end column and nothing is added.
if (currentUrl == nextName)
{
SortConfig(yEnd , parentLine);
return;
}
int addValue;
// Inside one cell, area is (fx1 + fx2) times cover; for example, x fractions 64 and 192 with cover
// 100 give an area of 25600.
if (yStart == yEnd)
{
addValue = nextName - currentUrl;
this.parentLine.AddContext(addValue,(xStart + xEnd)*addValue);
return;
}
// The line crosses columns, so the y change up to the first column boundary is dy times the x
// distance to that boundary divided by dx. The remainder correction makes the division floor
// instead of truncate: −300 / 256 gives −2 with remainder 212.
var incX = (256 - xStart) * (nextName - currentUrl);
var xStep = 256;
var delta = filterSet - childLock;
var yStep = 1;
if (delta < 0)
{
incX = xStart * (nextName - currentUrl);
xStep = 0;
yStep = -1;
delta = -delta;
}
addValue = incX / delta;
var mod = incX % delta;
if (mod < 0)
{
addValue--;
mod += delta;
}
this.parentLine.AddContext(addValue,(xStart + xStep)*addValue);
yStart += yStep;
SortConfig(yStart, parentLine);
currentUrl += addValue;
if (yStart != yEnd)
{
incX = 256 * (nextName - currentUrl + addValue);
var incXD = incX / delta;
var incXM = incX % delta;
if (incXM < 0)
{
incXD--;
incXM += delta;
}
// Each full column adds 256·dy/dx, and the remainder carried in mod spreads the extra units evenly
// so the total matches dy exactly.
mod -= delta;
while (yStart != yEnd)
{
addValue = incXD;
mod += incXM;
if (mod >= 0)
{
mod -= delta;
addValue++;
}
this.parentLine.AddContext(addValue,256*addValue);
currentUrl += addValue;
yStart += yStep;
SortConfig(yStart, parentLine);
}
}
// The last partial column takes whatever cover remains.
addValue = nextName - currentUrl;
this.parentLine.AddContext(addValue,(xEnd + 256 - xStep)*addValue);
}
/// <summary>
/// Draws an edge from (parentLine, childLock) to (currentUrl, filterSet) row by row. An x span of
/// 4096·1024 or more is halved recursively, so 256 times the span stays below 2^30 and the products
/// fit in an int.
/// </summary>
private void FreeReference(int parentLine, int childLock, int currentUrl, int filterSet)
{
const int signHelper = 4096*1024;
var hilProduct = currentUrl - parentLine;
if (hilProduct >= signHelper || hilProduct <= -signHelper)
{
var midX = parentLine + currentUrl >> 1;
var midY = childLock + filterSet >> 1;
FreeReference(parentLine, childLock, midX, midY);
FreeReference(midX,midY,currentUrl,filterSet);
return;
}
// Here xStart and xEnd hold y fractions, while yStart and yEnd hold pixel rows.
var delta = filterSet - childLock;
var yStart = childLock >> 8;
var yEnd = filterSet >> 8;
var xStart = childLock & 0xFF;
var xEnd = filterSet & 0xFF;
if (yStart == yEnd)
{
RebuildSymbol(yStart,parentLine,xStart,currentUrl,xEnd);
return;
}
var yStep = 1;
int xStep;
int incX;
int addValue;
int mod;
int yMidline;
// A vertical edge stays in one column, so each row's area is cover times twice the x fraction
// (fraction 64 gives a factor of 128), and full rows add 256 or −256 cover.
if (hilProduct == 0) //vertical line
{
var xMidline = parentLine >> 8;
xStep = parentLine - (xMidline << 8) << 1; //2 * xMod
xEnd = 256; //end point of current pixel
if (delta < 0)
{
xEnd = 0; //end point of current pixel
yStep = -1;
}
yMidline = parentLine;
addValue = xEnd - xStart;
this.parentLine.AddContext(addValue,xStep*addValue);
yStart += yStep;
SortConfig(xMidline,yStart);
addValue = xEnd + xEnd - 256;
incX = xStep * addValue;
while (yStart != yEnd)
{
this.parentLine.IncreaseStub(addValue,incX);
yStart += yStep;
SortConfig(xMidline,yStart);
}
addValue = (filterSet & 0xFF) - 256 + xEnd;
this.parentLine.AddContext(addValue,xStep*addValue);
return;
}
// General case: the x at each row boundary comes from floor division with a carried remainder, and
// each row's piece is handed to RebuildSymbol.
incX = (256 - xStart) * hilProduct;
xEnd = 256; //end point of current pixel
if (delta < 0) //down
{
incX = xStart * hilProduct;
xEnd = 0; //end point of current pixel
yStep = -1;
delta = -delta;
}
addValue = incX / delta;
mod = incX % delta;
if (mod < 0)
{
addValue--;
mod += delta;
}
yMidline = parentLine + addValue;
RebuildSymbol(yStart,parentLine,xStart,yMidline,xEnd);
yStart += yStep;
SortConfig(yMidline >> 8,yStart);
if (yStart != yEnd)
{
incX = 256 * hilProduct;
var incXD = incX / delta; //integer division
var incXM = incX % delta;
if (incXM < 0)
{
incXD--;
incXM += delta;
}
mod -= delta;
while (yStart != yEnd)
{
addValue = incXD;
mod += incXM;
if (mod >= 0)
{
mod -= delta;
addValue++;
}
var yMid = yMidline + addValue;
RebuildSymbol(yStart, yMidline, 256 - xEnd, yMid, xEnd);
yMidline = yMid;
yStart += yStep;
SortConfig(yMidline >> 8, yStart);
}
}
RebuildSymbol(yStart, yMidline, 256 - xEnd, currentUrl, filterSet & 0xFF);
}
/// <summary>
/// Resets the cells, bounds and pen; the bucket array is cleared but kept for reuse.
/// </summary>
internal void CleanXmlFile()
{
reasonPosition.optionsCache = null;
captionLength = reasonPosition;
Array.Clear(filterHeader , 0 , filterHeader.Length);
parentLine = childLock.CloseEmulator(32767,32767,0,0); //init sentinels
currentUrl = 0;
filterSet = 0;
nextName = int.MaxValue;
nextReason = int.MaxValue;
optionsCache = int.MinValue;
managerCollection = int.MinValue;
lineID = false;
}
/// <summary>
/// Move-to: a previously sorted result is discarded first, then the pen moves and the current cell
/// becomes the one under the point.
/// </summary>
internal void GenerateAddin(int parentLine, int childLock)
{
if (lineID)
{
CleanXmlFile();
}
SortConfig(parentLine >> 8 , childLock >> 8);
currentUrl = parentLine;
filterSet = childLock;
}
/// <summary>
/// Line-to from the pen, which then moves to the end point, and any sorted result is marked stale.
/// </summary>
internal void RegisterAssistant(int parentLine, int childLock)
{
FreeReference(currentUrl, filterSet, parentLine, childLock);
currentUrl = parentLine;
filterSet = childLock;
lineID = false;
}
/// <summary>
/// Bin-sorts the cell list into one bucket per row, from nextReason to managerCollection, keeping
/// each bucket ascending by x through insertion; a new cell goes before cells of equal x. Returns
/// early when already sorted or when no cell was linked.
/// </summary>
internal void CheckNode()
{
if (lineID)
{
return; //done already
}
SplitCondition();
if (reasonPosition.optionsCache == null)
{
return; // no path, don't initialize list
}
// For example, rows 5 through 9 need 5 buckets.
var listSize = managerCollection - nextReason + 1;
if (filterHeader.Length < listSize)
{
filterHeader = new ServerTable[listSize];
}
Array.Clear(filterHeader, 0, filterHeader.Length);
// bin sort by yTop to get y list
for (var curLine = reasonPosition.optionsCache; curLine != null; curLine = curLine.optionsCache)
{
// insert by xLeft into line list
if (filterHeader[curLine.childLock - nextReason] == null)
{
curLine.nextName = null;
filterHeader[curLine.childLock - nextReason] = curLine;
}
else
{
ServerTable lastCurline = null;
var curCurline = filterHeader[curLine.childLock - nextReason];
while (curCurline != null && curCurline.parentLine < curLine.parentLine)
{
lastCurline = curCurline;
curCurline = curCurline.nextName;
}
if (lastCurline == null)
{
curLine.nextName = curCurline;
filterHeader[curLine.childLock - nextReason] = curLine;
}
else
{
lastCurline.nextName = curLine;
curLine.nextName = curCurline;
}
}
}
lineID = true;
}
/// <summary>
/// Returns the head of row parentLine's x-sorted list, or null when that row is empty; the row must
/// lie within the sorted range.
/// </summary>
internal ServerTable ViewRegistry(uint parentLine)
{
return filterHeader[(int)(parentLine - nextReason)];
}
}
