#if NETFX_CORE || NET40 || SILVERLIGHT || WIN8 || WPF_RENDERING || NETSTANDARD1_3 || NETSTANDARD1_6 || NETSTANDARD2_0 || NET45 || NETCOREAPP3_1

using System;

namespace MivaFen.Wpf
{
	internal class ComponentStack
	{
		private const short InitialBits = 9;
		private const short MaxBits = 12;
		private const short ClearCode = 256;
		private const short EndOfInformation = 257;
		private const short FirstCode = 258;
		private const short MaxCode = 4095;
		private const short InitialMaxCode = 511;
		private const int HashSize = 9001;
		private const int HashShift = 5;
		private const int CodeTableSize = 5119;
		private const int CheckGap = 10000;
		private short codeBits;
		private short maxCode;
		private short nextFreeCode;
		private int bitBuffer;
		private int bitCount;
		private int codeMask;
		private int restartCount;
		private long bitsLeft;
		private bool compatMode;
		private int restartCode;
		private int previousCode;
		private int freeEntry;
		private int maxEntry;
		private ComponentStack.CodeEntry[] codeTable;
		private int oldCode;
		private int checkpoint;
		private int ratio;
		private int inputCount;
		private int outputCount;
		private int outputLimit;
		private ComponentStack.HashEntry[] hashTable;
		private Plugin buffer;
		private bool useBitsLeft = true;

		internal ComponentStack(Plugin buffer, string name)
		{
			this.buffer = buffer;
		}

		internal bool EditCommand()
		{
			codeTable = null;
			compatMode = false;
			hashTable = null;
			return true;
		}

		internal bool AddBookmark(short scheme)
		{
			return PreDecodeCore(scheme);
		}

		internal bool SortCommand()
		{
			return PreEncodeCore();
		}

		internal bool DetachDeployment()
		{
			return PostEncodeCore();
		}

		internal void SortConnection()
		{
			CleanupCore();
		}

		private bool SetupDecode()
		{
			if (codeTable == null)
			{
				codeTable = new ComponentStack.CodeEntry[CodeTableSize];
				for (int code = 255; code >= 0; code--)
				{
					codeTable[code].value = (byte)code;
					codeTable[code].firstChar = (byte)code;
					codeTable[code].length = 1;
					codeTable[code].next = -1;
				}
				Array.Clear(codeTable, ClearCode, 2);
			}
			return true;
		}

		private bool PreDecodeCore(short scheme)
		{
			if (codeTable == null)
			{
				SetupDecode();
			}
			if (buffer.handlerHeader[0] == 0 && (buffer.handlerHeader[1] & 1) != 0)
			{
				if (!compatMode)
				{
					SetupDecode();
					compatMode = true;
				}
				maxCode = InitialMaxCode;
			}
			else
			{
				maxCode = InitialMaxCode - 1;
				compatMode = false;
			}
			codeBits = InitialBits;
			bitCount = 0;
			bitBuffer = 0;
			restartCount = 0;
			codeMask = InitialMaxCode;
			bitsLeft = (long)buffer.reasonHeader << 3;
			freeEntry = FirstCode;
			Array.Clear(codeTable, freeEntry, CodeTableSize - FirstCode);
			previousCode = -1;
			maxEntry = codeMask - 1;
			return true;
		}

		private bool Decode(byte[] output, int offset, int count)
		{
			return DecodeCore(output, offset, count, false, MemoryInfo.BatchBuildMethod(507497));
		}

		private bool DecodeCompat(byte[] output, int offset, int count)
		{
			return DecodeCore(output, offset, count, true, MemoryInfo.BatchBuildMethod(507516));
		}

