/*
 * Maps character codes to integer values, which the methods call groups, through a table of code
 * ranges. Instances come from one of three Create overloads: a table mapping every code 0..65535
 * to itself, a table parsed from a tokenized stream, or a table picked by name. Builders add
 * ranges with AddRange and must then call Sort, which orders and merges the ranges and may move
 * values that are not consecutive into EntryValues. GetGroup and GetGroupSequence binary-search
 * EntryRanges and fall back to Parent. GetCodeLength separately uses the Entries list to decide
 * how many leading bytes make up one code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
internal partial class PageDictionary
{
	#region Fields
	private string m_Version;
	/// <summary>
	/// Lookup fallback: GetGroup and GetGroupSequence defer to this dictionary when no local range
	/// holds the code.
	/// </summary>
	private PageDictionary m_Parent;
	private bool m_IsContainer;
	/// <summary>
	/// Codespace entries; GetCodeLength matches a code against them by byte length and by the
	/// bounds QuoteSolution..ExtractDisk.
	/// </summary>
	private List<LineCollection> m_Entries;
	/// <summary>
	/// Range records searched by binary search, so they must be in the order Sort leaves them
	/// before any lookup.
	/// </summary>
	private List<ActionProvider> m_EntryRanges;
	/// <summary>
	/// Side table of values for ranges whose kind is containerCache or cancelEnabled; those ranges
	/// store an index into this list rather than a value.
	/// </summary>
	private List<ushort> m_EntryValues;
	#endregion Fields

	#region Constructor
	internal PageDictionary() 
	{
		m_Entries = new List<LineCollection>();
		m_EntryRanges = new List<ActionProvider>();
		m_EntryValues = new List<ushort>();
	}
	#endregion Constructor

	#region Properties
	internal string Version
	{
		get { return m_Version; }
		set { m_Version = value; }
	}

	internal PageDictionary Parent
	{
		get { return m_Parent; }
		set { m_Parent = value; }
	}

	internal bool IsContainer
	{
		get { return m_IsContainer; }
		set { m_IsContainer = value; }
	}

	internal List<LineCollection> Entries
	{
		get { return m_Entries; }
	}

	internal List<ActionProvider> EntryRanges
	{
		get { return m_EntryRanges; }
	}

	internal List<ushort> EntryValues
	{
		get { return m_EntryValues; }
	}
	#endregion Properties

	#region Methods
	/// <summary>
	/// Appends a value to the side table, returning false without adding it once the table holds
	/// 65536 entries, so every index still fits in the ushort NavigateRegistry.
	/// </summary>
	private bool ValueFound(ushort entryValue)
	{
		if (m_EntryValues.Count >= 64 * 1024)
		{
			return false;
		}

		m_EntryValues.Add(entryValue);
		return true;
	}

	internal void AddRange(ushort start, ushort end, NodeDictionary nodeKind, ushort entryValue)
	{
		if (start > end)
		{
			return;
		}

		// Limits one record to a span of 16383, the same cap Sort applies when it merges records.
		ushort maxGap = 16384 - 1;

		// Wide spans are split recursively, and each later piece's value is moved on by the same
		// amount as its start. For example, 0..65535 gives pieces starting at 0, 16383, 32766,
		// 49149 and 65532. The cast cannot overflow because start + maxGap is below end.
		if (end - start > maxGap)
		{
			AddRange(start, (ushort)(start + maxGap), nodeKind, entryValue);          
			AddRange((ushort)(start + maxGap), end, nodeKind, (ushort)(entryValue + maxGap));
			return;
		}

		ActionProvider entryRange = new ActionProvider();

		entryRange.QuoteSolution = start;
		// Stores the span as end minus start, so a single code has ExtractDisk 0.
		entryRange.ExtractDisk = (ushort)(end - start);
		entryRange.RebuildToolbar = nodeKind;
		entryRange.NavigateRegistry = entryValue;

		m_EntryRanges.Add(entryRange);
	}

	/// <summary>
	/// Picks the kind from the width: a single code becomes versionCache and anything wider becomes
	/// rootContainer.
	/// </summary>
	internal void AddRange(ushort start, ushort end, ushort entryValue)
	{
		AddRange(start, end, (end - start == 0) ? NodeDictionary.versionCache : NodeDictionary.rootContainer, entryValue);
	}

	internal void Sort()
	{
		if (m_EntryRanges.Count <= 1)
		{
			return;
		}

		// The in-place merge below assumes the comparer has put adjacent codes next to each other.
		m_EntryRanges.Sort(ActionProvider.RemoveStream);

		// index is the write position of the compacted list and nextIndex is the record being
		// read. A record that is not merged is copied to ++index.
		int index = 0;
		ActionProvider current = m_EntryRanges[index];

		int nextIndex = 1;
		ActionProvider next = m_EntryRanges[nextIndex];

		while (nextIndex < m_EntryRanges.Count)
		{
			next = m_EntryRanges[nextIndex];

			// cancelEnabled records are never merged with a neighbour.
			if (next.RebuildToolbar == NodeDictionary.cancelEnabled)
			{
				m_EntryRanges[++index] = m_EntryRanges[nextIndex];
			}
			else if (m_EntryRanges[index].EnableMenu + 1 == m_EntryRanges[nextIndex].QuoteSolution)
			{			
				// Checks that the codes are contiguous and that the values continue too. For
				// example, current 10..10 with value 100 (EnableMenu 10) followed by 11 with value
				// 101 gives 0 + 100 + 1 == 101, and the two collapse into one rootContainer record
				// 10..11.
				if (m_EntryRanges[index].EnableMenu - m_EntryRanges[index].QuoteSolution + m_EntryRanges[index].NavigateRegistry + 1 == m_EntryRanges[nextIndex].NavigateRegistry)
				{
					if ((m_EntryRanges[index].RebuildToolbar == NodeDictionary.versionCache || m_EntryRanges[index].RebuildToolbar == NodeDictionary.rootContainer) && m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution <= (ushort)(16384 - 1))
					{
						m_EntryRanges[index].RebuildToolbar = NodeDictionary.rootContainer;
						m_EntryRanges[index].ExtractDisk = (ushort)(m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution);
					}
					else if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.containerCache && m_EntryRanges[nextIndex].RebuildToolbar == NodeDictionary.versionCache && m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution <= (ushort)(16384 - 1))
					{
						if (ValueFound(m_EntryRanges[nextIndex].NavigateRegistry))
						{						
							m_EntryRanges[index].ExtractDisk = (ushort)(m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution);
						}
						else
						{
							m_EntryRanges[++index] = m_EntryRanges[nextIndex];
						}
					}
					else if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.containerCache && m_EntryRanges[nextIndex].RebuildToolbar == NodeDictionary.rootContainer)
					{
						m_EntryRanges[++index] = m_EntryRanges[nextIndex];
					}
					else
					{
						m_EntryRanges[++index] = m_EntryRanges[nextIndex];
					}
				}
				else
				{
					// Two contiguous single codes whose values are not consecutive become one
					// containerCache record. Both values are pushed to EntryValues and the record
					// points at the first of them, Count - 2.
					if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.versionCache && m_EntryRanges[nextIndex].RebuildToolbar == NodeDictionary.versionCache)
					{
						bool boolean1 = ValueFound(m_EntryRanges[index].NavigateRegistry);

						boolean1 &= ValueFound(m_EntryRanges[nextIndex].NavigateRegistry);

						if (boolean1)
						{
							m_EntryRanges[index].RebuildToolbar = NodeDictionary.containerCache;
							m_EntryRanges[index].ExtractDisk = (ushort)(m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution);
							m_EntryRanges[index].NavigateRegistry = (ushort)(m_EntryValues.Count - 2);
						}
						else
						{
							m_EntryRanges[++index] = m_EntryRanges[nextIndex];
						}
					}
					else if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.containerCache && m_EntryRanges[nextIndex].RebuildToolbar == NodeDictionary.versionCache && m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution <= (ushort)(16384 - 1))
					{
						if (ValueFound(m_EntryRanges[nextIndex].NavigateRegistry))
						{
							m_EntryRanges[index].ExtractDisk = (ushort)(m_EntryRanges[nextIndex].EnableMenu - m_EntryRanges[index].QuoteSolution);
						}
						else
						{
							m_EntryRanges[++index] = m_EntryRanges[nextIndex];
						}
					}
					else
					{
						m_EntryRanges[++index] = m_EntryRanges[nextIndex];
					}
				}
			}
			else
			{
				m_EntryRanges[++index] = m_EntryRanges[nextIndex];
			}

			nextIndex++;
		}
	}

	/// <summary>
	/// Builds a big-endian code one byte at a time, at most four bytes. After each byte it returns
	/// the first codespace entry whose byte length equals the bytes read so far and whose bounds
	/// hold the value. For example, bytes 81 40 match a 2-byte entry 8140..9FFC with byteCount 2
	/// unless a 1-byte entry already holds 81.
	/// </summary>
	internal int GetCodeLength(byte[] buffer, int offset, out int byteCount)
	{
		int value = 0;

		int length = Math.Min(buffer.Length - offset, 4);

		for (int i = 0; i < length; i++)
		{
			value = (value << 8) | buffer[i + offset];

			for (int j = 0; j < m_Entries.Count; j++)
			{
				if (m_Entries[j].OrderMenuItem == i + 1)
				{
					if (value >= m_Entries[j].QuoteSolution)
					{
						if (value <= m_Entries[j].ExtractDisk)
						{
							byteCount = i + 1;
							return value;
						}
					}
				}
			}
		}

		// When no codespace matches, the caller is told to consume one byte, and the code is
		// reported as 0.
		byteCount = 1;
		return 0;
	}

	/// <summary>
	/// Binary search over EntryRanges, using QuoteSolution as the low end and EnableMenu as the
	/// high end of each record. A plain range maps the code linearly: start 0x20 with value 1 sends
	/// 0x41 to 0x41 - 0x20 + 1 = 34. A containerCache record reads the value at that offset from
	/// EntryValues, and a cancelEnabled record gives -1.
	/// </summary>
	internal int GetGroup(int entryValue)
	{
		int min = 0;
		int max = m_EntryRanges.Count - 1;
		int index;

		while (min <= max)
		{
			index = (min + max) >> 1;

			if (entryValue < m_EntryRanges[index].QuoteSolution)
			{
				max = index - 1;
			}
			else if (entryValue > m_EntryRanges[index].EnableMenu)
			{
				min = index + 1;
			}
			else
			{
				int entryValueOffset = entryValue - m_EntryRanges[index].QuoteSolution + m_EntryRanges[index].NavigateRegistry;

				if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.containerCache)
				{
					return m_EntryValues[entryValueOffset];
				}
				else if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.cancelEnabled)
				{
					return -1;
				}
				else
				{
					return entryValueOffset;
				}
			}
		}

		if (m_Parent != null)
		{
			return m_Parent.GetGroup(entryValue);
		}

		return -1;
	}

	/// <summary>
	/// Same search as GetGroup, but it writes the result into entryValues and returns how many
	/// values it wrote. The caller's array must be large enough; a miss with no Parent returns 0.
	/// </summary>
	internal int GetGroupSequence(int entryValue, int[] entryValues)
	{
		int min = 0;
		int max = m_EntryRanges.Count - 1;
		int index;

		while (min <= max)
		{
			index = (min + max) >> 1;

			if (entryValue < m_EntryRanges[index].QuoteSolution)
			{
				max = index - 1;
			}
			else if (entryValue > m_EntryRanges[index].EnableMenu)
			{
				min = index + 1;
			}
			else
			{
				int entryValueOffset = entryValue - m_EntryRanges[index].QuoteSolution + m_EntryRanges[index].NavigateRegistry;

				if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.containerCache) // single entryValue
				{
					entryValues[0] = m_EntryValues[entryValueOffset];
					return 1;
				}
				else if (m_EntryRanges[index].RebuildToolbar == NodeDictionary.cancelEnabled) // multiple entryValues
				{
					// For this kind, EntryValues at NavigateRegistry holds a count, followed by
					// that many values. The code's own offset within the range is not used.
					int entryValueOffsetStart = m_EntryRanges[index].NavigateRegistry;
					
					for (int i = 0; i < m_EntryValues[entryValueOffsetStart]; i++)
					{
						entryValues[i] = m_EntryValues[entryValueOffsetStart + i + 1];
					}

					return m_EntryValues[entryValueOffsetStart];
				}
				else
				{
					entryValues[0] = entryValueOffset;
					return 1;
				}
			}
		}

		if (m_Parent != null)
		{
			return m_Parent.GetGroupSequence(entryValue, entryValues);
		}

		return 0;
	}

	/// <summary>
	/// Builds a table covering codes 0..65535 in which every code maps to itself. wModeValue goes
	/// in the first LineCollection argument, where the stream parser passes a token's byte length.
	/// identityH picks the second half of Version and sets IsContainer.
	/// </summary>
	internal static PageDictionary Create(bool identityH, int wModeValue)
	{
		PageDictionary pageDictionary = new PageDictionary();

		pageDictionary.Version = TemplateDesigner.OpenNode(144) + ((!identityH) ? TemplateDesigner.OpenNode(163) : TemplateDesigner.OpenNode(166));
		pageDictionary.IsContainer = identityH;

		pageDictionary.Entries.Add(new LineCollection((ushort)wModeValue, 0, 65535));
		pageDictionary.AddRange(0, 65535, 0);
		pageDictionary.Sort();
		
		return pageDictionary;
	}

	internal static PageDictionary Create(PdfCosStream pdfCosStreamCmap)
	{
		PageDictionary pageDictionary = new PageDictionary();
		pageDictionary.IsContainer = true;

		byte[] buffer = new byte[16384];

		bool CodespaceRange = false;
		bool BFRange = false;
		bool BFChar = false;

		// Reads tokens from the decoded stream. SplitTextFile fills buffer, returns the token
		// length and reports the token kind in mapType. A negative length or the lastGenerator
		// kind ends the loop.
		PdfBlockStream pdfBlockStreamCmap = (object)pdfCosStreamCmap.DecodedStream as PdfBlockStream;

		bool cmapEnding = false;
		int length = 0;
		int stateMachineState = 0;
		MenuManager mapType = MenuManager.lastGenerator;
		ushort[] values = new ushort[128];

		ViewInvoker pdfTokenizer = new ViewInvoker(pdfBlockStreamCmap);

		while (!cmapEnding)
		{
			length = pdfTokenizer.SplitTextFile(buffer, out mapType);

			if (length < 0 || mapType == MenuManager.lastGenerator)
			{
				cmapEnding = true;
				break;
			}

			string name = Encoding.UTF8.GetString(buffer, 0, length).Trim();

			// Keyword tokens, compared with strings from TemplateDesigner.OpenNode, switch the
			// section flags. Opening keywords also reset the token counter.
			if (name == TemplateDesigner.OpenNode(169))
			{
				CodespaceRange = true;
				stateMachineState = 0;
			}
			else if (name == TemplateDesigner.OpenNode(208))
			{
				CodespaceRange = false;
			}
			else if (name == TemplateDesigner.OpenNode(243))
			{
				BFChar = true;
				stateMachineState = 0;
			}
			else if (name == TemplateDesigner.OpenNode(268))
			{
				BFRange = true;
				stateMachineState = 0;
			}
			else if (name == TemplateDesigner.OpenNode(295))
			{
				BFChar = false;
			}
			else if (name == TemplateDesigner.OpenNode(316))
			{
				BFRange = false;
			}
			else if (CodespaceRange)
			{
				// Each codespace token takes two slots, its code and its byte length. After two
				// tokens (four slots), values[1] is the low token's length, values[0] the low code
				// and values[2] the high code.
				values[stateMachineState++] = GetCodePoint(buffer, length);
				values[stateMachineState++] = (ushort)length;

				if (stateMachineState == 4)
				{
					pageDictionary.Entries.Add(new LineCollection(values[1], values[0], values[2]));
					stateMachineState = 0;
				}
			}
			else if (BFChar || BFRange)
			{
				// Tokens of kind fontCache are read as raw big-endian bytes, and any other token
				// is read as ASCII decimal.
				if (mapType == MenuManager.fontCache)
				{
					values[stateMachineState++] = GetCodePoint(buffer, length);
				}
				else
				{
					values[stateMachineState++] = (ushort)GetNumber(buffer, length);
				}

				values[stateMachineState++] = (ushort)length;

				if (stateMachineState == 4)
				{
					// A char pair maps a single code, values[0], to values[2].
					if (BFChar)
					{
						pageDictionary.AddRange(values[0], values[0], NodeDictionary.versionCache, values[2]);
						stateMachineState = 0;
					}
					else if (!BFRange)
					{
						stateMachineState = 0;
					}
				}
				else if (stateMachineState == 6)
				{
					if (BFRange)
					{
						pageDictionary.AddRange(values[0], values[2], NodeDictionary.rootContainer, values[4]);
					}
					
					stateMachineState = 0;
				}
			}
		}

		// Sort is needed before lookups, because the ranges arrive in stream order.
		pageDictionary.Sort();

		return pageDictionary;
	}

	/// <summary>
	/// Reads one whitespace-delimited token into buffer. It skips leading space, LF, CR and tab,
	/// and stops at the next whitespace, at end of stream or when buffer is full. It returns the
	/// number of bytes stored, which is 0 at end of stream.
	/// </summary>
	private static int GetChar(Stream stream, byte[] buffer)
	{
		int count = 0;
		int readByte = 0;
		bool nonWSchar = false;

		while (count < buffer.Length)
		{
			readByte = stream.ReadByte();

			if (readByte == -1)
			{
				break;
			}

			if (readByte == 0x20 || readByte == 0x0A || readByte == 0x0D || readByte == 0x09)
			{
				if (!nonWSchar)
				{
					continue;
				}

				break;
			}

			buffer[count++] = (byte)readByte;
			nonWSchar = true;
		}

		return count;
	}

	/// <summary>
	/// Only 1-byte and 2-byte tokens are decoded, big-endian; for example, 01 02 gives 258. Other
	/// lengths give 0.
	/// </summary>
	private static ushort GetCodePoint(byte[] values, int offset)
	{
		ushort codePoint = 0;

		if (offset == 1)
		{
			codePoint = values[0];
		}
		else if (offset == 2)
		{
			codePoint = (ushort)((256 * values[0]) + values[1]);
		}

		return codePoint;
	}

	/// <summary>
	/// Reads the first offset bytes as decimal digits from right to left by subtracting '0'; for
	/// example, "123" gives 3 + 20 + 100 = 123.
	/// </summary>
	private static int GetNumber(byte[] values, int offset)
	{
		int number = 0;
		int count = 1;

		for (int i = offset - 1; i >= 0; i--)
		{
			number += (values[i] - 0x30) * count;
			count = count * 10;
		}

		return number;
	}

	/// <summary>
	/// Dispatches on the name's length and then on one character at a fixed position; only the full
	/// string comparison decides. A null or unmatched name throws NotSupportedException with the
	/// name in the message.
	/// </summary>
	internal static PageDictionary Create(string name)
	{
		PageDictionary pageDictionary = null;

		if (name != null)
		{
			int length = name.Length;

			switch (length)
			{
				case 15:
					switch (name[4])
					{
						case 'C':
							if (name == TemplateDesigner.OpenNode(403))
							{
								pageDictionary = BatchBuildTreeNode();
							}
							break;

						case 'J':
							if (name == TemplateDesigner.OpenNode(434))
							{
								pageDictionary = ConnectRegistry();
							}
							break;

						case 'b':
							if (name == TemplateDesigner.OpenNode(372))
							{
								pageDictionary = DisableOptions();
							}
							break;
					}
					break;

				case 18:
					switch (name[7])
					{
						case 'J':
							if (name == TemplateDesigner.OpenNode(465) || name == TemplateDesigner.OpenNode(502))
							{
								pageDictionary = SplitXmlFile();
							}
							break;

						case 'K':
							if (name == TemplateDesigner.OpenNode(539))
							{
								pageDictionary = TestOptions();
							}
							break;
					}
					break;

				case 12:
					switch (name[4])
					{
						case 'm':
							if (name == TemplateDesigner.OpenNode(676))
							{
								pageDictionary = ReduceAction();
							}
							break;

						case 'p':
							if (name == TemplateDesigner.OpenNode(651))
							{
								pageDictionary = NavigateToolbar();
							}
							break;

						case 's':
							if (name == TemplateDesigner.OpenNode(601) || name == TemplateDesigner.OpenNode(626))
							{
								pageDictionary = DisposeIcon();
							}
							break;

						case 'v':
							if (name == TemplateDesigner.OpenNode(576))
							{
								pageDictionary = DisconnectNetwork();
							}
							break;
					}
					break;

				case 13:
					switch (name[4])
					{
						case 'G':
							if (name == TemplateDesigner.OpenNode(728))
							{
								pageDictionary = IncreaseDeployment();
							}
							else if (name == TemplateDesigner.OpenNode(755))
							{
								pageDictionary = SearchAction();
							}
							break;

						case 'K':
							if (name == TemplateDesigner.OpenNode(782))
							{
								pageDictionary = ListEditor();
							}
							break;

						case 's':
							if (name == TemplateDesigner.OpenNode(701))
							{
								pageDictionary = AttachPartition();
							}
							break;
					}
					break;

				case 14:
					switch (name[4])
					{
						case 'C':
							if (name == TemplateDesigner.OpenNode(809))
							{
								pageDictionary = SearchConnection();
							}
							break;

						case 'G':
							if (name == TemplateDesigner.OpenNode(838))
							{
								pageDictionary = UpdateMethod();
							}
							break;

						case 'J':
							if (name == TemplateDesigner.OpenNode(867))
							{
								pageDictionary = ConnectRegistry();
							}
							else if (name == TemplateDesigner.OpenNode(896))
							{
								pageDictionary = ResolveOutline();
							}
							break;

						case 'K':
							if (name == TemplateDesigner.OpenNode(925))
							{
								pageDictionary = ReplacePath();
							}
							break;
					}
					break;

				case 10:
					switch (name[1])
					{
						case 'E':
							if (name == TemplateDesigner.OpenNode(975))
							{
								pageDictionary = TestContext();
							}
							else if (name == TemplateDesigner.OpenNode(996))
							{
								pageDictionary = IncreaseIcon();
							}
							break;

						case 'G':
							if (name == TemplateDesigner.OpenNode(954))
							{
								pageDictionary = OrderTeltanex();
							}
							break;

						case 'K':
							if (name == TemplateDesigner.OpenNode(1017))
							{
								pageDictionary = ConnectToolbar();
							}
							break;
					}
					break;

				case 8:
					switch (name[7])
					{
						case 'H':
							if (name == TemplateDesigner.OpenNode(1061))
							{
								pageDictionary = TestActivity();
							}
							break;

						case 'V':
							if (name == TemplateDesigner.OpenNode(1078))
							{
								pageDictionary = TestActivity();
							}
							break;
					}
					break;

				case 16:
					if (name == TemplateDesigner.OpenNode(339))
					{
						pageDictionary = AllocateDevice();
					}
					break;

				case 11:
					if (name == TemplateDesigner.OpenNode(1038))
					{
						pageDictionary = OrderTeltanex();
					}
					break;

				case 17:
					if (name == TemplateDesigner.OpenNode(1095))
					{
						pageDictionary = FreeSelection();
					}
					break;
			}
		}

		if (pageDictionary == null)
		{
			throw new NotSupportedException(TemplateDesigner.OpenNode(1130) + name + TemplateDesigner.OpenNode(1149));
		}

		return pageDictionary;
	}

	#endregion Methods
}
}
