/*
 * Holds character-to-glyph entries in two parallel slots and replays them against font tables.
 * m_char2Unicode lists the entries for each slot, and m_unicode2Char splits each list into
 * consecutive groups by cumulative m_endRange. m_encodingLookup is a sorted list of encoding
 * records, found by binary search through a reused key object. UpdateTemplate walks the groups of
 * one slot and loads each entry into a single ResourceResolver. It then calls DisposeSymbol, which
 * scans the table directory forwards or backwards and passes matching records to the chosen
 * platform table.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class XmlFileService
	{
		internal const int LimitLow = 8;
		internal const int LimitHigh = 255;

		/// <summary>
		/// Sized 2, like every other per-slot array here.
		/// </summary>
		internal uint[] m_offsetBase;
		internal bool[] m_isInstantiated;
		internal List<ToolboxSet> m_encodingLookup;
		internal List<PartitionService>[] m_char2Unicode;
		private List<ActivityManager>[] m_unicode2Char;
		/// <summary>
		/// A single probe: each lookup overwrites its m_charToGid before BinarySearch, and the same
		/// object also acts as the comparer.
		/// </summary>
		private ToolboxSet m_charCtrlID;
		private int m_lineInfo;


		internal XmlFileService()
		{
			m_offsetBase = new uint[2];
			m_isInstantiated = new bool[2];
			m_char2Unicode = new List<PartitionService>[] { new List<PartitionService>(), new List<PartitionService>() };
			m_unicode2Char = new List<ActivityManager>[] { new List<ActivityManager>(), new List<ActivityManager>() };
			m_encodingLookup = new List<ToolboxSet>();
			m_charCtrlID = new ToolboxSet();
		}

		internal List<ActivityManager>[] FindComponent
		{
			get { return m_unicode2Char; }
		}

		internal int ReduceGroup
		{
			get { return m_lineInfo; }
			set { m_lineInfo = value; }
		}

		/// <summary>
		/// Returns the record's m_platformID and puts its m_encodingID into the out parameter; on a
		/// miss both are 0.
		/// </summary>
		internal int BatchBuildDatabase(EditorLayout charToGid, out int platformID)
		{
			m_charCtrlID.m_charToGid = charToGid;
			// BinarySearch needs m_encodingLookup kept sorted by m_charToGid; a negative index
			// means there is no record.
			int index = m_encodingLookup.BinarySearch(m_charCtrlID, m_charCtrlID);

			ToolboxSet encodingCtrl = (index >= 0 ? m_encodingLookup[index] : null);

			platformID = (encodingCtrl != null ? encodingCtrl.m_encodingID : 0);

			if (encodingCtrl == null)
				return 0;

			return encodingCtrl.m_platformID;
		}

		internal bool OpenRegistry(EditorLayout charToGid)
		{
			m_charCtrlID.m_charToGid = charToGid;
			int index = m_encodingLookup.BinarySearch(m_charCtrlID, m_charCtrlID);

			ToolboxSet encodingCtrl = (index >= 0 ? m_encodingLookup[index] : null);

			if (encodingCtrl == null)
				return false;

			return encodingCtrl.m_symbolFont;
		}

		internal int DisconnectFile(EditorLayout charToGid)
		{
			m_charCtrlID.m_charToGid = charToGid;
			int index = m_encodingLookup.BinarySearch(m_charCtrlID, m_charCtrlID);

			ToolboxSet encodingCtrl = (index >= 0 ? m_encodingLookup[index] : null);

			if (encodingCtrl == null)
				return 0;

			return encodingCtrl.m_subTableOffset;
		}

		internal uint AllocatePartition(uint i_char, EditorLayout charToGid)
		{
			m_charCtrlID.m_charToGid = charToGid;
			int index = m_encodingLookup.BinarySearch(m_charCtrlID, m_charCtrlID);

			ToolboxSet encodingCtrl = (index >= 0 ? m_encodingLookup[index] : null);

			// A miss returns 0xFFFF. A found record indexes m_hasSubTable directly, so i_char must
			// be below its length, which is 2 for records made by the default constructor.
			if (encodingCtrl == null)
				return 0xFFFF;

			return encodingCtrl.m_hasSubTable[i_char];
		}

		internal uint OrderEditor(uint uniCode, EditorLayout charToGid)
		{
			m_charCtrlID.m_charToGid = charToGid;
			int index = m_encodingLookup.BinarySearch(m_charCtrlID, m_charCtrlID);

			ToolboxSet encodingCtrl = (index >= 0 ? m_encodingLookup[index] : null);

			// A miss returns uint.MaxValue rather than an array value.
			if (encodingCtrl == null)
				return uint.MaxValue;

			return encodingCtrl.m_hasKern[uniCode];
		}

		/// <summary>
		/// Example: with group ends [3,5] and 8 entries, index 0 gives entries 0-2 and index 1
		/// gives 3-4. Index 2 equals Count and gives the trailing 5-7, while index 3 gives an empty
		/// list.
		/// </summary>
		internal List<PartitionService> IncreaseSelection(uint postScriptIndex, uint index)
		{
			if (index > m_unicode2Char[postScriptIndex].Count)
				return new List<PartitionService>();

			uint startRange = (index == 0 ? 0 : m_unicode2Char[postScriptIndex][(int)index - 1].m_endRange);

			uint endRange = (index >= m_unicode2Char[postScriptIndex].Count ? (uint)m_char2Unicode[postScriptIndex].Count : m_unicode2Char[postScriptIndex][(int)index].m_endRange);

			return m_char2Unicode[postScriptIndex].GetRange((int)startRange, (int)(endRange - startRange));
		}

		internal void ConnectMemory(uint postScriptIndex, HashSet<uint> glyphsToAdd)
		{
			int o = 0;
			// The set keeps one copy of each glyph id, and each ushort widens to uint.
			while (o < m_char2Unicode[postScriptIndex].Count)
			{
				glyphsToAdd.Add(m_char2Unicode[postScriptIndex][o].m_charToGid);

				++o;
			}
		}

		/// <summary>
		/// Scans forwards from the directory's current EnableTemplate. A record is passed to
		/// RegisterClient only after three checks pass: the platform table accepts its tag, its
		/// flags overlap the reader's AttachStream mask, and OrderTemplate succeeds. Any record
		/// that is not accepted gets PrintOptions, and one success is enough to return true.
		/// </summary>
		internal static bool ChangePlugin(ResourceResolver fontFileReader, MemoryInvoker glyphsTable)
		{
			bool found = false;

			ConfigCollection tableDirReader = fontFileReader.DisposeSymbol;

			while (tableDirReader.EnableTemplate < tableDirReader.SortControl)
			{
				bool i_fnt_ok = false;

				OutlineDesigner tableRecord = tableDirReader.QuoteDeployment();

				if (glyphsTable.OrderDockingPane(tableRecord.AllocatePartition)
					&& (tableRecord.IncreaseSelection & fontFileReader.AttachStream) != 0
					&& fontFileReader.OrderTemplate(tableRecord, fontFileReader.SortControl))
					i_fnt_ok = glyphsTable.RegisterClient(fontFileReader);

				if (i_fnt_ok)
					found = true;
				else
					tableDirReader.PrintOptions();
			}

			return found;
		}
		/// <summary>
		/// Walks backwards from EnableTemplate to 0 and ORs every RegisterClient result. The
		/// do-while runs the body once before the test, so the caller must start at 0 or above.
		/// </summary>
		internal static bool EditDatabase(ResourceResolver fontFileReader, MemoryInvoker glyphsTable)
		{
			bool found = false;

			ConfigCollection tableDirReader = fontFileReader.DisposeSymbol;

			do
			{
				OutlineDesigner tableRecord = tableDirReader.QuoteDeployment();

				if (glyphsTable.DisconnectMemory.EnableTreeNode(tableRecord.AllocatePartition)
					&& (tableRecord.IncreaseSelection & fontFileReader.AttachStream) != 0
					&& fontFileReader.OrderTemplate(tableRecord, fontFileReader.SortControl))
					found |= glyphsTable.RegisterClient(fontFileReader);

				--tableDirReader.EnableTemplate;

			} while (tableDirReader.EnableTemplate >= 0);

			return found;
		}

		internal static bool DisposeSymbol(ResourceResolver fontFileReader, VectorCollection carousel, MemoryInvoker glyphsTable)
		{
			ConfigCollection tableDirReader = fontFileReader.DisposeSymbol;

			// An empty directory or a zero flag mask returns false without touching the table.
			if (tableDirReader.SortControl == 0 || fontFileReader.AttachStream == 0)
				return false;

			bool found = false;

			fontFileReader.AllocateAssistant(glyphsTable.DisconnectMemory.GenerateMethod());

			// ToggleMemory picks the direction: false scans forwards from 0, and true scans
			// backwards from the last record.
			if (!glyphsTable.DisconnectMemory.ToggleMemory())
			{
				// ToggleStream and EnableDevice bracket the forward scan only when the carousel's
				// DisconnectMemory is false.
				if (!carousel.DisconnectMemory)
					tableDirReader.ToggleStream();

				tableDirReader.EnableTemplate = 0;
				found = ChangePlugin(fontFileReader, glyphsTable);

				if (!carousel.DisconnectMemory)
					tableDirReader.EnableDevice();
			}
			else
			{
				tableDirReader.EnableTemplate = tableDirReader.SortControl - 1;
				found = EditDatabase(fontFileReader, glyphsTable);
			}

			return found;
		}

		internal void UpdateTemplate(VectorCollection carousel, ControlType plan, OtfFont font, ConfigCollection buffer)
		{
			int i_fnt = carousel.GenerateToolbar;
			// j is shared across groups, so each group handles the entries from the previous
			// group's m_endRange up to its own. Only entries below the last group's end are
			// visited.
			int j = 0;

			ResourceResolver i_fnt_ok = new ResourceResolver(i_fnt, font, buffer, carousel);
			// One resolver is reused, and each entry's fields overwrite the previous entry's
			// state.
			i_fnt_ok.CleanDialog(new ResourceResolver.WindowHelper(carousel));

			int i = 0;
			while (i < m_unicode2Char[i_fnt].Count)
			{
				ActivityManager i_fnt_ko = m_unicode2Char[i_fnt][i];

				while (j < i_fnt_ko.m_endRange)
				{
					PartitionService direntry = m_char2Unicode[i_fnt][j];
					int tag = direntry.m_charToGid;
					// The platform table is chosen per entry by its glyph id.
					MemoryInvoker cmapPlatformTable = carousel.SelectSolution(tag);

					i_fnt_ok.InsertComponent(tag);
					i_fnt_ok.GenerateSelection(direntry.m_provideEV, false);
					i_fnt_ok.SearchMenu(direntry.m_encString, false);
					i_fnt_ok.DeployEmulator(direntry.m_toUnicode, false);
					i_fnt_ok.DisconnectPartition = direntry.m_collides;
					i_fnt_ok.DeleteOptions(direntry.m_detailedCheck, false);
					DisposeSymbol(i_fnt_ok, carousel, cmapPlatformTable);

					++j;
				}
				// This runs after all of a group's entries are done, and only when the group has a
				// ConnectionSettings.
				if (i_fnt_ko.m_toUnicode != null)
					i_fnt_ko.m_toUnicode.RegisterClient(plan, font, buffer);

				++i;
			}
		}

		internal void FindSolution(ControlType plan, OtfFont font, ConfigCollection buffer)
		{
			// The carousel is built from font.SortSolution, and GenerateToolbar on it selects
			// which slot UpdateTemplate walks.
			FunctionSet charCarousel = new FunctionSet(font.SortSolution);
			UpdateTemplate(charCarousel, plan, font, buffer);
		}

		internal void RemoveAssistant(ControlType plan, OtfFont font, ConfigCollection buffer)
		{
			// Same as FindSolution, but the carousel is built from font.AttachStream.
			PluginInvoker glyphCarousel = new PluginInvoker(font.AttachStream);
			UpdateTemplate(glyphCarousel, plan, font, buffer);
		}

		internal class ToolboxSet
			: IComparer<ToolboxSet>
		{
			internal EditorLayout m_charToGid;
			internal uint[] m_hasSubTable;
			internal uint[] m_hasKern;
			internal int m_encodingID;
			internal int m_platformID;
			internal int m_subTableOffset;
			internal bool m_symbolFont;
			internal bool m_surrogate;
			internal bool m_hasEncoding;
			internal bool m_isEncoding;
			internal bool m_missingCheck;


			internal ToolboxSet()
			{
				m_hasSubTable = new uint[2];
				m_hasKern = new uint[2];
			}
			/// <summary>
			/// This constructor leaves m_hasSubTable and m_hasKern null, so AllocatePartition and
			/// OrderEditor would fail on such a record.
			/// </summary>
			internal ToolboxSet(EditorLayout charToGid)
			{
				m_charToGid = charToGid;
			}

			/// <summary>
			/// Orders records by m_charToGid through EditorLayout's comparison operators; this is
			/// the order BinarySearch relies on.
			/// </summary>
			public int Compare(ToolboxSet x, ToolboxSet y)
			{
				if (x.m_charToGid < y.m_charToGid)
					return -1;
				if (x.m_charToGid > y.m_charToGid)
					return 1;
				return 0;
			}
		}

		internal class PartitionService
			: IComparer<PartitionService>
		{
			internal ushort m_charToGid;
			internal bool m_toUnicode;
			internal bool m_encString;
			internal bool m_collides;
			internal bool m_detailedCheck;
			internal int m_provideEV;
			internal EditorLayout m_toUnicors;

			public PartitionService()
			{
			}

			public int Compare(PartitionService x, PartitionService y)
			{
				if (x.m_charToGid < y.m_charToGid)
					return -1;
				if (x.m_charToGid > y.m_charToGid)
					return 1;
				return 0;
			}
		}

		internal class ActivityManager
		{
			/// <summary>
			/// This is the exclusive end index of the group in the matching m_char2Unicode list,
			/// counted from the start of that list.
			/// </summary>
			internal uint m_endRange;
			internal ConnectionSettings m_toUnicode;

			public ActivityManager()
			{
			}
		}
	}
}
