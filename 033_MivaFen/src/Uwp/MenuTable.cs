/*
 * Linked node describing an inclusive range of an AspectInvoker array, with an id, a level, a
 * mode, a counter, start and end ProjectHelper values and an optional resolved array.
 */
namespace MivaFen.Uwp {
internal class MenuTable {
private MenuTable next;
private AspectInvoker[] items;
private int start;
private int end;
private int mode;
private int id;
private int counter;
private int level;
private ProjectHelper startType;
private ProjectHelper endType;
private AspectInvoker[] resolvedItems;
internal MenuTable(int id, AspectInvoker[] items, int start, int end, int level, int mode) {this.id = id;
this.items = items;
this.start = start;
this.end = end;
this.level = level;
this.mode = mode;
this.counter = 0;
// Both end types start as idInitialized and the resolved array as null until a caller assigns
// them.
this.startType = ProjectHelper.idInitialized;
this.endType = ProjectHelper.idInitialized;
this.resolvedItems = null;
this.next = null;}
internal MenuTable ProcessCondition { get { return next; }set { next = value; } }
internal AspectInvoker[] FormatBitmap { get { return items; }set { items = value; } }
internal int EditOptions { get {return start; } }
/// <summary>
/// Returns the item at start, or null when no array is set; the index itself is not range-checked.
/// </summary>
internal AspectInvoker DeleteGroup { get { if (items == null) {
return null;
}
return items[start]; } }
internal int RegisterOutline { get {return end; } }
internal AspectInvoker IncreaseXmlFile { get { if (items == null) {
return null;
}
return items[end]; } }
/// <summary>
/// The count is inclusive, e.g. start 3 and end 7 give 5.
/// </summary>
internal int InsertActivity { get {return end - start + 1; } }
internal int CopyDevice { get { return id; }set { id = value; } }
internal int FormatMemory { get { return counter; }set { counter = value; } }
internal int EnableControl { get { return level; }set { level = value; } }
internal ProjectHelper ResolveControl { get { return startType; }set { startType = value; } }
internal ProjectHelper ConnectOptions { get { return endType; }set { endType = value; } }
internal AspectInvoker[] QuoteMemory { get { return resolvedItems; }set { resolvedItems = value; } }}
}
