/*
 * Maps byte-encoded character codes to integer values through sorted code ranges. The ranges are
 * built either from a parsed token stream or as a full-width identity map. DetachDomain and
 * CheckClient fill the codespace list and range list, then call DeleteFile, which sorts the ranges
 * and merges neighbours. AllocateComponent splits input bytes into one code using the codespace
 * list. PublishFunction and OpenStore then binary-search the sorted ranges and fall back to the
 * AllocateContext map when nothing matches. The values list is a shared pool that lets merged
 * ranges hold values that are not consecutive.
 */
namespace MivaFen.Wpf
{
	internal partial class DockingPaneStack
	{
		private string name;
		/// <summary>
		/// Fallback map. PublishFunction and OpenStore search it recursively when no local range
		/// contains the code, so a chain of maps is searched from this map outward.
		/// </summary>
		private DockingPaneStack baseMap;
		private bool flag;
		/// <summary>
		/// Codespace entries that AllocateComponent checks to decide how many bytes make up one
		/// code.
		/// </summary>
		private System.Collections.Generic.List<DeviceType> codeSpaceRanges;
		/// <summary>
		/// Must be sorted by DeleteFile before any lookup, because both lookups binary-search it
		/// and compare against DeleteConnection and PrintResource as inclusive bounds.
		/// </summary>
		private System.Collections.Generic.List<BitmapResolver> ranges;
		/// <summary>
		/// Pool indexed through a range's LoadView. It holds the per-code values of handlerToken
		/// ranges and, for dataCount ranges, a count followed by that many values.
		/// </summary>
		private System.Collections.Generic.List<ushort> values;

		internal DockingPaneStack()
		{
			this.codeSpaceRanges = new System.Collections.Generic.List<DeviceType>();
			this.ranges = new System.Collections.Generic.List<BitmapResolver>();
			this.values = new System.Collections.Generic.List<ushort>();
		}

		internal string PrintResource
		{
			get { return this.name; }
			set { this.name = value; }
		}

		internal DockingPaneStack AllocateContext
		{
			get { return this.baseMap; }
			set { this.baseMap = value; }
		}

		internal bool LoadView
		{
			get { return this.flag; }
			set { this.flag = value; }
		}

		internal System.Collections.Generic.List<DeviceType> FormatResource
		{
			get { return this.codeSpaceRanges; }
		}

		internal System.Collections.Generic.List<BitmapResolver> JoinNode
		{
			get { return this.ranges; }
		}

		internal System.Collections.Generic.List<ushort> ChangeActivity
		{
			get { return this.values; }
		}

		/// <summary>
		/// Appends to the values pool unless it already holds 65536 entries. The cap keeps every
		/// pool index small enough for the ushort LoadView, and a false result makes DeleteFile
		/// keep the two ranges separate.
		/// </summary>
		private bool QuoteBuilder(ushort value)
		{
			if (this.values.Count >= 65536)
				return false;

			this.values.Add(value);

			return true;
		}

		/// <summary>
		/// Records codes start..end as one range whose first code yields startValue. A reversed
		/// pair is ignored. Spans above 16383 are split recursively, and the second piece's start
		/// value is advanced by 16383. Because end is at most 65535 here, start + 16383 cannot
		/// wrap.
		/// </summary>
		internal void UnregisterProcess(ushort start, ushort end, SolutionScope kind, ushort startValue)
		{
			if (start > end)
				return;

			if ((end - start) > 16383)
			{
				this.UnregisterProcess(start, (ushort)(start + 16383), kind, startValue);
				this.UnregisterProcess((ushort)(start + 16383), end, kind, (ushort)(startValue + 16383));
			}
			else
			{
				BitmapResolver range = new BitmapResolver()
				{
					DeleteConnection = start,
					OrderAssistant = (ushort)(end - start),
					AllocateContext = kind,
					LoadView = startValue
				};

				this.ranges.Add(range);
			}
		}

		/// <summary>
		/// Uses activeCancel for a single code (start equal to end) and optionsHandle for a real
		/// span.
		/// </summary>
		internal void ExtractIcon(ushort start, ushort end, ushort startValue)
		{
			this.UnregisterProcess(start, end, (((end - start) == 0) ? SolutionScope.activeCancel : SolutionScope.optionsHandle), startValue);
		}

