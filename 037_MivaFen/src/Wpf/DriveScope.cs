/*
 * Reads a table header of three 16-bit values. When the high byte of the third value is zero, it
 * then reads a list of entries keyed by two 16-bit ids and stores each value rescaled by 1000 /
 * uriMap. ViewQueue looks an entry up by the same key and returns 0 when it is missing. The flag
 * properties expose single bits of the third header value.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DriveScope : OtfTable
	{
		private ushort rootGenerator;

		private ushort nameHandle;

		private ushort nextSyncObject;

		private Dictionary<int, short> messageEnabled;

		internal DriveScope()
		{
			messageEnabled = new Dictionary<int, short>();
		}

		internal ushort DisconnectTextFile => nextSyncObject;

		internal bool AllocateTeltanex => (nextSyncObject & 1) == 1;

		internal bool InsertEmulator => (nextSyncObject & 2) == 2;

		internal bool RebuildToolbox => (nextSyncObject & 4) == 4;

		internal bool FindDockingPane => (nextSyncObject & 8) == 8;

		internal bool ReplaceTextFile => false;

		internal bool IncreaseFunction => false;

		internal byte HideEmulator => (byte)(nextSyncObject >> 8);

		internal Dictionary<int, short> CloneMenu
		{
			get
			{
				return messageEnabled;
			}
			set
			{
				messageEnabled = value;
			}
		}

		internal short ViewQueue(int handlerHeader, int timerID)
		{
			// First id in the high 16 bits and second in the low 16: ids 3 and 7 give 0x30007, the
			// same key ViewDrive stores.
			int num = (handlerHeader << 16) | (timerID & 0xFFFF);
			if (messageEnabled.ContainsKey(num))
			{
				return messageEnabled[num];
			}
			return 0;
		}

		internal static DriveScope ViewDrive(Stream handlerHeader, uint timerID, ushort uriMap)
		{
			long position = handlerHeader.Position;
			DriveScope driveScope = new DriveScope();
			if (timerID > 0)
			{
				driveScope.IsValid = position + timerID <= handlerHeader.Length;
			}
			driveScope.rootGenerator = IncreaseCommand(handlerHeader, ref driveScope.isValid);
			driveScope.nameHandle = IncreaseCommand(handlerHeader, ref driveScope.isValid);
			driveScope.nextSyncObject = IncreaseCommand(handlerHeader, ref driveScope.isValid);
			if (driveScope.HideEmulator == 0)
			{
				// The entry count is capped by what the declared length can hold: length 614
				// allows (614 - 14) / 6 = 100 entries.
				ushort num = (ushort)((driveScope.nameHandle - 6 - 8) / 6);
				ushort num2 = IncreaseCommand(handlerHeader, ref driveScope.isValid);
				if (num2 > num)
				{
					num2 = num;
				}
				long num3 = handlerHeader.Seek(6L, SeekOrigin.Current);
				for (int i = 0; i < num2; i++)
				{
					ushort num4 = IncreaseCommand(handlerHeader, ref driveScope.isValid);
					ushort num5 = IncreaseCommand(handlerHeader, ref driveScope.isValid);
					short num6 = CheckSolution(handlerHeader, ref driveScope.isValid);
					// Rounds by adding 0.5 and truncating: value -50 with uriMap 2048 gives -24.41
					// + 0.5 = -23.91, stored as -23.
					num6 = (short)((double)num6 * 1000.0 / (double)(int)uriMap + 0.5);
					driveScope.CloneMenu[(num4 << 16) + num5] = num6;
				}
			}
			return driveScope;
		}
	}
}
