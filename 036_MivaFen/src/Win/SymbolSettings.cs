/*
 * SymbolEditor over a StoreManager table that wraps the entry at a lookup index in a
 * TextFileQueue.
 */
namespace MivaFen.Win
{
	internal class SymbolSettings : SymbolEditor
	{
		private StoreManager table;
		internal SymbolSettings(StoreManager table)
		{
			this.containerHeader = 1;
			this.table = table;
			queryID = true;
		}
		internal override Emulator SearchQueue(int lookupIndex)
		{
			return new TextFileQueue((DeviceContext)(object)this.table.FreeNode.SaveProject[lookupIndex]);
		}
	}
}
