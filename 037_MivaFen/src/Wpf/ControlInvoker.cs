/*
 * Implements variable-width LZW compression and decompression over the shared OutlineProvider
 * buffer. The encoder (CheckPath to reset, DisposeResource per chunk, AttachBitmap to finish)
 * looks up prefix/byte pairs in the connectionInfo hash table. It writes 9- to 12-bit codes
 * most-significant bit first through ToggleDevice, and emits the clear code 256 when the table
 * fills or the compression ratio stops rising. The decoder (HideAddin to reset, then
 * RebuildOptions through its two wrappers) keeps strings in srvInfo as prefix chains, reads codes
 * in either bit order, and can stop mid-string and resume on the next call through emitCode and
 * nextBits. Both directions share bitLength, bits and bitOffset, and each reset sets them for one
 * direction only.
 */
namespace MivaFen.Wpf
{
    internal class ControlInvoker
	{
		private const short initialBitLength = 9;
		private const short initialEncoderBitLength = 12;
		private const short initialDictCapacity = 256;
		private const short fileEndTag = 257;
		private const short firstDictWord = 258;
		private const short dictMaxCapacity = 4095;
		private const short dictMaxTag = 511;
		private const int dictMaxSize = 9001;
		private const int initialPrevCodeTag = 5;
		private const int firstPrevCodeTag = 5119;
		private const int dictFullCheckSize = 10000;

		/// <summary>
		/// Current code width in bits: 9 after every reset, capped at 12 by the decoder, while the
		/// encoder resets its table before a 13th bit is needed.
		/// </summary>
		private short bitLength;
		/// <summary>
		/// Encoder only: largest code that fits in bitLength bits; once nextDictTag passes it the
		/// width grows by one.
		/// </summary>
		private short maxTag;
		/// <summary>
		/// Decoder mask equal to 2^bitLength - 1 (511 for 9 bits), used to cut a code out of the
		/// bit accumulator.
		/// </summary>
		private int nextBuffer;
		/// <summary>
		/// Bytes of emitCode's string already delivered when a decode call ran out of output space;
		/// 0 means nothing is pending.
		/// </summary>
		private int nextBits;
		/// <summary>
		/// Count of valid pending bits held in the bits accumulator below.
		/// </summary>
		private int bitOffset;
		private int bits;
		/// <summary>
		/// Input bits still available to the decoder; QuoteCommand reports the end code once fewer
		/// than bitLength remain.
		/// </summary>
		private long fileOffset;
		private bool fileEodReached;
		/// <summary>
		/// Next code the encoder assigns, starting at 258 after the clear (256) and end (257)
		/// codes.
		/// </summary>
		private short nextDictTag;
		private int firstCode;
		/// <summary>
		/// Previous decoded code, the prefix of the next table entry; -1 until a clear code has
		/// been read.
		/// </summary>
		private int decodeCode;
		private int emitCode;
		private int dictSize;
		/// <summary>
		/// Output fill level above which the encoder flushes before writing a code; with the
		/// 65536-byte buffer it is 65531, leaving room for the at most two bytes one code adds.
		/// </summary>
		private int dictPrevCodeTag;
		/// <summary>
		/// Decoder table of 5119 entries, each storing a byte string as a link to its prefix entry.
		/// </summary>
		private ServerInfo[] srvInfo;
		/// <summary>
		/// Encoder's current matched string code, or -1 before the first byte after a reset.
		/// </summary>
		private int prefixCode;
		/// <summary>
		/// Input byte count at which the encoder next measures its ratio; moved 10000 bytes ahead
		/// at each check.
		/// </summary>
		private int currentTagCount;
		/// <summary>
		/// Last measured ratio of input bytes times 256 per output bit.
		/// </summary>
		private int compressionRatio;
		/// <summary>
		/// Output bits written since the last table reset.
		/// </summary>
		private int outputBitCount;
		/// <summary>
		/// Input bytes consumed since the last table reset.
		/// </summary>
		private int dictPrevIdxCodeLength;
		/// <summary>
		/// Encoder hash table of 9001 slots keyed by prefix and next byte; a slot whose logPosition
		/// is -1 is empty.
		/// </summary>
		private ConnectionInfo[] connectionInfo;
        private OutlineProvider timerHandle;
        private bool checkFileOffset = true;

