/*
 * Turns path outlines into per-scanline coverage spans. Points arrive as doubles and are
 * multiplied by 256 into integers with 8 fractional bits. They are optionally clipped against a
 * box using outcodes and a parametric clip, then passed as move and line calls to a PackageService
 * that accumulates per-cell cover and area. AddEmulator bins those cells by row; after that, each
 * JoinImage call turns one non-empty row into spans on a DeploymentEventArgs, under either the
 * winding or the alternate fill rule. LoadPackage first strokes (and optionally dashes) a path,
 * then feeds the outline through the same route, while a small subpath state decides when moves
 * and closes become edges.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp;

internal class DatabaseResolver {
/// <summary>
/// Limits used by InsertBitmap: 511 masks coverage into a repeating 0..511 cycle for the alternate
/// rule, and 255 is the full value when thresholding.
/// </summary>
private enum AddinHelper
{
parentLine = 256,
childLock = 255,
currentUrl = 512,
filterSet = 511
}
/// <summary>
/// Subpath state: parentLine means no subpath has begun (or its start was outside the clip box),
/// childLock means a subpath is open with its first point in lineID and captionLength, and
/// currentUrl means it has been closed.
/// </summary>
private enum MethodHelper
{
parentLine,
childLock,
currentUrl
}
private readonly ActivatorStack parentLine;
private readonly AssemblyScope childLock;
/// <summary>
/// Stroker that LoadPackage configures, built over the two objects above.
/// </summary>
private readonly ReferenceContext currentUrl;
/// <summary>
/// Reused holder that receives each stroked outline before it is rasterized.
/// </summary>
private readonly PathEditor filterSet;
private const int
nextName = 0;
private const int
nextReason = 1;
private const int
optionsCache = 2;
/// <summary>
/// Fill rule; PdfFillMode.Alternate selects the even-odd folding in InsertBitmap, and any other
/// value is treated as winding.
/// </summary>
private PdfFillMode managerCollection;
/// <summary>
/// lineID and captionLength hold the first emitted point of the open subpath in fixed point;
/// ListStream draws back to it to close the subpath.
/// </summary>
private int lineID;
private int captionLength;
/// <summary>
/// reasonPosition and filterHeader keep the unclipped subpath start, so DisableActivator can close
/// through the clipper.
/// </summary>
private int reasonPosition;
private int filterHeader;
/// <summary>
/// optionsCollection and colorEnabled are the previous unclipped point, and logCollection is its
/// outcode; UpdateControl clips each new segment starting from them.
/// </summary>
private int optionsCollection;
private int colorEnabled;
private int logCollection;
private MethodHelper optionsInstance;
/// <summary>
/// Clip box in fixed-point units, honoured only while currentNode is true.
/// </summary>
private BoundingBox generatorToken;
private bool currentNode;
/// <summary>
/// Current scanline row for JoinImage; AddEmulator sets it to the minimum cell row.
/// </summary>
private int syncObjectDisposed;
internal PackageService generatorCollection;
internal DatabaseResolver(PackageService parentLine)
{
managerCollection = PdfFillMode.Winding;
lineID = 0;
captionLength = 0;
optionsInstance = MethodHelper.parentLine;
currentNode = false;
generatorToken = new BoundingBox();
generatorCollection = parentLine;
this.parentLine = new ActivatorStack();
childLock = new AssemblyScope();
currentUrl = new ReferenceContext(this.parentLine,childLock);
filterSet = new PathEditor();
}
internal PdfFillMode GenerateAddin
{
get => managerCollection;
set => managerCollection = value;
}
/// <summary>
/// Resets for a new shape: clears the accumulator, restores the winding rule, turns clipping off
/// and returns to the no-subpath state. A caller that only wants a fresh accumulator must restore
/// the fill rule and clip flag itself, as ViewPartition does.
/// </summary>
internal void RegisterAssistant()
{
generatorCollection.CleanXmlFile();
managerCollection = PdfFillMode.Winding;
lineID = 0;
captionLength = 0;
optionsInstance = MethodHelper.parentLine; //type of segment
currentNode = false;
optionsInstance = MethodHelper.parentLine; //uninitialized state
parentLine.QuotePlugin();
childLock.QuotePlugin();
}
/// <summary>
/// Sets the clip box in fixed point and enables clipping until the next reset; for example 10.5
/// becomes 2688.
/// </summary>
internal void CheckNode(double parentLine, double childLock, double currentUrl, double filterSet)
{
generatorToken.X1 = (int)(parentLine * 256);
generatorToken.Y1 = (int)(childLock * 256);
generatorToken.X2 = (int)(currentUrl * 256);
generatorToken.Y2 = (int)(filterSet * 256);
currentNode = true;
}
/// <summary>
/// Dispatches one path point by its code: codes accepted by PageEditor.CheckNode close the subpath,
/// SplitCondition codes start a new subpath at the point, and TestProcess codes draw a line to it.
/// Any other code is ignored.
/// </summary>
internal void ViewRegistry(double parentLine, double childLock, int currentUrl)
{
if (PageEditor.CheckNode(currentUrl))
{
DisableActivator();
}
else if (PageEditor.SplitCondition(currentUrl))
{
ViewPartition((int)(parentLine*256),(int)(childLock*256));
}
else if (PageEditor.TestProcess(currentUrl))
{
JoinTextFile((int)(parentLine*256),(int)(childLock*256));
}
}
internal void ViewPartition(int parentLine, int childLock)
{
// With clipping on, only a start point inside the box begins a subpath here; an outside start
// leaves the state uninitialized, so the first clipped point of the next line begins it instead.
if (currentNode)
{
// Cells that were already sorted for output mean a new shape is starting, so the accumulator is
// reset. The fill rule is kept and clipping is re-enabled, because RegisterAssistant turns it off.
if (generatorCollection.BuildTemplate)
{
PdfFillMode mode = managerCollection;
RegisterAssistant();
managerCollection = mode;
currentNode = true;
}
if (optionsInstance == MethodHelper.childLock)
{
DisableActivator();
}
// The new point becomes both the subpath start and the previous point for clipping.
optionsCollection = reasonPosition = parentLine;
colorEnabled = filterHeader = childLock;
optionsInstance = MethodHelper.parentLine;
logCollection = CleanSymbol(parentLine,childLock,generatorToken);
if (logCollection == 0)
{
AddDomain(parentLine, childLock);
}
}
else
{
AddDomain(parentLine,childLock);
}
}
/// <summary>
/// Line-to: clipped through UpdateControl when clipping is on, otherwise passed straight to
/// DeployIcon.
/// </summary>
internal void JoinTextFile(int parentLine, int childLock)
{
if (currentNode)
{
UpdateControl(parentLine, childLock);
}
else
{
DeployIcon(parentLine, childLock);
}
}
/// <summary>
/// Closes the open subpath. Under clipping, the closing segment back to the unclipped start is
/// clipped like any other line first, then ListStream joins the last emitted point back to the
/// first emitted one.
/// </summary>
internal void DisableActivator()
{
if (optionsInstance != MethodHelper.childLock)
{
//there is no active edge
return; //don’t have to do anything
}
if (currentNode)
{
//add line joining previous vertex to first to make a closed polygon
UpdateControl(reasonPosition,filterHeader);
}
ListStream();
}
/// <summary>
/// Converts accumulated coverage into an alpha of 0..255. The input is in area units, 512 times
/// cover, so shifting right by 9 gives cover where 256 means full. Under the alternate rule a
/// shifted value of 700 masks to 188 and stays, while 400 folds to 512 − 400 = 112. Winding values
/// above 255 are clamped, so a full 256 gives 255. When childLock is set, the result is thresholded
/// at 127 to either 0 or 255.
/// </summary>
internal int InsertBitmap(int parentLine, bool childLock)
{
//single point line gets approximated with a horizontal little line
var yMid = parentLine >> 9;
if (yMid < 0)
{
yMid = -yMid;
}
if (managerCollection == PdfFillMode.Alternate)
{
//Map even and odd to a repetetive increasing/decreasing 0-255 interval
yMid &= (int)AddinHelper.filterSet;
if (yMid > 256)
{
yMid = 512 - yMid;
}
}
if (childLock) //inverted ?
{
yMid = yMid > 127 ? (int)DatabaseResolver.AddinHelper.childLock : 0;
}
if (yMid > 255)
{
yMid = 255;
}
return yMid;
}
/// <summary>
/// Prepares scanning by closing any open subpath and having the accumulator bin-sort its cells by
/// row. Returns false when no cell was recorded; on true, JoinImage may be called until it returns
/// false.
/// </summary>
internal bool AddEmulator()
{
DisableActivator();
generatorCollection.CheckNode();
if (generatorCollection.BatchBuildBitmap == null) //anything to bin sort?
{
return false;
}
syncObjectDisposed = generatorCollection.nextReason;
// scan y,getting a range of lines sorted on x at each y
return true;
}
/// <summary>
/// Emits the next row that has any coverage into parentLine and returns true, or returns false once
/// the cursor passes the maximum row; rows whose spans come out empty are skipped within the same
/// call. Each row walks its x-sorted cells and merges cells that share an x. A cell with nonzero
/// area gives a single-pixel alpha from cover scaled by currentUrl minus area. The gap up to the
/// next cell becomes a run at the running cover alone, since fully covered pixels carry no area.
/// </summary>
internal bool JoinImage(DeploymentEventArgs parentLine, bool childLock, double currentUrl)
{
var i = true;
while (i)
{
if (syncObjectDisposed > generatorCollection.managerCollection)
{
i = false;
}
else
{
// setup out,span,count
parentLine.SplitCondition(syncObjectDisposed);
var iPtr = generatorCollection.ViewRegistry((uint)syncObjectDisposed);
var pos = 0;
var l = 0;
while (iPtr != null)
{
var xLeft = iPtr.parentLine;
var delta = iPtr.filterSet;
pos += iPtr.currentUrl;
// Sorting places cells with equal x next to each other, so merging stops at the first different x.
while ((iPtr = iPtr.nextName) != null)
{
if (iPtr.parentLine != xLeft)
{
break;
}
delta += iPtr.filterSet;
pos += iPtr.currentUrl;
}
int r;
if (delta != 0)
{
l = (int)(pos*currentUrl);
r = InsertBitmap((l << 9) - delta,childLock);
if (r != 0)
{
parentLine.TestProcess(xLeft, r);
}
// This pixel is done, so any run starts just after it.
xLeft++;
}
// A run is emitted only when the next cell lies further right; after the last cell iPtr is null
// and nothing beyond it is filled.
if (iPtr != null && iPtr.parentLine > xLeft)
{
l = (int)(pos*currentUrl);
r = InsertBitmap(l << 9,childLock);
if (r != 0)
{
parentLine.BatchBuildBitmap(xLeft, iPtr.parentLine - xLeft, r);
}
}
}
// FreeReference gives the span count, and zero means nothing visible, so the next row is tried.
if (parentLine.FreeReference() == 0) // no point
{
syncObjectDisposed++;
continue;
}
break;
}
}
// i is still true only when a row was emitted; the cursor then moves to the following row for the
// next call.
if (i)
{
parentLine.SortConfig(syncObjectDisposed);
syncObjectDisposed++;
}
return i;
}
/// <summary>
/// After OpenDrive(childLock), feeds each point returned by BuildTemplate through ViewRegistry
/// until PageEditor.SortConfig accepts the returned code.
/// </summary>
internal void FreeTemplate(DirectorySite parentLine, int childLock = 0)
{
double x = 0;
double y = 0;
parentLine.OpenDrive(childLock);
int code;
while (!PageEditor.SortConfig(code = parentLine.BuildTemplate(ref x,ref y)))
{
ViewRegistry(x,y,code);
}
}
/// <summary>
/// Same walk as FreeTemplate from position 0, except each point is transformed by the matrix before
/// it is rasterized.
/// </summary>
internal void ListVector(PathEditor parentLine, PdfMatrix childLock)
{
double x = 0;
double y = 0;
parentLine.OpenDrive(0);
int code;
while (!PageEditor.SortConfig(code = parentLine.BuildTemplate(ref x,ref y)))
{
childLock.TransformPoint(ref x,ref y);
ViewRegistry(x,y,code);
}
}
/// <summary>
/// Starts a subpath at a fixed-point point, first closing any open one so edges of different
/// subpaths never join.
/// </summary>
private void AddDomain(int parentLine, int childLock)
{
if (optionsInstance == MethodHelper.childLock)
{
// Implicitly close the already started segment.
ListStream();
}
generatorCollection.GenerateAddin(parentLine, childLock);
lineID = parentLine;
captionLength = childLock;
optionsInstance = MethodHelper.childLock; //state
}
/// <summary>
/// Adds an edge to the point unless no subpath has begun; after a close the edge starts from the
/// subpath's first point and the subpath reopens.
/// </summary>
private void DeployIcon(int parentLine, int childLock)
{
if (optionsInstance != MethodHelper.parentLine)
{
generatorCollection.RegisterAssistant(parentLine, childLock);
optionsInstance = MethodHelper.childLock;
}
}
/// <summary>
/// Adds the closing edge back to lineID, captionLength, and does nothing unless a subpath is open.
/// </summary>
internal void ListStream()
{
if (optionsInstance == MethodHelper.childLock) // Need to add the closing line?
{
generatorCollection.RegisterAssistant(lineID, captionLength);
optionsInstance = MethodHelper.currentUrl; //state
}
}
/// <summary>
/// Clips the segment from the previous point to (parentLine, childLock) and emits whatever
/// survives. Equal outcodes of zero mean both ends are inside, so the end point is emitted
/// directly; equal nonzero outcodes emit nothing. Otherwise RemoveBuilder supplies the points to
/// emit, including box corners, so the outline keeps enclosing the area it sweeps along the box
/// edges.
/// </summary>
internal void UpdateControl(int parentLine, int childLock)
{
//Implicitly close last subpath, if necessary
var lastFlags = CleanSymbol(parentLine,childLock,generatorToken);
if (logCollection == lastFlags) //trivially accept or reject
{
if (lastFlags == 0) //previous was in box
{
if (optionsInstance == MethodHelper.parentLine) //uninit
{
AddDomain(parentLine,childLock);
}
else //current is in box
{
DeployIcon(parentLine,childLock);
}
}
}
else //need to clip edge
{
var x = new [] { 0, 0, 0, 0 };
var y = new [] { 0, 0, 0, 0 };
var count = RemoveBuilder(optionsCollection,colorEnabled,parentLine,childLock,generatorToken,x,y);
var i = 0;
while (count-- > 0)
{
// The first surviving point begins the subpath when the subpath start lay outside the box.
if (optionsInstance == MethodHelper.parentLine)
{
AddDomain(x[i],y[i]);
}
else
{
DeployIcon(x[i],y[i]);
}
i++;
}
}
// The end point becomes the previous point even when outside, so the next segment is clipped from
// its true position.
logCollection = lastFlags;
optionsCollection = parentLine;
colorEnabled = childLock;
}
/// <summary>
/// Outcode: bit 0 means x beyond X2, bit 1 means y beyond Y2, bit 2 means x below X1 and bit 3
/// means y below Y1. A point left of X1 with y above Y2 gives 2 | 4 = 6; 0 means inside, edges
/// included.
/// </summary>
internal int CleanSymbol(int parentLine, int childLock, BoundingBox currentUrl)
{
var left = parentLine < currentUrl.X1 ? 1 : 0;
var bottom = childLock < currentUrl.Y1 ? 1 : 0;
var right = parentLine > currentUrl.X2;
var top = childLock > currentUrl.Y2 ? 1 : 0;
return (right ? 1 : 0) | (top << 1) | (left << 2) | (bottom << 3);
}
/// <summary>
/// Parametric clip of the segment (parentLine, childLock) → (currentUrl, filterSet) against the
/// box; it writes points into nextReason and optionsCache and returns their count. lft and bot are
/// the box sides met first in the segment's direction, rgt and top those met last, and sLeft and
/// sBot are the crossing parameters for the first pair. With a box of 0..1000 on both axes and the
/// segment (−500,500) → (500,500), sLeft is 0.5 and sBot is hugely negative. The result is (0,500)
/// and the end point (500,500), count 2.
/// </summary>
internal int RemoveBuilder(int parentLine, int childLock, int currentUrl, int filterSet, BoundingBox nextName, int[] nextReason, int[] optionsCache)
{
var index = 0;
double psx = currentUrl - parentLine;
double psy = filterSet - childLock;
var count = 0;
// avoid division by 0
if (psx == 0)
{
// The tiny substitute is signed so that a segment whose x lies inside the box gets a hugely
// negative entry parameter on that axis and a hugely positive exit parameter, leaving the other
// axis to decide.
psx = parentLine > nextName.X1 ? -1.0e-30f : 1.0e-30f;
}
float lft,rgt;
if (psx > 0)
{
lft = nextName.X1;
rgt = nextName.X2;
}
else
{
lft = nextName.X2;
rgt = nextName.X1;
}
var sLeft = (lft - parentLine) / psx;
if (psy == 0)
{
psy = childLock > nextName.Y1 ? -1.0e-30f : 1.0e-30f;
}
double bot,top;
if (psy > 0)
{
bot = nextName.Y1;
top = nextName.Y2;
}
else
{
bot = nextName.Y2;
top = nextName.Y1;
}
var sBot = (bot - childLock) / psy;
double sIn;
double sOut;
if (sLeft < sBot)
{
sIn = sLeft;
sOut = sBot;
}
else
{
sIn = sBot;
sOut = sLeft;
}
// sIn above 1 means the segment ends before reaching either first side, so nothing is emitted.
if (sIn <= 1)
{
// Both first sides are crossed after the start, so the corner where they meet is added to keep the
// outline wrapped around the box.
if (0 < sIn)
{
nextReason[index] = (int)lft;
optionsCache[index] = (int)bot;
index++;
count++;
}
if (sOut <= 1)
{
var sRight2 = (rgt - parentLine) / psx;
var sTop2 = (top - childLock) / psy;
var sMax = sRight2 < sTop2 ? sRight2 : sTop2;
// When both parameters are non-positive, the segment had already left through an exit side before
// its start, and nothing more is added.
if (sOut > 0 || sMax > 0)
{
// The line is inside between sOut and sMax, so the entry point (when after the start) and then the
// exit point, or the real end when sMax reaches 1, are added, rounded to the nearest unit.
if (sOut <= sMax)
{
if (sOut > 0)
{
if (sLeft > sBot)
{
nextReason[index] = (int)(lft + 0.5);
optionsCache[index] = (int)(childLock + psy * sLeft + 0.5);
}
else
{
nextReason[index] = (int)(parentLine + psx * sBot + 0.5);
optionsCache[index] = (int)(bot + 0.5);
}
index++;
count++;
}
if (sMax < 1)
{
if (sRight2 < sTop2)
{
nextReason[index] = (int)(rgt + 0.5);
optionsCache[index] = (int)(childLock + psy * sRight2 + 0.5);
}
else
{
nextReason[index] = (int)(parentLine + psx * sTop2 + 0.5);
optionsCache[index] = (int)(top + 0.5);
}
}
else
{
nextReason[index] = currentUrl;
optionsCache[index] = filterSet;
}
index++;
count++;
}
else
{
// The line passes the box without entering it, and a box corner stands in for it: (lft, top) when
// the x side is crossed later, otherwise (rgt, bot).
if (sLeft > sBot)
{
nextReason[index] = (int)(lft + 0.5);
optionsCache[index] = (int)(top + 0.5);
}
else
{
nextReason[index] = (int)(rgt + 0.5);
optionsCache[index] = (int)(bot + 0.5);
}
index++;
count++;
}
}
}
}
return count;
}
/// <summary>
/// Strokes parentLine with the settings in childLock under matrix currentUrl and rasterizes the
/// outline. When the width times the scale from TreeNodeStack.ChangeGroup is below 0.3, the width
/// becomes 1 / scale; for example, width 0.1 at scale 2 becomes 0.5. With nextReason set, widths of
/// 1 or more shrink by 0.7, and dash lengths and phase are multiplied by filterSet. Returns 2.5 for
/// hairlines under 0.1 that stay between 0.3 and 0.75 after scaling without nextReason (width 0.05
/// at scale 10); otherwise returns 1.
/// </summary>
internal double LoadPackage(DirectorySite parentLine, StrokeContext childLock, PdfMatrix currentUrl, double filterSet = 1, bool nextName = false, bool nextReason = false)
{
var scaleFactor = TreeNodeStack.ChangeGroup(currentUrl);
var devWidth = childLock.LineWidth;
if (devWidth * scaleFactor < 0.3)
{
devWidth = 1 / scaleFactor;
}
if (devWidth >= 1 & nextReason)
{
devWidth *= 0.7;
}
if (childLock.DashPattern == null || childLock.DashPattern.Length == 0)
{
this.currentUrl.DeleteTemplate();
this.currentUrl.DeleteWindow = childLock.LineJoin;
this.currentUrl.DisableConfig = childLock.LineCap;
this.currentUrl.RemoveBuilder = (float)childLock.MiterLimit;
this.currentUrl.CleanSymbol = (float)devWidth;
this.filterSet.TestProcess(parentLine, this.currentUrl);
ListVector(this.filterSet,currentUrl);
}
else
{
var dash = new ServerQueue();
double[] dashPattern;
// An odd-length pattern is repeated once so on and off entries pair up; [2,1,4] becomes
// [2,1,4,2,1,4].
if (childLock.DashPattern.Length % 2 == 1)
{
dashPattern = new double[childLock.DashPattern.Length*2];
Array.Copy(childLock.DashPattern,0,dashPattern,0,childLock.DashPattern.Length);
Array.Copy(childLock.DashPattern,0,dashPattern,childLock.DashPattern.Length,childLock.DashPattern.Length);
}
else
{
dashPattern = childLock.DashPattern;
}
for (var i = 0; i < dashPattern.Length; i += 2)
{
var dashOn = dashPattern[i];
// Near-zero dashes become 0.1 so they still leave a mark, and negative gaps become 0.
if (dashOn <= 1e-6f)
{
dashOn = 0.1F;
}
var dashOff = dashPattern[i + 1];
if (dashOff < 0)
{
dashOff = 0;
}
dash.AddDomain(dashOn*filterSet,dashOff*filterSet);
}
dash.DeployIcon(childLock.DashPhase*filterSet);
this.currentUrl.DeleteTemplate();
this.currentUrl.DeleteWindow = childLock.LineJoin;
this.currentUrl.DisableConfig = childLock.LineCap;
this.currentUrl.RemoveBuilder = (float)childLock.MiterLimit;
this.currentUrl.CleanSymbol = (float)devWidth;
// The dashed copy is built first and then stroked into filterSet, so the dashes take the join, cap
// and width just set.
var dummyPath = new PathEditor();
dummyPath.TestProcess(parentLine,dash);
this.filterSet.TestProcess(dummyPath,this.currentUrl);
ListVector(this.filterSet,currentUrl);
}
if (childLock.LineWidth < 0.1 && devWidth * scaleFactor < 0.75 && ! nextReason)
{
return 2.5;
}
return 1;
}
}
