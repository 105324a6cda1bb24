/*
 * Maps byte-encoded character codes to CIDs. FindDirectory cuts a code out of a byte array using
 * the codespace ranges. ConnectActivator or SavePage then binary-searches the mapping list to turn
 * that code into one or more CIDs, and fall back to the parent map when nothing matches. Maps are
 * built from a parsed stream (RemoveTeltanex), as an identity map (TestDeployment), or by name
 * through ChangeImage. Intervals added with NavigateToolbox or CheckContext must be compacted by
 * RemoveComponent before lookup, because the binary searches rely on its sorted order. The cids
 * list is a shared pool that some compacted entries index into.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// CMAP object.
	/// </summary>
	internal class WindowOptions
	{
		/// <summary>
		/// Specifies the name. CMAP.
		/// </summary>
		private string name;

		/// <summary>
		/// Specifies the parent CMAP used when a code is not mapped by this one.
		/// </summary>
		private WindowOptions parentMap;

		/// <summary>
		/// Specifies a horizontal writing mode. CMAP.
		/// </summary>
		private bool isHorizontal;

		/// <summary>
		/// Specifies the codespace ranges. CMAP.
		/// </summary>
		private List<StoreSite> codespaceRanges;

		/// <summary>
		/// Specifies the mapping ranges. CMAP.
		/// </summary>
		private List<AddinStream> mappings;

		/// <summary>
		/// Specifies the cached CIDs. CMAP.
		/// </summary>
		private List<ushort> cids;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:MivaFen.Render.Win.WindowOptions"/> class. 
		/// </summary>
		internal WindowOptions()
		{
			// All three lists are created here, so the list properties never return null and
			// callers can add to them directly.
			codespaceRanges = new List<StoreSite>();
			mappings = new List<AddinStream>();
			cids = new List<ushort>();
		}

		/// <summary>
		/// Specifies the name. CMAP.
		/// </summary>
		internal string HideTreeNode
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

		/// <summary>
		/// Specifies the parent CMAP. CMAP.
		/// </summary>
		internal WindowOptions DisconnectSolution
		{
			get
			{
				return parentMap;
			}
			set
			{
				parentMap = value;
			}
		}

		/// <summary>
		/// Specifies a horizontal writing mode. CMAP.
		/// </summary>
		internal bool EnableNetwork
		{
			get
			{
				return isHorizontal;
			}
			set
			{
				isHorizontal = value;
			}
		}

		/// <summary>
		/// Specifies the codespace ranges. CMAP.
		/// </summary>
		internal List<StoreSite> HideGroup
		{
			get
			{
				// Returns the live list rather than a copy; TestDeployment and RemoveTeltanex add
				// codespace ranges through it.
				return codespaceRanges;
			}
		}

		/// <summary>
		/// Specifies the mapping ranges. CMAP.
		/// </summary>
		internal List<AddinStream> ResolveMenu
		{
			get
			{
				return mappings;
			}
		}

		/// <summary>
		/// Specifies the cached CIDs. CMAP.
		/// </summary>
		internal List<ushort> ConnectComponent
		{
			get
			{
				// The shared CID pool. lockEnabled entries index single CIDs in it, and nextLog
				// entries point at a count followed by that many CIDs.
				return cids;
			}
		}

		/// <summary>
		/// Adds the CID to the CID list. Caches mapping.
		/// </summary>
		/// <param name="cid">The CID.</param>
		private bool ReplaceStub(ushort cid)
		{
			// Caps the pool at 65536 entries so every index into it still fits the ushort
			// start-CID field that RemoveComponent stores it in. On false, callers keep the entry
			// unmerged instead.
			if (cids.Count >= 65536)
			{
				return false;
			}
			cids.Add(cid);
			return true;
		}

		/// <summary>
		/// Adds mapping interval to the mapping list.
		/// </summary>
		/// <param name="from">The from.</param>
		/// <param name="to">To.</param>
		/// <param name="type">The mapping type.</param>
		/// <param name="cid">The CID.</param>
		internal void NavigateToolbox(ushort from, ushort to, ActionType type, ushort cid)
		{
			// A reversed interval is silently dropped.
			if (from > to)
			{
				return;
			}
			// Intervals wider than 16383 codes are split recursively. The second half's base CID
			// is advanced by the same 16383, so each code keeps the CID it would have had in one
			// long interval. The ushort cast wraps if the CID passes 65535.
			if (to - from > 16383)
			{
				NavigateToolbox(from, (ushort)(from + 16383), type, cid);
				NavigateToolbox((ushort)(from + 16383), to, type, (ushort)(cid + 16383));
				return;
			}
			AddinStream item = new AddinStream();
			item.ExitGroup = from;
			// Stores the width (to - from), not the end code, so a single code has width 0.
			item.SaveNetwork = (ushort)(to - from);
			item.DisconnectSolution = type;
			item.EnableNetwork = cid;
			mappings.Add(item);
		}

		/// <summary>
		/// Adds a mapping interval, as a single mapping or as a range.
		/// </summary>
		/// <param name="from">The from.</param>
		/// <param name="to">To.</param>
		/// <param name="cid">The CID.</param>
		internal void CheckContext(ushort from, ushort to, ushort cid)
		{
			ActionType type;
			// Picks the single-code type when from equals to, and the range type otherwise.
			if (to - from != 0)
			{
				type = ActionType.rootVariable;
			}
			else
			{
				type = ActionType.nodeDisposed;
			}
			NavigateToolbox(from, to, type, cid);
		}

		/// <summary>
		/// Is called when internal char map is completed. Sorts and merges adjacent mappings.
		/// </summary>
		internal void RemoveComponent()
		{
			// Zero or one entry is already sorted and cannot be merged.
			if (ResolveMenu.Count <= 1)
			{
				return;
			}
			// The merge pass below compares only neighbours, so the entries must first be ordered
			// with the AddinStream.HideGroup comparer.
			ResolveMenu.Sort(AddinStream.HideGroup);
			// Compacts in place: i is the last kept entry (write index) and k is the entry being
			// read. Each k is either merged into entry i or copied to slot i + 1.
			int i = 0;
			int k = 1;
			while (k < ResolveMenu.Count)
			{
				// nextLog entries are never merged and are always kept as they are.
				if (ResolveMenu[k].DisconnectSolution == ActionType.nextLog)
				{
					ResolveMenu[++i] = ResolveMenu[k];
				}
				else if (ResolveMenu[i].HideTreeNode + 1 == ResolveMenu[k].ExitGroup)
				{
					// Checks that the CIDs continue without a gap. For example, entry 10..12 with
					// CID 100 gives 12 - 10 + 100 + 1 = 103, so a next entry at code 13 with CID
					// 103 continues it.
					if (ResolveMenu[i].HideTreeNode - ResolveMenu[i].ExitGroup + ResolveMenu[i].EnableNetwork + 1 == ResolveMenu[k].EnableNetwork)
					{
						// A single or range entry absorbs the next entry and becomes a range, as
						// long as the combined width stays within 16383. In the example above, the
						// result is 10..13, CID 100, width 3.
						if ((ResolveMenu[i].DisconnectSolution == ActionType.nodeDisposed || ResolveMenu[i].DisconnectSolution == ActionType.rootVariable) &&
							ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup <= 16383)
						{
							ResolveMenu[i].DisconnectSolution = ActionType.rootVariable;
							ResolveMenu[i].SaveNetwork = (ushort)(ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup);
						}
						else if (ResolveMenu[i].DisconnectSolution == ActionType.lockEnabled &&
							ResolveMenu[k].DisconnectSolution == ActionType.nodeDisposed &&
							ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup <= 16383)
						{
							// An indexed entry grows by one code. The next CID is appended to the
							// pool at the position the extended code will compute.
							if (ReplaceStub(ResolveMenu[k].EnableNetwork))
							{
								ResolveMenu[i].SaveNetwork = (ushort)(ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup);
							}
							else
							{
								ResolveMenu[++i] = ResolveMenu[k];
							}
						}
						else
						{
							ResolveMenu[++i] = ResolveMenu[k];
						}
					}
					else
					{
						// Two adjacent single codes with unrelated CIDs become one indexed entry.
						// For example, 5→40 and 6→7 append 40 and 7 to the pool, and the entry
						// becomes 5..6 with base index Count - 2. A lookup of code 6 then reads
						// pool[6 - 5 + base], which is 7.
						if (ResolveMenu[i].DisconnectSolution == ActionType.nodeDisposed &&
							ResolveMenu[k].DisconnectSolution == ActionType.nodeDisposed)
						{
							// Non-short-circuit & makes both appends run even when the first
							// fails.
							bool added = this.ReplaceStub(ResolveMenu[i].EnableNetwork) & this.ReplaceStub(ResolveMenu[k].EnableNetwork);
							if (added)
							{
								ResolveMenu[i].DisconnectSolution = ActionType.lockEnabled;
								ResolveMenu[i].SaveNetwork = (ushort)(ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup);
								ResolveMenu[i].EnableNetwork = (ushort)(ConnectComponent.Count - 2);
							}
							else
							{
								ResolveMenu[++i] = ResolveMenu[k];
							}
						}
						else if (ResolveMenu[i].DisconnectSolution == ActionType.lockEnabled &&
							ResolveMenu[k].DisconnectSolution == ActionType.nodeDisposed &&
							ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup <= 16383)
						{
							// Same growth of an indexed entry as above: the CIDs do not continue,
							// but the pool holds each CID explicitly, so continuity is not needed.
							if (ReplaceStub(ResolveMenu[k].EnableNetwork))
							{
								ResolveMenu[i].SaveNetwork = (ushort)(ResolveMenu[k].HideTreeNode - ResolveMenu[i].ExitGroup);
							}
							else
							{
								ResolveMenu[++i] = ResolveMenu[k];
							}
						}
						else
						{
							ResolveMenu[++i] = ResolveMenu[k];
						}
					}
				}
				else
				{
					// The codes are not adjacent, so the entry is kept as a separate interval.
					ResolveMenu[++i] = ResolveMenu[k];
				}
				k++;
			}
			// Discards the slots left over after compaction. Everything past index i has been
			// merged away or copied forward.
			ResolveMenu.RemoveRange(i + 1, ResolveMenu.Count - i - 1);
		}

		/// <summary>
		/// Finds the character code.
		/// </summary>
		/// <param name="bytes">The bytes.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="count">Count of bytes read from the <paramref name="bytes"/>.</param>
		/// <returns>Returns the character code.</returns>
		internal int FindDirectory(byte[] bytes, int offset, out int count)
		{
			// Tries prefixes of 1 to 4 bytes. The first prefix whose value lies inside a codespace
			// range of exactly that byte length is taken as the code.
			int code = 0;
			// Near the end of the array fewer bytes are tried. An offset at or past the end tries
			// none.
			int maxLength = Math.Min(bytes.Length - offset, 4);
			for (int length = 0; length < maxLength; length++)
			{
				// Bytes are combined big-endian. For example, 0x81 then 0x40 give 0x8140 at the
				// second pass.
				code = (code << 8 | (int)bytes[length + offset]);
				int index = 0;
				while (index < HideGroup.Count)
				{
					if (HideGroup[index].BuildProcess == length + 1 && code >= HideGroup[index].ExitGroup && code <= HideGroup[index].SaveNetwork)
					{
						count = length + 1;
						return code;
					}
					index++;
				}
			}
			// When no codespace matches, the result is code 0 with one byte consumed, so a caller
			// advancing by count still makes progress.
			count = 1;
			return 0;
		}

		/// <summary>
		/// Maps the specified character code to a CID.
		/// </summary>
		/// <param name="code">The character code.</param>
		/// <returns>Returns the CID, or -1 if the code is not mapped.</returns>
		internal int ConnectActivator(int code)
		{
			// Binary search needs the mapping list to be sorted and compacted by RemoveComponent.
			// HideTreeNode is treated as an entry's last code.
			int low = 0;
			int high = this.ResolveMenu.Count - 1;
			while (low <= high)
			{
				int middle = low + high >> 1;
				if (code < this.ResolveMenu[middle].ExitGroup)
				{
					high = middle - 1;
				}
				else if (code > this.ResolveMenu[middle].HideTreeNode)
				{
					low = middle + 1;
				}
				else
				{
					// The offset into the interval plus its base. For example, entry 10..13 with
					// base 100 maps code 12 to 102. For indexed entries this value is a pool index
					// instead of a CID.
					int cid = code - this.ResolveMenu[middle].ExitGroup + this.ResolveMenu[middle].EnableNetwork;
					if (this.ResolveMenu[middle].DisconnectSolution == ActionType.lockEnabled)
					{
						return this.ConnectComponent[cid];
					}
					// Entries of this type hold several CIDs, which a single int cannot return, so
					// they are reported as unmapped here. SavePage handles them.
					if (this.ResolveMenu[middle].DisconnectSolution == ActionType.nextLog)
					{
						return -1;
					}
					return cid;
				}
			}
			// Codes this map does not cover are looked up in the parent chain. -1 is returned only
			// when no map in the chain covers the code.
			if (parentMap != null)
			{
				return parentMap.ConnectActivator(code);
			}
			return -1;
		}

		/// <summary>
		/// Fills the CIDs corresponding to the specified UTF-16 surrogates pair into the provided array.
		/// </summary>
		/// <param name="surrogatePair">The surrogate pair.</param>
		/// <param name="cidArray">The array of integers to fill with
		///  CIDs corresponding to the surrogate pair.</param>
		/// <returns>Returns the number of integers filled in the provided array.</returns>
		internal int SavePage(int surrogatePair, int[] cidArray)
		{
			// Same binary search as ConnectActivator, but it writes into the caller's array and
			// returns how many CIDs it wrote.
			int low = 0;
			int high = this.ResolveMenu.Count - 1;
			while (low <= high)
			{
				int middle = low + high >> 1;
				if (surrogatePair < this.ResolveMenu[middle].ExitGroup)
				{
					high = middle - 1;
				}
				else if (surrogatePair > this.ResolveMenu[middle].HideTreeNode)
				{
					low = middle + 1;
				}
				else
				{
					int cid = surrogatePair - this.ResolveMenu[middle].ExitGroup + this.ResolveMenu[middle].EnableNetwork;
					if (this.ResolveMenu[middle].DisconnectSolution == ActionType.lockEnabled)
					{
						cidArray[0] = this.ConnectComponent[cid];
						return 1;
					}
					if (this.ResolveMenu[middle].DisconnectSolution == ActionType.nextLog)
					{
						// For this type the base field is a pool index. The pool holds a count
						// there, followed by that many CIDs. cidArray must be at least that long.
						int start = this.ResolveMenu[middle].EnableNetwork;
						for (int j = 0; j < this.ConnectComponent[start]; j++)
						{
							cidArray[j] = (int)this.ConnectComponent[start + j + 1];
						}
						return (int)this.ConnectComponent[start];
					}
					cidArray[0] = cid;
					return 1;
				}
			}
			// Falls back to the parent map. 0 means no map in the chain covers the value.
			if (this.parentMap != null)
			{
				return this.parentMap.SavePage(surrogatePair, cidArray);
			}
			return 0;
		}

		/// <summary>
		/// Builds the identity map.
		/// </summary>
		/// <param name="horizontal">if set to <c>true</c> the writing mode is horizontal.</param>
		/// <param name="codeLength">The number of bytes of a character code.</param>
		/// <returns></returns>
		internal static WindowOptions TestDeployment(bool horizontal, int codeLength)
		{
			// The name is built from two table strings, with the second chosen by writing mode.
			WindowOptions cMap = new WindowOptions();
			string text = Pane.SplitSolution(44724);
			string str;
			if (!horizontal)
			{
				str = Pane.SplitSolution(30553);
			}
			else
			{
				str = Pane.SplitSolution(30511);
			}
			cMap.HideTreeNode = text + str;
			cMap.EnableNetwork = horizontal;
			// One codespace range of the requested byte length covering 0..65535, so FindDirectory
			// reads codes of exactly codeLength bytes.
			cMap.HideGroup.Add(new StoreSite((ushort)codeLength, 0, 65535));
			// Maps every code to itself as a range. NavigateToolbox splits it into chunks, and
			// RemoveComponent runs because lookups expect the compacted form.
			cMap.CheckContext(0, 65535, 0);
			cMap.RemoveComponent();
			return cMap;
		}

		/// <summary>
		/// Reads the char map from the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns></returns>
		internal static WindowOptions RemoveTeltanex(PdfCosStream stream)
		{
			WindowOptions cMap = new WindowOptions();
			// The flag behind EnableNetwork starts true; nothing in this method clears it.
			cMap.EnableNetwork = true;
			// Token buffer. ImageProvider.ResolveMenu fills it and returns the token's byte
			// length.
			byte[] buffer = new byte[16384];
			bool inSingleMappings = false;
			bool inRangeMappings = false;
			bool inCodespace = false;
			PdfBlockStream pdfBlockStream = stream.DecodedStream as PdfBlockStream;
			bool done = false;
			int length = 0;
			int count = 0;
			// Holds (value, byte length) pairs for the tokens of one entry, so count steps by 2
			// per token. Two tokens make an entry of 4, three tokens an entry of 6.
			ushort[] values = new ushort[128];
			ImageProvider dataReader = new ImageProvider(pdfBlockStream);
			EditorInvoker tokenType = EditorInvoker.cancelCollection;
			while (!done)
			{
				length = dataReader.ResolveMenu(buffer, out tokenType);
				// A negative length or the cancelCollection token type ends parsing. The map built
				// so far is still compacted and returned.
				if (length < 0 || tokenType == EditorInvoker.cancelCollection)
				{
					done = true;
					break;
				}
				// Marker tokens are compared as trimmed UTF-8 text. Each opening marker sets its
				// mode and resets count, so a partial entry left from an earlier section is
				// dropped.
				string token = Encoding.UTF8.GetString(buffer, 0, length).Trim();
				if (token == Pane.SplitSolution(44743))
				{
					inCodespace = true;
					count = 0;
				}
				else if (token == Pane.SplitSolution(44782))
				{
					inCodespace = false;
				}
				else if (token == Pane.SplitSolution(44817))
				{
					inSingleMappings = true;
					count = 0;
				}
				else if (token == Pane.SplitSolution(44842))
				{
					inRangeMappings = true;
					count = 0;
				}
				else if (token == Pane.SplitSolution(44869))
				{
					inSingleMappings = false;
				}
				else if (token == Pane.SplitSolution(44890))
				{
					inRangeMappings = false;
				}
				else if (inCodespace)
				{
					// Codespace bounds are read as 1- or 2-byte big-endian values. Their byte
					// length is recorded because it becomes the range's code length.
					values[count++] = WindowOptions.UnregisterEditor(buffer, length);
					values[count++] = (ushort)length;
					if (count == 4)
					{
						// The constructor receives the low bound's byte length, the low bound and
						// the high bound.
						cMap.HideGroup.Add(new StoreSite(values[1], values[0], values[2]));
						count = 0;
					}
				}
				else if (inSingleMappings | inRangeMappings)
				{
					// firstColor tokens are raw code bytes; any other token is read as decimal
					// ASCII digits.
					if (tokenType == EditorInvoker.firstColor)
					{
						values[count++] = WindowOptions.UnregisterEditor(buffer, length);
					}
					else
					{
						values[count++] = (ushort)WindowOptions.ShowTextFile(buffer, length);
					}
					values[count++] = (ushort)length;
					if (count == 4)
					{
						// In single mode two tokens complete an entry: the source code (values[0])
						// and its CID (values[2]). If both modes are set, single mode takes
						// precedence.
						if (inSingleMappings)
						{
							cMap.NavigateToolbox(values[0], values[0], ActionType.nodeDisposed, values[2]);
							count = 0;
						}
						else if (!inRangeMappings)
						{
							count = 0;
						}
					}
					// In range mode three tokens complete an entry: the first code, the last code
					// and the base CID.
					if (count == 6)
					{
						if (inRangeMappings)
						{
							cMap.NavigateToolbox(values[0], values[2], ActionType.rootVariable, values[4]);
						}
						count = 0;
					}
				}
			}
			// Compaction is required before the returned map can be searched.
			cMap.RemoveComponent();
			return cMap;
		}

		/// <summary>
		/// Reads the next token in the stream. The token is assumed to be a CID.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="bytes">The byte array to fill.</param>
		/// <returns>Returns number of bytes filled in byte array.</returns>
		private static int DetachCondition(Stream stream, byte[] bytes)
		{
			// Reads one whitespace-separated token into bytes. It skips leading space, LF, CR and
			// tab, stops at the next one, at end of stream or when the array is full. It returns 0
			// if the stream ends first.
			int count = 0;
			int value = 0;
			bool started = false;
			while (count < bytes.Length)
			{
				value = stream.ReadByte();
				if (value == -1)
				{
					break;
				}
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
					bytes[count++] = (byte)value;
					started = true;
				}
			}
			return count;
		}

		/// <summary>
		/// Convert one or two bytes to UInt16.
		/// </summary>
		/// <param name="bytes">The byte array.</param>
		/// <param name="count">Bytes count.</param>
		/// <returns>Converted value.</returns>
		private static ushort UnregisterEditor(byte[] bytes, int count)
		{
			ushort value = 0;
			// Only lengths 1 and 2 are converted; any other length yields 0. For example, 0x12,
			// 0x34 gives 4660.
			if (count == 1)
			{
				value = (ushort)bytes[0];
			}
			else if (count == 2)
			{
				value = (ushort)(256 * (int)bytes[0] + (int)bytes[1]);
			}
			return value;
		}

		/// <summary>
		/// Convert bytes to Int32.
		/// </summary>
		/// <param name="bytes">The bytes.</param>
		/// <param name="count">Number of bytes.</param>
		/// <returns>Converted value.</returns>
		private static int ShowTextFile(byte[] bytes, int count)
		{
			int value = 0;
			int factor = 1;
			for (int i = count - 1; i >= 0; i--)
			{
				// Assumes every byte is an ASCII digit ('0' is 48). For example, "123" gives 3 +
				// 20 + 100. Callers cast the result to ushort, which wraps above 65535.
				value += ((int)bytes[i] - 48) * factor;
				factor *= 10;
			}
			return value;
		}

		/// <summary>
		/// Gets the predefined CMAP.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		/// <exception cref="T:System.NotSupportedException">The CMAP name is not supported.</exception>
		internal static WindowOptions ChangeImage(string name)
		{
			// A null name returns null rather than throwing.
			if (name == null)
			{
				return null;
			}
			// Narrows by length and then by one character position before the full string
			// comparison. Several names lead to the same builder.
			switch (name.Length)
			{
			case 15:
				switch (name[4])
				{
				case 'b':
					if (name == Pane.SplitSolution(41542))
					{
						return WindowOptions.ResolveResource();
					}
					break;
				case 'C':
					if (name == Pane.SplitSolution(44913))
					{
						return WindowOptions.SplitPartition();
					}
					break;
				case 'J':
					if (name == Pane.SplitSolution(44944))
					{
						return WindowOptions.ReduceDisk();
					}
					break;
				}
				break;
			case 18:
				switch (name[7])
				{
				case 'J':
					if (name == Pane.SplitSolution(41573) || name == Pane.SplitSolution(41610))
					{
						return WindowOptions.ClearAspect();
					}
					break;
				case 'K':
					if (name == Pane.SplitSolution(41647))
					{
						return WindowOptions.OrderDirectory();
					}
					break;
				}
				break;
			case 12:
				switch (name[4])
				{
				case 'm':
					if (name == Pane.SplitSolution(45075))
					{
						return WindowOptions.GenerateView();
					}
					break;
				case 'p':
					if (name == Pane.SplitSolution(45050))
					{
						return WindowOptions.ProcessBuilder();
					}
					break;
				case 's':
					if (name == Pane.SplitSolution(45000) || name == Pane.SplitSolution(45025))
					{
						return WindowOptions.TogglePlugin();
					}
					break;
				case 'v':
					if (name == Pane.SplitSolution(44975))
					{
						return WindowOptions.CopySymbol();
					}
					break;
				}
				break;
			case 13:
				switch (name[4])
				{
				case 'G':
					if (name == Pane.SplitSolution(45127))
					{
						return WindowOptions.UpdateVector();
					}
					if (name == Pane.SplitSolution(45154))
					{
						return WindowOptions.ViewDeployment();
					}
					break;
				case 'K':
					if (name == Pane.SplitSolution(45181))
					{
						return WindowOptions.OrderPlugin();
					}
					break;
				case 's':
					if (name == Pane.SplitSolution(45100))
					{
						return WindowOptions.UnregisterCondition();
					}
					break;
				}
				break;
			case 14:
				switch (name[4])
				{
				case 'C':
					if (name == Pane.SplitSolution(45208))
					{
						return WindowOptions.DisposeNode();
					}
					break;
				case 'G':
					if (name == Pane.SplitSolution(45237))
					{
						return WindowOptions.BatchBuildAspect();
					}
					break;
				case 'J':
					if (name == Pane.SplitSolution(45266))
					{
						return WindowOptions.ReduceDisk();
					}
					if (name == Pane.SplitSolution(45295))
					{
						return WindowOptions.CopyDatabase();
					}
					break;
				case 'K':
					if (name == Pane.SplitSolution(45324))
					{
						return WindowOptions.CloseQueue();
					}
					break;
				}
				break;
			case 10:
				switch (name[1])
				{
				case 'E':
					if (name == Pane.SplitSolution(45353))
					{
						return WindowOptions.TestLine();
					}
					if (name == Pane.SplitSolution(45374))
					{
						return WindowOptions.ReduceProcess();
					}
					break;
				case 'G':
					if (name == Pane.SplitSolution(41352))
					{
						return WindowOptions.DisposeQueue();
					}
					break;
				case 'K':
					if (name == Pane.SplitSolution(45395))
					{
						return WindowOptions.FindControl();
					}
					break;
				}
				break;
			case 8:
				switch (name[7])
				{
				case 'H':
					if (name == Pane.SplitSolution(45439))
					{
						return WindowOptions.FormatImage();
					}
					break;
				case 'V':
					if (name == Pane.SplitSolution(45456))
					{
						return WindowOptions.FormatImage();
					}
					break;
				}
				break;
			case 16:
				if (name == Pane.SplitSolution(41509))
				{
					return WindowOptions.LoadDomain();
				}
				break;
			case 11:
				if (name == Pane.SplitSolution(45416))
				{
					return WindowOptions.DisposeQueue();
				}
				break;
			case 17:
				if (name == Pane.SplitSolution(45473))
				{
					return WindowOptions.DeleteCommand();
				}
				break;
			}
			// Any name that is not matched, including a right length whose text differs, ends up
			// here.
			throw new NotSupportedException(Pane.SplitSolution(45508) + name + Pane.SplitSolution(45527));
		}
	}
}
