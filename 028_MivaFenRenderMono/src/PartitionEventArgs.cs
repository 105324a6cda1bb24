/*
 * Reusable linked list of PartitionDictionary nodes behind a dummy head. RebuildTreeNode rewinds
 * to the head. Each DetachPage call then reuses the next existing node or appends a new one, so
 * refilling the list allocates only when it grows longer than before.
 */
namespace MivaFen.Render.Mono
{
 internal class PartitionEventArgs
 {
 private PartitionDictionary head;
 private PartitionDictionary current;

 internal PartitionEventArgs()
 {
 this.EnableView();
 }

 internal PartitionDictionary DetachPage(double x, double y,
 int value)
 {
 PartitionDictionary item = this.current.lockInstance;
 if (item == null)
 {
 item =
 new PartitionDictionary(x, y, value);
 this.current.lockInstance = item;
 }
 else
 {
 item.sessionEnabled = x;
 item.syncObjectID = y;
 item.firstTimer = value;
 }
 // Moving current forward makes the next call fill the following node.
 this.current = this.current.lockInstance;
 return item;
 }

 internal void RebuildTreeNode()
 {
 this.current = this.head;
 }

 internal void EnableView()
 {
 this.head = this.current = new PartitionDictionary(0, 0, 0);
 }
 }
}
