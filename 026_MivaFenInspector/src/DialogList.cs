/*
 * Holds six unsigned 16-bit values taken from a stream in a fixed order by QuotePackage.
 * PartitionScope builds an array of these records and uses the first, fourth, fifth and sixth
 * values to find and decode a run of bytes.
 */
using System.IO;

namespace MivaFen.Inspector
{
	internal class DialogList : ViewCollection
	{
		private ushort uriLength;

		private ushort reasonToken;

		private ushort nextTimer;

		private ushort activeUrl;

		private ushort syncObjectCache;

		private ushort namePosition;

		internal ushort EnableServer
		{
			get
			{
				return uriLength;
			}
			set
			{
				uriLength = value;
			}
		}

		internal ushort FormatCondition
		{
			get
			{
				return reasonToken;
			}
			set
			{
				reasonToken = value;
			}
		}

		internal ushort ExitMemory
		{
			get
			{
				return nextTimer;
			}
			set
			{
				nextTimer = value;
			}
		}

		internal ushort TestDomain
		{
			get
			{
				return activeUrl;
			}
			set
			{
				activeUrl = value;
			}
		}

		internal ushort ConnectCondition
		{
			get
			{
				return syncObjectCache;
			}
			set
			{
				syncObjectCache = value;
			}
		}

		internal ushort ExtractDialog
		{
			get
			{
				return namePosition;
			}
			set
			{
				namePosition = value;
			}
		}

		internal DialogList()
		{
		}

		/// <summary>
		/// Here managerInitialized is an int, and the constructor leaves dataLength unset. The
		/// overrun check compares the current position plus managerInitialized with the stream
		/// length, and the six reads below define the record layout, so their order must not
		/// change.
		/// </summary>
		internal static DialogList QuotePackage(Stream lineAvailable, int managerInitialized)
		{
			long position = lineAvailable.Position;
			DialogList dialogList = new DialogList();
			if (managerInitialized > PaneManagerContextEditor.SaveLine(1626994))
			{
				dialogList.BatchBuild = ((position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626998);
			}
			dialogList.uriLength = UpdateAddin(lineAvailable, ref dialogList.uriToken);
			dialogList.reasonToken = UpdateAddin(lineAvailable, ref dialogList.uriToken);
			dialogList.nextTimer = UpdateAddin(lineAvailable, ref dialogList.uriToken);
			dialogList.activeUrl = UpdateAddin(lineAvailable, ref dialogList.uriToken);
			dialogList.syncObjectCache = UpdateAddin(lineAvailable, ref dialogList.uriToken);
			dialogList.namePosition = UpdateAddin(lineAvailable, ref dialogList.uriToken);
			return dialogList;
		}
	}
}
