/*
 * Parses one record holding two uint values, two ConditionProvider values, an inclusive ushort id
 * range and four byte fields. It then follows the record's leading size value to an array of
 * EmulatorInvoker subtables. The subtable area starts at activeLock plus size, and each entry
 * takes 8 bytes; DeploymentEditor passes its own table start as activeLock. RebuildPath and
 * OrderEditor give the range, and SplitServer gives the subtables that
 * DeploymentEditor.HideProcess searches.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DriveAttribute:OtfTable
	{
		#region fields

		private UInt32 @lock;
		private UInt32 parentReason;
		private ConditionProvider currentMessage;
		private ConditionProvider activeColor;
		private UInt16 childFont;
		private UInt16 containerAvailable;
		private byte nodeDisposed;
		private byte userDataID;
		private byte lastReason;
		private byte pathMap;
		private EmulatorInvoker[] fontMap;
		
		#endregion

		#region implementation

		#region constructors

		internal DriveAttribute()
		{
		}

		#endregion

		#region properties

		internal UInt16 RebuildPath { get { return childFont; } }
		internal UInt16 OrderEditor { get { return containerAvailable; } }
		internal EmulatorInvoker[] SplitServer { get { return fontMap; } }

		#endregion

		#region methods

		internal static DriveAttribute PrintComponent(Stream activeMessage, UInt32 nextReason, UInt32 activeLock)
		{
			var offset = activeMessage.Position;

			var record = new DriveAttribute();

			if(nextReason > 0) record.IsValid = offset + nextReason <= activeMessage.Length;

			// size serves as an offset from activeLock to the subtable area, not as a length
			// check.
			var size = OtfTable.CheckServer(activeMessage, ref record.isValid);

			record.@lock = OtfTable.CheckServer(activeMessage, ref record.isValid);
			record.parentReason = OtfTable.CheckServer(activeMessage, ref record.isValid);
			// The value is read only to move the stream past it.
			var id = OtfTable.CheckServer(activeMessage, ref record.isValid);

			record.currentMessage = ConditionProvider.PrintComponent(activeMessage, 0);
			record.activeColor = ConditionProvider.PrintComponent(activeMessage, 0);

			record.childFont = OtfTable.SearchNetwork(activeMessage, ref record.isValid);
			record.containerAvailable = OtfTable.SearchNetwork(activeMessage, ref record.isValid);

			record.nodeDisposed = OtfTable.UpdateDisk(activeMessage, ref record.isValid);
			record.userDataID = OtfTable.UpdateDisk(activeMessage, ref record.isValid);
			record.lastReason = OtfTable.UpdateDisk(activeMessage, ref record.isValid);
			record.pathMap = OtfTable.UpdateDisk(activeMessage, ref record.isValid);

			// The seek ignores the record's own position; for example, activeLock 2000 with size
			// 300 moves to 2300.
			var s = activeMessage.Seek(activeLock + size, SeekOrigin.Begin);

			var subTableCount = record.parentReason;

			// At 8 bytes per entry, 64 bytes left allows 8 entries; a larger parentReason marks
			// the record invalid and leaves an empty array.
			if(subTableCount > (activeMessage.Length - s) / 8)
			{
				record.isValid = false;
				subTableCount = 0;
			}

			record.fontMap = new EmulatorInvoker[subTableCount];

			for(uint i = 0; i < subTableCount; i++)
			{
				// Seeking to the i-th 8-byte slot before each parse (slot 3 sits at activeLock +
				// size + 24) makes each entry's start independent of where the previous parse
				// stopped. All entries get the area start as their base.
				var pos = activeMessage.Seek(activeLock + size + i*8u, SeekOrigin.Begin);
				record.fontMap[i] = EmulatorInvoker.PrintComponent(activeMessage, 0, activeLock + size);
			}

			return record;
		}

		#endregion

		#endregion
	}
}