		/// <summary>
		/// Sorts the ranges, then compacts them in place: `last` is the write slot and `index` is
		/// the next range read. A range is folded into ranges[last] only when its first code
		/// directly follows ranges[last]'s last code. Otherwise it is copied to the next slot.
		/// </summary>
		internal void DeleteFile()
		{
			#region code

			// With zero or one range there is nothing to sort or merge.
			if (this.ranges.Count <= 1)
				return;
			this.ranges.Sort(new System.Comparison<BitmapResolver>(BitmapResolver.FormatResource));
			int last = 0;

			int index = 1;
			BitmapResolver nextItem = this.ranges[index];

			while (index < this.ranges.Count)
			{
				#region solution

				if (nextItem.AllocateContext == SolutionScope.dataCount)
				{
					this.ranges[++last] = this.ranges[index];
				}
				else
				{
					if ((this.ranges[last].PrintResource + 1) == this.ranges[index].DeleteConnection)
					{
						// Values also continue: the value after ranges[last]'s final code equals
						// the next range's start value. A plain or single range can then simply
						// widen, as long as the combined span stays within 16383.
						if ((((this.ranges[last].PrintResource - this.ranges[last].DeleteConnection) + this.ranges[last].LoadView) + 1) == this.ranges[index].LoadView)
						{
							if (((this.ranges[last].AllocateContext == SolutionScope.activeCancel) || (this.ranges[last].AllocateContext == SolutionScope.optionsHandle)) && ((this.ranges[index].PrintResource - this.ranges[last].DeleteConnection) <= 16383))
							{
								this.ranges[last].AllocateContext = SolutionScope.optionsHandle;
								this.ranges[last].OrderAssistant = (ushort)(this.ranges[index].PrintResource - this.ranges[last].DeleteConnection);
							}
							else
							{
								// A handlerToken range absorbs a following single code only if its
								// value could be added to the pool.
								if (((this.ranges[last].AllocateContext == SolutionScope.handlerToken) && (this.ranges[index].AllocateContext == SolutionScope.activeCancel)) && ((this.ranges[index].PrintResource - this.ranges[last].DeleteConnection) <= 16383) && this.QuoteBuilder(this.ranges[index].LoadView))
								{
									this.ranges[last].OrderAssistant = (ushort)(this.ranges[index].PrintResource - this.ranges[last].DeleteConnection);
								}
								else
								{
									if ((this.ranges[last].AllocateContext == SolutionScope.handlerToken) && (this.ranges[index].AllocateContext == SolutionScope.optionsHandle))
										this.ranges[++last] = this.ranges[index];
									else
										this.ranges[++last] = this.ranges[index];
								}
							}
						}
						else
						{
							// Two single codes that are adjacent but have unrelated values become
							// one handlerToken range. Both values go into the pool, and LoadView
							// points at the first of them. Example: code 5→100 and code 6→200
							// become codes 5..6 with pool entries 100 and 200.
							if ((this.ranges[last].AllocateContext == SolutionScope.activeCancel) && (this.ranges[index].AllocateContext == SolutionScope.activeCancel))
							{
								if (this.QuoteBuilder(this.ranges[last].LoadView) && this.QuoteBuilder(this.ranges[index].LoadView))
								{
									this.ranges[last].AllocateContext = SolutionScope.handlerToken;
									this.ranges[last].OrderAssistant = (ushort)(this.ranges[index].PrintResource - this.ranges[last].DeleteConnection);
									this.ranges[last].LoadView = (ushort)(this.values.Count - 2);
								}
								else
								{
									this.ranges[++last] = this.ranges[index];
								}
							}
							else
							{
								if (((this.ranges[last].AllocateContext == SolutionScope.handlerToken) && (this.ranges[index].AllocateContext == SolutionScope.activeCancel)) && ((this.ranges[index].PrintResource - this.ranges[last].DeleteConnection) <= 16383))
								{
									if (this.QuoteBuilder(this.ranges[index].LoadView))
										this.ranges[last].OrderAssistant = (ushort)(this.ranges[index].PrintResource - this.ranges[last].DeleteConnection);
									else
										this.ranges[++last] = this.ranges[index];
								}
								else
								{
									this.ranges[++last] = this.ranges[index];
								}
							}
						}
					}
					else
					{
						this.ranges[++last] = this.ranges[index];
					}
				}

				#endregion

				index++;
			}

			#endregion
		}

