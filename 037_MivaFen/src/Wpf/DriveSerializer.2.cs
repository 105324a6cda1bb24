/*
 * Decodes bilevel image data compressed with the CCITT one-dimensional, Group 3 and Group 4
 * schemes into packed rows of bits. ExitFunction walks the rows strip by strip, resetting the bit
 * reader and run arrays at each strip start, and SavePlugin decodes one row per call according to
 * nameEnabled. Bits are pulled from the strip bytes into the nameMap buffer and matched against
 * code tables to yield run lengths. These runs are collected in variableSet, whose two halves hold
 * the current row's runs and the previous row's runs, which serve as the reference for
 * two-dimensional rows. AllocateBuilder paints the runs into output bytes, and the halves are
 * swapped after each two-dimensional row.
 */
namespace MivaFen.Wpf
{
	internal partial class DriveSerializer
	{
		/// <summary>
		/// Code tables with three ints per entry (state, bit width, run length), read through
		/// WindowEditor.CopyAddin. fontHandle is indexed by the next 7 bits, nextVariable by 12
		/// bits for first-of-pair runs, and rootManager by 13 bits for second-of-pair runs.
		/// </summary>
		private static readonly int[] fontHandle;

		private static readonly int[] nextVariable;

		private static readonly int[] rootManager;

		/// <summary>
		/// Partial-byte masks indexed by run length; AllocateBuilder uses them when a run fits
		/// inside one byte.
		/// </summary>
		private static readonly byte[] versionList;

		/// <summary>
		/// Byte translation tables; DisposeResource picks one of these two by lockMap, and every
		/// byte fetched into the bit buffer is passed through it.
		/// </summary>
		private static readonly byte[] namesPosition;

		private static readonly byte[] nextColor;

		private enum OptionsScope
		{
			logPosition,
			managerInitialized,
			pathHeader,
			firstWindow
		}

		/// <summary>
		/// One looked-up code: state says what kind of code matched, width is how many bits it
		/// used, and param is its run length or offset.
		/// </summary>
		private struct WindowEditor
		{
			internal byte state;

			internal byte width;

			internal int param;

			internal WindowEditor(byte state, byte width, int param)
			{
				this.state = state;
				this.width = width;
				this.param = param;
			}

			/// <summary>
			/// Entry i occupies table[3i] to table[3i+2]; for example, index 5 reads elements 15,
			/// 16 and 17.
			/// </summary>
			internal static WindowEditor CopyAddin(int[] table, int index)
			{
				int offset = index * 3;
				return new WindowEditor((byte)table[offset], (byte)table[offset + 1], table[offset + 2]);
			}
		}

		/// <summary>
		/// Decodes every row into a new stream, one row of generatorDisposed bytes per SavePlugin
		/// call, and writes each row whether or not the call succeeded. The strip is row /
		/// pathHeader, or 0 for every row when pathHeader is 0; with 16 rows per strip, row 35
		/// falls in strip 2. At each strip change, the byte source, read position, length, run
		/// arrays and bit reader are all reset, so no bits carry across strips.
		/// </summary>
		internal MivaFen.Core.PdfBlockStream ExitFunction()
		{
			MivaFen.Core.PdfBlockStream pdfBlockStream = new MivaFen.Core.PdfBlockStream();
			byte[] rowBuffer = new byte[generatorDisposed];
			int currentStrip = -1;
			for (int row = 0; row < managerInitialized; row++)
			{
				int strip = ((pathHeader != 0) ? (row / pathHeader) : 0);
				if (strip != currentStrip)
				{
					propStoreAvailable = firstWindow[strip];
					messagePosition = 0;
					lineCollection = propStoreAvailable.Length;
					DeletePane();
					DisposeResource(0);
					currentStrip = strip;
				}
				SavePlugin(rowBuffer, 0, generatorDisposed, 0);
				pdfBlockStream.Write(rowBuffer, 0, generatorDisposed);
			}
			return pdfBlockStream;
		}

