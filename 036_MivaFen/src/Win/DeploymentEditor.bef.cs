/*
 * Parses a table of DriveAttribute records and maps a ushort id to a uint value and a ushort value
 * taken from the matching nested range. PrintComponent reads two ushorts and a 32-bit record
 * count, caps the count by the bytes left, then parses each record with the table start as its
 * base. HideProcess walks the records and their subtable ranges in order. It stops at the first
 * inner range that holds the id.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DeploymentEditor:OtfTable
	{
		#region fields

		private UInt16 activeLock;
		private UInt16 caption;
		private DriveAttribute[] colorAvailable;

		#endregion

		#region implementation

		#region constructors

		internal DeploymentEditor()
		{
			tag = 0x43424C43;
		}

		#endregion

		#region methods

		internal static DeploymentEditor PrintComponent(Stream activeMessage, UInt32 nextReason)
		{
			var offset = activeMessage.Position;

			var header = new DeploymentEditor();

			if(nextReason>0)
				header.IsValid = offset + nextReason <= activeMessage.Length;

			header.activeLock = OtfTable.SearchNetwork(activeMessage, ref header.isValid);
			header.caption = OtfTable.SearchNetwork(activeMessage, ref header.isValid);

			var count = OtfTable.CheckServer(activeMessage, ref header.isValid);

			// each BitmapSize record occupies 48 bytes
			if(count > (activeMessage.Length - activeMessage.Position) / 48)
			{
				header.isValid = false;
				count = 0;
			}

			header.colorAvailable = new DriveAttribute[count];

			for(var i = 0; i < count; i++)
			{
				// Each record starts at the current stream position, which is wherever the
				// previous DriveAttribute's parsing left it.
				header.colorAvailable[i] = DriveAttribute.PrintComponent(activeMessage, 0, (uint)offset);
			}

			return header;
		}

		/// <summary>
		/// Both outputs start at zero and stay zero when no range matches. Outer and inner bounds
		/// are inclusive.
		/// </summary>
		internal void HideProcess(UInt16 activeMessage, out UInt32 nextReason, out UInt16 activeLock)
		{
			nextReason = 0;
			activeLock = 0;

			for(var i = 0; i < colorAvailable.Length; i++)
			{
				if(colorAvailable[i].RebuildPath <= activeMessage && activeMessage <= colorAvailable[i].OrderEditor)
				{
					var ranges = colorAvailable[i].SplitServer;

					for(var j = 0; j < ranges.Length; j++)
					{
						if(ranges[j].DeployOptions <= activeMessage && activeMessage <= ranges[j].SaveSelection)
						{
							// The result is the range's ChangeMenu.AttachTreeNode base plus what
							// PrintLine.FreeToolbox returns for the id and the range's first id.
							nextReason = ranges[j].PrintLine.ChangeMenu.AttachTreeNode + ranges[j].PrintLine.FreeToolbox(activeMessage, ranges[j].DeployOptions);
							activeLock = ranges[j].PrintLine.ChangeMenu.RemovePane;
							return;
						}
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
