/*
 * Holds helpers that work on a TemplateDesigner's EditIcon array of ProcessCollection items.
 * NetworkEditor and MethodSite subclass StubScope: their constructors set inherited flags,
 * NetworkEditor's DetachPane and CopyConfig register entries on an ActionSite's FreeDisk, and
 * their HidePackage and SearchMemory overrides answer particular integer inputs themselves and
 * pass the rest to MenuCollection. FormTree holds three static tables of keyed records, each
 * pairing an int sequence with a result. GroupScope and ContextHelper subclass ReferenceSettings;
 * their SplitStore overrides look up the current item's coverage index, then scan the
 * BookmarkTree's items and either write an offset between two PluginSettings points or adjust item
 * ranges through the designer.
 */
namespace MivaFen.Xamarin.iOS
{
/// <summary>
/// StubScope subclass with fixed flag settings and an ordered entry table. SearchConnection packs
/// two bytes into each item; RemoveAspect and the three predicates after it test bits of the low
/// byte.
/// </summary>
internal class NetworkEditor : MivaFen.Xamarin.iOS.StubScope {
/// <summary>
/// Index constants 0 through 17. CleanPath passes containerCache (10), namesLength (15) and
/// lineInitialized (16) to SolutionProvider.ProcessDockingPane. uriToken below has the value 11,
/// the same as namesPosition, so either name yields the same int.
/// </summary>
internal const int namesHeader = (int)0;
internal const int rootMessage = (int)1;
internal const int uriEnabled = (int)2;
internal const int parentGenerator = (int)3;
internal const int urlList = (int)4;
internal const int userDataID = (int)5;
internal const int windowSet = (int)6;
internal const int handlerHandle = (int)7;
internal const int idInitialized = (int)8;
internal const int windowList = (int)9;
internal const int containerCache = (int)10;
internal const int namesPosition = (int)11;
internal const int managerSet = (int)12;
internal const int versionAvailable = (int)13;
internal const int optionsMap = (int)14;
internal const int namesLength = (int)15;
internal const int lineInitialized = (int)16;
internal const int keywordsDisposed = (int)17;
internal const int uriToken = (int)11;
/// <summary>
/// Sets the inherited StubScope fields. Every flag is true except uriID and wrapperCollection.
/// lastNames and activeLock are taken from NetworkQueue and StubTree.
/// </summary>
internal NetworkEditor() {
this.rootSession = true;
this.nextCategory = true;
this.lastPath = true;
this.childGenerator = true;
this.uriID = false;
this.pathCache = true;
this.lastHandler = true;
this.wrapperCollection = false;
this.valuesList = true;
this.lastNames = MivaFen.Xamarin.iOS.NetworkQueue.firstColor;
this.activeLock = MivaFen.Xamarin.iOS.StubTree.previousOutput;
}
/// <summary>
/// Seventeen entries, each built from a four-code value and a StoreLayout mask. Every mask holds
/// firstColor, rootSession and lastHandler; ten of them also add activeLock. DetachPane registers
/// these in two groups split at index 11, so reordering entries moves them between groups.
/// </summary>
internal static MivaFen.Xamarin.iOS.BookmarkScope[] namesSet = new MivaFen.Xamarin.iOS.BookmarkScope[] {new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(110u, 117u, 107u, 116u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(97u, 107u, 104u, 110u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(114u, 112u, 104u, 102u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(114u, 107u, 114u, 102u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(112u, 114u, 101u, 102u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(98u, 108u, 119u, 102u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(97u, 98u, 118u, 102u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(104u, 97u, 108u, 102u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(112u, 115u, 116u, 102u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(118u, 97u, 116u, 117u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(99u, 106u, 99u, 116u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(105u, 110u, 105u, 116u), MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(112u, 114u, 101u, 115u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(97u, 98u, 118u, 115u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(98u, 108u, 119u, 115u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(112u, 115u, 116u, 115u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler), new MivaFen.Xamarin.iOS.BookmarkScope(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(104u, 97u, 108u, 110u), MivaFen.Xamarin.iOS.StoreLayout.activeLock | MivaFen.Xamarin.iOS.StoreLayout.firstColor | MivaFen.Xamarin.iOS.StoreLayout.rootSession | MivaFen.Xamarin.iOS.StoreLayout.lastHandler)};
/// <summary>
/// Registration runs in a fixed order on FreeDisk. A SelectionTree marker comes first, then two
/// DisconnectImage calls, then a SymbolEventArgs marker. Next come entries 0 to 10, each followed
/// by ShowDatabase(null). Last is a SymbolList marker with the remaining entries, which get no null
/// between them.
/// </summary>
internal override void DetachPane(MivaFen.Xamarin.iOS.ActionSite previousOutput) {
previousOutput.FreeDisk.ShowDatabase(( new MivaFen.Xamarin.iOS.SelectionTree()));
previousOutput.FreeDisk.DisconnectImage(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(108u, 111u, 99u, 108u), MivaFen.Xamarin.iOS.StoreLayout.lastHandler, 1u);
previousOutput.FreeDisk.DisconnectImage(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(99u, 99u, 109u, 112u), MivaFen.Xamarin.iOS.StoreLayout.lastHandler, 1u);
// Declared outside both loops so the second loop resumes at 11, where the first stopped. namesSet
// must keep at least 11 entries, or the first loop reads past its end.
int index = 0;
previousOutput.FreeDisk.ShowDatabase(( new MivaFen.Xamarin.iOS.SymbolEventArgs()));
for (; (index < 11); index = (index + 1)) {
previousOutput.FreeDisk.DetachMenuItem(MivaFen.Xamarin.iOS.NetworkEditor.namesSet[index].OrderImage, MivaFen.Xamarin.iOS.NetworkEditor.namesSet[index].NavigateTemplate, 1u);
previousOutput.FreeDisk.ShowDatabase(null);
}
previousOutput.FreeDisk.ShowDatabase(( new MivaFen.Xamarin.iOS.SymbolList()));
for (; (index < MivaFen.Xamarin.iOS.NetworkEditor.namesSet.Length); index = (index + 1)) {
previousOutput.FreeDisk.DetachMenuItem(MivaFen.Xamarin.iOS.NetworkEditor.namesSet[index].OrderImage, MivaFen.Xamarin.iOS.NetworkEditor.namesSet[index].NavigateTemplate, 1u);
}
}
/// <summary>
/// Passes one four-code value to HideReference, then registers a new StubScope.IconStream with
/// ShowDatabase.
/// </summary>
internal override void CopyConfig(MivaFen.Xamarin.iOS.ActionSite previousOutput) {
previousOutput.FreeDisk.HideReference(MivaFen.Xamarin.iOS.ViewList.ProcessDockingPane(108u, 105u, 103u, 97u));
previousOutput.FreeDisk.ShowDatabase(( new MivaFen.Xamarin.iOS.StubScope.IconStream()));
}
/// <summary>
/// Each call wraps the given BitmapOptions in a new FileLayout. No instance is cached.
/// </summary>
internal override object CloseReference(MivaFen.Xamarin.iOS.BitmapOptions previousOutput) {
return ( new MivaFen.Xamarin.iOS.FileLayout(previousOutput));
}
/// <summary>
/// Forwards all three arguments unchanged to the inherited DisposeDrive.
/// </summary>
internal override void NavigateTreeNode(MivaFen.Xamarin.iOS.BitmapOptions previousOutput, MivaFen.Xamarin.iOS.TemplateDesigner activeLock, MivaFen.Graphics.Fonts.Otf.OtfFont lastNames) {
object pane = previousOutput.ClosePane;
this.DisposeDrive(previousOutput, activeLock, lastNames);
}
/// <summary>
/// Both outputs are zeroed first, so every early false leaves them at 0. The inputs 2353, 2524,
/// 2525 and 2964 are refused here. The split at 2524 only divides the four tests into two branches.
/// For example, 2525 goes to the else branch and returns false, while 2400 matches nothing and is
/// decided by MenuCollection.HideReference.
/// </summary>
internal override bool HidePackage(MivaFen.Xamarin.iOS.DriveType previousOutput, int activeLock, out int lastNames, out int firstColor) {
lastNames = firstColor = 0;
if ((activeLock <= 2524)) {
if ((activeLock == 2353)) {
return false;
}
if ((activeLock == 2524)) {
return false;
}
}
else {
if ((activeLock == 2525)) {
return false;
}
if ((activeLock == 2964)) {
return false;
}
}
return MivaFen.Xamarin.iOS.MenuCollection.HideReference(previousOutput, activeLock, out lastNames, out firstColor);
}
/// <summary>
/// firstColor is zeroed first. The ControlInfo.CloseContext test runs before the special pair, so a
/// true result there refuses even 2479/2492. The pair (2479, 2492) yields 2527 without asking
/// MenuCollection. Every other input is passed to MenuCollection.ShowDatabase.
/// </summary>
internal override bool SearchMemory(MivaFen.Xamarin.iOS.DriveType previousOutput, int activeLock, int lastNames, out int firstColor) {
firstColor = 0;
if (MivaFen.Xamarin.iOS.ControlInfo.CloseContext(MivaFen.Xamarin.iOS.MenuCollection.RegisterAssembly(activeLock))) {
return false;
}
if (((activeLock == 2479) && (lastNames == 2492))) {
firstColor = 2527;
return true;
}
return MivaFen.Xamarin.iOS.MenuCollection.ShowDatabase(previousOutput, activeLock, lastNames, out firstColor);
}
/// <summary>
/// Runs SearchConnection on the first ReduceAddin items of EditIcon. The count comes from
/// ReduceAddin, not from the array's Length, so ReduceAddin must not exceed the array's length.
/// </summary>
internal override void ResolveDisk(MivaFen.Xamarin.iOS.BitmapOptions previousOutput, MivaFen.Xamarin.iOS.TemplateDesigner activeLock, MivaFen.Graphics.Fonts.Otf.OtfFont lastNames) {
int count = activeLock.ReduceAddin;
MivaFen.Xamarin.iOS.ProcessCollection[] items = activeLock.EditIcon;
for (int i = 0; (i < count); i = (i + 1)) {
this.SearchConnection(items[i]);
}
}
/// <summary>
/// Splits the value that ResourceQueue.CloseImage returns for the item's DetachMenuItem into two
/// bytes. The low 8 bits go to OrderTemplate and bits 8 to 15 go to BatchBuildMenuItem. For
/// example, 773 (0x0305) gives OrderTemplate 5 and BatchBuildMenuItem 3. DiskScope sorts by that
/// second byte.
/// </summary>
private void SearchConnection(MivaFen.Xamarin.iOS.ProcessCollection previousOutput) {
int value = MivaFen.Xamarin.iOS.ResourceQueue.CloseImage(previousOutput.DetachMenuItem);
previousOutput.OrderTemplate = ((byte)((value & 255)));
previousOutput.BatchBuildMenuItem = ((byte)((value >> 8)));
}
/// <summary>
/// An item whose AllocateComponent() is true fails every mask test. Otherwise the bits that
/// SolutionProvider.SplitStore derives from the low byte are ANDed with the mask, and any shared
/// bit gives true.
/// </summary>
internal static bool RemoveAspect(MivaFen.Xamarin.iOS.ProcessCollection previousOutput, int activeLock) {
if (previousOutput.AllocateComponent()) {
return false;
}
return ((MivaFen.Xamarin.iOS.SolutionProvider.SplitStore(previousOutput.OrderTemplate) & activeLock) != 0);
}
/// <summary>
/// Tests the union of the bits for 6 and 5.
/// </summary>
internal static bool InsertDeployment(MivaFen.Xamarin.iOS.ProcessCollection previousOutput) {
return MivaFen.Xamarin.iOS.NetworkEditor.RemoveAspect(previousOutput, (MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(6) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(5)));
}
/// <summary>
/// Tests the union of seven bits: 1, 18, 15, 16, 2, 10 and 11. Three of these are given through the
/// class constants namesLength, lineInitialized and containerCache.
/// </summary>
internal static bool CleanPath(MivaFen.Xamarin.iOS.ProcessCollection previousOutput) {
return MivaFen.Xamarin.iOS.NetworkEditor.RemoveAspect(previousOutput, (MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(1) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(18) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(namesLength) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(lineInitialized) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(2) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(containerCache) | MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(11)));
}
/// <summary>
/// Tests the single bit for 4.
/// </summary>
internal static bool UnregisterPackage(MivaFen.Xamarin.iOS.ProcessCollection previousOutput) {
return MivaFen.Xamarin.iOS.NetworkEditor.RemoveAspect(previousOutput, MivaFen.Xamarin.iOS.SolutionProvider.ProcessDockingPane(4));
}
/// <summary>
/// Comparer that orders items by BatchBuildMenuItem, the high byte that SearchConnection stores,
/// smallest first. Run SearchConnection on the items before sorting with it.
/// </summary>
internal class DiskScope : System.Collections.Generic.IComparer<MivaFen.Xamarin.iOS.ProcessCollection> {
public DiskScope() {
}
public int Compare(MivaFen.Xamarin.iOS.ProcessCollection x, MivaFen.Xamarin.iOS.ProcessCollection y) {
byte left = x.BatchBuildMenuItem;
int right = y.BatchBuildMenuItem;
if ((left > right)) {
return 1;
}
return -1;
}
}
}
/// <summary>
/// StubScope subclass whose constructor clears most inherited flags, leaving only lastHandler and
/// wrapperCollection true. Its SearchMemory override adds fixed pair mappings on top of
/// MenuCollection.
/// </summary>
internal class MethodSite : MivaFen.Xamarin.iOS.StubScope {
internal MethodSite() {
this.rootSession = false;
this.nextCategory = false;
this.lastPath = false;
this.childGenerator = false;
this.uriID = false;
this.pathCache = false;
this.lastHandler = true;
this.valuesList = false;
this.wrapperCollection = true;
this.lastNames = MivaFen.Xamarin.iOS.NetworkQueue.rootSession;
this.activeLock = MivaFen.Xamarin.iOS.StubTree.lastNames;
}
/// <summary>
/// Holds 27 slots, one for each activeLock from 1488 to 1514, indexed by activeLock - 1488. A 0
/// slot means no mapping, and SearchMemory then returns false. For example, 1489 maps to index 1,
/// giving 64305, and 1495 maps to index 7, giving 0.
/// </summary>
private static int[] timerList = new int[] {64304, 64305, 64306, 64307, 64308, 64309, 64310, 0, 64312, 64313, 64314, 64315, 64316, 0, 64318, 0, 64320, 64321, 0, 64323, 64324, 0, 64326, 64327, 64328, 64329, 64330};
/// <summary>
/// MenuCollection.ShowDatabase is asked first, and its answer wins when true. If it fails and
/// ShowQueue.DisconnectWindow is set, the method gives up. Otherwise lastNames picks a case and
/// activeLock must match inside it. When nothing matches, found (false by then) is returned and
/// firstColor keeps what the delegated call wrote.
/// </summary>
internal override bool SearchMemory(MivaFen.Xamarin.iOS.DriveType previousOutput, int activeLock, int lastNames, out int firstColor) {
bool found = MivaFen.Xamarin.iOS.MenuCollection.ShowDatabase(previousOutput, activeLock, lastNames, out firstColor);
if ((found == true)) {
return true;
}
if ((previousOutput.ShowQueue.DisconnectWindow == true)) {
return false;
}
// Case selection is on the second int. For example, lastNames 1463 with activeLock 1488 yields
// 64302.
if ((lastNames == 1460)) {
if ((activeLock == 1497)) {
firstColor = 64285;
return true;
}
}
else {
if ((lastNames == 1463)) {
if ((activeLock == 1522)) {
firstColor = 64287;
return true;
}
if ((activeLock == 1488)) {
firstColor = 64302;
return true;
}
}
else {
if ((lastNames == 1464)) {
if ((activeLock == 1488)) {
firstColor = 64303;
return true;
}
}
else {
if ((lastNames == 1465)) {
if ((activeLock == 1493)) {
firstColor = 64331;
return true;
}
}
else {
if ((lastNames == 1468)) {
// Range case backed by timerList; the result counts as found only when the slot is non-zero.
if (((activeLock >= 1488) && (activeLock <= 1514))) {
firstColor = MivaFen.Xamarin.iOS.MethodSite.timerList[(activeLock - 1488)];
return (firstColor != 0);
}
// The inputs 64298 and 64299 are the results of the 1473 and 1474 cases for 1513. Applying the
// cases in either order reaches the same value. Case 1468 then 1473: 1513 gives timerList[25] =
// 64329, and 64329 gives 64300. Case 1473 then 1468: 1513 gives 64298, and 64298 gives 64300.
if ((activeLock == 64298)) {
firstColor = 64300;
return true;
}
if ((activeLock == 64299)) {
firstColor = 64301;
return true;
}
}
else {
if ((lastNames == 1471)) {
if ((activeLock == 1489)) {
firstColor = 64332;
return true;
}
if ((activeLock == 1499)) {
firstColor = 64333;
return true;
}
if ((activeLock == 1508)) {
firstColor = 64334;
return true;
}
}
else {
if ((lastNames == 1473)) {
if ((activeLock == 1513)) {
firstColor = 64298;
return true;
}
if ((activeLock == 64329)) {
firstColor = 64300;
return true;
}
}
else {
// Any lastNames outside the listed cases ends here with found, which is false at this point.
if ((lastNames != 1474)) {
return found;
}
if ((activeLock == 1513)) {
firstColor = 64299;
return true;
}
if ((activeLock == 64329)) {
firstColor = 64301;
return true;
}
}
}
}
}
}
}
}
return found;
}
/// <summary>
/// Slides a three-item window over items lastNames to firstColor - 1, starting at lastNames + 2 so
/// that i - 2 never falls below lastNames. The window must have SplitPage values in {20,21}, then
/// {22,23}, then {25,220}. At the first such window, ConnectQueue(i-1, i+1) is called before items
/// i-1 and i are swapped, and the method returns, so each call swaps at most once. For example,
/// with lastNames 0 and values 20, 22, 25, i = 2 matches, ConnectQueue(1, 3) runs, and items 1 and
/// 2 swap. A range shorter than three items is never examined.
/// </summary>
internal override void ChangeClient(MivaFen.Xamarin.iOS.BitmapOptions previousOutput, MivaFen.Xamarin.iOS.TemplateDesigner activeLock, int lastNames, int firstColor) {
MivaFen.Xamarin.iOS.ProcessCollection[] items = activeLock.EditIcon;
for (int i = (lastNames + 2); (i < firstColor); i = (i + 1)) {
int first = items[(i - 2)].SplitPage();
int second = items[(i - 1)].SplitPage();
int third = items[i].SplitPage();
if (((first == 20) || (first == 21))) {
if (((second == 22) || (second == 23))) {
if (((third == 25) || (third == 220))) {
activeLock.ConnectQueue((i - 1), (i + 1));
MivaFen.Xamarin.iOS.ProcessCollection swap = items[i];
items[i] = items[(i - 1)];
items[(i - 1)] = swap;
return ;
}
}
}
}
}
}
/// <summary>
/// Named int constants 0 through 9 with no instance state. childGenerator and uriID both equal 7.
/// </summary>
internal class LineResolver {
internal const int previousOutput = (int)0;
internal const int activeLock = (int)1;
internal const int lastNames = (int)2;
internal const int firstColor = (int)3;
internal const int rootSession = (int)4;
internal const int nextCategory = (int)5;
internal const int lastPath = (int)6;
internal const int childGenerator = (int)7;
internal const int uriID = (int)7;
internal const int pathCache = (int)8;
internal const int lastHandler = (int)9;
public LineResolver() {
}
}
/// <summary>
/// DiskSite subclass whose OrderImage hands the font and designer to a MenuInfo taken from the
/// pane's queue.
/// </summary>
internal class FileService : MivaFen.Xamarin.iOS.DiskSite {
public FileService() {
}
public bool OrderImage(MivaFen.Xamarin.iOS.BitmapOptions previousOutput, MivaFen.Graphics.Fonts.Otf.OtfFont activeLock, MivaFen.Xamarin.iOS.TemplateDesigner lastNames) {
// Direct cast: a ClosePane of another type throws InvalidCastException here.
MivaFen.Xamarin.iOS.DirectoryQueue queue = ((MivaFen.Xamarin.iOS.DirectoryQueue)(previousOutput.ClosePane));
if ((queue.ProcessDockingPane == false)) {
return false;
}
// The queue's own MenuInfo is used when present. Otherwise MenuInfo.RegisterAssembly builds one
// from the options and font, and a null result makes OrderImage return false without calling
// DisconnectImage.
bool retry = true;
MivaFen.Xamarin.iOS.MenuInfo info = null;
while (retry == true) {
retry = false;
info = queue.ShowQueue;
if ((info == null)) {
info = MivaFen.Xamarin.iOS.MenuInfo.RegisterAssembly(previousOutput, activeLock);
if ((info == null)) {
return false;
}
}
}
info.DisconnectImage(activeLock, lastNames);
return true;
}
}
/// <summary>
/// Holds three static lookup tables. Each record pairs an int key with PathCollection entries, and
/// each entry maps an int sequence to a result int. The first table has 18 records whose keys are
/// stored in ascending order. The second table has one record for 1617. The third has one record
/// for 65247, whose sequences are two ints long.
/// </summary>
internal class FormTree {
public FormTree() {
}
internal static MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner[] previousOutput = new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner[] {new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65169, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65250}, 64520), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64671), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65184}, 64668), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65188}, 64669), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65192}, 64670)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65170, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65198}, 64618), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65254}, 64621), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65266}, 64623)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65175, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65250}, 64526), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64676), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65184}, 64673), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65188}, 64674), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65192}, 64675)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65176, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65198}, 64624), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65254}, 64627), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65266}, 64629)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65179, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65250}, 64530)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65183, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64680)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65187, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64682)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65191, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64684)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65203, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64688)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65207, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64816)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65235, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65266}, 64562)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65247, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65182}, 64575), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65184}, 64713), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65186}, 64576), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65188}, 64714), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65190}, 64577), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65192}, 64715), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65250}, 64578), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64716), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65266}, 64580), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65260}, 64717), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65154}, 65269), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65156}, 65271), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65160}, 65273), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65166}, 65275)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65248, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65264}, 64646), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65154}, 65270), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65156}, 65272), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65160}, 65274), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65166}, 65276)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65251, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65184}, 64718), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65188}, 64719), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65192}, 64720), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64721)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65255, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65250}, 64590), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64725), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65184}, 64722), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65188}, 64723)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65256, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65266}, 64655)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65267, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65184}, 64730), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65188}, 64731), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65192}, 64732), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252}, 64733)}), new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65268, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65198}, 64657), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65254}, 64660)})};
internal static MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner[] activeLock = new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner[] {new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(1617, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {1612}, 64606), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {1614}, 64608), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {1615}, 64609), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {1616}, 64610), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {1611}, 62190)})};
internal static MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner[] lastNames = new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner[] {new MivaFen.Xamarin.iOS.FormTree.DockingPaneDesigner(65247, new MivaFen.Xamarin.iOS.FormTree.PathCollection[] {new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252, 65188}, 64904), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65248, 65258}, 61953), new MivaFen.Xamarin.iOS.FormTree.PathCollection(new int[] {65252, 65184}, 61969)})};
/// <summary>
/// Read-only pair of a sequence and its result. OrderImage returns the stored array itself, so
/// writing into it changes the shared static table.
/// </summary>
internal class PathCollection {
private int[] previousOutput;
private int activeLock;
internal PathCollection(int[] previousOutput, int activeLock) {
this.previousOutput = previousOutput;
this.activeLock = activeLock;
}
internal int[] OrderImage {
get {
return this.previousOutput;
}
}
internal int NavigateTemplate {
get {
return this.activeLock;
}
}
}
/// <summary>
/// Read-only record of a key and its PathCollection entries. NavigateTemplate returns the stored
/// array itself, not a copy.
/// </summary>
internal class DockingPaneDesigner {
private int previousOutput;
private MivaFen.Xamarin.iOS.FormTree.PathCollection[] activeLock;
internal DockingPaneDesigner(int previousOutput, MivaFen.Xamarin.iOS.FormTree.PathCollection[] activeLock) {
this.previousOutput = previousOutput;
this.activeLock = activeLock;
}
internal int OrderImage {
get {
return this.previousOutput;
}
}
internal MivaFen.Xamarin.iOS.FormTree.PathCollection[] NavigateTemplate {
get {
return this.activeLock;
}
}
}
}
/// <summary>
/// ReferenceSettings subclass backed by a MivaFen MethodInfo. It supplies ViewAspect for coverage
/// lookup, JoinRegistry for base lookup, and AttachPackage and OpenBookmark for the anchor points.
/// </summary>
internal class GroupScope : MivaFen.Xamarin.iOS.ReferenceSettings {
private MivaFen.Xamarin.iOS.MethodInfo previousOutput;
internal GroupScope(MivaFen.Xamarin.iOS.MethodInfo previousOutput) : 
base(MivaFen.Xamarin.iOS.MethodContext.EditConnection(82560)) {
this.previousOutput = previousOutput;
}
/// <summary>
/// Gives false when the current item has no coverage index. The BookmarkTree caches scan state
/// between calls: EditIcon is the item count already scanned, and InsertCommand is the base item
/// found so far. The cache is reset when the designer has shrunk below it. Each call scans only
/// items added since the last call, so an earlier InsertCommand survives when nothing new
/// qualifies.
/// </summary>
public override bool SplitStore(MivaFen.Xamarin.iOS.BookmarkTree previousOutput) {
MivaFen.Xamarin.iOS.TemplateDesigner designer = previousOutput.CleanAssistant;
int coverageIndex = this.previousOutput.ViewAspect.ChangeImage(designer.AllocateComponent().DetachMenuItem);
if ((coverageIndex < 0)) {
return false;
}
MivaFen.Xamarin.iOS.BuilderList builder = previousOutput.RemoveBitmap;
builder.RebuildTextFile(8);
if ((previousOutput.EditIcon > designer.PrintDatabase)) {
previousOutput.EditIcon = 0;
previousOutput.InsertCommand = -1;
}
int position = designer.PrintDatabase;
// Walks backward from the newest item down to the cached count. For example, with PrintDatabase 5
// and EditIcon 2, it checks indices 4, 3 and 2. The first item with state 0 becomes the base.
while (position > previousOutput.EditIcon) {
MivaFen.Xamarin.iOS.BuilderList.DriveResolver state = builder.DisconnectImage(designer.EditIcon[(position - 1)]);
// A state-0 item that BatchBuildMethod marks as continuing the previous item is kept only if
// JoinRegistry knows it. If JoinRegistry does not, the item is downgraded to lastNames and the
// scan goes on.
if ((((int)(state) == 0) && (this.BatchBuildMethod(designer, (position - 1)) == false))) {
if ((-1 == this.previousOutput.JoinRegistry.ChangeImage(designer.EditIcon[(position - 1)].DetachMenuItem))) {
state = MivaFen.Xamarin.iOS.BuilderList.DriveResolver.lastNames;
}
}
if (((int)(state) == 0)) {
previousOutput.InsertCommand = (position - 1);
break;
}
position = (position - 1);
}
// Records everything up to PrintDatabase as scanned, whether or not a base was found.
previousOutput.EditIcon = designer.PrintDatabase;
// With no base, RebuildDatabase covers every item from 0 and the call fails. With a base missing
// from JoinRegistry, RebuildDatabase starts at the base instead.
if ((previousOutput.InsertCommand == -1)) {
designer.RebuildDatabase(0, (designer.PrintDatabase + 1));
return false;
}
int start = previousOutput.InsertCommand;
int baseIndex = this.previousOutput.JoinRegistry.ChangeImage(designer.EditIcon[start].DetachMenuItem);
if ((baseIndex == -1)) {
designer.RebuildDatabase(start, (designer.PrintDatabase + 1));
return false;
}
// The exit anchor comes from the base item's JoinRegistry index and the outline of the coverage
// entry's loader. The static ResolveReference then writes the offset.
MivaFen.Xamarin.iOS.ToolboxLoader loader = this.previousOutput.AttachPackage[coverageIndex];
int outline = loader.NavigateOutline;
MivaFen.Xamarin.iOS.PluginSettings settings = this.previousOutput.OpenBookmark(baseIndex, outline);
return MivaFen.Xamarin.iOS.GroupScope.ResolveReference(previousOutput, loader, settings, this.previousOutput.IncreaseOutline, start);
}
/// <summary>
/// Returns false only when every test passes. The current item's CheckDevice() is true and its
/// ProcessAspect() is non-zero. It is not at index 0. The previous item has FindForm() false and
/// CheckDevice() true. Both share CloseReference(), and the current ProcessAspect() is exactly one
/// more than the previous one. For example, aspects 1 then 2 give false, and 1 then 3 give true.
/// The index-0 test comes before any read of index - 1.
/// </summary>
private bool BatchBuildMethod(MivaFen.Xamarin.iOS.TemplateDesigner previousOutput, int activeLock) {
if ((previousOutput.EditIcon[activeLock].CheckDevice() == false)) {
return true;
}
if ((previousOutput.EditIcon[activeLock].ProcessAspect() == 0)) {
return true;
}
if ((activeLock == 0)) {
return true;
}
if ((previousOutput.EditIcon[(activeLock - 1)].FindForm() == true)) {
return true;
}
if ((previousOutput.EditIcon[(activeLock - 1)].CheckDevice() == false)) {
return true;
}
if ((previousOutput.EditIcon[activeLock].CloseReference() != previousOutput.EditIcon[(activeLock - 1)].CloseReference())) {
return true;
}
if ((previousOutput.EditIcon[activeLock].ProcessAspect() == (previousOutput.EditIcon[(activeLock - 1)].ProcessAspect() + 1))) {
return false;
}
return true;
}
/// <summary>
/// Same steps as the static overload below. The difference is that this overload looks up the
/// loader by coverage index and fetches the exit settings through OpenBookmark itself.
/// </summary>
private bool ResolveReference(MivaFen.Xamarin.iOS.BookmarkTree previousOutput, int activeLock, int lastNames, int firstColor, int rootSession) {
MivaFen.Xamarin.iOS.TemplateDesigner designer = previousOutput.CleanAssistant;
MivaFen.Xamarin.iOS.ToolboxLoader loader = this.previousOutput.AttachPackage[activeLock];
int outline = loader.NavigateOutline;
MivaFen.Xamarin.iOS.PluginSettings entry = loader.SelectDisk;
MivaFen.Xamarin.iOS.PluginSettings exit = this.previousOutput.OpenBookmark(lastNames, outline);
if ((exit == null)) {
return false;
}
designer.InsertBuilder(rootSession, (designer.PrintDatabase + 1));
double entryX;
double entryY;
entry.LoadFunction(previousOutput.OrderTemplate, out entryX, out entryY);
double exitX;
double exitY;
exit.LoadFunction(previousOutput.OrderTemplate, out exitX, out exitY);
MivaFen.Xamarin.iOS.FormOptions options = designer.ClearActivator();
options.FreeDisk = (int)System.Math.Round((exitX - entryX));
options.BatchBuildMethod = (int)System.Math.Round((exitY - entryY));
options.AttachConfig = 1;
options.ResolveReference = ((short)((rootSession - designer.PrintDatabase)));
designer.nameAvailable |= 8;
designer.PrintDatabase = (designer.PrintDatabase + 1);
return true;
}
/// <summary>
/// A null exit gives false before the designer is touched. Otherwise InsertBuilder runs over
/// rootSession to PrintDatabase + 1, and both anchors are read for the item's OrderTemplate. The
/// new FormOptions gets the rounded difference: an entry of (100.4, 20) and an exit of (300.6, 50)
/// give 200 and 30. Math.Round rounds halves to even, so 2.5 becomes 2. ResolveReference uses
/// PrintDatabase before the increment: rootSession 3 with PrintDatabase 7 stores -4.
/// </summary>
internal static bool ResolveReference(MivaFen.Xamarin.iOS.BookmarkTree previousOutput, MivaFen.Xamarin.iOS.ToolboxLoader activeLock, MivaFen.Xamarin.iOS.PluginSettings lastNames, int firstColor, int rootSession) {
MivaFen.Xamarin.iOS.TemplateDesigner designer = previousOutput.CleanAssistant;
int outline = activeLock.NavigateOutline;
MivaFen.Xamarin.iOS.PluginSettings entry = activeLock.SelectDisk;
if ((lastNames == null)) {
return false;
}
designer.InsertBuilder(rootSession, (designer.PrintDatabase + 1));
double entryX;
double entryY;
entry.LoadFunction(previousOutput.OrderTemplate, out entryX, out entryY);
double exitX;
double exitY;
lastNames.LoadFunction(previousOutput.OrderTemplate, out exitX, out exitY);
MivaFen.Xamarin.iOS.FormOptions options = designer.ClearActivator();
options.FreeDisk = (int)System.Math.Round((exitX - entryX));
options.BatchBuildMethod = (int)System.Math.Round((exitY - entryY));
options.AttachConfig = 1;
options.ResolveReference = ((short)((rootSession - designer.PrintDatabase)));
designer.nameAvailable |= 8;
designer.PrintDatabase = (designer.PrintDatabase + 1);
return true;
}
}
/// <summary>
/// ReferenceSettings subclass backed by a DockingPaneSerializer. SplitStore picks its handler from
/// the serializer's InsertStub.
/// </summary>
internal class ContextHelper : MivaFen.Xamarin.iOS.ReferenceSettings {
private MivaFen.Xamarin.iOS.DockingPaneSerializer previousOutput;
internal ContextHelper(MivaFen.Xamarin.iOS.DockingPaneSerializer previousOutput) : 
base(MivaFen.Xamarin.iOS.MethodContext.EditConnection(82642)) {
this.previousOutput = previousOutput;
}
/// <summary>
/// Only -1 from DisposeDatabase is treated as a missing coverage index. InsertStub 1 and 2 choose
/// the two handlers, and any other value gives false.
/// </summary>
public override bool SplitStore(MivaFen.Xamarin.iOS.BookmarkTree previousOutput) {
MivaFen.Xamarin.iOS.TemplateDesigner designer = previousOutput.CleanAssistant;
int coverageIndex = this.previousOutput.DisposeDatabase(designer.AllocateComponent().DetachMenuItem);
if ((coverageIndex == -1)) {
return false;
}
if ((this.previousOutput.InsertStub == 1)) {
return this.AttachConfig(previousOutput, coverageIndex);
}
if ((this.previousOutput.InsertStub == 2)) {
return this.DetachMenuItem(previousOutput, coverageIndex);
}
return false;
}
/// <summary>
/// Gives false when the builder reports no mark; then OpenStub runs from PrintDatabase to the
/// reported skip position. Otherwise the mark item's DetachMenuItem is matched against the records
/// for this coverage index, and the first match wins. No match also runs OpenStub, up to the item
/// after the mark, and gives false.
/// </summary>
private bool AttachConfig(MivaFen.Xamarin.iOS.BookmarkTree previousOutput, int activeLock) {
MivaFen.Xamarin.iOS.TemplateDesigner designer = previousOutput.CleanAssistant;
MivaFen.Xamarin.iOS.BuilderList builder = previousOutput.RemoveBitmap;
builder.ResolveReference(designer.PrintDatabase);
// One-element array used as an output slot that HideReference fills.
int[] skipped = new int[1];
if ((builder.HideReference(skipped) == false)) {
designer.OpenStub(designer.PrintDatabase, skipped[0]);
return false;
}
int markIndex = builder.RebuildAddin;
// The serializer is cast through object to ConnectionAttribute. A serializer of another type
// throws InvalidCastException.
MivaFen.Xamarin.iOS.WindowDictionary[] records = ((MivaFen.Xamarin.iOS.ConnectionAttribute)((object)this.previousOutput)).DisposeSolution[activeLock];
MivaFen.Xamarin.iOS.WindowDictionary record = null;
for (int i = 0; (i < records.Length); i = (i + 1)) {
if ((records[i].JoinMenuItem == designer.EditIcon[markIndex].DetachMenuItem)) {
record = records[i];
break;
}
}
if ((record != null)) {
bool firstApplied;
if ((record.EditPath != null)) {
firstApplied = MivaFen.Xamarin.iOS.DockingPaneProvider.FindView(previousOutput, record.EditPath, designer.CloseContext[designer.PrintDatabase]);
}
else {
firstApplied = false;
}
// The && means FindView runs for the mark's context only when DisposeEditor is set.
bool secondApplied = ((record.DisposeEditor != null) && MivaFen.Xamarin.iOS.DockingPaneProvider.FindView(previousOutput, record.DisposeEditor, designer.CloseContext[markIndex]));
// Both FindView calls have already run, so success from either one triggers OpenStub.
if ((firstApplied | secondApplied)) {
designer.OpenStub(designer.PrintDatabase, (markIndex + 1));
}
// A DisposeEditor moves the mark one item further before PrintDatabase is set to it. For example,
// mark 4 with PrintDatabase 2 gives InsertBuilder(2, 6) and PrintDatabase 5. Without
// DisposeEditor, PrintDatabase becomes 4.
if ((record.DisposeEditor != null)) {
markIndex = (markIndex + 1);
designer.InsertBuilder(designer.PrintDatabase, (markIndex + 1));
}
designer.PrintDatabase = markIndex;
}
else {
designer.OpenStub(designer.PrintDatabase, (markIndex + 1));
return false;
}
return true;
}
private bool DetachMenuItem(MivaFen.Xamarin.iOS.BookmarkTree previousOutput, int activeLock) {
return false;
}
}
}