		/// <summary>
		/// Reads up to four bytes big-endian, one byte at a time. After each byte it returns the
		/// code as soon as a codespace entry with that byte count contains it. Example: bytes 0x01
		/// 0x20 with only a two-byte entry covering 0..65535 give 0x01, which matches nothing, then
		/// 0x0120 = 288 with codeLength 2. If nothing matches, it consumes one byte and returns 0.
		/// </summary>
		internal int AllocateComponent(byte[] data, int offset, out int codeLength)
		{
			int code = 0;
			int n = System.Math.Min((data.Length - offset), 4);
			for (int i = 0; i < n; i++)
			{
				code = (code << 8) | (int)data[i + offset];

				for (int j = 0; j < this.codeSpaceRanges.Count; j++)
					if (this.codeSpaceRanges[j].DeleteBookmark == (i + 1) && code >= this.codeSpaceRanges[j].DeleteConnection && code <= this.codeSpaceRanges[j].OrderAssistant)
					{
						codeLength = i + 1;
						return code;
					}
			}
			codeLength = 1;
			return 0;
		}

		/// <summary>
		/// Binary search for the range containing the code. blockIndex is the code's offset into
		/// the range plus LoadView. Example: a plain range starting at 32 with LoadView 1 maps code
		/// 65 to 34. handlerToken ranges use blockIndex as a pool index instead. dataCount ranges
		/// return -1 because they may hold several values.
		/// </summary>
		internal int PublishFunction(int code)
		{
			int low = 0;
			int high = this.ranges.Count - 1;
			while (low <= high)
			{
				int mid = (low + high) >> 1;

				if (code < this.ranges[mid].DeleteConnection)
					high = mid - 1;
				else if (code > this.ranges[mid].PrintResource)
					low = mid + 1;
				else
				{
					int blockIndex = (code - this.ranges[mid].DeleteConnection) + this.ranges[mid].LoadView;

					if (this.ranges[mid].AllocateContext == SolutionScope.handlerToken)
					{
						if (blockIndex < 0 || blockIndex >= this.values.Count)
							return -1;
						return this.values[blockIndex];
					}

					if (this.ranges[mid].AllocateContext == SolutionScope.dataCount)
						return -1;

					return blockIndex;
				}
			}

			if (this.baseMap != null)
				return this.baseMap.PublishFunction(code);

			return -1;
		}

		/// <summary>
		/// Same search as PublishFunction, but writes the results into the caller's array and
		/// returns how many were written; 0 means no mapping or no room.
		/// </summary>
		internal int OpenStore(int code, int[] results)
		{
			int low = 0;
			int high = this.ranges.Count - 1;
			while (low <= high)
			{
				int mid = (low + high) >> 1;

				if (code < this.ranges[mid].DeleteConnection)
					high = mid - 1;
				else if (code > this.ranges[mid].PrintResource)
					low = mid + 1;
				else
				{
					int blockIndex = (code - this.ranges[mid].DeleteConnection) + this.ranges[mid].LoadView;

					if (this.ranges[mid].AllocateContext == SolutionScope.handlerToken)
					{
						if (blockIndex < 0 || blockIndex >= this.values.Count || results.Length < 1)
							return 0;
						results[0] = this.values[blockIndex];
						return 1;
					}

					if (this.ranges[mid].AllocateContext == SolutionScope.dataCount)
					{
						// For dataCount, LoadView points at a count stored in the pool, and the
						// values follow it. The count is clamped to both the remaining pool
						// entries and the results length.
						int offset = this.ranges[mid].LoadView;
						if (offset >= this.values.Count)
							return 0;
						int valueCount = this.values[offset];
						if (valueCount > this.values.Count - offset - 1)
							valueCount = this.values.Count - offset - 1;
						if (valueCount > results.Length)
							valueCount = results.Length;
						for (int i = 0; i < valueCount; i++)
						{
							results[i] = this.values[offset + i + 1];
						}
						return valueCount;
					}

					if (results.Length < 1)
						return 0;

					results[0] = blockIndex;
					return 1;
				}
			}

			if (this.baseMap != null)
				return this.baseMap.OpenStore(code, results);

			return 0;
		}

		/// <summary>
		/// Builds an identity map over 0..65535. There is one codespace entry with the given byte
		/// count and one range whose first value is 0. UnregisterProcess splits that range into
		/// pieces, and DeleteFile merges them back as far as the 16383 span limit allows. The name
		/// is a fixed prefix plus one of two suffixes chosen by flagValue.
		/// </summary>
		internal static DockingPaneStack CheckClient(bool flagValue, int codeLength)
		{
			DockingPaneStack retCMap = new DockingPaneStack()
			{
				PrintResource = StubEventArgs.RebuildConfig(606322) + (flagValue ? StubEventArgs.RebuildConfig(31158) : StubEventArgs.RebuildConfig(127353)),
				LoadView = flagValue
			};
			retCMap.FormatResource.Add(new DeviceType((ushort)codeLength, 0, ushort.MaxValue));
			retCMap.ExtractIcon(0, ushort.MaxValue, 0);
			retCMap.DeleteFile();
			return retCMap;
		}

