/*
 * Holds three unsigned 16-bit values that the constructor sets together; each can then be read or
 * replaced through its matching property, with no checks.
 */
namespace MivaFen.Win
{
	internal class BitmapDesigner
	{
		private ushort cloneStore;
		private ushort searchQueue;
		private ushort insertOutline;

		internal BitmapDesigner(ushort cloneStore, ushort searchQueue, ushort insertOutline)
		{
			this.cloneStore = cloneStore;
			this.searchQueue = searchQueue;
			this.insertOutline = insertOutline;
		}

		internal ushort CloneStore
		{
			get
			{
				return cloneStore;
			}
			set
			{
				cloneStore = value;
			}
		}

		internal ushort SearchQueue
		{
			get
			{
				return searchQueue;
			}
			set
			{
				searchQueue = value;
			}
		}

		internal ushort InsertOutline
		{
			get
			{
				return insertOutline;
			}
			set
			{
				insertOutline = value;
			}
		}
	}
}
