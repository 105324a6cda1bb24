/*
 * Builds and queries a map from character codes to glyph ids, either read from a PDF CMap stream
 * or made as an identity map. LoadFromStream turns the codespacerange, cidchar and cidrange
 * sections into code space ranges and mapping entries, and then calls SortLists. SortLists orders
 * and merges the entries, and both FindOffsetForSymbol overloads rely on that order for their
 * binary search. ParseCodePoint splits input bytes into codes using the code space ranges. A
 * lookup resolves a code by offset arithmetic or through the shared lookup table, and falls back
 * to Parent when no entry covers the code.
 */
namespace MivaFen.Render.Uwp
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal partial class CommandList
	{
		/// <summary>
		/// Starts with empty lists, so a map that nothing has been added to returns -1 or 0 from
		/// lookups unless Parent is set.
		/// </summary>
		internal CommandList()
		{
			this.m_CodeSpaceRanges = new List<CodeSpaceRange>();
			this.m_Mappings = new List<ComponentOptions>();
			this.m_LookupTable = new List<ushort>();
		}

		internal string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name = value;
			}
		}

		/// <summary>
		/// Lookups that find no covering entry in this map repeat the search on the parent, so a
		/// chain of maps is searched in order.
		/// </summary>
		internal CommandList Parent
		{
			get
			{
				return this.m_Parent;
			}
			set
			{
				this.m_Parent = value;
			}
		}

		internal bool IsHorizontal
		{
			get
			{
				return this.m_IsHorizontal;
			}
			set
			{
				this.m_IsHorizontal = value;
			}
		}

		internal List<CodeSpaceRange> CodeSpaceRanges
		{
			get
			{
				return this.m_CodeSpaceRanges;
			}
		}

		internal List<ComponentOptions> Mappings
		{
			get
			{
				return this.m_Mappings;
			}
		}

		internal List<ushort> LookupTable
		{
			get
			{
				return this.m_LookupTable;
			}
		}

		/// <summary>
		/// Refuses entries once the table holds 65536 items, so every index into it still fits the
		/// ushort offset field of a mapping. A false result makes SortLists keep the entries
		/// separate instead of merging them.
		/// </summary>
		private bool AddLookupTableEntry(ushort count)
		{
			const int max = 65536;

			if (this.m_LookupTable.Count < max)
			{
				this.m_LookupTable.Add(count);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Splits a long range recursively so that each stored entry spans at most 16383 codes,
		/// moving the offset forward by 16383 at each split. For example, start 0 and end 0xFFFF
		/// give a first piece 0..16383 at offset 0, and the rest starts again at 16383 with offset
		/// 16383.
		/// </summary>
		internal void CalculaterangeWithOverflow(ushort start, ushort end, VectorStack type, ushort offset)
		{
			if (start > end) return;

			if (end - start > 16383)
			{
				CalculaterangeWithOverflow(start, (ushort)(start + 16383), type, offset);
				CalculaterangeWithOverflow((ushort)(start + 16383), end, type, (ushort)(offset + 16383));
				return;
			}

			// Stores the span as end minus start, so a single code has a range of 0.
			ComponentOptions tempCidmap = new ComponentOptions();
			tempCidmap.m_CodeStart = start;
			tempCidmap.m_CodeRange = (ushort)(end - start);
			tempCidmap.m_Type = type;
			tempCidmap.m_Offset = offset;
			this.m_Mappings.Add(tempCidmap);
		}

		internal void AppendStackLine(ushort start, ushort end, ushort offset)
		{
			// A single code (start equals end) gets the default type, and a real range gets
			// childLock. This is the distinction SortLists checks before merging.
			VectorStack type = (end - start == 0 ? default(VectorStack) : VectorStack.childLock);
			CalculaterangeWithOverflow(start, end, type, offset);
		}

		/// <summary>
		/// 对映射表根据字典序进行排序并且优化
		/// 字典查询方便 个数->内存减少
		/// </summary>
		internal void SortLists()
		{
			// An empty list or a single entry has nothing to merge and is already sorted.
			if (this.m_Mappings.Count <= 1) return;

			Comparison<ComponentOptions> comp = new Comparison<ComponentOptions>(ComponentOptions.Compare);
			this.m_Mappings.Sort(comp);

			// p is the write index of the in-place compaction. Each entry read at i is either
			// merged into entry p or copied to p+1, and the tail is cut off at the end.
			int p = 0; // p : unoptimized list.count

			int i = 1;
			ComponentOptions tempCidmap1 = this.m_Mappings[i];

			for (; i < this.m_Mappings.Count; i++)
			{
				// filterSet entries are never merged into or extended.
				if (this.m_Mappings[i].m_Type == VectorStack.filterSet)
					this.m_Mappings[++p] = this.m_Mappings[i];
				else if (this.m_Mappings[p].m_CodeEnd + 1 == this.m_Mappings[i].m_CodeStart)
				{
					// The offsets continue the previous entry. For example, p covering codes
					// 10..12 at offset 200 and i starting at code 13 with offset 203 give
					// 12-10+200+1 = 203, so i just lengthens p.
					if (this.m_Mappings[p].m_CodeEnd - this.m_Mappings[p].m_CodeStart + this.m_Mappings[p].m_Offset + 1 ==
						this.m_Mappings[i].m_Offset)
					{
						if (this.m_Mappings[p].m_Type == default(VectorStack) || this.m_Mappings[p].m_Type == VectorStack.childLock)
						{
							// A merge is allowed only while the combined span stays within the
							// same 16383 limit that CalculaterangeWithOverflow enforces.
							if (this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart <= 16383)
							{
								this.m_Mappings[p].m_Type = VectorStack.childLock;
								this.m_Mappings[p].m_CodeRange = (ushort)(this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart);
								continue;
							}
						}

						// A lookup-table entry (currentUrl) takes a following single code by
						// appending that code's value to the table, because its entries are read
						// one table slot per code.
						if (this.m_Mappings[p].m_Type == VectorStack.currentUrl)
						{
							if (this.m_Mappings[i].m_Type == default(VectorStack))
							{
								if (this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart <= 16383)
								{
									if (this.AddLookupTableEntry(this.m_Mappings[i].m_Offset))
									{
										this.m_Mappings[p].m_CodeRange = (ushort)(this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart);
										continue;
									}
									this.m_Mappings[++p] = this.m_Mappings[i];
									continue;
								}
							}
						}

						if (this.m_Mappings[p].m_Type == VectorStack.currentUrl)
						{
							if (this.m_Mappings[i].m_Type == VectorStack.childLock)
							{
								this.m_Mappings[++p] = this.m_Mappings[i];
								continue;
							}
						}

						this.m_Mappings[++p] = this.m_Mappings[i];
					}
					else
					{
						// Two adjacent single codes whose values are not consecutive become one
						// currentUrl entry backed by two new table slots. For example, code 5
						// giving 100 and code 6 giving 40 add [100, 40] to the table, and p's
						// offset becomes the index of 100.
						if (this.m_Mappings[p].m_Type == default(VectorStack))
						{
							if (this.m_Mappings[i].m_Type == default(VectorStack))
							{
								// Both slots must be accepted. If the second add fails, the first
								// value has already been appended but p keeps its old type.
								if (this.AddLookupTableEntry(this.m_Mappings[p].m_Offset) && this.AddLookupTableEntry(this.m_Mappings[i].m_Offset))
								{
									this.m_Mappings[p].m_Type = VectorStack.currentUrl;
									this.m_Mappings[p].m_CodeRange = (ushort)(this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart);
									this.m_Mappings[p].m_Offset = (ushort)(this.m_LookupTable.Count - 2);
									continue;
								}
								this.m_Mappings[++p] = this.m_Mappings[i];
								continue;
							}
						}

						if (this.m_Mappings[p].m_Type == VectorStack.currentUrl)
						{
							if (this.m_Mappings[i].m_Type == default(VectorStack))
							{
								if (this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart <= 16383)
								{
									if (this.AddLookupTableEntry(this.m_Mappings[i].m_Offset))
									{
										this.m_Mappings[p].m_CodeRange = (ushort)(this.m_Mappings[i].m_CodeEnd - this.m_Mappings[p].m_CodeStart);
										continue;
									}
									this.m_Mappings[++p] = this.m_Mappings[i];
									continue;
								}
							}
						}
						this.m_Mappings[++p] = this.m_Mappings[i];
					}
				}
				else
				{
					this.m_Mappings[++p] = this.m_Mappings[i];
				}
			}
			// Drops the entries after the write index that were left over from the compaction.
			this.m_Mappings.RemoveRange(p + 1, this.m_Mappings.Count - p - 1);
		}

		/// <summary>
		/// Reads up to 4 bytes big-endian from offset. After each byte it checks the code space
		/// ranges whose byte count matches the bytes read so far, and returns the first match. For
		/// example, bytes 0x81 0x40 with a 2-byte range 0x8140..0x9FFC give 0x8140 with count 2.
		/// </summary>
		internal int ParseCodePoint(byte[] sz, int offset, out int count)
		{
			int result = 0;

			int maxValue = Math.Min(sz.Length - offset, 4);

			// parse
			for (int i = 0; i < maxValue; i++)
			{
				result = (result << 8) | sz[i + offset];

				for (int k = 0; k < m_CodeSpaceRanges.Count; k++)
				{
					if (this.m_CodeSpaceRanges[k].Count == i + 1)
					{
						// in current value region
						if (result >= this.m_CodeSpaceRanges[k].CodeStart)
						{
							if (result <= this.m_CodeSpaceRanges[k].CodeEnd)
							{
								count = i + 1;
								return result;
							}
						}
					}
				}
			}
			// When no range matches, one byte is consumed and code 0 is returned, so callers still
			// move forward.
			count = 1;
			return 0;
		}

		/// <summary>
		/// Binary search over the sorted, non-overlapping entries from SortLists. A currentUrl hit
		/// reads the table slot at code minus start plus offset, a filterSet hit gives -1, and any
		/// other hit returns the offset arithmetic directly as the glyph id.
		/// </summary>
		internal int FindOffsetForSymbol(int charCode)
		{
			// 字典查询
			int first = 0;
			int last = this.m_Mappings.Count - 1;
			while (first <= last)
			{
				int j = (first + last) / 2;
				if (charCode < this.m_Mappings[j].m_CodeStart)
				{
					last = j - 1;
				}
				else if (charCode > this.m_Mappings[j].m_CodeEnd)
				{
					first = j + 1;
				}
				else
				{
					int offset = charCode - this.m_Mappings[j].m_CodeStart + this.m_Mappings[j].m_Offset;
					if (this.m_Mappings[j].m_Type == VectorStack.currentUrl)
					{
						if (offset < 0 || offset >= this.m_LookupTable.Count) return -1;
						return this.m_LookupTable[offset];
					}

					if (this.m_Mappings[j].m_Type == VectorStack.filterSet)
					{
						return -1;
					}
					return offset;
				}
			}

			if (Parent != null) return Parent.FindOffsetForSymbol(charCode);
			return -1;
		}

		/// <summary>
		/// Fills result and returns how many values were written, with 0 meaning not found. For a
		/// filterSet hit, the table slot at m_Offset holds a count and the values follow it; the
		/// count is cut to what the table and result can hold. Other hits need result to have at
		/// least one element.
		/// </summary>
		internal int FindOffsetForSymbol(int charCode, int[] result)
		{
			// 字典查询
			int first = 0;
			int last = this.m_Mappings.Count - 1;
			while (first <= last)
			{
				int j = (first + last) / 2;
				if (charCode < this.m_Mappings[j].m_CodeStart)
				{
					last = j - 1;
				}
				else if (charCode > this.m_Mappings[j].m_CodeEnd)
				{
					first = j + 1;
				}
				else
				{
					int offset = charCode - this.m_Mappings[j].m_CodeStart + this.m_Mappings[j].m_Offset;
					if (this.m_Mappings[j].m_Type == VectorStack.currentUrl)
					{
						if (offset < 0 || offset >= this.m_LookupTable.Count) return 0;
						result[0] = this.m_LookupTable[offset];
						return 1;
					}

					if (this.m_Mappings[j].m_Type == VectorStack.filterSet)
					{
						int processed = this.m_Mappings[j].m_Offset;
						if (processed >= this.m_LookupTable.Count) return 0;
						int entryCount = this.m_LookupTable[processed];
						entryCount = Math.Min(entryCount, this.m_LookupTable.Count - processed - 1);
						entryCount = Math.Min(entryCount, result.Length);
						for (int t = 0; t < entryCount; t++)
						{
							result[t] = this.m_LookupTable[processed + t + 1];
						}
						return entryCount;
					}
					result[0] = offset;
					return 1;
				}
			}

			if (this.Parent != null) return this.Parent.FindOffsetForSymbol(charCode, result);
			return 0;
		}

		/// <summary>
		/// The identity map covers codes 0..0xFFFF with a single code space range of byteCount
		/// bytes. Each code maps to itself, and the name ends in H or V according to isHorizontal.
		/// </summary>
		internal static CommandList CalculateCMap(bool isHorizontal, int byteCount)
		{
			// Initialize the CMap profile with default values.
			CommandList cmap = new CommandList()
			{
				Name = "Identity-" + (isHorizontal ? "H" : "V"),
				IsHorizontal = isHorizontal
			};

			// Define the code space range to cover the entire range,code space range: <0000> <FFFF>
			cmap.CodeSpaceRanges.Add(new CodeSpaceRange((ushort)byteCount, 0, 0xFFFF));

			// define cid range: [0000-FFFF] --> [0000-FFFF]
			cmap.AppendStackLine(0x0000, 0xFFFF, 0);

			// Sorts the CMap data for efficient mapping.
			cmap.SortLists();

			return cmap;
		}

		/// <summary>
		/// Each token from the reader is sorted by which section is open. Values collect in arr as
		/// pairs of (value, byte count), so arr[0], arr[2] and arr[4] hold the values and the odd
		/// slots hold their lengths. Every map read this way is marked horizontal.
		/// </summary>
		internal static CommandList LoadFromStream(PdfCosStream cosStream)
		{
			CommandList result = new CommandList();
			result.m_IsHorizontal = true;

			byte[] szBuffer = new byte[128 * 128];
			bool processingCidChar = false;
			bool processingCidRange = false;
			bool processingCodeSpaceRange = false;
			var decodedStream = cosStream.DecodedStream as PdfBlockStream;
			bool eof = false;
			int count = 0;
			int processed = 0;
			ushort[] arr = new ushort[128];

			StubLoader reader = new StubLoader(decodedStream);
			ConfigList type = ConfigList.logCollection;
			while (!eof)
			{
				count = reader.GetWord(szBuffer, out type);

				// A negative count or the logCollection token type ends parsing, and whatever has
				// been collected so far is still sorted and returned.
				if (count < 0 || (type == ConfigList.logCollection))
				{
					eof = true;
					break;
				}

				string str = System.Text.Encoding.UTF8.GetString(szBuffer, 0, count).Trim();

				if (str == "begincodespacerange")
				{
					processingCodeSpaceRange = true;
					// Resetting processed when a section opens discards any incomplete group left
					// over from the previous section.
					processed = 0;
					continue;
				}

				if (str == "endcodespacerange")
				{
					processingCodeSpaceRange = false;
					continue;
				}

				if (str == "begincidchar")
				{
					processingCidChar = true;
					processed = 0;
					continue;
				}

				if (str == "begincidrange")
				{
					processingCidRange = true;
					processed = 0;
					continue;
				}

				if (str == "endcidchar")
				{
					processingCidChar = false;
					continue;
				}

				if (str == "endcidrange")
				{
					processingCidRange = false;
					continue;
				}

				if (processingCodeSpaceRange)
				{
					arr[processed++] = CalCode(szBuffer, count);
					arr[processed++] = (ushort)count;

					// Two tokens make a code space range: the first token's byte count becomes the
					// range width, and the two values become its low and high codes.
					if (processed == 4)
					{
						result.CodeSpaceRanges.Add(new CodeSpaceRange(arr[1], arr[0], arr[2]));
						processed = 0;
					}
					continue;
				}

				if (!(processingCidChar || processingCidRange)) continue;

				// original code may in byte,may in string
				if (type == ConfigList.activeAddress)
				{
					arr[processed++] = CalCode(szBuffer, count);
				}
				else
				{
					arr[processed++] = (ushort)ParseDecimal(szBuffer, count);
				}

				arr[processed++] = (ushort)count;

				// A cidchar line is complete after two tokens, the source code and the id, and is
				// stored as a single parentLine entry.
				if (processed == 4)
				{
					if (processingCidChar)
					{
						result.CalculaterangeWithOverflow(arr[0], arr[0], VectorStack.parentLine, arr[2]);
						processed = 0;
					}
					else if (!processingCidRange) processed = 0;
				}

				// A cidrange line is complete after three tokens: low code, high code and the
				// first id.
				if (processed == 6)
				{
					if (processingCidRange)
					{
						result.CalculaterangeWithOverflow(arr[0], arr[2], VectorStack.childLock, arr[4]);
					}
					processed = 0;
				}
			}
			result.SortLists();
			return result;
		}

		/// <summary>
		/// Skips leading spaces, tabs and line breaks, then reads bytes up to the next whitespace,
		/// end of stream or full buffer, and returns the number of bytes stored.
		/// </summary>
		private static int ReadString(Stream stream, byte[] s)
		{
			int currentByte = 0;
			int count = 0;
			bool firstCharacter = false;
			while (count < s.Length)
			{
				currentByte = stream.ReadByte();
				if (currentByte == -1) break;
				if (currentByte == '\x20' || currentByte == '\n' || currentByte == '\r'
					|| currentByte == '\t')
				{
					if (!firstCharacter) continue;
					break;
				}
				s[count++] = (byte)currentByte;
				firstCharacter = true;
			}
			return count;
		}

		/// <summary>
		/// Combines the token bytes big-endian, so 0x12 0x34 gives 0x1234. Any count other than 1
		/// or 2 gives 0.
		/// </summary>
		private static ushort CalCode(byte[] sz, int count /* byte count: 1 or 2 */)
		{
			ushort code = 0;
			if (count == 1)
			{
				code = sz[0];
			}
			else if (count == 2)
			{
				code = (ushort)(256 * sz[0] + sz[1]);
			}
			return code;
		}

		/// <summary>
		/// Adds digits from right to left with a growing power of ten, so "123" gives 3 + 20 + 100.
		/// </summary>
		private static int ParseDecimal(byte[] sz, int count)
		{
			int result = 0;
			int mul = 1;
			for (int i = count - 1; i >= 0; i--)
			{
				result += (sz[i] - '0') * mul;
				mul *= 10;
			}
			return result;
		}

		/// <summary>
		/// Narrows the choice by string length and one character position, then confirms with an
		/// exact comparison before calling a builder. Some H and V names share a builder. A null or
		/// unknown name reaches the NotSupportedException.
		/// </summary>
		internal static CommandList GetPredefinedCMap(string encoding)
		{
			CommandList result = null;

			if (encoding != null)
			{
				int length = encoding.Length;

				switch (length)
				{
					case 15:
						switch (encoding[4])
						{
							case 'C':
								if (encoding == "/UniCNS-UTF16-H")
								{
									result = DeployIcon();
								}
								break;
							case 'J':
								if (encoding == "/UniJIS-UTF16-H")
								{
									result = DeleteWindow();
								}
								break;
							case 'b':
								if (encoding == "/Adobe-GB1-UCS2")
								{
									result = DisableActivator();
								}
								break;
							default:
								break;
						}
						break;
					case 18:
						switch (encoding[7])
						{
							case 'J':
								if (encoding == "/Adobe-Japan1-UCS2" || encoding == "/Adobe-Japan2-UCS2")
								{
									result = InsertBitmap();
								}
								break;
							case 'K':
								if (encoding == "/Adobe-Korea1-UCS2")
								{
									result = AddEmulator();
								}
								break;
							default:
								break;
						}
						break;
					case 12:
						switch (encoding[4])
						{
							case 's':
								if (encoding == "/90ms-RKSJ-H")
								{
									result = FreeTemplate();
								}
								else if (encoding == "/90ms-RKSJ-V")
								{
									result = FreeTemplate();
								}
								break;
							case 'p':
								if (encoding == "/KSCpc-EUC-H")
								{
									result = SaveDirectory();
								}
								break;
							case 'm':
								if (encoding == "/KSCms-UHC-H")
								{
									result = TestXmlFile();
								}
								break;
							case 'v':
								if (encoding == "/83pv-RKSJ-H")
								{
									result = JoinImage();
								}
								break;
							default:
								break;
						}
						break;
					case 13:
						switch (encoding[4])
						{
							case 's':
								if (encoding == "/90msp-RKSJ-H")
								{
									result = ListVector();
								}
								break;
							case 'G':
								if (encoding == "/UniGB-UCS2-H")
								{
									result = ListStream();
								}
								else if (encoding == "/UniGB-UCS2-V")
								{
									result = UpdateControl();
								}
								break;
							case 'K':
								if (encoding == "/UniKS-UCS2-H")
								{
									result = InsertRegistry();
								}
								break;
							default:
								break;
						}
						break;
					case 14:
						switch (encoding[4])
						{
							case 'C':
								if (encoding == "/UniCNS-UCS2-H")
								{
									result = AddDomain();
								}
								break;
							case 'G':
								if (encoding == "/UniGB-UTF16-H")
								{
									result = CleanSymbol();
								}
								break;
							case 'J':
								if (encoding == "/UniJIS-UCS2-H")
								{
									result = DeleteWindow();
								}
								else if (encoding == "/UniJIS-UCS2-V")
								{
									result = ChangeNode();
								}
								break;
							case 'K':
								if (encoding == "/UniKS-UTF16-H")
								{
									result = OrderComponent();
								}
								break;
							default:
								break;
						}
						break;
					case 10:
						switch (encoding[1])
						{
							case 'G':
								if (encoding == "/GBK-EUC-H")
								{
									result = RemoveBuilder();
								}
								break;
							case 'E':
								if (encoding == "/ETen-B5-H")
								{
									result = TestDockingPane();
								}
								else if (encoding == "/ETen-B5-V")
								{
									result = DisableConfig();
								}
								break;
							case 'K':
								if (encoding == "/KSC-EUC-H")
								{
									result = FindXmlFile();
								}
								break;
							default:
								break;
						}
						break;
					case 8:
						// Index 7 is the last character of an 8-character name, so it tells the H
						// and V variants apart.
						switch (encoding[7])
						{
							case 'H':
								if (encoding == "/GBK2K-H")
								{
									result = LoadPackage();
								}
								break;
							case 'V':
								if (encoding == "/GBK2K-V")
								{
									result = LoadPackage();
								}
								break;
							default:
								break;
						}
						break;

					// Names of lengths that have no branch above are compared directly.
					default:
						switch (encoding)
						{
							case "/Adobe-CNS1-UCS2":
								result = JoinTextFile();
								break;
							case "/GBKp-EUC-H":
								result = RemoveBuilder();
								break;
							case "/UniJIS-UCS2-HW-H":
								result = DeleteTemplate();
								break;
							default:
								break;
						}
						break;
				}
			}

			if (result == null)
			{
				throw new NotSupportedException("Encoding " + encoding + " is not supported");
			}
			return result;
		}

		private string m_Name;

		private CommandList m_Parent;

		private bool m_IsHorizontal;

		private List<CodeSpaceRange> m_CodeSpaceRanges;

		private List<ComponentOptions> m_Mappings;

		/// <summary>
		/// Holds the per-code values for currentUrl entries and the count-prefixed value lists for
		/// filterSet entries. Entries refer to it by index through their offset, so the table is
		/// only ever added to.
		/// </summary>
		private List<ushort> m_LookupTable;
	}
}
