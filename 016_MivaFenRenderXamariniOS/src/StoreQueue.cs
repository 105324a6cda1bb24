/*
 * Maps character codes to CIDs (character identifiers) for text rendering. A StoreQueue is built
 * either as an identity map, from a parsed CMap stream, or by name from a fixed set of predefined
 * builders. Building happens in two steps: AddCMapRange adds entries, then MergeCMapRanges sorts
 * and compacts them. After that, ReadCharacterCode splits encoded bytes into codes using the
 * codespace Ranges. LookCMap_LookUpCID and GetCMapLookUpListLength binary-search the merged CMaps
 * and fall back to the Next map when no entry contains the code. The PMaps list holds the values
 * that indirect and sequence entries read from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class StoreQueue
	{
		private string name;
		/// <summary>
		/// Fallback map: both lookups defer to it only when no entry of this map contains the code,
		/// so chains are searched front to back.
		/// </summary>
		private StoreQueue next;
		private bool isOutput;
		/// <summary>
		/// Codespace ranges, read only by ReadCharacterCode to decide how many bytes form one code.
		/// </summary>
		private List<MethodSerializer> ranges;
		/// <summary>
		/// Mapping entries. After MergeCMapRanges they are sorted, which the binary searches in the
		/// lookups depend on.
		/// </summary>
		private List<ControlOptions> cmaps;
		/// <summary>
		/// Shared value pool. Indirect entries index into it per code, and sequence entries store a
		/// count followed by that many values.
		/// </summary>
		private List<UInt16> pmaps;

		internal StoreQueue()
		{
			ranges = new List<MethodSerializer>();
			cmaps = new List<ControlOptions>();
			pmaps = new List<UInt16>();
		}

		internal string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		internal StoreQueue Next
		{
			get 
			{ 
				return next; 
			}
			set
			{
				next = value;
			}
		}

		internal bool IsNonSingleByteEncoding
		{
			get 
			{ 
				return isOutput; 
			}
			set
			{ 
				isOutput = value;
			}
		}

		internal List<MethodSerializer> Ranges
		{
			get
			{
				return ranges;
			}
		}

		internal List<ControlOptions> CMaps
		{
			get
			{
				return cmaps;
			}
		}

		internal List<UInt16> PMaps
		{
			get
			{
				return pmaps;
			}
		}

		#region CMap
		/// <summary>
		/// Caps the pool at 65536 entries so every index still fits the UInt16 ListNetwork field. A
		/// false return makes MergeCMapRanges keep entries separate instead of merging them.
		/// </summary>
		private bool AddPMapEntry(UInt16 value)
		{
			if (pmaps.Count >= 65536)
			{
				return false;
			}

			pmaps.Add(value);

			return true;
		}

		/// <summary>
		/// Stores a run of codes whose results start at pmapStart; SelectDevice holds the span, not
		/// the end code. A reversed range is ignored. A span over 16383 is split recursively: for
		/// example, 0..20000 becomes a call for 0..16383 and another starting at 16383 with
		/// pmapStart advanced by 16383.
		/// </summary>
		internal void AddCMapRange(UInt16 startCode, UInt16 endCode, BitmapTable type, UInt16 pmapStart)
		{
			if (startCode > endCode)
			{
				return;
			}

			if (endCode - startCode > 16383)
			{
				AddCMapRange(startCode, (UInt16)(startCode + 16383), type, pmapStart);
				AddCMapRange((UInt16)(startCode + 16383), endCode, type, (UInt16)(pmapStart + 16383));
				return;
			}

			ControlOptions range = new ControlOptions();
			range.ReduceActivity = startCode;
			range.SelectDevice = (UInt16)(endCode - startCode);
			range.FormatSolution = type;
			range.ListNetwork = pmapStart;

			cmaps.Add(range);
		}

		/// <summary>
		/// Picks the entry type from the range shape: a single code becomes managerCache, and a
		/// wider run becomes uriCache.
		/// </summary>
		internal void AddCMapRangeBadForValueTypes(UInt16 startCode, UInt16 endCode, UInt16 pmapStart)
		{
			UInt16 col0 = startCode;
			UInt16 col1 = endCode;
			AddCMapRange(col0, col1, col1 != col0 ? BitmapTable.uriCache : BitmapTable.managerCache, pmapStart);
		}

		/// <summary>
		/// Compacts the sorted entries in place with two indices: i is the last kept entry and j is
		/// the candidate. A candidate is either absorbed into cmaps[i] or copied to cmaps[++i], and
		/// the leftover tail is removed at the end. Absorbing only happens when j's first code
		/// follows i's ReduceDeployment bound and the merged span stays within 16383, matching the
		/// limit AddCMapRange uses.
		/// </summary>
		internal void MergeCMapRanges()
		{
			if (cmaps.Count <= 1)
			{
				return;
			}

			cmaps.Sort(new Comparison<ControlOptions>(ControlOptions.SortDevice));
			
			int i = 0;
			int j = 1;
			ControlOptions next = cmaps[j];
			while (j < cmaps.Count)
			{
				// Sequence entries are never merged, so they are always kept as they are.
				if (cmaps[j].FormatSolution != BitmapTable.cancelPosition)
				{
					if (cmaps[i].ReduceDeployment + 1 == cmaps[j].ReduceActivity)
					{
						// Results are contiguous when j continues i's run. For example, if i is a
						// single code 0x41 mapped to 5 (ReduceDeployment equal to ReduceActivity),
						// then 0 + 5 + 1 = 6, so j at 0x42 mapped to 6 extends it.
						if (cmaps[i].ReduceDeployment - cmaps[i].ReduceActivity + cmaps[i].ListNetwork + 1 == cmaps[j].ListNetwork)
						{
							// A direct entry followed by a contiguous run becomes one uriCache
							// range that computes results by offset, with no pool storage needed.
							if (cmaps[i].FormatSolution == BitmapTable.managerCache || cmaps[i].FormatSolution == BitmapTable.uriCache)
							{
								if (cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity <= 16383)
								{
									cmaps[i].FormatSolution = BitmapTable.uriCache;
									cmaps[i].SelectDevice = (UInt16)(cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity);

									j++;
									continue;
								}
							}

							// An indirect entry can take a following single code by appending that
							// code's value to the pool. If the pool is full, j is kept as its own
							// entry.
							if (cmaps[i].FormatSolution == BitmapTable.handlerInitialized && cmaps[j].FormatSolution == BitmapTable.managerCache)
							{
								if (cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity <= 16383)
								{
									if (AddPMapEntry(cmaps[j].ListNetwork))
									{
										cmaps[i].SelectDevice = (UInt16)(cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity);
									}
									else
									{
										cmaps[++i] = cmaps[j];
									}

									j++;
									continue;
								}
							}

							if (cmaps[i].FormatSolution == BitmapTable.handlerInitialized)
							{
								if (cmaps[j].FormatSolution == BitmapTable.uriCache)
								{
									cmaps[++i] = cmaps[j];

									j++;
									continue;
								}
							}

							cmaps[++i] = cmaps[j];
						}
						else
						{
							// When two adjacent single codes have unrelated results, i becomes
							// indirect. Both values are appended and ListNetwork points at the
							// first of them. For example, 0x41 mapped to 9 and 0x42 mapped to 3
							// push 9 and 3, and a lookup of 0x42 then reads pmaps at Count-1,
							// which is 3.
							if (cmaps[i].FormatSolution == BitmapTable.managerCache)
							{
								if (cmaps[j].FormatSolution == BitmapTable.managerCache)
								{
									if (AddPMapEntry(cmaps[i].ListNetwork) && AddPMapEntry(cmaps[j].ListNetwork))
									{
										cmaps[i].FormatSolution = BitmapTable.handlerInitialized;
										cmaps[i].SelectDevice = (UInt16)(cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity);
										cmaps[i].ListNetwork = (UInt16)(pmaps.Count - 2);

										j++;
										continue;
									}
								}
							}

							if (cmaps[i].FormatSolution == BitmapTable.handlerInitialized)
							{
								if (cmaps[j].FormatSolution == BitmapTable.managerCache)
								{
									if (cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity <= 16383)
									{
										if (AddPMapEntry(cmaps[j].ListNetwork))
										{
											cmaps[i].SelectDevice = (UInt16)(cmaps[j].ReduceDeployment - cmaps[i].ReduceActivity);

											j++;
											continue;
										}
									}
								}
							}

							cmaps[++i] = cmaps[j];
						}
					}
					else
					{
						cmaps[++i] = cmaps[j];
					}
				}
				else
				{
					cmaps[++i] = cmaps[j];
				}

				j++;
			}

			// Drops the slots past i, which are stale copies left behind by the in-place
			// compaction.
			cmaps.RemoveRange(i + 1, cmaps.Count - i - 1);
		}

		/// <summary>
		/// Reads a character code of up to four bytes, matching it against the codespace ranges.
		/// </summary>
		/// <param name="data">Encoded bytes.</param>
		/// <param name="offset">Position of the first byte of the code.</param>
		/// <param name="length">Returns the number of bytes used by the code, 1 when no range matches.</param>
		/// <returns>The character code, or 0 when no range matches.</returns>
		internal int ReadCharacterCode(byte[] data, int offset, out int length)
		{
			int code = 0;
			// Reads at most four bytes and never past the end of data. With offset at data.Length
			// no byte is read, and the method returns 0 with length 1.
			int maxBytes = Math.Min(data.Length - offset, 4);
			for (int byteCount = 1; byteCount <= maxBytes; byteCount++)
			{
				// Builds the code big-endian one byte at a time and tests it only against ranges
				// declared for that byte count. For example, bytes 0x12 0x34 test 0x12 against
				// one-byte ranges first, then 0x1234 against two-byte ranges.
				code = (code << 8) | data[offset + byteCount - 1];
				foreach (MethodSerializer range in ranges)
				{
					if (range.RebuildSolution == byteCount && code >= range.ReduceActivity && code <= range.SelectDevice)
					{
						length = byteCount;
						return code;
					}
				}
			}

			length = 1;
			return 0;
		}

		/* Retrieve the CID for the specified character using
         * the given CMap.
         */
		internal int LookCMap_LookUpCID(int code)
		{
			/* Do a binary search on the CMap database. */
			int left = 0;
			int right = cmaps.Count - 1;
			while (left <= right)
			{
				// Halving the sum of two non-negative indices keeps the midpoint within
				// 0..Count-1.
				int middle = (left + right) >> 1;
				if (code < cmaps[middle].ReduceActivity)
					right = middle - 1;
				else if (code > cmaps[middle].ReduceDeployment)
					left = middle + 1;
				else
				{
					// calculate PDF CID
					int pmapIndex = code - cmaps[middle].ReduceActivity + cmaps[middle].ListNetwork;
					
					if (cmaps[middle].FormatSolution == BitmapTable.handlerInitialized)
					{
						return pmaps[pmapIndex];
					}
					else if (cmaps[middle].FormatSolution == BitmapTable.cancelPosition)
					{
						// Sequence entries have no single result here, so they report -1 just like
						// an unmapped code. GetCMapLookUpListLength returns their values instead.
						return -1;
					}
					else
					{
						return pmapIndex;
					}
				}
			}

			if (next != null)
			{
				return next.LookCMap_LookUpCID(code);
			}

			return -1;
		}

		/// <summary>
		/// Writes the result values into returnedValues and returns how many were written, or 0
		/// when no map in the chain contains the code. The caller must size returnedValues to hold
		/// the longest sequence stored in pmaps.
		/// </summary>
		internal int GetCMapLookUpListLength(int code, int[] returnedValues)
		{
			int j;
			int pmapSeqLength;

			/* Do a binary search on the CMap database. */
			int left = 0;
			int right = cmaps.Count - 1;
			while (left <= right)
			{
				int middle = (left + right) >> 1;
				if (code < cmaps[middle].ReduceActivity)
				{
					right = middle - 1;
				}
				else if (code > cmaps[middle].ReduceDeployment)
				{
					left = middle + 1;
				}
				else
				{
					int pmapIndex = code - cmaps[middle].ReduceActivity + cmaps[middle].ListNetwork;
					if (cmaps[middle].FormatSolution == BitmapTable.handlerInitialized)
					{

						returnedValues[0] = pmaps[pmapIndex];
						return 1;
					}

					if (cmaps[middle].FormatSolution == BitmapTable.cancelPosition)
					{
						// For sequence entries, ListNetwork is the pool position of a count, with
						// the values following it. Every code in the entry yields the same
						// sequence.
						pmapSeqLength = cmaps[middle].ListNetwork;
						for (j = 0; j < pmaps[pmapSeqLength]; j++)
						{
							returnedValues[j] = pmaps[pmapSeqLength + j + 1];
						}

						return pmaps[pmapSeqLength];
					}

					returnedValues[0] = pmapIndex;
					return 1;
				}
			}

			if (Next != null)
			{
				return Next.GetCMapLookUpListLength(code, returnedValues);
			}

			return 0;
		}
		#endregion

		/// <summary>
		/// Builds a map that returns each code unchanged. The whole 0..65535 range is split into
		/// uriCache pieces whose pmapStart equals their first code, so code 20000 resolves to 20000
		/// - start + start = 20000. The block argument goes in the same constructor position that
		/// ParseCMap fills with the codespace token length.
		/// </summary>
		internal static StoreQueue CreateIdentity(bool encoding, int block)
		{
			StoreQueue font = new StoreQueue();

			font.Name = ToolbarType.UnregisterClient(144) + (encoding ? ToolbarType.UnregisterClient(166) : ToolbarType.UnregisterClient(163));
			font.IsNonSingleByteEncoding = encoding;

			font.Ranges.Add(new MethodSerializer((UInt16)block, 0, 65535));
			font.AddCMapRangeBadForValueTypes(0, 65535, 0);
			font.MergeCMapRanges();

			return font;
		}

		internal static StoreQueue ParseCMap(MivaFen.Core.Cos.PdfCosStream cmapStream)
		{
			StoreQueue cmap = new StoreQueue();
			cmap.IsNonSingleByteEncoding = true;            
			// Token buffer. lengthRead is the number of bytes the lexer placed in it for the
			// current token.
			byte[] buffer = new byte[16384];
			bool isCodespace = false;
			bool isCIDRange = false;
			bool isBFRange = false;
			PdfBlockStream blockStream = cmapStream.DecodedStream as PdfBlockStream;            
			bool readCMapCommand = false;
			int lengthRead = 0;
			int currentNumberInCommand = 0;            
			// Each token takes two slots, its value then its length, so slot counts of 4 and 6
			// mean two and three tokens.
			UInt16[] numbersInCommand = new UInt16[128];
			VectorList lexer = new VectorList(blockStream);
			ProcessConverter tokenType = ProcessConverter.pathInitialized;             
			while (readCMapCommand == false)
			{
				lengthRead = lexer.LoadToolbox(buffer, out tokenType);
				// A negative length or a pathInitialized token ends parsing, and whatever entries
				// were collected are still merged and returned.
				if ((lengthRead < 0) || (tokenType == ProcessConverter.pathInitialized))
				{
					readCMapCommand = true;
					break;
				}

				string cmdString = System.Text.Encoding.UTF8.GetString(buffer, 0, lengthRead).Trim();

				if (cmdString == ToolbarType.UnregisterClient(169))
				{
					isCodespace = true;
					currentNumberInCommand = 0;
				}
				else if (cmdString == ToolbarType.UnregisterClient(208))
				{
					isCodespace = false;
				}
				else if (cmdString == ToolbarType.UnregisterClient(243))
				{
					isCIDRange = true;
					currentNumberInCommand = 0;
				}
				else if (cmdString == ToolbarType.UnregisterClient(268))
				{
					isBFRange = true;
					currentNumberInCommand = 0;
				}
				else if (cmdString == ToolbarType.UnregisterClient(295))
				{
					isCIDRange = false;
				}
				else if (cmdString == ToolbarType.UnregisterClient(316))
				{
					isBFRange = false;
				}
				else if (isCodespace)
				{
					// Codespace tokens are converted with BytesToCode, which yields 0 for lengths
					// other than 1 or 2.
					numbersInCommand[currentNumberInCommand++] = BytesToCode(buffer, lengthRead);
					numbersInCommand[currentNumberInCommand++] = (UInt16)lengthRead;

					if (currentNumberInCommand == 4)
					{
						// Arguments are passed as (low token length, low code, high code).
						cmap.Ranges.Add(new MethodSerializer(numbersInCommand[1], numbersInCommand[0], numbersInCommand[2]));
						currentNumberInCommand = 0;
					}
				}
				else if (isCIDRange || isBFRange)
				{
					// cancelDisposed tokens are taken as raw code bytes, and any other token is
					// parsed as decimal digits.
					if (tokenType == ProcessConverter.cancelDisposed)
					{
						numbersInCommand[currentNumberInCommand++] = BytesToCode(buffer, lengthRead);
					}
					else
					{
						numbersInCommand[currentNumberInCommand++] = (UInt16)ParseDecimal(buffer, lengthRead);
					}

					// Length
					numbersInCommand[currentNumberInCommand++] = (UInt16)lengthRead;

					if (currentNumberInCommand == 4)
					{
						if (isCIDRange)
						{
							// Two tokens form a single-code entry: the first token's code maps to
							// the second token's value.
							cmap.AddCMapRange(numbersInCommand[0], numbersInCommand[0], BitmapTable.managerCache, numbersInCommand[2]);
							currentNumberInCommand = 0;
						}
						else if (isBFRange == false)
						{
							currentNumberInCommand = 0;
						}
					}
					if (currentNumberInCommand == 6)
					{
						if (isBFRange)
						{
							// Three tokens form a range entry: the first through second code map
							// to values starting at the third token's value.
							cmap.AddCMapRange(numbersInCommand[0], numbersInCommand[2], BitmapTable.uriCache, numbersInCommand[4]);
						}

						currentNumberInCommand = 0;
					}            
				}
			}

			cmap.MergeCMapRanges();

			return cmap;
		}

		/// <summary>
		/// Returns the next whitespace-separated token and how many bytes were stored. It skips
		/// leading space, LF, CR and tab, consumes the whitespace that ends the token, and stops
		/// early when the buffer fills or the stream ends. It returns 0 when only whitespace
		/// remains.
		/// </summary>
		private static int ReadToken(Stream stream, byte[] buffer)
		{

			int i = 0;
			int b = 0;
			bool startFound = false;

			// len must be <= buffer.Length.
			while (i < buffer.Length)
			{
				b = stream.ReadByte();
				if (b == -1)
				{
					break;
				}

				if (b == 32 || b == 10 || b == 13 || b == 9)
				{
					if (startFound == false)
					{
						continue;
					}
					else
					{
						break;
					}
				}
				buffer[i++] = (byte)b;
				startFound = true;
			}

			return i;            
		}

		/// <summary>
		/// Combines one or two bytes into a big-endian code. Other lengths give zero.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		private static UInt16 BytesToCode(byte[] start, int length)
		{
			UInt16 value = 0;
			if (length == 1)
			{
				value = start[0];
			}
			else if (length == 2)
			{
				// For example, bytes 0x12 and 0x34 give 0x1234.
				value = (UInt16)(256 * start[0] + start[1]);
			}

			return value;        
		}

		/// <summary>
		/// Accumulates ASCII digits from right to left with growing powers of ten. For example,
		/// "123" gives 3*1 + 2*10 + 1*100 = 123.
		/// </summary>
		private static int ParseDecimal(byte[] start, int length)
		{
			int decInt = 0;
			int index = 1;
			for (int z = length - 1; z >= 0; z--)
			{
				decInt += ((start[z] - 48) * index);
				index *= 10;
			}

			return decInt; 
		}

		internal static StoreQueue GetPredefinedCMap(String name)
		{
			StoreQueue font = null;

			// The switch narrows the candidates by the value SearchTreeNode returns for the name.
			// Each case then compares the full name, so a different name that yields the same
			// value does not select the wrong builder. Some builders are reached from two cases.
			uint value = ContextService.SearchTreeNode(name);
			switch (value)
			{
				case 100171260:
					if (name == ToolbarType.UnregisterClient(1074))
					{
						font = JoinDirectory();
					}
					break;
				case 119755987:
					if (name == ToolbarType.UnregisterClient(837))
					{
						font = ViewDisk();
					}
					break;
				case 447284496:
					if (name == ToolbarType.UnregisterClient(972))
					{
						font = CloneNetwork();
					}
					break;
				case 492275787:
					if (name == ToolbarType.UnregisterClient(564))
					{
						font = ViewActivator();
					}
					break;
				case 623084557:
					if (name == ToolbarType.UnregisterClient(858))
					{
						font = SaveConnection();
					}
					break;
				case 665989503:
					if (name == ToolbarType.UnregisterClient(730))
					{
						font = IncreaseLine();
					}
					break;
				case 670269791:
					if (name == ToolbarType.UnregisterClient(514))
					{
						font = DetachConnection();
					}
					break;
				case 727162453:
					if (name == ToolbarType.UnregisterClient(539))
					{
						font = ViewActivator();
					}
					break;
				case 812699211:
					if (name == ToolbarType.UnregisterClient(937))
					{
						font = FindEmulator();
					}
					break;
				case 858053874:
					if (name == ToolbarType.UnregisterClient(803))
					{
						font = SearchToolbar();
					}
					break;
				case 927157739:
					if (name == ToolbarType.UnregisterClient(1049))
					{
						font = UpdateDevice();
					}
					break;
				case 1142403802:
					if (name == ToolbarType.UnregisterClient(1028))
					{
						font = UpdateDomain();
					}
					break;
				case 1160051016:
					if (name == ToolbarType.UnregisterClient(820))
					{
						font = SearchToolbar();
					}
					break;
				case 1582044006:
					if (name == ToolbarType.UnregisterClient(372))
					{
						font = SortOptions();
					}
					break;
				case 1666120111:
					if (name == ToolbarType.UnregisterClient(589))
					{
						font = BuildBuilder();
					}
					break;
				case 1841403943:
					if (name == ToolbarType.UnregisterClient(1003))
					{
						font = RebuildPartition();
					}
					break;
				case 2044433993:
					if (name == ToolbarType.UnregisterClient(477))
					{
						font = AddRegistry();
					}
					break;
				case 2331790659:
					if (name == ToolbarType.UnregisterClient(780))
					{
						font = ProcessDisk();
					}
					break;
				case 2486247263:
					if (name == ToolbarType.UnregisterClient(403))
					{
						font = ProcessFile();
					}
					break;
				case 2578414776:
					if (name == ToolbarType.UnregisterClient(645))
					{
						font = CloneForm();
					}
					break;
				case 2616882323:
					if (name == ToolbarType.UnregisterClient(759))
					{
						font = ProcessDisk();
					}
					break;
				case 2853211756:
					if (name == ToolbarType.UnregisterClient(440))
					{
						font = ProcessFile();
					}
					break;
				case 3000590789:
					if (name == ToolbarType.UnregisterClient(879))
					{
						font = CloneNetwork();
					}
					break;
				case 3302587931:
					if (name == ToolbarType.UnregisterClient(908))
					{
						font = GenerateDisk();
					}
					break;
				case 3515917100:
					if (name == ToolbarType.UnregisterClient(676))
					{
						font = OpenProject();
					}
					break;
				case 3667469633:
					if (name == ToolbarType.UnregisterClient(1103))
					{
						font = CloneTreeNode();
					}
					break;
				case 3885024718:
					if (name == ToolbarType.UnregisterClient(703))
					{
						font = CloseStore();
					}
					break;
				case 4263314825:
					if (name == ToolbarType.UnregisterClient(339))
					{
						font = RegisterOptions();
					}
					break;
				case 4276642653:
					if (name == ToolbarType.UnregisterClient(616))
					{
						font = NavigateXmlFile();
					}
					break;
			}

			// Any name without a matching case, or whose exact comparison fails, ends in
			// NotSupportedException with the name in its message, so this method never returns
			// null.
			if (object.ReferenceEquals(font, null)) 
			{
				throw new NotSupportedException(ToolbarType.UnregisterClient(1130) + name + ToolbarType.UnregisterClient(1149)); 
			}

			return font;
		}
	}
}
