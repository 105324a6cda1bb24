/*
 * Maps byte sequences to numeric codes in the manner of a PDF CMap. Code-space ranges decide how
 * many bytes form one code. A sorted list of range records then turns each code into a value,
 * falling back to a parent map when no record matches. Maps are built from a parsed CMap stream,
 * as an identity map, or by name from a table of predefined encodings. Builders add records with
 * ResolveBitmap or SplitActivity and must then call GenerateSelection, because the binary searches
 * in ChangeTeltanex and OrderDockingPane depend on the order it produces.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Uwp
{
	internal partial class TemplateTree
	{
		private string name;
		/// <summary>
		/// Map consulted when no local record covers a code; both lookups recurse up this chain.
		/// </summary>
		private TemplateTree parent;
		private bool horizontal;
		/// <summary>
		/// Code-space ranges scanned by HideEmulator to decide how many bytes make up one code.
		/// </summary>
		private List<OutlineTable> codeSpaceRanges;
		/// <summary>
		/// Mapping records; GenerateSelection sorts and compacts them, which the binary searches
		/// require.
		/// </summary>
		private List<DomainService> ranges;
		/// <summary>
		/// Values for wrapperMap records, addressed as the record's CloseServer plus the code's
		/// offset within the record. OrderDockingPane also reads count-prefixed lists from here for
		/// variableSet records.
		/// </summary>
		private List<ushort> indexes;

		internal TemplateTree()
		{
			this.codeSpaceRanges = new List<OutlineTable>();
			this.ranges = new List<DomainService>();
			this.indexes = new List<ushort>();
		}

		internal string OrderStore
		{
			get { return this.name; }
			set { this.name = value; }
		}


		internal TemplateTree ClosePage
		{
			get { return this.parent; }
			set { this.parent = value; }
		}

		internal bool CloseServer
		{
			get { return this.horizontal; }
			set { this.horizontal = value; }
		}

		internal List<OutlineTable> ReplaceTreeNode
		{
			get { return this.codeSpaceRanges; }
		}

		internal List<DomainService> DisconnectStream
		{
			get { return this.ranges; }
		}


		internal List<ushort> DisconnectDatabase
		{
			get { return this.indexes; }
		}

		/// <summary>
		/// Appends one value unless the list already holds 65536 entries, so every position fits
		/// the ushort start field of a record. When this returns false, callers keep the records
		/// separate instead of merging.
		/// </summary>
		private bool AddIndex(ushort index)
		{
			// 16 bit.
			if (this.indexes.Count >= 65536)
				return false;

			this.indexes.Add(index);

			return true;
		}

		/// <summary>
		/// Adds one record mapping codes first..last to values starting at start, and ignores a
		/// reversed range. ConnectProject stores the span, so first 100 and last 200 give ShowPage
		/// 100 and ConnectProject 100.
		/// </summary>
		internal void ResolveBitmap(ushort first, ushort last, MethodCollection type, ushort start)
		{
			if (first > last)
				return;

			// 14 bit.
			if ((last - first) > 16383)
			{
				// Spans wider than 16383 are split recursively, with the second part's first code
				// and start value both advanced by 16383.
				this.ResolveBitmap(first, (ushort)(first + 16383), type, start);
				this.ResolveBitmap((ushort)(first + 16383), last, type, (ushort)(start + 16383));
				return;
			}

			DomainService dbsrt = new DomainService();
			dbsrt.ShowPage = first;
			dbsrt.ConnectProject = (ushort)(last - first);
			dbsrt.ClosePage = type;
			dbsrt.CloseServer = start;

			this.ranges.Add(dbsrt);
		}

		/// <summary>
		/// Picks the record kind from the span: a single code (first equals last) becomes rootPath
		/// and anything wider becomes activeTimer.
		/// </summary>
		internal void SplitActivity(ushort first, ushort last, ushort start)
		{
			this.ResolveBitmap(first, last, (last - first != 0) ? MethodCollection.activeTimer : MethodCollection.rootPath, start);
		}

		/// <summary>
		/// Sorts the records and merges neighbours whose codes are adjacent, compacting the list in
		/// place. Empty and single-record lists are left as they are.
		/// </summary>
		internal void GenerateSelection()
		{
			if (this.ranges.Count <= 1)
				return;

			// Adjacency is only checked against the last kept record, so the records must be in
			// code order first.
			this.ranges.Sort(DomainService.ReplaceTreeNode);

			// newsize is the slot of the last kept record and starts on the first one. i walks the
			// rest, and each branch either widens ranges[newsize] or copies ranges[i] into the
			// next slot, so the list never grows.
			int newsize = 0;
			int i = 1;
			DomainService dbsrt = this.ranges[i];
			while (i < this.ranges.Count)
			{
				// If blank then continue.
				if (this.ranges[i].ClosePage == MethodCollection.variableSet)
				{
					this.ranges[++newsize] = this.ranges[i];
					++i;
					continue;
				}

				// Check for continuity.
				if (this.ranges[newsize].OrderStore + 1 != this.ranges[i].ShowPage)
				{
					this.ranges[++newsize] = this.ranges[i];
					++i;
					continue;
				}

				// Check for the same continuity.
				if (((this.ranges[newsize].OrderStore - this.ranges[newsize].ShowPage + this.ranges[newsize].CloseServer + 1) ==
					this.ranges[i].CloseServer))
				{
					// Optimizes "D8 26 D8 27 DC 75".
					if ((this.ranges[newsize].ClosePage == MethodCollection.rootPath) ||
						(this.ranges[newsize].ClosePage == MethodCollection.activeTimer))
					{
						// Can fit.
						if ((this.ranges[i].OrderStore - this.ranges[newsize].ShowPage) <= 16383)
						{
							// Change to D9.
							this.ranges[newsize].ClosePage = MethodCollection.activeTimer;
							// New value is last estimate.
							this.ranges[newsize].ConnectProject = (ushort)(this.ranges[i].OrderStore - this.ranges[newsize].ShowPage);
							// Both codes and values run on here. For example, kept 10..12 starting
							// at 100 and next 13..15 starting at 103 (12 - 10 + 100 + 1 = 103)
							// become one activeTimer record 10..15 with ConnectProject 5.
							++i;
							continue;
						}
					}

					// Check if previous is NXS.
					if (this.ranges[newsize].ClosePage == MethodCollection.wrapperMap)
					{
						// Check if current is normal.
						if (this.ranges[i].ClosePage == MethodCollection.rootPath)
						{
							// Can fit.
							if ((this.ranges[i].OrderStore - this.ranges[newsize].ShowPage) <= 16383)
							{
								// Add index.
								if (this.AddIndex(this.ranges[i].CloseServer) == true)
								{
									// New value is last estimate.
									this.ranges[newsize].ConnectProject = (ushort)(this.ranges[i].OrderStore - this.ranges[newsize].ShowPage);
									// The wrapperMap record grows by one code only after that
									// code's value is appended, which keeps code offsets and list
									// positions in step.
									++i;
									continue;
								}
								else
								{
									// Copy next record.
									this.ranges[++newsize] = this.ranges[i];
									++i;
									continue;
								}
							}
						}
					}

					// Check if previous is NXS.
					if (this.ranges[newsize].ClosePage ==
						MethodCollection.wrapperMap)
					{
						// Check if current is direct.
						if (this.ranges[i].ClosePage == MethodCollection.activeTimer)
						{
							// Copy next record.
							this.ranges[++newsize] = this.ranges[i];
							++i;
							continue;
						}
					}

					// Continuous records that fit none of the merges above stay separate.
					this.ranges[++newsize] = this.ranges[i];
					++i;
					continue;
				}

				// Optimize "D8 26 D8 27".
				if (this.ranges[newsize].ClosePage == MethodCollection.rootPath)
				{
					if (this.ranges[i].ClosePage == MethodCollection.rootPath)
					{
						if ((this.AddIndex(this.ranges[newsize].CloseServer) &&
							this.AddIndex(this.ranges[i].CloseServer)) == true)
						{
							// Change to "D9".
							this.ranges[newsize].ClosePage = MethodCollection.wrapperMap;
							// New value is last estimate.
							this.ranges[newsize].ConnectProject = (ushort)(this.ranges[i].OrderStore - this.ranges[newsize].ShowPage);
							// Move to last index.
							this.ranges[newsize].CloseServer = (ushort)(this.indexes.Count - 2);

							// Two adjacent single codes with unrelated values become one
							// wrapperMap record whose start points at the first of the two values
							// just appended. For example, codes 5 and 6 mapping to 40 and 90
							// append 40 and 90 and set the start to the position of 40.
							++i;
							continue;
						}
						else
						{
							// Copy next record.
							this.ranges[++newsize] = this.ranges[i];
							++i;
							continue;
						}
					}
				}

				// Check if previous is NXS.
				if (this.ranges[newsize].ClosePage ==
					MethodCollection.wrapperMap)
				{
					// Check if current is normal.
					if (this.ranges[i].ClosePage == MethodCollection.rootPath)
					{
						// Can fit.
						if ((this.ranges[i].OrderStore - this.ranges[newsize].ShowPage) <= 16383)
						{
							// Add index.
							if (this.AddIndex(this.ranges[i].CloseServer) == true)
							{
								// New value is last estimate.
								this.ranges[newsize].ConnectProject = (ushort)(this.ranges[i].OrderStore - this.ranges[newsize].ShowPage);
								// Same widening as in the continuous case: the single code's value
								// is appended and the wrapperMap record is extended over it.
								++i;
								continue;
							}
							else
							{
								// Copy next record.
								this.ranges[++newsize] = this.ranges[i];
								++i;
								continue;
							}
						}
					}
				}

				this.ranges[++newsize] = this.ranges[i];
				++i;
				continue;
			}
			// Drops the tail beyond newsize, whose records have already been copied forward or
			// merged.
			this.ranges.RemoveRange(newsize + 1, this.ranges.Count - newsize - 1);
		}

		/// <summary>
		/// Reads a big-endian code of one to four bytes starting at offset, trying each prefix
		/// length in turn. It returns the first value that lies inside a code-space range declared
		/// for that byte count, and length reports the bytes used. For example, bytes 0x81 0x40
		/// against a two-byte range 0x8140..0x9FFC fail at one byte and match 0x8140 at two. With
		/// no match, 0 is returned and length is 1, so callers always advance.
		/// </summary>
		internal int HideEmulator(byte[] data, int offset, out int length)
		{
			int i;
			int j;
			int code = 0;
			// Never reads past the end of data, so a code cut short at the end falls through to
			// the one-byte default.
			int maximum = Math.Min(data.Length - offset, 4);
			for (j = 0; j < maximum; j++)
			{
				// Found bit length to decode index.
				code = (int)(code << 8) | data[j + offset];
				for (i = 0; i < this.codeSpaceRanges.Count; i++)
				{
					if (this.codeSpaceRanges[i].FormatProject == j + 1)
					{
						if (code >= this.codeSpaceRanges[i].ShowPage)
						{
							if (code <= this.codeSpaceRanges[i].ConnectProject)
							{
								length = j + 1;
								return code;
							}
						}
					}
				}
			}

			length = 1;
			return 0;
		}

		/// <summary>
		/// Binary search for the record covering code; the result is the code's offset in the
		/// record plus the record's start value, e.g. code 12 in record 10..15 starting at 100
		/// gives 102. wrapperMap records return the shared-list entry at that position instead, and
		/// variableSet records return -1. A miss is retried in the parent, or gives -1 when there
		/// is none.
		/// </summary>
		internal int ChangeTeltanex(int code)
		{
			int c;
			int upperBound = 0;
			int lowerBound = this.ranges.Count - 1;
			while (upperBound <= lowerBound)
			{
				int middle = (upperBound + lowerBound) >> 1;
				if (code < this.ranges[middle].ShowPage) lowerBound = middle - 1;
				else if (code > this.ranges[middle].OrderStore) upperBound = middle + 1;
				else
				{
					c = code - this.ranges[middle].ShowPage + this.ranges[middle].CloseServer;
					if (this.ranges[middle].ClosePage == MethodCollection.wrapperMap) return this.indexes[c];
					else
						if (this.ranges[middle].ClosePage == MethodCollection.variableSet) return -1;
						else return c;
				}
			}

			if (this.parent != null)
				return this.parent.ChangeTeltanex(code);

			return -1;
		}

		/// <summary>
		/// Same search as ChangeTeltanex, but writes the mapped values into result and returns how
		/// many were written, or 0 when neither this map nor any parent covers code. result must be
		/// long enough for the longest variableSet list.
		/// </summary>
		internal int OrderDockingPane(int code, int[] result)
		{
			int i;
			int index;
			int upperBound = 0;
			int lowerBound = this.ranges.Count - 1;
			while (upperBound <= lowerBound)
			{
				int c = (upperBound + lowerBound) >> 1;
				if (code < this.ranges[c].ShowPage) lowerBound = c - 1;
				else if (code > this.ranges[c].OrderStore) upperBound = c + 1;
				else
				{
					// Return count and indexes.
					index = code - this.ranges[c].ShowPage + this.ranges[c].CloseServer;
					if (this.ranges[c].ClosePage == MethodCollection.wrapperMap)
					{
						// One to one.
						result[0] = this.indexes[index];
						return 1;
					}
					else
						if (this.ranges[c].ClosePage == MethodCollection.variableSet)
						{
							// Direct, copy array.
							int start = this.ranges[c].CloseServer;
							for (i = 0; i < this.indexes[start]; i++)
								result[i] = this.indexes[start + i + 1];
							return this.indexes[start];
						}
						else
						{
							// In between.
							result[0] = index;
							return 1;
						}
				}
			}

			if (this.parent != null)
				return this.parent.OrderDockingPane(code, result);

			return 0;
		}



		/// <summary>
		/// Builds an identity map for the given code width, named "Identity-H" or "Identity-V" by
		/// orientation. It has one code-space range of byteCount bytes over 0..65535 and records
		/// that send each code to itself.
		/// </summary>
		internal static TemplateTree OrderNode(bool horizontal, int byteCount)
		{
			var cmap = new TemplateTree();
			cmap.OrderStore = "Identity-" + ((horizontal) ? "H" : "V");
			cmap.CloseServer = horizontal;
			cmap.ReplaceTreeNode.Add(new OutlineTable((ushort)byteCount, 0, 65535)); // Map all.
			cmap.SplitActivity(0, 65535, 0);
			cmap.GenerateSelection();
			return cmap;
		}

		/// <summary>
		/// Builds a map by reading a CMap stream token by token. begin/end keywords switch between
		/// code-space, cidchar and cidrange sections, and tokens inside a section are gathered in
		/// parameters until a full entry is present. Reading stops at a negative length or a
		/// windowMap token, and the collected records are then merged by GenerateSelection.
		/// </summary>
		internal static TemplateTree ChangeConnection(MivaFen.Core.Cos.PdfCosStream stream)
		{
			var cmap = new TemplateTree();
			cmap.CloseServer = true;

			byte[] buffer = new byte[16384];

			bool inCidChar = false;
			bool inCidRange = false;
			bool inCodeSpace = false;

			var blockStream = (stream.DecodedStream as MivaFen.Core.PdfBlockStream);
			RegistryFactory parser = new RegistryFactory(blockStream);

			bool done = false;
			int length = 0, counter = 0;

			ushort[] parameters = new ushort[128];

			MenuType menutype = MenuType.windowMap;


			while (done == false)
			{
				// The parser returns the next token's length and kind, and the token's bytes are
				// then read from buffer.
				length = parser.DisconnectStream(buffer, out menutype);
				if ((length < 0) || (menutype == MenuType.windowMap))
				{
					done = true;
					break;
				}

				string text = System.Text.Encoding.UTF8.GetString(buffer, 0, length).Trim();

				if (text == "begincodespacerange")
				{
					inCodeSpace = true;
					counter = 0;
				}
				else
					if (text == "endcodespacerange")
					{
						inCodeSpace = false;
					}
				else
					if (text == "begincidchar")
					{
						inCidChar = true;
						counter = 0;
					}
				else
					if (text == "begincidrange")
					{
						inCidRange = true;
						counter = 0;
					}
				else
					if (text == "endcidchar")
					{
						inCidChar = false;
					}
				else
					if (text == "endcidrange")
					{
						inCidRange = false;
					}
				else
					if (inCodeSpace == true)
					{
						// Each bound fills two slots, its code and its byte length, so counter
						// reaches 4 after the low and high bounds. The range is added with the low
						// bound's byte length and both codes.
						parameters[counter++] = ToCode(buffer, length);
						parameters[counter++] = (ushort)length;

						if (counter == 4)
						{
							cmap.ReplaceTreeNode.Add(new OutlineTable(parameters[1], parameters[0], parameters[2]));
							counter = 0;
						}
					}
				else
					if ((inCidChar | inCidRange) == true)
				{
					// categoryHandle tokens are converted as raw bytes with ToCode and other
					// tokens as decimal text; either way the byte length takes the next slot.
					if (menutype == MenuType.categoryHandle)
					{
						parameters[counter++] = ToCode(buffer, length);
					}
					else
					{
						parameters[counter++] = (ushort)ParseDecimal(buffer, length);
					}

					parameters[counter++] = (ushort)length;

					// In a cidchar section, two tokens (code and value) complete a one-code entry;
					// a cidrange section waits for a third token.
					if (counter == 4)
					{
						if (inCidChar == true)
						{
							cmap.ResolveBitmap(parameters[0], parameters[0], MethodCollection.rootPath, parameters[2]);
							counter = 0;
						}
						else
							if (inCidRange == false)
						{
							counter = 0;
						}
					}

					// counter 6 means low code, high code and start value have been read, so the
					// whole range is added as activeTimer and the slots reset.
					if (counter == 6)
					{
						if (inCidRange == true)
						{
							cmap.ResolveBitmap(parameters[0], parameters[2], MethodCollection.activeTimer, parameters[4]);
						}

						counter = 0;
					}
				}
			}

			cmap.GenerateSelection();

			return cmap;
		}

		// Maximum 10 bytes.
		private static int ReadToken(Stream stream, byte[] buffer)
		{
			// Collects bytes up to the next space, CR, LF or tab, skipping such characters before
			// the first byte. It stops early at end of stream or when buffer is full, and returns
			// the count, which is 0 at end of stream.
			int i = 0;
			int value = 0;
			bool state = false;

			while (i < buffer.Length)
			{
				value = stream.ReadByte();
				if (value == -1)
					break;

				// Skip space characters.
				if ((value == 0x20) || (value == 0x0D) || (value == 0x0A) || (value == 0x09))
				{
					if (state == false)
						continue;

					break;
				}

				buffer[i++] = (byte)value;

				state = true;
			}

			return i;
		}

		// Maximum 2.
		private static ushort ToCode(byte[] data, int length)
		{
			// Treats one or two bytes as a big-endian code, e.g. 0x12 0x34 gives 0x1234; any other
			// length yields 0.
			ushort code = 0;
			if (length == 1)
			{
				code = (ushort)data[0];
			}
			else
				if (length == 2)
			{
				code = (ushort)((data[0] * 256) + data[1]);
			}

			return code;
		}

		// Maximum 10.
		private static int ParseDecimal(byte[] data, int length)
		{
			// Reads the bytes as ASCII digits from the right, weighting each by a growing power of
			// ten, e.g. "407" gives 7 + 0*10 + 4*100 = 407.
			int value = 0;
			int factor = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				value += (data[i] - 48) * factor;
				factor *= 10;
			}

			return value;
		}

		/// <summary>
		/// Returns the predefined map for an encoding name, with the name including its leading
		/// slash. Several names share one builder, and an unknown name throws
		/// NotSupportedException.
		/// </summary>
		internal static TemplateTree Build(string encoding)
		{
			TemplateTree cmap = null;

			switch (encoding)
			{
				case "/Adobe-CNS1-UCS2":
					cmap = SearchWindow();
					break;

				case "/Adobe-GB1-UCS2":
					cmap = EditDomain();
					break;

				case "/UniCNS-UTF16-H":
					cmap = CloseCondition();
					break;

				case "/UniJIS-UTF16-H":
					cmap = FreeNode();
					break;

				case "/Adobe-Japan1-UCS2":
				case "/Adobe-Japan2-UCS2":
					cmap = DetachDockingPane();
					break;

				case "/Adobe-Korea1-UCS2":
					cmap = SelectBitmap();
					break;

				case "/KSCms-UHC-H":
					cmap = CloseClient();
					break;

				case "/KSCpc-EUC-H":
					cmap = DeleteFile();
					break;

				case "/90ms-RKSJ-H":
				case "/90ms-RKSJ-V":
					cmap = CleanTemplate();
					break;

				case "/83pv-RKSJ-H":
					cmap = InsertGroup();
					break;

				case "/90msp-RKSJ-H":
					cmap = SortConfig();
					break;

				case "/UniGB-UCS2-H":
					cmap = EnableTextFile();
					break;

				case "/UniGB-UCS2-V":
					cmap = SortCondition();
					break;

				case "/UniKS-UCS2-H":
					cmap = DisableIcon();
					break;

				case "/UniCNS-UCS2-H":
					cmap = AllocateBuilder();
					break;

				case "/UniGB-UTF16-H":
					cmap = UncheckTextFile();
					break;

				case "/UniJIS-UCS2-H":
					cmap = FreeNode();
					break;

				case "/UniJIS-UCS2-V":
					cmap = ConnectToolbox();
					break;

				case "/UniKS-UTF16-H":
					cmap = CleanPlugin();
					break;

				case "/ETen-B5-H":
					cmap = SortResource();
					break;

				case "/ETen-B5-V":
					cmap = OrderQueue();
					break;

				case "/GBK-EUC-H":
				case "/GBKp-EUC-H":
					cmap = ConnectPlugin();
					break;

				case "/KSC-EUC-H":
					cmap = FormatMenu();
					break;

				case "/GBK2K-H":
				case "/GBK2K-V":
					cmap = AttachTextFile();
					break;

				case "/UniJIS-UCS2-HW-H":
					cmap = DisableAddin();
					break;

				default:
					throw new NotSupportedException("Encoding " + encoding + " is not supported");
			}

			return cmap;
		}
	}
}
