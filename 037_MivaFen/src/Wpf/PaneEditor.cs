/*
 * Maps byte codes to glyph indexes with a CMap-style table, either built in code or parsed from a
 * PDF stream. ReadFromStream fills Entries from codespace blocks and fills Ranges from CID and
 * notdef blocks, then calls OptimizeRanges. That call sorts the ranges and merges neighbours, and
 * both lookups depend on it because they binary-search Ranges. ResolveByte takes the next 1 to 4
 * bytes as a code using Entries, and ResolveChar or ResolveChars turn that code into indexes.
 * Linked ranges read their indexes from the shared Links list, and a code found in no range goes
 * on to Parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal partial class PaneEditor
	{
		string m_Name;
		PaneEditor m_Parent;
		bool m_IsIdentity;
		/// <summary>
		/// Byte-length and value windows that ResolveByte tests to decide how many input bytes form
		/// one code.
		/// </summary>
		List<LookupEntry> m_Entries;
		/// <summary>
		/// Ranges of codes, searched by binary search, so they must stay sorted by start value
		/// (OptimizeRanges sorts them).
		/// </summary>
		List<Range> m_Ranges;
		/// <summary>
		/// Shared index pool: a Linked range reads entry StartIndex + (value - StartValue) from
		/// here, and ResolveChars reads an Undefined range's count and its codes from here.
		/// </summary>
		List<ushort> m_Links;

		internal PaneEditor()
		{
			m_Ranges = new List<Range>();
			m_Entries = new List<LookupEntry>();
			m_Links = new List<ushort>();
		}

		internal string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		internal PaneEditor Parent
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}

		internal bool IsIdentity
		{
			get { return m_IsIdentity; }
			set { m_IsIdentity = value; }
		}

		internal List<Range> Ranges
		{
			get { return m_Ranges; }
		}

		internal List<LookupEntry> Entries
		{
			get { return m_Entries; }
		}

		internal List<ushort> Links
		{
			get { return m_Links; }
		}

		bool AddLink(ushort link)
		{
			// Callers store positions in this list in a ushort StartIndex, so the list is capped
			// at 65536 entries; false tells the caller to keep its range separate.
			if (m_Links.Count >= 65536)
				return false;

			m_Links.Add(link);

			return true;
		}

		internal void AddRange(ushort first, ushort last, CodingType codingType, ushort start)
		{
			if (first > last)
				return;
			// A span wider than 16383 is split in two, and each half recurses until it fits, with
			// the target index moved along by the same amount.
			if (last - first > 16383)
			{
				AddRange(first, (ushort) (first + 16383), codingType, start);
				AddRange((ushort) (first + 16383), last, codingType, (ushort) (start + 16383));
				return;
			}
			Range range = new Range();
			range.StartValue = first;
			range.Length = (ushort) (last - first);
			range.CodingType = codingType;
			range.StartIndex = start;

			m_Ranges.Add(range);
		}

		internal void AddRange(ushort first, ushort last, ushort start)
		{
			// A one-value span is stored as Single and any wider span as Range, so OptimizeRanges
			// can later treat them differently.
			AddRange(first, last, first == last ? CodingType.Single : CodingType.Range, start);
		}

		internal void OptimizeRanges()
		{
			// Zero or one range needs neither sorting nor merging.
			if (m_Ranges.Count <= 1)
				return;

			m_Ranges.Sort(Range.Compare);

			// Compacts the list in place: previousIndex marks the last kept range, and each range
			// that cannot merge is copied to the next slot.
			int previousIndex = 0;
			Range previousRange = m_Ranges[previousIndex];

			for (int k = 1; k < m_Ranges.Count; k++)
			{
				Range currentRange = m_Ranges[k];

				if (currentRange.CodingType == CodingType.Undefined)
				{
					// Undefined ranges are never merged into a neighbour.
					m_Ranges[++previousIndex] = m_Ranges[k];
				}
				else if (previousRange.EndValue + 1 == currentRange.StartValue)
				{
					//adjust
					if (previousRange.EndValue - previousRange.StartValue + previousRange.StartIndex + 1 == currentRange.StartIndex)
					{
						//if current range linear increment, trying to adjust previous range
						if (previousRange.CodingType == CodingType.Single || previousRange.CodingType == CodingType.Range) //if 1 char range or linear range
						{
							// The merged span is kept at 16383 or less, which matches the split
							// size in AddRange.
							if (currentRange.EndValue - previousRange.StartValue <= 16383) //16383 - max possible range
							{
								previousRange.CodingType = CodingType.Range;
								previousRange.Length = (ushort)(currentRange.EndValue - previousRange.StartValue);
							}
							else
								m_Ranges[++previousIndex] = m_Ranges[k];
						}
						else if (previousRange.CodingType == CodingType.Linked)
						{
							if (currentRange.CodingType == CodingType.Single) //if 1 char range, adjust linked range
							{
								if (currentRange.EndValue - previousRange.StartValue <= 16383)
								{
									// A Single that follows a Linked range is appended to the same
									// link list, which works because each new link lands at the
									// end of the list.
									if (AddLink(currentRange.StartIndex))
									{
										previousRange.Length = (ushort)(currentRange.EndValue - previousRange.StartValue);
									}
									else
										m_Ranges[++previousIndex] = m_Ranges[k];
								}
								else
									m_Ranges[++previousIndex] = m_Ranges[k];
							}
							else
								m_Ranges[++previousIndex] = m_Ranges[k];
						}
						else
							m_Ranges[++previousIndex] = m_Ranges[k];
					}
					else
					{
						//range indexes not incremental
						//check if we can join anyway
						if (previousRange.CodingType == CodingType.Single) //if 1 char range
						{
							if (currentRange.CodingType == CodingType.Single)
							{
								//we can add both attributes as links list
								bool fail = m_Links.Count > 65534;

								if (!fail)
								{
									AddLink(previousRange.StartIndex);
									AddLink(currentRange.StartIndex);
									previousRange.CodingType = CodingType.Linked;
									previousRange.Length = (ushort)(currentRange.EndValue - previousRange.StartValue);
									// The two links just added are the last two entries, so
									// StartIndex points at the first of them, and value minus
									// StartValue then picks either one.
									previousRange.StartIndex = (ushort)(m_Links.Count - 2);
								}
								else
									m_Ranges[++previousIndex] = m_Ranges[k];
							}
							else
								m_Ranges[++previousIndex] = m_Ranges[k];
						}
						else if (previousRange.CodingType == CodingType.Linked)
						{
							//can join to linked range
							if (currentRange.CodingType == CodingType.Single && currentRange.EndValue - previousRange.StartValue <= 16383) //16383 - max possible range
							{
								if (AddLink(currentRange.StartIndex))
									previousRange.Length = (ushort)(currentRange.EndValue - previousRange.StartValue);
								else
									m_Ranges[++previousIndex] = m_Ranges[k];
							}
							else
								m_Ranges[++previousIndex] = m_Ranges[k];
						}
						else
							m_Ranges[++previousIndex] = m_Ranges[k];
					}
				}
				else
					m_Ranges[++previousIndex] = m_Ranges[k];

				// The next comparison uses the last kept range, whether it was merged into or
				// newly copied.
				previousRange = m_Ranges[previousIndex];
			}
		}

		internal int ResolveByte(byte[] array, int index, out int parsedLength)
		{
			int result = 0;
			// A code is at most 4 bytes and cannot read past the end of the array.
			int length = Math.Min(array.Length - index, 4);

			//try to get special characters sequence if we have one
			for (int k = 0; k < length; k++)
			{
				// Builds the code big-endian one byte at a time. For bytes 0x81 0x40, the first
				// pass gives 0x81 and only length-1 entries are tested, and the second pass gives
				// 0x8140 against length-2 entries.
				result = (result << 8) | array[index + k];

				for (int j = 0; j < Entries.Count; j++)
				{
					if (Entries[j].EntryLength == k + 1)
					{
						if (result >= Entries[j].StartPoint)
						{
							if (result <= Entries[j].EndPoint)
							{
								parsedLength = k + 1;
								return result;
							}
						}
					}
				}
			}

			// When no entry matches, one byte is consumed and code 0 is returned, so the caller
			// still moves forward.
			parsedLength = 1;
			return 0;
		}

		internal int ResolveChar(int value)
		{
			int start = 0;
			int end = m_Ranges.Count - 1;
			int mid;
			Range range;
			int res;

			while (start <= end)
			{
				// Binary search over Ranges, which needs the sorted order from OptimizeRanges.
				mid = (start + end) >> 1;
				range = m_Ranges[mid];

				if (value < range.StartValue)
				{
					end = mid - 1;
				}
				else if (value > range.EndValue)
				{
					start = mid + 1;
				}
				else
				{
					//здесь находим индекс
					res = value - range.StartValue + range.StartIndex;

					if (range.CodingType == CodingType.Linked)
					{
						if (res < 0 || res >= m_Links.Count)
							return -1;
						return m_Links[res];
					}
					else if (range.CodingType == CodingType.Undefined)
					{
						return -1;
					}
					else
						return res;
				}
			}

			// Codes outside every range are looked up in the parent map, and -1 means no map in
			// the chain knows the code.
			if (m_Parent != null)
				return m_Parent.ResolveChar(value);

			return -1;
		}

		internal int ResolveChars(int value, int[] codes)
		{
			int start = 0;
			int end = m_Ranges.Count - 1;
			int mid;
			Range range;
			int res;

			while (start <= end)
			{
				mid = (start + end) >> 1;
				range = m_Ranges[mid];

				if (value < range.StartValue)
				{
					end = mid - 1;
				}
				else if (value > range.EndValue)
				{
					start = mid + 1;
				}
				else
				{
					//здесь находим индекс
					res = value - range.StartValue + range.StartIndex;

					if (range.CodingType == CodingType.Linked)
					{
						if (res < 0 || res >= m_Links.Count)
							return 0;
						codes[0] = m_Links[res];
						return 1;
					}
					else if (range.CodingType == CodingType.Undefined)
					{
						// An Undefined range stores a count at Links[StartIndex], followed by that
						// many codes.
						if (range.StartIndex >= m_Links.Count)
							return 0;

						int count = m_Links[range.StartIndex];
						// The count is limited both by the caller's buffer and by the links that
						// are really left after the count slot.
						count = Math.Min(count, codes.Length);
						count = Math.Min(count, m_Links.Count - range.StartIndex - 1);

						for (int k = 0; k < count; k++)
						{
							codes[k] = m_Links[range.StartIndex + k + 1];
						}

						return count;
					}
					else
					{
						codes[0] = res;
						return 1;
					}
				}
			}

			if (m_Parent != null)
				return m_Parent.ResolveChars(value, codes);

			// Zero codes written means the value could not be resolved.
			return 0;
		}

		internal static PaneEditor BuildIdentity(bool vertical, int length)
		{
			PaneEditor map = new PaneEditor
			{
				Name = "Identity" + (vertical ? "-V" : "-H"),
				IsIdentity = vertical,
				Entries = { new LookupEntry((ushort)length, 0x0000, 0xffff) }
			};

			// The full 0..0xFFFF span is split by AddRange into 16383-wide pieces, and
			// OptimizeRanges then merges neighbours wherever the size limit allows.
			map.AddRange(0, 0xffff, 0);
			map.OptimizeRanges();

			return map;
		}

		internal static PaneEditor ReadFromStream(PdfCosStream stream)
		{
			PaneEditor map = new PaneEditor();
			map.IsIdentity = true;

			// Holds one token, and the scanner writes the token's bytes here and returns its
			// length.
			byte[] data = new byte[16384];

			bool isCmap = false;
			bool isCodeSpaceRange = false;
			bool isNotDefRange = false;
			PdfBlockStream uncompressed = stream.DecodedStream as PdfBlockStream;

			bool eof = false;
			int length = 0;
			int entryCount = 0;
			// Collects value and byte-length pairs for the current entry, so slots 0, 2 and 4 hold
			// values and slots 1, 3 and 5 hold lengths.
			ushort[] p = new ushort[128];
			Scanner scanner = new Scanner(uncompressed);
			ServiceTokenType type = ServiceTokenType.EndOfStream;

			while (!eof)
			{
				length = scanner.GetNextToken(data, out type);

				if (length < 0 || type == ServiceTokenType.EndOfStream)
				{
					eof = true;
					break;
				}

				// Each token is first checked against the block keywords, and the flags set here
				// decide how the tokens that follow are read.
				string keyword = Encoding.UTF8.GetString(data, 0, length).Trim();

				if (keyword == "begincodespacerange")
				{
					isCodeSpaceRange = true;
					entryCount = 0;
				}
				else if (keyword == "endcodespacerange")
				{
					isCodeSpaceRange = false;
				}
				else if (keyword == "begincidrange")
				{
					isCmap = true;
					entryCount = 0;
				}
				else if (keyword == "beginnotdefrange")
				{
					isNotDefRange = true;
					entryCount = 0;
				}
				else if (keyword == "endcidrange")
				{
					isCmap = false;
				}
				else if (keyword == "endnotdefrange")
				{
					isNotDefRange = false;
				}
				else if (isCodeSpaceRange)
				{
					p[entryCount++] = GetNumericValue(data, length);
					p[entryCount++] = (ushort) length;
					if (entryCount == 4)
					{
						// A codespace entry is low, length, high, length, which becomes
						// LookupEntry(byte length, low, high).
						map.Entries.Add(new LookupEntry(p[1], p[0], p[2]));
						entryCount = 0;
					}
				}
				else if (isCmap | isNotDefRange)
				{
					// Hex tokens are read as raw big-endian bytes, and other tokens are read as
					// decimal digits.
					if (type == ServiceTokenType.HexString)
						p[entryCount++] = GetNumericValue(data, length);
					else
						p[entryCount++] = (ushort) ParseInt(data, length);

					p[entryCount++] = (ushort) length;

					if (entryCount == 4)
					{
						if (isCmap)
						{
							// After two pairs in a CID block, the first value is mapped as a
							// one-code range to the second value.
							map.AddRange(p[0], p[0], CodingType.Char, p[2]);

							entryCount = 0;
						}
						else if (!isNotDefRange)
						{
							entryCount = 0;
						}
					}
					// A notdef entry needs three pairs: low, high and the target index.
					if (entryCount == 6)
					{
						if (isNotDefRange)
						{
							map.AddRange(p[0], p[2], CodingType.Range, p[4]);
						}

						entryCount = 0;
					}
				}
			}

			// Ranges come in file order, so they are sorted and merged here before any lookup.
			map.OptimizeRanges();

			return map;
		}

		static int GetToken(Stream source, byte[] target)
		{
			int counter = (0), data = (0);
			bool readed = (false);

			// Skip whitespace characters.   

			while (counter < target.Length)
			{
				data = source.ReadByte();

				// If EOF was reached, return just empty EOF token.
				if (data == -1)
					break;

				// Skip decorative characters.
				if (data == 32 || data == 10 || data == 13 || data == 9)
				{
					if (!readed)
						continue;
					else
						break;
				}

				target[counter++] = (byte) data;
				readed = true;
			}

			return counter;
		}

		static ushort GetNumericValue(byte[] buffer, int length)
		{
			ushort value = (0);

			// Only 1- and 2-byte tokens give a value, and any other length gives 0.
			if (length == 1)
				value = buffer[0];
			else if (length == 2)
				value = (ushort) ((256*buffer[0]) + buffer[1]);

			return value;
		}

		static int ParseInt(byte[] ch, int length)
		{
			int ret = (0);
			int mul = (1);
			int idx = (0);
			// Reads ASCII digits right to left, multiplying by 10 each step. For "123", that is 3
			// + 20 + 100.
			for (int n = length - 1; n >= 0; n--)
			{
				int d = (ch[idx + n] - 48);
				ret += d*mul;
				mul *= 10;
			}
			return ret;
		}

		internal static PaneEditor GetMap(string name)
		{
			PaneEditor result = null;

			// Chooses a built-in map by CMap name, and some H/V pairs share one builder. An
			// unknown name throws instead of returning null.
			switch (name)
			{
				case "UniGB-UCS2-H":
					result = GetMap_UniGB_UCS2_H();
					break;
				case "UniGB-UCS2-V":
					result = GetMap_UniGB_UCS2_V();
					break;
				case "UniCNS-UCS2-H":
				case "UniCNS-UCS2-V":
					result = GetMap_UniCNS_UCS2();
					break;
				case "UniGB-UTF16-H":
					result = GetMap_UniGB_UTF16_H();
					break;
				case "UniGB-UTF16-V":
					result = GetMap_UniGB_UTF16_V();
					break;
				case "Identity-H":
				case "Identity-V":
					result = GetMap_Identity();
					break;
				case "90msp-RKSJ-H":
					result = GetMap_90msp_RKSJ_H();
					break;
				case "90msp-RKSJ-V":
					result = GetMap_90msp_RKSJ_V();
					break;
				case "90pv-RKSJ-H":
					result = GetMap_90pv_RKSJ_H();
					break;
				case "90pv-RKSJ-V":
					result = GetMap_90pv_RKSJ_V();
					break;
				case "UniKS-UCS2-H":
					result = GetMap_UniKS_UCS2_H();
					break;
				case "UniKS-UCS2-V":
					result = GetMap_UniKS_UCS2_V();
					break;
				case "90ms-RKSJ-H":
				case "90ms-RKSJ-V":
					result = GetMap_90ms_RKSJ();
					break;
				case "Add-RKSJ-H":
				case "Add-RKSJ-V":
					result = GetMap_Add_RKSJ();
					break;
				case "Ext-RKSJ-H":
					result = GetMap_Ext_RKSJ_H();
					break;
				case "Ext-RKSJ-V":
					result = GetMap_Ext_RKSJ_V();
					break;
				case "UniKS-UTF16-H":
					result = GetMap_UniKS_UTF16();
					break;
				case "Generic":
					result = GetMap_Generic();
					break;
				case "UniJIS2004-UTF16-H":
					result = GetMap_UniJIS2004_UTF16_H();
					break;
				case "UniKS-UTF16-V":
					result = GetMap_UniKS_UTF16();
					break;
				case "UniJIS2004-UTF16-V":
					result = GetMap_UniJIS2004_UTF16_V();
					break;
				case "H":
					result = GetMap_H();
					break;
				case "WP-Symbol":
					result = GetMap_WP_Symbol();
					break;
				case "Hankaku":
					result = GetMap_Hankaku();
					break;
				case "UniCNS-UTF16-H":
					result = GetMap_UniCNS_UTF16_H();
					break;
				default:
					throw new NotSupportedException("Unimplemented embedded CMAP name [" + name + "].");
			}

			return result;
		}
	}
}
