/*
 * Decodes fax-style compressed image data, stored as one byte array per strip, into packed one-bit
 * pixel rows written to a PdfBlockStream. ShowPartition walks the rows; on each new strip,
 * CleanAction sizes the run buffer and EnableEmulator resets the bit reader. ClearRegistry then
 * picks a one-dimensional, Group3 or Group4 row decoder from currentLog. The decoders pull
 * variable-length codes from a least-significant-bit-first reader and turn them into alternating
 * run lengths in colorMap, and CheckPane paints those runs into the row bytes. In two-dimensional
 * modes colorMap holds a current line and a reference line, and the two halves are swapped after
 * each decoded row.
 */
using MivaFen.Core;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.iOS {
	internal partial class ConnectionFactory {
		/// <summary>
		/// namesList, userDataLength and timerSet are code tables with three ints per entry (kind,
		/// bit length, run), indexed through Plugin.LoadConfig by 7, 12 and 13 bits of lookahead
		/// respectively.
		/// </summary>
		static readonly int[] namesList;
		static readonly int[] userDataLength;
		static readonly int[] timerSet;
		/// <summary>
		/// Byte masks indexed by a run length of at most 8, used by CheckPane for runs that fit
		/// inside one byte.
		/// </summary>
		static readonly byte[] nodeHeader;
		/// <summary>
		/// outputAvailable and userDataID are byte translation tables applied to every input byte
		/// as it enters the bit reader; EnableEmulator picks one of them by address.
		/// </summary>
		static readonly byte[] outputAvailable;
		static readonly byte[] userDataID;
		/// <summary>
		/// Decodes each row into one reused buffer of childPath bytes and writes that buffer to the
		/// stream in row order.
		/// </summary>
		internal PdfBlockStream ShowPartition() {
			PdfBlockStream stream = new PdfBlockStream();
			byte[] row = new byte[childPath];
			int currentStrip = -1;
			for (int rowIndex = 0; rowIndex < syncObjectCollection; rowIndex++) {
				// Rows per strip is urlCount, so with 8 rows per strip row 17 reads strip 2; a
				// zero urlCount sends every row to strip 0.
				int strip = urlCount != 0 ? rowIndex / urlCount : 0;
				if (strip != currentStrip) {
					reasonLength = rootQuery[strip];
					lastVariable = 0;
					previousLog = reasonLength.Length;
					// CleanAction must run first, because EnableEmulator writes the reference-line
					// seed into the colorMap that CleanAction allocates, at the activeReason
					// offset it sets.
					bool prepared = CleanAction();
					bool started = EnableEmulator(0);
					currentStrip = strip;
				}
				// Each call decodes exactly one row, because count equals childPath.
				bool decoded = ClearRegistry(row, 0, childPath, 0);
				stream.Write(row, 0, childPath);
			}
			return stream;
		}
		internal bool ProcessBitmap() {
			return CleanAction();
		}
		/// <summary>
		/// Empties the bit reader and clears nextReason and the row counter activeFont. For
		/// two-dimensional modes it also seeds the reference line as one full-width run followed by
		/// a zero run. plane is not used.
		/// </summary>
		internal bool EnableEmulator(short plane) {
			lineHandle = 0;
			idCount = 0;
			nextReason = 0;
			// Each fetched byte is mapped through firstId; address 1 selects outputAvailable, and
			// any other value selects userDataID.
			this.firstId = address != 1 ? userDataID : outputAvailable;
			// activeReason is -1 in one-dimensional mode, where no reference line exists.
			if (activeReason >= 0) {
				colorMap[activeReason] = this.wrapperHeader;
				colorMap[activeReason + 1] = 0;
			}
			activeFont = 0;
			return true;
		}
		/// <summary>
		/// Dispatches one row's decoding by currentLog; any other compression returns false and
		/// leaves the buffer untouched.
		/// </summary>
		internal bool ClearRegistry(byte[] buffer, int offset, int count, short plane) {
			switch (currentLog) {
				case TiffCompression.CCITT1D: {
						// Makes JoinComponent discard bits up to the next byte boundary after each
						// row.
						userDataCount = true;
						return JoinComponent(buffer, offset, count);
					}
				case TiffCompression.Group3Fax: {
						return BatchBuildStream(buffer, offset, count);
					}
				case TiffCompression.Group4Fax: {
						return UncheckSolution(buffer, offset, count);
					}
				default: {
						return false;
					}
			}
		}
		internal bool FreeTreeNode(byte[] buffer, int offset, int count, short plane) {
			return ClearRegistry(buffer, offset, count, plane);
		}
		internal bool RegisterTreeNode(byte[] buffer, int offset, int count, short plane) {
			return ClearRegistry(buffer, offset, count, plane);
		}
		/// <summary>
		/// Moves the reference-line cursor forward two runs at a time until position lies past the
		/// current column firstUserData or reaches the width; position and logEnabled advance
		/// together. Nothing moves while the current line has no runs yet, that is, while
		/// valuesHandle equals handlerPosition.
		/// </summary>
		void BatchBuildOptions(ref int position) {
			if (valuesHandle != handlerPosition) {
				while (position <= firstUserData && position < this.wrapperHeader) {
					position = position + (colorMap[logEnabled] + colorMap[logEnabled + 1]);
					logEnabled += 2;
				}
			}
		}
		/// <summary>
		/// Swaps two ints; used to exchange the current and reference halves of colorMap.
		/// </summary>
		static void ShowNetwork(ref int first, ref int second) {
			int temp = first;
			first = second;
			second = temp;
		}
		/// <summary>
		/// Tests a buffer index for four-alignment, so CheckPane can fill leading bytes one at a
		/// time before its block loop.
		/// </summary>
		static bool DeployDialog(int value) {
			return value % 4 == 0;
		}
		static bool UnregisterProcess(int value) {
			return value % 2 == 0;
		}
		/// <summary>
		/// Fills the count bytes starting at offset and advances offset past them; counts outside
		/// 1..7 write nothing and leave offset unchanged.
		/// </summary>
		static void AddDrive(int count, byte[] buffer, ref int offset, byte value) {
			if (count <= 7 && count > 0) {
				for (int i = count; i > 0; i--) {
					buffer[offset + i - 1] = value;
				}
				offset = offset + count;
			}
		}
		/// <summary>
		/// Paints one row from run pairs in runs[start..end): the first run of each pair clears
		/// bits and the second sets them. Painting starts at the top bit of buffer[offset] and
		/// moves toward lower bits. Runs are clamped in place so the painted width never passes
		/// width.
		/// </summary>
		static void CheckPane(byte[] buffer, int offset, int[] runs, int start, int end, int width) {
			// An odd run count gets a zero run appended so every pair is complete; this writes
			// runs[end], so the array needs a slot there.
			if ((end - start & 1) != 0) {
				runs[end] = 0;
				end++;
			}
			int x = 0;
			for (; start < end; start += 2) {
				int run = runs[start];
				// The unsigned casts also catch negative values; for example, width 100, x 90 and
				// run 20 clamp the run to 10.
				if ((uint) (x + run) > (uint) width || (uint) run > (uint) width) {
					runs[start] = width - x;
					run = runs[start];
				}
				if (run != 0) {
					int index = offset + (x >> 3);
					int bit = x & 7;
					// A run crossing a byte boundary is split into a partial first byte, whole
					// bytes and a partial last byte. For example, x 3 and run 10 clear the low 5
					// bits of the first byte (mask 224), then the top 5 bits of the next byte
					// (mask 7).
					if (run > 8 - bit) {
						if (bit != 0) {
							buffer[index] &= (byte) (255 << (8 - bit));
							index++;
							run -= 8 - bit;
						}
						int bytes = run >> 3;
						if (bytes != 0) {
							// With 8 or more whole bytes, single bytes are cleared until the index
							// is a multiple of 4, then a block whose size is a multiple of 4,
							// leaving fewer than 4 for AddDrive. Counts of 4 to 7 bytes go
							// straight to AddDrive.
							if (bytes / 4 > 1) {
								while (bytes != 0 && !DeployDialog(index)) {
									buffer[index] = 0;
									index++;
									bytes--;
								}
								int whole = bytes - bytes % 4;
								bytes -= whole;
								for (int stop = whole + index; index < stop; index++) {
									buffer[index] = 0;
								}
							}
							AddDrive(bytes, buffer, ref index, 0);
							run &= 7;
						}
						if (run != 0) {
							buffer[index] &= (byte) (255 >> run);
						}
					} else {
						// A run that fits in the current byte uses a nodeHeader mask shifted right
						// by the bit offset.
						buffer[index] &= (byte) ~(nodeHeader[run] >> bit);
					}
					x += runs[start];
				}
				// The second run of the pair sets bits, mirroring the clearing code above.
				run = runs[start + 1];
				if ((uint) (x + run) > (uint) width || (uint) run > (uint) width) {
					runs[start + 1] = width - x;
					run = runs[start + 1];
				}
				if (run != 0) {
					int index = offset + (x >> 3);
					int bit = x & 7;
					if (run > 8 - bit) {
						if (bit != 0) {
							buffer[index] |= (byte) (255 >> bit);
							index++;
							run -= 8 - bit;
						}
						int bytes = run >> 3;
						if (bytes != 0) {
							if (bytes / 4 > 1) {
								while (bytes != 0 && !DeployDialog(index)) {
									buffer[index] = 255;
									index++;
									bytes--;
								}
								int whole = bytes - bytes % 4;
								bytes -= whole;
								for (int stop = whole + index; index < stop; index++) {
									buffer[index] = 255;
								}
							}
							AddDrive(bytes, buffer, ref index, 255);
							run &= 7;
						}
						if (run != 0) {
							// 65280 >> run leaves run set bits at the top of the byte after the
							// cast; for example, run 5 gives 2040, which casts to 248.
							buffer[index] |= (byte) (65280 >> run);
						}
					} else {
						buffer[index] |= (byte) (nodeHeader[run] >> bit);
					}
					x += runs[start + 1];
				}
			}
		}
		/// <summary>
		/// True once every byte of the current strip has been fetched.
		/// </summary>
		bool EnableStub() {
			return lastVariable >= previousLog;
		}
		/// <summary>
		/// Peeks at the lowest count bits without consuming them; precedence makes this idCount
		/// &amp; ((1 &lt;&lt; count) - 1), so idCount 22 (binary 10110) with count 3 returns 6.
		/// </summary>
		int ReducePartition(int count) {
			return idCount & (1 << count) - 1;
		}
		/// <summary>
		/// Consumes count bits; lineHandle tracks how many valid bits idCount holds.
		/// </summary>
		void LoadContext(int count) {
			lineHandle -= count;
			idCount >>= count;
		}
		/// <summary>
		/// Makes sure count bits are buffered by fetching at most one more byte. At the end of the
		/// strip it returns false only when no bits remain. Otherwise it treats count bits as
		/// present, and the missing high bits read as 0.
		/// </summary>
		bool ClearProcess(int count) {
			if (lineHandle < count) {
				if (EnableStub()) {
					if (lineHandle == 0) {
						return false;
					}
					lineHandle = count;
				} else {
					// New bytes go above the bits already held, so the stream is consumed least
					// significant bit first.
					idCount |= (firstId[(int) reasonLength[lastVariable]]) << lineHandle;
					lastVariable++;
					lineHandle += 8;
				}
			}
			return true;
		}
		/// <summary>
		/// Same as ClearProcess but may fetch two bytes, which covers the 11- to 13-bit lookaheads.
		/// </summary>
		bool TogglePane(int count) {
			if (lineHandle < count) {
				if (EnableStub()) {
					if (lineHandle == 0) {
						return false;
					}
					lineHandle = count;
				} else {
					idCount |= (firstId[(int) reasonLength[lastVariable]]) << lineHandle;
					lastVariable++;
					lineHandle += 8;
					if (lineHandle < count) {
						if (EnableStub()) {
							lineHandle = count;
						} else {
							idCount |= (firstId[(int) reasonLength[lastVariable]]) << lineHandle;
							lastVariable++;
							lineHandle += 8;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Peeks through the 7-bit table, then consumes only the matched code's own length stored
		/// in the entry.
		/// </summary>
		bool CheckForm(out Plugin code, int bits) {
			if (!ClearProcess(bits)) {
				code = default(Plugin);
				return false;
			}
			code = Plugin.LoadConfig(namesList, ReducePartition(bits));
			LoadContext(code.syncObjectCollection);
			return true;
		}
		/// <summary>
		/// Run code lookup: black selects timerSet and otherwise userDataLength is used; bits is 13
		/// or 12 at the call sites.
		/// </summary>
		bool ExitPackage(out Plugin code, int bits, bool black) {
			if (!TogglePane(bits)) {
				code = default(Plugin);
				return false;
			}
			if (black) {
				code = Plugin.LoadConfig(timerSet, ReducePartition(bits));
			} else {
				code = Plugin.LoadConfig(userDataLength, ReducePartition(bits));
			}
			LoadContext(code.syncObjectCollection);
			return true;
		}
		/// <summary>
		/// Skips input up to and including a marker of at least 11 zero bits followed by a 1 bit.
		/// The 11-bit search is skipped when nextReason shows the previous row already ended on
		/// such a code. After the search, whole zero bytes are dropped, then zero bits up to the
		/// first 1.
		/// </summary>
		bool CloseView() {
			if (nextReason == 0) {
				while (true) {
					if (!TogglePane(11)) {
						return false;
					}
					if (ReducePartition(11) == 0) {
						break;
					}
					LoadContext(1);
				}
			}
			while (true) {
				if (!ClearProcess(8)) {
					return false;
				}
				if (ReducePartition(8) != 0) {
					break;
				}
				LoadContext(8);
			}
			// No fetch is needed, because the 8 bits just checked are non-zero and so contain a 1
			// bit.
			while (ReducePartition(1) == 0) {
				LoadContext(1);
			}
			LoadContext(1);
			nextReason = 0;
			return true;
		}
		/// <summary>
		/// Sizes colorMap from the width rounded up to a multiple of 32, doubled for Group3 and
		/// Group4, then allocates twice that, so the current line starts at 0 and the reference
		/// line at size. It returns false on a zero width or when a size overflows int. Example:
		/// width 100 gives 128, doubled to 256, so colorMap holds 512 ints and activeReason is 256.
		/// </summary>
		bool CleanAction() {
			bool twoDimensional = currentLog == TiffCompression.Group3Fax || currentLog == TiffCompression.Group4Fax;
			colorMap = null;
			int size = (wrapperHeader + 31) / 32 * 32;
			if (twoDimensional) {
				long doubled = size * 2L;
				if (doubled > 2147483647) {
					return false;
				}
				size = (int) doubled;
			}
			if (size == 0 || size * 2L > 2147483647) {
				return false;
			}
			colorMap = new int[2 * size];
			variableInstance = 0;
			if (twoDimensional) {
				activeReason = size;
			} else {
				activeReason = -1;
			}
			if (twoDimensional) {
				rootHandler = new byte[childPath + 1];
			} else {
				rootHandler = null;
			}
			return true;
		}
		/// <summary>
		/// Decodes one-dimensional rows, each starting at variableInstance. A row is painted even
		/// when decoding fails, so it keeps whatever runs were decoded, padded by DisconnectBitmap.
		/// </summary>
		bool JoinComponent(byte[] buffer, int offset, int count) {
			int start = variableInstance;
			while (count > 0) {
				firstUserData = 0;
				nameDisposed = 0;
				valuesHandle = start;
				if (ExtractAssistant(ActivatorInfo.CheckClient(27415))) {
					CheckPane(buffer, offset, colorMap, start, valuesHandle, this.wrapperHeader);
					if (userDataCount) {
						// Drops lineHandle mod 8 bits to reach a byte boundary; with 13 bits
						// buffered, 13 − 8 = 5 bits go.
						int skip = lineHandle - (lineHandle & -8);
						LoadContext(skip);
					}
					offset += childPath;
					count -= childPath;
					activeFont++;
					continue;
				} else {
					CheckPane(buffer, offset, colorMap, start, valuesHandle, this.wrapperHeader);
					return false;
				}
			}
			return true;
		}
		bool IncreaseTextFile(byte[] buffer, int offset, int count) {
			handlerPosition = variableInstance;
			while (count > 0) {
				firstUserData = 0;
				nameDisposed = 0;
				valuesHandle = handlerPosition;
				if (!CloseView()) {
					DisconnectBitmap(ActivatorInfo.CheckClient(27442));
					CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
					return false;
				}
				if (ExtractAssistant(ActivatorInfo.CheckClient(27442))) {
					CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
					offset += childPath;
					count -= childPath;
					activeFont++;
					continue;
				} else {
					CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Group3 rows: each row first waits for the marker via CloseView, then one bit selects a
		/// one-dimensional row (1) or a two-dimensional row against the reference (0).
		/// </summary>
		bool BatchBuildStream(byte[] buffer, int offset, int count) {
			while (count > 0) {
				firstUserData = 0;
				nameDisposed = 0;
				valuesHandle = variableInstance;
				handlerPosition = variableInstance;
				bool failed = false;
				if (!CloseView()) {
					failed = true;
				}
				if (!failed) {
					if (ClearProcess(1)) {
						int oneDimensional = ReducePartition(1);
						LoadContext(1);
						// The reference cursor starts at the first run of the reference half, and
						// position is set to the reference line's first change.
						logEnabled = activeReason;
						int position = colorMap[logEnabled];
						logEnabled++;
						bool decoded = false;
						if (oneDimensional != 0) {
							decoded = ExtractAssistant(ActivatorInfo.CheckClient(27467));
						} else {
							decoded = FreeXmlFile(ActivatorInfo.CheckClient(27467), position);
						}
						if (decoded) {
							CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
							// The zero run ends the run list; the swap then makes this row the
							// reference for the next one.
							ReplaceLine(0);
							ShowNetwork(ref variableInstance, ref activeReason);
							offset += childPath;
							count -= childPath;
							activeFont++;
							continue;
						}
					} else {
						failed = true;
					}
				}
				// Only failures that occur before a decoder runs need DisconnectBitmap here; the
				// decoders already pad the line before returning false.
				if (failed) {
					DisconnectBitmap(ActivatorInfo.CheckClient(27467));
				}
				CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Closes the current run as the pending makeup total plus run, and advances the column by
		/// run only, because makeup amounts were already added to firstUserData. For example, a
		/// makeup of 64 then ReplaceLine(5) stores 69 and moves the column from 0 to 69.
		/// </summary>
		void ReplaceLine(int run) {
			colorMap[valuesHandle] = nameDisposed + run;
			valuesHandle++;
			firstUserData += run;
			nameDisposed = 0;
		}
		/// <summary>
		/// Forces the decoded runs to sum to exactly the width. A pending run is closed and excess
		/// runs are removed from the end. A shortfall is filled with a run in the position of a
		/// pair's first run, after adding a zero run when the count is odd. Width 100 with runs 30,
		/// 50, 40 drops the 40 and adds 20.
		/// </summary>
		void DisconnectBitmap(string mode) {
			if (nameDisposed != 0) {
				ReplaceLine(0);
			}
			if (firstUserData != this.wrapperHeader) {
				while (firstUserData > this.wrapperHeader && valuesHandle > handlerPosition) {
					valuesHandle--;
					firstUserData -= colorMap[valuesHandle];
				}
				if (firstUserData < this.wrapperHeader) {
					if (firstUserData < 0) {
						firstUserData = 0;
					}
					if ((valuesHandle - handlerPosition & 1) != 0) {
						ReplaceLine(0);
					}
					ReplaceLine(this.wrapperHeader - firstUserData);
				} else {
					if (firstUserData > this.wrapperHeader) {
						ReplaceLine(this.wrapperHeader);
						ReplaceLine(0);
					}
				}
			}
		}
		void UnregisterPane(string mode) {
			DisconnectBitmap(mode);
		}
		/// <summary>
		/// Decodes a one-dimensional row as alternating runs from the 12-bit and 13-bit tables
		/// until the width is reached; makeup kinds accumulate, and terminating kinds close a run.
		/// It returns false only when input runs out. Kind 12 sets nextReason, and any unknown kind
		/// ends the row as a success. Every exit pads the line through DisconnectBitmap.
		/// </summary>
		bool ExtractAssistant(string mode) {
			while (true) {
				Plugin code;
				if (!ExitPackage(out code, 12, false)) {
					DisconnectBitmap(mode);
					return false;
				}
				bool whiteDone = false;
				// Kind 7 ends a run, kinds 9 and 11 add to the pending run, and kind 12 marks the
				// end of the row.
				switch (code.wrapperHeader) {
					case 12: {
							nextReason = 1;
							DisconnectBitmap(mode);
							return true;
						}
					case 7: {
							ReplaceLine(code.urlCount);
							whiteDone = true;
							break;
						}
					case 9:
					case 11: {
							firstUserData += code.urlCount;
							nameDisposed += code.urlCount;
							break;
						}
					default: {
							DisconnectBitmap(mode);
							return true;
						}
				}
				if (whiteDone) {
					if (firstUserData >= this.wrapperHeader) {
						DisconnectBitmap(mode);
						return true;
					}
					bool blackDone;
					do {
						if (!ExitPackage(out code, 13, true)) {
							DisconnectBitmap(mode);
							return false;
						}
						blackDone = false;
						switch (code.wrapperHeader) {
							case 12: {
									nextReason = 1;
									DisconnectBitmap(mode);
									return true;
								}
							case 8: {
									ReplaceLine(code.urlCount);
									blackDone = true;
									break;
								}
							case 10:
							case 11: {
									firstUserData += code.urlCount;
									nameDisposed += code.urlCount;
									break;
								}
							default: {
									DisconnectBitmap(mode);
									return true;
								}
						}
					} while (!blackDone);
					if (firstUserData >= this.wrapperHeader) {
						DisconnectBitmap(mode);
						return true;
					}
					// Two trailing zero runs add nothing, so the empty pair is dropped.
					if (colorMap[valuesHandle - 1] == 0) {
						if (colorMap[valuesHandle - 2] == 0) {
							valuesHandle -= 2;
						}
					}
				}
			}
		}
		/// <summary>
		/// Decodes a two-dimensional row by reading 7-bit mode codes while the column is short of
		/// the width, using position, the next change on the reference line, as the anchor. It
		/// returns false only when input runs out, and every exit pads the line.
		/// </summary>
		bool FreeXmlFile(string mode, int position) {
			Plugin code;
			bool stop = false;
			while (!stop && firstUserData < this.wrapperHeader) {
				if (!CheckForm(out code, 7)) {
					UnregisterPane(mode);
					return false;
				}
				byte kind = code.wrapperHeader;
				switch (kind) {
					// Kind 1 extends the pending run to the end of the next reference pair without
					// closing it.
					case 1: {
							BatchBuildOptions(ref position);
							position += colorMap[logEnabled];
							logEnabled++;
							nameDisposed += position - firstUserData;
							firstUserData = position;
							position += colorMap[logEnabled];
							logEnabled++;
							break;
						}
					case 2: {
							// Which table goes first depends on whether an odd or even number of
							// runs has been emitted, which keeps the two kinds of run alternating.
							if ((valuesHandle - handlerPosition & 1) != 0) {
								bool blackDone;
								do {
									if (!ExitPackage(out code, 13, true)) {
										UnregisterPane(mode);
										return false;
									}
									blackDone = false;
									byte runKind = code.wrapperHeader;
									switch (runKind) {
										case 8: {
												ReplaceLine(code.urlCount);
												blackDone = true;
												// A continue inside the switch jumps to the do-while
												// test, so here it acts like break.
												continue;
											}
										case 10:
										case 11: {
												firstUserData += code.urlCount;
												nameDisposed += code.urlCount;
												continue;
											}
										default: {
												stop = true;
												break;
											}
									}
								} while (!(blackDone | stop));
								if (!stop) {
									bool whiteDone;
									do {
										if (!ExitPackage(out code, 12, false)) {
											UnregisterPane(mode);
											return false;
										}
										whiteDone = false;
										byte runKind = code.wrapperHeader;
										switch (runKind) {
											case 7: {
													ReplaceLine(code.urlCount);
													whiteDone = true;
													break;
												}
											case 9:
											case 11: {
													firstUserData += code.urlCount;
													nameDisposed += code.urlCount;
													break;
												}
											default: {
													stop = true;
													break;
												}
										}
									} while (!(whiteDone | stop));
								}
							} else {
								bool whiteDone;
								do {
									if (!ExitPackage(out code, 12, false)) {
										UnregisterPane(mode);
										return false;
									}
									whiteDone = false;
									byte runKind = code.wrapperHeader;
									switch (runKind) {
										case 7: {
												ReplaceLine(code.urlCount);
												whiteDone = true;
												break;
											}
										case 9:
										case 11: {
												firstUserData += code.urlCount;
												nameDisposed += code.urlCount;
												break;
											}
										default: {
												stop = true;
												break;
											}
									}
								} while (!(whiteDone | stop));
								if (!stop) {
									bool blackDone;
									do {
										if (!ExitPackage(out code, 13, true)) {
											UnregisterPane(mode);
											return false;
										}
										blackDone = false;
										byte runKind = code.wrapperHeader;
										switch (runKind) {
											case 8: {
													ReplaceLine(code.urlCount);
													blackDone = true;
													continue;
												}
											case 10:
											case 11: {
													firstUserData += code.urlCount;
													nameDisposed += code.urlCount;
													continue;
												}
											default: {
													stop = true;
													break;
												}
										}
									} while (!(blackDone | stop));
								}
							}
							if (!stop) {
								BatchBuildOptions(ref position);
							}
							break;
						}
					// Kind 3 ends a run exactly at the reference change; kinds 4 and 5 end it
					// code.urlCount to the right or to the left.
					case 3: {
							BatchBuildOptions(ref position);
							ReplaceLine(position - firstUserData);
							position += colorMap[logEnabled];
							logEnabled++;
							break;
						}
					case 4: {
							BatchBuildOptions(ref position);
							// For example, column 10, position 15 and urlCount 2 give a run of 7,
							// leaving the column at 17.
							ReplaceLine((position - firstUserData) + code.urlCount);
							position += colorMap[logEnabled];
							logEnabled++;
							break;
						}
					case 5: {
							BatchBuildOptions(ref position);
							ReplaceLine((position - firstUserData) - code.urlCount);
							// Moving left steps the reference cursor back one run instead of
							// forward.
							logEnabled--;
							position -= colorMap[logEnabled];
							break;
						}
					case 6: {
							// Kinds 6 and 12 write the rest of the width as one run and stop; kind
							// 12 also consumes 4 more bits and sets nextReason.
							colorMap[valuesHandle] = this.wrapperHeader - firstUserData;
							valuesHandle++;
							stop = true;
							break;
						}
					case 12: {
							colorMap[valuesHandle] = this.wrapperHeader - firstUserData;
							valuesHandle++;
							if (!ClearProcess(4)) {
								UnregisterPane(mode);
								return false;
							} else {
								ReducePartition(4);
								LoadContext(4);
								nextReason = 1;
								stop = true;
								break;
							}
						}
					default: {
							stop = true;
							break;
						}
				}
			}
			// A makeup total still open at the end is closed. If the row is short of the width, a
			// 0 in the next bit ends the row without closing it; otherwise that bit is consumed.
			if (!stop && nameDisposed != 0) {
				if (nameDisposed + firstUserData < this.wrapperHeader) {
					if (!ClearProcess(1)) {
						UnregisterPane(mode);
						return false;
					}
					if (ReducePartition(1) == 0) {
						stop = true;
					}
					if (!stop) {
						LoadContext(1);
					}
				}
				if (!stop) {
					ReplaceLine(0);
				}
			}
			DisconnectBitmap(mode);
			return true;
		}
		/// <summary>
		/// Group4 rows: every row is two-dimensional with no marker search, and a row that ends on
		/// kind 12 (nextReason set) is treated as a failure.
		/// </summary>
		bool UncheckSolution(byte[] buffer, int offset, int count) {
			while (count > 0) {
				firstUserData = 0;
				nameDisposed = 0;
				handlerPosition = variableInstance;
				valuesHandle = variableInstance;
				logEnabled = activeReason;
				int position = colorMap[logEnabled];
				logEnabled++;
				bool decoded = FreeXmlFile(ActivatorInfo.CheckClient(27492), position);
				if (decoded && nextReason != 0) {
					decoded = false;
				}
				if (decoded) {
					CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
					ReplaceLine(0);
					ShowNetwork(ref variableInstance, ref activeReason);
					offset += childPath;
					count -= childPath;
					activeFont++;
					continue;
				} else {
					// On failure, 13 bits are skipped before the partial row is painted and false
					// is returned.
					TogglePane(13);
					LoadContext(13);
					CheckPane(buffer, offset, colorMap, handlerPosition, valuesHandle, this.wrapperHeader);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// One code table entry: the kind, the bit length of the code and the run length.
		/// </summary>
		struct Plugin {
			internal byte wrapperHeader;
			internal byte syncObjectCollection;
			internal int urlCount;
			internal Plugin(byte kind, byte bits, int run) {
				this.wrapperHeader = kind;
				this.syncObjectCollection = bits;
				this.urlCount = run;
			}
			internal static Plugin LoadConfig(int[] table, int index) {
				// Entries are three ints wide, so index 5 reads table[15..17].
				int entry = index * 3;
				return new Plugin((byte) table[entry], (byte) table[entry + 1], table[entry + 2]);
			}
		}
		enum ComponentLoader {
			wrapperHeader,
			syncObjectCollection,
			urlCount,
			rootQuery
		}
	}
}
