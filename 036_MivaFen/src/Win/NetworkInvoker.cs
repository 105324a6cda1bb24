/*
 * Maps byte-encoded character codes to integer CIDs through sorted range records, built either by
 * parsing tokens from a PDF stream (DisposeSymbol) or as a full 16-bit identity map
 * (EditDatabase). Both builders put code-space entries into FindComponent and code ranges into
 * ReduceGroup via DisconnectFile, then call OrderEditor, which sorts and merges the ranges so the
 * binary searches in ConnectMemory and ChangePlugin stay valid. IncreaseSelection cuts raw bytes
 * into codes using the code-space entries; the lookups then resolve each code and fall back to the
 * chained invoker in FindTemplate when no range matches. Some merged ranges keep their CIDs in the
 * shared BatchBuildDatabase list and refer to them by index.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Text;

namespace MivaFen.Win
{
	internal partial class NetworkInvoker
	{
		/// <summary>
		/// Name of the map; EditDatabase builds it from two fetched strings, and the parser never
		/// sets it.
		/// </summary>
		private string currentCollection;
		/// <summary>
		/// Fallback map that ConnectMemory and ChangePlugin consult when no local range contains
		/// the code.
		/// </summary>
		private NetworkInvoker nextInvoker;
		private bool hasSingleByteRanges;
		/// <summary>
		/// Code-space entries that IncreaseSelection checks, each tied to a byte length.
		/// </summary>
		private System.Collections.Generic.List<DatabaseManager> singleByteRangesList;
		/// <summary>
		/// Code ranges that OrderEditor keeps sorted so the lookups can binary-search them.
		/// </summary>
		private System.Collections.Generic.List<ActivityInfo> rawRangesList;
		/// <summary>
		/// Flat CID table shared by table-backed ranges, which point into it through their
		/// SelectDisk index.
		/// </summary>
		private System.Collections.Generic.List<ushort> cidRangesList;

		internal NetworkInvoker()
		{
			this.singleByteRangesList = new System.Collections.Generic.List<DatabaseManager>();
			this.rawRangesList = new System.Collections.Generic.List<ActivityInfo>();
			this.cidRangesList = new System.Collections.Generic.List<ushort>();
		}

		internal string GenerateToolbar
		{
			get { return this.currentCollection; }
			set { this.currentCollection = value; }
		}

		internal NetworkInvoker FindTemplate
		{
			get { return this.nextInvoker; }
			set { this.nextInvoker = value; }
		}

		internal bool SelectDisk
		{
			get { return this.hasSingleByteRanges; }
			set { this.hasSingleByteRanges = value; }
		}

		internal System.Collections.Generic.List<DatabaseManager> FindComponent
		{
			get { return this.singleByteRangesList; }
		}

		internal System.Collections.Generic.List<ActivityInfo> ReduceGroup
		{
			get { return this.rawRangesList; }
		}

		internal System.Collections.Generic.List<ushort> BatchBuildDatabase
		{
			get { return this.cidRangesList; }
		}

		/// <summary>
		/// Appends one CID to the shared table and returns true, or returns false without adding
		/// once the table holds 65536 entries.
		/// </summary>
		private bool OpenRegistry(ushort collection)
		{
			int count = cidRangesList.Count;
			if (count >= 65536)
				return false;
			cidRangesList.Add(collection);
			return true;
		}
		/// <summary>
		/// Adds one range covering firstCode..lastCode, with its count stored as lastCode minus
		/// firstCode. An inverted range is ignored.
		/// </summary>
		internal void DisconnectFile(ushort firstCode, ushort lastCode, TemplateSet type, ushort cid)
		{
			if (firstCode > lastCode)
				return;
			int count = (int)((int)lastCode - firstCode);
			// Spans above 0x3FFF are split recursively. The second piece starts at
			// firstCode+0x3FFF and its CID moves forward by the same amount, so code minus CID
			// stays constant. For example, 0..0x5000 with cid 10 becomes 0..0x3FFF with cid 10,
			// plus a piece from 0x3FFF with cid 0x4009.
			if (count > 0x3FFF)
			{
				this.DisconnectFile(firstCode, (ushort)(firstCode + 0x3FFF), type, cid);
				this.DisconnectFile((ushort)(firstCode + 0x3FFF), lastCode, type, (ushort)(cid + 0x3FFF));
				return;
			}
			ActivityInfo cmapRange = new ActivityInfo();
			cmapRange.SelectSolution = firstCode;
			cmapRange.DisconnectMemory = (ushort)count;
			cmapRange.FindTemplate = type;
			cmapRange.SelectDisk = cid;
			this.rawRangesList.Add(cmapRange);
		}
		/// <summary>
		/// A range of one code is tagged singleCode; any wider range is tagged CacheAssistant.
		/// </summary>
		internal void AllocatePartition(ushort firstCode, ushort lastCode, ushort cid)
		{
			this.DisconnectFile(firstCode, lastCode, (int)lastCode - firstCode == 0 ? TemplateSet.singleCode : TemplateSet.CacheAssistant, cid);
		}
		/// <summary>
		/// Sorts the ranges, then compacts them in place. Here write marks the last kept range, and
		/// each later range is either merged into it or copied to the next slot; RemoveRange
		/// finally drops the leftover tail. Lists with zero or one range are already in order.
		/// </summary>
		internal void OrderEditor()
		{
			if (this.rawRangesList.Count <= 1)
				return;
			this.rawRangesList.Sort(new System.Comparison<ActivityInfo>(ActivityInfo.FindComponent));
			int write = 0;
			int current = 1;
			ActivityInfo currRange = this.rawRangesList[current];
			for (; current < this.rawRangesList.Count; current++)
			{
				currRange = this.rawRangesList[current];
				// propStoreHeader ranges hold a one-to-many list and are never merged.
				if (currRange.FindTemplate == TemplateSet.propStoreHeader)
				{
					this.rawRangesList[++write] = this.rawRangesList[current];
					continue;
				}
				// Merging is considered only when the current range starts right after the kept
				// range ends, since the lookups treat GenerateToolbar as a range's last code.
				if (this.rawRangesList[write].GenerateToolbar + 1 == this.rawRangesList[current].SelectSolution)
				{
					// The CIDs are contiguous too: the kept range's first CID plus its code span
					// plus one equals the current CID. For example, 0x20..0x20 with cid 1 followed
					// by 0x21 with cid 2 gives 0+1+1 = 2, so the pair becomes a lastPath range of
					// count 1.
					if ((int)(this.rawRangesList[write].GenerateToolbar - this.rawRangesList[write].SelectSolution + this.rawRangesList[write].SelectDisk + 1) == this.rawRangesList[current].SelectDisk)
					{
						if (this.rawRangesList[write].FindTemplate == TemplateSet.singleCode || this.rawRangesList[write].FindTemplate == TemplateSet.lastPath)
						{
							// The merged span must still fit the 0x3FFF limit that DisconnectFile
							// enforces.
							if (this.rawRangesList[current].GenerateToolbar - this.rawRangesList[write].SelectSolution <= 0x3FFF)
							{
								this.rawRangesList[write].FindTemplate = TemplateSet.lastPath;
								this.rawRangesList[write].DisconnectMemory = (ushort)((int)this.rawRangesList[current].GenerateToolbar - (int)this.rawRangesList[write].SelectSolution);
							}
							else
								this.rawRangesList[++write] = this.rawRangesList[current];
						}
						else if (this.rawRangesList[write].FindTemplate == TemplateSet.wrapperCount)
						{
							if (this.rawRangesList[current].FindTemplate == TemplateSet.singleCode)
							{
								if (this.rawRangesList[current].GenerateToolbar - this.rawRangesList[write].SelectSolution <= 0x3FFF)
								{
									// Table-backed ranges grow by pushing the next code's CID onto
									// the shared table, which keeps consecutive codes at
									// consecutive indices.
									if (this.OpenRegistry(this.rawRangesList[current].SelectDisk))
										this.rawRangesList[write].DisconnectMemory = (ushort)((int)this.rawRangesList[current].GenerateToolbar - (int)this.rawRangesList[write].SelectSolution);
									else
										this.rawRangesList[++write] = this.rawRangesList[current];
								}
								else
									this.rawRangesList[++write] = this.rawRangesList[current];
							}
							else if (this.rawRangesList[current].FindTemplate == TemplateSet.lastPath)
								this.rawRangesList[++write] = this.rawRangesList[current];
							else
								this.rawRangesList[++write] = this.rawRangesList[current];
						}
						else
							this.rawRangesList[++write] = this.rawRangesList[current];
					}
					else
					{
						// Two adjacent single codes whose CIDs are not contiguous are considered
						// for conversion into one table-backed wrapperCount range.
						if (this.rawRangesList[write].FindTemplate == TemplateSet.singleCode && this.rawRangesList[current].FindTemplate == TemplateSet.singleCode)
						{
							bool b0 = this.OpenRegistry(this.rawRangesList[write].SelectDisk);
							bool b1 = this.OpenRegistry(this.rawRangesList[current].SelectDisk);
							if (!b0 && !b1)
							{
								this.rawRangesList[write].FindTemplate = TemplateSet.wrapperCount;
								this.rawRangesList[write].DisconnectMemory = (ushort)((int)this.rawRangesList[current].GenerateToolbar - (int)this.rawRangesList[write].SelectSolution);
								// Points the range at the two CIDs that the calls just above
								// appended last to the table.
								this.rawRangesList[write].SelectDisk = (ushort)(cidRangesList.Count - 2);
							}
							else
								this.rawRangesList[++write] = this.rawRangesList[current];
						}
						else if (this.rawRangesList[write].FindTemplate == TemplateSet.wrapperCount)
						{
							if (this.rawRangesList[current].FindTemplate == TemplateSet.singleCode)
							{
								if (this.rawRangesList[current].GenerateToolbar - this.rawRangesList[write].SelectSolution <= 0x3FFF)
								{
									if (!this.OpenRegistry(this.rawRangesList[current].SelectDisk))
										this.rawRangesList[write].DisconnectMemory = (ushort)((int)this.rawRangesList[current].GenerateToolbar - (int)this.rawRangesList[write].SelectSolution);
									else
										this.rawRangesList[++write] = this.rawRangesList[current];
								}
								else
									this.rawRangesList[++write] = this.rawRangesList[current];
							}
							else
								this.rawRangesList[++write] = this.rawRangesList[current];
						}
						else
							this.rawRangesList[++write] = this.rawRangesList[current];
					}
				}
				else
					this.rawRangesList[++write] = this.rawRangesList[current];
			}
			this.rawRangesList.RemoveRange(write + 1, this.rawRangesList.Count - write - 1);
		}

		/// <summary>
		/// Reads up to four bytes starting at index, folding them big-endian into c. After each
		/// byte it checks the code-space entries of that byte length and returns the first whose
		/// bounds contain c. For example, bytes 0x81 0x40 give 0x81 with no match, then 0x8140
		/// inside a two-byte entry 0x8140..0x9FFC, so length is 2. If nothing matches it consumes
		/// one byte and returns 0.
		/// </summary>
		internal int IncreaseSelection(byte[] bytes, int index, out int length)
		{
			int c = 0;
			for (int i = 0; i < Math.Min(bytes.Length - index, 4); i++)
			{
				c = (c << 8) | bytes[i + index];
				for (int j = 0; j < this.singleByteRangesList.Count; j++)
				{
					if (this.singleByteRangesList[j].OrderDockingPane == i + 1)
					{
						if (c >= this.singleByteRangesList[j].SelectSolution)
						{
							if (c <= this.singleByteRangesList[j].DisconnectMemory)
							{
								length = i + 1;
								return c;
							}
						}
					}
				}
			}
			length = 1;
			return 0;
		}

		/// <summary>
		/// Binary search over the sorted ranges, so OrderEditor must run after the last
		/// DisconnectFile. The offset of the code within its range, added to SelectDisk, gives ind.
		/// For example, start 0x20, SelectDisk 1 and code 0x25 give 6.
		/// </summary>
		internal int ConnectMemory(int bytesCode)
		{
			int imin = 0;
			int imax = this.rawRangesList.Count - 1;

			while (imin <= imax)
			{
				int imid = (imin + imax) >> 1;
				if (bytesCode < this.rawRangesList[imid].SelectSolution)
					imax = imid - 1;
				else if (bytesCode > this.rawRangesList[imid].GenerateToolbar)
					imin = imid + 1;
				else
				{
					int ind = bytesCode - this.rawRangesList[imid].SelectSolution + this.rawRangesList[imid].SelectDisk;
					// For table-backed ranges ind is an index into the shared table. A
					// propStoreHeader range maps to several CIDs, so this single-value lookup
					// reports -1.
					if (this.rawRangesList[imid].FindTemplate == TemplateSet.wrapperCount)
						return this.cidRangesList[ind];
					else if (this.rawRangesList[imid].FindTemplate == TemplateSet.propStoreHeader)
						return -1;
					else
						return ind;
				}
			}
			// A miss asks the chained map before giving up with -1.
			if (this.nextInvoker != null)
				return this.nextInvoker.ConnectMemory(bytesCode);
			return -1;
		}

		/// <summary>
		/// Same search as ConnectMemory, but it writes every CID for the code into cids and returns
		/// how many it wrote, or 0 when nothing matches. cids must be large enough for the longest
		/// list.
		/// </summary>
		internal int ChangePlugin(int bytesCode, int[] cids)
		{
			int imin = 0;
			int imax = this.rawRangesList.Count - 1;

			while (imin <= imax)
			{
				int imid = (imin + imax) >> 1;
				if (bytesCode < this.rawRangesList[imid].SelectSolution)
					imax = imid - 1;
				else if (bytesCode > this.rawRangesList[imid].GenerateToolbar)
					imin = imid + 1;
				else
				{
					int ind = bytesCode - this.rawRangesList[imid].SelectSolution + this.rawRangesList[imid].SelectDisk;
					if (this.rawRangesList[imid].FindTemplate == TemplateSet.wrapperCount)
					{
						cids[0] = this.cidRangesList[ind];
						return 1;
					}
					else if (this.rawRangesList[imid].FindTemplate == TemplateSet.propStoreHeader)
					{
						// Here SelectDisk points to a count in the shared table, followed by that
						// many CIDs.
						int profileIndex = this.rawRangesList[imid].SelectDisk;
						for (int i = 0; i < this.cidRangesList[profileIndex]; i++)
							cids[i] = this.cidRangesList[profileIndex + i + 1];
						return this.cidRangesList[profileIndex];
					}
					else
					{
						cids[0] = ind;
						return 1;
					}
				}
			}
			if (this.nextInvoker != null)
				return this.nextInvoker.ChangePlugin(bytesCode, cids);
			return 0;
		}

		/// <summary>
		/// Builds a map covering codes 0..0xFFFF with starting CID 0, so every code maps to itself.
		/// oneByte chooses the name suffix and sets SelectDisk.
		/// </summary>
		internal static NetworkInvoker EditDatabase(bool oneByte, int cid)
		{
			NetworkInvoker editor = new NetworkInvoker();
			editor.GenerateToolbar = ActivatorEditor.ConnectActivity(0x84402) + (oneByte ? ActivatorEditor.ConnectActivity(0x7BCA) : ActivatorEditor.ConnectActivity(0x272E0));
			editor.SelectDisk = oneByte;
			editor.FindComponent.Add(new DatabaseManager((ushort)cid, 0, 0xFFFF));
			// One wide range that DisconnectFile splits into pieces; OrderEditor then sorts them
			// for the lookups.
			editor.AllocatePartition(0, 0xFFFF, 0);
			editor.OrderEditor();
			return editor;
		}

		/// <summary>
		/// Reads tokens until the reader reports a negative count or the end token. Begin/end
		/// keywords switch three section modes, and inside a section each token fills two slots of
		/// arrInt: its value and its byte length.
		/// </summary>
		internal static NetworkInvoker DisposeSymbol(PdfCosStream stream)
		{
			NetworkInvoker cmap = new NetworkInvoker();
			cmap.SelectDisk = true;
			// Holds one token's bytes; ReduceGroup fills it and returns the byte count.
			byte[] arr = new byte[0x4000];
			bool bfChar = false;
			bool bfRange = false;
			bool cidRange = false;
			PdfBlockStream block = stream.DecodedStream as PdfBlockStream;
			bool exit = false;
			int count = 0;
			int tokensCount = 0;
			ushort[] arrInt = new ushort[128];
			ClientCollection proc = new ClientCollection(block);
			ConfigStream token;
			while (!exit)
			{
				count = proc.ReduceGroup(arr, out token);
				if (count < 0 || token == ConfigStream.userDataCollection)
				{
					exit = true;
					break;
				}
				// Keywords are matched against the trimmed UTF-8 text of the token.
				string strTok = Encoding.UTF8.GetString(arr, 0, count).Trim();
				if (strTok == ActivatorEditor.ConnectActivity(0x84415))
				{
					cidRange = true;
					tokensCount = 0;
				}
				else if (strTok == ActivatorEditor.ConnectActivity(0x8443C))
					cidRange = false;
				else if (strTok == ActivatorEditor.ConnectActivity(0x8445F))
				{
					bfChar = true;
					tokensCount = 0;
				}
				else if (strTok == ActivatorEditor.ConnectActivity(0x84478))
				{
					bfRange = true;
					tokensCount = 0;
				}
				else if (strTok == ActivatorEditor.ConnectActivity(0x84493))
					bfChar = false;
				else if (strTok == ActivatorEditor.ConnectActivity(0x844A8))
					bfRange = false;
				else if (cidRange)
				{
					// Two tokens (four slots) make one code-space entry: arrInt[0] and arrInt[2]
					// are the bounds and arrInt[1] is the first token's byte length.
					arrInt[tokensCount++] = FindSolution(arr, count);
					arrInt[tokensCount++] = (ushort)count;
					if (tokensCount == 4)
					{
						cmap.FindComponent.Add(new DatabaseManager(arrInt[1], arrInt[0], arrInt[2]));
						tokensCount = 0;
					}
				}
				else if (bfChar | bfRange)
				{
					// queryToken tokens are decoded as one- or two-byte big-endian codes; any
					// other token is read as a decimal number and wraps when cast to ushort.
					if (token == ConfigStream.queryToken)
						arrInt[tokensCount++] = FindSolution(arr, count);
					else
						arrInt[tokensCount++] = (ushort)RemoveAssistant(arr, count);
					arrInt[tokensCount++] = (ushort)count;
					if (tokensCount == 4)
					{
						if (bfChar)
						{
							// A char entry is code, then CID, and adds a single-code range.
							cmap.DisconnectFile(arrInt[0], arrInt[0], TemplateSet.lastFont, arrInt[2]);
							tokensCount = 0;
						}
						else if (!bfRange)
							tokensCount = 0;
					}
					// A range entry is low, high, then CID, and needs six slots before a range is
					// added.
					if (tokensCount == 6)
					{
						if (bfRange)
							cmap.DisconnectFile(arrInt[0], arrInt[2], TemplateSet.lastPath, arrInt[4]);
						tokensCount = 0;
					}
				}
			}
			// Sorting and merging here is required before the binary-search lookups.
			cmap.OrderEditor();
			return cmap;
		}

		/// <summary>
		/// Skips leading spaces, tabs, CR and LF, then copies bytes until the next whitespace, end
		/// of stream or a full buffer. It returns the token length, which is 0 at end of stream.
		/// </summary>
		private static int UpdateTemplate(System.IO.Stream stream, byte[] arr)
		{
			int count = 0;
			int c = 0;
			bool isToken = false;
			while (count < arr.Length)
			{
				c = stream.ReadByte();
				if (c == -1)
					break;
				if (c == 0x20 || c == 0x0a || c == 0x0d || c == 0x09)
				{
					if (isToken)
						break;
					continue;
				}
				arr[count++] = (byte)c;
				isToken = true;
			}
			return count;
		}

		/// <summary>
		/// Decodes one byte as itself and two bytes big-endian, so 0x12 0x34 gives 0x1234. Any
		/// other length gives 0.
		/// </summary>
		private static ushort FindSolution(byte[] arr, int count)
		{
			ushort v = 0;
			if (count == 1)
				v = arr[0];
			else if (count == 2)
				v = (ushort)(0x100 * arr[0] + arr[1]);
			return v;
		}

		/// <summary>
		/// Reads ASCII digits as a decimal number from the last byte backwards, so "123" gives 3 +
		/// 2*10 + 1*100.
		/// </summary>
		private static int RemoveAssistant(byte[] arr, int count)
		{
			int v = 0;
			int m = 1;
			for (int i = count - 1; i >= 0; i--)
			{
				v += (((int)arr[i]) - 48) * m;
				m *= 10;
			}
			return v;
		}

		/// <summary>
		/// Chooses a factory by name length, then by one character at a fixed position, and
		/// confirms with a full comparison. A null or unknown name reaches the
		/// NotSupportedException, whose message includes the name.
		/// </summary>
		internal static NetworkInvoker RegisterGroup(string name)
		{
			if (name != null)
			{
				switch (name.Length)
				{
					case 15:
						switch (name[4])
						{
							case 'b':
								if (name == ActivatorEditor.ConnectActivity(0x843BE))
									return SortSolution();
								break;
							case 'C':
								if (name == ActivatorEditor.ConnectActivity(0x844E0))
									return DisconnectPartition();
								break;
							case 'J':
								if (name == ActivatorEditor.ConnectActivity(0x11613))
									return AllocateAssistant();
								break;
						}
						break;
					case 18:
						switch (name[7])
						{
							case 'J':
								if (name == ActivatorEditor.ConnectActivity(0x843DD) || name == ActivatorEditor.ConnectActivity(0x844FF))
									return AttachStream();
								break;
							case 'K':
								if (name == ActivatorEditor.ConnectActivity(0x84524))
									return SortControl();
								break;
						}
						break;
					case 12:
						switch (name[4])
						{
							case 'm':
								if (name == ActivatorEditor.ConnectActivity(0x845AD))
									return DeployLine();
								break;
							case 's':
								if (name == ActivatorEditor.ConnectActivity(0x84562) || name == ActivatorEditor.ConnectActivity(0x8457B))
									return AttachSolution();
								break;
							case 'p':
								if (name == ActivatorEditor.ConnectActivity(0x84594))
									return SelectToolbar();
								break;
							case 'v':
								if (name == ActivatorEditor.ConnectActivity(0x84549))
									return ListComponent();
								break;
						}
						break;
					case 13:
						switch (name[4])
						{
							case 's':
								if (name == ActivatorEditor.ConnectActivity(0x845C6))
									return ReplaceStream();
								break;
							case 'G':
								if (name == ActivatorEditor.ConnectActivity(0x1166A))
									return LoadOptions();
								if (name == ActivatorEditor.ConnectActivity(0x845E1))
									return GenerateSelection();
								break;
							case 'K':
								if (name == ActivatorEditor.ConnectActivity(0x11632))
									return PrintAddin();
								break;
						}
						break;
					case 14:
						switch (name[4])
						{
							case 'G':
								if (name == ActivatorEditor.ConnectActivity(0x845FC))
									return SearchMenu();
								break;
							case 'C':
								if (name == ActivatorEditor.ConnectActivity(0x1164D))
									return EnableTemplate();
								break;
							case 'J':
								if (name == ActivatorEditor.ConnectActivity(0x115F6))
									return AllocateAssistant();
								if (name == ActivatorEditor.ConnectActivity(0x84619))
									return ToggleAssistant();
								break;
							case 'K':
								if (name == ActivatorEditor.ConnectActivity(0x84636))
									return DisableSelection();
								break;
						}
						break;
					case 10:
						switch (name[1])
						{
							case 'G':
								if (name == ActivatorEditor.ConnectActivity(0x84653))
									return DeployEmulator();
								break;
							case 'E':
								if (name == ActivatorEditor.ConnectActivity(0x84668))
									return CleanDialog();
								if (name == ActivatorEditor.ConnectActivity(0x8467D))
									return InsertComponent();
								break;
							case 'K':
								if (name == ActivatorEditor.ConnectActivity(0x84692))
									return SortBookmark();
								break;
						}
						break;
					case 8:
						switch (name[7])
						{
							case 'H':
								if (name == ActivatorEditor.ConnectActivity(0x846BE))
									return DeleteOptions();
								break;
							case 'V':
								if (name == ActivatorEditor.ConnectActivity(0x846CF))
									return DeleteOptions();
								break;
						}
						break;
					case 16:
						if (name == ActivatorEditor.ConnectActivity(0x844BF))
							return PrintToolbar();
						break;
					case 11:
						if (name == ActivatorEditor.ConnectActivity(0x846A7))
							return DeployEmulator();
						break;
					case 17:
						if (name == ActivatorEditor.ConnectActivity(0x846E0))
							return OrderTemplate();
						break;
				}
			}
			throw new NotSupportedException(ActivatorEditor.ConnectActivity(0x84703) + name + ActivatorEditor.ConnectActivity(0x84716));
		}
	}
}
