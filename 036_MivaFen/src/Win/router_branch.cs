/*
 * Parses a family of binary records from a seekable stream into objects built on OtfTable and
 * GroupDesigner. Each static reader starts at the stream's current position. Dispatchers
 * (PageDictionary, TemplateManager, XmlFile and TextFileDictionary) read a leading type value and
 * hand the stream to a reader for that type. Readers that follow offsets note their start position
 * first, because each stored offset is added to that start to seek to a child record. ContextToken
 * turns a value list or a range list into a value-to-index dictionary, which the filter classes
 * query for membership or to pick a replacement block.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Win
{
	/// <summary>
	/// Holds an optional leading ushort and up to two TemplateDictionary records, read one after
	/// another with no offsets.
	/// </summary>
	internal class
// Class ClientToken
// Inherits from OtfTable
	ClientToken : OtfTable
	{
		private
			ushort headerValue;
		private
			TemplateDictionary firstTable;
		private
			TemplateDictionary secondTable;

		public
	// ClientToken constructor
			ClientToken ()
		{
		}

		internal
			ushort AllocateActivator
		{ get { return headerValue; } }

		internal
			TemplateDictionary ReplaceToolbar
		{ get { return firstTable; } }

		internal
			TemplateDictionary IncreaseMenu
		{ get { return secondTable; } }

		internal static
	// Tries to read contents of specified stream into "Filter" object.
			ClientToken CheckDialog(Stream stream, bool hasHeaderValue, short firstFormat, short secondFormat)
		{
			// The fields are filled only when the matching argument asks for them, so a format of
			// 0 leaves that table null and reads no bytes from the stream.
			var sortedList = new ClientToken ();

			// The header read passes the object's own isValid flag; the TemplateDictionary reads
			// track validity on their own objects.
			if (hasHeaderValue)
				sortedList.headerValue = DetachMethod (stream, ref sortedList.isValid);

			if (firstFormat != 0)
				sortedList.firstTable = TemplateDictionary.QuoteAssistant (stream, firstFormat);

			if (secondFormat != 0)
				sortedList.secondTable = TemplateDictionary.QuoteAssistant (stream, secondFormat);

			return sortedList;
		}
	} // endclass ClientToken
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Abstract-style base for the two record shapes that share a leading short, an offset to a
	/// ContextToken and a short used as the TemplateDictionary format.
	/// </summary>
	internal class
// Class PageDictionary
// Inherits from GroupDesigner
	PageDictionary : GroupDesigner
	{
		protected
			short rootVariable;
		protected
			short lastUri;
		protected
			ContextToken queryPosition;

		public
			PageDictionary ()
		{
		}

		internal
			short SearchSymbol
		{
			get { return rootVariable; }
			set { rootVariable = value; }
		}

		internal
			short SaveDisk
		{ get { return lastUri; } }

		internal
			ContextToken CheckAssistant
		{ get { return queryPosition; } }

		/// <summary>
		/// Peeks at the type, then rewinds so the chosen reader starts at the record's first byte;
		/// the reader's own start position is then correct for its offset. Types other than 1 and
		/// 2, or a failed first read, give null.
		/// </summary>
		internal static
			PageDictionary CheckDialog(Stream stream)
		{
			long startPosition = stream.Position;

			PageDictionary filterOptions = null;
			bool isValid = true;
			// Reads FilterType from the stream.
			ushort filterType = OtfTable.DetachMethod (stream, ref isValid);

			if (isValid) {
				// Move back two bytes.
				long newPosition = stream.Seek (-2, SeekOrigin.Current);

				// Parses the Filter object based on FilterType.
				switch (filterType) {
				case 1:
					filterOptions = DockingPaneTable.Deploy (stream);
					break;
				case 2:
					filterOptions = MemoryLayout.DeleteFunction (stream);
					break;
				default:
					break;
				}
			} // endif

			return filterOptions;
		} // endmethod CheckDialog

		internal override
	// Determines whether specified index of array item is filtered out by Filter object.
	// <param name="index">Index of element in IndexArray array.</param>
			bool EnableTreeNode(int index)
		{
			// Membership is decided only by the ContextToken read from the offset field.
			return
				queryPosition.EnableTreeNode (index);
		}
	} // endclass PageDictionary
}

namespace MivaFen.Win
{
	/// <summary>
	/// Record with a single TemplateDictionary whose layout comes from the format short read just
	/// before it.
	/// </summary>
	internal class
// Class DockingPaneTable
// Inherits from PageDictionary
	DockingPaneTable : PageDictionary
	{
		private               TemplateDictionary table;

		internal
			DockingPaneTable()
		{
		}

		internal
			TemplateDictionary LoadDrive
		{ get { return table; } }

		internal static
			DockingPaneTable Deploy(Stream stream)
		{
			// The stream must be at the record's first byte here, which PageDictionary.CheckDialog
			// ensures by rewinding.
			long startPosition = stream.Position;

			DockingPaneTable filter = new DockingPaneTable ();
			// This first short is the same type value the dispatcher peeked at, stored into
			// rootVariable.
			filter.rootVariable = AllocateMethod (stream, ref filter.isValid);
			ushort addressOffset = DetachMethod (stream, ref filter.isValid);
			filter.lastUri = AllocateMethod (stream, ref filter.isValid);

			// lastUri serves as the bit mask for the TemplateDictionary. For example, a mask of
			// 0x0003 reads two shorts.
			filter.table = TemplateDictionary.QuoteAssistant (stream, filter.lastUri);

			// An offset of 0 means no ContextToken; queryPosition then stays null. Otherwise the
			// seek is relative to the record start, not the current position.
			if (addressOffset > 0)
			{
				stream.Seek (startPosition + addressOffset, SeekOrigin.Begin);
				filter.queryPosition = ContextToken.CheckDialog (stream);
			} // endif

			return filter;
		} // endmethod Deploy

		public override
			string ToString()
		{
			return ActivatorEditor.ConnectActivity (164064);
		} // endmethod ToString
	} // endclass DockingPaneTable
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Same header as DockingPaneTable, followed by a count and that many TemplateDictionary
	/// records, all sharing the one format.
	/// </summary>
	internal class
// Class MemoryLayout
// Inherits from PageDictionary
	MemoryLayout : PageDictionary
	{
		private
			TemplateDictionary[] tables;

		internal
			MemoryLayout()
		{
		}

		internal
			TemplateDictionary[] DetachVector
		{ get { return tables; } }

		internal static
			MemoryLayout DeleteFunction(Stream stream)
		{
			long startPosition = stream.Position;

			MemoryLayout filter = new MemoryLayout ();
			filter.rootVariable = AllocateMethod (stream, ref filter.isValid);
			ushort addressOffset = DetachMethod (stream, ref filter.isValid);
			filter.lastUri = AllocateMethod (stream, ref filter.isValid);

			// A count of 0 gives an empty array, not null.
			ushort arrayLength = DetachMethod (stream, ref filter.isValid);
			filter.tables = new TemplateDictionary[arrayLength];
			for (int i = 0; i < arrayLength; i++)
			{
				// Every entry is read back to back with the shared format, so each consumes the
				// same number of bytes.
				filter.tables[i] = TemplateDictionary.QuoteAssistant (stream, filter.lastUri);
			} // endfor

			// The ContextToken is read only after the array, since seeking moves the stream away
			// from the inline records.
			if (addressOffset > 0)
			{
				long newPosition = stream.Seek (startPosition + addressOffset, SeekOrigin.Begin);
				filter.queryPosition = ContextToken.CheckDialog (stream);
			} // endif

			return filter;
		} // endmethod DeleteFunction

		public override
			string ToString()
		{
			return ActivatorEditor.ConnectActivity (164135);
		} // endmethod ToString
	} // endclass MemoryLayout
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// A record whose length depends on a bit mask: each set bit adds one 16-bit field, read in
	/// ascending bit order.
	/// </summary>
	internal class
// Class TemplateDictionary
// Inherits from OtfTable
	TemplateDictionary : OtfTable
	{
		/// <summary>
		/// The mask the record was read with, kept so callers can tell which values are present.
		/// </summary>
		private                      short format;

		/// <summary>
		/// Bits 0x0001 to 0x0008 select signed fields; bits 0x0010 to 0x0080 select unsigned
		/// fields.
		/// </summary>
		internal const                           short namesSet = 0x0001;
		internal const                           short firstSession = 0x0002;
		internal const                           short reasonCount = 0x0004;
		internal const                           short address = 0x0008;
		internal const                           short firstCategory = 0x0010;
		internal const                           short captionCount = 0x0020;
		internal const                           short windowAvailable = 0x0040;
		internal const                           short generatorMap = 0x0080;

		private                      short signedValue1;
		private                      short signedValue2;
		private                      short signedValue3;
		private                      short signedValue4;
		private                      ushort unsignedValue1;
		private                      ushort unsignedValue2;
		private                      ushort unsignedValue3;
		private                      ushort unsignedValue4;

		public
			TemplateDictionary()
		{
		}

		internal
			short SearchSymbol
		{ get { return format; } }

		internal
			short FreeMenuItem
		{ get { return signedValue1; } }

		internal
			short AttachBuilder
		{ get { return signedValue2; } }

		internal
			short ReduceIcon
		{ get { return signedValue3; } }

		internal
			short ToggleQueue
		{ get { return signedValue4; } }

		internal static
			TemplateDictionary QuoteAssistant(Stream stream, short format)
		{
			// Bits are tested low to high, so the byte order in the stream must follow the same
			// order. For example, format 0x0011 reads signedValue1 and then unsignedValue1, 4
			// bytes in all; fields whose bit is clear stay 0.
			TemplateDictionary filter = new TemplateDictionary ();
			filter.format = format;

			if ((format & namesSet) == namesSet)
				filter.signedValue1 = AllocateMethod (stream, ref filter.isValid);

			if ((format & firstSession) == firstSession)
				filter.signedValue2 = AllocateMethod (stream, ref filter.isValid);

			if ((format & reasonCount) == reasonCount)
				filter.signedValue3 = AllocateMethod (stream, ref filter.isValid);

			if ((format & address) == address)
				filter.signedValue4 = AllocateMethod (stream, ref filter.isValid);

			if ((format & firstCategory) == firstCategory)
				filter.unsignedValue1 = DetachMethod (stream, ref filter.isValid);

			if ((format & captionCount) == captionCount)
				filter.unsignedValue2 = DetachMethod (stream, ref filter.isValid);

			if ((format & windowAvailable) == windowAvailable)
				filter.unsignedValue3 = DetachMethod (stream, ref filter.isValid);

			if ((format & generatorMap) == generatorMap)
				filter.unsignedValue4 = DetachMethod (stream, ref filter.isValid);

			return filter;
		} // endmethod QuoteAssistant
	} // endclass TemplateDictionary
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Dispatcher for records that point elsewhere with a 32-bit offset before the real data.
	/// </summary>
	internal class
// Class XmlFile
// Inherits from GroupDesigner
	XmlFile : GroupDesigner
	{
		public
			XmlFile()
		{
		}

		internal static
			GroupDesigner CheckDialog(Stream stream, LineToken lineToken, out ushort wrapperCount)
		{
			long startPosition = stream.Position;

			bool isValid = true;
			// The value that picks the reader is the second ushort, which is also handed back
			// through wrapperCount.
			ushort filterType = DetachMethod (stream, ref isValid);
			wrapperCount = DetachMethod (stream, ref isValid);
			uint addressOffset = EnableFile (stream, ref isValid);

			// The seek happens even when the offset is 0, in which case the chosen reader starts
			// at the record's own first byte.
			long newPosition = stream.Seek (startPosition + addressOffset, SeekOrigin.Begin);

			// Types 1 to 6 go to their readers, and only 5 and 6 get the lineToken. Type 7 and
			// unknown types give null, while type 8 throws NotSupportedException.
			switch (wrapperCount)
			{
			case 1:
				return DiskInfo.CheckDialog (stream);
			case 2:
				return ControlHelper.CheckDialog (stream);
			case 3:
				return PackageEditor.CheckDialog (stream);
			case 4:
				return StubLayout.CheckDialog (stream);
			case 5:
				return FunctionQueue.CheckDialog (stream, lineToken);
			case 6:
				return TemplateManager.CheckDialog (stream, lineToken);
			case 7:
				return null;
			case 8:
				throw new System.NotSupportedException ();
			default:
				return null;
			} // endswitch
		} // endmethod CheckDialog

		public override
			string ToString()
		{
			return ActivatorEditor.ConnectActivity (164206);
		} // endmethod ToString
	} // endclass XmlFile
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Reads an optional ContextToken and a list of StubSerializer records, each reached by its own
	/// offset.
	/// </summary>
	internal class
ToolboxEventArgs : OtfTable
	{
		private
			ContextToken valueFilter;
		private
			StubSerializer[] serializers;

		internal
			ToolboxEventArgs()
		{
		}

		internal
			ContextToken CheckAssistant
		{
			get { return valueFilter; }
			set { valueFilter = value; }
		}

		internal
			StubSerializer[] DeployDomain
		{
			get { return serializers; }
			set { serializers = value; }
		}

		internal static
			ToolboxEventArgs CheckDialog(Stream stream)
		{
			long startPosition = stream.Position;

			ToolboxEventArgs filter = new ToolboxEventArgs ();
			ushort addressOffset = DetachMethod (stream, ref filter.isValid);
			ushort arrayLength = DetachMethod (stream, ref filter.isValid);
			// All child offsets are read into lockList before any seek, because the seeks below
			// move the stream away from this inline array.
			ushort[] lockList = new ushort[arrayLength];
			ReduceImage (stream, lockList, ref filter.isValid);

			if (addressOffset > 0)
			{
				long newPosition = stream.Seek (startPosition + addressOffset, SeekOrigin.Begin);
				filter.valueFilter = ContextToken.CheckDialog (stream);
			} // endif

			filter.serializers = new StubSerializer[arrayLength];
			for (int i = 0; i < arrayLength; i++)
			{
				// Each offset is relative to startPosition. For example, start 100 with
				// lockList[i] = 12 seeks to byte 112.
				long newPosition = stream.Seek (startPosition + lockList[i], SeekOrigin.Begin);
				filter.serializers[i] = StubSerializer.CheckDialog (stream);
			} // endfor

			return filter;
		} // endmethod CheckDialog
	} // endclass ToolboxEventArgs
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Dispatcher for two mapping shapes that both answer ExtractAspect; rootVariable records which
	/// shape was read.
	/// </summary>
	internal class
// Class TextFileDictionary
// Inherits from OtfTable
	TextFileDictionary : OtfTable
	{
		protected
			ushort rootVariable;

		public
			TextFileDictionary()
		{
		}

		internal
			ushort SearchSymbol
		{
			get { return rootVariable; }
			set { rootVariable = value; }
		}

		internal static
			TextFileDictionary CheckDialog(Stream stream)
		{
			bool isValid = true;

			// Set the default/invalid value.
			TextFileDictionary filterOptions = null;

			// Unlike PageDictionary, this one does not rewind, so the subtype readers begin just
			// after the type value. Types other than 1 and 2 give null.
			ushort filterType = DetachMethod (stream, ref isValid);
			switch (filterType)
			{
			case 1:
				filterOptions = ControlSerializer.Deploy (stream);
				break;
			case 2:
				filterOptions = BitmapSet.DeleteFunction (stream);
				break;
			default:
				isValid = false;
				break;
			} // endswitch

			return filterOptions;
		} // endmethod CheckDialog

		internal virtual
			int ExtractAspect(int index)
		{
			return -1;
		} // endmethod ExtractAspect
	} // endclass TextFileDictionary
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;

	/// <summary>
	/// Maps a run of consecutive values, starting at startIndex, to entries of an array.
	/// </summary>
	internal class
// Class ControlSerializer
// Inherits from TextFileDictionary
	ControlSerializer : TextFileDictionary
	{
		private               ushort startIndex;
		private               ushort[] indexes;

		internal
			ControlSerializer()
		{
			this.rootVariable = 0x0001;
		}

		internal static
			ControlSerializer Deploy(Stream stream)
		{
			ControlSerializer filter = new ControlSerializer ();

			filter.startIndex = DetachMethod (stream, ref filter.isValid);
			ushort arrayLength = DetachMethod (stream, ref filter.isValid);

			// The array is allocated only when both header reads succeeded; otherwise indexes
			// stays null.
			if (filter.isValid)
			{
				filter.indexes = new ushort[arrayLength];
				ReduceImage (stream, filter.indexes, ref filter.isValid);
			} // endif

			return filter;
		} // endmethod Deploy

		internal override
			int ExtractAspect(int value)
		{
			// The value is turned into an array position by subtracting startIndex. For example,
			// startIndex 100 and indexes [3, 4]: value 101 gives 4, while 99 and 102 fall outside
			// and give -1.
			int index = value - startIndex;
			if (index >= 0 && index < indexes.Length)
				return indexes[index];

			return -1;
		} // endmethod ExtractAspect
	} // endclass ControlSerializer
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Maps values to results through a list of inclusive ranges, stored flat as start, end, result
	/// triples.
	/// </summary>
	internal class
// Class BitmapSet
// Inherits from TextFileDictionary
	BitmapSet : TextFileDictionary
	{
		private               ushort[] ranges; // Values of start/end/new index values.

		internal
			BitmapSet()
		{
			this.rootVariable = 0x0002;
		}

		internal static
			BitmapSet DeleteFunction(Stream stream)
		{
			BitmapSet filterOptions = new BitmapSet ();

			ushort arrayLength = DetachMethod (stream, ref filterOptions.isValid);

			if (filterOptions.isValid)
			{
				// Three ushorts are read per range.
				filterOptions.ranges = new ushort[arrayLength * 3];
				ReduceImage (stream, filterOptions.ranges, ref filterOptions.isValid);
			} // endif

			return filterOptions;
		} // endmethod DeleteFunction

		internal override
			int ExtractAspect(int value)
		{
			// Get start/end/new index values from first available pair.
			for (int i = 0; i < ranges.Length; i += 3)
			{
				// Every value in a matching range gets the same result, and the first matching
				// triple wins. For example, with the triple (5, 9, 2), value 7 gives 2 and value
				// 10 gives -1 if no later range holds it.
				if (ranges[i] <= value && value <= ranges[i + 1])
					return ranges[i + 2];
			} // endfor

			return -1;
		} // endmethod ExtractAspect
	} // endclass BitmapSet
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	using System;
	using System.IO;
	using System.Collections.Generic;

	/// <summary>
	/// Wraps a value-to-index dictionary built from a list of values or from ranges. Lookups return
	/// -1 or false for values that are absent.
	/// </summary>
	internal class
// Class ContextToken
// Inherits from OtfTable
	ContextToken : OtfTable
	{
		private                  Dictionary<int, int> valueIndexes;

		internal
			ContextToken()
		{
			valueIndexes = new Dictionary<int, int> ();
		}

		/// <summary>
		/// Maps values[i] to i for the first count entries. A repeated value keeps its last index,
		/// since the indexer overwrites.
		/// </summary>
		internal
			ContextToken(int[] values, int count) : this()
		{
			for (int i = 0; i < count; i++)
			{
				valueIndexes[values[i]] = i;
			} // endfor
		}

		internal static
			ContextToken CheckDialog(Stream stream)
		{
			bool isValid = true;
			ContextToken filterOptions = new ContextToken ();

			ushort filterType = DetachMethod (stream, ref isValid);
			ushort totalCount = DetachMethod (stream, ref isValid);

			int arrayLength = 0;

			// Type 1 stores a plain list of values; type 2 stores start, end, first-index triples.
			// Other types leave arrayLength at 0, so no data is read and the dictionary stays
			// empty.
			switch (filterType)
			{
			case 1:
				arrayLength = totalCount;
				break;
			case 2:
				arrayLength = totalCount * 3;
				break;
			default:
				isValid = false;
				break;
			} // endswitch

			if (arrayLength != 0)
			{
				ushort[] lockList = new ushort[arrayLength];
				ReduceImage (stream, lockList, ref isValid);

				switch (filterType)
				{
				case 1:
					for (int i = 0; i < lockList.Length; i++)
					{
						// A value's index is its position in the list; for a value listed twice,
						// the later position wins.
						filterOptions.valueIndexes[lockList[i]] = i;
					} // endfor
					break;
				case 2:
					// Count comes in multiples of three.
					// Glyph values are 16-bit, so the ranges never cover more than
					// ushort.MaxValue + 1 entries in total.
					int expandedCount = 0;
					// Each range gives consecutive indexes starting from its third value. For
					// example, (10, 12, 5) maps 10→5, 11→6 and 12→7. A range whose start exceeds
					// its end adds nothing, and later ranges overwrite overlapping keys.
					for (int i = 0; i < lockList.Length && expandedCount <= ushort.MaxValue; i += 3)
					{
						ushort start = lockList[i];
						int end = lockList[i + 1];
						int newIndex = lockList[i + 2];

						// expandedCount caps the total number of entries at ushort.MaxValue + 1
						// across all ranges, so the expansion stays bounded even for a huge range.
						for (int j = start; j <= end && expandedCount <= ushort.MaxValue; j++, expandedCount++)
						{
							filterOptions.valueIndexes[j] = newIndex++;
						} // endfor
					} // endfor

					break;
				} // endswitch
			} // endif

			return filterOptions;
		} // endmethod CheckDialog

		internal
			int LoadServer(int value)
		{
			// Returns the stored index, or -1 when the value is absent.
			if (valueIndexes.ContainsKey (value))
			{
				return valueIndexes[value];
			} // endif

			return -1;
		} // endmethod LoadServer

		internal
			bool EnableTreeNode(int value)
		{
			return valueIndexes.ContainsKey (value);
		} // endmethod EnableTreeNode

		internal
			void ExitPane(int value)
		{
			// Removing a value that is absent has no effect.
			bool removed = valueIndexes.Remove (value);
		} // endmethod ExitPane
	} // endclass ContextToken
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Replaces selected values with blocks of values: a ContextToken picks which values are
	/// covered, and its index selects the block.
	/// </summary>
	internal class
// Class PackageEditor
// Inherits from GroupDesigner
	PackageEditor : GroupDesigner
	{
		private                          ushort filterStatus;
		private                          ushort valueFilterOffset;
		private               ContextToken valueFilter;
		private                              ushort[][] blocks;

		public
			PackageEditor()
		{
		}

		internal
			ushort SearchSymbol
		{
			get { return filterStatus; }
			set { filterStatus = value; }
		}

		internal
			ushort OrderOutline
		{
			get { return valueFilterOffset; }
			set { valueFilterOffset = value; }
		}

		internal
			ContextToken CheckAssistant
		{
			get { return valueFilter; }
			set { valueFilter = value; }
		}

		internal
			ushort[][] DisconnectOutline
		{
			get { return blocks; }
			set { blocks = value; }
		}

		internal override
			bool EnableTreeNode(int value)
		{
			// Needs valueFilter to be set, which happens only when valueFilterOffset was nonzero.
			return valueFilter.LoadServer (value) != -1;
		} // endmethod EnableTreeNode

		internal static
			PackageEditor CheckDialog(Stream stream)
		{
			long startPosition = stream.Position;

			PackageEditor filter = new PackageEditor ();

			// Read the filter status byte.
			filter.filterStatus = DetachMethod (stream, ref filter.isValid);
			// Read the value filter offset.
			filter.valueFilterOffset = DetachMethod (stream, ref filter.isValid);
			// Read the blocks count.
			ushort itemCount = DetachMethod (stream, ref filter.isValid);
			ushort[] lockList = new ushort[itemCount];
			// As in ToolboxEventArgs, the block offsets are read before any seek moves the stream.
			ReduceImage (stream, lockList, ref filter.isValid);

			if (filter.valueFilterOffset > 0)
			{
				long newPosition = stream.Seek (startPosition + filter.valueFilterOffset, SeekOrigin.Begin);
				filter.valueFilter = ContextToken.CheckDialog (stream);
			} // endif

			filter.blocks = new ushort[itemCount][];
			// Read the blocks.
			for (int i = 0; i < itemCount; i++)
			{
				// Each block sits at startPosition plus its offset and starts with its own length,
				// followed by that many ushorts.
				long newPosition = stream.Seek (startPosition + lockList[i], SeekOrigin.Begin);

				// Read the length of the block.
				ushort blockCount = DetachMethod (stream, ref filter.isValid);

				// Read the block filter array.
				filter.blocks[i] = new ushort[blockCount];
				ReduceImage (stream, filter.blocks[i], ref filter.isValid);
			} // endfor

			return filter;
		} // endmethod CheckDialog

		internal override
			ushort[] AttachConnection(params ushort[] values)
		{
			// Each covered value expands into its block, and the others pass through. For example,
			// with values [7, 9], 7 mapped to index 0 and blocks[0] = [20, 21], the result is [20,
			// 21, 9].
			List<ushort> buffer = new List<ushort> (values.Length);

			if (valueFilter != null)
			{
				for (int i = 0; i < values.Length; i++)
				{
					int valueIndex = valueFilter.LoadServer (values[i]);
					// An index outside the blocks array is treated like an uncovered value and
					// kept.
					if (valueIndex >= 0 && valueIndex < blocks.Length)
					{
						buffer.AddRange (blocks[valueIndex]);
					}
					else
					{
						buffer.Add (values[i]);
					} // endif
				} // endfor

				values = buffer.ToArray ();
			} // endif

			// With no valueFilter, the caller's own array is returned unchanged.
			return values;
		} // endmethod AttachConnection

		public override
			string ToString()
		{
			return ActivatorEditor.ConnectActivity (164265);
		} // endmethod ToString
	} // endclass PackageEditor
} // endnamespace MivaFen.Win

namespace MivaFen.Win
{
	/// <summary>
	/// Dispatcher for three record types that share a type value and a LineToken handed in by the
	/// caller.
	/// </summary>
	internal class
// Class TemplateManager
// Inherits from GroupDesigner
	TemplateManager : GroupDesigner
	{
		protected       ushort rootVariable;
		private               LineToken lineToken;

		public
			TemplateManager()
		{
		}

		internal
			ushort SearchSymbol
		{
			get { return rootVariable; }
			set { rootVariable = value; }
		}

		protected
			LineToken DeleteTeltanex
		{
			get { return lineToken; }
			set { lineToken = value; }
		}

		internal static
			TemplateManager CheckDialog(Stream stream, LineToken token)
		{
			long startPosition = stream.Position;

			TemplateManager filterOptions = null;
			bool isValid = true;
			// Reads FilterType from the stream.
			ushort filterType = DetachMethod (stream, ref isValid);
			if (isValid)
			{
				// Move back two bytes.
				long newPosition = stream.Seek (-2, SeekOrigin.Current);

				// Parses the Filter object based on FilterType.
				switch (filterType)
				{
				case 1:
					filterOptions = ControlStack.Deploy (stream);
					break;
				case 2:
					filterOptions = SolutionCollection.DeleteFunction (stream);
					break;
				case 3:
					filterOptions = AssistantDictionary.InsertActivator (stream);
					break;
				default:
					break;
				} // endswitch
			} // endif

			// These are assigned after the reader returns, so rootVariable always holds the
			// dispatched type, whatever the reader set. A null result gets neither value.
			if (filterOptions != null)
			{
				filterOptions.lineToken = token;
				filterOptions.rootVariable = filterType;
			} // endif

			return filterOptions;
		} // endmethod CheckDialog

		internal override
			ushort[] AttachConnection(params ushort[] values)
		{
			// This base returns null.
			return null;
		} // endmethod AttachConnection

		public override
			string ToString()
		{
			return ActivatorEditor.ConnectActivity (164298);
		} // endmethod ToString
	} // endclass TemplateManager
} // endnamespace MivaFen.Win
