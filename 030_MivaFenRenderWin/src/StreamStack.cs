/*
 * Turns byte sequences into integer codes, then maps codes to values through sorted range entries.
 * A table is built in one of two ways: EditDialog reads keyword-delimited groups of tokens from a
 * decoded stream, and SaveToolbox builds a uniform table. Both finish with ListMethod, which sorts
 * the range entries and merges neighbours. At lookup, ViewVector cuts the next code out of a byte
 * buffer. GenerateDeployment or IncreaseSymbol then resolve that code by binary search, and fall
 * back to the stack in RemoveContext when no entry covers it. Entries whose values don't follow
 * their codes share the FIntervalInfoList pool, reached through each entry's BuildSelection index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds three lists that work together: byte-length windows for splitting input into codes,
	/// range entries mapping codes to values, and a pool of explicit values those entries index
	/// into.
	/// </summary>
	internal class StreamStack
	{
		private string stackName;
		/// <summary>
		/// Fallback table; lookups that match no local range entry are passed down this chain.
		/// </summary>
		private StreamStack baseStack;
		private bool isHorizontal;
		/// <summary>
		/// Each entry pairs a byte count (CopyEmulator) with an inclusive code window
		/// (FormatReference..UnregisterPartition) that ViewVector tests.
		/// </summary>
		private List<BuilderToken> FStackInfoList;
		/// <summary>
		/// Range entries: start code, span (UnregisterPartition = end minus start), kind and start
		/// value or pool index. Binary searches below need this list in ascending code order, which
		/// ListMethod establishes.
		/// </summary>
		private List<ProjectInfo> FRangeInfoList;
		/// <summary>
		/// Value pool; entries of kind fontCollection read one value per code from here, and
		/// handlerDisposed entries read a count followed by that many values.
		/// </summary>
		private List<ushort> FIntervalInfoList;

		internal StreamStack()
		{
			FStackInfoList = new List<BuilderToken>();
			FRangeInfoList = new List<ProjectInfo>();
			FIntervalInfoList = new List<ushort>();
		}

		internal string RebuildXmlFile 
		{
			get { return stackName; }
			set { stackName = value; }
		}

		internal StreamStack RemoveContext
		{
			get { return baseStack; }
			set { baseStack = value; }
		}

		internal bool BuildSelection
		{
			get { return isHorizontal; }
			set { isHorizontal = value; }
		}

		internal List<BuilderToken> QuoteRegistry
		{
			get { return FStackInfoList; }
		}

		internal List<ProjectInfo> UncheckConfig
		{
			get { return FRangeInfoList; }
		}

		internal List<ushort> TestEditor
		{
			get { return FIntervalInfoList; }
		}

		/// <summary>
		/// Returns false once the pool holds 65536 entries; range entries store pool positions in a
		/// ushort, so this is the largest pool they can address.
		/// </summary>
		private bool TryAddValue(ushort value)
		{
			int maxRefIndex = 65536;

			if (FIntervalInfoList.Count >= maxRefIndex)
			{
				return false;
			}
			else
			{
				FIntervalInfoList.Add(value);
				return true;
			}
		}

		/// <summary>
		/// Adds one range entry. Spans wider than 16383 are split recursively, and each piece's
		/// start value moves by the same amount as its start code, so code minus value stays
		/// constant across the pieces.
		/// </summary>
		internal void ClearStub(ushort startCode, ushort endCode, ToolboxStack kind, ushort startValue)
		{
			// An inverted range adds nothing.
			if (startCode > endCode)
			{
				return;
			}
			if (endCode - startCode > 16383)
			{
				ClearStub(startCode, (ushort)(startCode + 16383), kind, startValue);
				ClearStub((ushort)(startCode + 16383), endCode, kind, (ushort)(startValue + 16383));
				return;
			}
			ProjectInfo info = new ProjectInfo();
			info.FormatReference = startCode;
			info.UnregisterPartition = (ushort)(endCode - startCode);
			info.RemoveContext = kind;
			info.BuildSelection = startValue;
			FRangeInfoList.Add(info);
		}

		internal void InsertDisk(ushort startCode, ushort endCode, ushort startValue)
		{
			// A one-code range becomes a single mapping (previousMessage); anything wider becomes
			// a contiguous range (wrapperInitialized).
			ClearStub(startCode, endCode, endCode - startCode != 0 ? ToolboxStack.wrapperInitialized : ToolboxStack.previousMessage, startValue);
		}

		/// <summary>
		/// Sorts the range entries, then compacts them in place: rangeIndex marks the last kept
		/// entry, and each following entry is either folded into it or copied to the next slot.
		/// </summary>
		internal void ListMethod()
		{
			// With zero or one entry there is nothing to sort or merge.
			if (FRangeInfoList.Count <= 1)
			{
				return;
			}
			FRangeInfoList.Sort(ProjectInfo.QuoteRegistry);

			int rangeIndex = 0;
			int i = 1;
			ProjectInfo rangeInfo = FRangeInfoList[i];
			for (; i < FRangeInfoList.Count; ++i)
			{
				if (rangeInfo.RemoveContext == ToolboxStack.handlerDisposed)
				{
					FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
				}
				else if (FRangeInfoList[rangeIndex].RebuildXmlFile + 1 == FRangeInfoList[i].FormatReference)
				{
					// The values also continue. Example: kept code 10 maps to 100 and next code 11
					// maps to 101, since 10-10+100+1 = 101.
					if (FRangeInfoList[rangeIndex].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference +
						FRangeInfoList[rangeIndex].BuildSelection + 1 == FRangeInfoList[i].BuildSelection)
					{
						if (FRangeInfoList[rangeIndex].RemoveContext == ToolboxStack.previousMessage ||
							FRangeInfoList[rangeIndex].RemoveContext == ToolboxStack.wrapperInitialized)
						{
							// Extending into a contiguous range is allowed only while the merged
							// span stays within 16383, the same limit ClearStub applies.
							if (FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference <= 16383)
							{
								FRangeInfoList[rangeIndex].RemoveContext = ToolboxStack.wrapperInitialized;
								FRangeInfoList[rangeIndex].UnregisterPartition =
									(ushort)(FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference);
							}
							else
							{
								FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
							}
						}
						else if (FRangeInfoList[rangeIndex].RemoveContext == ToolboxStack.fontCollection && FRangeInfoList[i].RemoveContext == ToolboxStack.previousMessage)
						{
							// A value-list entry absorbs a following single mapping by appending
							// its value to the pool; if the pool is full, the single mapping stays
							// a separate entry.
							if (FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference <= 16383)
							{
								if (TryAddValue(FRangeInfoList[i].BuildSelection))
								{
									FRangeInfoList[rangeIndex].UnregisterPartition =
										(ushort)(FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference);
								}
								else
								{
									FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
								}
							}
							else
							{
								FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
							}
						}
						else if (FRangeInfoList[rangeIndex].RemoveContext == ToolboxStack.fontCollection && FRangeInfoList[i].RemoveContext == ToolboxStack.wrapperInitialized)
						{
							FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
						}
						else
						{
							FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
						}
					}
					else
					{
						// Codes are adjacent but values don't continue, so two single mappings are
						// turned into one value-list entry with both values in the pool.
						if (FRangeInfoList[rangeIndex].RemoveContext == ToolboxStack.previousMessage &&
							FRangeInfoList[i].RemoveContext == ToolboxStack.previousMessage)
						{
							// The non-short-circuit & makes both additions run before the result
							// is tested.
							if (!(TryAddValue(FRangeInfoList[rangeIndex].BuildSelection) &
								TryAddValue(FRangeInfoList[i].BuildSelection)))
							{
								FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
								continue;
							}
							FRangeInfoList[rangeIndex].RemoveContext = ToolboxStack.fontCollection;
							FRangeInfoList[rangeIndex].UnregisterPartition =
								(ushort)(FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference);
							// Points at the first of the two values just appended, which are the
							// last two pool entries.
							FRangeInfoList[rangeIndex].BuildSelection = (ushort)(FIntervalInfoList.Count - 2);
						}
						else if (FRangeInfoList[rangeIndex].RemoveContext == ToolboxStack.fontCollection && FRangeInfoList[i].RemoveContext == ToolboxStack.previousMessage)
						{
							if (FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference <= 16383)
							{
								if (TryAddValue(FRangeInfoList[i].BuildSelection))
								{
									FRangeInfoList[rangeIndex].UnregisterPartition =
										(ushort)(FRangeInfoList[i].RebuildXmlFile - FRangeInfoList[rangeIndex].FormatReference);
								}
								else
								{
									FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
								}
							}
							else
							{
								FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
							}
						}
						else
						{
							FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
						}
					}
				}
				else
				{
					FRangeInfoList[++rangeIndex] = FRangeInfoList[i];
				}
			}
		}

		/// <summary>
		/// Reads up to four bytes big-endian from offset. After each byte it checks the windows
		/// declared for that byte count and returns the first code that fits, setting length to the
		/// bytes used. Example: bytes 01 02 with a single two-byte window 0..65535 give no match
		/// after one byte (value 1), then value 258 with length 2.
		/// </summary>
		internal int ViewVector(byte[] buffer, int offset, out int length)
		{
			int loadedValue = 0;
			int i, j;
			int n = Math.Min(buffer.Length - offset, 4);
			for (j = 0; j < n; ++j)
			{
				loadedValue = (loadedValue << 8) | buffer[j + offset];
				for (i = 0; i < FStackInfoList.Count; ++i)
				{
					if (FStackInfoList[i].CopyEmulator == j + 1)
					{
						if (loadedValue >= FStackInfoList[i].FormatReference)
						{
							if (loadedValue <= FStackInfoList[i].UnregisterPartition)
							{
								length = j + 1;
								return loadedValue;
							}
						}
					}
				}
			}
			// When no window matches, or no bytes remain, one byte is consumed and code 0 is
			// returned.
			length = 1;
			return 0;
		}

		/// <summary>
		/// Binary search for the entry whose FormatReference..RebuildXmlFile bounds contain code.
		/// Example: an entry starting at code 10 with start value 100 resolves code 13 to 103 when
		/// it is a contiguous range, or to pool[103] when it is a value list.
		/// </summary>
		internal int GenerateDeployment(int code)
		{
			int low = 0;
			int high = FRangeInfoList.Count - 1;
			int i;
			while (low <= high)
			{
				i = (low + high) >> 1;
				if (code < FRangeInfoList[i].FormatReference)
				{
					high = i - 1;
				}
				else if (code > FRangeInfoList[i].RebuildXmlFile)
				{
					low = i + 1;
				}
				else
				{
					int valueIndex = code - FRangeInfoList[i].FormatReference + FRangeInfoList[i].BuildSelection;
					if (FRangeInfoList[i].RemoveContext == ToolboxStack.fontCollection)
					{
						// Out-of-pool indexes yield -1, the same result as an unmapped code.
						if (valueIndex < 0 || valueIndex >= FIntervalInfoList.Count)
						{
							return -1;
						}
						return FIntervalInfoList[valueIndex];
					}
					else if (FRangeInfoList[i].RemoveContext == ToolboxStack.handlerDisposed)
					{
						return -1;
					}
					else
					{
						return valueIndex;
					}
				}
			}
			if (baseStack != null)
			{
				return baseStack.GenerateDeployment(code);
			}
			return -1;
		}

		/// <summary>
		/// Same search as GenerateDeployment, but writes the results into values and returns how
		/// many were written; 0 means no mapping anywhere in the chain.
		/// </summary>
		internal int IncreaseSymbol(int code, int[] values)
		{
			int i, j, refBlockIndex;
			int low = 0;
			int high = FRangeInfoList.Count - 1;
			int ind;
			while (low <= high)
			{
				ind = (low + high) >> 1;
				if (code < FRangeInfoList[ind].FormatReference)
				{
					high = ind - 1;
				}
				else if (code > FRangeInfoList[ind].RebuildXmlFile)
				{
					low = ind + 1;
				}
				else
				{
					refBlockIndex = code - FRangeInfoList[ind].FormatReference + FRangeInfoList[ind].BuildSelection;
					if (FRangeInfoList[ind].RemoveContext == ToolboxStack.fontCollection)
					{
						if (refBlockIndex < 0 || refBlockIndex >= FIntervalInfoList.Count)
						{
							return 0;
						}
						values[0] = FIntervalInfoList[refBlockIndex];
						return 1;
					}
					else if (FRangeInfoList[ind].RemoveContext == ToolboxStack.handlerDisposed)
					{
						// For this kind, the pool slot at BuildSelection holds a count, and that
						// many values follow it; values must be large enough to take them all.
						j = FRangeInfoList[ind].BuildSelection;
						for (i = 0; i < FIntervalInfoList[j]; ++i)
						{
							values[i] = FIntervalInfoList[j + i + 1];
						}
						return FIntervalInfoList[j];
					}
					else
					{
						values[0] = refBlockIndex;
						return 1;
					}
				}
			}
			if (baseStack != null)
			{
				return baseStack.IncreaseSymbol(code, values);
			}
			return 0;
		}

		/// <summary>
		/// Builds a table with one codeLength-byte window over 0..65535 and a single identity
		/// range, so every code maps to itself; ClearStub splits the range into pieces of at most
		/// 16383 codes.
		/// </summary>
		internal static StreamStack SaveToolbox(bool horizontal, int codeLength)
		{
			StreamStack builder = new StreamStack
			{
				RebuildXmlFile =
					BuilderDesigner.RebuildEmulator(44724) + (horizontal
					? BuilderDesigner.RebuildEmulator(30511)
					: BuilderDesigner.RebuildEmulator(30553)),
				BuildSelection = horizontal,
				QuoteRegistry =
				{
					new BuilderToken((ushort) codeLength, 0, 65535)
				}
			};
			builder.InsertDisk(0, 65535, 0);
			builder.ListMethod();
			return builder;
		}

		/// <summary>
		/// Parses the decoded stream token by token. Keyword tokens switch between three group
		/// modes; inside a mode, each token contributes two slots to values: its parsed code or
		/// number, and its byte length.
		/// </summary>
		internal static StreamStack EditDialog(PdfCosStream stream)
		{
			StreamStack builder = new StreamStack();
			builder.BuildSelection = true;
			byte[] buffer = new byte[16384];
			bool refInfoObject = false;
			bool callbackInfoObject = false;
			bool refInfoArray = false;
			// The decoded stream is cast with as; a stream of another type yields null here.
			PdfBlockStream cosStream = stream.DecodedStream as PdfBlockStream;
			bool isComplete = false;
			int loadedSize = 0;
			int ind = 0;
			ushort[] values = new ushort[128];
			DomainLayout reader = new DomainLayout(cosStream);
			TextFileFactory kind = TextFileFactory.lastReason;
			while (!isComplete)
			{
				loadedSize = reader.UncheckConfig(buffer, out kind);
				// A negative size or the end kind from the reader ends parsing; whatever was
				// collected is still sorted and returned.
				if (loadedSize < 0 || kind == TextFileFactory.lastReason)
				{
					isComplete = true;
					break;
				}
				string keyword = Encoding.UTF8.GetString(buffer, 0, loadedSize).Trim();
				if (keyword == BuilderDesigner.RebuildEmulator(44743))
				{
					refInfoArray = true;
					ind = 0;
				}
				else if (keyword == BuilderDesigner.RebuildEmulator(44782))
				{
					refInfoArray = false;
				}
				else if (keyword == BuilderDesigner.RebuildEmulator(44817))
				{
					refInfoObject = true;
					ind = 0;
				}
				else if (keyword == BuilderDesigner.RebuildEmulator(44842))
				{
					callbackInfoObject = true;
					ind = 0;
				}
				else if (keyword == BuilderDesigner.RebuildEmulator(44869))
				{
					refInfoObject = false;
				}
				else if (keyword == BuilderDesigner.RebuildEmulator(44890))
				{
					callbackInfoObject = false;
				}
				else if (refInfoArray)
				{
					// Window group: two tokens give low code, its byte length and high code, so
					// the window's byte count comes from the first token's length.
					values[ind++] = ReadCode(buffer, loadedSize);
					values[ind++] = (ushort)loadedSize;
					if (ind == 4)
					{
						builder.QuoteRegistry.Add(new BuilderToken(values[1], values[0], values[2]));
						ind = 0;
					}
				}
				else if (refInfoObject || callbackInfoObject)
				{
					// Tokens of kind idHeader are raw code bytes; any other token is read as a
					// decimal number.
					if (kind == TextFileFactory.idHeader)
					{
						values[ind++] = ReadCode(buffer, loadedSize);
					}
					else
					{
						values[ind++] = (ushort)ParseDecimal(buffer, loadedSize);
					}
					values[ind++] = (ushort)loadedSize;
					if (ind == 4)
					{
						if (refInfoObject)
						{
							// Single-mapping group: two tokens, a code and its value.
							builder.ClearStub(values[0], values[0], ToolboxStack.previousMessage, values[2]);
							ind = 0;
						}
						else if (!callbackInfoObject)
						{
							ind = 0;
						}
					}
					// Range group: three tokens, start code, end code and start value.
					if (ind == 6)
					{
						if (callbackInfoObject)
						{
							builder.ClearStub(values[0], values[2], ToolboxStack.wrapperInitialized, values[4]);
						}
						ind = 0;
					}
				}
			}
			builder.ListMethod();
			return builder;
		}

		/// <summary>
		/// Skips leading space, tab, CR and LF, then copies bytes until the next such byte, end of
		/// stream or a full buffer; returns the byte count, which is 0 at end of stream.
		/// </summary>
		private static int ReadToken(Stream stream, byte[] buffer)
		{
			int loadedIndex = 0;
			int loadedByte = 0;
			bool anyLoaded = false;
			while (loadedIndex < buffer.Length)
			{
				loadedByte = stream.ReadByte();
				if (loadedByte == -1)
				{
					break;
				}
				else if (loadedByte == 32 || loadedByte == 10 || loadedByte == 13 || loadedByte == 9)
				{
					if (anyLoaded)
					{
						break;
					}
				}
				else
				{
					buffer[loadedIndex++] = (byte)loadedByte;
					anyLoaded = true;
				}
			}
			return loadedIndex;
		}

		/// <summary>
		/// Only one- or two-byte codes are decoded, big-endian; any other length yields 0.
		/// </summary>
		private static ushort ReadCode(byte[] buffer, int length)
		{
			ushort objectNumber = 0;
			if (length == 1)
			{
				objectNumber = buffer[0];
			}
			else if (length == 2)
			{
				objectNumber = (ushort)(256 * buffer[0] + buffer[1]);
			}
			return objectNumber;
		}

		/// <summary>
		/// Accumulates ASCII digits from the right with a growing power of ten, for example "123"
		/// becomes 3 + 20 + 100. There is no sign handling and no digit check.
		/// </summary>
		private static int ParseDecimal(byte[] buffer, int length)
		{
			int res = 0;
			int n = 1;
			for (int i = length - 1; i >= 0; --i)
			{
				res = res + (buffer[i] - '0') * n;
				n = n * 10;
			}
			return res;
		}

		/// <summary>
		/// Chooses one of the prebuilt tables by name through an exact, case-sensitive string
		/// comparison. Some tables are reachable under two names.
		/// </summary>
		internal static StreamStack ClearToolbox(string name)
		{
			StreamStack filter = null;
			if (name == BuilderDesigner.RebuildEmulator(41509))
			{
				filter = ExitContext();
			}
			else if (name == BuilderDesigner.RebuildEmulator(41542))
			{
				filter = HideMethod();
			}
			else if (name == BuilderDesigner.RebuildEmulator(41573) || name == BuilderDesigner.RebuildEmulator(41610))
			{
				filter = TestPage();
			}
			else if (name == BuilderDesigner.RebuildEmulator(41647))
			{
				filter = DisposeMethod();
			}
			else if (name == BuilderDesigner.RebuildEmulator(44975))
			{
				filter = AllocatePartition();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45000) || name == BuilderDesigner.RebuildEmulator(45025))
			{
				filter = BatchBuildDialog();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45100))
			{
				filter = OpenBuilder();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45208))
			{
				filter = SearchDisk();
			}
			else if (name == BuilderDesigner.RebuildEmulator(44913))
			{
				filter = DeployEmulator();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45127))
			{
				filter = RegisterDeployment();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45154))
			{
				filter = OrderBitmap();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45237))
			{
				filter = UpdateFunction();
			}
			else if (name == BuilderDesigner.RebuildEmulator(41352) || name == BuilderDesigner.RebuildEmulator(45416))
			{
				filter = IncreaseAssistant();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45439) || name == BuilderDesigner.RebuildEmulator(45456))
			{
				filter = FindActivity();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45353))
			{
				filter = CheckView();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45374))
			{
				filter = ProcessRegistry();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45266) || name == BuilderDesigner.RebuildEmulator(44944))
			{
				filter = OrderDisk();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45295))
			{
				filter = RegisterComponent();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45473))
			{
				filter = SplitDrive();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45050))
			{
				filter = RebuildPartition();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45395))
			{
				filter = ConnectVector();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45075))
			{
				filter = OpenDomain();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45324))
			{
				filter = CloseDisk();
			}
			else if (name == BuilderDesigner.RebuildEmulator(45181))
			{
				filter = OrderResource();
			}
			else
			{
				// An unknown name is not resolved; the exception message includes the name.
				throw new NotSupportedException(BuilderDesigner.RebuildEmulator(45508) + name +
				                                BuilderDesigner.RebuildEmulator(45527));
			}
			return filter;
		}
	}
}