		private bool DecodeCore(byte[] output, int offset, int count, bool compat, string module)
		{
			if (restartCount != 0)
			{
				int entry = restartCode;
				int residue = codeTable[entry].length - restartCount;
				if (residue > count)
				{
					restartCount += count;
					do
					{
						entry = codeTable[entry].next;
						residue--;
					} while (residue > count && entry != -1);
					if (compat || entry != -1)
					{
						int position = count;
						do
						{
							position--;
							output[offset + position] = codeTable[entry].value;
							entry = codeTable[entry].next;
							count--;
						} while (count != 0 && (compat || entry != -1));
					}
					return true;
				}
				offset += residue;
				count -= residue;
				int back = 0;
				do
				{
					back--;
					output[offset + back] = codeTable[entry].value;
					entry = codeTable[entry].next;
					residue--;
				} while (residue != 0 && (compat || entry != -1));
				restartCount = 0;
			}
			short code = 0;
			while (count > 0)
			{
				GetNextCode(out code, compat);
				if (code == EndOfInformation)
				{
					break;
				}
				if (code == ClearCode)
				{
					do
					{
						freeEntry = FirstCode;
						Array.Clear(codeTable, freeEntry, CodeTableSize - FirstCode);
						codeBits = InitialBits;
						codeMask = InitialMaxCode;
						maxEntry = codeMask - (compat ? 0 : 1);
						GetNextCode(out code, compat);
					} while (code == ClearCode);
					if (code == EndOfInformation)
					{
						break;
					}
					if (code > ClearCode)
					{
						return false;
					}
					output[offset] = (byte)code;
					offset++;
					count--;
					previousCode = code;
				}
				else
				{
					int entry = code;
					if (freeEntry < 0 || freeEntry >= CodeTableSize)
					{
						return false;
					}
					codeTable[freeEntry].next = previousCode;
					if (codeTable[freeEntry].next < 0 || codeTable[freeEntry].next >= CodeTableSize)
					{
						return false;
					}
					codeTable[freeEntry].firstChar = codeTable[codeTable[freeEntry].next].firstChar;
					codeTable[freeEntry].length = (short)(codeTable[codeTable[freeEntry].next].length + 1);
					codeTable[freeEntry].value = entry < freeEntry ? codeTable[entry].firstChar : codeTable[freeEntry].firstChar;
					freeEntry++;
					if (freeEntry > maxEntry)
					{
						codeBits++;
						if (codeBits > MaxBits)
						{
							codeBits = MaxBits;
						}
						codeMask = MaxCodeForBits(codeBits);
						maxEntry = codeMask - (compat ? 0 : 1);
					}
					previousCode = code;
					if (code >= ClearCode)
					{
						int start = offset;
						if (codeTable[entry].length == 0)
						{
							return false;
						}
						if (compat)
						{
							if (codeTable[entry].length > count)
							{
								restartCode = code;
								do
								{
									entry = codeTable[entry].next;
								} while (codeTable[entry].length > count);
								restartCount = count;
								int remaining = count;
								do
								{
									remaining--;
									output[offset + remaining] = codeTable[entry].value;
									entry = codeTable[entry].next;
									count--;
								} while (count != 0);
								break;
							}
							offset += codeTable[entry].length;
							count -= codeTable[entry].length;
							int target = offset;
							do
							{
								target--;
								output[target] = codeTable[entry].value;
								entry = codeTable[entry].next;
								if (entry == -1)
								{
									break;
								}
							} while (target > start);
						}
						else
						{
							if (codeTable[entry].length > count)
							{
								restartCode = code;
								do
								{
									entry = codeTable[entry].next;
								} while (entry != -1 && codeTable[entry].length > count);
								if (entry == -1)
								{
									break;
								}
								restartCount = count;
								int remaining = count;
								do
								{
									remaining--;
									output[offset + remaining] = codeTable[entry].value;
									entry = codeTable[entry].next;
									count--;
								} while (count != 0 && entry != -1);
								if (entry == -1)
								{
									break;
								}
								ReportDecodeError();
								break;
							}
							int length = codeTable[entry].length;
							int position = length;
							do
							{
								position--;
								int value = codeTable[entry].value;
								entry = codeTable[entry].next;
								output[offset + position] = (byte)value;
							} while (entry != -1 && position > 0);
							if (entry != -1)
							{
								ReportDecodeError();
								break;
							}
							offset += length;
							count -= length;
						}
					}
					else
					{
						output[offset] = (byte)code;
						offset++;
						count--;
					}
				}
			}
			if (count > 0)
			{
				if (code == EndOfInformation)
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		internal bool ChangeServer()
		{
			hashTable = new ComponentStack.HashEntry[HashSize];
			return true;
		}

		private bool PreEncodeCore()
		{
			if (hashTable == null)
			{
				ChangeServer();
			}
			codeBits = InitialBits;
			maxCode = InitialMaxCode;
			nextFreeCode = FirstCode;
			bitCount = 0;
			bitBuffer = 0;
			checkpoint = CheckGap;
			ratio = 0;
			inputCount = 0;
			outputCount = 0;
			outputLimit = buffer.timerID - 1 - 4;
			ClearHash();
			oldCode = -1;
			return true;
		}

		private bool PostEncodeCore()
		{
			if (buffer.uriMap > 0)
			{
				buffer.reasonHeader = buffer.uriMap;
				buffer.ConnectPath();
				buffer.uriMap = 0;
			}
			if (oldCode != -1)
			{
				PutCode(oldCode);
				oldCode = -1;
			}
			PutCode(EndOfInformation);
			if (bitCount > 0)
			{
				buffer.handlerHeader[buffer.uriMap] = (byte)(bitBuffer << 8 - bitCount);

				buffer.uriMap++;
			}
			buffer.reasonHeader = buffer.uriMap;
			return true;
		}

		internal bool TestDisk(byte[] input, int offset, int count)
		{
			if (oldCode == -1 && count > 0)
			{
				PutCode(ClearCode);
				oldCode = input[offset];
				offset++;
				count--;
				inputCount++;
			}
			while (count > 0)
			{
				int value = input[offset];
				offset++;
				count--;
				inputCount++;
				int hash = (value << MaxBits) + oldCode;
				int index = (value << HashShift) ^ oldCode;
				if (index >= HashSize)
				{
					index -= HashSize;
				}
				if (hashTable[index].hash == hash)
				{
					oldCode = hashTable[index].code;
				}
				else
				{
					bool found = false;
					if (hashTable[index].hash >= 0)
					{
						int step = HashSize - index;
						if (index == 0)
						{
							step = 1;
						}
						do
						{
							index -= step;
							if (index < 0)
							{
								index += HashSize;
							}
							if (hashTable[index].hash == hash)
							{
								oldCode = hashTable[index].code;
								found = true;
								break;
							}
						} while (hashTable[index].hash >= 0);
					}
					if (!found)
					{
						if (buffer.uriMap > outputLimit)
						{
							buffer.reasonHeader = buffer.uriMap;
							buffer.ConnectPath();
							buffer.uriMap = 0;
						}
						PutCode(oldCode);
						oldCode = value;
						hashTable[index].code = nextFreeCode;
						nextFreeCode += 1;
						hashTable[index].hash = hash;
						if (nextFreeCode == MaxCode - 1)
						{
							ClearHash();
							ratio = 0;
							inputCount = 0;
							outputCount = 0;
							nextFreeCode = FirstCode;
							PutCode(ClearCode);
							codeBits = InitialBits;
							maxCode = InitialMaxCode;
						}
						else
						{
							if (nextFreeCode > maxCode)
							{
								codeBits += 1;
								maxCode = (short)MaxCodeForBits(codeBits);
							}
							else
							{
								if (inputCount >= checkpoint)
								{
									checkpoint = inputCount + CheckGap;
									int currentRatio;
									if (inputCount > 8388607)
									{
										currentRatio = outputCount >> 8;
										currentRatio = ((currentRatio == 0) ? 2147483647 : (inputCount / currentRatio));
									}
									else
									{
										currentRatio = (inputCount << 8) / outputCount;
									}
									if (currentRatio <= ratio)
									{
										ClearHash();
										ratio = 0;
										inputCount = 0;
										outputCount = 0;
										nextFreeCode = FirstCode;
										PutCode(ClearCode);
										codeBits = InitialBits;
										maxCode = InitialMaxCode;
									}
									else
									{
										ratio = currentRatio;
									}
								}
							}
						}
					}
				}
			}
			return true;
		}

		private void CleanupCore()
		{
			codeTable = null;
			hashTable = null;
		}

		private static int MaxCodeForBits(int bits)
		{
			return (1 << bits) - 1;
		}

		private void PutCode(int code)
		{
			bitBuffer = (bitBuffer << codeBits | code);
			bitCount += codeBits;
			buffer.handlerHeader[buffer.uriMap] = (byte)(bitBuffer >> bitCount - 8);

			buffer.uriMap++;
			bitCount -= 8;
			if (bitCount >= 8)
			{
				buffer.handlerHeader[buffer.uriMap] = (byte)(bitBuffer >> bitCount - 8);
				buffer.uriMap++;
				bitCount -= 8;
			}
			outputCount += codeBits;
		}

		private void ClearHash()
		{
			int index = HashSize - 1;
			int remaining = HashSize - 8;
			do
			{
				remaining -= 8;
				hashTable[index - 7].hash = -1;
				hashTable[index - 6].hash = -1;
				hashTable[index - 5].hash = -1;
				hashTable[index - 4].hash = -1;
				hashTable[index - 3].hash = -1;
				hashTable[index - 2].hash = -1;
				hashTable[index - 1].hash = -1;
				hashTable[index].hash = -1;
				index -= 8;
			} while (remaining >= 0);
			remaining += 8;
			while (remaining > 0)
			{
				hashTable[index].hash = -1;
				remaining--;
				index--;
			}
		}

		private void GetNextCode(out short code, bool compat)
		{
			if (useBitsLeft)
			{
				if (bitsLeft < codeBits)
				{
					code = EndOfInformation;
					return;
				}
				if (compat)
				{
					GetNextCodeLsb(out code);
				}
				else
				{
					GetNextCodeMsb(out code);
				}
				bitsLeft -= codeBits;
				return;
			}
			if (compat)
			{
				GetNextCodeLsb(out code);
				return;
			}
			GetNextCodeMsb(out code);
		}

		private void GetNextCodeMsb(out short code)
		{
			bitBuffer = (bitBuffer << 8 | buffer.handlerHeader[buffer.uriMap]);

			buffer.uriMap++;
			bitCount += 8;
			if (bitCount < codeBits)
			{
				bitBuffer = (bitBuffer << 8 | buffer.handlerHeader[buffer.uriMap]);
				buffer.uriMap++;
				bitCount += 8;
			}
			code = (short)(bitBuffer >> bitCount - codeBits & codeMask);

			bitCount -= codeBits;
		}

		private void GetNextCodeLsb(out short code)
		{
			bitBuffer |= buffer.handlerHeader[buffer.uriMap] << bitCount;

			buffer.uriMap++;
			bitCount += 8;
			if (bitCount < codeBits)
			{
				bitBuffer |= buffer.handlerHeader[buffer.uriMap] << bitCount;

				buffer.uriMap++;
				bitCount += 8;
			}
			code = (short)(bitBuffer & codeMask);
			bitBuffer >>= codeBits;
			bitCount -= codeBits;
		}

		private void ReportDecodeError()
		{
		}

		private struct CodeEntry
		{
			internal int next;
			internal short length;
			internal byte value;
			internal byte firstChar;
		}

		private struct HashEntry
		{
			internal int hash;
			internal short code;
		}
	}
}
#endif
