/*
 * Parses three uint values, then an ImageTable found by adding the third value to a base position
 * the caller supplies. DriveSet passes its own start as that base, so the ImageTable is found
 * relative to the enclosing table rather than this entry. After parsing, the stream rests where
 * the ImageTable parse left it, not after the three values.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class TreeNodeTable:OtfTable
	{
		#region fields

		private uint categoryEnabled;
		private uint windowAvailable;
		private uint handlerSet;
		private ImageTable currentReason;

		#endregion

		#region implementation

		#region constructors

		internal TreeNodeTable() { }

		#endregion

		#region properties

		internal uint RegisterDrive { get { return categoryEnabled; } set { categoryEnabled = value; } }
		internal uint ChangeRegistry { get { return windowAvailable; } set { windowAvailable = value; } }
		internal uint JoinPlugin { get { return handlerSet; } set { handlerSet = value; } }
		internal ImageTable NavigateQueue { get { return currentReason; } set { currentReason = value; } }

		#endregion

		#region methods

		internal static TreeNodeTable PrintComponent(Stream activeMessage, int nextReason, long activeLock)
		{
			var instanceTable = new TreeNodeTable();

			// The check counts from the entry's own position, not from the base passed in
			// activeLock.
			if(nextReason > 0)
				instanceTable.IsValid = activeMessage.Position + nextReason <= activeMessage.Length;

			instanceTable.categoryEnabled = OtfTable.CheckServer(activeMessage, ref instanceTable.isValid);
			instanceTable.windowAvailable = OtfTable.CheckServer(activeMessage, ref instanceTable.isValid);
			instanceTable.handlerSet = OtfTable.CheckServer(activeMessage, ref instanceTable.isValid);

			// For example, base 4000 with handlerSet 64 reads the ImageTable at 4064.
			var seek = activeMessage.Seek(activeLock + instanceTable.handlerSet, SeekOrigin.Begin);

			instanceTable.currentReason = ImageTable.PrintComponent(activeMessage, 0);

			return instanceTable;
		}

		#endregion

		#endregion
	}
}
