/*
 * Holds a code-to-value lookup table for a byte-encoded character stream. Codespace ranges decide
 * how many bytes form one code, and a list of mapping ranges turns each code into one value or a
 * run of values. Tables are built either as an identity map (UncheckDatabase) or by tokenising a
 * decoded PDF stream (TestContext). Both paths add ranges through UncheckStore and then call
 * InsertForm, which sorts the ranges and fuses neighbours so the binary searches in SortEditor and
 * PrintPage work. DisposePane splits input into codes, and lookups that miss fall back to the
 * table held in LoadDomain.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace SeldaZo
{
	internal partial class ConditionAttribute
	{
		string name;

		/// <summary>
		/// Fallback table that SortEditor and PrintPage consult when no local range contains the
		/// code; set through LoadDomain.
		/// </summary>
		ConditionAttribute usedMap;

		/// <summary>
		/// Exposed as RegisterQueue; TestContext always sets it to true and UncheckDatabase sets it
		/// from its flag.
		/// </summary>
		bool flag;

		/// <summary>
		/// Codespace ranges: each entry's SortOutline is a byte count and FindView..EnableNetwork
		/// are the inclusive code bounds that DisposePane tests.
		/// </summary>
		List<ConditionSet> codeRanges;

		/// <summary>
		/// Mapping ranges; each has a kind in LoadDomain that says how its RegisterQueue is read,
		/// and InsertForm must run before lookups so the binary searches see an ordered list.
		/// </summary>
		List<EmulatorCollection> mappings;

		/// <summary>
		/// Shared pool of mapped values. For valuesAvailable ranges RegisterQueue is the pool index
		/// of the range's first value; for colorHandle ranges it points at a count followed by that
		/// many values.
		/// </summary>
		List<ushort> values;


		internal ConditionAttribute()
		{
			this.codeRanges = new List<ConditionSet>();
			this.mappings = new List<EmulatorCollection>();
			this.values = new List<ushort>();
		}

		internal string TestAssembly
		{
			get { return name; }
			set { name = value; }
		}

		internal ConditionAttribute LoadDomain
		{
			get { return usedMap; }
			set { usedMap = value; }
		}

		internal bool RegisterQueue
		{
			get { return flag; }
			set { flag = value; }
		}

		internal List<ConditionSet> ProcessBuilder
		{
			get { return this.codeRanges; }
		}

		internal List<EmulatorCollection> JoinReference
		{
			get { return this.mappings; }
		}

		internal List<ushort> OpenAddin
		{
			get { return this.values; }
		}

		/// <summary>
		/// Appends to the pool unless it already holds 65536 entries, the number of indices a
		/// ushort can address; callers keep the mapping unmerged when this returns false.
		/// </summary>
		private bool EnableMethod(ushort value)
		{
			if (this.values.Count >= 65536)
				return false;

			this.values.Add(value);
			return true;
		}

		/// <summary>
		/// Adds the inclusive range start..end mapping start to value, and ignores it when start
		/// &gt; end. Spans wider than 16383 are split recursively; the second piece begins on the
		/// code the first ends on, with value advanced by 16383, so that shared code maps alike in
		/// both. For 0..65535 this yields pieces starting at 0, 16383, 32766, 49149 and 65532, each
		/// with its start as value.
		/// </summary>
		internal void UncheckStore(ushort start, ushort end, Toolbox type, ushort value)
		{
			if (start > end)
				return;

			if (end - start > 16383)
			{
				UncheckStore(start, (ushort)(start + 16383), type, value);
				UncheckStore((ushort)(start + 16383), end, type, (ushort)(value + 16383));
				return;
			}

			EmulatorCollection controlRange = new EmulatorCollection();
			controlRange.FindView = start;
			controlRange.EnableNetwork = (ushort)(end - start);
			controlRange.LoadDomain = type;
			controlRange.RegisterQueue = value;

			this.mappings.Add(controlRange);
		}

		internal void ReplaceForm(ushort start, ushort end, ushort value)
		{
			// A single code is stored as userDataAvailable and a wider span as
			// userDataInitialized; InsertForm treats only these two kinds as plain offsets it can
			// fuse.
			this.UncheckStore(start, end, end - start != 0 ? Toolbox.userDataInitialized : Toolbox.userDataAvailable, value);
		}

		/// <summary>
		/// Sorts the mappings with the EmulatorCollection.ProcessBuilder comparer and compacts them
		/// in place. outputIndex marks the last kept entry, and each later entry is either folded
		/// into it (continue) or copied to the next slot; the leftover tail is trimmed at the end.
		/// Zero or one mapping is left as is.
		/// </summary>
		internal void InsertForm()
		{
			if (this.mappings.Count <= 1)
				return;

			this.mappings.Sort(EmulatorCollection.ProcessBuilder);

			int outputIndex = 0;
			int index = 1;
			for (; index < this.mappings.Count; ++index)
			{
				// colorHandle entries hold a count-prefixed run and are never fused with anything.
				if (this.mappings[index].LoadDomain == Toolbox.colorHandle)
				{
					this.mappings[++outputIndex] = this.mappings[index];
				}
				else
				{
					// Fusing requires the next range to start right after the kept one ends;
					// TestAssembly serves as a range's last code throughout this class.
					if (this.mappings[outputIndex].TestAssembly + 1 == this.mappings[index].FindView)
					{
						// True when values continue without a gap: a kept range 0x20..0x21 with
						// value 5 continues into a range starting at 0x22 with value 7, since 1 +
						// 5 + 1 = 7.
						if (this.mappings[outputIndex].TestAssembly - this.mappings[outputIndex].FindView + this.mappings[outputIndex].RegisterQueue + 1 == this.mappings[index].RegisterQueue)
						{
							if (this.mappings[outputIndex].LoadDomain == Toolbox.userDataAvailable || this.mappings[outputIndex].LoadDomain == Toolbox.userDataInitialized)
							{
								// Fused spans are capped at 16383, the same limit UncheckStore
								// splits at; wider ones fall through and stay separate.
								if (this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView <= 16383)
								{
									this.mappings[outputIndex].LoadDomain = Toolbox.userDataInitialized;
									this.mappings[outputIndex].EnableNetwork = (ushort)(this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView);
									continue;
								}
							}

							// A value-pool range grows by one code when the next single code's
							// value is appended to the pool; if the pool is full, the entry is
							// kept separately instead.
							if (this.mappings[outputIndex].LoadDomain == Toolbox.valuesAvailable)
							{
								if (this.mappings[index].LoadDomain == Toolbox.userDataAvailable)
								{
									if (this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView <= 16383)
									{
										if (EnableMethod(this.mappings[index].RegisterQueue))
										{
											this.mappings[outputIndex].EnableNetwork = (ushort)(this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView);
											continue;
										}

										this.mappings[++outputIndex] = this.mappings[index];
										continue;
									}
								}
							}

							if (this.mappings[outputIndex].LoadDomain == Toolbox.valuesAvailable)
							{
								if (this.mappings[index].LoadDomain == Toolbox.userDataInitialized)
								{
									this.mappings[++outputIndex] = this.mappings[index];
									continue;
								}
							}

							this.mappings[++outputIndex] = this.mappings[index];
							continue;
						}
						else
						{
							// When the values have a gap, two adjacent single codes become one
							// value-pool range: both values are appended, and RegisterQueue
							// becomes the pool index of the first. Example: 0x41→5 and 0x42→9 give
							// a pool run [5, 9], and SortEditor(0x42) then reads the second entry.
							if (this.mappings[outputIndex].LoadDomain == Toolbox.userDataAvailable)
							{
								if (this.mappings[index].LoadDomain == Toolbox.userDataAvailable)
								{
									// The non-short-circuit & makes both values get appended
									// before the result is tested. Neither call is skipped.
									if (this.EnableMethod(this.mappings[outputIndex].RegisterQueue) & this.EnableMethod(this.mappings[index].RegisterQueue))
									{
										this.mappings[outputIndex].LoadDomain = Toolbox.valuesAvailable;
										this.mappings[outputIndex].EnableNetwork = (ushort)(this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView);
										this.mappings[outputIndex].RegisterQueue = (ushort)(this.values.Count - 2);
										continue;
									}

									this.mappings[++outputIndex] = this.mappings[index];
									continue;
								}
							}

							if (this.mappings[outputIndex].LoadDomain == Toolbox.valuesAvailable)
							{
								if (this.mappings[index].LoadDomain == Toolbox.userDataAvailable)
								{
									if (this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView <= 16383)
									{
										if (EnableMethod(this.mappings[index].RegisterQueue))
										{
											this.mappings[outputIndex].EnableNetwork = (ushort)(this.mappings[index].TestAssembly - this.mappings[outputIndex].FindView);
											continue;
										}
										else
										{
											this.mappings[++outputIndex] = this.mappings[index];
											continue;
										}
									}
								}
							}

							this.mappings[++outputIndex] = this.mappings[index];
							continue;
						}
					}

					// Ranges that do not touch the kept one are copied forward unchanged.
					this.mappings[++outputIndex] = this.mappings[index];
				}
			}

			this.mappings.RemoveRange(outputIndex + 1, this.mappings.Count - outputIndex - 1);
		}

		/// <summary>
		/// Reads up to four bytes big-endian from offset. After each byte it checks the codespace
		/// ranges with that byte count, and the first range whose bounds contain the code so far
		/// ends the read. Example: with a one-byte range 0x00..0x80 and a two-byte range
		/// 0x8140..0x9FFC, bytes 81 40 give code 0x8140 with length 2.
		/// </summary>
		internal int DisposePane(byte[] data, int offset, out int length)
		{
			int code = 0;
			int i, j;
			int lastBytes = Math.Min(data.Length - offset, 4);
			for (i = 0; i < lastBytes; ++i)
			{
				code = (code << 8) | data[i + offset];

				for (j = 0; j < this.codeRanges.Count; ++j)
				{
					if (this.codeRanges[j].SortOutline == i + 1)
					{
						if (code >= this.codeRanges[j].FindView)
						{
							if (code <= this.codeRanges[j].EnableNetwork)
							{
								length = i + 1;
								return code;
							}
						}
					}
				}
			}

			// No match, including when offset is at or past the end: report code 0 with length 1
			// so the caller steps over a single byte.
			length = 1;
			return 0;
		}

		/// <summary>
		/// Binary-searches for the range containing code and returns one mapped value. index is the
		/// offset into the range plus RegisterQueue. For plain ranges that is the result itself
		/// (range 0x20..0x7E with value 1 maps 0x25 to 6); for value-pool ranges it indexes values;
		/// count-prefixed runs give -1.
		/// </summary>
		internal int SortEditor(int code)
		{
			int low = 0;
			int high = this.mappings.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) >> 1;
				if (code < this.mappings[middle].FindView)
					high = middle - 1;
				else if (code > this.mappings[middle].TestAssembly)
					low = middle + 1;
				else
				{
					int index = code - this.mappings[middle].FindView + this.mappings[middle].RegisterQueue;
					if (this.mappings[middle].LoadDomain == Toolbox.valuesAvailable)
						return index < this.values.Count ? this.values[index] : -1;
					if (this.mappings[middle].LoadDomain == Toolbox.colorHandle)
						return -1;

					return index;
				}
			}

			// A miss goes to the fallback table, and -1 is returned only when there is none.
			if (usedMap != null)
				return usedMap.SortEditor(code);
			return -1;
		}

		/// <summary>
		/// Same search as SortEditor, but writes into output and returns how many values were
		/// written, with 0 meaning no mapping. output needs room for at least one value when a
		/// plain or pool range matches.
		/// </summary>
		internal int PrintPage(int code, int[] output)
		{
			int low = 0;
			int high = this.mappings.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) >> 1;
				if (code < this.mappings[middle].FindView)
					high = middle - 1;
				else if (code > this.mappings[middle].TestAssembly)
					low = middle + 1;
				else
				{
					int index = code - this.mappings[middle].FindView + this.mappings[middle].RegisterQueue;
					if (this.mappings[middle].LoadDomain == Toolbox.valuesAvailable)
					{
						if (index >= this.values.Count)
							return 0;
						output[0] = this.values[index];
						return 1;
					}
					if (this.mappings[middle].LoadDomain == Toolbox.colorHandle)
					{
						// The run begins at RegisterQueue with its length, then its values; the
						// copy is clamped both to what the pool still holds and to output's
						// length.
						int offset = this.mappings[middle].RegisterQueue;
						if (offset >= this.values.Count)
							return 0;
						int total = Math.Min((int)this.values[offset], this.values.Count - offset - 1);
						total = Math.Min(total, output.Length);
						int start;
						for (start = 0; start < total; ++start)
							output[start] = this.values[offset + start + 1];
						return total;
					}

					output[0] = index;
					return 1;
				}
			}

			if (this.usedMap != null)
				return this.usedMap.PrintPage(code, output);

			return 0;
		}


		/// <summary>
		/// Builds an identity table: one codespace range of byteCount bytes over 0..65535, and
		/// mappings where every code maps to itself. The ProcessBuilder initializer adds to the
		/// list the constructor created. InsertForm cannot fuse the pieces UncheckStore splits off,
		/// since any fused span would exceed 16383.
		/// </summary>
		internal static ConditionAttribute UncheckDatabase(bool flag, int byteCount)
		{
			ConditionAttribute readerData = new ConditionAttribute { TestAssembly = EditorTable.CloneMenu(144) + (flag ? EditorTable.CloneMenu(166) : EditorTable.CloneMenu(163)), RegisterQueue = flag, ProcessBuilder = { new ConditionSet((ushort)byteCount, 0, 65535) } };
			readerData.ReplaceForm(0, 65535, 0);
			readerData.InsertForm();
			return readerData;
		}

		/// <summary>
		/// Tokenises the decoded stream and fills a table from it, stopping when the tokenizer
		/// returns a negative count or the optionsCount token type. Each operator token switches a
		/// collecting mode and resets count, while chars gathers alternating token values and byte
		/// lengths. The result is compacted with InsertForm before it is returned.
		/// </summary>
		internal static ConditionAttribute TestContext(PdfCosStream stream)
		{
			ConditionAttribute result = new ConditionAttribute();
			result.RegisterQueue = true;

			byte[] buffer = new byte[16384];
			bool oneByteCharKey = false;
			bool twoBytesCharKey = false;
			bool rangeDefinition = false;

			PdfBlockStream refBlockStream = stream.DecodedStream as PdfBlockStream;
			bool endOfStream = false;
			int bytesProcessed = 0;
			int count = 0;
			ushort[] chars = new ushort[128];

			DriveType parser = new DriveType(refBlockStream);
			GroupTable type = GroupTable.optionsCount;
			while (!endOfStream)
			{
				bytesProcessed = parser.JoinReference(buffer, out type);
				if (bytesProcessed < 0 || type == GroupTable.optionsCount)
				{
					endOfStream = true;
					break;
				}

				string @operator = Encoding.UTF8.GetString(buffer, 0, bytesProcessed).Trim();
				if (@operator == EditorTable.CloneMenu(169))
				{
					rangeDefinition = true;
					count = 0;
				}
				else if (@operator == EditorTable.CloneMenu(208))
					rangeDefinition = false;
				else if (@operator == EditorTable.CloneMenu(243))
				{
					oneByteCharKey = true;
					count = 0;
				}
				else if (@operator == EditorTable.CloneMenu(268))
				{
					twoBytesCharKey = true;
					count = 0;
				}
				else if (@operator == EditorTable.CloneMenu(295))
				{
					oneByteCharKey = false;
				}
				else if (@operator == EditorTable.CloneMenu(316))
				{
					twoBytesCharKey = false;
				}
				else if (rangeDefinition)
				{
					// Range mode takes two tokens, low then high, and the low token's byte length
					// becomes the codespace byte count.
					chars[count++] = SortAction(buffer, bytesProcessed);
					chars[count++] = (ushort)bytesProcessed;

					if (count == 4)
					{
						result.ProcessBuilder.Add(new ConditionSet(chars[1], chars[0], chars[2]));
						count = 0;
					}
				}
				else if (oneByteCharKey | twoBytesCharKey)
				{
					// Tokens of type wrapperLength are read as one or two raw bytes; any other
					// type is read as a decimal number.
					if (type == GroupTable.wrapperLength)
						chars[count++] = SortAction(buffer, bytesProcessed);
					else
						chars[count++] = (ushort)ReplaceBuilder(buffer, bytesProcessed);

					chars[count++] = (ushort)bytesProcessed;

					// After two tokens, the first mode stores the single code chars[0] mapped to
					// chars[2]; when both modes are on, this mode wins.
					if (count == 4)
					{
						if (oneByteCharKey)
						{
							result.UncheckStore(chars[0], chars[0], Toolbox.userDataAvailable, chars[2]);
							count = 0;
						}
						else if (!twoBytesCharKey)
							count = 0;
					}

					// The second mode collects three tokens (start, end and value) and stores them
					// as a range.
					if (count == 6)
					{
						if (twoBytesCharKey)
						{
							result.UncheckStore(chars[0], chars[2], Toolbox.userDataInitialized, chars[4]);
						}

						count = 0;
					}
				}
			}

			result.InsertForm();
			return result;
		}

		/// <summary>
		/// Reads one whitespace-delimited token into buffer. Leading spaces, tabs, CR and LF are
		/// skipped; the first whitespace after token bytes ends the token, as do end of stream and
		/// a full buffer. Returns the byte count, which is 0 when nothing but whitespace remained.
		/// </summary>
		private static int PrintToolbar(Stream stream, byte[] buffer)
		{
			int bytesRead = 0;
			int b;
			bool readed = false;

			while (bytesRead < buffer.Length)
			{
				b = stream.ReadByte();
				if (b == -1)
					break;
				else if (b == 32 || b == 10 || b == 13 || b == 9)
				{
					if (!readed)
						continue;
					break;
				}

				buffer[bytesRead++] = (byte)b;
				readed = true;
			}
			return bytesRead;
		}

		/// <summary>
		/// Reads one or two bytes big-endian, so bytes 01 2C give 300; any other length yields 0.
		/// </summary>
		private static ushort SortAction(byte[] buffer, int length)
		{
			ushort result = 0;
			if (length == 1)
			{
				result = (byte)buffer[0];
			}
			else if (length == 2)
			{
				result = (ushort)(256 * buffer[0] + buffer[1]);
			}
			return result;
		}

		/// <summary>
		/// Parses ASCII decimal digits right to left, subtracting 48 from each and weighting by
		/// powers of ten: "123" becomes 3 + 20 + 100.
		/// </summary>
		private static int ReplaceBuilder(byte[] buffer, int length)
		{
			int result = 0;
			int mul = 1;
			for (int i = length - 1; i >= 0; --i)
			{
				result = result + (buffer[i] - 48) * mul;
				mul *= 10;
			}
			return result;
		}


		/// <summary>
		/// Looks up a predefined table by name. A null name gives null. The switch narrows on
		/// length and then on one character before comparing the full string, and several names
		/// lead to the same builder. Any unmatched name raises NotSupportedException with the name
		/// in its message.
		/// </summary>
		internal static ConditionAttribute FormatQueue(string name)
		{
			if (name == null)
				return null;

			int nameLength = name.Length;
			switch (nameLength)
			{
				case 15:
					switch (name[4])
					{
						case 'C':
							if (name == EditorTable.CloneMenu(403))
								return RebuildPartition();
							break;
						case 'J':
							if (name == EditorTable.CloneMenu(434))
								return OrderEmulator();
							break;
						case 'b':
							if (name == EditorTable.CloneMenu(372))
								return IncreaseFunction();
							break;
					}
					break;
				case 18:
					switch (name[7])
					{
						case 'J':
							if (name == EditorTable.CloneMenu(465))
								return BuildBuilder();
							else if (name == EditorTable.CloneMenu(502))
								return BuildBuilder();
							break;
						case 'K':
							if (name == EditorTable.CloneMenu(539))
								return InsertAction();
							break;
					}
					break;
				case 12:
					switch (name[4])
					{
						case 'v':
							if (name == EditorTable.CloneMenu(576))
								return CloneNetwork();
							break;
						case 's':
							if (name == EditorTable.CloneMenu(601))
								return SortTextFile();
							else if (name == EditorTable.CloneMenu(626))
								return SortTextFile();
							break;
						case 'p':
							if (name == EditorTable.CloneMenu(651))
								return CloseBuilder();
							break;
						case 'm':
							if (name == EditorTable.CloneMenu(676))
								return EditSolution();
							break;
					}
					break;
				case 13:
					switch (name[4])
					{
						case 's':
							if (name == EditorTable.CloneMenu(701))
								return TestPackage();
							break;
						case 'G':
							if (name == EditorTable.CloneMenu(728))
								return UncheckAddin();
							else if (name == EditorTable.CloneMenu(755))
								return OpenMenu();
							break;
						case 'K':
							if (name == EditorTable.CloneMenu(782))
								return EnableTreeNode();
							break;
					}
					break;
				case 14:
					switch (name[4])
					{
						case 'C':
							if (name == EditorTable.CloneMenu(809))
								return DeployTreeNode();
							break;
						case 'G':
							if (name == EditorTable.CloneMenu(838))
								return HideServer();
							break;
						case 'J':
							if (name == EditorTable.CloneMenu(867))
								return OrderEmulator();
							else if (name == EditorTable.CloneMenu(896))
								return RemoveResource();
							break;
						case 'K':
							if (name == EditorTable.CloneMenu(925))
								return UncheckMenu();
							break;
					}
					break;
				case 10:
					switch (name[1])
					{
						case 'E':
							if (name == EditorTable.CloneMenu(975))
								return GenerateComponent();
							else if (name == EditorTable.CloneMenu(996))
								return DeleteBookmark();
							break;
						case 'G':
							if (name == EditorTable.CloneMenu(954))
								return ChangeFunction();
							break;
						case 'K':
							if (name == EditorTable.CloneMenu(1017))
								return OrderMenu();
							break;
					}
					break;
				case 8:
					switch (name[7])
					{
						case 'H':
							if (name == EditorTable.CloneMenu(1061))
								return UncheckSymbol();
							break;
						case 'V':
							if (name == EditorTable.CloneMenu(1078))
								return UncheckSymbol();
							break;
					}
					break;
				case 16:
					if (name == EditorTable.CloneMenu(339))
						return SortPackage();
					break;
				case 11:
					if (name == EditorTable.CloneMenu(1038))
						return ChangeFunction();
					break;
				case 17:
					if (name == EditorTable.CloneMenu(1095))
						return QuoteBitmap();
					break;
			}

			throw new NotSupportedException(EditorTable.CloneMenu(1130) + name + EditorTable.CloneMenu(1149));
		}
	}
}
