/*
 * Parses a table of string records: a three-value header, a run of fixed-size record descriptors,
 * then strings stored at offsets relative to a storage area. Only records whose id is 1, 4 or 6
 * are kept, and the first record of each id wins. Each kept record becomes one of three strings
 * with NUL characters removed. AddFunction and DisableAddin then choose among those strings in
 * different orders, treating an empty string as missing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DirectoryProvider : OtfTable
	{
		private string reasonCollection;

		private string handlerInitialized;

		private string parentId;

		private ushort rootGenerator;

		private ushort syncObject;

		private ushort previousSyncObject;

		private FormCollection[] uriDisposed;

		internal DirectoryProvider()
		{
			tag = 1851878757u;
			// Empty strings, not null, mark an absent entry; the fallback methods compare against
			// "" and depend on this.
			parentId = "";
			reasonCollection = "";
			handlerInitialized = "";
		}

		internal string SaveBitmap
		{
			get
			{
				return reasonCollection;
			}
			set
			{
				reasonCollection = value;
			}
		}

		internal string BuildBookmark
		{
			get
			{
				return handlerInitialized;
			}
			set
			{
				handlerInitialized = value;
			}
		}

		internal string InsertAction
		{
			get
			{
				return parentId;
			}
			set
			{
				parentId = value;
			}
		}

		internal ushort ConnectIcon
		{
			get
			{
				return rootGenerator;
			}
			set
			{
				rootGenerator = value;
			}
		}

		internal ushort SearchPane
		{
			get
			{
				return syncObject;
			}
			set
			{
				syncObject = value;
			}
		}

		internal ushort ExtractVector
		{
			get
			{
				return previousSyncObject;
			}
			set
			{
				previousSyncObject = value;
			}
		}

		internal FormCollection[] TestActivity
		{
			get
			{
				return uriDisposed;
			}
			set
			{
				uriDisposed = value;
			}
		}

		/// <summary>
		/// Prefers the id 6 string, then id 1, then id 4; returns "" only when all three are empty.
		/// </summary>
		internal string AddFunction()
		{
			string text = handlerInitialized;
			if (text == "")
			{
				text = reasonCollection;
			}
			if (text == "")
			{
				text = parentId;
			}
			return text;
		}

		/// <summary>
		/// Same fallback chain as AddFunction, but it starts from the id 1 string.
		/// </summary>
		internal string DisableAddin()
		{
			string text = reasonCollection;
			if (text == "")
			{
				text = handlerInitialized;
			}
			if (text == "")
			{
				text = parentId;
			}
			return text;
		}

		internal static DirectoryProvider ViewDrive(Stream handlerHeader, uint timerID)
		{
			long position = handlerHeader.Position;
			DirectoryProvider directoryProvider = new DirectoryProvider();
			if (timerID > 0)
			{
				directoryProvider.IsValid = position + timerID <= handlerHeader.Length;
			}
			directoryProvider.rootGenerator = IncreaseCommand(handlerHeader, ref directoryProvider.isValid);
			directoryProvider.syncObject = IncreaseCommand(handlerHeader, ref directoryProvider.isValid);
			directoryProvider.previousSyncObject = IncreaseCommand(handlerHeader, ref directoryProvider.isValid);
			// One descriptor per record, each read with length 0, so no per-record bounds check is
			// made.
			directoryProvider.uriDisposed = new FormCollection[directoryProvider.syncObject];
			for (int i = 0; i < directoryProvider.syncObject; i++)
			{
				directoryProvider.uriDisposed[i] = FormCollection.ViewDrive(handlerHeader, 0);
			}
			Dictionary<int, string> dictionary = new Dictionary<int, string>();
			for (int j = 0; j < directoryProvider.syncObject; j++)
			{
				int buildServer = directoryProvider.uriDisposed[j].BuildServer;
				int unregisterQueue = directoryProvider.uriDisposed[j].UnregisterQueue;
				int printFile = directoryProvider.uriDisposed[j].PrintFile;
				int generateSelection = directoryProvider.uriDisposed[j].GenerateSelection;
				// Table start plus storage offset plus record offset: a table at 100 with storage
				// offset 50 and record offset 10 gives byte 160. The seek and read run for every
				// record, even ones skipped afterwards.
				handlerHeader.Seek(position + directoryProvider.previousSyncObject + generateSelection, SeekOrigin.Begin);
				byte[] array = new byte[printFile];
				handlerHeader.Read(array, 0, printFile);
				switch (unregisterQueue)
				{
				default:
					continue;
				case 6:
				case 1:
				case 4:
					break;
				}
				// When BuildServer is 0 or 3 and the byte count is even, the bytes are decoded as
				// big-endian UTF-16; every other case, including any odd count, goes through
				// ToggleAspect.
				string text = ((buildServer == 0 || buildServer == 3) ? ((printFile % 2 == 0) ? Encoding.BigEndianUnicode.GetString(array, 0, array.Length) : DirectoryTable.ToggleSelection.ToggleAspect(array, 0, array.Length)) : DirectoryTable.ToggleSelection.ToggleAspect(array, 0, array.Length));
				if (!dictionary.ContainsKey(unregisterQueue))
				{
					dictionary[unregisterQueue] = text;
				}
				// Stops once all three wanted ids are found, leaving the stream where the last
				// string read ended.
				if (dictionary.Count == 3)
				{
					break;
				}
			}
			if (dictionary.ContainsKey(1))
			{
				directoryProvider.reasonCollection = dictionary[1].Replace("\0", "");
			}
			if (dictionary.ContainsKey(6))
			{
				directoryProvider.handlerInitialized = dictionary[6].Replace("\0", "");
			}
			if (dictionary.ContainsKey(4))
			{
				directoryProvider.parentId = dictionary[4].Replace("\0", "");
			}
			return directoryProvider;
		}
	}
}