		internal ControlInvoker(OutlineProvider logPosition, string managerInitialized)
		{
            timerHandle = logPosition;
		}

		/// <summary>
		/// Drops both tables so the next reset allocates them again.
		/// </summary>
		internal bool RebuildTeltanex()
		{
			srvInfo = null;
			fileEodReached = false;
			connectionInfo = null;
			return true;
		}

		internal bool HideAddin(short logPosition)
		{
			return SelectSolution(logPosition);
		}

		internal bool CheckPath()
		{
			return ExitFunction();
		}

		internal bool AttachBitmap()
		{
			return IncreaseToolbar();
		}

		internal void ChangeVector()
		{
			SavePlugin();
		}

		/// <summary>
		/// Allocates the decoder table on first use and makes entries 0 to 255 one-byte strings:
		/// the byte is both first and last byte, length is 1 and prefix -1 marks a root.
		/// </summary>
		private bool CopyForm()
		{
			if (srvInfo == null)
			{
				srvInfo = new ServerInfo[firstPrevCodeTag];

				// The do-while tests the value before the decrement, so it runs for i = 255 down
				// to 0 inclusive.
				int i = 255;
				int temp;
				do
				{
					srvInfo[i].pathHeader = (byte)i;
					srvInfo[i].firstWindow = (byte)i;
					srvInfo[i].managerInitialized = 1;
					srvInfo[i].logPosition = -1;
					temp = i;
					i = temp - 1;
				} while (temp != 0);

				// Entries 256 and 257 stand for the clear and end codes and get length 0, which
				// RebuildOptions rejects if they are expanded.
				System.Array.Clear(srvInfo, 256, 2);
			}

			return true;
		}

		private bool SelectSolution(short logPosition)
		{
			if (srvInfo == null)
			{
				bool temp = CopyForm();
			}

			// The first two buffered bytes choose maxTag: 511 when byte 0 is 0 and byte 1 has its
			// low bit set, 510 otherwise, with fileEodReached tracking the first case.
			if (timerHandle.logPosition[0] == 0 && (timerHandle.logPosition[1] & 1) != 0)
			{
				if (!fileEodReached)
				{
					bool temp = CopyForm();
					fileEodReached = true;
				}

				maxTag = 511;
			}
			else
			{
				maxTag = 510;
				fileEodReached = false;
			}

			bitLength = 9;
			bits = 0;
			bitOffset = 0;
			nextBits = 0;
			nextBuffer = 511;
			// firstWindow counts the loaded bytes, so shifting by 3 gives the available bits, e.g.
			// 100 bytes give 800 bits.
			fileOffset = (long)timerHandle.firstWindow << 3;
			firstCode = 258;
			// Clears slots 258 up to the end of the table (258 + 4861 = 5119), dropping every
			// learned string.
			System.Array.Clear(srvInfo, firstCode, 4861);
			decodeCode = -1;
			dictSize = nextBuffer - 1;
			return true;
		}

		private bool ToggleActivator(byte[] logPosition, int managerInitialized, int pathHeader)
		{
			return RebuildOptions(logPosition, managerInitialized, pathHeader, false, FunctionContext.SearchEditor(507497));
		}

		private bool NavigateReference(byte[] logPosition, int managerInitialized, int pathHeader)
		{
			return RebuildOptions(logPosition, managerInitialized, pathHeader, true, FunctionContext.SearchEditor(507516));
		}

