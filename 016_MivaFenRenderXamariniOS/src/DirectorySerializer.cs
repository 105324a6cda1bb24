/*
 * Builds and queries a table that maps integer codes to integer values. Instances come from a PDF
 * stream through CloseStub, from ToggleSelection as a span mapping each code to itself, or by name
 * through JoinClient. Mappings go into lastWrapper through BatchBuildCondition or RemoveStub, and
 * SavePackage sorts and merges them; ProcessConfig and SplitSolution binary-search that list, so
 * the factories call SavePackage before returning. Destinations that are not start plus offset are
 * kept in the shared captionCollection pool and found by index. JoinEmulator cuts input bytes into
 * codes using the width ranges in variableToken, and a lookup that finds nothing falls through to
 * the instance in pathToken.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DirectorySerializer
	{
		/// <summary>
		/// Name string exposed through InsertProject; ToggleSelection builds it from two pooled
		/// strings.
		/// </summary>
		private string uriCount;
		/// <summary>
		/// Another instance that ProcessConfig and SplitSolution ask when no entry here covers the
		/// code; null ends the chain.
		/// </summary>
		private DirectorySerializer pathToken;
		private bool filterLength;
		/// <summary>
		/// Code ranges with a byte width. JoinEmulator accepts bytes only when their count equals
		/// an entry's UpdateWindow and their value lies from RebuildBitmap to SplitServer.
		/// </summary>
		private List<RegistryLayout> variableToken;
		/// <summary>
		/// Mapping entries: start code, width stored as end minus start, a kind and a destination.
		/// After SavePackage they are sorted, which the binary searches depend on.
		/// </summary>
		private List<ProcessAttribute> lastWrapper;
		/// <summary>
		/// Pool of values. Table entries index it by DeploySymbol plus offset, and variable entries
		/// read a length item followed by that many values.
		/// </summary>
		private List<ushort> captionCollection;

		/// <summary>
		/// The lists are created here and exposed only through getters, so callers can add to them
		/// but cannot replace them.
		/// </summary>
		internal DirectorySerializer()
		{
			this.variableToken = new List<RegistryLayout>();
			this.lastWrapper = new List<ProcessAttribute>();
			this.captionCollection = new List<ushort>();
		}

		internal string InsertProject
		{
			get { return this.uriCount; }
			set { this.uriCount = value; }
		}

		internal DirectorySerializer DeploySymbol
		{
			get { return this.pathToken; }
			set { this.pathToken = value; }
		}

		internal bool FindToolbox
		{
			get { return this.filterLength; }
			set { this.filterLength = value; }
		}

		internal List<RegistryLayout> SplitDatabase
		{
			get { return this.variableToken; }
		}

		internal List<ProcessAttribute> FindPath
		{
			get { return this.lastWrapper; }
		}

		internal List<ushort> RegisterDatabase
		{
			get { return this.captionCollection; }
		}

		/// <summary>
		/// Appends to the pool unless it already holds 65536 items, so every index into it fits the
		/// ushort DeploySymbol. A false result means nothing was stored, and callers then keep
		/// entries apart instead of merging them.
		/// </summary>
		private bool ExitFunction(ushort uriCount)
		{
			if (this.captionCollection.Count >= 1 << 16)
			{
				return false;
			}

			this.captionCollection.Add(uriCount);

			return true;
		}

		/// <summary>
		/// Adds a mapping for codes uriCount..pathToken that starts at destination variableToken; a
		/// reversed range is dropped. Spans wider than 16383 are split recursively, each remainder
		/// moving both start and destination forward by 16383. Example: 0..40000 with destination 0
		/// gives a piece starting at 0 and a remainder starting at 16383 with destination 16383,
		/// which is split again.
		/// </summary>
		internal void BatchBuildCondition(ushort uriCount, ushort pathToken, TreeNodeConverter filterLength, ushort variableToken)
		{
			if (uriCount > pathToken)
			{
				return;
			}

			if (pathToken - uriCount > 16383)
			{
				this.BatchBuildCondition(uriCount, (ushort)(uriCount + 16383), filterLength, variableToken);
				this.BatchBuildCondition((ushort)(uriCount + 16383), pathToken, filterLength, (ushort)(variableToken + 16383));
			}
			else
			{
				ProcessAttribute tree = new ProcessAttribute();

				tree.RebuildBitmap = uriCount;
				// Width is stored as end minus start, so a single code has SplitServer 0.
				tree.SplitServer = (ushort)(pathToken - uriCount);
				tree.InsertProject = filterLength;
				tree.DeploySymbol = variableToken;

				this.lastWrapper.Add(tree);
			}
		}

		/// <summary>
		/// The kind comes from the width: TreeNodeConverter.uriCount when start equals end,
		/// TreeNodeConverter.pathToken otherwise.
		/// </summary>
		internal void RemoveStub(ushort uriCount, ushort pathToken, ushort filterLength)
		{
			this.BatchBuildCondition(
				uriCount,
				pathToken,
				(pathToken - uriCount) == 0 ? TreeNodeConverter.uriCount : TreeNodeConverter.pathToken,
				filterLength
				);
		}

		internal void SavePackage()
		{
			if (this.lastWrapper.Count <= 1)
			{
				return;
			}

			// Entries are sorted with ProcessAttribute.FindToolbox so that adjacent entries can be
			// merged below. index marks the last kept entry, and each entry at i is either folded
			// into it or copied to ++index. The slots past index are removed at the end.
			this.lastWrapper.Sort(ProcessAttribute.FindToolbox);

			int index = 0;

			int i = 1;
			// node is read at i = 1 and refreshed as i advances, so the first test always looks
			// at the current entry's InsertProject. If there is only one entry, the early
			// return above avoids the index being out of range.
			ProcessAttribute node = this.lastWrapper[i];

			while (i < this.lastWrapper.Count)
			{
				node = this.lastWrapper[i];

				// Entries of kind variableToken are never merged; they are copied forward
				// unchanged.
				if (node.InsertProject == TreeNodeConverter.variableToken)
				{
					this.lastWrapper[++index] = this.lastWrapper[i];
				}
				else if (this.lastWrapper[index].CheckQueue + 1 == this.lastWrapper[i].RebuildBitmap)
				{
					//
					// continuous
					//
					if (this.lastWrapper[index].CheckQueue - this.lastWrapper[index].RebuildBitmap + this.lastWrapper[index].DeploySymbol + 1 == this.lastWrapper[i].DeploySymbol)
					{
						// Destinations must continue too. With a kept entry 10..12 at destination
						// 100, the next entry must start at 13 with destination 12 - 10 + 100 + 1
						// = 103. A kept single or span entry then becomes a span, as long as its
						// width stays within 16383.
						if (((this.lastWrapper[index].InsertProject == TreeNodeConverter.uriCount) || (this.lastWrapper[index].InsertProject == TreeNodeConverter.pathToken)) && ((this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap) <= 16383))
						{
							this.lastWrapper[index].InsertProject = TreeNodeConverter.pathToken;
							this.lastWrapper[index].SplitServer = (ushort)(this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap);
						}
						else if ((this.lastWrapper[index].InsertProject == TreeNodeConverter.filterLength) && (this.lastWrapper[i].InsertProject == TreeNodeConverter.uriCount) && ((this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap) <= 16383))
						{
							// A table entry followed by a single code grows by pushing that code's
							// destination onto the pool.
							if (this.ExitFunction(this.lastWrapper[i].DeploySymbol))
							{
								this.lastWrapper[index].SplitServer = (ushort)(this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap);
							}
							else
							{
								this.lastWrapper[++index] = this.lastWrapper[i];
							}
						}
						else if ((this.lastWrapper[index].InsertProject == TreeNodeConverter.filterLength) && (this.lastWrapper[i].InsertProject == TreeNodeConverter.pathToken))
						{
							this.lastWrapper[++index] = this.lastWrapper[i];
						}
						else
						{
							this.lastWrapper[++index] = this.lastWrapper[i];
						}
					}
					//
					// different DeploySymbols
					//
					else
					{
						// Two adjacent single codes with unrelated destinations, for example 5 to
						// 40 and 6 to 90, become one table entry. Both values are appended and
						// DeploySymbol points at the first, Count - 2, so code 6 later reads
						// pool[DeploySymbol + 1] = 90.
						if ((this.lastWrapper[index].InsertProject == TreeNodeConverter.uriCount) && (this.lastWrapper[i].InsertProject == TreeNodeConverter.uriCount))
						{
							bool firstAdded = this.ExitFunction(this.lastWrapper[index].DeploySymbol);
							bool secondAdded = this.ExitFunction(this.lastWrapper[i].DeploySymbol);

							// This branch is entered only when both appends returned true. If
							// either append failed, the two entries are kept apart.
							if (firstAdded && secondAdded)
							{
								this.lastWrapper[index].InsertProject = TreeNodeConverter.filterLength;
								this.lastWrapper[index].SplitServer = (ushort)(this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap);
								this.lastWrapper[index].DeploySymbol = (ushort)(this.captionCollection.Count - 2);
							}
							else
							{
								this.lastWrapper[++index] = this.lastWrapper[i];
							}
						}
						else if (((this.lastWrapper[index].InsertProject == TreeNodeConverter.filterLength) && (this.lastWrapper[i].InsertProject == TreeNodeConverter.uriCount)) && ((this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap) <= 16383))
						{
							// This branch widens the span only when the append succeeds, the
							// same as the test above.
							if (this.ExitFunction(this.lastWrapper[i].DeploySymbol))
							{
								this.lastWrapper[index].SplitServer = (ushort)(this.lastWrapper[i].CheckQueue - this.lastWrapper[index].RebuildBitmap);
							}
							else
							{
								this.lastWrapper[++index] = this.lastWrapper[i];
							}
						}
						else
						{
							this.lastWrapper[++index] = this.lastWrapper[i];
						}
					}
				}
				else
				{
					this.lastWrapper[++index] = this.lastWrapper[i];
				}

				i++;
			}

			// Removes the slots past index, whose entries were either copied forward or merged
			// into a kept one.
			this.lastWrapper.RemoveRange(index + 1, this.lastWrapper.Count - index - 1);
		}

		/// <summary>
		/// Reads up to four bytes from offset pathToken into a big-endian value and, after each
		/// byte, checks the ranges of that exact width. It returns the first match and its byte
		/// count in filterLength. Example: bytes 01 23 with a two-byte range 0000..FFFF give 0x0123
		/// and length 2, unless a one-byte range holds 0x01 first. With no match, or an offset at
		/// or past the end, it returns 0 and length 1.
		/// </summary>
		internal int JoinEmulator(byte[] uriCount, int pathToken, out int filterLength)
		{
			int value = 0;

			for (int i = 0; i < System.Math.Min(uriCount.Length - pathToken, 4); i++)
			{
				value = (value << 8) | uriCount[i + pathToken];

				for (int elementIndex = 0; elementIndex < this.variableToken.Count; elementIndex++)
				{
					if (this.variableToken[elementIndex].UpdateWindow == (i + 1))
					{
						if ((value >= this.variableToken[elementIndex].RebuildBitmap) && (value <= this.variableToken[elementIndex].SplitServer))
						{
							filterLength = (i + 1);
							return value;
						}
					}
				}
			}

			filterLength = 1;
			return 0;
		}

		/// <summary>
		/// Binary search for the entry whose start..CheckQueue holds the code. Example: an entry
		/// starting at 0x20 with destination 3 maps 0x25 to 3 + 5 = 8. A table entry returns the
		/// pool item at that position, or -1 when the position is outside the pool. A variable
		/// entry returns -1 because it has no single value. A miss goes to pathToken, else -1.
		/// </summary>
		internal int ProcessConfig(int uriCount)
		{
			int counter = 0;
			int upperIndex = this.lastWrapper.Count - 1;

			while (counter <= upperIndex)
			{
				// counter and upperIndex are list indexes, so their sum stays well inside int
				// before the shift halves it.
				int currIndex = (counter + upperIndex) >> 1;

				if (uriCount < this.lastWrapper[currIndex].RebuildBitmap)
				{
					upperIndex = currIndex - 1;
				}
				else if (uriCount > this.lastWrapper[currIndex].CheckQueue)
				{
					counter = currIndex + 1;
				}
				else
				{
					int offset = uriCount - this.lastWrapper[currIndex].RebuildBitmap;
					int pos = this.lastWrapper[currIndex].DeploySymbol + offset;

					if (this.lastWrapper[currIndex].InsertProject == TreeNodeConverter.filterLength)
					{
						if ((pos < 0) || (pos >= this.captionCollection.Count))
						{
							return -1;
						}

						return this.captionCollection[pos];
					}
					else if (this.lastWrapper[currIndex].InsertProject == TreeNodeConverter.variableToken)
					{
						return -1;
					}

					return pos;
				}
			}

			if (this.pathToken != null)
			{
				return this.pathToken.ProcessConfig(uriCount);
			}

			return -1;
		}

		/// <summary>
		/// Same search as ProcessConfig, but it writes results into pathToken and returns how many
		/// it wrote. It returns 0 on a miss, a bad pool position or an array too small. A variable
		/// entry reads the pool at DeploySymbol: the first item is a length n and the next n items
		/// are copied out.
		/// </summary>
		internal int SplitSolution(int uriCount, int[] pathToken)
		{
			int counter = 0;
			int upperIndex = this.lastWrapper.Count - 1;

			while (counter <= upperIndex)
			{
				int currIndex = (counter + upperIndex) >> 1;

				if (uriCount < this.lastWrapper[currIndex].RebuildBitmap)
				{
					upperIndex = currIndex - 1;
				}
				else if (uriCount > this.lastWrapper[currIndex].CheckQueue)
				{
					counter = currIndex + 1;
				}
				else
				{
					int offset = uriCount - this.lastWrapper[currIndex].RebuildBitmap;
					int pos = this.lastWrapper[currIndex].DeploySymbol + offset;

					if (this.lastWrapper[currIndex].InsertProject == TreeNodeConverter.filterLength)
					{
						if ((pos < 0) || (pos >= this.captionCollection.Count) || (pathToken.Length < 1))
						{
							return 0;
						}

						pathToken[0] = this.captionCollection[pos];

						return 1;
					}
					else if (this.lastWrapper[currIndex].InsertProject == TreeNodeConverter.variableToken)
					{
						int i;
						int num = this.lastWrapper[currIndex].DeploySymbol;

						if (num >= this.captionCollection.Count)
						{
							return 0;
						}

						int length = this.captionCollection[num];

						// The run's last item sits at num + length, so that index must be below
						// the pool count.
						if ((num + length >= this.captionCollection.Count) || (length > pathToken.Length))
						{
							return 0;
						}

						for (i = 0; i < length; i++)
						{
							pathToken[i] = this.captionCollection[num + i + 1];
						}

						// The length item, equal to the number of values just copied.
						return this.captionCollection[num];
					}

					if (pathToken.Length < 1)
					{
						return 0;
					}

					pathToken[0] = pos;

					return 1;
				}
			}

			if (this.pathToken != null)
			{
				return this.pathToken.SplitSolution(uriCount, pathToken);
			}

			return 0;
		}

		/// <summary>
		/// Builds an instance with one code range 0..65535 whose byte width is pathToken, and maps
		/// every code to itself. RegistryLayout takes the width first, as CloseStub passes a
		/// token's byte count there. The flag is stored in FindToolbox and also picks which pooled
		/// string is appended to the name.
		/// </summary>
		internal static DirectorySerializer ToggleSelection(bool uriCount, int pathToken)
		{
			DirectorySerializer textTable = new DirectorySerializer();
			textTable.InsertProject = ContextInvoker.GeneratePackage(144) + (uriCount ? ContextInvoker.GeneratePackage(166) : ContextInvoker.GeneratePackage(163));
			textTable.FindToolbox = uriCount;

			textTable.SplitDatabase.Add(new RegistryLayout((ushort)pathToken, 0, 65535));
			// Destination 0 over 0..65535 goes through BatchBuildCondition, which splits it into
			// pieces no wider than 16383; SavePackage then sorts them.
			textTable.RemoveStub(0, 65535, 0);
			textTable.SavePackage();

			return textTable;
		}

		/// <summary>
		/// Reads tokens from the decoded stream until the reader returns a negative count or the
		/// end token kind. Marker tokens switch three modes on and off and reset the slot counter.
		/// Each data token fills two slots, its value and its byte count: two tokens make a code
		/// range or a single mapping, and three tokens make a span mapping.
		/// </summary>
		internal static DirectorySerializer CloseStub(MivaFen.Core.Cos.PdfCosStream stream)
		{
			DirectorySerializer codePage = new DirectorySerializer();
			codePage.FindToolbox = true;

			byte[] buffer = new byte[16384];

			bool inputLock = false;
			bool fieldLock = false;
			bool vertLock = false;
			ushort[] nodeCollection = new ushort[128];
			int nodeCounter = 0;

			MivaFen.Core.PdfBlockStream stream2 = stream.DecodedStream as MivaFen.Core.PdfBlockStream;

			bool hasNext = false;
			int count = 0;
			RegistryDictionary dataMatrix = new RegistryDictionary(stream2);
			XmlFileTable tokenCode = XmlFileTable.reasonMap;

			while (!hasNext)
			{
				count = dataMatrix.SplitDatabase(buffer, out tokenCode);

				if ((count < 0) || (tokenCode == XmlFileTable.reasonMap))
				{
					hasNext = true;
					break;
				}

				string data = System.Text.Encoding.UTF8.GetString(buffer, 0, count).Trim();

				if (data == ContextInvoker.GeneratePackage(169))
				{
					vertLock = true;
					nodeCounter = 0;
				}
				else if (data == ContextInvoker.GeneratePackage(208))
					vertLock = false;
				else if (data == ContextInvoker.GeneratePackage(243))
				{
					inputLock = true;
					nodeCounter = 0;
				}
				else if (data == ContextInvoker.GeneratePackage(268))
				{
					fieldLock = true;
					nodeCounter = 0;
				}
				else if (data == ContextInvoker.GeneratePackage(295))
					inputLock = false;
				else if (data == ContextInvoker.GeneratePackage(316))
					fieldLock = false;
				else if (vertLock)
				{
					// Range tokens are read as raw bytes. Slots 0 and 2 hold the low and high
					// values, and slot 1 holds the low token's byte count, which becomes the range
					// width.
					nodeCollection[nodeCounter++] = SelectWindow(buffer, count);
					nodeCollection[nodeCounter++] = (ushort)count;
					if (nodeCounter == 4)
					{
						codePage.SplitDatabase.Add(new RegistryLayout(nodeCollection[1], nodeCollection[0], nodeCollection[2]));
						nodeCounter = 0;
					}
				}
				else if (inputLock || fieldLock)
				{
					// Tokens of kind dataCollection are raw bytes; other tokens are parsed as
					// decimal digits.
					if (tokenCode == XmlFileTable.dataCollection)
					{
						nodeCollection[nodeCounter++] = SelectWindow(buffer, count);

					}
					else
					{
						nodeCollection[nodeCounter++] = (ushort)UpdatePage(buffer, count);
					}

					nodeCollection[nodeCounter++] = (ushort)count;

					if (nodeCounter == 4)
					{
						if (inputLock)
						{
							// Single mode: the code in slot 0 maps to the destination in slot 2.
							codePage.BatchBuildCondition(nodeCollection[0], nodeCollection[0], TreeNodeConverter.uriCount, nodeCollection[2]);
							nodeCounter = 0;
						}
						else if (!fieldLock)
						{
							nodeCounter = 0;
						}
					}

					// Span mode waits for a third token: codes from slot 0 through slot 2 map
					// starting at the value in slot 4.
					if (nodeCounter == 6)
					{
						if (fieldLock)
						{
							codePage.BatchBuildCondition(nodeCollection[0], nodeCollection[2], TreeNodeConverter.pathToken, nodeCollection[4]);
						}

						nodeCounter = 0;
					}
				}
			}

			// Sorts and merges the collected entries, which the binary searches need.
			codePage.SavePackage();

			return codePage;
		}

		/// <summary>
		/// Reads one token from the stream. It skips leading space, tab, CR and LF, then stops at
		/// the next such byte, at the end of the stream or when the buffer is full. Returns the
		/// bytes stored, which is 0 if only whitespace was left.
		/// </summary>
		private static int NavigateMemory(Stream stream, byte[] buffer)
		{
			int i = 0;
			int b = 0;
			bool started = false;

			while (i < buffer.Length)
			{
				b = stream.ReadByte();

				if (b == -1)
				{
					break;
				}

				if ((b == 0x20) || (b == 0xA) || (b == 0xD) || (b == 0x9))
				{
					if (started)
					{
						break;
					}
				}
				else
				{
					buffer[i++] = (byte)b;
					started = true;
				}
			}

			return i;
		}

		/// <summary>
		/// One byte gives its value and two bytes give a big-endian value, e.g. 12 34 gives 0x1234
		/// = 4660; any other count gives 0.
		/// </summary>
		private static ushort SelectWindow(byte[] buffer, int count)
		{
			ushort id = 0;

			if (count == 1)
			{
				id = buffer[0];
			}
			else if (count == 2)
			{
				id = (ushort)((256 * buffer[0]) + buffer[1]);
			}

			return id;
		}

		/// <summary>
		/// Parses ASCII digits as a decimal number, from the last byte backwards with a place value
		/// that grows tenfold: "157" gives 7 + 50 + 100 = 157.
		/// </summary>
		private static int UpdatePage(byte[] buffer, int count)
		{
			int id = 0;
			int multiplicator = 1;

			for (int i = count - 1; i >= 0; i--)
			{
				id += (buffer[i] - 48) * multiplicator;
				multiplicator *= 10;
			}

			return id;
		}

		/// <summary>
		/// Returns a prepared instance by name. The switch uses a hash from
		/// NodeLoader.SelectControl, and each case still compares the full string, so another name
		/// with the same hash is not accepted. Several names lead to the same factory. An unknown
		/// name throws NotSupportedException.
		/// </summary>
		internal static DirectorySerializer JoinClient(string uriCount)
		{
			switch (NodeLoader.SelectControl(uriCount))
			{
				case 4263314825:
					if (uriCount == ContextInvoker.GeneratePackage(339))
					{
						return ChangeComponent();
					}
					break;

				case 1582044006:
					if (uriCount == ContextInvoker.GeneratePackage(372))
					{
						return LoadSolution();
					}
					break;

				case 2486247263:
					if (uriCount == ContextInvoker.GeneratePackage(403))
					{
						return IncreaseToolbox();
					}
					break;

				case 2853211756:
					if (uriCount == ContextInvoker.GeneratePackage(440))
					{
						return IncreaseToolbox();
					}
					break;

				case 2044433993:
					if (uriCount == ContextInvoker.GeneratePackage(477))
					{
						return ReplaceXmlFile();
					}
					break;

				case 670269791:
					if (uriCount == ContextInvoker.GeneratePackage(514))
					{
						return ReduceSymbol();
					}
					break;

				case 727162453:
					if (uriCount == ContextInvoker.GeneratePackage(539))
					{
						return CloneTextFile();
					}
					break;

				case 492275787:
					if (uriCount == ContextInvoker.GeneratePackage(564))
					{
						return CloneTextFile();
					}
					break;

				case 1666120111:
					if (uriCount == ContextInvoker.GeneratePackage(589))
					{
						return CleanMemory();
					}
					break;

				case 4276642653:
					if (uriCount == ContextInvoker.GeneratePackage(616))
					{
						return InsertNode();
					}
					break;

				case 2578414776:
					if (uriCount == ContextInvoker.GeneratePackage(645))
					{
						return DisconnectTreeNode();
					}
					break;

				case 3515917100:
					if (uriCount == ContextInvoker.GeneratePackage(676))
					{
						return FindStream();
					}
					break;

				case 3885024718:
					if (uriCount == ContextInvoker.GeneratePackage(703))
					{
						return GenerateToolbox();
					}
					break;

				case 665989503:
					if (uriCount == ContextInvoker.GeneratePackage(730))
					{
						return DisconnectStream();
					}
					break;

				case 2616882323:
					if (uriCount == ContextInvoker.GeneratePackage(759))
					{
						return BatchBuildTemplate();
					}
					break;

				case 2331790659:
					if (uriCount == ContextInvoker.GeneratePackage(780))
					{
						return BatchBuildTemplate();
					}
					break;

				case 858053874:
					if (uriCount == ContextInvoker.GeneratePackage(803))
					{
						return DetachComponent();
					}
					break;

				case 1160051016:
					if (uriCount == ContextInvoker.GeneratePackage(820))
					{
						return DetachComponent();
					}
					break;

				case 3000590789:
					if (uriCount == ContextInvoker.GeneratePackage(837))
					{
						return LoadGroup();
					}
					break;

				case 812699211:
					if (uriCount == ContextInvoker.GeneratePackage(866))
					{
						return FindOptions();
					}
					break;

				case 447284496:
					if (uriCount == ContextInvoker.GeneratePackage(901))
					{
						return LoadGroup();
					}
					break;

				case 1841403943:
					if (uriCount == ContextInvoker.GeneratePackage(932))
					{
						return DisablePath();
					}
					break;

				case 1142403802:
					if (uriCount == ContextInvoker.GeneratePackage(957))
					{
						return SortStub();
					}
					break;

				case 927157739:
					if (uriCount == ContextInvoker.GeneratePackage(978))
					{
						return ExitToolbox();
					}
					break;

				case 100171260:
					if (uriCount == ContextInvoker.GeneratePackage(1003))
					{
						return SplitQueue();
					}
					break;

				case 3667469633:
					if (uriCount == ContextInvoker.GeneratePackage(1032))
					{
						return GenerateCondition();
					}
					break;
			}

			throw new NotSupportedException();
		}
	}
}
