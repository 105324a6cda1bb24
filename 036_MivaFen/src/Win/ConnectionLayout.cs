/*
 * Builds a ConfigEditor from a binary stream that starts with a fixed-layout header record.
 * DeployAspect wraps the stream in one PageHelper reader and lets SplitDockingPane read the header
 * fields in sequence. It then uses three header offsets to seek to a CommandInfo record, a
 * zero-terminated name and a table of integers. When the stored name is empty, the text in the
 * last parentheses of the constructor string is used instead. All helpers share the reader's
 * position, so the header must be read first, and each later read seeks before it reads.
 */
using System;
using System.IO;
namespace MivaFen.Win { internal class ConnectionLayout {
	#region Variables

protected string versionAvailable;
#endregion
//=======================================================
#region Constructors

internal ConnectionLayout(string versionAvailable) {
this.versionAvailable = versionAvailable;
}
#endregion
//=======================================================
#region Internal

internal ConfigEditor DeployAspect(Stream versionAvailable) {
PageHelper generator = new PageHelper(versionAvailable);

TemplateStream parentCaption = SplitDockingPane(generator);
CommandInfo handlerEnabled = IncreaseXmlFile (generator, (long) parentCaption.previousLine);
string urlInitialized = NavigateSelection(generator, (long) parentCaption.windowEnabled);
// Empty stored name: the text inside the last parentheses of the constructor string is taken
// instead, so "Sans (Bold)" gives "Bold".
if (urlInitialized == "") {
int colorDisposed = this.versionAvailable.LastIndexOf("(");
// With no "(" the start is 0, and with no ")" the end is the string length, so "Sans" yields the
// whole "Sans".
colorDisposed = colorDisposed == -1 ? 0 : colorDisposed + 1;
int dataInitialized = this.versionAvailable.LastIndexOf(")");
if (dataInitialized == -1) dataInitialized = this.versionAvailable.Length;
urlInitialized = this.versionAvailable.Substring(colorDisposed, dataInitialized - colorDisposed);
}
// Reads one integer for each code from nodeSet through cancelEnabled inclusive; entry 0 belongs to
// code nodeSet.
int[] firstAddress = GenerateTreeNode(generator, (long) parentCaption.managerHeader, parentCaption.nodeSet, parentCaption.cancelEnabled);

ConfigEditor urlPosition = new ConfigEditor();
urlPosition.DeployTeltanex = urlInitialized;
// True when bit 0 of currentVariable is clear, or when generatorHeader equals pathLength even if
// that bit is set.
urlPosition.InsertControl = ((parentCaption.currentVariable & 0x01) == 0 || parentCaption.generatorHeader == parentCaption.pathLength);
urlPosition.UnregisterConnection = parentCaption.firstAddress;
urlPosition.PrintPage = handlerEnabled.parentCaption;
urlPosition.ViewMethod = handlerEnabled.colorDisposed;
// For example, with InsertControl true, colorDisposed 700, pathLength 1000 and firstAddress 600
// this is {-20, -705, 1010, 605}; with InsertControl false the first value becomes -100.
urlPosition.ListServer = new double[] {-(urlPosition.InsertControl ? 20 : 100), -(handlerEnabled.colorDisposed + 5), parentCaption.pathLength + 10, parentCaption.firstAddress + 5};
// The integer is divided by 10.0, so a stored 125 becomes 12.5 instead of being truncated.
urlPosition.FormatConfig = handlerEnabled.dataInitialized / 10.0f;
urlPosition.HideIcon = 80;
urlPosition.ResolveProject = handlerEnabled.handlerEnabled;
urlPosition.SelectBuilder = parentCaption.nodeSet;
urlPosition.OrderTemplate = parentCaption.cancelEnabled;

double nameCollection = 0;
// Stores each table value at its own code, so with nodeSet 32 the value firstAddress[0] lands in
// QuoteStore[32]. Code 32 is also kept for AddControl, which stays 0 when 32 lies outside the
// range.
for (int pathPosition = parentCaption.nodeSet; pathPosition <= parentCaption.cancelEnabled; pathPosition++) {
urlPosition.QuoteStore[pathPosition] = firstAddress[pathPosition - parentCaption.nodeSet];
if (pathPosition == 32) {
nameCollection = firstAddress[pathPosition - parentCaption.nodeSet];
}
}
urlPosition.AddControl = nameCollection;

return urlPosition;
}

/// <summary>
/// Object initializer assignments run in written order, and every call advances the shared reader,
/// so reordering these lines would shift every later field. Single-byte fields come from OrderStub
/// and are narrowed with a byte cast.
/// </summary>
private TemplateStream SplitDockingPane(AddinFactory versionAvailable) {
return new TemplateStream() {versionAvailable = versionAvailable.IncreaseXmlFile(),
generator= versionAvailable.GenerateTreeNode(),
parentCaption= versionAvailable.ListProject(60),
handlerEnabled= versionAvailable.IncreaseXmlFile(),
urlInitialized= versionAvailable.IncreaseXmlFile(),
colorDisposed= versionAvailable.IncreaseXmlFile(),
dataInitialized= versionAvailable.IncreaseXmlFile(),
firstAddress= versionAvailable.IncreaseXmlFile(),
urlPosition= versionAvailable.IncreaseXmlFile(),
nameCollection= versionAvailable.IncreaseXmlFile(),
pathPosition= (byte) versionAvailable.OrderStub(),
urlToken= (byte) versionAvailable.OrderStub(),
childId= (byte) versionAvailable.OrderStub(),
lastHandler= versionAvailable.IncreaseXmlFile(),
nameHandle= (byte) versionAvailable.OrderStub(),

fontHeader= versionAvailable.IncreaseXmlFile(),
fontHandle= versionAvailable.IncreaseXmlFile(),
currentVariable= (byte) versionAvailable.OrderStub(),
generatorHeader= versionAvailable.IncreaseXmlFile(),
pathLength= versionAvailable.IncreaseXmlFile(),
nodeSet= (byte) versionAvailable.OrderStub(),
cancelEnabled= (byte) versionAvailable.OrderStub(),
rootTimer= (byte) versionAvailable.OrderStub(),
firstWindow= (byte) versionAvailable.OrderStub(),

lineList= versionAvailable.IncreaseXmlFile(),
windowSet= versionAvailable.GenerateTreeNode(),
lastMessage= versionAvailable.GenerateTreeNode(),
uriCollection= versionAvailable.GenerateTreeNode(),
lastPropStore= versionAvailable.GenerateTreeNode(),
addressList= versionAvailable.IncreaseXmlFile(),
previousLine= versionAvailable.GenerateTreeNode(),
managerHeader= versionAvailable.GenerateTreeNode(),
queryPosition= versionAvailable.GenerateTreeNode(),
childPath= versionAvailable.GenerateTreeNode(),
propStoreInstance= versionAvailable.GenerateTreeNode(),
windowEnabled= versionAvailable.GenerateTreeNode(),
};
}
/// <summary>
/// Seeks to the absolute offset first, because the shared reader is still wherever the previous
/// read left it; the fields are then read in fixed order.
/// </summary>
private CommandInfo IncreaseXmlFile(AddinFactory versionAvailable, long generator) {
long parentCaption = versionAvailable.HideBuilder.Seek(generator, SeekOrigin.Begin);
return new CommandInfo() {versionAvailable = versionAvailable.IncreaseXmlFile(),
generator= versionAvailable.ListProject(12),
parentCaption= versionAvailable.IncreaseXmlFile(),
handlerEnabled= versionAvailable.IncreaseXmlFile(),
urlInitialized= versionAvailable.IncreaseXmlFile(),
colorDisposed= versionAvailable.IncreaseXmlFile(),
dataInitialized= versionAvailable.SplitDockingPane(),
firstAddress= versionAvailable.SplitDockingPane(),
urlPosition= versionAvailable.SplitDockingPane(),
nameCollection= versionAvailable.SplitDockingPane(),
pathPosition= versionAvailable.SplitDockingPane(),
urlToken= versionAvailable.SplitDockingPane(),
childId= versionAvailable.SplitDockingPane(),
};
}
private string NavigateSelection(AddinFactory versionAvailable, long generator) {
long generatorHeader = versionAvailable.HideBuilder.Seek(generator, SeekOrigin.Begin);
byte[] handlerEnabled = versionAvailable.ListProject(256); // Depending of the file, length of the string may be shorter than 256 bytes. so we search for the '\0' at end...
int pathLength;
// Stops at the first zero byte, so bytes 'A', 'B', 0 give length 2; with no zero in the 256 bytes,
// the whole block is decoded.
for (pathLength = 0; pathLength < 256; pathLength++) if (handlerEnabled[pathLength] == 0) break;
return ReferenceContext.SaveMenu.ShowDevice(handlerEnabled, 0, pathLength);
}
private int[] GenerateTreeNode(AddinFactory versionAvailable, long generator, byte parentCaption, byte handlerEnabled) {
// Sized for the inclusive range, so codes 32 to 255 give 224 entries, read back-to-back from the
// offset.
int[] urlInitialized = new int[handlerEnabled - parentCaption + 1];
long colorDisposed = versionAvailable.HideBuilder.Seek(generator, SeekOrigin.Begin); // jump to the begining of index.
for (int dataInitialized = 0; dataInitialized < urlInitialized.Length; dataInitialized++) {
urlInitialized[dataInitialized] = versionAvailable.IncreaseXmlFile();
}
return urlInitialized;}
#endregion
}
}
