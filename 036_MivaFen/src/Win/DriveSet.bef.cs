/*
 * Parses a header of one uint and two ushorts, followed by an array of TreeNodeTable entries, and
 * exposes all of them as read-write properties. The second ushort is the entry count. Entries are
 * parsed one after another, and each gets the header's start position as the base for its own
 * offset.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DriveSet:OtfTable
	{
		#region fields

		private uint activeSession;
		private ushort pathID;
		private ushort pathMap;
		private TreeNodeTable[] messageInstance;

		#endregion

		#region implementation

		#region constructors

		internal DriveSet()
		{
			tag = 0x44534947;
		}

		#endregion

		#region properties

		internal uint ListPlugin { get { return activeSession; } set { activeSession = value; } }
		internal ushort BuildConfig { get { return pathID; } set { pathID = value; } }
		internal ushort ExitAssistant { get { return pathMap; } set { pathMap = value; } }
		internal TreeNodeTable[] EditMethod { get { return messageInstance; } set { messageInstance = value; } }

		#endregion

		#region methods

		internal static DriveSet PrintComponent(Stream activeMessage, uint nextReason)
		{
			var partTable = new DriveSet();

			// The check runs before offset is captured, but nothing is read in between, so both
			// use the same position.
			if(nextReason > 0)
				partTable.IsValid = activeMessage.Position + nextReason <= activeMessage.Length;

			var offset = activeMessage.Position;

			partTable.activeSession = OtfTable.CheckServer(activeMessage, ref partTable.isValid);
			partTable.pathID = OtfTable.SearchNetwork(activeMessage, ref partTable.isValid);
			partTable.pathMap = OtfTable.SearchNetwork(activeMessage, ref partTable.isValid);

			// A count of zero gives an empty array and no entries are parsed.
			partTable.messageInstance = new TreeNodeTable[partTable.pathID];

			for(var i = 0; i < partTable.pathID; i++)
			{
				// Each entry seeks away to parse its ImageTable, so the next entry starts wherever
				// that parse left the stream.
				partTable.messageInstance[i] = TreeNodeTable.PrintComponent(activeMessage, 0, offset);
			}

			return partTable;
		}

		#endregion

		#endregion
	}
}