		internal bool IncreaseToolbar()
		{
			return DeletePane();
		}

		/// <summary>
		/// Clears the bit buffer and the end-of-line flag at a strip start. When a reference half
		/// exists, it sets that half to one run as wide as the row followed by a zero run, so the
		/// first two-dimensional row is coded against an all-cleared row.
		/// </summary>
		internal bool DisposeResource(short plane)
		{
			currentNode = 0;
			nameMap = 0;
			versionEnabled = 0;
			nextPath = ((lockMap == 1) ? namesPosition : nextColor);
			if (activeCaption >= 0)
			{
				variableSet[activeCaption] = this.logPosition;
				variableSet[activeCaption + 1] = 0;
			}
			firstVersion = 0;
			return true;
		}

		/// <summary>
		/// Decodes one row into buffer at offset; count is in bytes, and each row uses up
		/// generatorDisposed of it. Any other compression returns false.
		/// </summary>
		internal bool SavePlugin(byte[] buffer, int offset, int count, short plane)
		{
			switch (nameEnabled)
			{
			case MivaFen.Imaging.Tiff.TiffCompression.CCITT1D:
				// Makes GenerateCommand drop the leftover bits of the current byte after each row,
				// so every row starts on a byte boundary.
				addressInstance = true;
				return GenerateCommand(buffer, offset, count);
			case MivaFen.Imaging.Tiff.TiffCompression.Group3Fax:
				return ClonePane(buffer, offset, count);
			case MivaFen.Imaging.Tiff.TiffCompression.Group4Fax:
				return CleanMemory(buffer, offset, count);
			default:
				return false;
			}
		}

		internal bool ListStream(byte[] buffer, int offset, int count, short plane)
		{
			return SavePlugin(buffer, offset, count, plane);
		}

		internal bool ToggleDevice(byte[] buffer, int offset, int count, short plane)
		{
			return SavePlugin(buffer, offset, count, plane);
		}

		/// <summary>
		/// Moves the reference position along the reference row two runs at a time, so it keeps
		/// landing on the same kind of change. It stops once it passes the current position
		/// namesLength or reaches the width. While no run of the current row is written yet, it
		/// does not move.
		/// </summary>
		private void EnableTextFile(ref int referencePosition)
		{
			if (nextLog != outputHandle)
			{
				while (referencePosition <= namesLength && referencePosition < this.logPosition)
				{
					referencePosition += variableSet[reasonToken] + variableSet[reasonToken + 1];
					reasonToken += 2;
				}
			}
		}

		/// <summary>
		/// Used to exchange the current and reference halves, so the row just decoded becomes the
		/// reference for the next one.
		/// </summary>
		private static void QuoteCommand(ref int first, ref int second)
		{
			int temp = first;
			first = second;
			second = temp;
		}

		/// <summary>
		/// True for indexes that are multiples of 4; AllocateBuilder fills single bytes until this
		/// holds before writing long stretches.
		/// </summary>
		private static bool SplitSelection(int value)
		{
			return value % 4 == 0;
		}

		private static bool DeployBuilder(int value)
		{
			return value % 2 == 0;
		}

		/// <summary>
		/// Writes count copies of value from position onward and advances position. AllocateBuilder
		/// only passes the 0 to 7 bytes left after its aligned fill, and counts outside 1 to 7
		/// leave the buffer untouched.
		/// </summary>
		private static void OpenEmulator(int count, byte[] buffer, ref int position, byte value)
		{
			if (count > 7 || count <= 0)
			{
				return;
			}
			for (int index = count; index > 0; index--)
			{
				buffer[position + index - 1] = value;
			}
			position += count;
		}

