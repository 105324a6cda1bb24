/*
 * Translates input byte sequences into codes and then into integer values through a table of code
 * ranges, with an optional fallback map of the same class. ReduceReference cuts the next code off
 * a byte array using the byte-length ranges in lockHandle. PrintFile and UpdateNetwork
 * binary-search the nextWrapper entries for that code and either compute a value linearly or read
 * it from the shared queryHandle value table. If no entry matches, they hand the code to the
 * NavigateImage map. Entries come from EnableDirectory, called by the DeleteConfig stream parser
 * or the InsertTeltanex identity builder, and DeleteActivator must run afterwards so the list is
 * sorted for the searches. PrintQueue picks a built-in map by name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono 
{
    internal partial class DialogEventArgs
    {


		/// <summary>
		/// All three lists start empty. The name and the fallback map stay null, and the flag stays
		/// false, until a factory or caller sets them.
		/// </summary>
		internal DialogEventArgs()
		{
			
			this.lockHandle = new List<ComponentHelper>();
			this.nextWrapper = new List<ConnectionService>();
			this.queryHandle = new List<ushort>();
		}

		/// <summary>
		/// Name string of the map. InsertTeltanex builds it from two looked-up strings.
		/// </summary>
		internal string CloneView
		{
			get { return this.rootPath; }
			set { this.rootPath = value; }
		}

		

		/// <summary>
		/// Fallback map. PrintFile and UpdateNetwork defer to it when no entry of this map covers
		/// the code, and a null value ends the chain.
		/// </summary>
		internal DialogEventArgs NavigateImage
		{
			get { return this.captionCollection; }
			set { this.captionCollection = value; }
		}

		

		/// <summary>
		/// DeleteConfig sets this to true and InsertTeltanex sets it to its argument. Nothing in
		/// this class reads it.
		/// </summary>
		internal bool SearchBitmap
		{
			get { return this.addressHeader; }
			set { this.addressHeader = value; }
		}

		

		/// <summary>
		/// Getter only, so callers fill the list in place. ReduceReference matches an entry when
		/// its ProcessDrive equals the number of bytes read so far and the value lies between
		/// DisposeDomain and CheckTemplate.
		/// </summary>
		internal List<ComponentHelper> AllocateProject
		{
			get { return this.lockHandle; }
		}

		

		internal List<ConnectionService> ReplacePane
		{
			get { return this.nextWrapper; }
		}

		

		/// <summary>
		/// Value table that entries of kind addressHeader or lockHandle index through their
		/// SearchBitmap.
		/// </summary>
		internal List<ushort> ConnectDrive
		{
			get { return this.queryHandle; }
		}

		/// <summary>
		/// Appends one value to the table and returns false only when the table already holds 1
		/// &lt;&lt; 16 = 65536 values, so every index fits in a ushort.
		/// </summary>
		private bool ShowBuilder(ushort rootPath)
		{
			if (this.queryHandle.Count >= (1 << (8 * 2)))
				return false;

			this.queryHandle.Add(rootPath);

			return true;
		}

		/// <summary>
		/// Adds one entry from start to end, with a kind and a value for the first code, and splits
		/// long ranges recursively so no stored span exceeds 16383.
		/// </summary>
		internal void EnableDirectory(ushort rootPath, ushort captionCollection, PartitionResolver addressHeader, ushort lockHandle)
		{
			// An inverted range (start above end) stores nothing.
			if (rootPath > captionCollection) return;

			// (1 << 14) - 1 = 16383 is the largest span an entry keeps. For example, 0..40000
			// becomes 0..16383 plus 16383..40000 with the value raised by 16383, and the second
			// part splits again.
			if (captionCollection - rootPath > (1 << (8 * 2 - 2)) - 1)
			{
				EnableDirectory(rootPath, (ushort)(rootPath + (1 << (8 * 2 - 2)) - 1), addressHeader, lockHandle);
				EnableDirectory((ushort)(rootPath + (1 << (8 * 2 - 2)) - 1), captionCollection, addressHeader, (ushort)(lockHandle + (1 << (8 * 2 - 2)) - 1));
				return;
			}

			var loc = new ConnectionService();
			loc.DisposeDomain = rootPath;
			// The span is stored as end minus start, so a single code has span 0.
			loc.CheckTemplate = (ushort)(captionCollection - rootPath);
			loc.NavigateImage = addressHeader;
			loc.SearchBitmap = lockHandle;
			this.nextWrapper.Add(loc);
		}

		internal void ViewOutline(ushort rootPath, ushort captionCollection, ushort addressHeader)
		{
			// Kind 1 is used when start and end differ, and kind 0 for a single code. The value
			// passed in belongs to the first code.
			this.EnableDirectory(rootPath, captionCollection, (PartitionResolver)(captionCollection - rootPath != 0?1:0), addressHeader);
		}


		/// <summary>
		/// Sorts the entries and folds each into the last kept one where codes and values run on,
		/// working in place with ins as the index of the last kept entry.
		/// </summary>
		internal void DeleteActivator()
		{
			// With zero or one entry there is nothing to sort or merge.
			if (this.nextWrapper.Count <= 1) return;

			// The binary searches in PrintFile and UpdateNetwork rely on this order.
			this.nextWrapper.Sort(ConnectionService.AllocateProject);

			int ins = 0;
			ConnectionService cur = this.nextWrapper[1];

			for (int i = 1; i < this.nextWrapper.Count; i++)
			{
				// cur is read once from index 1 and never reassigned. While its kind is
				// lockHandle, every entry is written to the next kept slot unchanged.
				if (cur.NavigateImage == PartitionResolver.lockHandle)
				{
					this.nextWrapper[++ins] = this.nextWrapper[i];
					continue;
				}

				// The codes are adjacent: the current entry begins one past the last kept entry's
				// end.
				if (this.nextWrapper[ins].CloneView + 1 == this.nextWrapper[i].DisposeDomain)
				{
					// The values also continue. Example: kept entry 10..10 with value 5 and
					// current entry starting at 11 with value 6 gives 10 - 10 + 5 + 1 = 6.
					if (this.nextWrapper[ins].CloneView - this.nextWrapper[ins].DisposeDomain + this.nextWrapper[ins].SearchBitmap + 1 == this.nextWrapper[i].SearchBitmap)
					{
						if (this.nextWrapper[ins].NavigateImage == (PartitionResolver)0 || this.nextWrapper[ins].NavigateImage == PartitionResolver.captionCollection)
						{
							// Merging only happens while the combined span stays within 16383.
							if (this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain <= (1 << (8 * 2 - 2)) - 1)
							{
								this.nextWrapper[ins].NavigateImage = PartitionResolver.captionCollection;
								this.nextWrapper[ins].CheckTemplate = (ushort)(this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain);
								continue;
							}
						}

						if (this.nextWrapper[ins].NavigateImage == PartitionResolver.addressHeader)
						{
							if ((this.nextWrapper[i].NavigateImage == (PartitionResolver)0))
							{
								if (this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain <= (1 << (8 * 2 - 2)) - 1)
								{
									// The single value of the current entry goes into the table.
									// If the table accepts it, the kept span grows; if the table
									// is full, the entry is kept separately.
									if (this.ShowBuilder(this.nextWrapper[i].SearchBitmap))
									{
										this.nextWrapper[ins].CheckTemplate = (ushort)(this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain);
										continue;
									}

									this.nextWrapper[++ins] = this.nextWrapper[i];
									continue;
								}
							}
						}

						if (this.nextWrapper[ins].NavigateImage == PartitionResolver.addressHeader)
						{
							if (this.nextWrapper[i].NavigateImage == PartitionResolver.captionCollection)
							{
								this.nextWrapper[++ins] = this.nextWrapper[i];
								continue;
							}
						}

						this.nextWrapper[++ins] = this.nextWrapper[i];
					}
					else
					{
						if (this.nextWrapper[ins].NavigateImage == (PartitionResolver)0)
						{
							if (this.nextWrapper[i].NavigateImage == (PartitionResolver)0)
							{
								// The | operator evaluates both calls, so both values are offered
								// to the table before the result is tested.
								if (!(this.ShowBuilder(this.nextWrapper[ins].SearchBitmap) | this.ShowBuilder(this.nextWrapper[i].SearchBitmap)))
								{
									this.nextWrapper[ins].NavigateImage = PartitionResolver.addressHeader;
									this.nextWrapper[ins].CheckTemplate = (ushort)(this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain);
									// The merged entry points at Count - 2 in the table and spans
									// through the current entry's end.
									this.nextWrapper[ins].SearchBitmap = (ushort)(this.queryHandle.Count - 2);
									continue;
								}

								this.nextWrapper[++ins] = this.nextWrapper[i];
								continue;
							}
						}

						if (this.nextWrapper[ins].NavigateImage == PartitionResolver.addressHeader)
						{
							if (this.nextWrapper[i].NavigateImage == (PartitionResolver)0)
							{
								if (this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain <= (1 << (8 * 2 - 2)) - 1)
								{
									// The result of ShowBuilder chooses between keeping the
									// current entry separately and stretching the kept span over
									// it.
									if (this.ShowBuilder(this.nextWrapper[i].SearchBitmap))
									{
										this.nextWrapper[++ins] = this.nextWrapper[i];
									}
									else
									{
										this.nextWrapper[ins].CheckTemplate = (ushort)(this.nextWrapper[i].CloneView - this.nextWrapper[ins].DisposeDomain);
									}

									continue;
								}
							}
						}

						this.nextWrapper[++ins] = this.nextWrapper[i];
					}
				}
				else
				{
					// Entries whose codes leave a gap are never merged.
					this.nextWrapper[++ins] = this.nextWrapper[i];
				}
			}
		}

		/// <summary>
		/// Returns the next code starting at the given offset and reports its byte length through
		/// the out parameter.
		/// </summary>
		internal int ReduceReference(byte[] rootPath, int captionCollection, out int addressHeader)
		{
			int map = 0;
			{
				// At most 4 bytes are read. If the offset is at or past the end, count is not
				// positive and the loop is skipped.
				var count = Math.Min(rootPath.Length - captionCollection, 4);
				for (int i = 0; i < count; ++i) // a glyph can't consiste of more than 4 bytes
				{
					// The bytes build the code big-endian. For example, 0x01 then 0x02 gives 1
					// after one byte and 258 after two, and each partial value is checked against
					// the ranges for that byte length.
					map = (map << 8) | (rootPath[i + captionCollection]);
	
					for (int j = 0; j < this.lockHandle.Count; ++j)
					{
						if (this.lockHandle[j].ProcessDrive == i + 1)
						{
							if (map >= this.lockHandle[j].DisposeDomain)
							{
								if (map <= this.lockHandle[j].CheckTemplate)
								{
									addressHeader = i + 1;
									return map;
								}
							}
						}
					}
				}
			}
			// When no range matches, the result is code 0 with length 1.
			addressHeader = 1;
			return 0;
		}

		/// <summary>
		/// Returns the single value for a code, or -1 when no entry or fallback map gives one.
		/// </summary>
		internal int PrintFile(int rootPath)
		{
			int ins = 0;
			int upper = this.nextWrapper.Count - 1;
			int lower = ins;
			int i;

			// This binary search requires entries that are sorted and do not overlap. CloneView is
			// treated as an entry's inclusive last code.
			while (lower <= upper)
			{
				i = (lower + upper) >> 1;

				if (rootPath < this.nextWrapper[i].DisposeDomain)
				{
					upper = i - 1;
					continue;
				}

				if (rootPath > this.nextWrapper[i].CloneView)
				{
					lower = i + 1;
					continue;
				}
				else
				{
					// Linear mapping: for an entry starting at 32 with value 3, code 35 gives 35 -
					// 32 + 3 = 6. For kind addressHeader, that result is an index into the table.
					int pos = rootPath - this.nextWrapper[i].DisposeDomain + this.nextWrapper[i].SearchBitmap;
					if (this.nextWrapper[i].NavigateImage == PartitionResolver.addressHeader)
					{
						if (pos < 0 || pos >= this.queryHandle.Count)
							return -1;
						return this.queryHandle[pos];
					}
					if (this.nextWrapper[i].NavigateImage == PartitionResolver.lockHandle)
						return -1;
					return pos;
				}
			}

			if (this.captionCollection != null)
				return this.captionCollection.PrintFile(rootPath);

			return -1;
		}

		/// <summary>
		/// Writes every value for a code into the array and returns how many were written, or 0
		/// when nothing matches. The array must have room for at least one value.
		/// </summary>
		internal int UpdateNetwork(int rootPath, int[] captionCollection)
		{
			int upper = this.nextWrapper.Count - 1;
			int lower = 0;
			int i;
			int pos;
			int seqLen;
			int j;
			while (lower <= upper)
			{
				i = (lower + upper) >> 1;

				if (rootPath < this.nextWrapper[i].DisposeDomain)
				{
					upper = i - 1;
					continue;
				}

				if (rootPath > this.nextWrapper[i].CloneView)
				{
					lower = i + 1;
					continue;
				}
				else
				{
					pos = rootPath - this.nextWrapper[i].DisposeDomain + this.nextWrapper[i].SearchBitmap;
					if (this.nextWrapper[i].NavigateImage == PartitionResolver.addressHeader)
					{
						if (pos < 0 || pos >= this.queryHandle.Count)
							return 0;
						captionCollection[0] = this.queryHandle[pos];
						return 1;
					}
					if (this.nextWrapper[i].NavigateImage == PartitionResolver.lockHandle)
					{
						seqLen = this.nextWrapper[i].SearchBitmap;

						// For kind lockHandle, SearchBitmap indexes a length in the table followed
						// by that many values. The length and every value must lie inside the
						// table, and the array must have room for all of them.
						if (seqLen >= this.queryHandle.Count
							|| seqLen + this.queryHandle[seqLen] >= this.queryHandle.Count
							|| this.queryHandle[seqLen] > captionCollection.Length)
							return 0;

						for (j = 0; j < this.queryHandle[seqLen]; ++j)
						{
							// Example: a table holding 2, 70, 71 from index 5 writes 70 and 71 and
							// returns 2.
							captionCollection[j] = (int)this.queryHandle[seqLen + j + 1];
						}
						return this.queryHandle[seqLen];
					}
					captionCollection[0] = pos;
					return 1;
				}
			}

			if (this.captionCollection != null)
			{
				return this.captionCollection.UpdateNetwork(rootPath, captionCollection);
			}


			return 0;
		}

		/// <summary>
		/// Builds a map whose single byte-length range covers 0..65535 and whose values equal the
		/// codes.
		/// </summary>
		internal static DialogEventArgs InsertTeltanex(bool rootPath, int captionCollection)
		{
			var result = new DialogEventArgs();
			result.CloneView = PartitionStream.FindBuilder(43435) +
				(rootPath ? PartitionStream.FindBuilder(29542) : PartitionStream.FindBuilder(29584));
			result.SearchBitmap = rootPath;
			// The given byte count is passed with the bounds 0 and 65535.
			result.AllocateProject.Add(new ComponentHelper((ushort)captionCollection, 0, UInt16.MaxValue));
			// The split yields five entries: 0..16383, 16383..32766, 32766..49149, 49149..65532
			// and 65532..65535. Each entry's value equals its start, so code - start + value gives
			// back the code.
			result.ViewOutline(0, UInt16.MaxValue, 0);
			result.DeleteActivator();

			return result;
		}

		

		/// <summary>
		/// Parses a decoded stream token by token into ranges and entries, then sorts and merges
		/// them.
		/// </summary>
		internal static DialogEventArgs DeleteConfig(PdfCosStream rootPath)
		{
			var loc = new DialogEventArgs();
			loc.SearchBitmap = true;

			// The token buffer is 16384 bytes. parsedNumbers collects value and length pairs, and
			// i counts how many slots are filled.
			byte[] buffer = new byte[1 << (8 * 2 - 2)];
			bool inCodespaceRange = false;
			bool inBFChar = false;
			bool inBFRange = false;

			var stream = rootPath.DecodedStream as PdfBlockStream;
			bool exitLoop = false;
			int leng = 0;
			int i = 0;
			var parsedNumbers = new ushort[128];
			var reader = new ViewResolver(stream);
			var tokenType = PaneDictionary.colorSet;

			while (!exitLoop)
			{
				leng = reader.ReplacePane(buffer, out tokenType);

				// A negative length or the colorSet token type ends parsing.
				if (leng < 0 || tokenType == PaneDictionary.colorSet)
				{
					exitLoop = true;
					break;
				}

				var str = Encoding.UTF8.GetString(buffer, 0, leng).Trim();
				
				// Six marker tokens open or close the three sections. Opening a section restarts
				// the pair count.
				if (str == PartitionStream.FindBuilder(43454))
				{
					inCodespaceRange = true;
					i = 0;
					continue;
				}

				if (str == PartitionStream.FindBuilder(43493))
				{
					inCodespaceRange = false;
					continue;
				}

				if (str == PartitionStream.FindBuilder(43528))
				{
					inBFChar = true;
					i = 0;
					continue;
				}

				if (str == PartitionStream.FindBuilder(43553))
				{
					inBFRange = true;
					i = 0;
					continue;
				}

				if (str == PartitionStream.FindBuilder(43580))
				{
					inBFChar = false;
					continue;
				}

				if (str == PartitionStream.FindBuilder(43601))
				{
					inBFRange = false;
					continue;
				}

				if (inCodespaceRange)
				{
					// Each token contributes its value and its byte length. After two tokens (i ==
					// 4), a range is added from the first token's length and both values.
					parsedNumbers[i++] = DisposeNetwork(buffer, leng);
					parsedNumbers[i++] = (ushort)leng;

					if (i == 4)
					{
						loc.AllocateProject.Add(new ComponentHelper(parsedNumbers[1], parsedNumbers[0], parsedNumbers[2]));
						i = 0;
					}

					continue;
				}

				if (inBFChar || inBFRange)
				{
					// Tokens of type outputHandle are read as raw bytes. Other tokens are read as
					// decimal text, and results above 65535 wrap in the ushort cast.
					if (tokenType == PaneDictionary.outputHandle)
					{
						parsedNumbers[i++] = DisposeNetwork(buffer, leng);
					}
					else
					{
						parsedNumbers[i++] = (ushort)CleanIcon(buffer, leng);
					}

					parsedNumbers[i++] = (ushort)leng;

					if (i == 4)
					{
						if (inBFChar)
						{
							// A two-token entry maps one code to the second token's value with
							// kind rootPath.
							loc.EnableDirectory(parsedNumbers[0], parsedNumbers[0], PartitionResolver.rootPath, parsedNumbers[2]);
							i = 0;
						}
						else if (inBFRange == false)
						{
							i = 0;
						}
					}

					// A range entry needs a third token: codes from the first value to the second,
					// starting at the third value, with kind captionCollection.
					if (i == 6)
					{
						if (inBFRange)
						{
							loc.EnableDirectory(parsedNumbers[0], parsedNumbers[2], PartitionResolver.captionCollection, parsedNumbers[4]);
						}

						i = 0;
					}
				}
			}

			// Sorting and merging must follow parsing, before any lookup.
			loc.DeleteActivator();
			return loc;
		}

		/// <summary>
		/// Skips leading spaces, tabs, CR and LF, then copies bytes until the next whitespace, the
		/// end of the stream or a full buffer. It returns the byte count, and the whitespace byte
		/// that ends a token is consumed.
		/// </summary>
		private static int FormatSymbol(Stream rootPath, byte[] captionCollection)
		{
			int i = 0;
			int parity = 0;
			bool twoByte = false;

			while (i < captionCollection.Length)
			{
				parity = rootPath.ReadByte();

				if (parity == -1)
					break;

				//white chars
				if (parity == 32 || parity == 10 || parity == 13 || parity == 9)
				{
					if (twoByte)
						break;
					else
						continue;
				}
				else //other chars
				{
					captionCollection[i++] = (byte)parity;
					twoByte = true;
				}
			}

			return i;
		}

		/// <summary>
		/// Reads 1 or 2 bytes big-endian, so 0x12 0x34 gives 4660. Any other length gives 0.
		/// </summary>
		private static ushort DisposeNetwork(byte[] rootPath, int captionCollection)
		{
			ushort result = 0;

			if (captionCollection == 1)
			{
				result = (ushort)(rootPath[0]);
			}
			else if (captionCollection == 2)
			{
				result = (ushort)(rootPath[0] * 256 + rootPath[1]);
			}

			return result;
		}

		/// <summary>
		/// Decimal digits from right to left, so "123" gives 3 + 20 + 100 = 123.
		/// </summary>
		private static int CleanIcon(byte[] rootPath, int captionCollection)
		{
			int result = 0;
			int mult = 1;

			for (int i = captionCollection - 1; i >= 0; --i)
			{
				result = result + (rootPath[i] - 48)*mult;
				mult *= 10;
			}
			return result;
		}

		internal static DialogEventArgs PrintQueue(string rootPath)
		{
            DialogEventArgs result = null;
			bool supported = true;

			// The name's length and one character narrow the choices, but only full equality with
			// a looked-up name selects a factory. A null name falls to the default case.
			switch (rootPath?.Length)
			{
				case 15:
					switch (rootPath[4])
					{
						case 'b': if (rootPath == PartitionStream.FindBuilder(40579)) { result = ProcessSymbol(); } else supported = false;
						break;
						case 'C': if (rootPath == PartitionStream.FindBuilder(43624)) { result = PrintWindow(); } else supported = false;
						break;
						case 'J': if (rootPath == PartitionStream.FindBuilder(43655)) { result = DisposeControl(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 18:
					switch (rootPath[7])
					{
						case 'J': if (rootPath == PartitionStream.FindBuilder(40610) || rootPath == PartitionStream.FindBuilder(40647)) { result = DisconnectPartition(); } else supported = false;
						break;
						case 'K': if (rootPath == PartitionStream.FindBuilder(40684)) { result = UpdateDirectory(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 12:
					switch (rootPath[4])
					{
						case 'v': if (rootPath == PartitionStream.FindBuilder(43686)) { result = AllocateTreeNode(); } else supported = false;
						break;
						case 's': if (rootPath == PartitionStream.FindBuilder(43711) || rootPath == PartitionStream.FindBuilder(43736)) { result = SplitProcess(); } else supported = false;
						break;
						case 'p': if (rootPath == PartitionStream.FindBuilder(43761)) { result = DeleteSolution(); } else supported = false;
						break;
						case 'm': if (rootPath == PartitionStream.FindBuilder(43786)) { result = DetachReference(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 13:
					switch (rootPath[4])
					{
						case 's': if (rootPath == PartitionStream.FindBuilder(43811)) { result = SortFile(); } else supported = false;
						break;
						case 'G': if (rootPath == PartitionStream.FindBuilder(43838)) { result = OpenQueue(); } else if (rootPath == PartitionStream.FindBuilder(43865)) { result = EditBitmap(); } else supported = false;
						break;
						case 'K': if (rootPath == PartitionStream.FindBuilder(43892)) { result = CloneProject(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 14:
					switch (rootPath[4])
					{
						case 'C': if (rootPath == PartitionStream.FindBuilder(43919)) { result = IncreaseDevice(); } else supported = false;
						break;
						case 'G': if (rootPath == PartitionStream.FindBuilder(43948)) { result = ClearMethod(); } else supported = false;
						break;
						case 'J': if (rootPath == PartitionStream.FindBuilder(43977)) { result = DisposeControl(); } else if (rootPath == PartitionStream.FindBuilder(44006)) { result = AddTreeNode(); } else supported = false;
						break;
						case 'K': if (rootPath == PartitionStream.FindBuilder(44035)) { result = ClearTeltanex(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 10:
					switch (rootPath[1])
					{
						case 'G': if (rootPath == PartitionStream.FindBuilder(40389)) { result = DisableMenuItem(); } else supported = false;
						break;
						case 'E': if (rootPath == PartitionStream.FindBuilder(44064)) { result = OrderRegistry(); } else if (rootPath == PartitionStream.FindBuilder(44085)) { result = ConnectCondition(); } else supported = false;
						break;
						case 'K': if (rootPath == PartitionStream.FindBuilder(44106)) { result = CopyAddin(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 8:
					switch (rootPath[7])
					{
						case 'H': if (rootPath == PartitionStream.FindBuilder(44150)) { result = CopySymbol(); } else supported = false;
						break;
						case 'V': if (rootPath == PartitionStream.FindBuilder(44167)) { result = CopySymbol(); } else supported = false;
						break;
						default: supported = false;
						break;
					}
					break;
				case 16:
					if (rootPath == PartitionStream.FindBuilder(40546)) { result = IncreaseToolbox(); } else supported = false;
					break;
				case 11:
					if (rootPath == PartitionStream.FindBuilder(44127)) { result = DisableMenuItem(); } else supported = false;
					break;
				case 17:
					if (rootPath == PartitionStream.FindBuilder(44184)) { result = ResolvePane(); } else supported = false;
					break;
				default: supported = false;
					break;
			}

			// Unknown and null names throw NotSupportedException instead of returning null.
			if (!supported)
				throw new NotSupportedException(PartitionStream.FindBuilder(44219) + rootPath + PartitionStream.FindBuilder(44238));

			return result;
		}

		

        /// <summary>
        /// Backing field of CloneView.
        /// </summary>
        private string rootPath;
		/// <summary>
		/// Backing field of NavigateImage, the fallback map.
		/// </summary>
		private DialogEventArgs captionCollection;
		private bool addressHeader;
		/// <summary>
		/// Byte-length ranges used by ReduceReference.
		/// </summary>
		private List<ComponentHelper> lockHandle;
		/// <summary>
		/// Code entries searched by PrintFile and UpdateNetwork. They must be sorted by
		/// DeleteActivator before any search.
		/// </summary>
		private List<ConnectionService> nextWrapper;
		/// <summary>
		/// Shared value table, capped at 65536 values by ShowBuilder.
		/// </summary>
		private List<ushort> queryHandle;
    }
}
