/*
 * Parses a line-oriented text description, whose first line must start with "#XFDOC", into a
 * ConfigEditor. First come "Key value" settings lines, up to an "X:" line. Next comes one line per
 * code with Index and Position, up to a line starting "MoveTo". Finally, lines are skipped until
 * one starts with "HP;". If the stream ends before any of these sections, an exception is thrown;
 * while reading positions, the parser records the lowest and highest code, the largest position
 * and the position of code 32.
 */
using System;
using System.IO;
using System.Text;
namespace MivaFen.Win { internal class ResourceEditor {
	#region Constructors

public ResourceEditor() {}
#endregion
//=======================================================
#region Internal

internal static ConfigEditor SplitReference(Stream versionAvailable) {
bool lastHandler = false;
bool nameHandle = false;
bool handlerEnabled;
bool colorDisposed;
string[] fontHandle;
ConfigEditor currentVariable;
string line;
string urlInitialized;
string[] cancelEnabled;
int pathPropStore;
int firstWindow, urlToken;
int addressList;
double lineList, childId;
StreamReader nameAddress = new StreamReader(versionAvailable, Encoding.UTF8);
urlInitialized = nameAddress.ReadLine(); // Header (should start with '#XFDOC')
// An empty stream gives a null first line and fails with the same message as a wrong header.
if (urlInitialized == null) throw new Exception ("Wrong vector schema header.");
if (!urlInitialized.StartsWith("#XFDOC")) throw new Exception ("Wrong vector schema header.");

// Header read completed.
currentVariable = new ConfigEditor();
colorDisposed = false;
do {
line = nameAddress.ReadLine();
if (line == null) break;

cancelEnabled = line.Split(new Char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
// Lines with fewer than two tokens are ignored, so the "X:" marker needs some value after it to
// end this section.
if (cancelEnabled.Length > 1) {
switch (cancelEnabled[0]) { 
case "Page": currentVariable.DeployTeltanex = cancelEnabled[1]; break; 
case "Max": currentVariable.SaveMenu = cancelEnabled[1]; break; 
case "Color": currentVariable.CheckTeltanex = cancelEnabled[1]; break; 
case "Font": currentVariable.TogglePartition = cancelEnabled[1]; break; 
// View needs four numbers after the key; fewer tokens make the indexing throw. Numbers are parsed
// with the current culture.
case "View": currentVariable.ListServer = new double[] {double.Parse(cancelEnabled[1]), double.Parse(cancelEnabled[2]), double.Parse(cancelEnabled[3]), double.Parse(cancelEnabled[4])}; break; 
case "Style": currentVariable.CleanBuilder = cancelEnabled[1]; break; 
case "PageMode": currentVariable.SearchXmlFile = cancelEnabled[1]; break; 
case "LastOffsetY": currentVariable.PrintPage = double.Parse(cancelEnabled[1]); break; 
case "OffsetY": currentVariable.ResolveProject = double.Parse(cancelEnabled[1]); break; 
case "LastOffsetX": currentVariable.UnregisterConnection = double.Parse(cancelEnabled[1]); break; 
case "OffsetX": currentVariable.ViewMethod = double.Parse(cancelEnabled[1]); break; 
case "LastOffsetHeight": currentVariable.UpdateAspect = double.Parse(cancelEnabled[1]); break; 
case "OffsetHeight": currentVariable.HideIcon = double.Parse(cancelEnabled[1]); break; 
case "LastOffsetWidth": currentVariable.RebuildFile = double.Parse(cancelEnabled[1]); break; 
case "OffsetWidth": currentVariable.DeleteDrive = double.Parse(cancelEnabled[1]); break; 
case "FixedSize": currentVariable.FormatConfig = double.Parse(cancelEnabled[1]); break; 
// Only the exact lowercase "true" sets this.
case "Smooth": currentVariable.InsertControl = (cancelEnabled[1] == "true"); break; 
case "X:": colorDisposed = true; break; 
}
} // End of (cancelEnabled.Length > 1)
} // Setting reading completed.
while (colorDisposed == false);

// Reached only when the stream ended before the "X:" line.
if (colorDisposed == false) throw new Exception ("File does not contain path section.");

lastHandler = false;
urlToken = 0; childId = 0;
// 999 and 0 start the running minimum and maximum code, so the first entry replaces the minimum.
firstWindow = 999;
lineList = 0;
do {
line = nameAddress.ReadLine();
if (line == null) break;
if (line.StartsWith("MoveTo")) { 
lastHandler = true; 
break;
}

// For example, "Index 65; Position 600" splits into Index, 65, Position, 600: code 65 gets 600 and
// the scan stops at Position. A line without Index writes its position to code 0.
fontHandle = line.Split(new Char[] {' ',';'}, StringSplitOptions.RemoveEmptyEntries);
addressList = 0;
for (pathPropStore = 0; pathPropStore < fontHandle.Length; pathPropStore++) {
nameHandle = false;
switch (fontHandle[pathPropStore]) { 
case "Index": addressList = int.Parse(fontHandle[pathPropStore + 1]); break; 
case "Position": currentVariable.QuoteStore[addressList] = double.Parse(fontHandle[pathPropStore + 1]); nameHandle = true; break; 
}
if (nameHandle) break;
} // End of (pathPropStore = 0; pathPropStore < fontHandle.Length; pathPropStore++)

if (addressList != -1) {
if (addressList == 32) {
lineList = currentVariable.QuoteStore[addressList];
}
if (addressList < firstWindow) firstWindow = addressList;
if (addressList > urlToken) urlToken = addressList;
if (currentVariable.QuoteStore[addressList] > childId) childId = currentVariable.QuoteStore[addressList];
}

addressList = -1;
}
while (lastHandler == false);

currentVariable.AddControl = lineList;
currentVariable.SelectBuilder = firstWindow;
currentVariable.OrderTemplate = urlToken;
currentVariable.SelectView = childId;

// Reached only when the stream ended without a "MoveTo" line.
if (lastHandler == false) throw new Exception ("File does not contain SalesClients section.");

handlerEnabled = false;
do {
line = nameAddress.ReadLine();
if (line == null) break;
// Only the presence of an "HP;" line is checked; its contents are not read.
handlerEnabled = line.StartsWith("HP;");
}
while (handlerEnabled == false);

if (handlerEnabled == false) throw new Exception ("File does not contain setting section.");
return currentVariable;}
#endregion
}
}
