/*
 * Lays out one text string in a Unicode TrueType font as a sequence of directional runs. The
 * constructor unescapes placeholder words, converts the text to codes and splits them into runs.
 * Bidirectional splitting happens only when QueueSet.DeployAspect accepts the codes; the
 * constructor then builds one MethodManager per run. ListProject turns each run into ViewStack
 * pieces, FormatBookmark and SaveNode trim entries from either end, and DeployAction sums the
 * entries' TestEmulator values into a total scaled by font values.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Win {
internal class MenuService : ConfigStream {
	#region Variables

List<EditorOptions> versionAvailable;
List<MethodManager> generator;
#endregion
//=======================================================
#region Constructors

internal MenuService(string urlInitialized, MivaFen.Graphics.PdfFont colorDisposed, MivaFen.Graphics.Text.PdfTextDirection parentCaption) : base(urlInitialized, colorDisposed) {
this.urlInitialized = parentCaption;
// Placeholder words become quote characters before conversion, so "DOUBLEQUOTEhiDOUBLEQUOTE"
// becomes "\"hi\"".
string handlerEnabled = urlInitialized.Replace("SINGLEQUOTE", "\'").Replace("DOUBLEQUOTE", "\"").Replace("QUOTERIGHT", "`");
List<DirectoryScope> versionAvailable = null;
int[] generator = ConfigInvoker.SplitDockingPane(handlerEnabled);
if (QueueSet.DeployAspect(generator)) {
// Right-to-left text uses AspectToken.Away; any other direction uses Towards.
PartitionProvider partitionProvider = PartitionProvider.SearchXmlFile(generator, parentCaption == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? AspectToken.Away : AspectToken.Towards);
QueueSet.IncreaseXmlFile(partitionProvider);
versionAvailable = QueueSet.SplitDockingPane(partitionProvider, parentCaption);
}
else {
// Otherwise the whole text becomes one left-to-right run.
DirectoryScope directoryScope = new DirectoryScope();
directoryScope.parentCaption = MivaFen.Graphics.Text.PdfTextDirection.LeftToRight;
directoryScope.handlerEnabled = generator;
versionAvailable = new List<DirectoryScope>();
versionAvailable.Add(directoryScope);
}

MivaFen.Graphics.PdfUnicodeTrueTypeFont trueTypeFont;
// The cast throws InvalidCastException unless the font given to the constructor is a
// PdfUnicodeTrueTypeFont.
trueTypeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont) colorDisposed;
this.generator = new List<MethodManager>();
ClientToken dataInitialized = new ClientToken();
this.versionAvailable = ActivatorAttribute.SplitReference(versionAvailable);

// Entry i of this.generator is built from entry i of this.versionAvailable, and ListProject pairs
// them by that index.
for (int firstAddress = 0; firstAddress < this.versionAvailable.Count; firstAddress++) {
MethodManager urlPosition = dataInitialized.SplitReference(this.versionAvailable[firstAddress].SplitDockingPane, trueTypeFont, this.versionAvailable[firstAddress].IncreaseXmlFile.generator, this.versionAvailable[firstAddress].IncreaseXmlFile.NavigateSelection);
this.generator.Add(urlPosition);
}

this.handlerEnabled = FileSet.handlerEnabled;
}
#endregion
//=======================================================
#region Internal

internal override List<ConfigStream> ListProject() {
List<ConfigStream> versionAvailable = new List<ConfigStream>();
for (int generator = 0; generator < this.versionAvailable.Count; generator++) {
List<MethodManager> parentCaption = this.generator[generator].BuildTextFile();
EditorOptions handlerEnabled = this.versionAvailable[generator];
string[] generatorHeader = handlerEnabled.NavigateSelection();
// Runs whose direction value equals ComponentCollection.parentCaption get their strings reversed,
// so ["a","b","c"] becomes ["c","b","a"].
if (handlerEnabled.IncreaseXmlFile.generator == ComponentCollection.parentCaption) {
string[] pathLength = new string[generatorHeader.Length];
for (int nodeSet = generatorHeader.Length - 1; nodeSet >= 0; nodeSet--) pathLength[generatorHeader.Length - nodeSet -1] = generatorHeader[nodeSet];
generatorHeader = pathLength;
}

int cancelEnabled = 0;
for (int rootTimer = 0; rootTimer < parentCaption.Count; rootTimer++) {
ViewStack firstWindow;
// ClearEditor entries get fixed text: a space when their first code is 32, otherwise empty. Only
// the other entries consume the next string, counted by cancelEnabled.
if (parentCaption[rootTimer].ClearEditor) {
firstWindow = new ViewStack(parentCaption[rootTimer].ListProject[0] == 32 ? " " : "", parentCaption[rootTimer], dataInitialized); 
firstWindow.BuildTextFile = parentCaption[rootTimer].ListProject[0] == 32 ? FileSet.handlerEnabled : FileSet.parentCaption;
}
else {
firstWindow = new ViewStack(generatorHeader[cancelEnabled], parentCaption[rootTimer], dataInitialized);
cancelEnabled++;
}
firstWindow.OrderView = handlerEnabled.IncreaseXmlFile.generator == ComponentCollection.generator ? MivaFen.Graphics.Text.PdfTextDirection.LeftToRight : MivaFen.Graphics.Text.PdfTextDirection.RightToLeft; 
versionAvailable.Add(firstWindow);
}
}
return versionAvailable;}
internal override void FormatBookmark(char[] versionAvailable) {
while (generator.Count > 0) {
// Removes leading entries that hold exactly one nonzero code, stopping at the first entry with
// another length or a zero code; an empty list is left as it is.
if (generator[0].ListProject.Length != 1 || generator[0].ListProject[0] == 0) break;
generator.RemoveAt(0);
}
}
internal override void SaveNode(char[] versionAvailable) {
while (generator.Count > 0) {
// The same rule applied from the end of the list.
if (generator[generator.Count - 1].ListProject.Length != 1 || generator[generator.Count - 1].ListProject[0] == 0) break;
generator.RemoveAt(generator.Count - 1);
}
}
internal override double DeployAction(bool versionAvailable) {
double generator = 0;
MivaFen.Graphics.PdfUnicodeTrueTypeFont parentCaption = (MivaFen.Graphics.PdfUnicodeTrueTypeFont) dataInitialized;
double handlerEnabled = 1000.0 / parentCaption.DeleteDrive;
for (int urlInitialized = 0; urlInitialized < this.generator.Count; urlInitialized++) {
generator += this.generator[urlInitialized].TestEmulator;
}
// For example, a sum of 2048 with DeleteDrive 2048, Size 12 and HorizontalScaling 100 gives 2048 ×
// 1000/2048 × 12/1000 × 100/100 = 12.
return generator * handlerEnabled * dataInitialized.Size / 1000.0 * dataInitialized.HorizontalScaling / 100.0;}
#endregion
}
}
