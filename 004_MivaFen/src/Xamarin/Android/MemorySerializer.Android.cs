/*
 * Parses a record header from a byte buffer into a MemorySerializer and dispatches its handling by
 * type code. ToggleView reads an id, a type byte, a count of entries whose width depends on the
 * id, and two trailing values, and reports the bytes it consumed through colorSet. CloneLine finds
 * an already parsed record by id in a ConnectionEditor or its parent. SplitDomain picks a handler
 * from the low six bits of the type byte, and several codes just return 0.
 */
namespace MivaFen.Xamarin.Android
{
	class MemorySerializer
	{
		internal uint currentWindow;
		internal byte managerLength;
		internal uint currentMessage;
		internal uint caption;
		internal int colorSet;
		internal uint[] generatorCount;
		internal object keywords;

		internal static MemorySerializer ToggleView(ConnectionEditor currentWindow, byte[] managerLength, int currentMessage, int caption, ref int colorSet)
		{
			// caption is the number of bytes available; 11 is the smallest record: a 6-byte
			// header, no entries, a 1-byte tail and a final 4-byte value.
			if (caption < 11)
				return null;

			var serializer = new MemorySerializer();
			// Bytes 0 to 3 of the record hold the id, and byte 4 is the type byte whose bit 64 and
			// low six bits are used below.
			serializer.currentWindow = (uint)QueueCollection.SelectSymbol(managerLength, currentMessage);
			serializer.managerLength = managerLength[currentMessage + 4];
			byte flags = managerLength[currentMessage + 5];
			int count, headerLength;
			// When the top three bits are all set, the count is a 29-bit value in the four bytes
			// that start at the flags byte, and a bit-per-entry block of count + 1 bits rounded up
			// to whole bytes follows, so 9 + (count + 8) / 8 bytes; for example count 10 gives a
			// header of 11 bytes.
			if ((flags & 224) == 224)
			{
				uint value = (uint)QueueCollection.SelectSymbol(managerLength, currentMessage + 5);
				count = (int)value & 536870911;
				headerLength = 9 + (count + 8) / 8;
			}
			else
			{
				// Otherwise the top three bits are the count itself, 0 to 6, and the header is 6
				// bytes.
				count = flags >> 5;
				headerLength = 6;
			}
			int index = headerLength + currentMessage;
			serializer.colorSet = count;
			// Entry width follows the id: 256 or less gives 1 byte, up to 65536 gives 2, and
			// anything larger gives 4, so an id of 300 gives 2-byte entries.
			int entrySize = serializer.currentWindow <= 256U ? 1 : (serializer.currentWindow <= 65536U ? 2 : 4);
			// Type bit 64 widens the trailing value read after the entries from 1 byte to 4.
			int tailSize = (serializer.managerLength & 64) != 0 ? 4 : 1;
			// The sum is taken in long so a 29-bit count times 4 cannot overflow; for example,
			// count 3 with 2-byte entries and a 1-byte tail needs 6 + 6 + 1 + 4 = 17 bytes.
			if ((long)headerLength + (long)count * entrySize + tailSize + 4 > caption)
				return null;
			if (count != 0)
			{
				uint[] entries = new uint[count * entrySize];
				for (int i = 0; i < count; ++i)
				{
					int entry;
					switch (entrySize)
					{
						case 2:
							entry = QueueCollection.ResolvePage(managerLength, index);
							break;
						case 1:
							entry = managerLength[index];
							break;
						default:
							entry = QueueCollection.SelectSymbol(managerLength, index);
							break;
					}
					entries[i] = (uint)entry;
					index += entrySize;
				}
				serializer.generatorCount = entries;
			}
			else
				serializer.generatorCount = null;
			if ((serializer.managerLength & 64) != 0)
			{
				serializer.currentMessage = (uint)QueueCollection.SelectSymbol(managerLength, index);
				index += 4;
			}
			else
				serializer.currentMessage = managerLength[index++];
			serializer.caption = (uint)QueueCollection.SelectSymbol(managerLength, index);
			// Reports the bytes consumed from the record start through the final 4-byte value,
			// e.g. 11 for a 6-byte header, no entries and a 1-byte tail.
			colorSet = index + 4 - currentMessage;
			serializer.keywords = null;
			return serializer;
		}

