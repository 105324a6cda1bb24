/*
 * Parses a table header made of two version-like ushorts and up to four offsets to sub-tables,
 * each measured from the table's start. A zero offset means that sub-table is absent, and its
 * field stays null. The fourth offset exists only when the second header ushort is at least 2.
 * Exit turns a lookup in the first DockingPaneStack into one of the flag constants below. For one
 * result it also packs a value from the second DockingPaneStack into the high byte.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class DirectorySet : OtfTable
	{
		/// <summary>
		/// These are power-of-two flags that can be ORed together. keywordsMap, 112, is 16 | 32 |
		/// 64.
		/// </summary>
		internal const int lastUserData = 2;

		internal const int firstCancel = 4;

		internal const int keywordsLength = 8;

		internal const int previousHandler = 16;

		internal const int wrapperCount = 32;

		internal const int reasonSet = 64;

		internal const int keywordsMap = 112;

		private ushort syncObjectHandle;

		private ushort firstNode;

		private DockingPaneStack reasonCount;

		private OptionsAttribute currentContainer;

		private ushort outputAvailable;

		private DockingPaneStack cancelSet;

		private PackageProvider lastMessage;

		internal ushort ClearFile
		{
			get
			{
				return syncObjectHandle;
			}
			set
			{
				syncObjectHandle = value;
			}
		}

		internal ushort ClearQueue
		{
			get
			{
				return firstNode;
			}
			set
			{
				firstNode = value;
			}
		}

		internal DockingPaneStack CloneDrive
		{
			get
			{
				return reasonCount;
			}
			set
			{
				reasonCount = value;
			}
		}

		internal OptionsAttribute SelectConnection
		{
			get
			{
				return currentContainer;
			}
			set
			{
				currentContainer = value;
			}
		}

		internal ushort ExitDevice
		{
			get
			{
				return outputAvailable;
			}
			set
			{
				outputAvailable = value;
			}
		}

		internal DockingPaneStack UncheckPage
		{
			get
			{
				return cancelSet;
			}
			set
			{
				cancelSet = value;
			}
		}

		internal PackageProvider DetachAssembly
		{
			get
			{
				return lastMessage;
			}
			set
			{
				lastMessage = value;
			}
		}

		/// <summary>
		/// True when the first offset was non-zero and its DockingPaneStack was parsed; Exit
		/// depends on this being true.
		/// </summary>
		internal bool HideWindow => reasonCount != null;

		internal DirectorySet()
		{
			tag = 1195656518;
		}

		/// <summary>
		/// The stream position on entry is taken as the table start, and every offset is added to
		/// it. The sub-tables are parsed only after the whole header has been read, because each
		/// one seeks away from it.
		/// </summary>
		internal static DirectorySet AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			long position = syncObjectHandle.Position;
			DirectorySet directorySet = new DirectorySet();
			if (firstNode > 0)
			{
				directorySet.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			directorySet.syncObjectHandle = JoinImage(syncObjectHandle, ref directorySet.isValid);
			directorySet.firstNode = JoinImage(syncObjectHandle, ref directorySet.isValid);
			ushort num = JoinImage(syncObjectHandle, ref directorySet.isValid);
			ushort num2 = JoinImage(syncObjectHandle, ref directorySet.isValid);
			directorySet.outputAvailable = JoinImage(syncObjectHandle, ref directorySet.isValid);
			ushort num3 = JoinImage(syncObjectHandle, ref directorySet.isValid);
			ushort num4 = 0;
			// The extra offset field is read only when the second ushort is 2 or more; otherwise
			// num4 stays 0 and lastMessage stays null.
			if (directorySet.firstNode >= 2)
			{
				num4 = JoinImage(syncObjectHandle, ref directorySet.isValid);
			}
			if (num > 0)
			{
				syncObjectHandle.Seek(position + num, SeekOrigin.Begin);
				directorySet.reasonCount = DockingPaneStack.AllocateMenu(syncObjectHandle);
			}
			if (num2 > 0)
			{
				syncObjectHandle.Seek(position + num2, SeekOrigin.Begin);
				directorySet.SelectConnection = OptionsAttribute.AllocateMenu(syncObjectHandle);
			}
			_ = directorySet.outputAvailable;
			if (num3 > 0)
			{
				syncObjectHandle.Seek(position + num3, SeekOrigin.Begin);
				directorySet.cancelSet = DockingPaneStack.AllocateMenu(syncObjectHandle);
			}
			if (num4 > 0)
			{
				syncObjectHandle.Seek(position + num4, SeekOrigin.Begin);
				directorySet.lastMessage = PackageProvider.AllocateMenu(syncObjectHandle);
			}
			return directorySet;
		}

		/// <summary>
		/// reasonCount must be present (HideWindow) before this is called. The lookup result 1 maps
		/// to 2, 2 maps to 4, and 3 maps to 8; anything else gives 0.
		/// </summary>
		internal short Exit(int syncObjectHandle)
		{
			int num = reasonCount.ProcessMenu(syncObjectHandle);
			switch (num)
			{
			case 1:
				return 2;
			case 2:
				return 4;
			// For result 3, the second stack's value goes into bits 8 and up. Example: a value of
			// 5 gives 8 | (5 << 8) = 0x508. When cancelSet is null, the high byte is 0.
			case 3:
				num = 0;
				if (cancelSet != null)
				{
					num = cancelSet.ProcessMenu(syncObjectHandle);
				}
				return (short)(8 | (num << 8));
			default:
				return 0;
			}
		}
	}
}
