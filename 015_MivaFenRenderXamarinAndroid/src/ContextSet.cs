/*
 * Maps input codes to output values through a list of code entries, and keeps a table of
 * byte-length ranges that decides how input bytes split into codes. A set is built from a token
 * stream (NavigateClient), as a one-to-one map over 0..0xFFFF (SelectForm), or by name through
 * OrderQueue. Entries are added through TestDisk or NavigateTextFile, and JoinFile must then sort
 * and compact them before lookup. ProcessXmlFile reads one code from a byte array, and ToggleDisk
 * or SelectNode translate it with a binary search over the entries. When no entry matches, the
 * lookup falls back to the set held in ToggleView; list-kind and count-prefixed entries read their
 * outputs from the shared SplitDomain pool.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ContextSet
	{
		/// <summary>
		/// Name of the set; SelectForm builds it from two looked-up symbols.
		/// </summary>
		string currentWindow;
		/// <summary>
		/// Fallback set; ToggleDisk and SelectNode search it, and its own fallback in turn, when no
		/// entry here covers a code.
		/// </summary>
		ContextSet managerLength;
		bool currentMessage;
		/// <summary>
		/// Byte-length ranges that ProcessXmlFile uses to decide how many bytes form one code.
		/// </summary>
		System.Collections.Generic.List<XmlFileDesigner> caption;
		/// <summary>
		/// Code entries; JoinFile sorts and compacts them so the binary searches in ToggleDisk and
		/// SelectNode can run over them.
		/// </summary>
		System.Collections.Generic.List<MenuItemLoader> colorSet;
		/// <summary>
		/// Pool of output values, shared by list-kind entries that index it through CloneLine and
		/// by entries read as a count followed by that many values.
		/// </summary>
		System.Collections.Generic.List<ushort> generatorCount;

		internal ContextSet()
		{
			this.caption = new System.Collections.Generic.List<XmlFileDesigner>();
			this.colorSet = new System.Collections.Generic.List<MenuItemLoader>();
			this.generatorCount = new System.Collections.Generic.List<ushort>();
		}

		internal string ConnectStub
		{
			get { return currentWindow; }
			set { currentWindow = value; }
		}

		internal ContextSet ToggleView
		{
			get { return managerLength; }
			set { managerLength = value; }
		}

		internal bool CloneLine
		{
			get { return currentMessage; }
			set { currentMessage = value; }
		}

		internal System.Collections.Generic.List<XmlFileDesigner> ReduceSymbol
		{
			get { return caption; }
		}

		internal System.Collections.Generic.List<MenuItemLoader> HideDockingPane
		{
			get { return colorSet; }
		}

		internal System.Collections.Generic.List<ushort> SplitDomain
		{
			get { return generatorCount; }
		}

		/// <summary>
		/// Appends a value to the pool unless the pool already holds 65536 entries, so every pool
		/// index still fits in a ushort; on false, JoinFile keeps the entries apart instead of
		/// merging them.
		/// </summary>
		bool ToggleStore(ushort currentWindow)
		{
			if (this.generatorCount.Count >= 65536)
				return false;

			this.generatorCount.Add(currentWindow);

			return true;
		}

		/// <summary>
		/// Adds an entry for codes start..end with a kind and a value; a start above end adds
		/// nothing. Spans over 16383 are split recursively, and the second part's value grows by
		/// 16383. For example 0..40000 becomes TestDisk(0, 16383, v) and TestDisk(16383, 40000, v +
		/// 16383); the second call splits again into 16383..32766 and 32766..40000 with v + 32766.
		/// </summary>
		internal void TestDisk(ushort currentWindow, ushort managerLength, DeploymentDesigner currentMessage, ushort caption)
		{
			if (currentWindow > managerLength)
				return;

			if (managerLength - currentWindow > 16383)
			{
				this.TestDisk(currentWindow, (ushort)(currentWindow + 16383), currentMessage, caption);

				this.TestDisk((ushort)(currentWindow + 16383), managerLength, currentMessage, (ushort)(caption + 16383));

				return;
			}

			MenuItemLoader listElement = new MenuItemLoader();
			listElement.IncreaseControl = currentWindow;
			// ViewQueue holds end minus start, not the count, so a single code has 0.
			listElement.ViewQueue = (ushort)(managerLength - currentWindow);
			listElement.ToggleView = currentMessage;
			listElement.CloneLine = caption;

			colorSet.Add(listElement);
		}

		internal void NavigateTextFile(ushort currentWindow, ushort managerLength, ushort currentMessage)
		{
			// A zero-width span is stored as a single code (DeploymentDesigner.currentWindow); a
			// wider span becomes a range (DeploymentDesigner.managerLength) that maps start to the
			// value and each later code to one more.
			TestDisk(currentWindow, managerLength, managerLength - currentWindow == 0 ? DeploymentDesigner.currentWindow : DeploymentDesigner.managerLength, currentMessage);
		}

		/// <summary>
		/// Sorts the entries with MenuItemLoader.ReduceSymbol and compacts them in place: i is the
		/// last kept entry and j the next one read, so each entry either merges into i or is copied
		/// to i + 1. Sets with zero or one entry are left as they are.
		/// </summary>
		internal void JoinFile()
		{
			if (this.colorSet.Count <= 1)
				return;

			this.colorSet.Sort(MenuItemLoader.ReduceSymbol);

			int i = 0;
			int j = 1;

			for (; j < this.colorSet.Count; j++)
			{
				// DeploymentDesigner.caption entries are never merged, only moved forward.
				if (this.colorSet[j].ToggleView == DeploymentDesigner.caption)
				{
					this.colorSet[++i] = this.colorSet[j];
				}
				else if (this.colorSet[i].ConnectStub + 1 == this.colorSet[j].IncreaseControl)
				{
					// Here j starts right after i's last code and also continues i's values; e.g.
					// if i covers 0x41..0x42 from 5 and j starts at 0x43 with 7, then 0x42 - 0x41
					// + 5 + 1 = 7.
					if (this.colorSet[i].ConnectStub - this.colorSet[i].IncreaseControl + this.colorSet[i].CloneLine + 1 == this.colorSet[j].CloneLine)
					{
						// A single or range i absorbs j and becomes a range, as long as the merged
						// span stays within the same 16383 limit TestDisk keeps.
						if (this.colorSet[i].ToggleView == DeploymentDesigner.currentWindow || this.colorSet[i].ToggleView == DeploymentDesigner.managerLength)
						{
							if (this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl <= 16383)
							{
								this.colorSet[i].ToggleView = DeploymentDesigner.managerLength;
								this.colorSet[i].ViewQueue = (ushort)(this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl);

								continue;
							}
						}

						// A list i takes j's single value into the pool; if the pool is full, j
						// stays a separate entry.
						if (this.colorSet[i].ToggleView == DeploymentDesigner.currentMessage)
						{
							if (this.colorSet[j].ToggleView == DeploymentDesigner.currentWindow)
							{
								if (this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl <= 16383)
								{
									if (this.ToggleStore(this.colorSet[j].CloneLine))
									{
										this.colorSet[i].ViewQueue = (ushort)(this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl);

										continue;
									}

									this.colorSet[++i] = this.colorSet[j];

									continue;
								}
							}
						}

						// A range j is not folded into a list i.
						if (this.colorSet[i].ToggleView == DeploymentDesigner.currentMessage)
						{
							if (this.colorSet[j].ToggleView == DeploymentDesigner.managerLength)
							{
								this.colorSet[++i] = this.colorSet[j];

								continue;
							}
						}

						this.colorSet[++i] = this.colorSet[j];
					}
					else
					{
						// Two adjacent single codes with unrelated values are considered for
						// joining into a list-kind entry whose start index is the list count minus
						// 2. That rewrite happens only when both values were stored; otherwise
						// entry i is kept as it is and entry j copied forward.
						if (this.colorSet[i].ToggleView == DeploymentDesigner.currentWindow)
						{
							if (this.colorSet[j].ToggleView == DeploymentDesigner.currentWindow)
							{
								bool stored = this.ToggleStore(this.colorSet[i].CloneLine);
								stored = stored && this.ToggleStore(this.colorSet[j].CloneLine);

								if (stored)
								{
									this.colorSet[i].ToggleView = DeploymentDesigner.currentMessage;
									this.colorSet[i].ViewQueue = (ushort)(this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl);
									// The two values were appended last, so Count - 2 is the pool
									// index of i's value; e.g. with 10 pool entries afterwards,
									// CloneLine is 8, i's code maps to pool[8] and j's code, one
									// higher, to pool[9].
									this.colorSet[i].CloneLine = (ushort)(this.generatorCount.Count - 2);

									continue;
								}

								this.colorSet[++i] = this.colorSet[j];

								continue;
							}
						}

						// A list i can still take a following single code with an unrelated value
						// into the pool, within the span limit.
						if (this.colorSet[i].ToggleView == DeploymentDesigner.currentMessage)
						{
							if (this.colorSet[j].ToggleView == DeploymentDesigner.currentWindow)
							{
								if (this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl <= 16383)
								{
									if (this.ToggleStore(this.colorSet[j].CloneLine))
									{
										this.colorSet[i].ViewQueue = (ushort)(this.colorSet[j].ConnectStub - this.colorSet[i].IncreaseControl);

										continue;
									}

									this.colorSet[++i] = this.colorSet[j];

									continue;
								}
							}
						}

						this.colorSet[++i] = this.colorSet[j];
					}
				}
				else
				{
					// Entries that do not start right after i are copied as they are.
					this.colorSet[++i] = this.colorSet[j];
				}
			}

			// Drops the slots left behind by merges.
			this.colorSet.RemoveRange(i + 1, this.colorSet.Count - i - 1);
		}

		/// <summary>
		/// Reads one code big-endian from the given offset, up to four bytes. After each byte it
		/// checks the ranges whose byte length equals the bytes read so far, with inclusive bounds,
		/// and returns the code with its length on a match. For 0x01 0x02 with only a two-byte
		/// range 0x0000..0xFFFF, the first pass gives 1 with no one-byte range, and the second
		/// gives 0x0102 with length 2. With no match the result is 0 with length 1.
		/// </summary>
		internal int ProcessXmlFile(byte[] currentWindow, int managerLength, out int currentMessage)
		{
			int counter = 0;

			// An offset at or past the end of the array gives no iterations.
			for (int i = 0, k = System.Math.Min(currentWindow.Length - managerLength, 4); i < k; i++)
			{
				counter = (counter << 8) | currentWindow[i + managerLength];

				for (int j = 0; j < caption.Count; j++)
				{
					if (this.caption[j].ViewConnection == i + 1)
					{
						if (counter >= this.caption[j].IncreaseControl)
						{
							if (counter <= this.caption[j].ViewQueue)
							{
								currentMessage = i + 1;

								return counter;
							}
						}
					}
				}
			}

			currentMessage = 1;

			return 0;
		}

		/// <summary>
		/// Translates a code to one output value, or -1. The binary search treats each entry as the
		/// inclusive range IncreaseControl..ConnectStub, so the entries must be ordered. For single
		/// and range entries, the offset from the start plus CloneLine is the output; for list
		/// entries it is a pool index; caption entries give -1 here.
		/// </summary>
		internal int ToggleDisk(int currentWindow)
		{
			int left = 0;
			int right = this.colorSet.Count - 1;
			while (left <= right)
			{
				int middle = (left + right) >> 1;
				if (currentWindow < this.colorSet[middle].IncreaseControl)
				{
					right = middle - 1;
				}
				else if (currentWindow > this.colorSet[middle].ConnectStub)
				{
					left = middle + 1;
				}
				else
				{
					// E.g. an entry 0x20..0x7E from 1 maps 0x41 to 0x41 - 0x20 + 1 = 34.
					int code = currentWindow - this.colorSet[middle].IncreaseControl + this.colorSet[middle].CloneLine;

					if (this.colorSet[middle].ToggleView == DeploymentDesigner.currentMessage)
					{
						if (code < 0 || code >= this.generatorCount.Count)
							return -1;

						return this.generatorCount[code];
					}

					if (this.colorSet[middle].ToggleView == DeploymentDesigner.caption)
					{
						return -1;
					}

					return code;
				}
			}

			// No entry covers the code, so the fallback set is tried, then its own fallback.
			if (this.managerLength != null)
				return this.managerLength.ToggleDisk(currentWindow);

			return -1;
		}

		/// <summary>
		/// Runs the same search as ToggleDisk, but writes the outputs into the buffer and returns
		/// how many were written, or 0 for none. Single, range and list entries write one value, so
		/// the buffer needs at least one slot.
		/// </summary>
		internal int SelectNode(int currentWindow, int[] managerLength)
		{
			int i;
			int code;
			int nodeCodeCount;

			int left = 0;
			int right = this.colorSet.Count - 1;
			while (left <= right)
			{
				int middle = (left + right) >> 1;
				if (currentWindow < this.colorSet[middle].IncreaseControl)
				{
					right = middle - 1;
				}
				else if (currentWindow > this.colorSet[middle].ConnectStub)
				{
					left = middle + 1;
				}
				else
				{
					code = currentWindow - this.colorSet[middle].IncreaseControl + this.colorSet[middle].CloneLine;

					if (this.colorSet[middle].ToggleView == DeploymentDesigner.currentMessage)
					{
						if (code < 0 || code >= this.generatorCount.Count)
							return 0;

						managerLength[0] = this.generatorCount[code];

						return 1;
					}

					if (this.colorSet[middle].ToggleView == DeploymentDesigner.caption)
					{
						// For caption entries, CloneLine points at a pool slot that holds a count,
						// and the values follow it.
						nodeCodeCount = this.colorSet[middle].CloneLine;

						if (nodeCodeCount >= this.generatorCount.Count)
							return 0;

						// Copies no more than the stored count, the buffer length or the pool
						// values after the count; e.g. a count of 3 at index 10 in a 12-entry pool
						// copies min(3, buffer, 1) = 1 value.
						int count = System.Math.Min((int)this.generatorCount[nodeCodeCount], System.Math.Min(managerLength.Length, this.generatorCount.Count - nodeCodeCount - 1));

						for (i = 0; i < count; i++)
						{
							managerLength[i] = this.generatorCount[nodeCodeCount + i + 1];
						}

						return count;
					}

					managerLength[0] = code;

					return 1;
				}
			}

			if (this.managerLength != null)
				return this.managerLength.SelectNode(currentWindow, managerLength);

			return 0;
		}

		/// <summary>
		/// Builds a set that maps every code 0..0xFFFF to itself, read with the given fixed byte
		/// length; the flag chooses the second part of the name and is kept in CloneLine.
		/// </summary>
		internal static ContextSet SelectForm(bool currentWindow, int managerLength)
		{
			ContextSet asciiList = new ContextSet();
			asciiList.ConnectStub = StoreLoader.SelectSymbol(144) + (currentWindow ? StoreLoader.SelectSymbol(166) : StoreLoader.SelectSymbol(163));
			asciiList.CloneLine = currentWindow;
			asciiList.ReduceSymbol.Add(new XmlFileDesigner((ushort)managerLength, 0, (ushort)0xFFFF));
			// TestDisk splits this span into pieces of at most 16383, each valued at its own
			// start, so each output equals its input.
			asciiList.NavigateTextFile(0, 0xFFFF, 0);
			asciiList.JoinFile();

			return asciiList;
		}

		/// <summary>
		/// Builds a set from the tokens of a decoded stream, with CloneLine set to true. Marker
		/// tokens switch three modes on and off: in one mode, pairs of tokens add byte-length
		/// ranges; in the other two, pairs add single codes and triples add ranges.
		/// </summary>
		internal static ContextSet NavigateClient(MivaFen.Core.Cos.PdfCosStream currentWindow)
		{
			ContextSet asciiList = new ContextSet();
			asciiList.CloneLine = true;

			// Token buffer; ReferenceTable.HideDockingPane fills it and returns the token length.
			byte[] byteWord = new byte[16384];

			bool isRange = false;
			bool isCharSet = false;
			bool isAsString = false;

			MivaFen.Core.PdfBlockStream blockStream = currentWindow.DecodedStream as MivaFen.Core.PdfBlockStream;
			bool isExit = false;
			int byteWordUsed = 0;

			int j = 0;
			// Pending tokens and byte lengths alternate here: value[0], value[2] and value[4] hold
			// parsed tokens, and value[1] and value[3] hold lengths.
			ushort[] value = new ushort[128];

			ReferenceTable backgroundRead = new ReferenceTable(blockStream);
			ProcessType readTokenType = ProcessType.lastSyncObject;

			while (!isExit)
			{
				byteWordUsed = backgroundRead.HideDockingPane(byteWord, out readTokenType);
				// Reading stops on a negative length or the end token type; whatever was gathered
				// is still compacted.
				if (byteWordUsed < 0 || readTokenType == ProcessType.lastSyncObject)
				{
					isExit = true;

					break;
				}

				string token = System.Text.Encoding.UTF8.GetString(byteWord, 0, byteWordUsed).Trim();

				if (token == StoreLoader.SelectSymbol(169))
				{
					isAsString = true;
					j = 0;
				}
				else if (token == StoreLoader.SelectSymbol(208))
				{
					isAsString = false;
				}
				else if (token == StoreLoader.SelectSymbol(243))
				{
					isRange = true;
					j = 0;
				}
				else if (token == StoreLoader.SelectSymbol(268))
				{
					isCharSet = true;
					j = 0;
				}
				else if (token == StoreLoader.SelectSymbol(295))
				{
					isRange = false;
				}
				else if (token == StoreLoader.SelectSymbol(316))
				{
					isCharSet = false;
				}
				else if (isAsString)
				{
					// Each bound is stored with its byte count, and the first bound's count
					// becomes the range's byte length.
					value[j++] = OpenContext(byteWord, byteWordUsed);
					value[j++] = (ushort)byteWordUsed;

					if (j == 4)
					{
						asciiList.ReduceSymbol.Add(new XmlFileDesigner(value[1], value[0], value[2]));

						j = 0;
					}
				}
				else if (isRange | isCharSet)
				{
					// Tokens of type nodeCache are read as one or two raw bytes; other tokens are
					// read as decimal digits.
					if (readTokenType == ProcessType.nodeCache)
					{
						value[j++] = OpenContext(byteWord, byteWordUsed);
					}
					else
					{
						value[j++] = (ushort)ListPartition(byteWord, byteWordUsed);
					}
					value[j++] = (ushort)byteWordUsed;

					if (j == 4)
					{
						if (isRange)
						{
							// A pair maps one code to one value.
							asciiList.TestDisk(value[0], value[0], DeploymentDesigner.currentWindow, value[2]);

							j = 0;
						}
						else if (!isCharSet)
						{
							j = 0;
						}
					}

					// A triple maps codes value[0]..value[2] to a range starting at value[4].
					if (j == 6)
					{
						if (isCharSet)
						{
							asciiList.TestDisk(value[0], value[2], DeploymentDesigner.managerLength, value[4]);
						}

						j = 0;
					}
				}
			}

			asciiList.JoinFile();

			return asciiList;
		}

		/// <summary>
		/// Reads one whitespace-separated token into the buffer, skipping leading space, LF, CR and
		/// tab. It stops at the first such byte after content, at end of stream, or when the buffer
		/// is full, and returns the byte count.
		/// </summary>
		static int SaveSelection(Stream currentWindow, byte[] managerLength)
		{
			int byteIndex = 0;
			int readByte = 0;
			bool nonSpaceCharacterEncountered = false;

			while (byteIndex < managerLength.Length)
			{
				readByte = currentWindow.ReadByte();
				if (readByte == -1)
					break;

				if (readByte == 32 || readByte == 10 || readByte == 13 || readByte == 9)
				{
					if (nonSpaceCharacterEncountered)
						break;

					continue;
				}

				managerLength[byteIndex++] = (byte)readByte;
				nonSpaceCharacterEncountered = true;
			}

			return byteIndex;
		}

		/// <summary>
		/// Reads one or two bytes as a big-endian value, e.g. 0x12 0x34 gives 0x1234; any other
		/// length gives 0.
		/// </summary>
		static ushort OpenContext(byte[] currentWindow, int managerLength)
		{
			ushort result = 0;

			if (managerLength == 1)
			{
				result = (ushort)currentWindow[0];
			}
			else if (managerLength == 2)
			{
				result = (ushort)(0x100 * currentWindow[0] + currentWindow[1]);
			}

			return result;
		}

		/// <summary>
		/// Parses decimal digits from the right, e.g. "123" gives 3 + 20 + 100.
		/// </summary>
		static int ListPartition(byte[] currentWindow, int managerLength)
		{
			int result = 0;
			int power = 1;

			for (int i = managerLength - 1; i >= 0; i--)
			{
				result += (currentWindow[i] - 48) * power;
				power *= 10;
			}

			return result;
		}

		/// <summary>
		/// Returns a predefined set chosen by name, and some names share one set; an unknown name
		/// throws NotSupportedException with the name in its message.
		/// </summary>
		internal static ContextSet OrderQueue(string currentWindow)
		{
			ContextSet result = null;

			if (currentWindow == StoreLoader.SelectSymbol(339))
				result = SearchFile();
			else if (currentWindow == StoreLoader.SelectSymbol(372))
				result = ChangeDomain();
			else if (currentWindow == StoreLoader.SelectSymbol(465) || currentWindow == StoreLoader.SelectSymbol(502))
				result = DeleteMenu();
			else if (currentWindow == StoreLoader.SelectSymbol(539))
				result = LoadPackage();
			else if (currentWindow == StoreLoader.SelectSymbol(576))
				result = CleanPage();
			else if (currentWindow == StoreLoader.SelectSymbol(601) || currentWindow == StoreLoader.SelectSymbol(626))
				result = BatchBuildDockingPane();
			else if (currentWindow == StoreLoader.SelectSymbol(701))
				result = DisableMenu();
			else if (currentWindow == StoreLoader.SelectSymbol(809))
				result = CleanTeltanex();
			else if (currentWindow == StoreLoader.SelectSymbol(403))
				result = ExitBookmark();
			else if (currentWindow == StoreLoader.SelectSymbol(728))
				result = GenerateRegistry();
			else if (currentWindow == StoreLoader.SelectSymbol(755))
				result = ResolveConnection();
			else if (currentWindow == StoreLoader.SelectSymbol(838))
				result = CopyToolbar();
			else if (currentWindow == StoreLoader.SelectSymbol(954) || currentWindow == StoreLoader.SelectSymbol(1038))
				result = UnregisterImage();
			else if (currentWindow == StoreLoader.SelectSymbol(1061) || currentWindow == StoreLoader.SelectSymbol(1078))
				result = ClearAssembly();
			else if (currentWindow == StoreLoader.SelectSymbol(975))
				result = AttachAssistant();
			else if (currentWindow == StoreLoader.SelectSymbol(996))
				result = DisposeMenuItem();
			else if (currentWindow == StoreLoader.SelectSymbol(867) || currentWindow == StoreLoader.SelectSymbol(434))
				result = CleanDrive();
			else if (currentWindow == StoreLoader.SelectSymbol(896))
				result = DetachDisk();
			else if (currentWindow == StoreLoader.SelectSymbol(1095))
				result = AllocateActivator();
			else if (currentWindow == StoreLoader.SelectSymbol(651))
				result = ToggleTreeNode();
			else if (currentWindow == StoreLoader.SelectSymbol(1017))
				result = TestView();
			else if (currentWindow == StoreLoader.SelectSymbol(676))
				result = DisableSelection();
			else if (currentWindow == StoreLoader.SelectSymbol(925))
				result = SelectQueue();
			else if (currentWindow == StoreLoader.SelectSymbol(782))
				result = AllocateVector();
			else
				throw new System.NotSupportedException(StoreLoader.SelectSymbol(1130) + currentWindow + StoreLoader.SelectSymbol(1149));

			return result;
		}
	}
}
