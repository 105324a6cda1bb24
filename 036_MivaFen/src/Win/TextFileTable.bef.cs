/*
 * Parses five consecutive single-byte fields, two of them reinterpreted as signed, and exposes
 * them through read-only properties. The read order fixes the layout: CopyForm, RemoveDatabase,
 * AllocatePage, OpenDeployment, DeployStore.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class TextFileTable:OtfTable
	{
		#region fields

		private byte optionsCount;
		private byte nextCategory;
		private sbyte containerEnabled;
		private sbyte sessionCount;
		private byte currentVariable;

		#endregion

		#region implementation

		#region constructors

		internal TextFileTable()
		{
			tag = 0x43424C43;
		}

		#endregion

		#region methods

		internal static TextFileTable PrintComponent(Stream activeMessage, UInt32 nextReason)
		{
			// offset serves only the bounds check that follows.
			var offset = activeMessage.Position;

			var header = new TextFileTable();

			if(nextReason > 0)
				header.IsValid = offset + nextReason <= activeMessage.Length;

			header.optionsCount = OtfTable.UpdateDisk(activeMessage, ref header.isValid);
			header.nextCategory = OtfTable.UpdateDisk(activeMessage, ref header.isValid);
			// In the default unchecked context, the cast keeps the byte's bits, so 0xFF becomes -1
			// and 0x80 becomes -128, while values up to 127 stay the same.
			header.containerEnabled = (sbyte)OtfTable.UpdateDisk(activeMessage, ref header.isValid);
			header.sessionCount = (sbyte)OtfTable.UpdateDisk(activeMessage, ref header.isValid);
			header.currentVariable = OtfTable.UpdateDisk(activeMessage, ref header.isValid);

			return header;
		}

		#endregion

		#region properties

		internal byte CopyForm { get { return optionsCount; } }
		internal byte RemoveDatabase { get { return nextCategory; } }
		internal sbyte AllocatePage { get { return containerEnabled; } }
		internal sbyte OpenDeployment { get { return sessionCount; } }
		internal byte DeployStore { get { return currentVariable; } }

		#endregion

		#endregion
	}
}