		/// <summary>
		/// Reads the decoded stream token by token. Fixed marker tokens switch sections on and off
		/// and reset `count`. Within a section, each token adds two slots to tempValue: its numeric
		/// value and its byte length. The section's entry is added once enough slots have filled.
		/// </summary>
		internal static DockingPaneStack DetachDomain(MivaFen.Core.Cos.PdfCosStream cmapStream)
		{
			DockingPaneStack cmap = new DockingPaneStack() { LoadView = true };

			// Each token must fit in this 16384-byte buffer.
			byte[] buffer = new byte[16384];
			bool inCharSection = false;
			bool inRangeSection = false;
			bool inCodeSpaceSection = false;
			MivaFen.Core.PdfBlockStream stream = cmapStream.DecodedStream as MivaFen.Core.PdfBlockStream;

			bool endOfFile = false;
			int tokenLength = 0;
			int count = 0;
			ushort[] tempValue = new ushort[128];

			RegistryResolver lexer = new RegistryResolver(stream);

			MemoryDictionary lexerToken;
			while (!endOfFile)
			{
				tokenLength = lexer.JoinNode(buffer, out lexerToken);

				// A negative length or a rootPath token ends parsing.
				if (tokenLength < 0 || lexerToken == MemoryDictionary.rootPath)
				{
					endOfFile = true;
					break;
				}

				string token = System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength).Trim();

				if (token == StubEventArgs.RebuildConfig(606341))
				{
					inCodeSpaceSection = true;
					count = 0;
				}
				else if (token == StubEventArgs.RebuildConfig(606380))
					inCodeSpaceSection = false;
				else if (token == StubEventArgs.RebuildConfig(606415))
				{
					inCharSection = true;
					count = 0;
				}
				else if (token == StubEventArgs.RebuildConfig(606440))
				{
					inRangeSection = true;
					count = 0;
				}
				else if (token == StubEventArgs.RebuildConfig(606467))
					inCharSection = false;
				else if (token == StubEventArgs.RebuildConfig(606488))
					inRangeSection = false;
				else
				{
					if (inCodeSpaceSection)
					{
						tempValue[count++] = ConnectPartition(buffer, tokenLength);
						tempValue[count++] = (ushort)tokenLength;

						// Two tokens (lower and upper bound) complete a codespace entry, built
						// from the lower bound's byte length, the lower bound and the upper bound.
						if (count == 4)
						{
							cmap.FormatResource.Add(new DeviceType(tempValue[1], tempValue[0], tempValue[2]));
							count = 0;
						}
					}
					else if (inCharSection || inRangeSection)
					{
						// childOutput tokens are read as one or two big-endian bytes; other tokens
						// are read as decimal digits.
						if (lexerToken == MemoryDictionary.childOutput)
							tempValue[count++] = ConnectPartition(buffer, tokenLength);
						else
							tempValue[count++] = (ushort)TestDialog(buffer, tokenLength);

						tempValue[count++] = (ushort)tokenLength;

						// In the single-code section, two tokens (code, value) map one code.
						if (count == 4)
						{
							if (inCharSection)
							{
								cmap.UnregisterProcess(tempValue[0], tempValue[0], SolutionScope.activeCancel, tempValue[2]);
								count = 0;
							}
							else if (!inRangeSection)
								count = 0;
						}
						// In the range section, three tokens (first code, last code, start value)
						// map a run of codes.
						if (count == 6)
						{
							if (inRangeSection)
							{
								cmap.UnregisterProcess(tempValue[0], tempValue[2], SolutionScope.optionsHandle, tempValue[4]);
							}
							count = 0;
						}
					}
				}
			}

			// Lookups rely on the sorted order that DeleteFile produces.
			cmap.DeleteFile();

			return cmap;
		}

