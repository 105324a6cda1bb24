/*
 * Keeps a bounded stack of up to 63 Activity records and reuses their objects across pushes.
 * ShowDirectory pushes a pair of ints and returns 1, or 0 when the stack is full. CleanSymbol
 * drops entries, stopping at empty. CheckNode reads an entry counted back from the top.
 */
namespace MivaFen.Uwp
{
	internal class DriveLoader
	{
		private Activity[] nameMap;

		private int currentHandler;

		internal DriveLoader()
		{
			this.nameMap = new Activity[63];
			this.currentHandler = 0;
		}

		internal int ShowDirectory(int nameMap, int currentHandler)
		{
			if (this.currentHandler >= 63)
			{
				return 0;
			}
			if (this.nameMap[this.currentHandler] == null)
			{
				this.nameMap[this.currentHandler] = new Activity();
			}
			this.nameMap[this.currentHandler].ShowDirectory = nameMap;
			this.nameMap[this.currentHandler].CleanSymbol = currentHandler;
			this.currentHandler++;
			return 1;
		}

		internal void CleanSymbol(int nameMap)
		{
			if (this.currentHandler > nameMap)
			{
				this.currentHandler -= nameMap;
				return;
			}
			this.currentHandler = 0;
		}

		internal int CheckNode(ref Activity nameMap, int currentHandler)
		{
			// With 3 entries, an offset of 1 reads slot 2, the most recent push.
			int num = this.currentHandler - currentHandler;
			if (num < 0)
			{
				return 0;
			}
			nameMap = this.nameMap[num];
			return 1;
		}
	}
}