		/// <summary>
		/// Fills pathHeader bytes of the array starting at managerInitialized; firstWindow selects
		/// least-significant-bit-first reading and widening one code later. Returns true when the
		/// request is filled or the end code is met, false when the data breaks the table rules.
		/// </summary>
		private bool RebuildOptions(byte[] logPosition, int managerInitialized, int pathHeader, bool firstWindow, string lockMap)
		{
			// A string from the previous call is finished first; its bytes still due are its last
			// temp1 bytes, which are the first temp1 links of emitCode's chain.
			if (nextBits != 0)
			{
				int temp = emitCode;
				int temp1 = srvInfo[temp].managerInitialized - nextBits;
				// Still too long: skip the links of the bytes beyond this request and write the
				// next pathHeader bytes backwards. E.g. length 10, 4 delivered, 3 requested: 3
				// links are skipped, bytes 4 to 6 are written and nextBits becomes 7.
				if (temp1 > pathHeader)
				{
					nextBits += pathHeader;
					int x;
					do
					{
						temp = srvInfo[temp].logPosition;
						x = temp1 - 1;
						temp1 = x;
					}
					while (x > pathHeader && temp != -1);

					if (firstWindow || temp != -1)
					{
						int c = pathHeader;
						int y;
						do
						{
							c--;
							logPosition[managerInitialized + c] = srvInfo[temp].pathHeader;
							temp = srvInfo[temp].logPosition;
							y = pathHeader - 1;
							pathHeader = y;
						}
						while (y != 0 && (firstWindow || temp != -1));
					}

					return true;
				}

				// The rest fits: reserve its space, write it backwards from the end, then clear
				// nextBits.
				managerInitialized += temp1;
				pathHeader -= temp1;

				int c1 = 0;
				int temp2;
				do
				{
					c1--;
					logPosition[managerInitialized + c1] = srvInfo[temp].pathHeader;
					temp = srvInfo[temp].logPosition;
					temp2 = temp1 - 1;
					temp1 = temp2;
				}
				while (temp2 != 0 && (firstWindow || temp != -1));

				nextBits = 0;
			}

			short outCode = 0;

			while (pathHeader > 0)
			{
				QuoteCommand(out outCode, firstWindow);

				// 257 ends the data; QuoteCommand also returns it when the input bits run out.
				if (outCode == 257)
				{
					break;
				}

				// Clear code: back to 9 bits with no learned entries; the following code must be a
				// literal, written directly and kept as the prefix of the next entry.
				if (outCode == 256)
				{
					do
					{
						firstCode = 258;
						System.Array.Clear(srvInfo, firstCode, 4861);
						bitLength = 9;
						nextBuffer = 511;
						dictSize = nextBuffer - (firstWindow ? 0 : 1);
						QuoteCommand(out outCode, firstWindow);
					}
					while (outCode == 256);

					if (outCode == 257)
					{
						break;
					}

					if (outCode > 256)
					{
						return false;
					}

					logPosition[managerInitialized] = (byte)outCode;
					managerInitialized++;
					pathHeader--;
					decodeCode = outCode;
					continue;
				}

				// Any other code adds one entry: the previous code's string plus the first byte of
				// the current code's string.
				int tempCode = outCode;

				if (firstCode < 0 || firstCode >= firstPrevCodeTag)
				{
					return false;
				}

				srvInfo[firstCode].logPosition = decodeCode;

				// Fails while decodeCode is still -1, so the data must start with a clear code.
				if (srvInfo[firstCode].logPosition < 0 || srvInfo[firstCode].logPosition >= firstPrevCodeTag)
				{
					return false;
				}

				srvInfo[firstCode].firstWindow = srvInfo[srvInfo[firstCode].logPosition].firstWindow;
				srvInfo[firstCode].managerInitialized = (short)(srvInfo[srvInfo[firstCode].logPosition].managerInitialized + 1);
				// A code not yet in the table can only be the entry being built, whose last byte
				// is its own first byte: with firstCode 258, previous code 65 and current code
				// 258, entry 258 becomes 65, 65.
				srvInfo[firstCode].pathHeader = (tempCode < firstCode) ? srvInfo[tempCode].firstWindow : srvInfo[firstCode].firstWindow;

				// Width grows when the next slot passes dictSize: in most-significant-bit-first
				// mode, filling slot 510 moves to 10 bits with mask 1023 and dictSize 1022.
				if (++firstCode > dictSize)
				{
					if (++bitLength > initialEncoderBitLength)
					{
						bitLength = initialEncoderBitLength;
					}

					nextBuffer = ListStream(bitLength);
					dictSize = nextBuffer - (firstWindow ? 0 : 1);
				}

				decodeCode = outCode;

				if (outCode >= 256)
				{
					int tempOffset = managerInitialized;

					// Length 0 marks the clear and end entries or an unset slot, none of which can
					// be expanded.
					if (srvInfo[tempCode].managerInitialized == 0)
					{
						return false;
					}

					if (firstWindow)
					{
						// Too long for the space left: remember the code, skip its tail links,
						// deliver only the first pathHeader bytes and record that count in
						// nextBits.
						if (srvInfo[tempCode].managerInitialized > pathHeader)
						{
							emitCode = outCode;
							do
							{
								tempCode = srvInfo[tempCode].logPosition;
							}
							while (srvInfo[tempCode].managerInitialized > pathHeader);

							nextBits = pathHeader;
							int c = pathHeader;
							int temp9;

							do
							{
								c--;
								logPosition[managerInitialized + c] = srvInfo[tempCode].pathHeader;
								tempCode = srvInfo[tempCode].logPosition;
								temp9 = pathHeader - 1;
								pathHeader = temp9;
							}
							while (temp9 != 0);

							break;
						}
						else
						{
							// Chains run from the last byte back, so the space is reserved and
							// filled from its end.
							managerInitialized += srvInfo[tempCode].managerInitialized;
							pathHeader -= srvInfo[tempCode].managerInitialized;

							int c = managerInitialized;
							do
							{
								c--;
								logPosition[c] = srvInfo[tempCode].pathHeader;
								tempCode = srvInfo[tempCode].logPosition;
								if (tempCode == -1)
								{
									break;
								}
							} while (c > tempOffset);
						}
					}
					else
					{
						// Same split as above, but every chain walk also stops at a -1 root link
						// and then leaves the loop.
						if (srvInfo[tempCode].managerInitialized > pathHeader)
						{
							emitCode = outCode;
							do
							{
								tempCode = srvInfo[tempCode].logPosition;
							}
							while (tempCode != -1 && srvInfo[tempCode].managerInitialized > pathHeader);

							if (tempCode == -1)
							{
								break;
							}

							nextBits = pathHeader;
							int c = pathHeader;
							int temp;

							do
							{
								c--;
								logPosition[managerInitialized + c] = srvInfo[tempCode].pathHeader;
								tempCode = srvInfo[tempCode].logPosition;

								temp = pathHeader - 1;
								pathHeader = temp;
							} 
							while (temp != 0 && tempCode != -1);

							if (tempCode == -1)
							{
								break;
							}

							OpenEmulator();
							break;
						}
						else
						{
							// A well-formed chain reaches -1 exactly when its length is used up;
							// links left over end decoding here.
							int tempSrvTagBitCount = srvInfo[tempCode].managerInitialized;

							int temp = tempSrvTagBitCount;

							do
							{
								temp--;
								int tempByte = srvInfo[tempCode].pathHeader;
								tempCode = srvInfo[tempCode].logPosition;
								logPosition[managerInitialized + temp] = (byte)tempByte;
							} while (tempCode != -1 && temp > 0);

							if (tempCode != -1)
							{
								OpenEmulator();
								break;
							}

							managerInitialized += tempSrvTagBitCount;
							pathHeader -= tempSrvTagBitCount;
						}
					}
				}
				else
				{
					logPosition[managerInitialized] = (byte)outCode;
					managerInitialized++;
					pathHeader--;
				}
			}

			// Stopping with space left counts as success only when the end code was read.
			if (pathHeader > 0)
			{
				if (outCode == 257)
				{
					return true;
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Allocates the 9001-slot hash table; EnableTextFile marks its slots empty.
		/// </summary>
		internal bool ProcessRegistry()
		{
			connectionInfo = new ConnectionInfo[9001];
			return true;
		}

		/// <summary>
		/// Resets the encoder: 9-bit codes, next code 258, empty hash table, no current string and
		/// zeroed ratio counters.
		/// </summary>
		private bool ExitFunction()
		{
			if (connectionInfo == null)
			{
				bool temp = ProcessRegistry();
			}

			bitLength = 9;
			maxTag = 511;
			nextDictTag = 258;
			bitOffset = 0;
			bits = 0;
			currentTagCount = dictFullCheckSize;
			compressionRatio = 0;
			dictPrevIdxCodeLength = 0;
			outputBitCount = 0;
			dictPrevCodeTag = timerHandle.managerInitialized - 1 - 4;

			EnableTextFile();

			prefixCode = -1;
			return true;
		}

		/// <summary>
		/// Flushes pending buffer bytes, emits the current string and the end code 257, then pads
		/// the last partial byte.
		/// </summary>
		private bool IncreaseToolbar()
		{
			if (timerHandle.pathHeader > 0)
			{
				timerHandle.firstWindow = timerHandle.pathHeader;
				bool temp = timerHandle.ShowCondition();
				timerHandle.pathHeader = 0;
			}

			if (prefixCode != -1)
			{
				ToggleDevice(prefixCode);
				prefixCode = -1;
			}

			ToggleDevice(257);

			if (bitOffset > 0)
			{
				// Parsed as bits << (8 - bitOffset): leftover bits move to the top of the byte
				// with zeros below, e.g. 3 leftover bits shift left by 5.
				timerHandle.logPosition[timerHandle.pathHeader] = (byte)(bits << 8 - bitOffset);
				timerHandle.pathHeader++;
			}

			// The final bytes are only counted in firstWindow; a ShowCondition call writes them.
			timerHandle.firstWindow = timerHandle.pathHeader;
			return true;
		}

		/// <summary>
		/// Compresses pathHeader bytes from the array at managerInitialized; the matched string
		/// stays in prefixCode between calls, so input may arrive in chunks.
		/// </summary>
		internal bool DisposeResource(byte[] logPosition, int managerInitialized, int pathHeader)
		{
			if (prefixCode == -1 && pathHeader > 0)
			{
				ToggleDevice(256);
				prefixCode = logPosition[managerInitialized];
				managerInitialized++;
				pathHeader--;
				dictPrevIdxCodeLength++;
			}

			while(pathHeader > 0)
			{
				int temp = logPosition[managerInitialized];
				managerInitialized++;
				pathHeader--;
				dictPrevIdxCodeLength++;

				// c packs the pair into one key (byte above bit 12, prefix below 4096); i is the
				// first probe slot. E.g. prefix 65 and byte 66 give c = 270401 and i = 2112 ^ 65 =
				// 2049.
				int c = (temp << 12) + prefixCode;
				int i = (temp << 5) ^ prefixCode;

				if (i >= 9001)
				{
					i -= 9001;
				}
			
				if (connectionInfo[i].logPosition == c)
				{
					prefixCode = connectionInfo[i].managerInitialized;
					continue;
				}

				bool flag = false;

				// Slot holds another pair: probe backwards with step 9001 - i (1 when i is 0),
				// wrapping below 0, until a match or an empty slot.
				if (connectionInfo[i].logPosition >= 0)
				{
					int j = 9001 - i;

					if (i == 0)
					{
						j = 1;
					}

					do
					{
						i -= j;

						if (i < 0)
						{
							i += 9001;
						}

						if (connectionInfo[i].logPosition == c)
						{
							prefixCode = connectionInfo[i].managerInitialized;
							flag = true;
							break;
						}
					}
					while (connectionInfo[i].logPosition >= 0);
				}

				if (flag)
				{
					continue;
				}

				// No match: flush a nearly full buffer, emit the current string's code, start a
				// new string with this byte and store the pair in empty slot i.
				if (timerHandle.pathHeader > dictPrevCodeTag)
				{
					timerHandle.firstWindow = timerHandle.pathHeader;
					bool temp1 = timerHandle.ShowCondition();
					timerHandle.pathHeader = 0;
				}

				ToggleDevice(prefixCode);
				prefixCode = temp;
				connectionInfo[i].managerInitialized = nextDictTag;
				nextDictTag++;
				connectionInfo[i].logPosition = c;

				// At 4094 the table is reset; the clear code is written at the old width before
				// the width returns to 9.
				if (nextDictTag == 4094)
				{
					EnableTextFile();
					compressionRatio = 0;
					dictPrevIdxCodeLength = 0;
					outputBitCount = 0;
					nextDictTag = 258;
					ToggleDevice(256);
					bitLength = 9;
					maxTag = 511;
				}
				else
					if (nextDictTag > maxTag)
					{
						bitLength++;
						maxTag = (short)ListStream(bitLength);
					}
					else
						if (dictPrevIdxCodeLength >= currentTagCount)
						{
							currentTagCount = dictPrevIdxCodeLength + 10000;
							int currentSrvTag;

							if (dictPrevIdxCodeLength > 8388607)
							{
								currentSrvTag = outputBitCount >> 8;

								if (currentSrvTag == 0)
								{
									currentSrvTag = int.MaxValue;
								}
								else
								{
									currentSrvTag = dictPrevIdxCodeLength / currentSrvTag;
								}
							}
							else
							{
								currentSrvTag = (dictPrevIdxCodeLength << 8) / outputBitCount;
							}

							if (currentSrvTag <= compressionRatio)
							{
								EnableTextFile();
								compressionRatio = 0;
								dictPrevIdxCodeLength = 0;
								outputBitCount = 0;
								nextDictTag = 258;
								ToggleDevice(256);
								bitLength = 9;
								maxTag = 511;
							}
							else
							{
								compressionRatio = currentSrvTag;
							}
						}
			}

			return true;
		}

		private void SavePlugin()
		{
			srvInfo = null;
			connectionInfo = null;
		}

		/// <summary>
		/// Returns 2^n - 1, the largest n-bit code, e.g. 511 for 9.
		/// </summary>
		private static int ListStream(int logPosition)
		{
			return (1 << logPosition) - 1;
		}

		/// <summary>
		/// Fewer than 8 bits are pending before each call, so adding 9 to 12 bits always yields one
		/// byte and at most two: 7 pending plus 12 gives 19, two bytes out and 3 left.
		/// </summary>
		private void ToggleDevice(int logPosition)
		{ 
			bits = (bits << bitLength) | logPosition; 
			bitOffset += bitLength;
			// Parsed as bits >> (bitOffset - 8); the byte cast keeps the top 8 pending bits.
			timerHandle.logPosition[timerHandle.pathHeader] = (byte)(bits >> bitOffset - 8);
			timerHandle.pathHeader++;
			bitOffset -= 8;
			if (bitOffset >= 8)
			{
				timerHandle.logPosition[timerHandle.pathHeader] = (byte)(bits >> bitOffset - 8);
				timerHandle.pathHeader++;
				bitOffset -= 8;
			}

			outputBitCount += bitLength;
		}

		/// <summary>
		/// Marks all 9001 slots empty, eight per pass from index 9000 down: 1125 passes cover slots
		/// 1 to 9000, temp ends at -7, and the tail loop clears slot 0.
		/// </summary>
		private void EnableTextFile()
		{
			int i = 9000;

			int temp = 9001 - 8;
			do
			{
				temp = temp - 8;
				connectionInfo[i - 7].logPosition = -1;
				connectionInfo[i - 6].logPosition = -1;
				connectionInfo[i - 5].logPosition = -1;
				connectionInfo[i - 4].logPosition = -1;
				connectionInfo[i - 3].logPosition = -1;
				connectionInfo[i - 2].logPosition = -1;
				connectionInfo[i - 1].logPosition = -1;
				connectionInfo[i].logPosition = -1;
				i = i - 8;
			} while (temp >= 0);

			temp = temp + 8;

			while (temp > 0)
			{
				connectionInfo[i].logPosition = -1;
				temp--;
				i--;
			}
		}

		/// <summary>
		/// Reads the next code in the chosen bit order; with checkFileOffset set, fewer than
		/// bitLength remaining bits yield 257 without reading.
		/// </summary>
		private void QuoteCommand(out short logPosition, bool managerInitialized)
		{
			if (checkFileOffset)
			{
				if (fileOffset < bitLength)
				{
					logPosition = 257;
					return;
				}

				if (managerInitialized)
				{
					DeployBuilder(out logPosition);
				}
				else
				{
					SplitSelection(out logPosition);
				}

				fileOffset -= bitLength;
			}
			else
			{
				if (managerInitialized)
				{
					DeployBuilder(out logPosition);
				}
				else
				{
					SplitSelection(out logPosition);
				}
			}
		}

		/// <summary>
		/// Most-significant bit first: bytes go below the pending bits and the code is taken from
		/// the top. With nothing pending and 9-bit codes it loads 16 bits, returns bits 15 to 7 and
		/// keeps 7 pending.
		/// </summary>
		private void SplitSelection(out short logPosition)
		{
			bits = (bits << 8) | timerHandle.logPosition[timerHandle.pathHeader];
			timerHandle.pathHeader++;
			bitOffset += 8;

			if (bitOffset < bitLength)
			{ 
				bits = (bits << 8) | timerHandle.logPosition[timerHandle.pathHeader];
				timerHandle.pathHeader++;
				bitOffset += 8;
			}

			logPosition = (short)((bits >> bitOffset - bitLength) & nextBuffer);
			bitOffset -= bitLength;
		}

		/// <summary>
		/// Least-significant bit first: bytes go above the pending bits, the code is the low
		/// bitLength bits, then shifted out.
		/// </summary>
		private void DeployBuilder(out short logPosition)
		{
			bits |= timerHandle.logPosition[timerHandle.pathHeader] << bitOffset;
			timerHandle.pathHeader++;
			bitOffset += 8;

			if (bitOffset < bitLength)
			{
				bits |= timerHandle.logPosition[timerHandle.pathHeader] << bitOffset;
				timerHandle.pathHeader++;
				bitOffset += 8;
			}

			logPosition = (short)(bits & nextBuffer);
			bits >>= bitLength;
			bitOffset -= bitLength;
		}

		private void OpenEmulator()
		{
		}

		/// <summary>
		/// Hash slot: logPosition holds the packed prefix/byte key or -1, managerInitialized the
		/// code assigned to that pair.
		/// </summary>
		private struct ConnectionInfo
		{
			internal int logPosition;
			internal short managerInitialized;
		}

		/// <summary>
		/// Decoder entry: logPosition links to the prefix entry (-1 at a root), managerInitialized
		/// is the string length, pathHeader its last byte and firstWindow its first byte.
		/// </summary>
		private struct ServerInfo
		{
			internal int logPosition;
			internal short managerInitialized;
			internal byte pathHeader;
			internal byte firstWindow;
		}
	}
}