		/// <summary>
		/// Reads one whitespace-delimited token into the buffer. It skips leading spaces, line
		/// feeds, carriage returns and tabs, and stops at the next whitespace, at end of stream or
		/// when the buffer is full.
		/// </summary>
		private static int IncreaseDomain(System.IO.Stream stream, byte[] buffer)
		{
			int k = 0, b = 0;
			bool tokenFound = false;
			for (; k < buffer.Length; )
			{
				b = stream.ReadByte();

				if (b == -1)
					break;

				if (b == 32 || b == 10 || b == 13 || b == 9)
				{
					if (tokenFound)
						break;
					continue;
				}

				buffer[k++] = (byte)b;
				tokenFound = true;
			}
			return k;
		}

		/// <summary>
		/// Big-endian value of one or two bytes; for example, 0x01 0x02 gives 258. Any other length
		/// gives 0.
		/// </summary>
		private static ushort ConnectPartition(byte[] buffer, int length)
		{
			ushort retValue = 0;

			if (length == 1)
				retValue = buffer[0];
			else if (length == 2)
				retValue = (ushort)(256 * buffer[0] + buffer[1]);

			return retValue;
		}

		/// <summary>
		/// Decimal value of ASCII digits, accumulated from the last byte; for example, "123" gives
		/// 3 + 20 + 100 = 123.
		/// </summary>
		private static int TestDialog(byte[] buffer, int length)
		{
			int retValue = 0, multiplier = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				retValue += (buffer[i] - 48) * multiplier;
				multiplier *= 10;
			}
			return retValue;
		}

		/// <summary>
		/// Returns a predefined map chosen by comparing the name with fixed strings. Some names
		/// share a builder. An unmatched name throws NotSupportedException with the name in the
		/// message.
		/// </summary>
		internal static DockingPaneStack AllocateRegistry(string name)
		{
			DockingPaneStack cMap = null;

			if (name == StubEventArgs.RebuildConfig(606544))
				cMap = ClearXmlFile();
			else if (name == StubEventArgs.RebuildConfig(70655))
				cMap = GenerateXmlFile();
			else if (name == StubEventArgs.RebuildConfig(606254))
				cMap = FreeBitmap();
			else if (name == StubEventArgs.RebuildConfig(606285) || name == StubEventArgs.RebuildConfig(606575))
				cMap = SavePartition();
			else if (name == StubEventArgs.RebuildConfig(606612))
				cMap = DisconnectProcess();
			else if (name == StubEventArgs.RebuildConfig(606749))
				cMap = RegisterContext();
			else if (name == StubEventArgs.RebuildConfig(606724))
				cMap = NavigateDialog();
			else if (name == StubEventArgs.RebuildConfig(606674) || name == StubEventArgs.RebuildConfig(606699))
				cMap = QuoteIcon();
			else if (name == StubEventArgs.RebuildConfig(606649))
				cMap = IncreaseComponent();
			else if (name == StubEventArgs.RebuildConfig(70742))
				cMap = ReplaceFunction();
			else if (name == StubEventArgs.RebuildConfig(606801))
				cMap = TestCommand();
			else if (name == StubEventArgs.RebuildConfig(70686))
				cMap = HideNode();
			else if (name == StubEventArgs.RebuildConfig(606774))
				cMap = FormatMenu();
			else if (name == StubEventArgs.RebuildConfig(70713))
				cMap = JoinXmlFile();
			else if (name == StubEventArgs.RebuildConfig(606828))
				cMap = QuoteDialog();
			else if (name == StubEventArgs.RebuildConfig(70626))
				cMap = GenerateXmlFile();
			else if (name == StubEventArgs.RebuildConfig(606857))
				cMap = IncreaseFile();
			else if (name == StubEventArgs.RebuildConfig(606886))
				cMap = ReduceCondition();
			else if (name == StubEventArgs.RebuildConfig(606936))
				cMap = DisableComponent();
			else if (name == StubEventArgs.RebuildConfig(606957))
				cMap = ReduceContext();
			else if (name == StubEventArgs.RebuildConfig(606915) || name == StubEventArgs.RebuildConfig(606999))
				cMap = ToggleConnection();
			else if (name == StubEventArgs.RebuildConfig(606978))
				cMap = CloseTreeNode();
			else if (name == StubEventArgs.RebuildConfig(607022) || name == StubEventArgs.RebuildConfig(607039))
				cMap = CopyMenu();
			else if (name == StubEventArgs.RebuildConfig(606511))
				cMap = IncreaseEditor();
			else if (name == StubEventArgs.RebuildConfig(607056))
				cMap = DisposeProcess();
			else
				throw new System.NotSupportedException(StubEventArgs.RebuildConfig(607091) + name + StubEventArgs.RebuildConfig(607110));

			return cMap;
		}
	}
}
