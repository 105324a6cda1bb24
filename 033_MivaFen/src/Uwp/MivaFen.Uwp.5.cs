/*
 * Resolves bidirectional text levels over an EmulatorInvoker's MethodEventArgs items in stages
 * that CloseConnection runs in a fixed order, stopping with -4 as soon as a stage does not return
 * 1. Stages write an embedding level into each item's RebuildAssembly, where -1 marks an item
 * taken out of level processing. They also rewrite class values in SelectLine and group items into
 * MenuItemList runs, which are then linked into StubList sequences. After each stage,
 * UnregisterStub records that stage and ReduceComponent records whether anything changed. The weak
 * and neutral steps are delegates in the bidiRules table; HideRegistry applies one of them to
 * every StubList sequence through a ToolboxOptions view. EnableClient then turns the resolved
 * levels into OutlineLayout runs of code values.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Uwp
{
  internal class SolutionFactory
{
public SolutionFactory ()
{
}
/// <summary>
/// HideRegistry indexes this table by casting a MenuItemSet value to int, so the entry order must
/// match those enum values. The final Dummy entry points at UncheckAssembly, which reports a change
/// and does nothing else.
/// </summary>
private static PackageFactory [] bidiRules = new PackageFactory [] {new PackageFactory (new DialogInvoker (SolutionFactory.DisconnectBookmark), "ResolveCombiningMarks", "W1", "resolving combining marks"), new PackageFactory (new DialogInvoker (SolutionFactory.PublishReference), "ResolveEuropeanNumbers", "W2", "resolving European numbers"), new PackageFactory (new DialogInvoker (SolutionFactory.CloneProcess), "ResolveAL", "W3", "resolving AL"), new PackageFactory (new DialogInvoker (SolutionFactory.Deploy), "ResolveSeparators", "W4", "resolving separators"), new PackageFactory (new DialogInvoker (SolutionFactory.ClearPlugin), "ResolveTerminators", "W5", "resolving terminators"), new PackageFactory (new DialogInvoker (SolutionFactory.SplitAssistant), "ResolveESCSET", "W6", "resolving ES, CS, ET"), new PackageFactory (new DialogInvoker (SolutionFactory.SortWindow), "ResolveEN", "W7", "resolving EN"), new PackageFactory (new DialogInvoker (SolutionFactory.UnregisterStub), "ResolvePairedBrackets", "N0", "resolving paired brackets"), new PackageFactory (new DialogInvoker (SolutionFactory.ReduceComponent), "ResolveNeutralsByContext", "N1", "resolving neutrals by context"), new PackageFactory (new DialogInvoker (SolutionFactory.SortImage), "ResolveNeutralsByLevel", "N2", "resolving neutrals by level"), new PackageFactory (new DialogInvoker (SolutionFactory.UncheckAssembly), "Dummy", "ZZ", "Err")};
/// <summary>
/// Returns true at the first code whose PathSite.SortImage value, masked by &amp; 31 to the range
/// 0..31 and cast to Control, is childContainer, currentData or childUri. An empty array returns
/// false.
/// </summary>
internal static bool UnregisterClient (int [] versionID)
{
int index = 0;
while (index < versionID.Length) {
Control control = (Control) (PathSite.SortImage (versionID [index]) & 31);
if (control == Control.childContainer || control == Control.currentData || control == Control.childUri)
return true;
++index;
}
return false;
}
/// <summary>
/// Builds output runs from the resolved levels. Removed items (level -1) are skipped, and a new
/// OutlineLayout starts whenever a kept item's level differs from the last kept level. Kept
/// SelectBitmap codes are packed to the front of codes, so each run's versionID is its offset into
/// codes and lastData its length. For example, levels 0,0,-1,1 give a LeftToRight run at offset 0
/// with length 2 and a RightToLeft run at offset 2 with length 1.
/// </summary>
internal static List<OutlineLayout> EnableClient (
EmulatorInvoker versionID,
MivaFen.Graphics.Text.PdfTextDirection lastData)
{
int [] codes = new int [versionID.CleanServer.Length];
OutlineLayout currentRun = null;
List<OutlineLayout> outlineLayoutList = new List<OutlineLayout> ();
int position = 0;
// Starting at -1 makes the first kept item open a run, since kept levels are never -1. Because
// removed items leave currentLevel unchanged, equal levels on both sides of a removed item stay in
// one run.
int currentLevel = -1;
for (int index = 0; index < versionID.CleanServer.Length; ++index) {
if (versionID.CleanServer [index].RebuildAssembly != -1) {
if (currentLevel != versionID.CleanServer [index].RebuildAssembly) {
OutlineLayout newRun = new OutlineLayout ();
outlineLayoutList.Add (newRun);
newRun.versionID = position;
newRun.lastData = 1;
// An even level gives LeftToRight and an odd level gives RightToLeft, so level 2 gives
// LeftToRight.
newRun.colorInitialized = versionID.CleanServer [index].RebuildAssembly % 2 == 0 ?
    MivaFen.Graphics.Text.PdfTextDirection.LeftToRight :
    MivaFen.Graphics.Text.PdfTextDirection.RightToLeft;
currentRun = newRun;
currentLevel = versionID.CleanServer [index].RebuildAssembly;
}
else
++currentRun.lastData;
codes [position] = versionID.CleanServer [index].SelectBitmap;
++position;
}
}
for (int index = 0; index < outlineLayoutList.Count; ++index) {
// Buffer.BlockCopy counts bytes, which is why the int offset and length are multiplied by 4.
outlineLayoutList [index].reasonHeader = new int [outlineLayoutList [index].lastData];
System.Buffer.BlockCopy (codes, 4 * outlineLayoutList [index].versionID,
outlineLayoutList [index].reasonHeader, 0, 4 * outlineLayoutList [index].lastData);
}
// Only the order of the runs is reversed; the codes inside each run keep their order.
if (lastData == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
outlineLayoutList.Reverse ();
return outlineLayoutList;
}
/// <summary>
/// CloneProcess is the ceiling that RemoveDomain and PublishActivity check new levels against, so
/// it must be set before the stages run.
/// </summary>
internal static int ToggleView (EmulatorInvoker versionID)
{
versionID.CloneProcess = 125;
return SolutionFactory.CloseConnection (versionID);
}
/// <summary>
/// The order matters. SelectBitmap assigns levels, SelectLine then marks the control items as
/// removed, CleanServer cuts runs by level, and BuildAction links runs into the sequences that
/// every HideRegistry call walks. Levels are then adjusted from the resolved classes, some items
/// are reset by ResolveTemplate, and BuildStore reverses stretches last. Every failure collapses to
/// -4.
/// </summary>
internal static int CloseConnection (EmulatorInvoker versionID)
{
if (SolutionFactory.RegisterView (versionID) != 1)
return -4;
if (SolutionFactory.SelectBitmap (versionID) != 1)
return -4;
if (SolutionFactory.SelectLine (versionID) != 1)
return -4;
if (SolutionFactory.CleanServer (versionID) != 1)
return -4;
if (SolutionFactory.BuildAction (versionID) != 1)
return -4;
if (SolutionFactory.RebuildActivity (versionID) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.userDataAvailable) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.childContainer) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.variable) != 1)
return -4;
if (SolutionFactory.RebuildAssembly (versionID) != 1)
return -4;
if (SolutionFactory.ResolveTemplate (versionID) != 1)
return -4;
return SolutionFactory.BuildStore (versionID) == 1 ? 1 : -4;
}
/// <summary>
/// Applies one table rule to each StubList sequence reachable from EnableXmlFile. A single
/// ToolboxOptions object is refilled for each sequence with its item array, count and two boundary
/// classes. ReduceComponent becomes 1 if any sequence's rule returned 1. A result of -1 stops the
/// loop and makes this method return 0, so the caller reports -4; any other result, such as 0, lets
/// the loop go on.
/// </summary>
private static int HideRegistry (EmulatorInvoker versionID, MenuItemSet lastData)
{
PackageFactory rule = SolutionFactory.bidiRules [(int) lastData];
ToolboxOptions item = new ToolboxOptions ();
versionID.ReduceComponent = 0;
int result = 1;
for (StubList removeProject = versionID.EnableXmlFile;
 removeProject != null;
 removeProject = removeProject.RemoveProject) {
item.RebuildActivity = removeProject.UncheckAssembly;
item.RegisterView = removeProject.SelectLine;
item.ExtractResource = removeProject.UnregisterStub;
item.Allocate = removeProject.ReduceComponent;
item.RemoveProject = removeProject.SortImage;
result = rule.HideRegistry (item);
if (result == 1) {
versionID.ReduceComponent = 1;
} else {
if (result == -1)
break;
}
}
// The switch runs even after a -1 break, so UnregisterStub names the attempted rule whether or not
// it succeeded.
switch (lastData) {
case MenuItemSet.versionID:
versionID.UnregisterStub = PaneSite.userDataAvailable;
break;
case MenuItemSet.lastData:
versionID.UnregisterStub = PaneSite.childContainer;
break;
case MenuItemSet.colorInitialized:
versionID.UnregisterStub = PaneSite.variable;
break;
case MenuItemSet.reasonHeader:
versionID.UnregisterStub = PaneSite.addressInitialized;
break;
case MenuItemSet.currentData:
versionID.UnregisterStub = PaneSite.categoryCollection;
break;
case MenuItemSet.pathInstance:
versionID.UnregisterStub = PaneSite.nextVersion;
break;
case MenuItemSet.firstOptions:
versionID.UnregisterStub = PaneSite.childUri;
break;
case MenuItemSet.userDataAvailable:
versionID.UnregisterStub = PaneSite.wrapperToken;
break;
case MenuItemSet.childContainer:
versionID.UnregisterStub = PaneSite.uriInstance;
break;
case MenuItemSet.variable:
versionID.UnregisterStub = PaneSite.timerToken;
break;
}
return result != -1 ? 1 : 0;
}
/// <summary>
/// Runs seven rules in a fixed order, each over all sequences before the next starts. A later rule
/// therefore sees the classes an earlier rule rewrote.
/// </summary>
private static int RebuildActivity (EmulatorInvoker versionID)
{
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.versionID) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.lastData) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.colorInitialized) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.reasonHeader) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.currentData) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.pathInstance) != 1)
return -4;
if (SolutionFactory.HideRegistry (versionID, MenuItemSet.firstOptions) != 1)
return -4;
return 1;
}
/// <summary>
/// Sets the base level. For StreamHelper.lastData it is 1. For StreamHelper.colorInitialized it is
/// 1 only if the first deciding class found is currentData or childUri; Control.colorInitialized
/// ends the scan with the level unchanged. Any other UncheckAssembly value leaves the level as it
/// was. The method always returns 1.
/// </summary>
private static int RegisterView (EmulatorInvoker versionID)
{
if (versionID.UncheckAssembly == StreamHelper.lastData)
versionID.RebuildAssembly = 1;
else if (versionID.UncheckAssembly == StreamHelper.colorInitialized) {
int index = 0;
while (index < versionID.CleanServer.Length) {
Control control = versionID.CleanServer [index].SelectLine;
if (control == Control.colorInitialized)
break;
if (control == Control.currentData || control == Control.childUri) {
versionID.RebuildAssembly = 1;
break;
}
// An item with ReduceComponent set opens a stretch, and the scan jumps past that stretch's
// matching Control.reason item. When Allocate finds no match, the scan stops and the level is left
// as it is.
if (versionID.CleanServer [index].ReduceComponent) {
int closeIndex;
if (!SolutionFactory.Allocate (index, versionID.CleanServer, out closeIndex))
break;
index = closeIndex + 1;
}
else
++index;
}
}
versionID.ReduceComponent = 1;
versionID.UnregisterStub = PaneSite.colorInitialized;
return 1;
}
/// <summary>
/// Works like RegisterView but scans only the first ShowPlugin items and does not jump over
/// ReduceComponent stretches.
/// </summary>
private static int ExtractResource (EmulatorInvoker versionID)
{
if (versionID.UncheckAssembly == StreamHelper.lastData)
versionID.RebuildAssembly = 1;
else if (versionID.UncheckAssembly == StreamHelper.colorInitialized) {
MethodEventArgs [] cleanServer = versionID.CleanServer;
int index = 0;
for (int showPlugin = versionID.ShowPlugin; index < showPlugin; ++index) {
Control control = cleanServer [index].SelectLine;
if (control == Control.colorInitialized)
break;
if (control == Control.currentData || control == Control.childUri) {
versionID.RebuildAssembly = 1;
break;
}
}
}
versionID.ReduceComponent = 1;
versionID.UnregisterStub = PaneSite.colorInitialized;
return 1;
}
/// <summary>
/// Finds the item that closes the one at versionID. Depth starts at 1, each Control.reason item
/// lowers it and each ReduceComponent item raises it, and the index where depth reaches 0 is
/// returned. For example, with an opener at 2, another opener at 3 and reason items at 5 and 7,
/// depth goes 2, 1, 0 and 7 is returned. The reason test comes first, so a reason item never counts
/// as an opener.
/// </summary>
private static bool Allocate (
int versionID,
MethodEventArgs [] lastData,
out int colorInitialized)
{
colorInitialized = -1;
int depth = 1;
for (int index = versionID + 1; index < lastData.Length; ++index) {
if (lastData [index].SelectLine == Control.reason) {
--depth;
if (depth == 0) {
colorInitialized = index;
return true;
}
}
else if (lastData [index].ReduceComponent)
++depth;
}
return false;
}
/// <summary>
/// Scans backward from lastData - 1 down to colorInitialized. Four Control values lower the depth
/// and timerToken raises it, so the result is true only if an unmatched item of one of those four
/// lies before lastData.
/// </summary>
private static bool RemoveProject (MethodEventArgs [] versionID, int lastData, int colorInitialized)
{
int depth = 1;
for (int index = lastData - 1; index >= colorInitialized; --index) {
switch (versionID [index].SelectLine) {
case Control.handlerCollection:
case Control.syncObjectInitialized:
case Control.activeNode:
case Control.linePosition:
--depth;
if (depth == 0)
return true;
break;
case Control.timerToken:
++depth;
break;
}
}
return false;
}
/// <summary>
/// A level pass driven by a stack of IconSettings entries. Each of four controls computes a new
/// level (odd through RemoveDomain, even through PublishActivity), saves the current level and
/// status, and switches to the new ones. linePosition and activeNode also set an override status
/// that later default items apply to their class. When the new level is -1, nothing is pushed and
/// the current level stays.
/// </summary>
private static int ClearStub (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
int rebuildAssembly = versionID.RebuildAssembly;
DiskList overrideStatus = DiskList.versionID;
GroupQueue groupQueue = new GroupQueue ();
for (int index = 0; index < versionID.CleanServer.Length; ++index) {
MethodEventArgs methodEventArgs = versionID.CleanServer [index];
int nextLevel;
IconSettings iconSettings;
switch (methodEventArgs.SelectLine) {
case Control.syncObjectInitialized:
nextLevel = SolutionFactory.RemoveDomain (versionID, rebuildAssembly);
if (nextLevel != -1) {
iconSettings = groupQueue.EnableClient (rebuildAssembly, overrideStatus);
groupQueue.CloseConnection (versionID, iconSettings);
rebuildAssembly = nextLevel;
overrideStatus = DiskList.versionID;
}
break;
case Control.handlerCollection:
nextLevel = SolutionFactory.PublishActivity (versionID, rebuildAssembly);
if (nextLevel != -1) {
iconSettings = groupQueue.EnableClient (rebuildAssembly, overrideStatus);
groupQueue.CloseConnection (versionID, iconSettings);
rebuildAssembly = nextLevel;
overrideStatus = DiskList.versionID;
}
break;
case Control.linePosition:
nextLevel = SolutionFactory.RemoveDomain (versionID, rebuildAssembly);
if (nextLevel != -1) {
iconSettings = groupQueue.EnableClient (rebuildAssembly, overrideStatus);
groupQueue.CloseConnection (versionID, iconSettings);
rebuildAssembly = nextLevel;
overrideStatus = DiskList.colorInitialized;
}
break;
case Control.activeNode:
nextLevel = SolutionFactory.PublishActivity (versionID, rebuildAssembly);
if (nextLevel != -1) {
iconSettings = groupQueue.EnableClient (rebuildAssembly, overrideStatus);
groupQueue.CloseConnection (versionID, iconSettings);
rebuildAssembly = nextLevel;
overrideStatus = DiskList.lastData;
}
break;
case Control.timerToken:
// A timerToken item pops only when RemoveProject finds an unmatched opener before it. Otherwise it
// leaves the stack alone.
if (SolutionFactory.RemoveProject (versionID.CleanServer, index, 0)) {
iconSettings = groupQueue.HideRegistry ();
rebuildAssembly = iconSettings.CloseConnection;
overrideStatus = iconSettings.HideRegistry;
}
break;
case Control.addressInitialized:
methodEventArgs.RebuildAssembly = versionID.RebuildAssembly;
versionID.ReduceComponent = 1;
break;
case Control.uriInstance:
break;
default:
methodEventArgs.RebuildAssembly = rebuildAssembly;
// DiskList.colorInitialized forces Control.currentData, and DiskList.lastData forces
// Control.colorInitialized. Both also clear the item's UnregisterStub flag.
if (overrideStatus == DiskList.colorInitialized) {
methodEventArgs.SelectLine = Control.currentData;
methodEventArgs.UnregisterStub = false;
}
else if (overrideStatus == DiskList.lastData) {
methodEventArgs.SelectLine = Control.colorInitialized;
methodEventArgs.UnregisterStub = false;
}
versionID.ReduceComponent = 1;
break;
}
}
versionID.UnregisterStub = PaneSite.reasonHeader;
return 1;
}
/// <summary>
/// Assigns a level to every item using groupQueue as a stack of IconSettings entries. Each entry
/// holds a level in CloseConnection, an override status in HideRegistry, and the flag passed as
/// ToggleView's third argument in RebuildActivity. overflowIsolates and overflowEmbeddings count
/// openers that could not be pushed, so their matching closers can be absorbed without popping.
/// validIsolates counts pushed entries that carry the flag.
/// </summary>
private static int SelectBitmap (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
GroupQueue groupQueue = new GroupQueue ();
// The bottom entry holds the base level. A timerToken item pops only when the stack has at least
// two entries, so that pop cannot remove the bottom entry.
IconSettings iconSettings = groupQueue.ToggleView (versionID.RebuildAssembly, DiskList.versionID, false);
groupQueue.CloseConnection (versionID, iconSettings);
int overflowIsolates = 0;
int overflowEmbeddings = 0;
int validIsolates = 0;
for (int index = 0; index < versionID.CleanServer.Length; ++index) {
int nextLevel;
Control selectLine = versionID.CleanServer [index].SelectLine;
switch (selectLine) {
case Control.syncObjectInitialized:
iconSettings = groupQueue.RebuildActivity ();
nextLevel = SolutionFactory.RemoveDomain (versionID, iconSettings.CloseConnection);
// A push happens only when the new level fits under CloneProcess and nothing has overflowed. When
// it fails, the embedding overflow grows only if no isolate overflow is pending.
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.versionID, false);
groupQueue.CloseConnection (versionID, iconSettings);
}
else if (overflowIsolates == 0)
++overflowEmbeddings;
break;
case Control.handlerCollection:
iconSettings = groupQueue.RebuildActivity ();
nextLevel = SolutionFactory.PublishActivity (versionID, iconSettings.CloseConnection);
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.versionID, false);
groupQueue.CloseConnection (versionID, iconSettings);
}
else if (overflowIsolates == 0)
++overflowEmbeddings;
break;
case Control.linePosition:
iconSettings = groupQueue.RebuildActivity ();
nextLevel = SolutionFactory.RemoveDomain (versionID, iconSettings.CloseConnection);
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.colorInitialized, false);
groupQueue.CloseConnection (versionID, iconSettings);
}
else if (overflowIsolates == 0)
++overflowEmbeddings;
break;
case Control.activeNode:
iconSettings = groupQueue.RebuildActivity ();
nextLevel = SolutionFactory.PublishActivity (versionID, iconSettings.CloseConnection);
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.lastData, false);
groupQueue.CloseConnection (versionID, iconSettings);
}
else if (overflowIsolates == 0)
++overflowEmbeddings;
break;
case Control.nodeCollection:
iconSettings = groupQueue.RebuildActivity ();
// A flagged opener takes the level and override class of the entry outside it, before its own
// entry is pushed.
versionID.CleanServer [index].RebuildAssembly = iconSettings.CloseConnection;
if (iconSettings.HideRegistry != DiskList.versionID)
versionID.CleanServer [index].SelectLine = iconSettings.HideRegistry ==
    DiskList.lastData ?
    Control.colorInitialized :
    Control.currentData;
versionID.ReduceComponent = 1;
nextLevel = SolutionFactory.RemoveDomain (versionID, iconSettings.CloseConnection);
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
++validIsolates;
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.versionID, true);
groupQueue.CloseConnection (versionID, iconSettings);
}
else
++overflowIsolates;
break;
case Control.childPropStore:
iconSettings = groupQueue.RebuildActivity ();
versionID.CleanServer [index].RebuildAssembly = iconSettings.CloseConnection;
if (iconSettings.HideRegistry != DiskList.versionID)
versionID.CleanServer [index].SelectLine = iconSettings.HideRegistry ==
    DiskList.lastData ?
    Control.colorInitialized :
    Control.currentData;
versionID.ReduceComponent = 1;
nextLevel = SolutionFactory.PublishActivity (versionID, iconSettings.CloseConnection);
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
++validIsolates;
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.versionID, true);
groupQueue.CloseConnection (versionID, iconSettings);
}
else
++overflowIsolates;
break;
case Control.idCount:
int closeIndex;
// Picks a direction from the first deciding class between this item and its matching closer, or
// the end of the array if there is none. A result of 1 leads to the next odd level, and 0 to the
// next even level.
int firstStrong = SolutionFactory.Allocate (index, versionID.CleanServer, out closeIndex) ?
    SolutionFactory.RebuildAction (versionID.CleanServer, index + 1, closeIndex) :
    SolutionFactory.RebuildAction (versionID.CleanServer, index + 1, versionID.CleanServer.Length);
iconSettings = groupQueue.RebuildActivity ();
versionID.CleanServer [index].RebuildAssembly = iconSettings.CloseConnection;
if (iconSettings.HideRegistry != DiskList.versionID)
versionID.CleanServer [index].SelectLine = iconSettings.HideRegistry ==
    DiskList.lastData ?
    Control.colorInitialized :
    Control.currentData;
versionID.ReduceComponent = 1;
nextLevel = firstStrong == 1 ?
    SolutionFactory.RemoveDomain (versionID, iconSettings.CloseConnection) :
    SolutionFactory.PublishActivity (versionID, iconSettings.CloseConnection);
if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0) {
++validIsolates;
iconSettings = groupQueue.ToggleView (nextLevel, DiskList.versionID, true);
groupQueue.CloseConnection (versionID, iconSettings);
}
else
++overflowIsolates;
break;
case Control.reason:
// A closer first absorbs a pending isolate overflow. Otherwise, if a flagged entry exists, it
// clears the embedding overflow, pops entries until the top is flagged, and pops that entry too.
if (overflowIsolates > 0) {
--overflowIsolates;
}
else if (validIsolates != 0) {
overflowEmbeddings = 0;
bool popping = true;
while (popping) {
iconSettings = groupQueue.RebuildActivity ();
if (!iconSettings.RebuildActivity)
groupQueue.HideRegistry ();
else
popping = false;
}
groupQueue.HideRegistry ();
--validIsolates;
}
// The level is read after any popping, so the closer gets the same level as its opener.
iconSettings = groupQueue.RebuildActivity ();
versionID.CleanServer [index].RebuildAssembly = iconSettings.CloseConnection;
if (iconSettings.HideRegistry != DiskList.versionID)
versionID.CleanServer [index].SelectLine = iconSettings.HideRegistry ==
    DiskList.lastData ?
    Control.colorInitialized :
    Control.currentData;
versionID.ReduceComponent = 1;
break;
case Control.timerToken:
// A timerToken item is ignored while an isolate overflow is pending, absorbs one embedding
// overflow if any, and otherwise pops one entry only if the top is not flagged.
if (overflowIsolates <= 0) {
if (overflowEmbeddings > 0) {
--overflowEmbeddings;
}
else {
iconSettings = groupQueue.RebuildActivity ();
if (!iconSettings.RebuildActivity && groupQueue.UnregisterClient >= 2)
groupQueue.HideRegistry ();
}
}
break;
case Control.uriInstance:
if (index > 0) {
// Only the two codes 8204 and 8205 copy the previous item's level. Other uriInstance items keep
// whatever level they had.
if (versionID.CleanServer [index].SelectBitmap == 8204 || versionID.CleanServer [index].SelectBitmap == 8205)
versionID.CleanServer [index].RebuildAssembly = versionID.CleanServer [index - 1].RebuildAssembly;
}
break;
case Control.addressInitialized:
versionID.CleanServer [index].RebuildAssembly = versionID.RebuildAssembly;
versionID.ReduceComponent = 1;
break;
default:
iconSettings = groupQueue.RebuildActivity ();
versionID.CleanServer [index].RebuildAssembly = iconSettings.CloseConnection;
if (iconSettings.HideRegistry == DiskList.colorInitialized) {
versionID.CleanServer [index].SelectLine = Control.currentData;
versionID.CleanServer [index].UnregisterStub = false;
}
else if (iconSettings.HideRegistry == DiskList.lastData) {
versionID.CleanServer [index].SelectLine = Control.colorInitialized;
versionID.CleanServer [index].UnregisterStub = false;
}
versionID.ReduceComponent = 1;
break;
}
}
versionID.UnregisterStub = PaneSite.reasonHeader;
return 1;
}
/// <summary>
/// Marks the five control classes, and every uriInstance item except codes 8204 and 8205, as
/// removed (RebuildAssembly -1). Every removed item, including ones removed earlier, also gets -1
/// in CleanServer and BuildAction. This must run after SelectBitmap, which needs those controls to
/// push and pop levels.
/// </summary>
private static int SelectLine (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
for (int index = 0; index < versionID.CleanServer.Length; ++index) {
Control selectLine = versionID.CleanServer [index].SelectLine;
if (selectLine != Control.uriInstance) {
if (selectLine == Control.timerToken || selectLine == Control.handlerCollection || selectLine == Control.activeNode ||
    selectLine == Control.syncObjectInitialized || selectLine == Control.linePosition) {
versionID.CleanServer [index].RebuildAssembly = -1;
versionID.ReduceComponent = 1;
}
}
else if (versionID.CleanServer [index].SelectBitmap != 8204 && versionID.CleanServer [index].SelectBitmap != 8205) {
versionID.CleanServer [index].RebuildAssembly = -1;
versionID.ReduceComponent = 1;
}
if (versionID.CleanServer [index].RebuildAssembly == -1) {
versionID.CleanServer [index].CleanServer = -1;
versionID.CleanServer [index].BuildAction = -1;
}
}
versionID.UnregisterStub = PaneSite.currentData;
return 1;
}
        /// <summary>
        /// Looks through slots 1..63 of versionID for an open entry whose code matches
        /// colorInitialized. The codes 9002 and 12297 are accepted as matching each other in either
        /// direction. On a match, it records the pair of positions in lastData, calls ToggleView on
        /// that slot and returns 1. It returns 0 if a slot lookup fails or nothing matches.
        /// </summary>
        private static int BatchBuildDrive(
            AssistantConverter versionID,
            PageConverter lastData,
            int colorInitialized,
            int reasonHeader)
        {
            ComponentEventArgs entry = null;
            for (int index = 1; index <= 63; ++index)
            {
                if (versionID.CloseConnection(ref entry, index) == 0)
                    return 0;
                if (entry.EnableClient == colorInitialized || entry.EnableClient == 9002 && colorInitialized == 12297 || entry.EnableClient == 12297 && colorInitialized == 9002)
                {
                    FileFactory pair = new FileFactory(entry.ToggleView, reasonHeader);
                    lastData.UnregisterClient(pair);
                    versionID.ToggleView(index);
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// For each reasonHeader item whose UncheckAssembly is not XmlFileType.colorInitialized, a
        /// versionID kind is recorded as an open entry at its position. Any other kind is offered
        /// to BatchBuildDrive as a closer, and that result is ignored. If PageConverter then
        /// reports ToggleView, the method returns 0, which HideRegistry treats as no change rather
        /// than a failure.
        /// </summary>
        private static int UnregisterStub(ToolboxOptions versionID)
        {
            AssistantConverter assistantConverter = new AssistantConverter();
            PageConverter pageConverter = new PageConverter();
            MethodEventArgs[] rebuildActivity = versionID.RebuildActivity;
            int last = versionID.RegisterView - 1;
            int position = 0;
            for (int index = 0; index <= last; ++index)
            {
                if (rebuildActivity[index].UncheckAssembly != XmlFileType.colorInitialized && rebuildActivity[index].SelectLine == Control.reasonHeader)
                {
                    if (rebuildActivity[index].UncheckAssembly == XmlFileType.versionID)
                    {
                        if (assistantConverter.EnableClient(rebuildActivity[index].SortImage, position) == 0)
                            return 0;
                    }
                    else
                    {
                        SolutionFactory.BatchBuildDrive(assistantConverter, pageConverter, rebuildActivity[index].SelectBitmap, position);
                    }
                }
                // position advances for every item, whether or not it was recorded, so it always
                // equals index.
                ++position;
            }
            if (pageConverter.ToggleView)
                return 0;
            pageConverter.CloseConnection();
            pageConverter.HideRegistry(versionID);
            pageConverter.EnableClient();
            return 1;
        }
/// <summary>
/// Each item in the GenerateServer set becomes Control.colorInitialized when both sides, searched
/// past removed items and other items in that set, first reach colorInitialized. Failing that, it
/// becomes Control.currentData when both sides reach currentData or an item with UnregisterStub
/// set. The sequence boundaries Allocate and RemoveProject decide the result when a search runs off
/// either end. Items are rewritten in place from left to right, so later items see earlier results.
/// </summary>
private static int ReduceComponent (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] rebuildActivity = versionID.RebuildActivity;
int start = 0;
int last = versionID.RegisterView - 1;
int index = start;
while (index <= last) {
if (SolutionFactory.GenerateServer (rebuildActivity [index].SelectLine)) {
if (!SolutionFactory.InsertCommand (rebuildActivity, start, index, versionID.Allocate) || !SolutionFactory.ShowContext (rebuildActivity, last, index, versionID.RemoveProject)) {
                    if (SolutionFactory.AddTextFile(rebuildActivity, start, index, versionID.Allocate))
                    {
                        if (SolutionFactory.ChangeComponent(rebuildActivity, last, index, versionID.RemoveProject))
                        {
                            rebuildActivity[index].SelectLine = Control.currentData;
                            changed = 1;
                        }
                    }
}
else {
rebuildActivity [index].SelectLine = Control.colorInitialized;
changed = 1;
}
}
++index;
}
return changed;
}
/// <summary>
/// Every item still in the GenerateServer set takes its class from its level's parity: even gives
/// colorInitialized and odd gives currentData, so level 3 gives currentData.
/// </summary>
private static int SortImage (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] rebuildActivity = versionID.RebuildActivity;
int last = versionID.RegisterView - 1;
int index = 0;
while (index <= last) {
if (SolutionFactory.GenerateServer (rebuildActivity [index].SelectLine)) {
rebuildActivity [index].SelectLine = rebuildActivity [index].RebuildAssembly % 2 == 0 ? Control.colorInitialized : Control.currentData;
changed = 1;
}
++index;
}
return changed;
}
/// <summary>
/// Used by the Dummy table entry; it always reports a change.
/// </summary>
private static int UncheckAssembly (ToolboxOptions versionID)
{
return 1;
}
/// <summary>
/// Raises levels of kept items from their resolved classes. An odd level rises by 1 when the class
/// is colorInitialized or UnregisterStub is set. An even level rises by 1 when the class is
/// currentData; otherwise it rises by 2 when UnregisterStub is set. For example, level 0 with
/// currentData becomes 1, level 0 with only the flag becomes 2, and level 1 with colorInitialized
/// becomes 2.
/// </summary>
private static int RebuildAssembly (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
for (int index = 0; index < versionID.CleanServer.Length; ++index) {
if (versionID.CleanServer [index].RebuildAssembly != -1) {
if (versionID.CleanServer [index].RebuildAssembly % 2 == 1) {
if (versionID.CleanServer [index].SelectLine == Control.colorInitialized || versionID.CleanServer [index].UnregisterStub) {
++versionID.CleanServer [index].RebuildAssembly;
versionID.ReduceComponent = 1;
}
}
else if (versionID.CleanServer [index].SelectLine == Control.currentData) {
++versionID.CleanServer [index].RebuildAssembly;
versionID.ReduceComponent = 1;
}
else if (versionID.CleanServer [index].UnregisterStub) {
versionID.CleanServer [index].RebuildAssembly += 2;
versionID.ReduceComponent = 1;
}
}
}
versionID.UnregisterStub = PaneSite.handlerCollection;
return 1;
}
/// <summary>
/// For each sequence, it adds up its runs' UncheckAssembly counts into SelectLine, then gathers
/// each run's BatchBuildDrive..ReduceComponent items, in chain order, into one array. The first
/// sequence with a total of 0 returns 0, and later sequences get no array. BuildAction ignores that
/// result.
/// </summary>
private static int ShowPlugin (StubList versionID)
{
if (versionID == null)
return 1;
for (StubList stubList = versionID; stubList != null; stubList = stubList.RemoveProject) {
int count = 0;
for (FormResolver formResolver = stubList.ClearStub; formResolver != null; formResolver = formResolver.EnableClient) {
    count += formResolver.ToggleView.UncheckAssembly;
}
stubList.SelectLine = count;
if (count == 0)
return 0;
MethodEventArgs [] methodEventArgsArray = new MethodEventArgs [count];
FormResolver current = stubList.ClearStub;
int position = 0;
while (current != null) {
MenuItemList toggleView = current.ToggleView;
for (int index = toggleView.BatchBuildDrive; index <= toggleView.ReduceComponent; ++index) {
methodEventArgsArray [position] = toggleView.SelectLine [index];
++position;
}
current = current.EnableClient;
}
stubList.UncheckAssembly = methodEventArgsArray;
}
return 1;
}
/// <summary>
/// Cuts the item array into runs with DisablePane and appends a MenuItemList for each run that has
/// a level. runId advances for every cut, including spans made only of removed items, so ids can
/// skip. It then copies each run's items and sets each run's boundary classes.
/// </summary>
private static int CleanServer (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
int runId = 1;
bool done = false;
int start = 0;
int next;
int level;
int count;
while (!done) {
// On the final cut, next is -1, so the run is bounded by the array's end instead.
done = SolutionFactory.DisablePane (versionID.CleanServer, start, versionID.CleanServer.Length - 1, out next, out level, out count);
if (level != -1)
{
MenuItemList menuItemList = done ?
    SolutionFactory.EditView (runId, versionID.CleanServer, start, versionID.CleanServer.Length - 1, level, count) :
    SolutionFactory.EditView (runId, versionID.CleanServer, start, next - 1, level, count);
                if (menuItemList == null)
                    return 0;
                SolutionFactory.CloneIcon(versionID, menuItemList);
}
if (!done) {
start = next;
++runId;
}
}
int result = SolutionFactory.IncreaseAssistant (versionID.BuildAction);
if (result != 1)
return result;
SolutionFactory.SelectView (versionID);
versionID.ReduceComponent = 1;
versionID.UnregisterStub = PaneSite.pathInstance;
return 1;
}
/// <summary>
/// Links runs into sequences. Each run not yet numbered (ShowPlugin 0) starts a new StubList. When
/// that run's SortImage item has ReduceComponent set, later unnumbered runs at the same level whose
/// first kept class is Control.reason are appended. The chain keeps growing only while each
/// appended run also ends with such an item.
/// </summary>
private static int BuildAction (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
int sequenceId = 0;
for (MenuItemList menuItemList = versionID.BuildAction; menuItemList != null; menuItemList = menuItemList.SelectBitmap) {
if (menuItemList.ShowPlugin == 0) {
++sequenceId;
StubList stubList = new StubList (sequenceId, menuItemList);
SolutionFactory.ConnectDrive (versionID, stubList);
menuItemList.ShowPlugin = sequenceId;
if (menuItemList.SortImage.ReduceComponent) {
MenuItemList following = menuItemList;
int cleanServer = menuItemList.CleanServer;
while (following.SelectBitmap != null) {
following = following.SelectBitmap;
if (following.ShowPlugin == 0 && following.CleanServer == cleanServer && SolutionFactory.ViewDialog (following) == Control.reason) {
FormResolver formResolver = new FormResolver ();
following.ShowPlugin = sequenceId;
formResolver.ToggleView = following;
SolutionFactory.BatchBuildDatabase (stubList, formResolver);
if (!following.SortImage.ReduceComponent)
break;
}
}
}
}
}
// Must follow the linking loop, because it reads the completed run chains of each sequence.
SolutionFactory.ShowPlugin (versionID.EnableXmlFile);
SolutionFactory.UncheckConnection (versionID);
versionID.ReduceComponent = 1;
versionID.UnregisterStub = PaneSite.firstOptions;
return 1;
}
/// <summary>
/// True for eight Control values: the four listed here and the four accepted by CheckEditor.
/// </summary>
private static bool GenerateServer (Control versionID)
{
if (versionID == Control.reasonHeader || versionID == Control.nextVersion || versionID == Control.categoryCollection || versionID == Control.addressInitialized)
return true;
return SolutionFactory.CheckEditor (versionID);
}
/// <summary>
/// Searches backward from colorInitialized - 1 to lastData. It returns true if it reaches an item
/// with class reasonHeader before any other kept item; removed items are passed over unless their
/// class matches. At the range start it returns false. EditToolbar is the forward twin.
/// </summary>
private static bool EnableXmlFile (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return false;
for (int index = colorInitialized - 1; index >= lastData; --index) {
if (versionID [index].SelectLine == reasonHeader)
return true;
if (versionID [index].RebuildAssembly != -1)
return false;
}
return false;
}
private static bool EditToolbar (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return false;
for (int index = colorInitialized + 1; index <= lastData; ++index) {
if (versionID [index].SelectLine == reasonHeader)
return true;
if (versionID [index].RebuildAssembly != -1)
return false;
}
return false;
}
/// <summary>
/// Each wrapperToken item takes the class of the last kept item before it, or the sequence start
/// boundary if there is none. Because rewritten items do not update previous, a chain of them all
/// take the same class. The flag is set when that class is childContainer or pathInstance.
/// </summary>
private static int DisconnectBookmark (ToolboxOptions versionID)
{
int changed = 0;
Control previous = versionID.Allocate;
MethodEventArgs [] items = versionID.RebuildActivity;
for (int index = 0; index < versionID.RegisterView; ++index) {
if (items [index].SelectLine == Control.wrapperToken) {
items [index].SelectLine = previous;
if (previous == Control.childContainer || previous == Control.pathInstance)
items [index].UnregisterStub = true;
changed = 1;
}
else if (items [index].RebuildAssembly != -1)
previous = items [index].SelectLine;
}
return changed;
}
/// <summary>
/// Scans from the end. Each pathInstance item looks back for the nearest colorInitialized,
/// currentData or childUri, falling back to the start boundary, and becomes childContainer if that
/// is childUri. Removed items are not skipped in this look-back.
/// </summary>
private static int PublishReference (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] items = versionID.RebuildActivity;
for (int index = versionID.RegisterView - 1; index >= 0; --index) {
if (items [index].SelectLine == Control.pathInstance) {
Control previous = versionID.Allocate;
for (int prior = index - 1; prior >= 0; --prior) {
Control type = items [prior].SelectLine;
if (type == Control.colorInitialized || type == Control.currentData || type == Control.childUri) {
previous = type;
break;
}
}
if (previous == Control.childUri) {
items [index].SelectLine = Control.childContainer;
changed = 1;
}
}
}
return changed;
}
/// <summary>
/// childUri becomes currentData. A uriInstance item with code 8204 or 8205 that is not first copies
/// the preceding item's class.
/// </summary>
private static int CloneProcess (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] items = versionID.RebuildActivity;
int last = versionID.RegisterView - 1;
for (int index = 0; index <= last; ++index) {
if (items [index].SelectLine == Control.childUri) {
items [index].SelectLine = Control.currentData;
changed = 1;
}
else if (items [index].SelectLine == Control.uriInstance && index > 0) {
if (items [index].SelectBitmap == 8204 || items [index].SelectBitmap == 8205) {
items [index].SelectLine = items [index - 1].SelectLine;
changed = 1;
}
}
}
return changed;
}
/// <summary>
/// A firstOptions item that sits directly between two pathInstance items, ignoring removed items,
/// becomes pathInstance. A variable item does the same, and otherwise becomes childContainer when
/// it sits between two childContainer items. Each change also sets the flag.
/// </summary>
private static int Deploy (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] items = versionID.RebuildActivity;
int start = 0;
int last = versionID.RegisterView - 1;
for (int index = start; index <= last; ++index) {
if (items [index].SelectLine == Control.firstOptions) {
if (SolutionFactory.EnableXmlFile (items, start, index, Control.pathInstance) && SolutionFactory.EditToolbar (items, last, index, Control.pathInstance)) {
items [index].SelectLine = Control.pathInstance;
items [index].UnregisterStub = true;
changed = 1;
}
}
else if (items [index].SelectLine == Control.variable) {
if (SolutionFactory.EnableXmlFile (items, start, index, Control.pathInstance) && SolutionFactory.EditToolbar (items, last, index, Control.pathInstance)) {
items [index].SelectLine = Control.pathInstance;
items [index].UnregisterStub = true;
changed = 1;
}
else if (SolutionFactory.EnableXmlFile (items, start, index, Control.childContainer) && SolutionFactory.EditToolbar (items, last, index, Control.childContainer)) {
items [index].SelectLine = Control.childContainer;
items [index].UnregisterStub = true;
changed = 1;
}
}
}
return changed;
}
/// <summary>
/// Around each pathInstance item, adjacent userDataAvailable items on both sides become
/// pathInstance with the flag set, with removed items passed over. After the forward scan, index
/// jumps to the item that stopped it, so a following pathInstance is still handled.
/// </summary>
private static int ClearPlugin (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] items = versionID.RebuildActivity;
int start = 0;
int last = versionID.RegisterView - 1;
int index = 0;
while (index <= last) {
if (items [index].SelectLine == Control.pathInstance) {
if (index > 0) {
for (int prior = index - 1; prior >= start; --prior) {
if (items [prior].SelectLine == Control.userDataAvailable) {
items [prior].SelectLine = Control.pathInstance;
items [prior].UnregisterStub = true;
changed = 1;
}
else if (items [prior].RebuildAssembly != -1)
break;
}
}
if (index < last) {
int next = index + 1;
for (; next <= last; ++next) {
if (items [next].SelectLine == Control.userDataAvailable) {
items [next].SelectLine = Control.pathInstance;
items [next].UnregisterStub = true;
changed = 1;
}
else if (items [next].RebuildAssembly != -1)
break;
}
index = next;
}
else
++index;
}
else
++index;
}
return changed;
}
/// <summary>
/// firstOptions, variable and userDataAvailable all become reasonHeader.
/// </summary>
private static int SplitAssistant (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] items = versionID.RebuildActivity;
int last = versionID.RegisterView - 1;
for (int index = 0; index <= last; ++index) {
Control type = items [index].SelectLine;
if (type == Control.firstOptions || type == Control.variable || type == Control.userDataAvailable) {
items [index].SelectLine = Control.reasonHeader;
changed = 1;
}
}
return changed;
}
/// <summary>
/// Scanning from the end, each pathInstance item finds the nearest earlier colorInitialized or
/// currentData, falling back to the start boundary. If that class is colorInitialized, the item
/// becomes colorInitialized and loses its flag. Going backward means each look-back sees earlier
/// items before they are rewritten.
/// </summary>
private static int SortWindow (ToolboxOptions versionID)
{
int changed = 0;
MethodEventArgs [] items = versionID.RebuildActivity;
int start = 0;
for (int index = versionID.RegisterView - 1; index >= start; --index) {
if (items [index].SelectLine == Control.pathInstance) {
Control previous = Control.versionID;
if (index == start)
previous = versionID.Allocate;
else {
for (int prior = index - 1; prior >= start; --prior) {
previous = items [prior].SelectLine;
if (previous == Control.colorInitialized || previous == Control.currentData)
break;
if (prior == start) {
previous = versionID.Allocate;
break;
}
}
}
if (previous == Control.colorInitialized) {
items [index].SelectLine = Control.colorInitialized;
items [index].UnregisterStub = false;
changed = 1;
}
}
}
return changed;
}
/// <summary>
/// Searches backward for Control.colorInitialized and stops with false at the first kept item
/// outside the GenerateServer set. At the range start, or if the search runs past it, the answer is
/// whether the boundary reasonHeader is colorInitialized. For example, with a boundary of
/// colorInitialized and only removed or neutral items before the item, it returns true. ShowContext
/// searches forward the same way, SearchDrive and CheckIcon look for currentData, and AddTextFile
/// and ChangeComponent also accept an item with UnregisterStub set.
/// </summary>
internal static bool InsertCommand (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return reasonHeader == Control.colorInitialized;
for (int index = colorInitialized - 1; index >= lastData; --index) {
if (versionID [index].SelectLine == Control.colorInitialized)
return true;
if (versionID [index].RebuildAssembly != -1 && !SolutionFactory.GenerateServer (versionID [index].SelectLine))
return false;
}
return reasonHeader == Control.colorInitialized;
}
private static bool ShowContext (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return reasonHeader == Control.colorInitialized;
for (int index = colorInitialized + 1; index <= lastData; ++index) {
if (versionID [index].SelectLine == Control.colorInitialized)
return true;
if (versionID [index].RebuildAssembly != -1 && !SolutionFactory.GenerateServer (versionID [index].SelectLine))
return false;
}
return reasonHeader == Control.colorInitialized;
}
private static bool SearchDrive (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return reasonHeader == Control.currentData;
for (int index = colorInitialized - 1; index >= lastData; --index) {
if (versionID [index].SelectLine == Control.currentData)
return true;
if (versionID [index].RebuildAssembly != -1 && !SolutionFactory.GenerateServer (versionID [index].SelectLine))
return false;
}
return reasonHeader == Control.currentData;
}
private static bool CheckIcon (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return reasonHeader == Control.currentData;
for (int index = colorInitialized + 1; index <= lastData; ++index) {
if (versionID [index].SelectLine == Control.currentData)
return true;
if (versionID [index].RebuildAssembly != -1 && !SolutionFactory.GenerateServer (versionID [index].SelectLine))
return false;
}
return reasonHeader == Control.currentData;
}
internal static bool AddTextFile (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return reasonHeader == Control.currentData;
for (int index = colorInitialized - 1; index >= lastData; --index) {
if (versionID [index].SelectLine == Control.currentData || versionID [index].UnregisterStub)
return true;
if (versionID [index].RebuildAssembly != -1 && !SolutionFactory.GenerateServer (versionID [index].SelectLine))
return false;
}
return reasonHeader == Control.currentData;
}
private static bool ChangeComponent (MethodEventArgs [] versionID, int lastData, int colorInitialized, Control reasonHeader)
{
if (colorInitialized == lastData)
return reasonHeader == Control.currentData;
for (int index = colorInitialized + 1; index <= lastData; ++index) {
if (versionID [index].SelectLine == Control.currentData || versionID [index].UnregisterStub)
return true;
if (versionID [index].RebuildAssembly != -1 && !SolutionFactory.GenerateServer (versionID [index].SelectLine))
return false;
}
return reasonHeader == Control.currentData;
}
/// <summary>
/// Appends to a singly linked run list where BuildAction is the head, GenerateServer the tail and
/// SelectBitmap the next link. ConnectDrive and BatchBuildDatabase below follow the same pattern
/// for sequences and for the runs inside a sequence.
/// </summary>
private static void CloneIcon (EmulatorInvoker versionID, MenuItemList lastData)
{
if (versionID.BuildAction == null)
versionID.BuildAction = lastData;
else
versionID.GenerateServer.SelectBitmap = lastData;
versionID.GenerateServer = lastData;
}
private static void ConnectDrive (EmulatorInvoker versionID, StubList lastData)
{
if (versionID.EnableXmlFile == null)
versionID.EnableXmlFile = lastData;
else
versionID.EditToolbar.RemoveProject = lastData;
versionID.EditToolbar = lastData;
}
private static void BatchBuildDatabase (StubList versionID, FormResolver lastData)
{
if (versionID.ClearStub == null)
versionID.ClearStub = lastData;
else
versionID.SelectBitmap.EnableClient = lastData;
versionID.SelectBitmap = lastData;
}
/// <summary>
/// Scans from lastData and stops before the first kept item whose level differs from the first kept
/// level, or just after a kept item with ReduceComponent set. Removed items join whatever run they
/// are in. For example, levels 0,-1,0,1 over 0..3 give a level of 0, a count of 3 and a next index
/// of 3, and the method returns false. When the scan passes colorInitialized, the next index is -1
/// and it returns true.
/// </summary>
private static bool DisablePane (MethodEventArgs [] versionID, int lastData, int colorInitialized, out int reasonHeader, out int currentData, out int pathInstance)
{
int index = lastData;
int runLevel = -1;
while (index <= colorInitialized) {
int level = versionID [index].RebuildAssembly;
bool endsRun = false;
if (level != -1) {
if (versionID [index].ReduceComponent)
endsRun = true;
if (runLevel == -1)
runLevel = level;
else if (level != runLevel)
break;
}
++index;
if (endsRun)
break;
}
currentData = runLevel;
pathInstance = index - lastData;
if (index > colorInitialized) {
reasonHeader = -1;
return true;
}
reasonHeader = index;
return false;
}
/// <summary>
/// Each run's start class comes from the parity of the higher of its level and the previous run's
/// level. Its end class comes from the higher of its level and the next run's level. The base level
/// stands in before the first run and after the last. For example, with base 0 and runs at 0 and 1,
/// the first run starts colorInitialized and ends currentData.
/// </summary>
private static void SelectView (EmulatorInvoker versionID)
{
MenuItemList menuItemList = versionID.BuildAction;
if (menuItemList == null)
return;
int previousLevel = versionID.RebuildAssembly;
while (menuItemList != null) {
int nextLevel = menuItemList.SelectBitmap == null ? versionID.RebuildAssembly : menuItemList.SelectBitmap.CleanServer;
int level = Math.Max (previousLevel, menuItemList.CleanServer);
menuItemList.BuildAction = level % 2 == 1 ? Control.currentData : Control.colorInitialized;
level = Math.Max (nextLevel, menuItemList.CleanServer);
menuItemList.GenerateServer = level % 2 == 1 ? Control.currentData : Control.colorInitialized;
previousLevel = menuItemList.CleanServer;
menuItemList = menuItemList.SelectBitmap;
}
}
/// <summary>
/// A sequence's start class comes from its first run and its end class from its last run. When the
/// last run's SortImage item has ReduceComponent set, the end class instead uses the parity of
/// max(base level, stubList.UnregisterStub).
/// </summary>
private static void UncheckConnection (EmulatorInvoker versionID)
{
for (StubList stubList = versionID.EnableXmlFile; stubList != null; stubList = stubList.RemoveProject) {
stubList.ReduceComponent = stubList.ClearStub.ToggleView.BuildAction;
stubList.SortImage = stubList.SelectBitmap.ToggleView.GenerateServer;
if (stubList.SelectBitmap.ToggleView.SortImage.ReduceComponent) {
int level = Math.Max (versionID.RebuildAssembly, stubList.UnregisterStub);
stubList.SortImage = level % 2 == 1 ? Control.currentData : Control.colorInitialized;
}
}
}
private static MenuItemList EditView (int versionID, MethodEventArgs [] lastData, int colorInitialized, int reasonHeader, int currentData, int pathInstance)
{
return new MenuItemList (versionID, lastData, colorInitialized, reasonHeader, currentData, pathInstance);
}
private static bool CheckEditor (Control versionID)
{
return versionID == Control.childPropStore || versionID == Control.nodeCollection || versionID == Control.idCount || versionID == Control.reason;
}
/// <summary>
/// Returns the class of the first kept item in the run, or Control.versionID when every item in it
/// is removed.
/// </summary>
internal static Control ViewDialog (MenuItemList versionID)
{
for (int index = versionID.BatchBuildDrive; index <= versionID.ReduceComponent; ++index) {
if (versionID.SelectLine [index].RebuildAssembly != -1)
return versionID.SelectLine [index].SelectLine;
}
return Control.versionID;
}
/// <summary>
/// Next odd level above lastData: odd values add 2 and even values add 1, so 0 gives 1 and 1 gives
/// 3. The result is -1 when it would exceed CloneProcess.
/// </summary>
private static int RemoveDomain (EmulatorInvoker versionID, int lastData)
{
int nextLevel = lastData % 2 == 1 ? lastData + 2 : lastData + 1;
if (nextLevel <= versionID.CloneProcess)
return nextLevel;
return -1;
}
/// <summary>
/// Next even level above lastData: 0 gives 2 and 1 gives 2. The ceiling is one below CloneProcess.
/// </summary>
private static int PublishActivity (EmulatorInvoker versionID, int lastData)
{
int nextLevel = lastData % 2 == 0 ? lastData + 2 : lastData + 1;
if (nextLevel <= versionID.CloneProcess - 1)
return nextLevel;
return -1;
}
/// <summary>
/// Returns 0 at the first colorInitialized and 1 at the first currentData or childUri. It jumps
/// over each ReduceComponent stretch to just after its closer, and returns 0 when a stretch has no
/// closer or nothing deciding is found.
/// </summary>
private static int RebuildAction (MethodEventArgs [] versionID, int lastData, int colorInitialized)
{
int index = lastData;
while (index < colorInitialized) {
Control type = versionID [index].SelectLine;
if (type == Control.colorInitialized)
return 0;
if (type == Control.currentData || type == Control.childUri)
return 1;
if (versionID [index].ReduceComponent) {
int closeIndex;
if (!SolutionFactory.Allocate (index, versionID, out closeIndex))
return 0;
index = closeIndex + 1;
}
else
++index;
}
return 0;
}
/// <summary>
/// Copies each run's BatchBuildDrive..ReduceComponent items into a new array sized by
/// UncheckAssembly. That size must cover the range, or the copy runs past the array.
/// </summary>
private static int IncreaseAssistant (MenuItemList versionID)
{
for (MenuItemList menuItemList = versionID; menuItemList != null; menuItemList = menuItemList.SelectBitmap) {
menuItemList.EnableXmlFile = new MethodEventArgs [menuItemList.UncheckAssembly];
for (int index = menuItemList.BatchBuildDrive; index <= menuItemList.ReduceComponent; ++index)
menuItemList.EnableXmlFile [index - menuItemList.BatchBuildDrive] = menuItemList.SelectLine [index];
}
return 1;
}
/// <summary>
/// Uses each item's BatchBuildDrive class. A categoryCollection or addressInitialized item gets the
/// base level, and so do the nextVersion and CheckEditor items just before it, up to the first
/// other item whose ShowPlugin is not -1. At the last index, the trailing nextVersion and
/// CheckEditor items also get the base level, up to the first other kept item.
/// </summary>
private static int ResolveTemplate (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
MethodEventArgs [] items = versionID.CleanServer;
int count = versionID.ShowPlugin;
for (int index = 0; index < count; ++index) {
if (items [index].BatchBuildDrive == Control.categoryCollection || items [index].BatchBuildDrive == Control.addressInitialized) {
if (items [index].RebuildAssembly != versionID.RebuildAssembly) {
items [index].RebuildAssembly = versionID.RebuildAssembly;
versionID.ReduceComponent = 1;
}
for (int prior = index - 1; prior >= 0; --prior) {
if (items [prior].BatchBuildDrive == Control.nextVersion)
items [prior].RebuildAssembly = versionID.RebuildAssembly;
else if (SolutionFactory.CheckEditor (items [prior].BatchBuildDrive))
items [prior].RebuildAssembly = versionID.RebuildAssembly;
else if (items [prior].ShowPlugin != -1)
break;
}
}
if (index == count - 1) {
for (int prior = index; prior >= 0; --prior) {
if (items [prior].BatchBuildDrive == Control.nextVersion) {
items [prior].RebuildAssembly = versionID.RebuildAssembly;
versionID.ReduceComponent = 1;
}
else if (SolutionFactory.CheckEditor (items [prior].BatchBuildDrive)) {
items [prior].RebuildAssembly = versionID.RebuildAssembly;
versionID.ReduceComponent = 1;
}
else if (items [prior].RebuildAssembly != -1)
break;
}
}
}
versionID.UnregisterStub = PaneSite.activeNode;
return 1;
}
/// <summary>
/// Reverses the CleanServer values over lastData..colorInitialized. It first writes the mirrored
/// values into BuildAction, then copies them back, so no value is overwritten while it is still
/// needed. Values a,b,c become c,b,a, and BuildAction ends equal to CleanServer.
/// </summary>
private static void QuoteMenuItem (EmulatorInvoker versionID, int lastData, int colorInitialized)
{
int mirror = colorInitialized;
for (int index = lastData; index <= colorInitialized; ++index) {
versionID.CleanServer [index].BuildAction = versionID.CleanServer [mirror].CleanServer;
--mirror;
}
for (int index = lastData; index <= colorInitialized; ++index)
versionID.CleanServer [index].CleanServer = versionID.CleanServer [index].BuildAction;
}
/// <summary>
/// Reverses stretches level by level, from the highest level down to the lowest odd level. For each
/// level, a stretch is a maximal span of items at that level or above, extended by removed items
/// inside it. If every item is removed, nothing is reordered.
/// </summary>
private static int BuildStore (EmulatorInvoker versionID)
{
versionID.ReduceComponent = 0;
MethodEventArgs [] items = versionID.CleanServer;
int count = versionID.ShowPlugin;
int highestLevel = 0;
// If no odd level exists, lowestOddLevel stays 126 and the loop runs only when the highest level
// is at least 126. For example, levels 0 and 2 cause no reversal.
int lowestOddLevel = 126;
bool allRemoved = true;
for (int index = 0; index < count; ++index) {
if (items [index].RebuildAssembly != -1) {
allRemoved = false;
if (items [index].RebuildAssembly > highestLevel)
highestLevel = items [index].RebuildAssembly;
if (items [index].RebuildAssembly % 2 == 1 && items [index].RebuildAssembly < lowestOddLevel)
lowestOddLevel = items [index].RebuildAssembly;
}
}
if (allRemoved) {
versionID.UnregisterStub = PaneSite.syncObjectInitialized;
return 1;
}
// With levels 0,1,2,1, level 2 finds a single item and reverses nothing, while level 1 reverses
// positions 1..3.
for (int level = highestLevel; level >= lowestOddLevel; --level) {
items = versionID.CleanServer;
bool inRun = false;
bool hasSeveral = false;
int runStart = -1;
int runEnd = -1;
for (int index = 0; index < versionID.ShowPlugin; ++index) {
if (items [index].RebuildAssembly >= level) {
if (!inRun) {
inRun = true;
runStart = index;
}
else {
hasSeveral = true;
runEnd = index;
}
}
else if (items [index].RebuildAssembly == -1) {
if (inRun)
runEnd = index;
}
else {
inRun = false;
// A stretch is reversed only if runEnd passed runStart and hasSeveral was set during this level's
// scan. hasSeveral is not cleared when a stretch ends.
if (runEnd > runStart && hasSeveral) {
SolutionFactory.QuoteMenuItem (versionID, runStart, runEnd);
versionID.ReduceComponent = 1;
}
runStart = -1;
runEnd = -1;
}
}
// This catches a stretch that is still open when the scan reaches the end of the items.
if (inRun && runEnd > runStart && hasSeveral) {
SolutionFactory.QuoteMenuItem (versionID, runStart, runEnd);
versionID.ReduceComponent = 1;
}
}
versionID.UnregisterStub = PaneSite.syncObjectInitialized;
return 1;
}
}
}
