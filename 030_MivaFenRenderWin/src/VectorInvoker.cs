/*
 * Builds and queries a table that turns byte sequences into numeric codes and codes into one or
 * more values. Byte-length ranges in JoinBuilder let UpdateMenuItem cut input into codes. Mapping
 * entries in ExtractMemory each hold a code span, a base and a kind; they are added through
 * TestBitmap or ExitDevice, and BuildTreeNode must then sort and merge them, because
 * OrderComponent and CheckActivity binary-search that list. Some entries point into the shared
 * ushort table TestControl instead of holding their result directly. Instances come from parsing a
 * token stream in RegisterPage, from EditComponent, or by name through FormatConnection, and a
 * lookup that misses falls through to the instance in AddOutline.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	internal partial class VectorInvoker
	{
		private string _viewProperty;
		/// <summary>
		/// Next instance in the lookup chain: OrderComponent and CheckActivity recurse into it when
		/// no entry of this instance covers the code, so a cycle here would recurse without end.
		/// </summary>
		private VectorInvoker _dataInfo;
		private bool _controlPool;
		/// <summary>
		/// Byte-length ranges read by UpdateMenuItem, each used as a byte count with an inclusive
		/// lower and upper bound.
		/// </summary>
		private List<ImageEventArgs> _objectMessage;
		/// <summary>
		/// Mapping entries; after BuildTreeNode they are sorted by first code and must stay that
		/// way for the binary searches.
		/// </summary>
		private List<NetworkConverter> _viewDevice;
		/// <summary>
		/// Shared value table that lineList and valuesHandle entries index through their
		/// ReduceMemory base.
		/// </summary>
		private List<ushort> _initStatistics;
		
		/// <summary>
		/// All three lists are created here, so the list properties never return null.
		/// </summary>
		internal VectorInvoker()
		{
			_objectMessage = new List<ImageEventArgs>();
			_viewDevice = new List<NetworkConverter>();
			_initStatistics = new List<ushort>();
		}
		
		internal string LoadRegistry
		{
			get { return _viewProperty; }
			set { _viewProperty = value; }
		}
		
		internal VectorInvoker AddOutline
		{
			get { return _dataInfo; }
			set { _dataInfo = value; }
		}
		
		internal bool ReduceMemory
		{
			get { return _controlPool; }
			set { _controlPool = value; }
		}
		
		internal List<ImageEventArgs> JoinBuilder
		{
			get { return _objectMessage; }
		}
		
		internal List<NetworkConverter> ExtractMemory
		{
			get { return _viewDevice; }
		}
		
		internal List<ushort> TestControl
		{
			get { return _initStatistics; }
		}
		
		/// <summary>
		/// Appends one value to the shared table and returns false without adding once it holds
		/// 65536 entries, which keeps every index addressable by a ushort base.
		/// </summary>
		private bool Build(ushort enterInstance)
		{
			if (_initStatistics.Count >= 65536)
			{
				return false;
			}
			_initStatistics.Add(enterInstance);
			return true;
		}
		
		/// <summary>
		/// Adds a mapping entry for the inclusive codes asyncResult to rangeEnd; an empty range
		/// (start above end) adds nothing.
		/// </summary>
		internal void TestBitmap(ushort asyncResult, ushort rangeEnd, NetworkCollection asyncValue, ushort selectIndex)
		{
			if (asyncResult > rangeEnd)
			{
				return;
			}
			// A stored span must fit 16383, so wider ranges are handled by recursion in pieces,
			// the base advancing by 16383 per piece.
			if (rangeEnd - asyncResult > 16383)
			{
				TestBitmap(asyncResult, (ushort)(asyncResult + 16383), asyncValue, selectIndex);
				TestBitmap((ushort)(asyncResult + 16383), rangeEnd, asyncValue, (ushort)(selectIndex + 16383));
				return;
			}
			NetworkConverter networkConverter = new NetworkConverter();
			networkConverter.DisconnectComponent = asyncResult;
			// The span is stored, not the last code, so a single code has span 0.
			networkConverter.AllocateRegistry = (ushort)(rangeEnd - asyncResult);
			networkConverter.AddOutline = asyncValue;
			networkConverter.ReduceMemory = selectIndex;
			_viewDevice.Add(networkConverter);
		}
		
		internal void ExitDevice(ushort valueContainer, ushort directivePath, ushort selectIron)
		{
			// A one-code range becomes a dataSet entry and anything wider a keywordsList entry.
			TestBitmap(valueContainer, directivePath, (directivePath - valueContainer == 0) ? NetworkCollection.dataSet : NetworkCollection.keywordsList, selectIron);
		}
		
		/// <summary>
		/// Sorts the entries and merges neighbours in place: num is the last kept slot and num2 the
		/// entry being examined, so kept entries are packed toward the front and the tail is cut
		/// off at the end.
		/// </summary>
		internal void BuildTreeNode()
		{
			if (_viewDevice.Count <= 1)
			{
				return;
			}
			// Sorting is required both for the merge below, which only compares adjacent entries,
			// and for the binary searches in OrderComponent and CheckActivity.
			_viewDevice.Sort(NetworkConverter.JoinBuilder);
			int num = 0;
			int num2 = 1;
			while (num2 < _viewDevice.Count)
			{
				// valuesHandle entries are never merged; they are only moved into the next kept
				// slot.
				if (_viewDevice[num2].AddOutline == NetworkCollection.valuesHandle)
				{
					_viewDevice[++num] = _viewDevice[num2];
				}
				else if (_viewDevice[num].LoadRegistry + 1 == _viewDevice[num2].DisconnectComponent)
				{
					// The values continue when the next base equals the value just after the one
					// the kept entry maps its last code to, e.g. codes 0x20..0x22 with base 5 give
					// 5..7, so a next entry starting at 0x23 with base 8 continues.
					if (_viewDevice[num].LoadRegistry - _viewDevice[num].DisconnectComponent + _viewDevice[num].ReduceMemory + 1 == _viewDevice[num2].ReduceMemory)
					{
						// Direct entries are widened into one keywordsList entry while the
						// combined span stays within 16383.
						if ((_viewDevice[num].AddOutline == NetworkCollection.dataSet || _viewDevice[num].AddOutline == NetworkCollection.keywordsList) && _viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent <= 16383)
						{
							_viewDevice[num].AddOutline = NetworkCollection.keywordsList;
							_viewDevice[num].AllocateRegistry = (ushort)(_viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent);
						}
						else if (_viewDevice[num].AddOutline == NetworkCollection.lineList && _viewDevice[num2].AddOutline == NetworkCollection.dataSet && _viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent <= 16383)
						{
							// An indirect entry grows only if the next value could be appended to
							// the shared table, since its codes read consecutive table slots.
							if (Build(_viewDevice[num2].ReduceMemory))
							{
								_viewDevice[num].AllocateRegistry = (ushort)(_viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent);
							}
							else
							{
								_viewDevice[++num] = _viewDevice[num2];
							}
						}
						else
						{
							_viewDevice[++num] = _viewDevice[num2];
						}
					}
					else if (_viewDevice[num].AddOutline == NetworkCollection.dataSet && _viewDevice[num2].AddOutline == NetworkCollection.dataSet)
					{
						// The non-short-circuit | makes both Build calls run, so both values are
						// always offered to the table before the result is tested.
						if (!(Build(_viewDevice[num].ReduceMemory) | Build(_viewDevice[num2].ReduceMemory)))
						{
							_viewDevice[num].AddOutline = NetworkCollection.lineList;
							_viewDevice[num].AllocateRegistry = (ushort)(_viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent);
							// Count - 2 points at the two values just appended, which the lineList
							// entry then reads as consecutive table slots.
							_viewDevice[num].ReduceMemory = (ushort)(_initStatistics.Count - 2);
						}
						else
						{
							_viewDevice[++num] = _viewDevice[num2];
						}
					}
					else if (_viewDevice[num].AddOutline == NetworkCollection.lineList && _viewDevice[num2].AddOutline == NetworkCollection.dataSet && _viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent <= 16383)
					{
						if (!Build(_viewDevice[num2].ReduceMemory))
						{
							_viewDevice[num].AllocateRegistry = (ushort)(_viewDevice[num2].LoadRegistry - _viewDevice[num].DisconnectComponent);
						}
						else
						{
							_viewDevice[++num] = _viewDevice[num2];
						}
					}
					else
					{
						_viewDevice[++num] = _viewDevice[num2];
					}
				}
				else
				{
					_viewDevice[++num] = _viewDevice[num2];
				}
				num2++;
			}
			// Drops the entries past the last kept slot, which were already copied forward or
			// merged.
			_viewDevice.RemoveRange(num + 1, _viewDevice.Count - num - 1);
		}
		
		/// <summary>
		/// Reads up to four bytes from listValue as a big-endian number and, after each byte,
		/// checks ranges whose byte count equals the bytes read so far; the first range containing
		/// the number wins, e.g. bytes 0x12 0x34 with a two-byte range 0x0000..0xFFFF give 0x1234
		/// and barString 2.
		/// </summary>
		internal int UpdateMenuItem(byte[] numReference, int listValue, out int barString)
		{
			int num = 0;
			// Math.Min stops at the end of the array; when listValue is at or past the end the
			// loop does not run.
			for (int i = 0; i < Math.Min(numReference.Length - listValue, 4); i++)
			{
				num = (num << 8 | (int)numReference[i + listValue]);
				for (int j = 0; j < _objectMessage.Count; j++)
				{
					if ((int)_objectMessage[j].ReduceNetwork == i + 1)
					{
						if (num >= _objectMessage[j].DisconnectComponent)
						{
							if (num <= _objectMessage[j].AllocateRegistry)
							{
								barString = i + 1;
								return num;
							}
						}
					}
				}
			}
			// On no match one byte is reported as consumed and 0 returned, so a caller stepping by
			// barString always advances.
			barString = 1;
			return 0;
		}
		
		/// <summary>
		/// Returns the single value for a code, or -1 when nothing matches, the matching entry is
		/// valuesHandle, or a table index is out of range.
		/// </summary>
		internal int OrderComponent(int screenList)
		{
			int num = 0;
			int num2 = _viewDevice.Count - 1;
			while (num <= num2)
			{
				// Binary search on the first code; the code lies in an entry when it is between
				// that entry's first code and LoadRegistry.
				int index = num + num2 >> 1;
				if (screenList < _viewDevice[index].DisconnectComponent)
				{
					num2 = index - 1;
				}
				else
				{
					if (screenList <= _viewDevice[index].LoadRegistry)
					{
						// Offset inside the entry plus the base, e.g. first code 0x20, base 1 and
						// code 0x41 give 34; lineList entries use it as a table index, other kinds
						// return it directly.
						int index2 = screenList - _viewDevice[index].DisconnectComponent + _viewDevice[index].ReduceMemory;
						if (_viewDevice[index].AddOutline == NetworkCollection.lineList)
						{
							if (index2 < 0 || index2 >= _initStatistics.Count)
							{
								return -1;
							}
							return _initStatistics[index2];
						}
						if (_viewDevice[index].AddOutline == NetworkCollection.valuesHandle)
						{
							return -1;
						}
						return index2;
					}
					num = index + 1;
				}
			}
			// A miss in this instance is retried in the chained instance before giving up.
			if (AddOutline != null)
			{
				return AddOutline.OrderComponent(screenList);
			}
			return -1;
		}
		
		/// <summary>
		/// Same search as OrderComponent, but writes the values into wheelString and returns how
		/// many were written, 0 meaning no result.
		/// </summary>
		internal int CheckActivity(int ticketParams, int[] wheelString)
		{
			int num = 0;
			int num2 = _viewDevice.Count - 1;
			while (num <= num2)
			{
				int num3 = num + num2 >> 1;
				if (ticketParams < _viewDevice[num3].DisconnectComponent)
				{
					num2 = num3 - 1;
				}
				else
				{
					if (ticketParams <= _viewDevice[num3].LoadRegistry)
					{
						int num4 = ticketParams - _viewDevice[num3].DisconnectComponent + _viewDevice[num3].ReduceMemory;
						if (_viewDevice[num3].AddOutline == NetworkCollection.lineList)
						{
							if (num4 < 0 || num4 >= _initStatistics.Count || wheelString.Length < 1)
							{
								return 0;
							}
							wheelString[0] = _initStatistics[num4];
							return 1;
						}
						if (_viewDevice[num3].AddOutline == NetworkCollection.valuesHandle)
						{
							// For valuesHandle the base points at a count slot in the shared
							// table, followed by that many values.
							int reduceMemory = (int)_viewDevice[num3].ReduceMemory;
							if (reduceMemory >= _initStatistics.Count)
							{
								return 0;
							}
							int valueCount = (int)_initStatistics[reduceMemory];
							// Rejects counts larger than the caller's array or runs that would
							// reach past the end of the table.
							if (valueCount > wheelString.Length || reduceMemory + valueCount >= _initStatistics.Count)
							{
								return 0;
							}
							for (int i = 0; i < valueCount; i++)
							{
								wheelString[i] = (int)_initStatistics[reduceMemory + i + 1];
							}
							// Returns the count read from the table, which equals the number of
							// values copied.
							return (int)_initStatistics[reduceMemory];
						}
						wheelString[0] = num4;
						return 1;
					}
					else
					{
						num = num3 + 1;
					}
				}
			}
			if (AddOutline != null)
			{
				return AddOutline.CheckActivity(ticketParams, wheelString);
			}
			return 0;
		}
		
		/// <summary>
		/// Creates a fixed instance: one byte-length range covering 0..65535 with the given byte
		/// count, and a mapping from all codes that starts at base 0, so each code maps to itself.
		/// </summary>
		internal static VectorInvoker EditComponent(bool captureEditor, int offsetDefinition)
		{
			VectorInvoker vectorInvoker = new VectorInvoker();
			// The name is two strings from Addin.NavigateActivity, the second chosen by
			// captureEditor.
			vectorInvoker.LoadRegistry = Addin.NavigateActivity(44724) + ((!captureEditor) ? Addin.NavigateActivity(30553) : Addin.NavigateActivity(30511));
			vectorInvoker.ReduceMemory = captureEditor;
			vectorInvoker.JoinBuilder.Add(new ImageEventArgs((ushort)offsetDefinition, 0, 65535));
			vectorInvoker.ExitDevice(0, 65535, 0);
			vectorInvoker.BuildTreeNode();
			return vectorInvoker;
		}
		
		/// <summary>
		/// Parses the stream's decoded content token by token; marker tokens switch between three
		/// modes, and the tokens inside each mode are collected in kernelName as value and length
		/// pairs until a full record is present.
		/// </summary>
		internal static VectorInvoker RegisterPage(PdfCosStream cosStream)
		{
			VectorInvoker modifyNetwork = new VectorInvoker();
			modifyNetwork.ReduceMemory = true;
			byte[] array = new byte[16384];
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			PdfBlockStream pdfBlockStream = cosStream.DecodedStream as PdfBlockStream;
			bool flag4 = false;
			int num = 0;
			int num2 = 0;
			ushort[] kernelName = new ushort[128];
			// Each ExtractMemory call fills array with the next token and reports its length and
			// type; a negative length or a childNode type ends parsing.
			CommanselneNoer commanselneNoer = new CommanselneNoer(pdfBlockStream);
			ConnectionSet tokenType = ConnectionSet.childNode;
			while (!flag4)
			{
				num = commanselneNoer.ExtractMemory(array, out tokenType);
				if (num < 0 || tokenType == ConnectionSet.childNode)
				{
					flag4 = true;
					break;
				}
				// Tokens are compared as trimmed UTF-8 text against the marker strings.
				string token = System.Text.Encoding.UTF8.GetString(array, 0, num).Trim();
				if (token == Addin.NavigateActivity(44743))
				{
					flag3 = true;
					num2 = 0;
				}
				else if (token == Addin.NavigateActivity(44782))
				{
					flag3 = false;
				}
				else if (token == Addin.NavigateActivity(44817))
				{
					flag = true;
					num2 = 0;
				}
				else if (token == Addin.NavigateActivity(44842))
				{
					flag2 = true;
					num2 = 0;
				}
				else if (token == Addin.NavigateActivity(44869))
				{
					flag = false;
				}
				else if (token == Addin.NavigateActivity(44890))
				{
					flag2 = false;
				}
				else if (flag3)
				{
					// In the byte-range mode every token is stored as its one- or two-byte value
					// followed by its length; two tokens make a range whose byte count comes from
					// the first token's length.
					kernelName[num2++] = SplitContext(array, num);
					kernelName[num2++] = (ushort)num;
					if (num2 == 4)
					{
						modifyNetwork.JoinBuilder.Add(new ImageEventArgs(kernelName[1], kernelName[0], kernelName[2]));
						num2 = 0;
					}
				}
				else if (flag | flag2)
				{
					// Tokens of type variableMap are read as raw bytes, all others as decimal
					// digits.
					if (tokenType == ConnectionSet.variableMap)
					{
						kernelName[num2++] = SplitContext(array, num);
					}
					else
					{
						kernelName[num2++] = (ushort)CloneXmlFile(array, num);
					}
					kernelName[num2++] = (ushort)num;
					if (num2 == 4)
					{
						if (flag)
						{
							// Two tokens make a single-code entry: the code and the value it maps
							// to.
							modifyNetwork.TestBitmap(kernelName[0], kernelName[0], NetworkCollection.dataSet, kernelName[2]);
							num2 = 0;
						}
						else if (!flag2)
						{
							num2 = 0;
						}
					}
					if (num2 == 6)
					{
						if (flag2)
						{
							// Three tokens make a range entry: first code, last code, and base
							// value.
							modifyNetwork.TestBitmap(kernelName[0], kernelName[2], NetworkCollection.keywordsList, kernelName[4]);
						}
						num2 = 0;
					}
				}
			}
			// Merging here is needed because the searches assume sorted entries.
			modifyNetwork.BuildTreeNode();
			return modifyNetwork;
		}
		
		/// <summary>
		/// Reads one whitespace-delimited token from the stream into physWidth: leading spaces,
		/// tabs, CR and LF are skipped, and reading stops at whitespace after content, at end of
		/// stream, or when the buffer is full.
		/// </summary>
		private static int DeleteOptions(System.IO.Stream screenObj, byte[] physWidth)
		{
			int num = 0;
			int num2 = 0;
			bool flag = false;
			while (num < physWidth.Length)
			{
				num2 = screenObj.ReadByte();
				if (num2 == -1)
				{
					break;
				}
				if (num2 == 32 || num2 == 10 || num2 == 13 || num2 == 9)
				{
					if (flag)
					{
						break;
					}
				}
				else
				{
					physWidth[num++] = (byte)num2;
					flag = true;
				}
			}
			return num;
		}
		
		/// <summary>
		/// Reads a one-byte value as is or two bytes big-endian, e.g. {0x01, 0x02} gives 258; any
		/// other length gives 0.
		/// </summary>
		private static ushort SplitContext(byte[] keyIndex, int displayManager)
		{
			ushort result = 0;
			if (displayManager == 1)
			{
				result = (ushort)keyIndex[0];
			}
			else if (displayManager == 2)
			{
				result = (ushort)((int)(256 * keyIndex[0]) + (int)keyIndex[1]);
			}
			return result;
		}
		
		/// <summary>
		/// Parses toolParam bytes as decimal digits from the rightmost, each byte minus 48 times
		/// its place value, e.g. "123" gives 3 + 20 + 100.
		/// </summary>
		private static int CloneXmlFile(byte[] optionFormat, int toolParam)
		{
			int num = 0;
			int i = 1;
			for (int j = toolParam - 1; j >= 0; j--)
			{
				num += ((int)optionFormat[j] - 48) * i;
				i *= 10;
			}
			return num;
		}
		
		/// <summary>
		/// Returns a prebuilt instance for a known name; the length and one character position
		/// narrow the choice before the full string comparison, and several names can lead to the
		/// same factory.
		/// </summary>
		internal static VectorInvoker FormatConnection(string releaseController)
		{
			if (releaseController != null)
			{
				int length = releaseController.Length;
				switch (length)
				{
				case 8:
					switch (releaseController[7])
					{
					case 'H':
						if (releaseController == Addin.NavigateActivity(45439))
						{
							return UnregisterContext();
						}
						break;
					case 'V':
						if (releaseController == Addin.NavigateActivity(45456))
						{
							return UnregisterContext();
						}
						break;
					}
					break;
				case 10:
					switch (releaseController[1])
					{
					case 'E':
						if (releaseController == Addin.NavigateActivity(45353))
						{
							return BuildNetwork();
						}
						if (releaseController == Addin.NavigateActivity(45374))
						{
							return ReduceBookmark();
						}
						break;
					case 'G':
						if (releaseController == Addin.NavigateActivity(41352))
						{
							return CheckBitmap();
						}
						break;
					case 'K':
						if (releaseController == Addin.NavigateActivity(45395))
						{
							return ListStream();
						}
						break;
					}
					break;
				case 11:
					if (releaseController == Addin.NavigateActivity(45416))
					{
						return CheckBitmap();
					}
					break;
				case 12:
					switch (releaseController[4])
					{
					case 's':
						if (releaseController == Addin.NavigateActivity(45000) || releaseController == Addin.NavigateActivity(45025))
						{
							return NavigateLine();
						}
						break;
					case 'p':
						if (releaseController == Addin.NavigateActivity(45050))
						{
							return ReduceControl();
						}
						break;
					case 'm':
						if (releaseController == Addin.NavigateActivity(45075))
						{
							return SaveAspect();
						}
						break;
					case 'v':
						if (releaseController == Addin.NavigateActivity(44975))
						{
							return IncreaseAssembly();
						}
						break;
					}
					break;
				case 13:
					switch (releaseController[4])
					{
					case 's':
						if (releaseController == Addin.NavigateActivity(45100))
						{
							return CopyPath();
						}
						break;
					case 'G':
						if (releaseController == Addin.NavigateActivity(45127))
						{
							return ConnectSymbol();
						}
						if (releaseController == Addin.NavigateActivity(45154))
						{
							return AllocateDevice();
						}
						break;
					case 'K':
						if (releaseController == Addin.NavigateActivity(45181))
						{
							return ShowDirectory();
						}
						break;
					}
					break;
				case 14:
					switch (releaseController[4])
					{
					case 'G':
						if (releaseController == Addin.NavigateActivity(45237))
						{
							return SelectFunction();
						}
						break;
					case 'J':
						if (releaseController == Addin.NavigateActivity(45266))
						{
							return DisableImage();
						}
						if (releaseController == Addin.NavigateActivity(45295))
						{
							return ViewActivator();
						}
						break;
					case 'C':
						if (releaseController == Addin.NavigateActivity(45208))
						{
							return TestMemory();
						}
						break;
					case 'K':
						if (releaseController == Addin.NavigateActivity(45324))
						{
							return AttachMethod();
						}
						break;
					}
					break;
				case 15:
					switch (releaseController[4])
					{
					case 'b':
						if (releaseController == Addin.NavigateActivity(41542))
						{
							return FindMenuItem();
						}
						break;
					case 'C':
						if (releaseController == Addin.NavigateActivity(44913))
						{
							return NavigateEditor();
						}
						break;
					case 'J':
						if (releaseController == Addin.NavigateActivity(44944))
						{
							return DisableImage();
						}
						break;
					}
					break;
				case 16:
					if (releaseController == Addin.NavigateActivity(41509))
					{
						return DeleteConfig();
					}
					break;
				case 17:
					if (releaseController == Addin.NavigateActivity(45473))
					{
						return FormatCommand();
					}
					break;
				case 18:
					switch (releaseController[7])
					{
					case 'J':
						if (releaseController == Addin.NavigateActivity(41573) || releaseController == Addin.NavigateActivity(41610))
						{
							return GenerateMemory();
						}
						break;
					case 'K':
						if (releaseController == Addin.NavigateActivity(41647))
						{
							return CloneResource();
						}
						break;
					}
					break;
				}
			}
			// A null or unknown name always ends here with the name placed inside the exception
			// message.
			throw new NotSupportedException(Addin.NavigateActivity(45508) + releaseController + Addin.NavigateActivity(45527));
		}
	}
}
