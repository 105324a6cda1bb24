/*
 * Holds a map from multi-byte codes to integer values, built from three lists: codespace entries
 * that say how many bytes a code may take, sorted range entries, and a shared ushort table for
 * values that don't follow a plain offset. AttachDeployment builds an identity map and AddDevice
 * builds one from tokens in a PdfCosStream; both add ranges through CloneConnection and then call
 * UnregisterActivator, whose sorted, merged result the binary searches in OpenAddin and ShowEditor
 * rely on. FormatStub cuts the next code off a byte array. The lookups then resolve it, falling
 * back to the BuildBuilder map when no local range covers the code.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal partial class MemoryFactory
	{
		private string wrapperPosition;
		/// <summary>
		/// Fallback map that OpenAddin and ShowEditor call recursively when no local range contains
		/// the code; a null value ends the chain.
		/// </summary>
		private MemoryFactory managerHeader;
		private bool nodeAvailable;
		/// <summary>
		/// Codespace entries; FormatStub accepts a code only when its byte count equals
		/// ReplaceAddin and its value lies in the inclusive RemoveForm..SortIcon span.
		/// </summary>
		private List<ClientCollection> lineList;
		/// <summary>
		/// Range entries; after UnregisterActivator they are sorted and compacted, which the binary
		/// searches in OpenAddin and ShowEditor require.
		/// </summary>
		private List<GroupQueue> rootManager;
		/// <summary>
		/// Shared value table: table-kind ranges index into it by offset, and lineList-kind ranges
		/// point at a count followed by that many values.
		/// </summary>
		private List<ushort> rootId;

		internal MemoryFactory()
		{
			lineList = new List<ClientCollection>();
			rootManager = new List<GroupQueue>();
			rootId = new List<ushort>();
		}

		internal string FormatImage
		{
			get
			{
				return wrapperPosition;
			}

			set
			{
				wrapperPosition = value;
			}
		}

		internal MemoryFactory BuildBuilder
		{
			get
			{
				return managerHeader;
			}

			set
			{
				managerHeader = value;
			}
		}

		internal bool IncreasePlugin
		{
			get
			{
				return nodeAvailable;
			}

			set
			{
				nodeAvailable = value;
			}
		}

		internal List<ClientCollection> DisableOutline
		{
			get
			{
				return lineList;
			}
		}

		internal List<GroupQueue> RemoveOptions
		{
			get
			{
				return rootManager;
			}
		}

		internal List<ushort> ViewActivity
		{
			get
			{
				return rootId;
			}
		}

		/// <summary>
		/// Appends a value to the shared table and reports false once it already holds 0x10000
		/// items, so every index stays within ushort range; callers that get false keep the range
		/// separate instead of merging it.
		/// </summary>
		private bool ConnectDevice(ushort wrapperPosition)
		{
			if(rootId.Count >= 0x10000)
			{
				return false;
			}

			rootId.Add(wrapperPosition);

			return true;
		}
		
		/// <summary>
		/// Adds one range from start to end with a kind and a starting value; a start past the end
		/// adds nothing, and spans wider than 0x3fff are split recursively with the value advanced
		/// by the same amount.
		/// </summary>
		internal void CloneConnection(ushort wrapperPosition, ushort managerHeader, SolutionDictionary nodeAvailable, ushort lineList)
		{
			if(wrapperPosition > managerHeader)
			{
				return;
			}

			// Example: 0..0x8000 with value 0 stores 0..0x3fff from 0, then recurses on
			// 0x3fff..0x8000 from 0x3fff, which splits again into 0x3fff..0x7ffe and
			// 0x7ffe..0x8000, so every stored SortIcon length is at most 0x3fff.
			if(managerHeader - wrapperPosition > 0x3fff)
			{
				CloneConnection(wrapperPosition, (ushort)(wrapperPosition + 0x3fff), nodeAvailable, lineList);
				CloneConnection((ushort)(wrapperPosition + 0x3fff), managerHeader, nodeAvailable, (ushort)(lineList + 0x3fff));

				return;
			}

			GroupQueue rang = new GroupQueue();

			rang.RemoveForm = wrapperPosition;
			rang.SortIcon = (ushort)(managerHeader - wrapperPosition);
			rang.BuildBuilder = nodeAvailable;
			rang.IncreasePlugin = lineList;

			rootManager.Add(rang);
		}

		/// <summary>
		/// Picks the single-code kind when start equals end and the span kind otherwise, then
		/// delegates to CloneConnection.
		/// </summary>
		internal void ChangeOutline(ushort wrapperPosition, ushort managerHeader, ushort nodeAvailable)
		{
			CloneConnection(wrapperPosition, managerHeader, (managerHeader - wrapperPosition != 0) ? SolutionDictionary.managerHeader : SolutionDictionary.wrapperPosition, nodeAvailable);
		}

		/// <summary>
		/// Sorts ranges with GroupQueue.DisableOutline and compacts them in place: a marks the last
		/// kept entry and i scans forward, so each entry is either folded into rootManager[a] or
		/// copied to the next slot.
		/// </summary>
		internal void UnregisterActivator()
		{
			if(rootManager.Count <= 1)
			{
				return;
			}

			rootManager.Sort(GroupQueue.DisableOutline);

			int a = 0;

			int i = 1;
			GroupQueue cranges2 = rootManager[i];

			while(i < rootManager.Count)
			{
				cranges2 = rootManager[i];

				// Multi-value entries are never merged, only moved down.
				if(cranges2.BuildBuilder == SolutionDictionary.lineList)
				{
					rootManager[++a] = rootManager[i];
				}
				else if(rootManager[a].FormatImage + 1 == rootManager[i].RemoveForm)
				{
					// Checks that values also continue: kept 0x20 to value 1 followed by 0x21 to
					// value 2 gives 0 + 1 + 1 == 2, so the kept entry becomes a span covering
					// 0x20..0x21.
					if(rootManager[a].FormatImage - rootManager[a].RemoveForm + rootManager[a].IncreasePlugin + 1 == rootManager[i].IncreasePlugin)
					{
						if(rootManager[a].BuildBuilder == SolutionDictionary.wrapperPosition || rootManager[a].BuildBuilder == SolutionDictionary.managerHeader)
						{
							// A merged span may not exceed 0x3fff, the same limit CloneConnection
							// keeps.
							if(rootManager[i].FormatImage - rootManager[a].RemoveForm <= 0x3fff)
							{
								rootManager[a].BuildBuilder = SolutionDictionary.managerHeader;
								rootManager[a].SortIcon = (ushort)(rootManager[i].FormatImage - rootManager[a].RemoveForm);
							}
							else
							{
								rootManager[++a] = rootManager[i];
							}
						}
						else if(rootManager[a].BuildBuilder == SolutionDictionary.nodeAvailable)
						{
							if(rootManager[i].BuildBuilder == SolutionDictionary.wrapperPosition)
							{
								if(rootManager[i].FormatImage - rootManager[a].RemoveForm <= 0x3fff)
								{
									// A table-kind entry followed by a contiguous single code
									// grows by pushing that code's value onto the shared table.
									if(ConnectDevice(rootManager[i].IncreasePlugin))
									{
										rootManager[a].SortIcon = (ushort)(rootManager[i].FormatImage - rootManager[a].RemoveForm);
									}
									else
									{
										rootManager[++a] = rootManager[i];
									}
								}
								else
								{
									rootManager[++a] = rootManager[i];
								}
							}
							else if(rootManager[i].BuildBuilder == SolutionDictionary.managerHeader)
							{
								rootManager[++a] = rootManager[i];
							}
							else
							{
								rootManager[++a] = rootManager[i];
							}
						}
						else
						{
							rootManager[++a] = rootManager[i];
						}
					}
					else
					{
						if(rootManager[a].BuildBuilder == SolutionDictionary.wrapperPosition && rootManager[i].BuildBuilder == SolutionDictionary.wrapperPosition)
						{
							// Both codes have contiguous keys but unrelated values; the
							// non-short-circuit & makes both pushes run, so the two values sit
							// side by side in the table.
							if(!(ConnectDevice(rootManager[a].IncreasePlugin) & ConnectDevice(rootManager[i].IncreasePlugin)))
							{
								rootManager[++a] = rootManager[i];
							}
							else
							{
								rootManager[a].BuildBuilder = SolutionDictionary.nodeAvailable;
								rootManager[a].SortIcon = (ushort)(rootManager[i].FormatImage - rootManager[a].RemoveForm);
								// The new table entry indexes its first value: kept 0x20 to 1 and
								// 0x21 to 7 push [1, 7], offset is Count - 2, and 0x21 later reads
								// rootId[offset + 1] = 7.
								rootManager[a].IncreasePlugin = (ushort)(rootId.Count - 2);
							}
						}
						else if(rootManager[a].BuildBuilder == SolutionDictionary.nodeAvailable && rootManager[i].BuildBuilder == SolutionDictionary.wrapperPosition)
						{
							if(rootManager[i].FormatImage - rootManager[a].RemoveForm <= 0x3fff)
							{
								if(ConnectDevice(rootManager[i].IncreasePlugin))
								{
									rootManager[a].SortIcon = (ushort)(rootManager[i].FormatImage - rootManager[a].RemoveForm);
								}
								else
								{
									rootManager[++a] = rootManager[i];
								}
							}
							else
							{
								rootManager[++a] = rootManager[i];
							}
						}
						else
						{
							rootManager[++a] = rootManager[i];
						}
					}
				}
				else
				{
					rootManager[++a] = rootManager[i];
				}

				i++;
			}

			// Drops the slots left over after compaction.
			rootManager.RemoveRange(a + 1, rootManager.Count - a - 1);
		}

		/// <summary>
		/// Reads up to four bytes big-endian from the given offset, checking after each byte
		/// whether a codespace entry of that byte count contains the value so far; the first match
		/// returns the code and its byte length.
		/// </summary>
		internal int FormatStub(byte[] wrapperPosition, int managerHeader, out int nodeAvailable)
		{
			int result = 0;

			// k keeps reads inside the array; an offset at or beyond the end makes k zero or
			// negative, so the loop is skipped.
			for (int i = 0, j = managerHeader, k = Math.Min(wrapperPosition.Length - managerHeader, 4); i < k; i++)
			{
				result = (result << 8) | wrapperPosition[j++];

					int h = 0;

					while(h < lineList.Count)
					{
						if(lineList[h].ReplaceAddin == i + 1)
						{
							if(result >= lineList[h].RemoveForm)
							{
								if(result <= lineList[h].SortIcon)
								{
									nodeAvailable = i + 1;

									return result;
								}
							}
						}

						h++;
					}
			}

			// Without a match the caller is told to skip one byte and gets code 0.
			nodeAvailable = 1;

			return 0;
		}

		/// <summary>
		/// Binary-searches the sorted ranges for the code and returns its single value, or -1 when
		/// it isn't found, the table index is out of bounds, or the range is multi-value.
		/// </summary>
		internal int OpenAddin(int wrapperPosition)
		{
			int i = 0, j = rootManager.Count - 1;

			while(i <= j)
			{
				int k = (i + j) >> 1;

				if(wrapperPosition < rootManager[k].RemoveForm)
				{
					j = k - 1;
				}
				else if(wrapperPosition > rootManager[k].FormatImage)
				{
					i = k + 1;
				}
				else
				{
					// Offset from the range start plus IncreasePlugin: code 0x45 in a range
					// starting at 0x40 with IncreasePlugin 3 gives 8, used directly as the value
					// or as a table index.
					int l = wrapperPosition - rootManager[k].RemoveForm + rootManager[k].IncreasePlugin;

					if(rootManager[k].BuildBuilder == SolutionDictionary.nodeAvailable)
					{
						if(l < 0 || l >= rootId.Count)
						{
							return -1;
						}

						return rootId[l];
					}

					if(rootManager[k].BuildBuilder == SolutionDictionary.lineList)
					{
						return -1;
					}

					return l;
				}
			}

			// Here managerHeader is the fallback field, since no parameter has that name.
			if(managerHeader != null)
			{
				return managerHeader.OpenAddin(wrapperPosition);
			}

			return -1;
		}

		/// <summary>
		/// Like OpenAddin but writes the values into the array and returns how many it wrote: 1 for
		/// plain and table ranges, the stored count for multi-value ranges, and 0 when nothing is
		/// found.
		/// </summary>
		internal int ShowEditor(int wrapperPosition, int [ ] managerHeader)
		{
			int b;
			int k;
			int l;
			int j = 0;

			int i = rootManager.Count - 1;

			while(j <= i)
			{
				int m = (j + i) >> 1;

				if(wrapperPosition < rootManager[m].RemoveForm)
				{
					i = m - 1;
				}
				else if(wrapperPosition > rootManager[m].FormatImage)
				{
					j = m + 1;
				}
				else
				{
					b = wrapperPosition - rootManager[m].RemoveForm + rootManager[m].IncreasePlugin;

					if(rootManager[m].BuildBuilder == SolutionDictionary.nodeAvailable)
					{
						if(b < 0 || b >= rootId.Count)
						{
							return 0;
						}

						managerHeader[0] = rootId[b];

						return 1;
					}

					if(rootManager[m].BuildBuilder == SolutionDictionary.lineList)
					{
						l = rootManager[m].IncreasePlugin;

						// Rejects a count position outside the table, a list running past its end,
						// or a count larger than the output array; a count of 2 at index l copies
						// rootId[l+1] and rootId[l+2].
						if(l >= rootId.Count || l + rootId[l] >= rootId.Count || rootId[l] > managerHeader.Length)
						{
							return 0;
						}

						k = 0;
						while(k < rootId[l])
						{
							managerHeader [ k ] = rootId[l + k + 1];

							k++;
						}

						return rootId[l];
					}

					// Plain ranges write a single value, so callers need an array with at least
					// one slot.
					managerHeader[0] = b;

					return 1;
				}
			}

			// The parameter shadows the field, so this. is needed to reach the fallback map.
			if(this.managerHeader != null)
			{
				return this.managerHeader.ShowEditor (wrapperPosition, managerHeader);
			}

			return 0;
		}

		/// <summary>
		/// Builds a map whose name is joined from fixed strings chosen by the flag, with one
		/// codespace of the given byte count over 0..0xffff, and every code mapped to itself.
		/// </summary>
		internal static MemoryFactory AttachDeployment(bool wrapperPosition, int managerHeader)
		{
			MemoryFactory Encoding = new MemoryFactory();

			Encoding.FormatImage = ServerFactory.QuoteComponent(144);

			if (!wrapperPosition)
			{
				Encoding.FormatImage += ServerFactory.QuoteComponent(163);
			}
			else
			{
				Encoding.FormatImage += ServerFactory.QuoteComponent(166);
			}

			Encoding.IncreasePlugin = wrapperPosition;

			Encoding.DisableOutline.Add(new ClientCollection((ushort)managerHeader, 0, 0xffff));

			// Value 0 at start 0 means each split piece maps code c to c, because CloneConnection
			// advances the value with the start.
			Encoding.ChangeOutline(0, 0xffff, 0);

			// Sorts and compacts the split pieces so the binary searches can use them.
			Encoding.UnregisterActivator();

			return Encoding;
		}

		/// <summary>
		/// Builds a map by scanning tokens from the decoded stream: fixed keywords open and close
		/// three sections, and tokens inside them are collected in groups of two or three before
		/// becoming codespace entries or ranges.
		/// </summary>
		internal static MemoryFactory AddDevice(PdfCosStream wrapperPosition)
		{
			MemoryFactory Encoding = new MemoryFactory();

			Encoding.IncreasePlugin = true;

			byte[] buffer = new byte[0x4000];

			bool inArray = false;
			bool inHex = false;

			bool inDifferences = false;

			PdfBlockStream stream = (object)wrapperPosition.DecodedStream as PdfBlockStream;

			bool hasToken = false;
			int length = 0;

			int c = 0;
			// Each token fills two slots, its value then its byte length, so c reaches 4 after two
			// tokens and 6 after three.
			ushort [ ] codes = new ushort [ 128 ];

			FormResolver reader = new FormResolver(stream);
			AssistantSite tt = AssistantSite.dataLength;

			while(!hasToken)
			{
				length = reader.RemoveOptions(buffer, out tt);

				// A negative length or the dataLength token type ends the scan.
				if((length < 0) || (tt == AssistantSite.dataLength))
				{
					hasToken = true;

					break;
				}

				string text = System.Text.Encoding.UTF8.GetString(buffer, 0, length).Trim();

				if(text == ServerFactory.QuoteComponent(169))
				{
					inDifferences = true;

					c = 0;
				}
				else if(text == ServerFactory.QuoteComponent(208))
				{
					inDifferences = false;
				}
				else if(text == ServerFactory.QuoteComponent(243))
				{
					inArray = true;
					c = 0;
				}
				else if(text == ServerFactory.QuoteComponent(268))
				{
					inHex = true;
					c = 0;
				}
				else if(text == ServerFactory.QuoteComponent(295))
				{
					inArray = false;
				}
				else if(text == ServerFactory.QuoteComponent(316))
				{
					inHex = false;
				}
				else if(inDifferences)
				{
					// Codespace tokens come in pairs; the first token's byte length becomes the
					// code width, and the two values give the inclusive bounds.
					codes[c++] = ReduceReference(buffer, length);
					codes[c++] = (ushort)length;

					if(c == 4)
					{
						Encoding.DisableOutline.Add(new ClientCollection(codes[1], codes[0], codes[2]));

						c = 0;
					}
				}
				else if (inArray || inHex)
				{
					// Tokens of type session are read as raw one- or two-byte values, and all
					// others as decimal digits.
					if(tt == AssistantSite.session)
					{
						codes[c++] = ReduceReference(buffer, length);
					}
					else
					{
						codes[c++] = (ushort)ConnectEditor(buffer, length);
					}

					codes[c++] = (ushort)length;

					if(c == 4)
					{
						if(inArray)
						{
							// A pair in this section maps one code, codes[0], to the value
							// codes[2].
							Encoding.CloneConnection(codes[0], codes[0], SolutionDictionary.wrapperPosition, codes[2]);

							c = 0;
						}
						else if(!inHex)
						{
							c = 0;
						}
					}

					if(c == 6)
					{
						if(inHex)
						{
							// A triple maps the span codes[0]..codes[2] to values starting at
							// codes[4].
							Encoding.CloneConnection(codes[0], codes[2], SolutionDictionary.managerHeader, codes[4]);
						}

						c = 0;
					}
				}
			}

			// Ranges arrive in stream order, so they are sorted and compacted before use.
			Encoding.UnregisterActivator();

			return Encoding;
		}

		/// <summary>
		/// Reads one token from the stream, skipping leading space, tab, CR and LF, and stops at
		/// the next such byte, the end of the stream, or a full buffer; returns the bytes stored.
		/// </summary>
		private static int OpenIcon(Stream wrapperPosition, byte [ ] managerHeader)
		{
			int mark = 0;
			int value = 0;

			bool notBlank = false;

			while(mark < managerHeader.Length)
			{
				value = wrapperPosition.ReadByte();

				if(value == -1)
				{
					break;
				}

				if((value == 0x20) || (value == 0x0a) || (value == 0x0d) || (value == 0x09))
				{
					if(notBlank)
					{
						break;
					}
				}
				else
				{
					managerHeader [ mark++ ] = (byte)value;
					notBlank = true;
				}
			}

			return mark;
		}

		/// <summary>
		/// Joins one or two bytes big-endian, so 0x12 0x34 gives 0x1234; any other length gives 0.
		/// </summary>
		private static ushort ReduceReference(byte[] wrapperPosition, int managerHeader)
		{
			ushort result = 0;

			if(managerHeader == 1)
			{
				result = wrapperPosition[0];
			}
			else if(managerHeader == 2)
			{
				result = (ushort)((256 * wrapperPosition[0]) + wrapperPosition[1]);
			}

			return result;
		}

		/// <summary>
		/// Parses ASCII digits from right to left without checking them: "305" gives 5 + 0*10 +
		/// 3*100 = 305.
		/// </summary>
		private static int ConnectEditor (byte [ ] wrapperPosition, int managerHeader)
		{
			int result = 0;
			int f = 1;

			for (int j = managerHeader - 1; j >= 0; j--)
			{
				result += ((wrapperPosition [ j ] - '0') * f);

				f *= 10;
			}

			return result;
		}

		/// <summary>
		/// Picks a predefined map by name: TestPane hashes the name for the switch, and each case
		/// compares the full string before calling its factory, so hash collisions fall through to
		/// the exception.
		/// </summary>
		internal static MemoryFactory SelectStub(string wrapperPosition)
		{
			switch(XmlFileAttribute.TestPane(wrapperPosition))
			{
				case 4263314825u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(339))
					{
						return InsertSolution();
					}

					break;
				}

				case 1582044006u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(372))
					{
						return BuildDatabase();
					}

					break;
				}

				case 2486247263u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(403))
					{
						return HideMenuItem();
					}

					break;
				}

				case 2853211756u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(440))
					{
						return HideMenuItem();
					}

					break;
				}

				case 2044433993u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(477))
					{
						return UncheckImage();
					}

					break;
				}

				case 670269791u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(514))
					{
						return NavigateRegistry();
					}

					break;
				}

				case 727162453u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(539))
					{
						return DeleteTreeNode();
					}

					break;
				}

				case 492275787u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(564))
					{
						return DeleteTreeNode();
					}

					break;
				}

				case 1666120111u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(589))
					{
						return JoinActivity();
					}

					break;
				}

				case 4276642653u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(616))
					{
						return ToggleAspect();
					}

					break;
				}

				case 2578414776u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(645))
					{
						return AttachReference();
					}

					break;
				}

				case 3515917100u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(676))
					{
						return FindStore();
					}

					break;
				}

				case 3885024718u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(703))
					{
						return DisableXmlFile();
					}

					break;
				}

				case 665989503u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(730))
					{
						return ResolveQueue();
					}

					break;
				}

				case 2616882323u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(759))
					{
						return SplitProject();
					}

					break;
				}

				case 2331790659u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(780))
					{
						return SplitProject();
					}

					break;
				}

				case 858053874u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(803))
					{
						return EnableStream();
					}

					break;
				}

				case 1160051016u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(820))
					{
						return EnableStream();
					}

					break;
				}

				case 119755987u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(837))
					{
						return FormatSolution();
					}

					break;
				}

				case 623084557u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(858))
					{
						return InsertSymbol();
					}

					break;
				}

				case 3000590789u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(879))
					{
						return CloneGroup();
					}

					break;
				}

				case 3302587931u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(908))
					{
						return IncreaseTreeNode();
					}

					break;
				}

				case 812699211u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(937))
					{
						return FormatTemplate();
					}

					break;
				}

				case 447284496u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(972))
					{
						return CloneGroup();
					}

					break;
				}

				case 1841403943u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(1003))
					{
						return CloneFile();
					}

					break;
				}

				case 1142403802u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(1028))
					{
						return ViewServer();
					}

					break;
				}

				case 927157739u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(1049))
					{
						return NavigateOutline();
					}

					break;
				}

				case 100171260u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(1074))
					{
						return DeleteSymbol();
					}

					break;
				}

				case 3667469633u:
				{
					if(wrapperPosition == ServerFactory.QuoteComponent(1103))
					{
						return ExtractForm();
					}

					break;
				}
			}

			// Any name without an exact match ends here with NotSupportedException carrying the
			// name.
			throw new NotSupportedException(ServerFactory.QuoteComponent(1130) + wrapperPosition + ServerFactory.QuoteComponent(1149));
		}
	}
}
