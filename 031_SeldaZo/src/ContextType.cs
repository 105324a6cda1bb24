/*
 * Builds and queries a table that turns byte-string character codes into integer values.
 * Code-space entries in nodeCount decide how many bytes make one code (CloseActivity). Sorted
 * range entries in activeVersion, backed by the extra value pool keywordsCache, map each code to
 * one value (NavigateActivity) or to a list of values (PrintDeployment). When no local range
 * matches, the lookup falls back to the map in colorHeader. Maps come from ToggleSelection, from a
 * stream through BatchBuildServer, or by name through ExtractPath; every builder adds ranges with
 * EditRegistry and must call EnablePath last, because lookups binary-search the sorted, compacted
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace SeldaZo
{
	internal partial class ContextType
	{
		/// <summary>
		/// Name of the map, exposed as SearchAspect; ToggleSelection fills it from NodeResolver
		/// strings.
		/// </summary>
		private string urlList;
		/// <summary>
		/// Fallback map that NavigateActivity and PrintDeployment consult when no local range
		/// covers a code; null ends the chain.
		/// </summary>
		private ContextType colorHeader;
		/// <summary>
		/// Exposed as AllocateStub; BatchBuildServer always sets it true, and ToggleSelection sets
		/// it from its argument.
		/// </summary>
		private bool propStoreAvailable;
		/// <summary>
		/// Code-space entries; CloseActivity matches each by its byte count (ConnectOptions) and
		/// its inclusive bounds SortBookmark..ListBitmap.
		/// </summary>
		private List<DeviceInvoker> nodeCount;
		/// <summary>
		/// Range entries, each covering SortBookmark..SearchAspect, with a kind in DisconnectPage
		/// and a base or pool index in AllocateStub; they must be sorted by EnablePath before any
		/// lookup.
		/// </summary>
		private List<QueueLoader> activeVersion;
		/// <summary>
		/// Pool of extra values: per-code values for table entries, and for group entries a count
		/// followed by that many values.
		/// </summary>
		private List<UInt16> keywordsCache;

		internal ContextType()
		{
			nodeCount = new List<DeviceInvoker>();
			activeVersion = new List<QueueLoader>();
			keywordsCache = new List<UInt16>();
		}


		internal string SearchAspect
		{
			get { return urlList; }
			set { urlList = value; }
		}

		internal ContextType DisconnectPage
		{
			get { return colorHeader; }
			set { colorHeader = value; }
		}

		internal bool AllocateStub
		{
			get { return propStoreAvailable; }
			set { propStoreAvailable = value; }
		}

		internal List<DeviceInvoker> UncheckPlugin { get { return nodeCount; } }
		internal List<QueueLoader> QuoteMethod { get { return activeVersion; } }
		internal List<UInt16> AllocateProject { get { return keywordsCache; } }

		/// <summary>
		/// Appends one value to the pool and reports success. Once the pool holds 0x10000 values it
		/// refuses, so any index into it still fits a UInt16.
		/// </summary>
		private bool ChangeDialog(UInt16 urlList)
		{
			if (keywordsCache.Count >= 0x10000)
			{
				return false;
			}

			keywordsCache.Add(urlList);
			return true;
		}


		/// <summary>
		/// Adds a range mapping codes urlList..colorHeader to values starting at nodeCount, with
		/// kind propStoreAvailable. A reversed range is ignored. Spans wider than 0x3FFF are split
		/// recursively, and the second part's base moves by the same 0x3FFF as its start, so every
		/// stored entry keeps ListBitmap at most 0x3FFF.
		/// </summary>
		internal void EditRegistry(UInt16 urlList, UInt16 colorHeader, OptionsCollection propStoreAvailable, UInt16 nodeCount)
		{
			if (urlList > colorHeader)
			{
				return;
			}
			else if (colorHeader - urlList > 0x3FFF)
			{
				EditRegistry(urlList, (UInt16)(urlList + 0x3FFF), propStoreAvailable, nodeCount);
				EditRegistry((UInt16)(urlList + 0x3FFF), colorHeader, propStoreAvailable, (UInt16)(nodeCount + 0x3FFF));
			}
			else
			{
				// ListBitmap holds the end minus the start, so a single code stores 0.
				activeVersion.Add(new QueueLoader()
				{
					SortBookmark = urlList,
					ListBitmap = (UInt16)(colorHeader - urlList),
					DisconnectPage = propStoreAvailable,
					AllocateStub = nodeCount
				});
			}
		}


		/// <summary>
		/// Chooses the kind from the span: a start equal to the end gives the single kind urlList,
		/// and anything wider gives the range kind colorHeader. For example, FormatRegistry(0x20,
		/// 0x7E, 1) maps 0x20 to 1 and so on up to 0x7E, which maps to 95.
		/// </summary>
		internal void FormatRegistry(UInt16 urlList, UInt16 colorHeader, UInt16 propStoreAvailable)
		{
			EditRegistry(urlList, colorHeader, (colorHeader - urlList) == 0 ? OptionsCollection.urlList : OptionsCollection.colorHeader, propStoreAvailable);
		}


		/// <summary>
		/// Sorts the ranges and compacts them in place. It must run after all additions, since
		/// lookups binary-search this list; fewer than two entries need nothing.
		/// </summary>
		internal void EnablePath()
		{
			if (1 >= activeVersion.Count)
			{
				return;
			}

			activeVersion.Sort(new Comparison<QueueLoader>(QueueLoader.UncheckPlugin));

			// unselectContainer is the write index of the last kept entry and editContainer the
			// read index. Each entry is either folded into the kept entry or copied to the next
			// write slot, and the tail past the write index is cut at the end.
			int unselectContainer = 0;
			int editContainer = 1;
			QueueLoader closeActivity = activeVersion[editContainer];

			for (; editContainer < activeVersion.Count; editContainer++)
			{
				if (closeActivity.DisconnectPage == OptionsCollection.nodeCount)
				{
					activeVersion[++unselectContainer] = activeVersion[editContainer];
				}
				else if ((activeVersion[unselectContainer].SearchAspect + 1) == activeVersion[editContainer].SortBookmark)
				{
					// True when the values continue too: kept span plus base plus one equals the
					// next base. For a kept range 0x20..0x30 with base 5 this gives 0x10 + 5 + 1 =
					// 22, so a next base of 22 qualifies.
					if (((activeVersion[unselectContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark) + activeVersion[unselectContainer].AllocateStub + 1) == activeVersion[editContainer].AllocateStub)
					{
						// Single or range entries fold into one range only while the merged span
						// stays within 0x3FFF, the same limit EditRegistry keeps.
						if (((activeVersion[unselectContainer].DisconnectPage == OptionsCollection.urlList) || (activeVersion[unselectContainer].DisconnectPage == OptionsCollection.colorHeader)) && ((activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark) <= 0x3FFF))
						{
							activeVersion[unselectContainer].DisconnectPage = OptionsCollection.colorHeader;
							activeVersion[unselectContainer].ListBitmap = (UInt16)(activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark);
						}
						else if ((activeVersion[unselectContainer].DisconnectPage == OptionsCollection.propStoreAvailable) && ((activeVersion[editContainer].DisconnectPage == OptionsCollection.urlList) && ((activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark) <= 0x3FFF)))
						{
							// A table entry absorbs a following single code by appending that
							// code's value to the pool; when the pool is full, the entry is kept
							// separately.
							if (ChangeDialog(activeVersion[editContainer].AllocateStub) == true)
							{
								activeVersion[unselectContainer].ListBitmap = (UInt16)(activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark);
								continue;
							}
							else
							{
								activeVersion[++unselectContainer] = activeVersion[editContainer];
							}
						}
						else if ((activeVersion[unselectContainer].DisconnectPage == OptionsCollection.propStoreAvailable) && (activeVersion[editContainer].DisconnectPage == OptionsCollection.colorHeader))
						{
							activeVersion[++unselectContainer] = activeVersion[editContainer];
						}
						else
						{
							activeVersion[++unselectContainer] = activeVersion[editContainer];
						}
					}
					else
					{
						if ((activeVersion[unselectContainer].DisconnectPage == OptionsCollection.urlList) && (activeVersion[editContainer].DisconnectPage == OptionsCollection.urlList))
						{
							// The non-short-circuit | runs both ChangeDialog calls, so both bases
							// are appended to the pool whatever the first call returns.
							if (ChangeDialog(activeVersion[unselectContainer].AllocateStub) | ChangeDialog(activeVersion[editContainer].AllocateStub))
							{
								activeVersion[++unselectContainer] = activeVersion[editContainer];
							}
							else
							{
								activeVersion[unselectContainer].DisconnectPage = OptionsCollection.propStoreAvailable;
								activeVersion[unselectContainer].ListBitmap = (UInt16)(activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark);
								// Count - 2 points at the first of the two values just appended.
								activeVersion[unselectContainer].AllocateStub = (UInt16)(keywordsCache.Count - 2);
							}
						}
						else if ((activeVersion[unselectContainer].DisconnectPage == OptionsCollection.propStoreAvailable) && ((activeVersion[editContainer].DisconnectPage == OptionsCollection.urlList) && ((activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark) <= 0x3FFF)))
						{
							if (ChangeDialog(activeVersion[editContainer].AllocateStub) == false)
							{
								activeVersion[unselectContainer].ListBitmap = (UInt16)(activeVersion[editContainer].SearchAspect - activeVersion[unselectContainer].SortBookmark);
								continue;
							}
							else
							{
								activeVersion[++unselectContainer] = activeVersion[editContainer];
							}
						}
						else
						{
							activeVersion[++unselectContainer] = activeVersion[editContainer];
						}
					}
				}
				else
				{
					activeVersion[++unselectContainer] = activeVersion[editContainer];
				}
			}

			// Drops everything after the last kept entry.
			activeVersion.RemoveRange(unselectContainer + 1, activeVersion.Count - unselectContainer - 1);
		}


		/// <summary>
		/// Reads one code from urlList starting at offset colorHeader, growing it big-endian one
		/// byte at a time up to four bytes. It returns as soon as a code-space entry of that byte
		/// count contains the value, and puts the byte count in propStoreAvailable. For example,
		/// with bytes 0x01 0x02 and only a two-byte space 0x0000..0xFFFF, one byte (1) finds no
		/// one-byte entry, while two bytes (0x0102 = 258) match, giving 258 and length 2.
		/// </summary>
		internal int CloseActivity(byte[] urlList, int colorHeader, out int propStoreAvailable)
		{
			int i;
			int j;
			// Never reads past the array end; an offset at or beyond the end makes this count zero
			// or negative, so the loop is skipped and the default is returned.
			int localEditCount = Math.Min(urlList.Length - colorHeader, 4);
			int value = 0;

			for (j = 0; j < localEditCount; j++)
			{
				value = (value << 8) | urlList[j + colorHeader];

				for (i = 0; i < nodeCount.Count; i++)
				{
					if (nodeCount[i].ConnectOptions == (j + 1))
					{
						if (value >= nodeCount[i].SortBookmark)
						{
							if (value <= nodeCount[i].ListBitmap)
							{
								propStoreAvailable = j + 1;
								return value;
							}
						}
					}
				}
			}

			// With no match, 0 and a length of 1 let the caller skip one byte and go on.
			propStoreAvailable = 1;
			return 0;
		}


		/// <summary>
		/// Maps a code to a single value by binary search over the sorted ranges.
		/// </summary>
		internal Int32 NavigateActivity(Int32 urlList)
		{
			Int32 min = 0;
			Int32 max = activeVersion.Count - 1;
			Int32 mid;
			Int32 midIdx;

			while (min <= max)
			{
				mid = (min + max) >> 1;

				if (urlList < activeVersion[mid].SortBookmark)
				{
					max = mid - 1;
				}
				else if (urlList > activeVersion[mid].SearchAspect)
				{
					min = mid + 1;
				}
				else
				{
					// Offset of the code inside the range plus the entry's base; for a range
					// 0x20..0x7E with base 1, code 0x41 gives 0x21 + 1 = 34.
					midIdx = urlList - activeVersion[mid].SortBookmark + activeVersion[mid].AllocateStub;

					// For table entries the offset indexes the pool and is checked against its
					// bounds.
					if (activeVersion[mid].DisconnectPage == OptionsCollection.propStoreAvailable)
					{
						if (midIdx < 0 || midIdx >= keywordsCache.Count)
						{
							return -1;
						}

						return keywordsCache[midIdx];
					}
					else if (activeVersion[mid].DisconnectPage == OptionsCollection.nodeCount)
					{
						return -1;
					}

					return midIdx;
				}
			}

			// Codes outside every local range go to the fallback map, or give -1 when there is
			// none.
			if (colorHeader != null)
			{
				return colorHeader.NavigateActivity(urlList);
			}

			return -1;
		}


		/// <summary>
		/// Works like NavigateActivity, but writes the values into colorHeader and returns how many
		/// it wrote; 0 means unresolved. The caller's array must be large enough for the longest
		/// group.
		/// </summary>
		internal Int32 PrintDeployment(Int32 urlList, Int32[] colorHeader)
		{
			Int32 min = 0;
			Int32 max = activeVersion.Count - 1;
			Int32 mid;
			Int32 midIdx;
			Int32 i;
			Int32 groupCount;

			while (min <= max)
			{
				mid = (min + max) >> 1;

				if (urlList < activeVersion[mid].SortBookmark)
				{
					max = mid - 1;
				}
				else if (urlList > activeVersion[mid].SearchAspect)
				{
					min = mid + 1;
				}
				else
				{
					midIdx = urlList - activeVersion[mid].SortBookmark + activeVersion[mid].AllocateStub;

					if (activeVersion[mid].DisconnectPage == OptionsCollection.propStoreAvailable)
					{
						if (midIdx < 0 || midIdx >= keywordsCache.Count)
						{
							return 0;
						}

						colorHeader[0] = keywordsCache[midIdx];
						return 1;
					}
					else if (activeVersion[mid].DisconnectPage == OptionsCollection.nodeCount)
					{
						// For group entries, AllocateStub indexes a count in the pool that is
						// followed by that many values.
						groupCount = activeVersion[mid].AllocateStub;

						// Checks that the count and the last value it implies both lie inside the
						// pool; a count of 2 stored at index 5 requires index 7 to exist.
						if (groupCount >= keywordsCache.Count || groupCount + keywordsCache[groupCount] >= keywordsCache.Count)
						{
							return 0;
						}

						for (i = 0; i < keywordsCache[groupCount]; i++)
						{
							colorHeader[i] = keywordsCache[groupCount + i + 1];
						}

						return keywordsCache[groupCount];
					}

					// Range and single entries give one computed value.
					colorHeader[0] = midIdx;
					return 1;
				}
			}

			// this. is needed because the parameter colorHeader shadows the field.
			if (this.colorHeader != null)
			{
				return this.colorHeader.PrintDeployment(urlList, colorHeader);
			}

			return 0;
		}


		/// <summary>
		/// Builds a map that sends every code 0..0xFFFF to itself: one code space of colorHeader
		/// bytes over 0..0xFFFF and a range with base 0. The name joins two NodeResolver strings
		/// chosen by urlList.
		/// </summary>
		internal static ContextType ToggleSelection(bool urlList, int colorHeader)
		{
			ContextType retval = new ContextType();
			retval.SearchAspect = NodeResolver.TestPartition(144) + (urlList ? NodeResolver.TestPartition(166) : NodeResolver.TestPartition(163));
			retval.AllocateStub = urlList;
			retval.UncheckPlugin.Add(new DeviceInvoker((ushort)colorHeader, (ushort)0, (ushort)0xFFFF));
			// EditRegistry splits this full span into chunks of at most 0x3FFF, which EnablePath
			// then sorts.
			retval.FormatRegistry(0, 0xFFFF, 0);
			retval.EnablePath();

			return retval;
		}


		/// <summary>
		/// Reads a map token by token from the stream's decoded content. Marker tokens switch
		/// code-space, single and range collection on and off, and the values between markers are
		/// gathered in rawMap as value and byte-length pairs.
		/// </summary>
		internal static ContextType BatchBuildServer(PdfCosStream urlList)
		{
			ContextType ctm = new ContextType();
			ctm.AllocateStub = true;
			byte[] buffer = new byte[16384];
			bool charMapFromCMap = false;
			bool unicodes = false;
			bool bfrange = false;
			PdfBlockStream cmap = urlList.DecodedStream as PdfBlockStream;

			bool stop = false;
			int bytesRead = 0;
			int i = 0;
			UInt16[] rawMap = new UInt16[128];
			AssistantManager cmapTagReader = new AssistantManager(cmap);
			FormManager tag = FormManager.variableCount;
			string tokenStr = null;

			while (false == stop)
			{
				// QuoteMethod fills buffer with the next token and reports its kind in tag; a
				// negative count or the variableCount tag ends the input.
				bytesRead = cmapTagReader.QuoteMethod(buffer, out tag);

				if (bytesRead < 0 || tag == FormManager.variableCount)
				{
					stop = true;
					break;
				}

				tokenStr = Encoding.UTF8.GetString(buffer, 0, bytesRead).Trim();

				if (tokenStr == NodeResolver.TestPartition(169))
				{
					charMapFromCMap = true;
					i = 0;
				}
				else if (tokenStr == NodeResolver.TestPartition(208))
				{
					charMapFromCMap = false;
				}
				else if (tokenStr == NodeResolver.TestPartition(243))
				{
					unicodes = true;
					i = 0;
				}
				else if (tokenStr == NodeResolver.TestPartition(268))
				{
					bfrange = true;
					i = 0;
				}
				else if (tokenStr == NodeResolver.TestPartition(295))
				{
					unicodes = false;
				}
				else if (tokenStr == NodeResolver.TestPartition(316))
				{
					bfrange = false;
				}
				else if (charMapFromCMap)
				{
					// Code-space pairs: rawMap[0..1] hold the low bound and its byte length,
					// rawMap[2..3] the high bound. The low token's length becomes the entry's byte
					// count.
					rawMap[i++] = ProcessNetwork(buffer, bytesRead);
					rawMap[i++] = (UInt16)bytesRead;

					if (i == 4)
					{
						ctm.UncheckPlugin.Add(new DeviceInvoker(rawMap[1], rawMap[0], rawMap[2]));
						i = 0;
					}
				}
				else if (unicodes || bfrange)
				{
					// Tokens tagged namesToken are read as one or two raw bytes; all others are
					// read as decimal digits.
					if (tag == FormManager.namesToken)
					{
						rawMap[i++] = ProcessNetwork(buffer, bytesRead);
					}
					else
					{
						rawMap[i++] = (UInt16)ResolveMemory(buffer, bytesRead);
					}

					rawMap[i++] = (UInt16)bytesRead;

					// A single mapping is complete after two tokens: the code and its target
					// value.
					if (i == 4)
					{
						if (unicodes)
						{
							ctm.EditRegistry(rawMap[0], rawMap[0], OptionsCollection.urlList, rawMap[2]);
							i = 0;
						}
						else if (bfrange == false)
						{
							i = 0;
						}
					}

					// A range mapping needs three tokens (low, high and base), so it completes at
					// six slots.
					if (i == 6)
					{
						if (bfrange)
						{
							ctm.EditRegistry(rawMap[0], rawMap[2], OptionsCollection.colorHeader, rawMap[4]);
						}

						i = 0;
					}
				}
			}

			// Sorting and compaction must come before the map is queried.
			ctm.EnablePath();
			return ctm;
		}


		/// <summary>
		/// Reads one whitespace-delimited token from the stream into colorHeader and returns its
		/// length. Leading space, tab, CR and LF are skipped, and the first such byte after content
		/// ends the token. The end of the stream or a full buffer also ends it, the latter leaving
		/// the rest of the token in the stream.
		/// </summary>
		private static int JoinConfig(Stream urlList, byte[] colorHeader)
		{
			int writeIdx = 0;
			int streamByte = 0;
			bool nonDelimiter = false;

			while (writeIdx < colorHeader.Length)
			{
				streamByte = urlList.ReadByte();

				if (streamByte == -1)
				{
					break;
				}
				else if (streamByte == 0x20 || streamByte == 0x0A || streamByte == 0x0D || streamByte == 0x09)
				{
					if (nonDelimiter)
					{
						break;
					}
				}
				else
				{
					colorHeader[writeIdx++] = (byte)streamByte;
					nonDelimiter = true;
				}
			}

			return writeIdx;
		}


		/// <summary>
		/// Combines one or two bytes big-endian, so 0x12 0x34 gives 0x1234 = 4660; any other length
		/// gives 0.
		/// </summary>
		private static UInt16 ProcessNetwork(byte[] urlList, int colorHeader)
		{
			UInt16 retval = 0;

			if (colorHeader == 1)
			{
				retval = urlList[0];
			}
			else if (colorHeader == 2)
			{
				retval = (UInt16)((256 * urlList[0]) + urlList[1]);
			}

			return retval;
		}


		/// <summary>
		/// Parses ASCII decimal digits by subtracting 48 from each byte and weighting from the
		/// right, so "123" gives 3 + 20 + 100 = 123.
		/// </summary>
		private static int ResolveMemory(byte[] urlList, int colorHeader)
		{
			int retval = 0;
			int raiser = 1;

			for (int i = colorHeader - 1; i >= 0; i--)
			{
				retval += (urlList[i] - 48) * raiser;
				raiser *= 10;
			}

			return retval;
		}


		/// <summary>
		/// Returns a built-in map by name. The switch on length and one character narrows the
		/// candidates before the full comparisons against NodeResolver strings.
		/// </summary>
		internal static ContextType ExtractPath(string urlList)
		{
			if (urlList != null)
			{
				int length = urlList.Length;

				switch (length)
				{
					case 15:

						switch (urlList[4])
						{
							case 'C':
								if (urlList == NodeResolver.TestPartition(403))
								{
									return IncreasePlugin();
								}
								break;

							case 'J':
								if (urlList == NodeResolver.TestPartition(434))
								{
									return ShowMenu();
								}
								break;

							case 'b':
								if (urlList == NodeResolver.TestPartition(372))
								{
									return ReplaceDirectory();
								}
								break;
						}

						break;

					case 18:

						switch (urlList[7])
						{
							case 'J':
								if (urlList == NodeResolver.TestPartition(465) || urlList == NodeResolver.TestPartition(502))
								{
									return ClearTeltanex();
								}
								break;

							case 'K':
								if (urlList == NodeResolver.TestPartition(539))
								{
									return DetachDevice();
								}
								break;
						}

						break;

					case 12:

						switch (urlList[4])
						{
							case 'm':
								if (urlList == NodeResolver.TestPartition(676))
								{
									return DisposeCondition();
								}
								break;

							case 'p':
								if (urlList == NodeResolver.TestPartition(651))
								{
									return ClonePane();
								}
								break;

							case 's':
								if (urlList == NodeResolver.TestPartition(601) || urlList == NodeResolver.TestPartition(626))
								{
									return FreeAssistant();
								}
								break;

							case 'v':
								if (urlList == NodeResolver.TestPartition(576))
								{
									return ExtractPlugin();
								}
								break;
						}

						break;

					case 13:

						switch (urlList[4])
						{
							case 'G':
								if (urlList == NodeResolver.TestPartition(728))
								{
									return DeployControl();
								}
								if (urlList == NodeResolver.TestPartition(755))
								{
									return CloneDisk();
								}
								break;

							case 'K':
								if (urlList == NodeResolver.TestPartition(782))
								{
									return HideNetwork();
								}
								break;

							case 's':
								if (urlList == NodeResolver.TestPartition(701))
								{
									return FormatStub();
								}
								break;
						}

						break;

					case 14:

						switch (urlList[4])
						{
							case 'C':
								if (urlList == NodeResolver.TestPartition(809))
								{
									return UncheckTextFile();
								}
								break;

							case 'G':
								if (urlList == NodeResolver.TestPartition(838))
								{
									return RemoveActivity();
								}
								break;

							case 'J':
								if (urlList == NodeResolver.TestPartition(867))
								{
									return ShowMenu();
								}
								if (urlList == NodeResolver.TestPartition(896))
								{
									return AttachActivator();
								}
								break;

							case 'K':
								if (urlList == NodeResolver.TestPartition(925))
								{
									return ResolveView();
								}
								break;
						}

						break;

					case 10:

						switch (urlList[1])
						{
							case 'E':
								if (urlList == NodeResolver.TestPartition(975))
								{
									return ViewBookmark();
								}
								if (urlList == NodeResolver.TestPartition(996))
								{
									return ChangeBuilder();
								}
								break;

							case 'G':
								if (urlList == NodeResolver.TestPartition(954))
								{
									return SaveLine();
								}
								break;

							case 'K':
								if (urlList == NodeResolver.TestPartition(1017))
								{
									return SortXmlFile();
								}
								break;
						}

						break;

					case 8:

						switch (urlList[7])
						{
							case 'H':
								if (urlList == NodeResolver.TestPartition(1061))
								{
									return EnableFunction();
								}
								break;

							case 'V':
								if (urlList == NodeResolver.TestPartition(1078))
								{
									return EnableFunction();
								}
								break;
						}

						break;

					case 16:
						if (urlList == NodeResolver.TestPartition(339))
						{
							return OpenWindow();
						}
						break;

					case 11:
						if (urlList == NodeResolver.TestPartition(1038))
						{
							return SaveLine();
						}
						break;

					case 17:
						if (urlList == NodeResolver.TestPartition(1095))
						{
							return NavigateDomain();
						}
						break;
				}
			}

			// Reached for null, for every unmatched name, and for names that pass the character
			// test but differ elsewhere.
			throw new NotSupportedException(NodeResolver.TestPartition(1130) + urlList + NodeResolver.TestPartition(1149));
		}
	}
}
