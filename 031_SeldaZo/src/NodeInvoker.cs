/*
 * Maps character codes taken from byte data to numeric indices, or to short value lists, through a
 * table of ranges, and falls back to a parent table when a code is not covered. Tables are filled
 * by the static factories (an identity table, one parsed from a token stream, or one picked by
 * name) or by RegisterMemory/ListCondition calls. ClearDisk has to run after filling, because both
 * lookups binary-search lockMap and depend on its sorted order. UpdateWindow splits bytes into
 * codes using the codespace entries, and UncheckGroup or CleanContext then resolves each code.
 * generatorDisposed is shared storage that some range kinds point into through their value field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SeldaZo
{
	internal partial class NodeInvoker
	{
		private string logPosition;                     // cmap name
		private NodeInvoker managerInitialized;                 // parent cmap used as fallback
		/// <summary>
		/// Flag exposed through BatchBuildPage; OrderContext stores its variant argument here and
		/// CleanBuilder sets it to true.
		/// </summary>
		private bool pathHeader;
		private List<StubLayout> firstWindow;            // codespace ranges
		private List<ProjectScope> lockMap;      // cmap ranges
		/// <summary>
		/// Ranges of kind pathHeader index into this pool once per code, while ranges of kind
		/// firstWindow point at a count entry followed by that many values.
		/// </summary>
		private List<ushort> generatorDisposed;    // encoding cids list

		// constructs NodeInvoker
		internal NodeInvoker()
		{
			firstWindow = new List<StubLayout>();
			lockMap = new List<ProjectScope>();
			generatorDisposed = new List<ushort>();
		}

		// gets or sets the cmap name
		internal string ProcessAssistant
		{
			get
			{
				return logPosition;
			}
			set
			{
				logPosition = value;
			}
		}

		// gets or sets the parent cmap used as fallback
		internal NodeInvoker PublishComponent
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		internal bool BatchBuildPage
		{
			get
			{
				return pathHeader;
			}
			set
			{
				pathHeader = value;
			}
		}

		// gets the codespace ranges
		internal List<StubLayout> SelectControl
		{
			get
			{
				return firstWindow;
			}
		}

		// gets the cmap ranges
		internal List<ProjectScope> PrintDisk
		{
			get
			{
				return lockMap;
			}
		}

		// gets the encoding cids list
		internal List<ushort> DeployOutline
		{
			get
			{
				return generatorDisposed;
			}
		}

		// adds new cid to encoding cids list
		private bool TestAssembly(ushort cid)
		{
			// The pool is capped at 65536 entries so that every position in it fits the ushort
			// value field of a range; callers treat false as "keep the range separate".
			if (generatorDisposed.Count >= 64 * 1024)
				return false;
			generatorDisposed.Add(cid);
			return true;
		}

		// registers range for character index mapping
		internal void RegisterMemory(ushort first, ushort last, LineDesigner kind, ushort value)
		{
			if (first > last)
				return;
			// Spans are kept to at most 16383. For example, 0..40000 with value v becomes 0..16383
			// (v), then 16383..32766 (v+16383) and 32766..40000 (v+32766); each boundary code
			// falls in two pieces with the same mapped value.
			if (last - first > 16383)
			{
				RegisterMemory(first, (ushort)(first + 16383), kind, value);
				RegisterMemory((ushort)(first + 16383), last, kind, (ushort)(value + 16383));
				return;
			}
			ProjectScope stubRange = new ProjectScope();
			stubRange.ProcessSelection = first;
			// The range stores its span (last minus first), not its end; ProcessAssistant is what
			// the lookups compare as the inclusive upper bound.
			stubRange.ShowCondition = (ushort)(last - first);
			stubRange.PublishComponent = kind;
			stubRange.BatchBuildPage = value;
			lockMap.Add(stubRange);
		}

		// registers character range for character index mapping
		internal void ListCondition(ushort first, ushort last, ushort value)
		{
			// A single code gets kind logPosition and a longer run gets kind managerInitialized;
			// ClearDisk merges the two kinds differently.
			RegisterMemory(first, last, (last - first == 0 ? LineDesigner.logPosition : LineDesigner.managerInitialized), value);
		}

		// removes overlapping ranges and consolidates not overlapping ranges
		internal void ClearDisk()
		{
			// With zero or one range there is nothing to sort or merge.
			if (lockMap.Count < 2)
				return;
			lockMap.Sort(ProjectScope.SelectControl);
			// In-place compaction: target is the last kept range and source scans forward; each
			// source is either folded into target or copied to the next slot, and the tail is cut
			// off at the end.
			int target = 0;
			int source = 1;
			ProjectScope stubRange2;
			for (; source < lockMap.Count; source++)
			{
				stubRange2 = lockMap[source];
				// Ranges of kind firstWindow point at a value list and are never merged.
				if (stubRange2.PublishComponent == LineDesigner.firstWindow)
				{
					lockMap[++target] = lockMap[source];
				}
				else if (lockMap[target].ProcessAssistant + 1 == lockMap[source].ProcessSelection)
				{
					// Merges only when codes and values both continue. For example, target
					// 0x20..0x20 with value 3 and source 0x21 with value 4: 0 + 3 + 1 = 4, so they
					// join into one range 0x20..0x21 starting at value 3.
					if (lockMap[target].ProcessAssistant - lockMap[target].ProcessSelection + lockMap[target].BatchBuildPage + 1 == lockMap[source].BatchBuildPage)
					{
						if (lockMap[target].PublishComponent == LineDesigner.logPosition || lockMap[target].PublishComponent == LineDesigner.managerInitialized)
						{
							// Merging is refused once the combined span would pass 16383, matching
							// the limit used in RegisterMemory.
							if (lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection <= 16383)
							{
								lockMap[target].PublishComponent = LineDesigner.managerInitialized;
								lockMap[target].ShowCondition = (ushort)(lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection);
								continue;
							}
						}
						if (lockMap[target].PublishComponent == LineDesigner.pathHeader)
						{
							if (lockMap[source].PublishComponent == LineDesigner.logPosition)
							{
								if (lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection <= 16383)
								{
									// Extending a pathHeader range works because the new entry
									// lands right after the range's own entries in the pool, since
									// only the current target appends while it keeps growing.
									if (TestAssembly(lockMap[source].BatchBuildPage))
									{
										lockMap[target].ShowCondition = (ushort)(lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection);
										continue;
									}
									lockMap[++target] = lockMap[source];
									continue;
								}
							}
						}
						if (lockMap[target].PublishComponent == LineDesigner.pathHeader)
						{
							if (lockMap[source].PublishComponent == LineDesigner.managerInitialized)
							{
								lockMap[++target] = lockMap[source];
								continue;
							}
						}
						lockMap[++target] = lockMap[source];
					}
					else
					{
						if (lockMap[target].PublishComponent == LineDesigner.logPosition)
						{
							if (lockMap[source].PublishComponent == LineDesigner.logPosition)
							{
								// Codes that are adjacent but have unrelated values move into the
								// pool. For example, 0x41 with value 10 followed by 0x42 with
								// value 7 appends 10 and 7, and target becomes pathHeader with
								// span 1 pointing at the 10.
								bool added = TestAssembly(lockMap[target].BatchBuildPage) && TestAssembly(lockMap[source].BatchBuildPage);
								if (added)
								{
									lockMap[target].PublishComponent = LineDesigner.pathHeader;
									lockMap[target].ShowCondition = (ushort)(lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection);
									lockMap[target].BatchBuildPage = (ushort)(generatorDisposed.Count - 2);
									continue;
								}
								lockMap[++target] = lockMap[source];
								continue;
							}
						}
						if (lockMap[target].PublishComponent == LineDesigner.pathHeader && lockMap[source].PublishComponent == LineDesigner.logPosition)
						{
							if (lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection <= 16383)
							{
								bool added = TestAssembly(lockMap[source].BatchBuildPage);
								if (!added)
								{
									lockMap[target].ShowCondition = (ushort)(lockMap[source].ProcessAssistant - lockMap[target].ProcessSelection);
									continue;
								}
								lockMap[++target] = lockMap[source];
								continue;
							}
						}
						lockMap[++target] = lockMap[source];
					}
				}
				else
				{
					lockMap[++target] = lockMap[source];
				}
			}
			// Drops the slots whose contents were folded into earlier ranges.
			lockMap.RemoveRange(target + 1, lockMap.Count - target - 1);
		}

		// reads a character code of one to four bytes that matches a codespace range
		internal int UpdateWindow(byte[] data, int offset, out int length)
		{
			int code = 0;
			// Bytes are taken big-endian, up to four of them or whatever remains after offset.
			// After each byte the code so far is tested, so the shortest matching length wins.
			for (int count = Math.Min(data.Length - offset, 4), j = 0; j < count; j++)
			{
				code = (code << 8 | (int)data[j + offset]);
				for (int k = 0; k < firstWindow.Count; k++)
				{
					// A codespace entry matches only when its CopyAddin equals the byte count read
					// so far and the code lies within its bounds. For example, bytes 0x01 0x02
					// with a two-byte entry over 0..0xFFFF give code 0x0102 and length 2.
					if ((int)firstWindow[k].CopyAddin == j + 1 && code >= firstWindow[k].ProcessSelection && code <= firstWindow[k].ShowCondition)
					{
						length = j + 1;
						return code;
					}
				}
			}
			// When nothing matches, one byte is consumed and code 0 is returned so that a caller
			// scanning data still advances.
			length = 1;
			return 0;
		}

		// maps character index using range
		internal int UncheckGroup(int code)
		{
			int low = 0;
			int high = lockMap.Count - 1;
			while (low <= high)
			{
				// Addition binds tighter than the shift, so this is (low + high) / 2.
				int middle = low + high >> 1;
				if (code < lockMap[middle].ProcessSelection)
				{
					high = middle - 1;
				}
				else
				{
					if (code <= lockMap[middle].ProcessAssistant)
					{
						// Offset of the code within the range, plus the range's value. For
						// pathHeader this is a position in the pool, and otherwise it is the
						// result itself.
						int index = code - lockMap[middle].ProcessSelection + lockMap[middle].BatchBuildPage;
						if (lockMap[middle].PublishComponent == LineDesigner.pathHeader)
						{
							if (index >= generatorDisposed.Count)
							{
								return -1;
							}
							return (int)generatorDisposed[index];
						}
						// A code that maps to a value list has no single index.
						if (lockMap[middle].PublishComponent == LineDesigner.firstWindow)
						{
							return -1;
						}
						return index;
					}
					else
					{
						low = middle + 1;
					}
				}
			}
			// Codes not covered here are resolved by the parent chain. Without a parent the result
			// is -1.
			if (managerInitialized != null)
			{
				return managerInitialized.UncheckGroup(code);
			}
			return -1;
		}

		// maps character code to one or more values
		internal int CleanContext(int code, int[] values)
		{
			int low = 0;
			int high = lockMap.Count - 1;
			while (low <= high)
			{
				int middle = low + high >> 1;
				if (code < lockMap[middle].ProcessSelection)
				{
					high = middle - 1;
				}
				else
				{
					if (code <= lockMap[middle].ProcessAssistant)
					{
						int index = code - lockMap[middle].ProcessSelection + lockMap[middle].BatchBuildPage;
						if (lockMap[middle].PublishComponent == LineDesigner.pathHeader)
						{
							// Returns the number of values written; 0 means the code is unmapped
							// or the output array is too small.
							if (index >= generatorDisposed.Count || values.Length < 1)
							{
								return 0;
							}
							values[0] = (int)generatorDisposed[index];
							return 1;
						}
						if (lockMap[middle].PublishComponent == LineDesigner.firstWindow)
						{
							// The pool holds a count at start, followed by the values. For
							// example, entries 3, 10, 11, 12 with a four-slot array write 10, 11,
							// 12 and return 3; the total is cut to the array length and to the
							// entries actually present.
							int start = lockMap[middle].BatchBuildPage;
							if (start >= generatorDisposed.Count)
							{
								return 0;
							}
							int total = Math.Min((int)generatorDisposed[start], Math.Min(values.Length, generatorDisposed.Count - start - 1));
							for (int i = 0; i < total; i++)
							{
								values[i] = (int)generatorDisposed[start + i + 1];
							}
							return total;
						}
						if (values.Length < 1)
						{
							return 0;
						}
						values[0] = index;
						return 1;
					}
					else
					{
						low = middle + 1;
					}
				}
			}
			if (managerInitialized != null)
			{
				return managerInitialized.CleanContext(code, values);
			}
			return 0;
		}

		// creates an identity cmap
		internal static NodeInvoker OrderContext(bool variant, int codeLength)
		{
			NodeInvoker stubCmap = new NodeInvoker();
			stubCmap.ProcessAssistant = DomainResolver.SearchEditor(144) + (variant ? DomainResolver.SearchEditor(166) : DomainResolver.SearchEditor(163));
			stubCmap.BatchBuildPage = variant;
			// One codespace entry of codeLength bytes covering 0..65535.
			stubCmap.SelectControl.Add(new StubLayout((ushort)codeLength, 0, ushort.MaxValue));
			// Value 0 at start 0 maps each code to itself. The call is split into five pieces, and
			// ClearDisk leaves them apart because their ends and starts overlap instead of
			// touching.
			stubCmap.ListCondition(0, ushort.MaxValue, 0);
			stubCmap.ClearDisk();
			return stubCmap;
		}

		// loads cmap from ToUnicode stream
		internal static NodeInvoker CleanBuilder(MivaFen.Core.Cos.PdfCosStream stream)
		{
			NodeInvoker stubCmap = new NodeInvoker();
			stubCmap.BatchBuildPage = true;

			// Each token must fit in 16384 bytes.
			byte[] buffer = new byte[16384];
			bool readingChars = false;
			bool readingRanges = false;
			bool readingCodespace = false;
			MivaFen.Core.PdfBlockStream blockStream = (stream.DecodedStream as MivaFen.Core.PdfBlockStream);
			bool finished = false;
			int length = 0;
			ushort[] values = new ushort[128];
			int count = 0;
			ReferenceContext cosParser = new ReferenceContext(blockStream);
			AssistantAttribute keyValueOrOperator = AssistantAttribute.caption;
			while (!finished)
			{
				// Fills buffer with the next token and reports its kind; a negative length or kind
				// caption ends parsing.
				length = cosParser.PrintDisk(buffer, out keyValueOrOperator);
				if (length < 0 || keyValueOrOperator == AssistantAttribute.caption)
				{
					finished = true;
					break;
				}
				string token = Encoding.UTF8.GetString(buffer, 0, length);
				token = token.Trim();
				// Each marker token switches a reading mode on or off; starting a mode discards
				// any partly collected operands.
				if (token == DomainResolver.SearchEditor(169))
				{
					readingCodespace = true;
					count = 0;
				}
				else if (token == DomainResolver.SearchEditor(208))
				{
					readingCodespace = false;
				}
				else if (token == DomainResolver.SearchEditor(243))
				{
					readingChars = true;
					count = 0;
				}
				else if (token == DomainResolver.SearchEditor(268))
				{
					readingRanges = true;
					count = 0;
				}
				else if (token == DomainResolver.SearchEditor(295))
				{
					readingChars = false;
				}
				else if (token == DomainResolver.SearchEditor(316))
				{
					readingRanges = false;
				}
				else if (readingCodespace)
				{
					// Operands are collected as pairs of (value, byte length). Two tokens give
					// low, its length, high and its length, so the entry is built from the first
					// token's byte length and both bounds.
					values[count++] = FindPage(buffer, length);
					values[count++] = (ushort)length;
					if (count == 4)
					{
						stubCmap.SelectControl.Add(new StubLayout(values[1], values[0], values[2]));
						count = 0;
					}
				}
				else if (readingChars || readingRanges)
				{
					// Tokens of kind currentNode are decoded as one- or two-byte big-endian
					// numbers, and other tokens as decimal digits.
					if (keyValueOrOperator == AssistantAttribute.currentNode)
					{
						values[count++] = FindPage(buffer, length);
					}
					else
					{
						values[count++] = (ushort)UncheckEditor(buffer, length);
					}
					values[count++] = (ushort)length;
					if (count == 4)
					{
						if (readingChars)
						{
							// Single mapping: source code values[0] maps to values[2].
							stubCmap.RegisterMemory(values[0], values[0], LineDesigner.logPosition, values[2]);
							count = 0;
						}
						else if (!readingRanges)
						{
							count = 0;
						}
					}
					if (count == 6)
					{
						if (readingRanges)
						{
							// Range mapping: codes values[0]..values[2] map from values[4] upward.
							stubCmap.RegisterMemory(values[0], values[2], LineDesigner.managerInitialized, values[4]);
						}
						count = 0;
					}
				}
			}
			// Sorts and merges so that the lookups can binary-search the result.
			stubCmap.ClearDisk();
			return stubCmap;
		}

		// reads one item from the input stream
		private static int BuildResource(Stream stream, byte[] buffer)
		{
			int i = 0;
			int value = 0;
			bool started = false;
			while (i < buffer.Length)
			{
				value = stream.ReadByte();
				if (value == -1)
				{
					break;
				}
				// Bytes 32, 10, 13 and 9 (space, line feed, carriage return, tab) are skipped
				// before a token and end it after; the ending byte is consumed. The result is the
				// token length, or 0 at end of stream.
				if (value == 32 || value == 10 || value == 13 || value == 9)
				{
					if (!started)
					{
						continue;
					}
					break;
				}
				else
				{
					buffer[i++] = (byte)value;
					started = true;
				}
			}
			return i;
		}

		// converts one or two bytes to a number
		private static ushort FindPage(byte[] data, int length)
		{
			ushort value = 0;
			if (length == 1)
			{
				value = (ushort)data[0];
			}
			else if (length == 2)
			{
				// Big-endian: bytes 0x12 0x34 give 0x1234 (4660). Any other length gives 0.
				value = (ushort)((int)256 * data[0] + data[1]);
			}
			return value;
		}

		// transforms array of numbers to integer
		private static int UncheckEditor(byte[] digits, int length)
		{
			int value = 0;
			int factor = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				// Reads ASCII digits from the last one, subtracting 48 for '0'. For example, "123"
				// gives 3·1 + 2·10 + 1·100 = 123.
				value += (digits[i] - 48) * factor;
				factor *= 10;
			}
			return value;
		}

		// returns predefined cmap by name
		internal static NodeInvoker ReduceNode(string name)
		{
			if (name != null)
			{
				int length = name.Length;
				// Length, then one character, pick the candidates; the full string comparison
				// still decides, so the character test only narrows the choice. Some different
				// names return the same factory.
				switch (length)
				{
				case 8:
					switch (name[7])
					{
						case 'H':
							if (name == DomainResolver.SearchEditor(1061))
							{
								return AttachBitmap();
							}
							break;
						case 'V':
							if (name == DomainResolver.SearchEditor(1078))
							{
								return AttachBitmap();
							}
							break;
					}
					break;
				case 10:
					switch (name[1])
					{
						case 'E':
							if (name == DomainResolver.SearchEditor(975))
							{
								return ChangeVector();
							}
							if (name == DomainResolver.SearchEditor(996))
							{
								return CopyForm();
							}
							break;
						case 'G':
							if (name == DomainResolver.SearchEditor(954))
							{
								return CheckPath();
							}
							break;
						case 'K':
							if (name == DomainResolver.SearchEditor(1017))
							{
								return ExitFunction();
							}
							break;
					}
					break;
				case 11:
					if (name == DomainResolver.SearchEditor(1038))
					{
						return CheckPath();
					}
					break;
				case 12:
					switch (name[4])
					{
						case 'm':
							if (name == DomainResolver.SearchEditor(676))
							{
								return IncreaseToolbar();
							}
							break;
						case 'p':
							if (name == DomainResolver.SearchEditor(651))
							{
								return ProcessRegistry();
							}
							break;
						case 's':
							if (name == DomainResolver.SearchEditor(601) || name == DomainResolver.SearchEditor(626))
							{
								return DetachOutline();
							}
							break;
						case 'v':
							if (name == DomainResolver.SearchEditor(576))
							{
								return FindSymbol();
							}
							break;
					}
					break;
				case 13:
					switch (name[4])
					{
						case 'G':
							if (name == DomainResolver.SearchEditor(728))
							{
								return ToggleToolbar();
							}
							if (name == DomainResolver.SearchEditor(755))
							{
								return RebuildTeltanex();
							}
							break;
						case 'K':
							if (name == DomainResolver.SearchEditor(782))
							{
								return SavePlugin();
							}
							break;
						case 's':
							if (name == DomainResolver.SearchEditor(701))
							{
								return DisablePackage();
							}
							break;
					}
					break;
				case 14:
					switch (name[4])
					{
						case 'C':
							if (name == DomainResolver.SearchEditor(809))
							{
								return ResolveSelection();
							}
							break;
						case 'G':
							if (name == DomainResolver.SearchEditor(838))
							{
								return HideAddin();
							}
							break;
						case 'J':
							if (name == DomainResolver.SearchEditor(867))
							{
								return SelectSolution();
							}
							if (name == DomainResolver.SearchEditor(896))
							{
								return ToggleActivator();
							}
							break;
						case 'K':
							if (name == DomainResolver.SearchEditor(925))
							{
								return DisposeResource();
							}
							break;
					}
					break;
				case 15:
					switch (name[4])
					{
						case 'C':
							if (name == DomainResolver.SearchEditor(403))
							{
								return UncheckMethod();
							}
							break;
						case 'J':
							if (name == DomainResolver.SearchEditor(434))
							{
								return SelectSolution();
							}
							break;
						case 'b':
							if (name == DomainResolver.SearchEditor(372))
							{
								return PrintDrive();
							}
							break;
					}
					break;
				case 16:
					if (name == DomainResolver.SearchEditor(339))
					{
						return ReduceMenuItem();
					}
					break;
				case 17:
					if (name == DomainResolver.SearchEditor(1095))
					{
						return NavigateReference();
					}
					break;
				case 18:
					switch (name[7])
					{
						case 'J':
							if (name == DomainResolver.SearchEditor(465) || name == DomainResolver.SearchEditor(502))
							{
								return ViewXmlFile();
							}
							break;
						case 'K':
							if (name == DomainResolver.SearchEditor(539))
							{
								return ViewAspect();
							}
							break;
					}
					break;
				}
			}
			// Unknown encoding name
			throw new NotSupportedException(DomainResolver.SearchEditor(1130) + name + DomainResolver.SearchEditor(1149));
		}

	}

}
