/*
 * SymbolEditor over a VectorManager table: SearchQueue takes a lookup index, fetches that entry
 * from the table, and wraps it in a SelectionQueue.
 */
namespace MivaFen.Win
{
	internal class Disk : SymbolEditor
	{
		private VectorManager table;
		internal Disk(VectorManager table)
		{
			this.containerHeader = 0;
			this.table = table;
			queryID = false;
		}
		internal override Emulator SearchQueue(int lookupIndex)
		{
			return SearchQueue((ActivityQueue)(object)table.FreeNode.SaveProject[lookupIndex]);
		}
		internal Emulator SearchQueue(ActivityQueue lookup)
		{
			return new SelectionQueue(lookup);
		}
	}
}