		internal static MemorySerializer CloneLine(ConnectionEditor currentWindow, uint managerLength)
		{
			// Scans the first urlInstance entries of activeValues from last to first, so the
			// latest match wins, then does the same in the parent; returns null when neither holds
			// the id.
			int index = currentWindow.urlInstance - 1;
			ConnectionEditor parent = currentWindow.managerLength;
			for (; index >= 0; index--)
			{
				if (currentWindow.activeValues[index].currentWindow == managerLength)
					return currentWindow.activeValues[index];
			}
			if (parent != null)
			{
				for (index = parent.urlInstance - 1; index >= 0; index--)
				{
					if (parent.activeValues[index].currentWindow == managerLength)
						return parent.activeValues[index];
				}
			}
			return null;
		}

		internal static void ReduceSymbol(MenuType currentWindow, byte[] managerLength, int currentMessage)
		{
			// Fills a MenuType from 17 bytes: four 4-byte values, then a byte whose low three bits
			// become colorSet.
			currentWindow.currentWindow = QueueCollection.SelectSymbol(managerLength, currentMessage);
			currentWindow.managerLength = QueueCollection.SelectSymbol(managerLength, currentMessage + 4);
			currentWindow.currentMessage = QueueCollection.SelectSymbol(managerLength, currentMessage + 8);
			currentWindow.caption = QueueCollection.SelectSymbol(managerLength, currentMessage + 12);
			currentWindow.generatorCount = managerLength[currentMessage + 16];
			currentWindow.colorSet = (ProjectSerializer)((int)currentWindow.generatorCount & 7);
		}

		internal static int HideDockingPane(ConnectionEditor currentWindow, MemorySerializer managerLength, byte[] currentMessage, int caption)
		{
			// Returns 0 without reading its arguments.
			return 0;
		}

		internal static int SplitDomain(ConnectionEditor currentWindow, MemorySerializer managerLength, byte[] currentMessage, int caption)
		{
			// Bit 64, which ToggleView uses for the tail width, is masked off here, so a type byte
			// of 0x44 dispatches like 4.
			switch ((int)managerLength.managerLength & 63)
			{
				case 0:
					return ResourceStream.CloneLine(currentWindow, managerLength, currentMessage, caption);
				case 4:
				case 6:
				case 7:
					return StreamScope.SelectSymbol(currentWindow, managerLength, currentMessage, caption);
				case 16:
					return 0;
				case 20:
					return 0;
				case 22:
					return 0;
				case 23:
					return 0;
				case 36:
					return 0;
				case 38:
				case 39:
					return EditorInvoker.JoinFile(currentWindow, managerLength, currentMessage, caption);
				case 40:
				case 42:
				case 43:
					return AspectEditor.ConnectStub(currentWindow, managerLength, currentMessage, caption);
				case 48:
					return EmulatorManager.SplitDomain(currentWindow, managerLength, currentMessage, caption);
				case 49:
					return EmulatorManager.NavigateTextFile(currentWindow, managerLength, currentMessage, caption);
				case 50:
					return EmulatorManager.ToggleStore(currentWindow, managerLength, currentMessage, caption);
				case 51:
					// Code 51 stores DirectoryManager.generatorCount in the editor's keywords
					// instead of calling a handler.
					currentWindow.keywords = DirectoryManager.generatorCount;
					return 0;
				case 52:
					return 0;
				case 53:
					return LineHelper.AttachAssistant(currentWindow, managerLength, currentMessage, caption);
				case 62:
					return HideDockingPane(currentWindow, managerLength, currentMessage, caption);
				default:
					// Unlisted codes return 0, the same as the explicit no-op codes.
					return 0;
			}
		}
	}
}
