/*
 * Stores a set of paths of two-dimensional points in the BatchBuildQueue dictionary and builds a
 * drawable appearance from them. The paths sit under the SelectionLoader.lastLog key as a list of
 * flat SolutionList number lists, and a padded bounding rectangle sits under activePropStore.
 * PrintView converts between these flat lists and jagged ActionList arrays, applying
 * FormatPartition on the way out and keywordsLength on the way in. SelectAddin rebuilds the lists
 * and the rectangle and then calls SortRegistry, which writes a content stream with line style
 * from generatorInitialized and stores it under lastWindow. The XML methods write and read the
 * same paths, color and width.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector {
public class ConfigProvider : ToolbarTree {
/// <summary>
/// Holds the array last assigned through the PrintView setter, so SaveMemory can replay it through
/// SelectAddin. Reading PrintView and loading from XML do not update it.
/// </summary>
private ActionList[][] firstCancel;

/// <summary>
/// Holds the style object: EditConfig is used as the line width, RemoveProcess as the color,
/// AttachDrive as the dash selector and ToggleDatabase as the dash array. Wherever a non-null
/// instance is assigned, its ReplaceComponent is pointed back at this provider.
/// </summary>
private ResourceDictionary generatorInitialized;

/// <summary>
/// Seeds an empty provider: an empty path list, plus rectangle and valuesSet arrays whose lengths
/// and values all come from the SaveLine and AttachDrive lookups.
/// </summary>
public ConfigProvider() {
BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.fontToken;
BatchBuildQueue[SelectionLoader.lastLog] = new SolutionList();
double[] rect = new double[PaneManagerContextEditor.SaveLine(2646927)];
rect[PaneManagerContextEditor.SaveLine(2646931)] = PaneManagerContextEditor.AttachDrive(2646935);
rect[PaneManagerContextEditor.SaveLine(2646943)] = PaneManagerContextEditor.AttachDrive(2646947);
BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(rect);
double[] border = new double[PaneManagerContextEditor.SaveLine(2646955)];
border[PaneManagerContextEditor.SaveLine(2646959)] = PaneManagerContextEditor.AttachDrive(2646963);
BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(border);
sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2646971);
generatorInitialized = new ResourceDictionary();
generatorInitialized.ReplaceComponent = this;
}

/// <summary>
/// Loads from an existing dictionary. The style comes from the timerHandle entry when that entry is
/// an AddinHelper; otherwise a default ResourceDictionary is created.
/// </summary>
internal ConfigProvider(AddinHelper lineAvailable) : base(lineAvailable) {
sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2646975);
AddinHelper style = lineAvailable[SelectionLoader.timerHandle] as AddinHelper;
// With a style entry present, the branch depends only on a looked-up value; without one, it
// depends on whether valuesSet exists. Every path leaves generatorInitialized non-null and linked
// back to this provider.
if (style != null ? PaneManagerContextEditor.SaveLine(2646979) != 0 : lineAvailable[SelectionLoader.valuesSet] != null) {
generatorInitialized = style != null ? new ResourceDictionary(style) : new ResourceDictionary();
generatorInitialized.ReplaceComponent = this;
} else {
generatorInitialized = new ResourceDictionary();
generatorInitialized.ReplaceComponent = this;
}
}

/// <summary>
/// Builds new arrays from the stored numbers on every read. Editing the returned points therefore
/// changes nothing until the array is assigned back, which the SearchControl setter relies on.
/// Entries that are not SolutionList leave a null row.
/// </summary>
public ActionList[][] PrintView {
get {
ActionList[][] points = null;
SolutionList inkList = BatchBuildQueue[SelectionLoader.lastLog] as SolutionList;
if (inkList == null ? PaneManagerContextEditor.SaveLine(2646239) != 0 : inkList.OpenQueue > PaneManagerContextEditor.SaveLine(2646235)) {
points = new ActionList[inkList.OpenQueue][];
for (int i = PaneManagerContextEditor.SaveLine(2646243); i < points.Length; i += PaneManagerContextEditor.SaveLine(2646271)) {
SolutionList path = inkList[i] as SolutionList;
if (path != null) {
// Integer division gives the point count per path, so any leftover trailing value is ignored.
points[i] = new ActionList[path.OpenQueue / PaneManagerContextEditor.SaveLine(2646247)];
for (int j = PaneManagerContextEditor.SaveLine(2646251); j < points[i].Length; j += PaneManagerContextEditor.SaveLine(2646267)) {
// x and y are read at positions derived from j with a looked-up multiplier and offset. These
// mirror how SelectAddin appends two Components per point.
double x = path.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2646255) * j);
double y = path.BatchBuildNetwork((PaneManagerContextEditor.SaveLine(2646259) * j) + PaneManagerContextEditor.SaveLine(2646263));
// Stored coordinates are passed through OutlineSite.OrderPartition only when FormatPartition is
// set. Otherwise they are returned as stored.
if (FormatPartition != null) {
points[i][j] = OutlineSite.OrderPartition(new ActionList(x, y), FormatPartition);
} else {
points[i][j] = new ActionList(x, y);
}
}
}
}
}

return points;
}

// A null value removes the stored paths but leaves the rectangle and appearance entries as they
// were. A non-null value is rebuilt only when keywordsLength is set; otherwise it waits in
// firstCancel until SaveMemory runs.
set {
firstCancel = value;
if (value == null) {
BatchBuildQueue[SelectionLoader.lastLog] = null;
} else if (keywordsLength != null) {
SelectAddin(firstCancel);
}
}
}

/// <summary>
/// A non-null style is copied into the timerHandle entry, linked back to this provider and rendered
/// at once through SortRegistry. A null style makes QuoteWindow be called on the dictionary with a
/// looked-up key.
/// </summary>
public ResourceDictionary ToggleEditor {
get {
return generatorInitialized;
}

set {
generatorInitialized = value;
if (generatorInitialized != null) {
BatchBuildQueue[SelectionLoader.timerHandle] = generatorInitialized.RebuildAddin;
generatorInitialized.ReplaceComponent = this;
SortRegistry(PaneManagerContextEditor.SaveLine(2646275) != 0);
} else {
BatchBuildQueue.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(30631));
}
}
}

/// <summary>
/// Moves every point by the difference between the new and current positions. For example, a
/// current position of (10,20) and a new one of (15,18) give dx=5 and dy=-2, so a point at (12,30)
/// becomes (17,28).
/// </summary>
public override NetworkScope SearchControl {
get {
return base.SearchControl;
}

set {
if (value == null) {
throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631));
}

// The deltas are taken from base.SearchControl before any point is changed.
double dx = value.ReplaceComponent - base.SearchControl.ReplaceComponent;
double dy = value.AttachDrive - base.SearchControl.AttachDrive;
ActionList[][] points = PrintView;
// When no paths are stored there is nothing to move, so the setter returns without writing
// anything.
if (points == null) {
return;
}

for (int i = PaneManagerContextEditor.SaveLine(2646279); i < points.Length; i += PaneManagerContextEditor.SaveLine(2646291)) {
for (int j = PaneManagerContextEditor.SaveLine(2646283); j < points[i].Length; j += PaneManagerContextEditor.SaveLine(2646287)) {
points[i][j].SaveLine += dx;
points[i][j].RebuildAddin += dy;
}
}

// Writing back through the PrintView setter caches the array in firstCancel. When keywordsLength
// is set, it also rebuilds the stored lists, the rectangle and the appearance.
PrintView = points;
}
}

/// <summary>
/// Ignores its argument and replays the last assigned array, if there is one.
/// </summary>
protected override void SaveMemory(PaneInvoker lineAvailable) {
if (firstCancel != null) {
SelectAddin(firstCancel);
}
}

/// <summary>
/// Replaces the stored path list with a new one and fills it. Each non-null point is passed through
/// OutlineSite.NavigateXmlFile with keywordsLength and appended as two Components. Rows that fail
/// the length test are skipped whole, and null points are skipped within a row.
/// </summary>
private void SelectAddin(ActionList[][] lineAvailable) {
// The starting extents come from lookups, and the comparisons below only widen them.
double minX = PaneManagerContextEditor.AttachDrive(2646295);
double minY = PaneManagerContextEditor.AttachDrive(2646303);
double maxX = PaneManagerContextEditor.AttachDrive(2646311);
double maxY = PaneManagerContextEditor.AttachDrive(2646319);
bool hasPoints = PaneManagerContextEditor.SaveLine(2646327) != 0;
SolutionList inkList = new SolutionList();
BatchBuildQueue[SelectionLoader.lastLog] = inkList;
for (int i = PaneManagerContextEditor.SaveLine(2646331); i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(2646355)) {
if (lineAvailable[i] == null ? PaneManagerContextEditor.SaveLine(2646339) != 0 : lineAvailable[i].Length > PaneManagerContextEditor.SaveLine(2646335)) {
SolutionList path = new SolutionList();
for (int j = PaneManagerContextEditor.SaveLine(2646343); j < lineAvailable[i].Length; j += PaneManagerContextEditor.SaveLine(2646351)) {
if (lineAvailable[i][j] != null) {
ActionList point = OutlineSite.NavigateXmlFile(lineAvailable[i][j], keywordsLength);
path.ExtractOutline(new Component(point.SaveLine));
path.ExtractOutline(new Component(point.RebuildAddin));
// For points (3,4) and (1,7), minX ends no higher than 1 and maxX no lower than 3. Likewise, minY
// ends no higher than 4 and maxY no lower than 7.
if (point.SaveLine < minX) {
minX = point.SaveLine;
}

if (point.SaveLine > maxX) {
maxX = point.SaveLine;
}

if (point.RebuildAddin < minY) {
minY = point.RebuildAddin;
}

if (point.RebuildAddin > maxY) {
maxY = point.RebuildAddin;
}

// hasPoints is set from a lookup once at least one point has been processed, which gates the
// rectangle update below.
hasPoints = PaneManagerContextEditor.SaveLine(2646347) != 0;
}
}

// A row is appended even when every point in it was null, which gives an empty entry.
inkList.ExtractOutline(path);
}
}

// The rectangle is replaced only when points were seen; otherwise the previous rectangle stays.
if (hasPoints) {
double[] rect = new double[PaneManagerContextEditor.SaveLine(2646359)];
// Each minimum is lowered and each maximum raised by a looked-up margin, so the rectangle encloses
// the points with padding.
rect[PaneManagerContextEditor.SaveLine(2646363)] = minX - PaneManagerContextEditor.AttachDrive(2646367);
rect[PaneManagerContextEditor.SaveLine(2646375)] = minY - PaneManagerContextEditor.AttachDrive(2646379);
rect[PaneManagerContextEditor.SaveLine(2646387)] = maxX + PaneManagerContextEditor.AttachDrive(2646391);
rect[PaneManagerContextEditor.SaveLine(2646399)] = maxY + PaneManagerContextEditor.AttachDrive(2646403);
BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(rect);
}

SortRegistry(PaneManagerContextEditor.SaveLine(2646411) != 0);
}

/// <summary>
/// Recomputes extents from the stored numbers, which are already transformed, and replaces the
/// padded rectangle only under the conditions below. Unlike SelectAddin, it neither rebuilds the
/// paths nor calls SortRegistry.
/// </summary>
internal void ClearFunction() {
double minX = PaneManagerContextEditor.AttachDrive(2646415);
double minY = PaneManagerContextEditor.AttachDrive(2646423);
double maxX = PaneManagerContextEditor.AttachDrive(2646431);
double maxY = PaneManagerContextEditor.AttachDrive(2646439);
bool hasPoints = PaneManagerContextEditor.SaveLine(2646447) != 0;
SolutionList inkList = BatchBuildQueue[SelectionLoader.lastLog] as SolutionList;
if (inkList == null ? PaneManagerContextEditor.SaveLine(2646455) != 0 : inkList.OpenQueue > PaneManagerContextEditor.SaveLine(2646451)) {
for (int i = PaneManagerContextEditor.SaveLine(2646459); i < inkList.OpenQueue; i += PaneManagerContextEditor.SaveLine(2646491)) {
SolutionList path = inkList[i] as SolutionList;
if (path != null) {
// The point count uses the same integer division as the PrintView getter, so positions line up
// with the stored pairs.
for (int count = path.OpenQueue / PaneManagerContextEditor.SaveLine(2646463), j = PaneManagerContextEditor.SaveLine(2646467); j < count; j += PaneManagerContextEditor.SaveLine(2646487)) {
double x = path.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2646471) * j);
double y = path.BatchBuildNetwork((PaneManagerContextEditor.SaveLine(2646475) * j) + PaneManagerContextEditor.SaveLine(2646479));
if (x < minX) {
minX = x;
}

if (x > maxX) {
maxX = x;
}

if (y < minY) {
minY = y;
}

if (y > maxY) {
maxY = y;
}

hasPoints = PaneManagerContextEditor.SaveLine(2646483) != 0;
}
}
}
}

// This check reads lineHeader, not BatchBuildQueue, where SortRegistry stores its result.
if (lineHeader[SelectionLoader.lastWindow] == null) {
ResourceTree bounds = UnregisterTreeNode;
// When points exist and ExitAssistant rejects the minimum corner, grow comes straight from a
// lookup. Otherwise grow is whether ExitAssistant's result for the maximum corner, as 0 or 1,
// equals a looked-up value.
bool grow = (!hasPoints || bounds.ExitAssistant(minX, minY)) ? (bounds.ExitAssistant(maxX, maxY) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2646495) : PaneManagerContextEditor.SaveLine(2646499) != 0;
if (grow) {
double[] rect = new double[PaneManagerContextEditor.SaveLine(2646503)];
rect[PaneManagerContextEditor.SaveLine(2646507)] = minX - PaneManagerContextEditor.AttachDrive(2646511);
rect[PaneManagerContextEditor.SaveLine(2646519)] = minY - PaneManagerContextEditor.AttachDrive(2646523);
rect[PaneManagerContextEditor.SaveLine(2646531)] = maxX + PaneManagerContextEditor.AttachDrive(2646535);
rect[PaneManagerContextEditor.SaveLine(2646543)] = maxY + PaneManagerContextEditor.AttachDrive(2646547);
BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(rect);
}
}
}

/// <summary>
/// Returns at once when rootWindow is set, and never reads its argument. It builds an appearance
/// dictionary with resources, an optional state entry, and a content stream written through
/// BookmarkLoader. The finished appearance is stored under lastWindow and wrapped in managerHandle.
/// </summary>
internal override void SortRegistry(bool lineAvailable) {
if (rootWindow) {
return;
}

WindowType appearance = new WindowType();
appearance[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
appearance[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
appearance[SelectionLoader.nameInstance] = new Component(PaneManagerContextEditor.AttachDrive(2646555));
SolutionList procSets = new SolutionList();
procSets.ExtractOutline(SelectionLoader.filterInstance);
AddinHelper resources = new AddinHelper();
resources[SelectionLoader.previousVariable] = procSets;
string graphicsState = string.Empty;
// If CleanSolution is not below the first threshold, the result is a lookup. Otherwise it compares
// whether CleanSolution is below a second threshold with a looked-up value.
bool needsState = !(CleanSolution < PaneManagerContextEditor.AttachDrive(2646563)) ? PaneManagerContextEditor.SaveLine(2646583) != 0 : (!(CleanSolution >= PaneManagerContextEditor.AttachDrive(2646571)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2646579);
if (needsState) {
AspectStack extGState = new AspectStack();
extGState[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
// The same CleanSolution value fills both state entries.
extGState[SelectionLoader.logInitialized] = new Component(CleanSolution);
extGState[SelectionLoader.outputDisposed] = new Component(CleanSolution);
AddinHelper extGStates = new AddinHelper();
extGStates[IconConverterContextEditor.NavigateXmlFile(654975)] = extGState;
resources[SelectionLoader.namesDisposed] = extGStates;
graphicsState = IconConverterContextEditor.NavigateXmlFile(663298);
}

appearance[SelectionLoader.previousKeywords] = resources;
appearance.RemoveImage = new DirectoryContext();
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, graphicsState);
ResourceTree bounds = UnregisterTreeNode;
double width = bounds.RemoveProcess;
double height = bounds.DisposeMethod;
int rotation = FindPartition;
// rotated is decided by a lookup when FindPartition matches one of three looked-up values.
// Otherwise it is true only when FindPartition equals a fourth value.
bool rotated = (rotation == PaneManagerContextEditor.SaveLine(2646587) || rotation == PaneManagerContextEditor.SaveLine(2646591) || rotation == PaneManagerContextEditor.SaveLine(2646595)) ? PaneManagerContextEditor.SaveLine(2646603) != 0 : rotation == PaneManagerContextEditor.SaveLine(2646599);
if (rotated) {
// For example, with RemoveProcess 200 and DisposeMethod 100, width becomes 100 and height 200,
// giving scaleX 2 and scaleY 0.5. A zero dimension gives an infinite or NaN scale rather than an
// exception.
width = bounds.DisposeMethod;
height = bounds.RemoveProcess;
double scaleX = bounds.RemoveProcess / width;
double scaleY = bounds.DisposeMethod / height;
double[] scale = new double[PaneManagerContextEditor.SaveLine(2646607)];
scale[PaneManagerContextEditor.SaveLine(2646611)] = scaleY;
scale[PaneManagerContextEditor.SaveLine(2646615)] = scaleX;
BookmarkLoader.SaveLine(appearance.RemoveImage, scale);
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(655191));
}

double[] bbox = new double[PaneManagerContextEditor.SaveLine(2646619)];
bbox[PaneManagerContextEditor.SaveLine(2646623)] = width;
bbox[PaneManagerContextEditor.SaveLine(2646627)] = height;
appearance[SelectionLoader.namesCache] = new SolutionList(bbox);
// The second box entry is derived from the possibly swapped size and the rotation by
// SelectionLayout.SaveLine.
appearance[SelectionLoader.cancelEnabled] = new SolutionList(SelectionLayout.SaveLine(bbox, rotation));
double lineWidth = generatorInitialized.EditConfig;
if (generatorInitialized.RemoveProcess == null ? PaneManagerContextEditor.SaveLine(2646639) != 0 : lineWidth > PaneManagerContextEditor.AttachDrive(2646631)) {
// The color index from PublishReference on idAvailable is passed to BookmarkLoader.OrderPartition
// to emit the color.
int colorIndex = generatorInitialized.RemoveProcess.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2646643));
BookmarkLoader.OrderPartition(appearance.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2646647), colorIndex, PaneManagerContextEditor.SaveLine(2646651) != 0);
double[] widthValue = new double[PaneManagerContextEditor.SaveLine(2646655)];
widthValue[PaneManagerContextEditor.SaveLine(2646659)] = lineWidth;
BookmarkLoader.SaveLine(appearance.RemoveImage, widthValue);
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31227));
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(663323));
// The dash block runs only when the style's AttachDrive, truncated to int, matches a looked-up
// value.
if ((int)generatorInitialized.AttachDrive == PaneManagerContextEditor.SaveLine(2646663)) {
double[] dashes = generatorInitialized.ToggleDatabase;
if (dashes == null) {
dashes = new double[PaneManagerContextEditor.SaveLine(2646667)];
// Default dash lengths scale with the line width. For example, width 2 gives 2*a and 2*b, where a
// and b are the looked-up factors.
dashes[PaneManagerContextEditor.SaveLine(2646671)] = PaneManagerContextEditor.AttachDrive(2646675) * lineWidth;
dashes[PaneManagerContextEditor.SaveLine(2646683)] = PaneManagerContextEditor.AttachDrive(2646687) * lineWidth;
}

BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(21407));
BookmarkLoader.SaveLine(appearance.RemoveImage, dashes);
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184902));
}

// Coordinates are written relative to the bounds origin. For example, with the origin at (50,60),
// the point (55,70) is written as (5,10).
SolutionList inkList = BatchBuildQueue[SelectionLoader.lastLog] as SolutionList;
if (inkList != null) {
for (int i = PaneManagerContextEditor.SaveLine(2646695); i < inkList.OpenQueue; i += PaneManagerContextEditor.SaveLine(2646759)) {
SolutionList path = inkList[i] as SolutionList;
if (path == null ? PaneManagerContextEditor.SaveLine(2646703) != 0 : path.OpenQueue > PaneManagerContextEditor.SaveLine(2646699)) {
double[] coords = path.SavePage();
// The start operator, which uses the first pair, is written only when coords is longer than a
// threshold. The loop below reads coords[j] and an offset position, so its start and stride must
// keep both indices inside the array.
if (coords.Length > PaneManagerContextEditor.SaveLine(2646707)) {
double startX = coords[PaneManagerContextEditor.SaveLine(2646711)] - bounds.SaveLine;
double startY = coords[PaneManagerContextEditor.SaveLine(2646715)] - bounds.RebuildAddin;
double[] start = new double[PaneManagerContextEditor.SaveLine(2646719)];
start[PaneManagerContextEditor.SaveLine(2646723)] = startX;
start[PaneManagerContextEditor.SaveLine(2646727)] = startY;
BookmarkLoader.SaveLine(appearance.RemoveImage, start);
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31393));
}

for (int j = PaneManagerContextEditor.SaveLine(2646731); j < coords.Length; j += PaneManagerContextEditor.SaveLine(2646751)) {
double x = coords[j] - bounds.SaveLine;
double y = coords[j + PaneManagerContextEditor.SaveLine(2646735)] - bounds.RebuildAddin;
double[] point = new double[PaneManagerContextEditor.SaveLine(2646739)];
point[PaneManagerContextEditor.SaveLine(2646743)] = x;
point[PaneManagerContextEditor.SaveLine(2646747)] = y;
BookmarkLoader.SaveLine(appearance.RemoveImage, point);
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31398));
}

// The closing operator follows the same length test as the start operator, so paths that are too
// short produce neither.
if (coords.Length > PaneManagerContextEditor.SaveLine(2646755)) {
BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31345));
}
}
}
}
}

// The written stream is replaced by the result of StubService.DisposeMethod before it is stored.
appearance.RemoveImage = StubService.DisposeMethod(appearance.RemoveImage);
appearance[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
AddinHelper normalAppearance = new AddinHelper();
normalAppearance[SelectionLoader.parentSyncObject] = appearance;
BatchBuildQueue[SelectionLoader.lastWindow] = normalAppearance;
managerHandle = new ContextSettings(appearance);
}

/// <summary>
/// Opens the element named by a lookup and leaves it open. The return value comes from a lookup.
/// </summary>
protected override bool CleanAssistant(XmlWriter lineAvailable) {
lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654718));
return PaneManagerContextEditor.SaveLine(2646763) != 0;
}

protected override void SelectMenu(XmlWriter lineAvailable) {
base.SelectMenu(lineAvailable);
MenuType color = generatorInitialized.RemoveProcess;
if (color != null) {
// The color attribute is written only when a color is set. ResolveXmlFile reads the same attribute
// name back with PackageSerializer.QuoteStore.
lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), color.ProcessMenu().IncreaseDrive());
}

object[] formatArgs = new object[PaneManagerContextEditor.SaveLine(2646767)];
formatArgs[PaneManagerContextEditor.SaveLine(2646771)] = generatorInitialized.EditConfig;
// InvariantCulture keeps the number format independent of the thread culture, matching the
// invariant parse in ResolveXmlFile.
lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(98321), string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655059), formatArgs));
}

/// <summary>
/// Writes one container element holding one child element per stored path, whose text is the
/// formatted pairs. Entries that are not SolutionList are skipped without an element. Nothing is
/// written when the path list fails the count test.
/// </summary>
protected override void DetachForm(XmlWriter lineAvailable, int managerInitialized) {
base.DetachForm(lineAvailable, managerInitialized);
SolutionList inkList = BatchBuildQueue[SelectionLoader.lastLog] as SolutionList;
if (inkList == null ? PaneManagerContextEditor.SaveLine(2646779) != 0 : inkList.OpenQueue > PaneManagerContextEditor.SaveLine(2646775)) {
lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663340));
for (int i = PaneManagerContextEditor.SaveLine(2646783); i < inkList.OpenQueue; i += PaneManagerContextEditor.SaveLine(2646823)) {
SolutionList path = inkList[i] as SolutionList;
if (path != null) {
double[] coords = path.SavePage();
lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(663355));
// The pair count is coords.Length integer-divided by a looked-up value, so a trailing unpaired
// value is dropped.
for (int j = PaneManagerContextEditor.SaveLine(2646787); j < coords.Length / PaneManagerContextEditor.SaveLine(2646819); j += PaneManagerContextEditor.SaveLine(2646815)) {
object[] formatArgs = new object[PaneManagerContextEditor.SaveLine(2646791)];
formatArgs[PaneManagerContextEditor.SaveLine(2646795)] = coords[PaneManagerContextEditor.SaveLine(2646799) * j];
formatArgs[PaneManagerContextEditor.SaveLine(2646803)] = coords[(PaneManagerContextEditor.SaveLine(2646807) * j) + PaneManagerContextEditor.SaveLine(2646811)];
// Pairs are written one after another into the same text node, so any separation comes only from
// the format string. ResolveXmlFile splits on looked-up characters to read them back.
lineAvailable.WriteString(string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(663370), formatArgs));
}

lineAvailable.WriteEndElement();
}
}

lineAvailable.WriteEndElement();
}
}

/// <summary>
/// Reads color, width and paths back into the style and a new path list. The rectangle and
/// appearance are not rebuilt here, and firstCancel is left unchanged.
/// </summary>
internal override void ResolveXmlFile(global::MivaFen.Core.Xml.XmlNode lineAvailable, XmlNameCache managerInitialized) {
base.ResolveXmlFile(lineAvailable, managerInitialized);
string colorText;
if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out colorText)) {
generatorInitialized.RemoveProcess = PackageSerializer.QuoteStore(colorText);
}

string widthText;
if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(98321)), out widthText)) {
double width;
// The TryParse result is ignored. Because TryParse sets its output to 0 on failure, an unparsable
// width is stored as 0.
double.TryParse(widthText, (NumberStyles)PaneManagerContextEditor.SaveLine(2646827), CultureInfo.InvariantCulture, out width);
generatorInitialized.EditConfig = width;
}

string[] inkPath = new string[PaneManagerContextEditor.SaveLine(2646831)];
inkPath[PaneManagerContextEditor.SaveLine(2646835)] = IconConverterContextEditor.NavigateXmlFile(663340);
global::MivaFen.Core.Xml.XmlNode inkNode = lineAvailable.SelectSingleNode(inkPath);
if (inkNode != null) {
SolutionList inkList = new SolutionList();
// The old path list is replaced only when the container node exists, so input without it keeps the
// current paths.
BatchBuildQueue[SelectionLoader.lastLog] = inkList;
List<global::MivaFen.Core.Xml.XmlNode> children = inkNode.ChildNodes;
for (int i = PaneManagerContextEditor.SaveLine(2646839); i < children.Count; i += PaneManagerContextEditor.SaveLine(2646923)) {
global::MivaFen.Core.Xml.XmlNode child = children[i];
char[] pairSeparators = new char[PaneManagerContextEditor.SaveLine(2646843)];
pairSeparators[PaneManagerContextEditor.SaveLine(2646847)] = (char)PaneManagerContextEditor.SaveLine(2646851);
// Separators and split options come from lookups and must match the format used by DetachForm.
string[] pairs = child.Content.Split(pairSeparators, (StringSplitOptions)PaneManagerContextEditor.SaveLine(2646855));
SolutionList path = new SolutionList();
for (int j = PaneManagerContextEditor.SaveLine(2646859); j < pairs.Length; j += PaneManagerContextEditor.SaveLine(2646919)) {
char[] valueSeparators = new char[PaneManagerContextEditor.SaveLine(2646863)];
valueSeparators[PaneManagerContextEditor.SaveLine(2646867)] = (char)PaneManagerContextEditor.SaveLine(2646871);
string[] parts = pairs[j].Split(valueSeparators, (StringSplitOptions)PaneManagerContextEditor.SaveLine(2646875));
double x = PaneManagerContextEditor.AttachDrive(2646879);
double y = PaneManagerContextEditor.AttachDrive(2646887);
// A missing part keeps the looked-up default. A part that is present but fails to parse yields 0,
// because TryParse overwrites x.
if (parts.Length > PaneManagerContextEditor.SaveLine(2646895)) {
double.TryParse(parts[PaneManagerContextEditor.SaveLine(2646899)], (NumberStyles)PaneManagerContextEditor.SaveLine(2646903), CultureInfo.InvariantCulture, out x);
}

if (parts.Length > PaneManagerContextEditor.SaveLine(2646907)) {
double.TryParse(parts[PaneManagerContextEditor.SaveLine(2646911)], (NumberStyles)PaneManagerContextEditor.SaveLine(2646915), CultureInfo.InvariantCulture, out y);
}

path.ExtractOutline(new Component(x));
path.ExtractOutline(new Component(y));
}

// Every child node becomes a path, even one with no pairs, so the path count matches the number of
// child elements.
inkList.ExtractOutline(path);
}
}
}
}

}
