/*
 * Parses a table into two ushort header values, an array of ushort start indexes and an array of
 * uint values, then looks up uint values through those indexes. PrintComponent reads the header
 * and two counts, then a 32-bit offset, and fills the ushort array straight after it. It then
 * seeks to that offset, measured from the position saved on entry, and fills the uint array there.
 * PrintDatabase works only on an instance that PrintComponent has filled.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ActivityInvoker:OtfTable
	{
		#region fields

		private ushort activeSession;
		private ushort filterDisposed;
		private uint[] log;
		private ushort[] activeOptions;

		#endregion

		#region implementation

		#region constructors

		internal ActivityInvoker()
		{
			tag = 0x4350414C;
		}

		#endregion

		#region properties

		internal uint[] BatchBuildDomain { get { return log; } }

		#endregion

		#region methods

		internal static ActivityInvoker PrintComponent(Stream activeMessage, uint nextReason)
		{
			var offset = activeMessage.Position;

			var xregTable = new ActivityInvoker();

			// A zero length skips the bounds check and leaves IsValid untouched; a positive one
			// only compares the end against the stream length.
			if(nextReason > 0)
				xregTable.IsValid = offset + nextReason <= activeMessage.Length;

			// Every reader gets the same isValid by ref, so all reads share one validity flag, and
			// parsing does not stop early.
			xregTable.activeSession = OtfTable.SearchNetwork(activeMessage, ref xregTable.isValid);
			xregTable.filterDisposed = OtfTable.SearchNetwork(activeMessage, ref xregTable.isValid);

			var refCount = OtfTable.SearchNetwork(activeMessage, ref xregTable.isValid);
			xregTable.activeOptions = new ushort[refCount];

			var values = OtfTable.SearchNetwork(activeMessage, ref xregTable.isValid);
			xregTable.log = new uint[values];

			var valueOffset = OtfTable.CheckServer(activeMessage, ref xregTable.isValid);

			OtfTable.NavigateProject(activeMessage, xregTable.activeOptions, ref xregTable.isValid);

			// The offset counts from the table's start, not from the current position; for
			// example, entry at 1000 with valueOffset 20 seeks to 1020.
			var seekPos = activeMessage.Seek(offset+valueOffset, SeekOrigin.Begin);

			OtfTable.LoadBookmark(activeMessage, xregTable.log, ref xregTable.isValid);

			return xregTable;
		}

		/// <summary>
		/// Adds nextReason to the start index stored for activeMessage; for example,
		/// activeOptions[2] = 5 and nextReason 3 returns log[8]. An index outside either array
		/// throws IndexOutOfRangeException.
		/// </summary>
		internal uint PrintDatabase(int activeMessage, int nextReason)
		{
			var index = activeOptions[activeMessage] + nextReason;
			return log[index];
		}

		#endregion

		#endregion
	}
}