		/// <summary>
		/// Paints runs[start..end) from bit 0 of buffer[offset], most significant bit first: the
		/// first run of each pair clears bits and the second sets them. An odd run count gets a
		/// zero run appended so the pairs line up.
		/// </summary>
		private static void AllocateBuilder(byte[] buffer, int offset, int[] runs, int start, int end, int width)
		{
			if (((end - start) & 1) != 0)
			{
				runs[end] = 0;
				end++;
			}
			for (var position = 0; start < end; start += 2)
			{
				int run = runs[start];
				// A run past the row end, or a negative one that the unsigned cast turns huge, is
				// cut to what remains and written back. For example, width 1728, position 1700 and
				// run 50 give 28.
				if ((uint)(position + run) > (uint)width || (uint)run > (uint)width)
				{
					runs[start] = width - position;
					run = runs[start];
				}
				if (run != 0)
				{
					int index = offset + (position >> 3);
					int bit = position & 7;
					// A run that spills past the current byte is painted as a partial head byte,
					// then whole bytes, then a partial tail.
					if (run > 8 - bit)
					{
						if (bit != 0)
						{
							buffer[index] &= (byte)(255 << 8 - bit);
							index++;
							run -= 8 - bit;
						}
						int byteCount = run >> 3;
						if (byteCount != 0)
						{
							// With 8 or more whole bytes, single bytes are filled until the index
							// is a multiple of 4, then a multiple of 4 bytes in one loop, leaving
							// at most 3 bytes; shorter stretches of at most 7 bytes go straight to
							// OpenEmulator.
							if (byteCount / 4 > 1)
							{
								while (byteCount != 0 && !SplitSelection(index))
								{
									buffer[index++] = 0;
									byteCount--;
								}
								int alignedCount = byteCount - byteCount % 4;
								byteCount -= alignedCount;
								for (int stop = alignedCount + index; index < stop; index++)
								{
									buffer[index] = 0;
								}
							}
							OpenEmulator(byteCount, buffer, ref index, 0);
							run &= 7;
						}
						if (run != 0)
						{
							// 255 >> run clears the top run bits of the tail byte; for example,
							// run 3 keeps only 0x1F.
							buffer[index] &= (byte)(255 >> run);
						}
					}
					else
					{
						// A run that fits in the current byte clears the versionList mask for its
						// length, shifted down to its starting bit.
						buffer[index] &= (byte)(~(versionList[run] >> bit));
					}
					position += runs[start];
				}
				run = runs[start + 1];
				if ((uint)(position + run) > (uint)width || (uint)run > (uint)width)
				{
					runs[start + 1] = width - position;
					run = runs[start + 1];
				}
				if (run != 0)
				{
					int index = offset + (position >> 3);
					int bit = position & 7;
					if (run > 8 - bit)
					{
						if (bit != 0)
						{
							buffer[index] |= (byte)(255 >> bit);
							index++;
							run -= 8 - bit;
						}
						int byteCount = run >> 3;
						if (byteCount != 0)
						{
							if (byteCount / 4 > 1)
							{
								while (byteCount != 0 && !SplitSelection(index))
								{
									buffer[index++] = byte.MaxValue;
									byteCount--;
								}
								int alignedCount = byteCount - byteCount % 4;
								byteCount -= alignedCount;
								for (int stop = alignedCount + index; index < stop; index++)
								{
									buffer[index] = byte.MaxValue;
								}
							}
							OpenEmulator(byteCount, buffer, ref index, byte.MaxValue);
							run &= 7;
						}
						if (run != 0)
						{
							// 65280 >> run cast to a byte sets the top run bits; for example, run
							// 3 gives 0x1FE0, whose low byte 0xE0 sets three bits.
							buffer[index] |= (byte)(65280 >> run);
						}
					}
					else
					{
						buffer[index] |= (byte)(versionList[run] >> bit);
					}
					position += runs[start + 1];
				}
			}
		}

		/// <summary>
		/// True once every byte of the current strip has been fetched.
		/// </summary>
		private bool UpdateStub()
		{
			return messagePosition >= lineCollection;
		}

		/// <summary>
		/// Peeks at the low bitCount bits of the buffer without consuming them.
		/// </summary>
		private int RebuildMenu(int bitCount)
		{
			return nameMap & ((1 << bitCount) - 1);
		}

