/*
 * Holds one node of a linked chain: a link to the next node, a first/last chain of BuilderList
 * entries each wrapping a MenuTable, an index, a level, start and end ProjectHelper values and an
 * optional AspectInvoker array, all exposed through plain get/set properties.
 */
namespace MivaFen.Uwp {
internal class BitmapFactory {
private BitmapFactory next;
private BuilderList firstEntry;
private BuilderList lastEntry;
private int position;
private int index;
private int level;
private ProjectHelper startType;
private ProjectHelper endType;
private AspectInvoker[] types;
/// <summary>
/// Starts with a single entry that is both first and last, takes its level from the table's
/// EnableControl value, and leaves position at 0 and types null until set.
/// </summary>
internal BitmapFactory(int index, MenuTable table) {BuilderList entry = new BuilderList();
entry.CheckLine = table;
this.index = index;
this.level = table.EnableControl;
this.firstEntry = entry;
this.lastEntry = entry;
this.startType = ProjectHelper.idInitialized;
this.endType = ProjectHelper.idInitialized;
this.types = null;
this.next = null;}
internal BitmapFactory ViewSelection { get { return next; }set { next = value; } }
internal BuilderList CopyAction { get { return firstEntry; }set { firstEntry = value; } }
internal BuilderList ProcessCondition { get { return lastEntry; }set { lastEntry = value; } }
internal int FormatBitmap { get { return position; }set { position = value; } }
internal int EditOptions { get { return index; }set { index = value; } }
internal int DeleteGroup { get { return level; }set { level = value; } }
internal ProjectHelper RegisterOutline { get { return startType; }set { startType = value; } }
internal ProjectHelper IncreaseXmlFile { get { return endType; }set { endType = value; } }
internal AspectInvoker[] InsertActivity { get { return types; }set { types = value; } }}
}
