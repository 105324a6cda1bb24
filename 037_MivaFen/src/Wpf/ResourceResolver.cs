/*
 * Reads a binary record from a stream and turns it into a FunctionInfo. ShowStub first reads a
 * fixed header field by field from the stream's current position, then seeks to offsets taken from
 * that header to read a second record, a name and an integer table. If the stored name is empty,
 * it is cut out of the string given to the constructor instead. Each helper repositions the shared
 * stream itself, so only the header read depends on where the stream starts.
 */
using System;
using System.Windows;
using System.IO;

#pragma warning disable 0693
#pragma warning disable 0169
#pragma warning disable 1591

namespace MivaFen.Wpf
{
internal class ResourceResolver
{
/// <summary>
/// Used only as the fallback source for the name when the stream stores an empty one.
/// </summary>
protected string generator;

internal ResourceResolver(string generator)
{
this.generator = generator;
}

/// <summary>
/// The Stream parameter hides the field of the same name, so the field is reached through
/// this.generator.
/// </summary>
internal FunctionInfo ShowStub(Stream generator)
{
Bookmark ApplicationPackage = new Bookmark(generator);
VectorDesigner ColorInvert = ConnectPath(ApplicationPackage);
SelectionContext HideWindow = SortImage(ApplicationPackage, ColorInvert.managerHeader);
string ContextNode = FindVector(ApplicationPackage, ColorInvert.windowID);
if (ContextNode == "") {
// The name is the text after the last match of the first marker and before the last match of the
// second. A missing first marker starts it at 0, and a missing second marker runs it to the end.
int LastStatus = this.generator.LastIndexOf(ReferenceConverter.ShowStub(71720)); LastStatus = LastStatus == -1 ? 0 : LastStatus + 1; int ProcessInfo =  this.generator.LastIndexOf(ReferenceConverter.ShowStub(23964)); ProcessInfo = ProcessInfo == -1 ? this.generator.Length : ProcessInfo; ContextNode = this.generator.Substring(LastStatus, ProcessInfo - LastStatus); 
}
int[] namesHeader = OpenAssistant(ApplicationPackage, ColorInvert.previousReason, ColorInvert.firstMessage, ColorInvert.addressList);
FunctionInfo LeftPosition = new FunctionInfo();
LeftPosition.SelectOutline = ContextNode;
// True when the low bit of colorList is set or fontHandle equals versionInitialized.
LeftPosition.EditSolution = (ColorInvert.colorList & 1) == 1 || ColorInvert.fontHandle == ColorInvert.versionInitialized;
LeftPosition.JoinDisk = ColorInvert.nodeInstance;
LeftPosition.DisableGroup = HideWindow.parentAddress;
LeftPosition.SearchToolbox = HideWindow.keywordsHandle;
// For example, EditSolution false and keywordsHandle 800 give {-100, -805, versionInitialized +
// 10, nodeInstance + 5}.
LeftPosition.ListBitmap = new double[] { LeftPosition.EditSolution ? -20 : -100, 
                                                 -(HideWindow.keywordsHandle + 5), 
                                                 ColorInvert.versionInitialized + 10, 
                                                 ColorInvert.nodeInstance + 5};

// Float division, so a rootGenerator of 125 gives 12.5.
LeftPosition.ClearPane = HideWindow.rootGenerator / 10f;
LeftPosition.AttachBuilder = 80;
LeftPosition.SaveConfig = HideWindow.syncObjectLength;
LeftPosition.PublishDomain = ColorInvert.firstMessage;
LeftPosition.ReduceComponent = ColorInvert.addressList;
double UpdateTask = 0.0;
// SelectServer is indexed by the absolute code, while namesHeader is indexed by its offset from
// firstMessage.
for (int Invoke = ColorInvert.firstMessage; Invoke <= ColorInvert.addressList; Invoke++)
{
LeftPosition.SelectServer[Invoke] = namesHeader[Invoke - ColorInvert.firstMessage];
if (Invoke == 32) {
UpdateTask = namesHeader[Invoke - ColorInvert.firstMessage];
}
}
// Stays 0.0 unless code 32 lies within firstMessage..addressList.
LeftPosition.CloneXmlFile = UpdateTask;
return LeftPosition;
}

private VectorDesigner ConnectPath(CommandSettings generator)
{
// C# evaluates object initializers in textual order, so this order is the field order in the
// stream. Reordering these entries would misread every later field.
return new VectorDesigner {generator = generator.SortImage(), currentManager = generator.OpenAssistant(),
parentAddress = generator.SearchGroup(60), syncObjectLength = generator.SortImage(),
childName = generator.SortImage(), keywordsHandle = generator.SortImage(),
rootGenerator = generator.SortImage(), nodeInstance = generator.SortImage(),
syncObjectList = generator.SortImage(), wrapperCount = generator.SortImage(),
reasonAvailable = (byte) generator.RegisterSymbol(), namesHeader = (byte) generator.RegisterSymbol(),
versionPosition = (byte) generator.RegisterSymbol(), valuesLength = generator.SortImage(),
caption = (byte) generator.RegisterSymbol(), urlList = generator.SortImage(),
parentWrapper = generator.SortImage(), colorList = (byte) generator.RegisterSymbol(),
fontHandle = generator.SortImage(), versionInitialized = generator.SortImage(),
firstMessage = (byte) generator.RegisterSymbol(), addressList = (byte) generator.RegisterSymbol(),
optionsHeader = (byte) generator.RegisterSymbol(), firstLine = (byte) generator.RegisterSymbol(),
parentCancel = generator.SortImage(), childFilter = generator.OpenAssistant(),
valuesDisposed = generator.OpenAssistant(), nameInstance = generator.OpenAssistant(),
valuesID = generator.OpenAssistant(), queryLength = generator.SortImage(),
managerHeader = generator.OpenAssistant(), previousReason = generator.OpenAssistant(),
urlPosition = generator.OpenAssistant(), variableHandle = generator.OpenAssistant(),
lineToken = generator.OpenAssistant(), windowID = generator.OpenAssistant()};

}

private SelectionContext SortImage(CommandSettings generator, long currentManager)
{
// The offset is measured from the start of the stream, so this read doesn't depend on the earlier
// header read.
generator.RemoveStream.Seek(currentManager, SeekOrigin.Begin);
return new SelectionContext {generator = generator.SortImage(), currentManager = generator.SearchGroup(12),
parentAddress = generator.SortImage(), syncObjectLength = generator.SortImage(),
childName = generator.SortImage(), keywordsHandle = generator.SortImage(),
rootGenerator = generator.ConnectPath(), nodeInstance = generator.ConnectPath(),
syncObjectList = generator.ConnectPath(), wrapperCount = generator.ConnectPath(),
reasonAvailable = generator.ConnectPath(), namesHeader = generator.ConnectPath(),
versionPosition = generator.ConnectPath()};

}

private string FindVector(CommandSettings generator, long currentManager)
{
long DegreesProperty = generator.RemoveStream.Seek(currentManager, SeekOrigin.Begin);
// Reads a fixed 256-byte block. The name ends at the first zero byte, or uses all 256 bytes if
// there is none.
byte[] EnteredContext = generator.SearchGroup(256);
int RequestStub = 0;
for (; RequestStub < 256; RequestStub++) {
if (EnteredContext[RequestStub] == 0) {
break;
}
}
return ViewLoader.EditSolution.HideWindow(EnteredContext, 0, RequestStub);
}

private int[] OpenAssistant(CommandSettings generator, long currentManager, byte parentAddress, byte syncObjectLength)
{
// For example, codes 32 to 126 give 95 entries, and a range whose end is below its start gives an
// empty array.
int[] urlList = new int[syncObjectLength >= parentAddress ? syncObjectLength - parentAddress + 1 : 0];
long DesignView = generator.RemoveStream.Seek(currentManager, SeekOrigin.Begin);
for (int ReferMethod = 0; ReferMethod < urlList.Length; ReferMethod++) {
urlList[ReferMethod] = generator.SortImage();
}
return urlList;
}
}
}
