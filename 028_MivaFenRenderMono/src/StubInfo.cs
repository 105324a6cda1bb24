/*
 * Builds and queries a character-code mapping table. CreateFromCMap parses a decoded stream into
 * code-space ranges and code-to-value ranges, GetCustom builds a single identity mapping, and
 * GetPredefined picks a named built-in table. Every builder adds entries through AddRange and must
 * call SortRanges before any lookup, because lookups binary-search the sorted list. The
 * byte-buffer GetMappedValue overload reads the next code from raw bytes using the code-space
 * ranges. The int overloads then turn that code into a value or value list, falling back to
 * BaseMap when no entry matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
	internal partial class StubInfo
	{
		#region Fields

		private string _name;

		/// <summary>
		/// Fallback table that both int GetMappedValue overloads consult recursively when no local
		/// entry covers the code.
		/// </summary>
		private StubInfo _baseMap;

		private bool _singleByte;

		/// <summary>
		/// Code-space entries, consulted only by the byte-buffer GetMappedValue overload to decide
		/// how many bytes form one code.
		/// </summary>
		private List<ProcessLoader> _ranges;

		/// <summary>
		/// Code-to-value entries; these must be sorted by SortRanges before the binary searches in
		/// GetMappedValue can work.
		/// </summary>
		private List<EditorDesigner> _singleValues;

		/// <summary>
		/// Shared pool of explicit values; entries of kind nodeCache or variableID store an index
		/// into this list in UncheckQueue.
		/// </summary>
		private List<ushort> _mappedValues;

		#endregion

		#region Constructors and Destructors

		internal StubInfo()
		{
			this._ranges = new List<ProcessLoader>();
			this._singleValues = new List<EditorDesigner>();
			this._mappedValues = new List<ushort>();
		}

		#endregion

		#region Properties

		internal string Name
		{
			get
			{
				return this._name;
			}

			set
			{
				this._name = value;
			}
		}

		internal StubInfo BaseMap
		{
			get
			{
				return this._baseMap;
			}

			set
			{
				this._baseMap = value;
			}
		}

		internal bool SingleByte
		{
			get
			{
				return this._singleByte;
			}

			set
			{
				this._singleByte = value;
			}
		}

		internal List<ProcessLoader> Ranges
		{
			get
			{
				return this._ranges;
			}
		}

		internal List<EditorDesigner> SingleValues
		{
			get
			{
				return this._singleValues;
			}
		}

		internal List<ushort> MappedValues
		{
			get
			{
				return this._mappedValues;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Caps the pool at 65536 entries, so every index in it still fits the ushort UncheckQueue;
		/// returns false instead of adding once the cap is reached.
		/// </summary>
		private bool AddMappedValue(ushort v)
		{
			if (this._mappedValues.Count >= ushort.MaxValue + 1)
			{
				return false;
			}

			this._mappedValues.Add(v);
			return true;
		}

		internal void AddRange(ushort srcCodeLo, ushort srcCodeHi, BookmarkCollection mappingType, ushort dstCodeLoOrVLength)
		{
			if (srcCodeLo > srcCodeHi)
			{
				// broken range
				return;
			}

			// Spans are capped at 16383; a longer range is split recursively, and the destination
			// advances by the same 16383 so consecutive codes keep consecutive values.
			if (srcCodeHi - srcCodeLo > 16383)
			{
				// if range length is too big
				// make several shorter ranges
				this.AddRange(srcCodeLo, (ushort)(srcCodeLo + 16383), mappingType, dstCodeLoOrVLength);
				this.AddRange((ushort)(srcCodeLo + 16383), srcCodeHi, mappingType, (ushort)(dstCodeLoOrVLength + 16383));
				return;
			}

			EditorDesigner item = new EditorDesigner();
			item.DisableBuilder = srcCodeLo;
			// Stores the span length rather than the high code, so a single-code range has 0 here.
			item.DisconnectConnection = (ushort)(srcCodeHi - srcCodeLo);
			item.IncreaseLine = mappingType;
			item.UncheckQueue = dstCodeLoOrVLength;

			this._singleValues.Add(item);
		}

		internal void AddRange(ushort srcCodeLo, ushort srcCodeHi, ushort dstCodeLo)
		{
			// A single code (lo == hi) is stored as categoryList and a real span as parentValues;
			// SortRanges relies on this split when deciding what it may merge.
			this.AddRange(srcCodeLo, srcCodeHi, srcCodeHi - srcCodeLo == 0 ? BookmarkCollection.categoryList : BookmarkCollection.parentValues, dstCodeLo);
		}

		/// <summary>
		/// Sorts the entries and then merges neighbours in place: indexBase marks the last kept
		/// entry, and each entry that cannot be merged is copied to the slot after it.
		/// </summary>
		internal void SortRanges()
		{
			if (this._singleValues.Count <= 1)
			{
				return;
			}

			this._singleValues.Sort(EditorDesigner.ResolveSymbol);

			int indexBase = 0;
			int indexNext = 1;

			while (indexNext < this._singleValues.Count)
			{
				EditorDesigner rangeBase = this._singleValues[indexBase];
				EditorDesigner rangeNext = this._singleValues[indexNext];

				// Entries of kind variableID are never merged and are always kept as they are.
				if (rangeNext.IncreaseLine == BookmarkCollection.variableID)
				{
					this._singleValues[++indexBase] = rangeNext;
					indexNext++;
					continue;
				}

				if (rangeBase.EnableXmlFile + 1 != rangeNext.DisableBuilder)
				{
					// not continuous
					this._singleValues[++indexBase] = rangeNext;
					indexNext++;
					continue;
				}

				int span = rangeNext.EnableXmlFile - rangeBase.DisableBuilder;

				// Checks whether the next range continues the base range's values. Example: base
				// covers code 10 with value 5, and next starts at code 11; the left side is 0 + 5
				// + 1 = 6, so they continue only if next maps to 6.
				if (rangeBase.EnableXmlFile - rangeBase.DisableBuilder + rangeBase.UncheckQueue + 1 == rangeNext.UncheckQueue)
				{
					// continuous values
					if ((rangeBase.IncreaseLine == BookmarkCollection.categoryList || rangeBase.IncreaseLine == BookmarkCollection.parentValues) &&
						span <= 16383)
					{
						// Two contiguous direct ranges merge into one parentValues range whose
						// span now reaches the end of rangeNext.
						rangeBase.IncreaseLine = BookmarkCollection.parentValues;
						rangeBase.DisconnectConnection = (ushort)span;
						indexNext++;
						continue;
					}

					if (rangeBase.IncreaseLine == BookmarkCollection.nodeCache &&
						rangeNext.IncreaseLine == BookmarkCollection.categoryList &&
						span <= 16383)
					{
						// Appending the single value to the pool extends the base's indexed run by
						// one slot, matching the offset GetMappedValue computes.
						if (this.AddMappedValue(rangeNext.UncheckQueue))
						{
							rangeBase.DisconnectConnection = (ushort)span;
							indexNext++;
							continue;
						}
					}

					// skip not compatible range
					this._singleValues[++indexBase] = rangeNext;
					indexNext++;
					continue;
				}

				// values are not continuous
				if (rangeBase.IncreaseLine == BookmarkCollection.categoryList &&
					rangeNext.IncreaseLine == BookmarkCollection.categoryList)
				{
					// The non-short-circuit & makes both appends run even if the first one fails.
					if (this.AddMappedValue(rangeBase.UncheckQueue) & this.AddMappedValue(rangeNext.UncheckQueue))
					{
						rangeBase.IncreaseLine = BookmarkCollection.nodeCache;
						rangeBase.DisconnectConnection = (ushort)span;
						// Count - 2 is the pool index of rangeBase's value, the first of the two
						// just appended.
						rangeBase.UncheckQueue = (ushort)(this._mappedValues.Count - 2);
						indexNext++;
						continue;
					}

					// too many mappings
					this._singleValues[++indexBase] = rangeNext;
					indexNext++;
					continue;
				}

				if (rangeBase.IncreaseLine == BookmarkCollection.nodeCache &&
					rangeNext.IncreaseLine == BookmarkCollection.categoryList &&
					span <= 16383)
				{
					if (this.AddMappedValue(rangeNext.UncheckQueue))
					{
						rangeBase.DisconnectConnection = (ushort)span;
						indexNext++;
						continue;
					}

					// too many mappings
					this._singleValues[++indexBase] = rangeNext;
					indexNext++;
					continue;
				}

				// skip not compatible range
				this._singleValues[++indexBase] = rangeNext;
				indexNext++;
			}
		}

		/// <summary>
		/// Reads up to 4 bytes big-endian. After each byte it checks for a code-space entry whose
		/// byte length equals the bytes read so far and whose bounds contain the value. Example:
		/// bytes 01 02 with only a two-byte range 0000–FFFF give no match after one byte, then
		/// return 258 with length 2.
		/// </summary>
		internal int GetMappedValue(byte[] buffer, int offset, out int length)
		{
			int value = 0;
			for (int i = 0, l = Math.Min(buffer.Length - offset, 4); i < l; i++)
			{
				value = (value << 8) | buffer[i + offset];

				// search value
				for (int j = 0; j < this._ranges.Count; j++)
				{
					if (this._ranges[j].ViewPath == i + 1)
					{
						if (value >= this._ranges[j].DisableBuilder && value <= this._ranges[j].DisconnectConnection)
						{
							length = i + 1;
							return value;
						}
					}
				}
			}

			// When no code-space entry matches, one byte is consumed and the result is 0.
			length = 1;
			return 0;
		}

		/// <summary>
		/// Binary search over the sorted entries; a code inside an entry maps to code - low +
		/// UncheckQueue. Example: an entry starting at 32 with UncheckQueue 1 maps code 34 to 3.
		/// </summary>
		internal int GetMappedValue(int code)
		{
			int low = 0, high = this._singleValues.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) >> 1;

				if (code < this._singleValues[middle].DisableBuilder)
				{
					high = middle - 1;
				}
				else if (code > this._singleValues[middle].EnableXmlFile)
				{
					low = middle + 1;
				}
				else
				{
					int off = code - this._singleValues[middle].DisableBuilder + this._singleValues[middle].UncheckQueue;
					if (this._singleValues[middle].IncreaseLine == BookmarkCollection.nodeCache)
					{
						// For nodeCache entries the computed offset is a pool index, not the value
						// itself.
						return this._mappedValues[off];
					}

					if (this._singleValues[middle].IncreaseLine == BookmarkCollection.variableID)
					{
						// A variableID entry holds several values, so this single-value overload
						// reports -1, the same result as an unmapped code.
						return -1;
					}

					return off;
				}
			}

			if (this._baseMap != null)
			{
				return this._baseMap.GetMappedValue(code);
			}

			// -1 is returned only after the whole BaseMap chain has been searched.
			return -1;
		}

		/// <summary>
		/// Writes the values into mappedValues and returns how many it wrote, or 0 when unmapped;
		/// the caller's array must hold the largest count stored in the pool.
		/// </summary>
		internal int GetMappedValue(int code, int[] mappedValues)
		{
			int low = 0, high = this._singleValues.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) >> 1;

				if (code < this._singleValues[middle].DisableBuilder)
				{
					high = middle - 1;
				}
				else if (code > this._singleValues[middle].EnableXmlFile)
				{
					low = middle + 1;
				}
				else
				{
					int off = code - this._singleValues[middle].DisableBuilder + this._singleValues[middle].UncheckQueue;
					if (this._singleValues[middle].IncreaseLine == BookmarkCollection.nodeCache)
					{
						mappedValues[0] = this._mappedValues[off];
						return 1;
					}

					if (this._singleValues[middle].IncreaseLine == BookmarkCollection.variableID)
					{
						int start = this._singleValues[middle].UncheckQueue;
						// A variableID run in the pool starts with its count, followed by that
						// many values.
						int count = this._mappedValues[start];
						for (int i = 0; i < count; i++)
						{
							mappedValues[i] = this._mappedValues[start + i + 1];
						}

						return this._mappedValues[start];
					}

					mappedValues[0] = off;
					return 1;
				}
			}

			if (this._baseMap != null)
			{
				return this._baseMap.GetMappedValue(code, mappedValues);
			}

			return 0;
		}

		/// <summary>
		/// Creates a table with one code-space entry of the given byte length over 0–65535 and an
		/// identity mapping. AddRange splits the identity mapping into 16383-wide pieces, and
		/// SortRanges then merges them back where their values continue.
		/// </summary>
		internal static StubInfo GetCustom(bool singleByte, int size)
		{
			StubInfo map = new StubInfo();
			map._name = FormContext.CleanServer(43435) + (singleByte ? FormContext.CleanServer(29542) : FormContext.CleanServer(29584));
			map._singleByte = singleByte;
			// Arguments follow the same order as the codespacerange parser below: byte length, low
			// code, high code.
			map._ranges.Add(new ProcessLoader((ushort)size, 0, ushort.MaxValue));
			map.AddRange(0, ushort.MaxValue, 0);
			map.SortRanges();
			return map;
		}

		internal static StubInfo CreateFromCMap(PdfCosStream stream)
		{
			StubInfo map = new StubInfo();
			map._singleByte = true;
			byte[] scanner = new byte[16384];
			bool isInCodeSpaceRange = false;
			bool isInCidRange = false;
			bool isInBfRange = false;
			PdfBlockStream decodedStream = stream.DecodedStream as PdfBlockStream;

			bool isDone = false;
			int readed;
			int j = 0;
			ushort[] data = new ushort[128];
			DirectorySerializer parser = new DirectorySerializer(decodedStream);
			NetworkStack element = NetworkStack.versionCount;
			// Each JoinStub call writes the next token into scanner; a negative length or a
			// versionCount element ends parsing.
			while (!isDone)
			{
				readed = parser.JoinStub(scanner, out element);
				if (readed < 0 || element == NetworkStack.versionCount)
				{
					isDone = true;
					break;
				}

				string keyword = Encoding.UTF8.GetString(scanner, 0, readed).Trim();

				// Begin markers reset j, so each section starts filling data from slot 0.
				if (keyword == "begincodespacerange")
				{
					isInCodeSpaceRange = true;
					j = 0;
					continue;
				}

				if (keyword == "endcodespacerange")
				{
					isInCodeSpaceRange = false;
					continue;
				}

				if (keyword == "begincidrange")
				{
					isInCidRange = true;
					j = 0;
					continue;
				}

				if (keyword == "beginbfrange")
				{
					isInBfRange = true;
					j = 0;
					continue;
				}

				if (keyword == "endcidrange")
				{
					isInCidRange = false;
					continue;
				}

				if (keyword == "endbfrange")
				{
					isInBfRange = false;
					continue;
				}

				// Each token fills two slots, its decoded value and its byte length, so after two
				// tokens data holds low, low length, high and high length.
				if (isInCodeSpaceRange)
				{
					data[j++] = DecodeUInt16(scanner, readed);
					data[j++] = (ushort)readed;
					if (j == 4)
					{
						map._ranges.Add(new ProcessLoader(data[1], data[0], data[2]));
						j = 0;
					}
				}
				else if (isInCidRange || isInBfRange)
				{
					// handlerAvailable tokens are decoded as one- or two-byte big-endian codes,
					// and all other tokens as decimal digits.
					if (element == NetworkStack.handlerAvailable)
					{
						data[j++] = DecodeUInt16(scanner, readed);
					}
					else
					{
						data[j++] = (ushort)Decode(scanner, readed);
					}

					data[j++] = (ushort)readed;

					// Three tokens, six slots, make one entry: data[0] is the low code, data[2]
					// the high code and data[4] the first destination value.
					if (j == 6)
					{
						if (isInCidRange)
						{
							map.AddRange(data[0], data[2], BookmarkCollection.parentValues, data[4]);
							j = 0;
						}
					}

					if (j == 6)
					{
						if (isInBfRange)
						{
							map.AddRange(data[0], data[2], BookmarkCollection.parentValues, data[4]);
						}

						j = 0;
					}
				}
			}

			map.SortRanges();
			return map;
		}

		/// <summary>
		/// Collects the next whitespace-delimited word into scanner, skipping leading spaces, tabs,
		/// CR and LF. It stops at trailing whitespace, end of stream or a full buffer and returns
		/// the word length, which is 0 at end of stream.
		/// </summary>
		private static int ReadTrimmed(Stream stream, byte[] scanner)
		{
			int offset = 0, b = 0;
			bool isInWord = false;

			while (offset < scanner.Length)
			{
				b = stream.ReadByte();
				if (b == -1)
				{
					// end of file
					break;
				}

				if (b == 0x20 || b == 0x0A || b == 0x0D || b == 0x09)
				{
					if (isInWord)
					{
						break;
					}

					continue;
				}

				scanner[offset++] = (byte)b;
				isInWord = true;
			}

			return offset;
		}

		/// <summary>
		/// Big-endian decode of one or two bytes, e.g. 12 34 gives 4660; any other length gives 0.
		/// </summary>
		private static ushort DecodeUInt16(byte[] buffer, int length)
		{
			ushort value = 0;
			if (length == 1)
			{
				value = buffer[0];
			}
			else if (length == 2)
			{
				value = (ushort)(buffer[0] * 256 + buffer[1]);
			}

			return value;
		}

		/// <summary>
		/// Reads the bytes as ASCII decimal digits from right to left, e.g. "123" gives 3 + 20 +
		/// 100.
		/// </summary>
		private static int Decode(byte[] buffer, int length)
		{
			int value = 0, coeff = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				value = value + (buffer[i] - 0x30) * coeff;
				coeff = coeff * 10;
			}

			return value;
		}

		/// <summary>
		/// Narrows the choice by name length and one character before the full string comparison.
		/// Several names map to the same factory, and a null or unmatched name falls through to the
		/// NotSupportedException.
		/// </summary>
		internal static StubInfo GetPredefined(string name)
		{
			if (name != null)
			{
				switch (name.Length)
				{
					case 15:
						switch (name[4])
						{
							case 'C':
								if (name == FormContext.CleanServer(43624))
								{
									return CloneProcess();
								}

								break;

							case 'J':
								if (name == FormContext.CleanServer(43655))
								{
									return SearchWindow();
								}

								break;

							case 'b':
								if (name == FormContext.CleanServer(40579))
								{
									return CopyPartition();
								}

								break;
						}

						break;

					case 18:
						switch (name[7])
						{
							case 'J':
								if (name == FormContext.CleanServer(40610) || name == FormContext.CleanServer(40647))
								{
									return TestFile();
								}

								break;

							case 'K':
								if (name == FormContext.CleanServer(40684))
								{
									return DisposeBuilder();
								}

								break;
						}

						break;

					case 12:
						switch (name[4])
						{
							case 'm':
								if (name == FormContext.CleanServer(43786))
								{
									return RemoveSolution();
								}

								break;

							case 'p':
								if (name == FormContext.CleanServer(43761))
								{
									return DetachXmlFile();
								}

								break;

							case 's':
								if (name == FormContext.CleanServer(43711) || name == FormContext.CleanServer(43736))
								{
									return OpenMethod();
								}

								break;

							case 'v':
								if (name == FormContext.CleanServer(43686))
								{
									return CloneGroup();
								}

								break;
						}

						break;

					case 13:
						switch (name[4])
						{
							case 'G':
								if (name == FormContext.CleanServer(43838))
								{
									return DeleteDrive();
								}

								if (name == FormContext.CleanServer(43865))
								{
									return AddSolution();
								}

								break;

							case 'K':
								if (name == FormContext.CleanServer(43892))
								{
									return ExtractSelection();
								}

								break;

							case 's':
								if (name == FormContext.CleanServer(43811))
								{
									return CopyStore();
								}

								break;
						}

						break;

					case 14:
						switch (name[4])
						{
							case 'C':
								if (name == FormContext.CleanServer(43919))
								{
									return DisableDialog();
								}

								break;

							case 'G':
								if (name == FormContext.CleanServer(43948))
								{
									return CopyPlugin();
								}

								break;

							case 'J':
								if (name == FormContext.CleanServer(43977))
								{
									return SearchWindow();
								}

								if (name == FormContext.CleanServer(44006))
								{
									return ViewAssembly();
								}

								break;

							case 'K':
								if (name == FormContext.CleanServer(44035))
								{
									return EnableStub();
								}

								break;
						}

						break;

					case 10:
						switch (name[1])
						{
							case 'E':
								if (name == FormContext.CleanServer(44064))
								{
									return SearchActivity();
								}

								if (name == FormContext.CleanServer(44085))
								{
									return CloseDrive();
								}

								break;

							case 'G':
								if (name == FormContext.CleanServer(40389))
								{
									return DetachDockingPane();
								}

								break;

							case 'K':
								if (name == FormContext.CleanServer(44106))
								{
									return ChangeView();
								}

								break;
						}

						break;

					case 8:
						switch (name[7])
						{
							case 'H':
								if (name == FormContext.CleanServer(44150))
								{
									return SplitBitmap();
								}

								break;

							case 'V':
								if (name == FormContext.CleanServer(44167))
								{
									return SplitBitmap();
								}

								break;
						}

						break;

					case 16:
						if (name == FormContext.CleanServer(40546))
						{
							return ResolveAspect();
						}

						break;

					case 11:
						if (name == FormContext.CleanServer(44127))
						{
							return DetachDockingPane();
						}

						break;

					case 17:
						if (name == FormContext.CleanServer(44184))
						{
							return ToggleResource();
						}

						break;

					default:
						break;
				}
			}

			throw new NotSupportedException("Encoding mapping object for '" + name + "' is not available.");
		}

		#endregion
	}
}
