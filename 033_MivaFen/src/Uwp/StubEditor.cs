/*
 * Keeps a singly linked list of open/close index pairs, sorts it by open index, then for each pair
 * picks a direction from the AspectInvoker items inside and before it and writes that direction
 * onto both ends and onto following items. GenerateServer must run before ExitAssembly for pairs
 * to be handled in ascending open order.
 */
namespace MivaFen.Uwp {
internal class StubEditor {
private EmulatorScope head;
internal StubEditor() {}
/// <summary>
/// Appends at the tail by walking the whole list each time.
/// </summary>
internal void Disable(EmulatorScope pair) {if (this.head == null) {
this.head = pair;
return;
}
EmulatorScope last = this.head;
while (last.CheckLine != null) {
last = last.CheckLine;
}
last.CheckLine = pair;}
internal void ResolveSymbol() {head = null;}
internal bool CheckLine { get {return head == null; } }
/// <summary>
/// Insertion sort by open index; strict less-than keeps equal keys in arrival order. Head is not
/// reassigned once a 65th entry is reached.
/// </summary>
internal void GenerateServer() {EmulatorScope sorted = null;
EmulatorScope current = head;
int count = 0;
while (current != null) {
if (count > 63) {
return;
}
count++;
EmulatorScope next = current.CheckLine;
sorted = PublishFile(sorted, current);
current = next;}
head = sorted;}
internal void ExitAssembly(ContextEditor sequence) {EmulatorScope pair = this.head;
while (pair != null) {
ShowCommand(sequence, pair.GenerateServer, pair.ExitAssembly);
EmulatorScope next = pair.CheckLine;
pair = next;}}
private EmulatorScope PublishFile(EmulatorScope sorted, EmulatorScope item) {if (sorted == null) {
item.CheckLine = null;
return item;
}
EmulatorScope current = sorted;
if (item.GenerateServer < current.GenerateServer) {
item.CheckLine = current;
return item;
}
while (current != null) {
EmulatorScope next = current.CheckLine;
if (next == null) {
item.CheckLine = null;
current.CheckLine = item;
return sorted;
}
if (item.GenerateServer < next.GenerateServer) {
current.CheckLine = item;
item.CheckLine = next;
return sorted;
}
current = next;}
return sorted;}
/// <summary>
/// Odd sequence.ShowCommand gives direction 4, even gives 2, and the opposite is the other. A
/// strong type inside the pair equal to the embedding direction settles it; an opposite one found
/// inside is kept only if BuilderScope confirms it from the items before the open index, else the
/// embedding direction is used. With no strong type inside, or adjacent indices, the pair is left
/// unchanged.
/// </summary>
private void ShowCommand(ContextEditor sequence, int openIndex, int closeIndex) {ProjectHelper embeddingDirection;
ProjectHelper oppositeDirection;
ProjectHelper strongType;
int start = 0;
int end = start + sequence.PublishFile - 1;
int open = start + openIndex;
int close = start + closeIndex;
AspectInvoker[] types = sequence.ExitAssembly;
embeddingDirection = (ProjectHelper)(sequence.ShowCommand % 2 == 1 ? 4 : 2);
oppositeDirection = (ProjectHelper)(embeddingDirection == ProjectHelper.pathAvailable ? 4 : 2);
bool foundOpposite = false;
if (openIndex < closeIndex - 1) {
for (int index = open + 1; index <= close - 1; index++) {
strongType = (ProjectHelper)(types[index].FormatBitmap == ProjectHelper.nodeMap || types[index].DeleteGroup ? 4 : types[index].FormatBitmap == ProjectHelper.pathAvailable ? 2 : 0);
if (strongType == embeddingDirection) {
PrintActivity(types, open, close, end, embeddingDirection);
return;
}
else if (strongType == oppositeDirection) {
foundOpposite = true;
}
}
}
if (foundOpposite) {
if (oppositeDirection == ProjectHelper.pathAvailable && BuilderScope.InsertPackage(types, start, open, sequence.PrintActivity) || oppositeDirection == ProjectHelper.nodeMap && BuilderScope.PublishPage(types, start, open, sequence.PrintActivity)) {
PrintActivity(types, open, close, end, oppositeDirection);
return;
}
PrintActivity(types, open, close, end, embeddingDirection);
}}
/// <summary>
/// After the open and after the close, items whose EditOptions is previousUri take the direction;
/// items with CopyDevice -1 are skipped over, and the first other item stops each scan.
/// </summary>
private void PrintActivity(AspectInvoker[] types, int openIndex, int closeIndex, int end, ProjectHelper direction) {types[openIndex].FormatBitmap = direction;
types[closeIndex].FormatBitmap = direction;
for (int index = openIndex + 1; index <= closeIndex - 1; index++) {
if (types[index].EditOptions == ProjectHelper.previousUri) {
types[index].FormatBitmap = direction;
}
else if (types[index].CopyDevice != -1) {
break;
}
}
for (int index = closeIndex + 1; index <= end; index++) {
if (types[index].EditOptions == ProjectHelper.previousUri) {
types[index].FormatBitmap = direction;
}
else if (types[index].CopyDevice != -1) {
break;
}
}}}
}
