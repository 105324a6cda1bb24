/*
 * Parses variable-length binary records out of a byte buffer and looks up, decodes and dispatches
 * them. UncheckQueue reads one record starting at an offset. The record holds a 4-byte value, a
 * flags byte, an item count, that many items, a number and a trailing 4-byte value, and the method
 * reports through its ref argument how many bytes it used. ResolveSymbol finds a parsed record by
 * its first value, searching a collection and then that collection's parent. FreeEmulator picks a
 * handler from the low six bits of the flags byte, and JoinStub fills a ServerSet from a fixed
 * 17-byte layout.
 */
namespace MivaFen.Mono
{
	internal class ActivatorDictionary
	{
		internal uint categoryList;
		internal byte parentValues;
		internal uint nodeCache;
		internal uint variableID;
		internal int syncObjectEnabled;
		internal uint[] pathCache;
		internal object childAddress;

		internal static ActivatorDictionary UncheckQueue(RegistryCollection categoryList, byte[] parentValues, int nodeCache, int variableID, ref int syncObjectEnabled)
		{
			// Eleven bytes is the shortest possible record: 4 for the leading value, 1 flags byte,
			// 1 count byte, a 1-byte number and a 4-byte trailing value.
			if(variableID < 11)
			{
				return null;
			}
			ActivatorDictionary entry = new ActivatorDictionary();
			entry.categoryList = (uint)GroupSite.CleanServer(parentValues, nodeCache);
			entry.parentValues = parentValues[nodeCache + 4];
			byte countByte = parentValues[nodeCache + 5];
			int count;
			int position;
			// When all three top bits are set, the count is the low 29 bits of a 4-byte field,
			// followed by (count+1)/8 bytes rounded up. For example, count 10 gives position 9 + 2 = 11.
			if((countByte & 224) == 224)
			{
				count = GroupSite.CleanServer(parentValues, nodeCache + 5) & 536870911;
				position = 9 + (count + 8)/8;
			}
			else
			{
				count = countByte >> 5;
				position = 6;
			}
			position += nodeCache;
			entry.syncObjectEnabled = count;
			// The width of each item follows from the leading value, and the bounds are inclusive:
			// 200 or 256 gives 1 byte, 300 gives 2, and 70000 gives 4.
			int itemSize = entry.categoryList <= 256 ? 1 : entry.categoryList <= 65536 ? 2 : 4;
			// Bit 64 of the flags byte selects a 4-byte number in place of a single byte; the same
			// bit is tested again when that number is read.
			int numberSize = (entry.parentValues & 64) != 0 ? 4 : 1;
			// Checks that the header, items, number and trailing value together fit within the
			// available length. Short form with count 2, itemSize 2 and a 1-byte number: 6 + 4 + 1
			// + 4 = 15, so at least 15 bytes are needed.
			if(position - nodeCache + count*itemSize + numberSize + 4 > variableID)
			{
				return null;
			}
			if(count != 0)
			{
				uint[] items = new uint[count*itemSize];
				for(int i = 0;i < count;i++)
				{
					switch(itemSize)
					{
						case 1:
						items[i] = parentValues[position];
						break;
						case 2:
						items[i] = (uint)GroupSite.SortActivator(parentValues, position);
						break;
						default:
						items[i] = (uint)GroupSite.CleanServer(parentValues, position);
						break;
					}
					position += itemSize;
				}
				entry.pathCache = items;
			}
			else
			{
				entry.pathCache = null;
			}
			if((entry.parentValues & 64) != 0)
			{
				entry.nodeCache = (uint)GroupSite.CleanServer(parentValues, position);
				position += 4;
			}
			else
			{
				entry.nodeCache = parentValues[position++];
			}
			entry.variableID = (uint)GroupSite.CleanServer(parentValues, position);
			// Bytes consumed, measured from the record start; in the 15-byte example this is 15.
			syncObjectEnabled = position + 4 - nodeCache;
			entry.childAddress = null;
			return entry;
		}

		internal static ActivatorDictionary ResolveSymbol(RegistryCollection categoryList, uint parentValues)
		{
			int index;
			// Scans from the last entry to the first, so the most recently stored match wins, and
			// the parent is searched only when nothing matches here.
			int lastIndex = categoryList.syncObjectDisposed - 1;
			RegistryCollection parent = categoryList.parentValues;
			for(index = lastIndex;index >= 0;index--)
			{
				if(categoryList.addressInstance[index].categoryList == parentValues)
				{
					return categoryList.addressInstance[index];
				}
			}
			if(parent != null)
			{
				for(index = parent.syncObjectDisposed - 1;index >= 0;index--)
				{
					if(parent.addressInstance[index].categoryList == parentValues)
					{
						return parent.addressInstance[index];
					}
				}
			}
			return null;
		}

		internal static void JoinStub(ServerSet categoryList, byte[] parentValues, int nodeCache)
		{
			// Reads four 4-byte values at offsets 0, 4, 8 and 12 and a single byte at offset 16;
			// the low three bits of that byte become the BookmarkScope.
			categoryList.categoryList = GroupSite.CleanServer(parentValues, nodeCache);
			categoryList.parentValues = GroupSite.CleanServer(parentValues, nodeCache + 4);
			categoryList.nodeCache = GroupSite.CleanServer(parentValues, nodeCache + 8);
			categoryList.variableID = GroupSite.CleanServer(parentValues, nodeCache + 12);
			categoryList.pathCache = parentValues[nodeCache + 16];
			categoryList.syncObjectEnabled = (BookmarkScope)(categoryList.pathCache & 7);
		}

		/// <summary>
		/// Returns 0 without reading any of its arguments.
		/// </summary>
		internal static int FreeTemplate(RegistryCollection categoryList, ActivatorDictionary parentValues, byte[] nodeCache, int variableID)
		{
			return 0;
		}

		internal static int FreeEmulator(RegistryCollection categoryList, ActivatorDictionary parentValues, byte[] nodeCache, int variableID)
		{
			// Only the low six bits of the flags byte select the handler. Codes not listed here
			// fall through to return 0, as do several listed codes.
			switch(parentValues.parentValues & 63)
			{
				case 0:
				return FormList.UncheckQueue(categoryList, parentValues, nodeCache, variableID);
				case 4:
				case 6:
				case 7:
				return QueueSerializer.CleanServer(categoryList, parentValues, nodeCache, variableID);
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
				return QueueAttribute.DetachActivator(categoryList, parentValues, nodeCache, variableID);
				case 40:
				case 42:
				case 43:
				return EmulatorStack.EnableXmlFile(categoryList, parentValues, nodeCache, variableID);
				case 48:
				return TextFileOptions.FreeEmulator(categoryList, parentValues, nodeCache, variableID);
				case 49:
				return TextFileOptions.DetachActivator(categoryList, parentValues, nodeCache, variableID);
				case 50:
				return TextFileOptions.UnregisterPackage(categoryList, parentValues, nodeCache, variableID);
				case 51:
				// Code 51 only sets the collection's childAddress and reads nothing from the
				// buffer.
				categoryList.childAddress = LineToken.pathCache;
				return 0;
				case 52:
				return 0;
				case 53:
				return SelectionResolver.CloseDrive(categoryList, parentValues, nodeCache, variableID);
				case 62:
				return FreeTemplate(categoryList, parentValues, nodeCache, variableID);
			}
			return 0;
		}
	}
}