		private void ConnectMemory(int bitCount)
		{
			currentNode -= bitCount;
			nameMap >>= bitCount;
		}

		/// <summary>
		/// Ensures bitCount bits are buffered by fetching at most one byte, so it serves bitCount
		/// up to 8. Each byte is translated through nextPath and placed above the bits already
		/// held. At the strip end, it fails only when no bits remain; otherwise it claims bitCount
		/// bits, and the missing high bits read as zero.
		/// </summary>
		private bool CleanWindow(int bitCount)
		{
			if (currentNode < bitCount)
			{
				if (UpdateStub())
				{
					if (currentNode == 0)
					{
						return false;
					}
					currentNode = bitCount;
				}
				else
				{
					nameMap |= nextPath[(int)propStoreAvailable[messagePosition]] << currentNode;
					messagePosition++;
					currentNode += 8;
				}
			}
			return true;
		}

		/// <summary>
		/// Like CleanWindow but fetches up to two bytes, for codes of up to 16 bits; running out of
		/// data before the second fetch does not fail.
		/// </summary>
		private bool ExitComponent(int bitCount)
		{
			if (currentNode < bitCount)
			{
				if (UpdateStub())
				{
					if (currentNode == 0)
					{
						return false;
					}
					currentNode = bitCount;
				}
				else
				{
					nameMap |= nextPath[(int)propStoreAvailable[messagePosition]] << currentNode;
					messagePosition++;
					currentNode += 8;
					if (currentNode < bitCount)
					{
						if (UpdateStub())
						{
							currentNode = bitCount;
						}
						else
						{
							nameMap |= nextPath[(int)propStoreAvailable[messagePosition]] << currentNode;
							messagePosition++;
							currentNode += 8;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a two-dimensional mode code: it peeks 7 bits, looks them up in fontHandle and
		/// consumes only the matched code's width.
		/// </summary>
		private bool FormatDrive(out WindowEditor code, int bitCount)
		{
			if (!CleanWindow(bitCount))
			{
				code = default(WindowEditor);
				return false;
			}
			code = WindowEditor.CopyAddin(fontHandle, RebuildMenu(bitCount));
			ConnectMemory(code.width);
			return true;
		}

		/// <summary>
		/// Reads a run code from the 12-bit first-of-pair table or, when black is true, the 13-bit
		/// second-of-pair table, consuming only the matched width.
		/// </summary>
		private bool RebuildTextFile(out WindowEditor code, int bitCount, bool black)
		{
			if (!ExitComponent(bitCount))
			{
				code = default(WindowEditor);
				return false;
			}
			code = (black ? WindowEditor.CopyAddin(rootManager, RebuildMenu(bitCount)) : WindowEditor.CopyAddin(nextVariable, RebuildMenu(bitCount)));
			ConnectMemory(code.width);
			return true;
		}

		/// <summary>
		/// Skips to just past an end-of-line mark. Unless one was already consumed (versionEnabled
		/// set), it slides one bit at a time until 11 zero bits are buffered. It then drops whole
		/// zero bytes and single zero bits up to the next 1 bit, which it also consumes. It fails
		/// only when the strip runs out.
		/// </summary>
		private bool FindDeployment()
		{
			if (versionEnabled == 0)
			{
				while (true)
				{
					if (!ExitComponent(11))
					{
						return false;
					}
					if (RebuildMenu(11) == 0)
					{
						break;
					}
					ConnectMemory(1);
				}
			}
			while (true)
			{
				if (!CleanWindow(8))
				{
					return false;
				}
				if (RebuildMenu(8) != 0)
				{
					break;
				}
				ConnectMemory(8);
			}
			while (RebuildMenu(1) == 0)
			{
				ConnectMemory(1);
			}
			ConnectMemory(1);
			versionEnabled = 0;
			return true;
		}

		/// <summary>
		/// Sizes variableSet from the row width rounded up to a multiple of 32, doubled for Group 3
		/// and Group 4 so a reference half follows the current half. For example, width 100 gives
		/// 128, doubled to 256, an array of 512 ints, with the reference half at index 256. A zero
		/// size, or one that would overflow int, returns false.
		/// </summary>
		private bool DeletePane()
		{
			bool usesReference = nameEnabled == MivaFen.Imaging.Tiff.TiffCompression.Group3Fax || nameEnabled == MivaFen.Imaging.Tiff.TiffCompression.Group4Fax;
			variableSet = null;
			int runCount = (logPosition + 31) / 32 * 32;
			if (usesReference)
			{
				long doubled = (long)runCount * 2L;
				if (doubled > int.MaxValue)
				{
					return false;
				}
				runCount = (int)doubled;
			}
			if (runCount == 0 || (long)runCount * 2L > int.MaxValue)
			{
				return false;
			}
			variableSet = new int[2 * runCount];
			variableCache = 0;
			if (usesReference)
			{
				activeCaption = runCount;
			}
			else
			{
				activeCaption = -1;
			}
			switch (nameEnabled)
			{
			case MivaFen.Imaging.Tiff.TiffCompression.Group3Fax:
				timerHandle = new byte[generatorDisposed + 1];
				break;
			case MivaFen.Imaging.Tiff.TiffCompression.Group4Fax:
				timerHandle = new byte[generatorDisposed + 1];
				break;
			default:
				timerHandle = null;
				break;
			}
			return true;
		}

		/// <summary>
		/// Decodes one-dimensional rows: each pass resets the position and run index, decodes a row
		/// with ViewGroup and paints it. On failure the partial row is still painted, and false is
		/// returned.
		/// </summary>
		private bool GenerateCommand(byte[] buffer, int offset, int count)
		{
			int runStart = variableCache;
			while (count > 0)
			{
				namesLength = 0;
				queryEnabled = 0;
				nextLog = runStart;
				bool decoded = ViewGroup(FunctionContext.SearchEditor(27301));
				if (decoded)
				{
					AllocateBuilder(buffer, offset, variableSet, runStart, nextLog, this.logPosition);
					if (addressInstance)
					{
						// Drops the bits left from the current byte; for example, 13 buffered bits
						// lose 13 - 8 = 5, leaving 8.
						int skip = currentNode - (currentNode & -8);
						ConnectMemory(skip);
					}
					offset += generatorDisposed;
					count -= generatorDisposed;
					firstVersion++;
					continue;
				}
				AllocateBuilder(buffer, offset, variableSet, runStart, nextLog, this.logPosition);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Decodes one-dimensional rows that each begin with an end-of-line mark. If the mark is
		/// missing, the row is padded to the width before being painted and false is returned.
		/// </summary>
		private bool UnregisterXmlFile(byte[] buffer, int offset, int count)
		{
			outputHandle = variableCache;
			while (count > 0)
			{
				namesLength = 0;
				queryEnabled = 0;
				nextLog = outputHandle;
				if (!FindDeployment())
				{
					DisconnectAspect(FunctionContext.SearchEditor(27328));
					AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
					return false;
				}
				if (!ViewGroup(FunctionContext.SearchEditor(27328)))
				{
					AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
					return false;
				}
				AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
				offset += generatorDisposed;
				count -= generatorDisposed;
				firstVersion++;
			}
			return true;
		}

		/// <summary>
		/// Decodes Group 3 rows. After the end-of-line mark, one bit chooses the coding: nonzero
		/// means a one-dimensional row via ViewGroup, zero means a two-dimensional row via
		/// ClearConnection against the reference half. referencePosition starts at the end of the
		/// first reference run.
		/// </summary>
		private bool ClonePane(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				namesLength = 0;
				queryEnabled = 0;
				nextLog = variableCache;
				outputHandle = variableCache;
				bool failed = false;
				if (!FindDeployment())
				{
					failed = true;
				}
				if (!failed && !CleanWindow(1))
				{
					failed = true;
				}
				if (!failed)
				{
					int oneDimensional = RebuildMenu(1);
					ConnectMemory(1);
					reasonToken = activeCaption;
					int referencePosition = variableSet[reasonToken];
					reasonToken++;
					bool decoded = false;
					decoded = ((oneDimensional != 0) ? ViewGroup(FunctionContext.SearchEditor(27353)) : ClearConnection(FunctionContext.SearchEditor(27353), referencePosition));
					if (decoded)
					{
						AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
						// The row is painted before this zero run is appended, and only then are
						// the halves swapped.
						GenerateIcon(0);
						QuoteCommand(ref variableCache, ref activeCaption);
						offset += generatorDisposed;
						count -= generatorDisposed;
						firstVersion++;
						continue;
					}
				}
				else
				{
					// With no end-of-line mark or mode bit, DisconnectAspect pads the empty row to
					// one cleared run of the full width.
					DisconnectAspect(FunctionContext.SearchEditor(27353));
				}
				AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Closes a run whose stored length is the pending makeup total plus length. Only length is
		/// added to the position, because makeup codes already advanced it; for example, pending 64
		/// and length 5 store 69 and advance namesLength by 5.
		/// </summary>
		private void GenerateIcon(int length)
		{
			variableSet[nextLog] = queryEnabled + length;
			nextLog++;
			namesLength += length;
			queryEnabled = 0;
		}

		/// <summary>
		/// Forces the row's runs to sum to exactly the width: it flushes any pending run, drops
		/// trailing runs while the total overshoots, then pads with a cleared run. For example,
		/// width 100 with runs 60 and 50 drops the 50; the count is then odd, so a zero run is
		/// added and 40 fills the rest, giving 60, 0, 40.
		/// </summary>
		private void DisconnectAspect(string module)
		{
			if (queryEnabled != 0)
			{
				GenerateIcon(0);
			}
			if (namesLength != this.logPosition)
			{
				while (namesLength > this.logPosition && nextLog > outputHandle)
				{
					nextLog--;
					namesLength -= variableSet[nextLog];
				}
				if (namesLength < this.logPosition)
				{
					if (namesLength < 0)
					{
						namesLength = 0;
					}
					if (((nextLog - outputHandle) & 1) != 0)
					{
						GenerateIcon(0);
					}
					GenerateIcon(this.logPosition - namesLength);
				}
				else if (namesLength > this.logPosition)
				{
					// When no more runs can be dropped and the total still overshoots, a
					// full-width run and a zero run are appended.
					GenerateIcon(this.logPosition);
					GenerateIcon(0);
				}
			}
		}

		private void ReduceStore(string module)
		{
			DisconnectAspect(module);
		}

		/// <summary>
		/// Decodes a one-dimensional row as alternating first-of-pair and second-of-pair runs.
		/// Terminating codes (state 7, or 8 in the second table) close a run, and makeup codes (9
		/// or 11, and 10 or 11) only add to it. State 12 flags an end-of-line, and any other state
		/// ends the row. Every exit goes through DisconnectAspect, and false means bits ran out.
		/// </summary>
		private bool ViewGroup(string module)
		{
			while (true)
			{
				WindowEditor code;
				if (!RebuildTextFile(out code, 12, false))
				{
					DisconnectAspect(module);
					return false;
				}
				bool whiteTerminated = false;
				switch (code.state)
				{
				case 12:
					versionEnabled = 1;
					DisconnectAspect(module);
					return true;
				case 7:
					GenerateIcon(code.param);
					whiteTerminated = true;
					break;
				case 9:
				case 11:
					namesLength += code.param;
					queryEnabled += code.param;
					break;
				default:
					DisconnectAspect(module);
					return true;
				}
				if (!whiteTerminated)
				{
					continue;
				}
				if (namesLength >= this.logPosition)
				{
					DisconnectAspect(module);
					return true;
				}
				bool blackTerminated;
				do
				{
					if (!RebuildTextFile(out code, 13, true))
					{
						DisconnectAspect(module);
						return false;
					}
					blackTerminated = false;
					switch (code.state)
					{
					case 12:
						versionEnabled = 1;
						DisconnectAspect(module);
						return true;
					case 8:
						GenerateIcon(code.param);
						blackTerminated = true;
						break;
					case 10:
					case 11:
						namesLength += code.param;
						queryEnabled += code.param;
						break;
					default:
						DisconnectAspect(module);
						return true;
					}
				}
				while (!blackTerminated);
				if (namesLength >= this.logPosition)
				{
					DisconnectAspect(module);
					return true;
				}
				// A pair of zero-length runs adds nothing, so it is removed to keep the run list
				// from growing.
				if (variableSet[nextLog - 1] == 0 && variableSet[nextLog - 2] == 0)
				{
					nextLog -= 2;
				}
			}
		}

		/// <summary>
		/// Decodes a two-dimensional row against the reference half, starting at reasonToken with
		/// referencePosition at the first reference change. Each 7-bit mode code either extends the
		/// run without closing it, reads two explicit runs, or closes a run at an offset from the
		/// reference change. The loop stops at the width, on state 6 or 12, or on an unknown state.
		/// </summary>
		private bool ClearConnection(string module, int referencePosition)
		{
			bool done = false;
			while (!done && namesLength < this.logPosition)
			{
				WindowEditor code;
				if (!FormatDrive(out code, 7))
				{
					ReduceStore(module);
					return false;
				}
				byte mode = code.state;
				switch (mode)
				{
				// State 1 extends the current run to the end of the next reference pair without
				// closing it, then moves referencePosition one run further.
				case 1:
					EnableTextFile(ref referencePosition);
					referencePosition += variableSet[reasonToken];
					reasonToken++;
					queryEnabled += referencePosition - namesLength;
					namesLength = referencePosition;
					referencePosition += variableSet[reasonToken];
					reasonToken++;
					break;
				case 2:
					// An odd number of runs so far means the next run is a second-of-pair run, so
					// the 13-bit table is read first; otherwise the 12-bit table comes first.
					if (((nextLog - outputHandle) & 1) != 0)
					{
						bool blackTerminated;
						do
						{
							if (!RebuildTextFile(out code, 13, true))
							{
								ReduceStore(module);
								return false;
							}
							blackTerminated = false;
							byte state = code.state;
							if (state != 8)
							{
								if ((uint)(state - 10) <= 1u)
								{
									namesLength += code.param;
									queryEnabled += code.param;
								}
								else
								{
									done = true;
								}
							}
							else
							{
								GenerateIcon(code.param);
								blackTerminated = true;
							}
						}
						while (!(blackTerminated | done));
						if (done)
						{
							break;
						}
						bool whiteTerminated;
						do
						{
							if (!RebuildTextFile(out code, 12, false))
							{
								ReduceStore(module);
								return false;
							}
							whiteTerminated = false;
							byte state = code.state;
							switch (state)
							{
							case 7:
								GenerateIcon(code.param);
								whiteTerminated = true;
								break;
							case 9:
							case 11:
								namesLength += code.param;
								queryEnabled += code.param;
								break;
							default:
								done = true;
								break;
							}
						}
						while (!(whiteTerminated | done));
						if (done)
						{
							break;
						}
					}
					else
					{
						bool whiteTerminated;
						do
						{
							if (!RebuildTextFile(out code, 12, false))
							{
								ReduceStore(module);
								return false;
							}
							whiteTerminated = false;
							byte state = code.state;
							switch (state)
							{
							case 7:
								GenerateIcon(code.param);
								whiteTerminated = true;
								break;
							case 9:
							case 11:
								namesLength += code.param;
								queryEnabled += code.param;
								break;
							default:
								done = true;
								break;
							}
						}
						while (!(whiteTerminated | done));
						if (done)
						{
							break;
						}
						bool blackTerminated;
						do
						{
							if (!RebuildTextFile(out code, 13, true))
							{
								ReduceStore(module);
								return false;
							}
							blackTerminated = false;
							byte state = code.state;
							if (state != 8)
							{
								if ((uint)(state - 10) <= 1u)
								{
									namesLength += code.param;
									queryEnabled += code.param;
								}
								else
								{
									done = true;
								}
							}
							else
							{
								GenerateIcon(code.param);
								blackTerminated = true;
							}
						}
						while (!(blackTerminated | done));
					}
					if (!done)
					{
						EnableTextFile(ref referencePosition);
					}
					break;
				// States 3, 4 and 5 close a run ending at the reference change, at it plus param,
				// or at it minus param. State 5 also steps the reference back one run instead of
				// forward.
				case 3:
					EnableTextFile(ref referencePosition);
					GenerateIcon(referencePosition - namesLength);
					referencePosition += variableSet[reasonToken];
					reasonToken++;
					break;
				case 4:
					EnableTextFile(ref referencePosition);
					GenerateIcon(referencePosition - namesLength + code.param);
					referencePosition += variableSet[reasonToken];
					reasonToken++;
					break;
				case 5:
					EnableTextFile(ref referencePosition);
					GenerateIcon(referencePosition - namesLength - code.param);
					reasonToken--;
					referencePosition -= variableSet[reasonToken];
					break;
				// State 6 fills the rest of the width with one run and stops.
				case 6:
					variableSet[nextLog] = this.logPosition - namesLength;
					nextLog++;
					done = true;
					break;
				// State 12, an end-of-line, does the same, then discards the 4 bits after it and
				// sets versionEnabled.
				case 12:
					variableSet[nextLog] = this.logPosition - namesLength;
					nextLog++;
					if (!CleanWindow(4))
					{
						ReduceStore(module);
						return false;
					}
					RebuildMenu(4);
					ConnectMemory(4);
					versionEnabled = 1;
					done = true;
					break;
				default:
					done = true;
					break;
				}
			}
			// A run still pending after the loop is closed with length zero. The exception is when
			// pending plus position is below the width and the next bit is 0; a 1 bit there is
			// consumed.
			if (!done && queryEnabled != 0)
			{
				if (queryEnabled + namesLength < this.logPosition)
				{
					if (!CleanWindow(1))
					{
						ReduceStore(module);
						return false;
					}
					if (RebuildMenu(1) == 0)
					{
						done = true;
					}
					if (!done)
					{
						ConnectMemory(1);
					}
				}
				if (!done)
				{
					GenerateIcon(0);
				}
			}
			DisconnectAspect(module);
			return true;
		}

		/// <summary>
		/// Decodes Group 4 rows: each row is decoded two-dimensionally against the reference half
		/// with no end-of-line search, and an end-of-line met inside a row counts as failure. After
		/// a success the halves are swapped as in ClonePane; after a failure, 13 bits are consumed
		/// and the partial row is painted.
		/// </summary>
		private bool CleanMemory(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				namesLength = 0;
				queryEnabled = 0;
				outputHandle = variableCache;
				nextLog = variableCache;
				reasonToken = activeCaption;
				int referencePosition = variableSet[reasonToken];
				reasonToken++;
				bool decoded = ClearConnection(FunctionContext.SearchEditor(27378), referencePosition);
				if (decoded && versionEnabled != 0)
				{
					decoded = false;
				}
				if (decoded)
				{
					AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
					GenerateIcon(0);
					QuoteCommand(ref variableCache, ref activeCaption);
					offset += generatorDisposed;
					count -= generatorDisposed;
					firstVersion++;
					continue;
				}
				ExitComponent(13);
				ConnectMemory(13);
				AllocateBuilder(buffer, offset, variableSet, outputHandle, nextLog, this.logPosition);
				return false;
			}
			return true;
		}
	}
}
