/*
 * Decodes CCITT fax-compressed image data (the 1D, Group 3 and Group 4 TIFF compressions) into
 * packed rows of bits. Input bytes pass through captionMap and are stacked above the bits already
 * held in reasonList, so codes are always peeked from the low bits. The row decoders turn codes
 * into run lengths in nextName, and ChangeIcon paints those runs into the row buffer. rootNames is
 * the column reached, captionDisposed is the length of a run still open, and queryInstance is the
 * next run slot. For 2D data, nextName holds the current and reference rows in halves starting at
 * logLength and nodeList.
 */
using MivaFen.Core;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Uwp;

internal partial class AssistantType
{
	/// <summary>
	/// Rows of three ints (code, bit length, run length), looked up by the next 7 bits in AddStore.
	/// </summary>
	private static readonly int[] managerInitialized;

	/// <summary>
	/// Same triple layout, looked up with 12 bits when black is false.
	/// </summary>
	private static readonly int[] firstNode;

	/// <summary>
	/// Same triple layout, looked up with 13 bits when black is true.
	/// </summary>
	private static readonly int[] urlList;

	/// <summary>
	/// Byte masks indexed by run length, used by ChangeIcon when a run fits inside one output byte.
	/// </summary>
	private static readonly byte[] rootUrl;

	/// <summary>
	/// ToggleBuilder picks this table when userDataToken is 1 and firstValues otherwise; every
	/// input byte is translated through the chosen table before its bits are read.
	/// </summary>
	private static readonly byte[] syncObjectLength;

	private static readonly byte[] firstValues;

	/// <summary>
	/// Decodes one row per DisconnectDomain call into a reused buffer of lastReason bytes. Each
	/// strip holds manager rows, and every row counts as strip 0 when manager is 0. Entering a new
	/// strip points the reader at idToken[strip], reallocates the run buffers and resets the
	/// decoder. Example: with manager 8, row 17 falls in strip 2.
	/// </summary>
	internal PdfBlockStream SortOptions()
	{
		PdfBlockStream output = new PdfBlockStream();
		byte[] row = new byte[lastReason];
		int currentStrip = -1;
		for (int i = 0; i < nextLine; i++)
		{
			int strip = ((manager != 0) ? (i / manager) : 0);
			if (strip != currentStrip)
			{
				windowCount = idToken[strip];
				lastVersion = 0;
				activeWindow = windowCount.Length;
				ProcessReference();
				ToggleBuilder(0);
				currentStrip = strip;
			}
			DisconnectDomain(row, 0, lastReason, 0);
			output.Write(row, 0, lastReason);
		}
		return output;
	}

	internal bool ExtractProject()
	{
		return ProcessReference();
	}

	/// <summary>
	/// Resets the bit reader and the marker flag. For 2D data the reference row is seeded with one
	/// full-width run and then a zero run, so the first row is decoded against a row with no color
	/// changes.
	/// </summary>
	internal bool ToggleBuilder(short plane)
	{
		childMessage = 0;
		reasonList = 0;
		versionInitialized = 0;
		captionMap = ((userDataToken == 1) ? syncObjectLength : firstValues);
		if (nodeList >= 0)
		{
			nextName[nodeList] = this.activeCategory;
			nextName[nodeList + 1] = 0;
		}
		nextOutput = 0;
		return true;
	}

	internal bool DisconnectDomain(byte[] buffer, int offset, int count, short plane)
	{
		// Only the 1D case sets idAvailable. That makes ClearBitmap drop leftover bits after each
		// row, so every row starts on a byte boundary. Any other compression decodes nothing.
		switch (currentTimer)
		{
		case TiffCompression.CCITT1D:
			idAvailable = true;
			return ClearBitmap(buffer, offset, count);
		case TiffCompression.Group3Fax:
			return DisposeDevice(buffer, offset, count);
		case TiffCompression.Group4Fax:
			return EnableRegistry(buffer, offset, count);
		default:
			return false;
		}
	}

	internal bool EditPackage(byte[] buffer, int offset, int count, short plane)
	{
		return DisconnectDomain(buffer, offset, count, plane);
	}

	internal bool ViewFunction(byte[] buffer, int offset, int count, short plane)
	{
		return DisconnectDomain(buffer, offset, count, plane);
	}

	/// <summary>
	/// Moves the reference position forward two runs at a time, which keeps its color. It stops
	/// once the position passes column rootNames or reaches the width. Nothing moves while the
	/// current row has no runs yet.
	/// </summary>
	private void IncreaseGroup(ref int position)
	{
		if (queryInstance == previousLine)
		{
			return;
		}
		while (position <= rootNames && position < this.activeCategory)
		{
			position += nextName[nameHeader] + nextName[nameHeader + 1];
			nameHeader += 2;
		}
	}

	private static void SelectBookmark(ref int first, ref int second)
	{
		int temp = first;
		first = second;
		second = temp;
	}

	private static bool ChangeMethod(int offset)
	{
		return offset % 4 == 0;
	}

	private static bool RegisterDrive(int value)
	{
		return value % 2 == 0;
	}

	/// <summary>
	/// Fills count bytes from offset and advances offset. ChangeIcon only passes 0 to 7 bytes here,
	/// because larger counts go through its aligned path first.
	/// </summary>
	private static void UpdatePackage(int count, byte[] buffer, ref int offset, byte value)
	{
		if (count > 7 || count <= 0)
		{
			return;
		}
		int index = count;
		while (index > 0)
		{
			buffer[offset + index - 1] = value;
			index--;
		}
		offset += count;
	}

	/// <summary>
	/// Paints runs[start..end) into a row, most significant bit first. In each pair of runs, the
	/// first clears bits and the second sets them. An odd run count gets a zero run appended so
	/// every pair is complete. A run that would pass the width is cut to the remainder and stored
	/// back. Example: at position 3, a run of 20 clears the low 5 bits of the first byte, one whole
	/// byte, and then the top 7 bits of the next byte (5 + 8 + 7).
	/// </summary>
	private static void ChangeIcon(byte[] buffer, int offset, int[] runs, int start, int end, int width)
	{
		if (((end - start) & 1) != 0)
		{
			runs[end] = 0;
			end++;
		}
		int position = 0;
		while (start < end)
		{
			int run = runs[start];
			if ((uint)(position + run) > (uint)width || (uint)run > (uint)width)
			{
				runs[start] = width - position;
				run = runs[start];
			}
			if (run != 0)
			{
				int index = offset + (position >> 3);
				int bit = position & 7;
				if (run > 8 - bit)
				{
					if (bit != 0)
					{
						buffer[index] = (byte)(buffer[index] & (byte)(255 << 8 - bit));
						index++;
						run -= 8 - bit;
					}
					int bytes = run >> 3;
					if (bytes != 0)
					{
						// Only runs spanning at least 8 whole bytes come here. Single bytes are
						// written until index is a multiple of 4, then a block whose length is a
						// multiple of 4, leaving fewer than 4 bytes for UpdatePackage.
						if (bytes / 4 > 1)
						{
							while (bytes != 0 && !ChangeMethod(index))
							{
								buffer[index] = 0;
								index++;
								bytes--;
							}
							int aligned = bytes - bytes % 4;
							bytes -= aligned;
							for (int stop = aligned + index; index < stop; index++)
							{
								buffer[index] = 0;
							}
						}
						UpdatePackage(bytes, buffer, ref index, 0);
						run &= 7;
					}
					if (run != 0)
					{
						buffer[index] = (byte)(buffer[index] & (byte)(255 >> run));
					}
				}
				else
				{
					buffer[index] = (byte)(buffer[index] & (byte)(~(int)rootUrl[run] >> bit));
				}
				// Advances by the stored run, not by the local copy that was reduced while
				// painting.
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
						buffer[index] = (byte)(buffer[index] | (byte)(255 >> bit));
						index++;
						run -= 8 - bit;
					}
					int bytes = run >> 3;
					if (bytes != 0)
					{
						if (bytes / 4 > 1)
						{
							while (bytes != 0 && !ChangeMethod(index))
							{
								buffer[index] = byte.MaxValue;
								index++;
								bytes--;
							}
							int aligned = bytes - bytes % 4;
							bytes -= aligned;
							for (int stop = aligned + index; index < stop; index++)
							{
								buffer[index] = byte.MaxValue;
							}
						}
						UpdatePackage(bytes, buffer, ref index, byte.MaxValue);
						run &= 7;
					}
					if (run != 0)
					{
						// The shifted value is cut to a byte that keeps its top run bits. Example:
						// run 3 gives 0x1FE0, whose low byte 0xE0 sets the three leftmost bits.
						buffer[index] = (byte)(buffer[index] | (byte)(65280 >> run));
					}
				}
				else
				{
					buffer[index] = (byte)(buffer[index] | (byte)((int)rootUrl[run] >> bit));
				}
				position += runs[start + 1];
			}
			start += 2;
		}
	}

	private bool EditBitmap()
	{
		return lastVersion >= activeWindow;
	}

	private int EnableCondition(int count)
	{
		return reasonList & ((1 << count) - 1);
	}

	private void DeleteToolbox(int count)
	{
		childMessage -= count;
		reasonList >>= count;
	}

	/// <summary>
	/// Loads at most one more byte, so count can exceed the held bits by at most 8. At the end of
	/// input, the remaining bits are treated as count bits with zeros above them; only an empty
	/// accumulator fails.
	/// </summary>
	private bool FindDisk(int count)
	{
		if (childMessage < count)
		{
			if (EditBitmap())
			{
				if (childMessage == 0)
				{
					return false;
				}
				childMessage = count;
			}
			else
			{
				reasonList |= captionMap[windowCount[lastVersion]] << childMessage;
				lastVersion++;
				childMessage += 8;
			}
		}
		return true;
	}

	/// <summary>
	/// Works like FindDisk but can load two bytes, enough for the 12- and 13-bit lookups from an
	/// empty accumulator.
	/// </summary>
	private bool SearchResource(int count)
	{
		if (childMessage < count)
		{
			if (EditBitmap())
			{
				if (childMessage == 0)
				{
					return false;
				}
				childMessage = count;
			}
			else
			{
				reasonList |= captionMap[windowCount[lastVersion]] << childMessage;
				lastVersion++;
				childMessage += 8;
				if (childMessage < count)
				{
					if (EditBitmap())
					{
						childMessage = count;
					}
					else
					{
						reasonList |= captionMap[windowCount[lastVersion]] << childMessage;
						lastVersion++;
						childMessage += 8;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Consumes only the token's own bitLength; the rest of the peeked bits stay for the next read.
	/// </summary>
	private bool AddStore(out FormToken token, int bits)
	{
		if (!FindDisk(bits))
		{
			token = default(FormToken);
			return false;
		}
		token = FormToken.Lookup(managerInitialized, EnableCondition(bits));
		DeleteToolbox(token.bitLength);
		return true;
	}

	private bool FindAction(out FormToken token, int bits, bool black)
	{
		if (!SearchResource(bits))
		{
			token = default(FormToken);
			return false;
		}
		if (black)
		{
			token = FormToken.Lookup(urlList, EnableCondition(bits));
		}
		else
		{
			token = FormToken.Lookup(firstNode, EnableCondition(bits));
		}
		DeleteToolbox(token.bitLength);
		return true;
	}

	/// <summary>
	/// Skips past a marker made of eleven zero bits followed by a one. Unless earlier decoding
	/// already consumed the zeros (versionInitialized set), bits are dropped one at a time until
	/// eleven zeros line up. Whole zero bytes are then skipped, then zero bits up to the one, which
	/// is consumed as well.
	/// </summary>
	private bool ChangeServer()
	{
		if (versionInitialized == 0)
		{
			while (true)
			{
				if (!SearchResource(11))
				{
					return false;
				}
				if (EnableCondition(11) == 0)
				{
					break;
				}
				DeleteToolbox(1);
			}
		}
		while (true)
		{
			if (!FindDisk(8))
			{
				return false;
			}
			if (EnableCondition(8) != 0)
			{
				break;
			}
			DeleteToolbox(8);
		}
		// No loading is needed here, because the last peek found a set bit among the 8 held bits.
		while (EnableCondition(1) == 0)
		{
			DeleteToolbox(1);
		}
		DeleteToolbox(1);
		versionInitialized = 0;
		return true;
	}

	/// <summary>
	/// Rounds the width up to a multiple of 32 and doubles it for 2D data, so the current and
	/// reference rows get separate halves. Example: width 1728 stays 1728, doubles to 3456, and the
	/// array holds 6912 ints. Returns false on zero width or when the size would pass int.MaxValue.
	/// </summary>
	private bool ProcessReference()
	{
		bool twoDimensional = currentTimer == TiffCompression.Group3Fax || currentTimer == TiffCompression.Group4Fax;
		nextName = null;
		int size = (activeCategory + 31) / 32 * 32;
		if (twoDimensional)
		{
			long doubled = (long)size * 2L;
			if (doubled > int.MaxValue)
			{
				return false;
			}
			size = (int)doubled;
		}
		if (size == 0 || (long)size * 2L > int.MaxValue)
		{
			return false;
		}
		nextName = new int[2 * size];
		logLength = 0;
		if (twoDimensional)
		{
			nodeList = size;
		}
		else
		{
			nodeList = -1;
		}
		propStoreEnabled = ((!twoDimensional) ? null : new byte[lastReason + 1]);
		return true;
	}

	/// <summary>
	/// If a row fails, it is still painted from the runs decoded so far before false is returned.
	/// </summary>
	private bool ClearBitmap(byte[] buffer, int offset, int count)
	{
		int start = logLength;
		while (count > 0)
		{
			rootNames = 0;
			captionDisposed = 0;
			queryInstance = start;
			if (CheckView("Fax3DecodeRLE"))
			{
				ChangeIcon(buffer, offset, nextName, start, queryInstance, this.activeCategory);
				if (idAvailable)
				{
					// This is childMessage modulo 8, the unread bits of the last loaded byte.
					// Example: with 13 held bits, 5 are dropped.
					int padding = childMessage - (childMessage & -8);
					DeleteToolbox(padding);
				}
				offset += lastReason;
				count -= lastReason;
				nextOutput++;
				continue;
			}
			ChangeIcon(buffer, offset, nextName, start, queryInstance, this.activeCategory);
			return false;
		}
		return true;
	}

	private bool ClearSelection(byte[] buffer, int offset, int count)
	{
		previousLine = logLength;
		while (count > 0)
		{
			rootNames = 0;
			captionDisposed = 0;
			queryInstance = previousLine;
			if (!ChangeServer())
			{
				LoadDomain("Fax3Decode1D");
				ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
				return false;
			}
			if (!CheckView("Fax3Decode1D"))
			{
				ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
				return false;
			}
			ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
			offset += lastReason;
			count -= lastReason;
			nextOutput++;
		}
		return true;
	}

	/// <summary>
	/// Each row starts after a marker and one mode bit. A set bit decodes the row on its own with
	/// CheckView; a clear bit decodes it against the reference row. After painting, a zero run is
	/// appended and the two halves swap, so this row becomes the next row's reference.
	/// </summary>
	private bool DisposeDevice(byte[] buffer, int offset, int count)
	{
		while (count > 0)
		{
			rootNames = 0;
			captionDisposed = 0;
			queryInstance = logLength;
			previousLine = logLength;
			bool failed = false;
			if (!ChangeServer())
			{
				failed = true;
			}
			if (!failed && !FindDisk(1))
			{
				failed = true;
			}
			if (failed)
			{
				LoadDomain("Fax3Decode2D");
			}
			else
			{
				int mode = EnableCondition(1);
				DeleteToolbox(1);
				nameHeader = nodeList;
				int reference = nextName[nameHeader];
				nameHeader++;
				bool decoded = ((mode != 0) ? CheckView("Fax3Decode2D") : BatchBuildNetwork("Fax3Decode2D", reference));
				if (decoded)
				{
					ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
					ReduceView(0);
					SelectBookmark(ref logLength, ref nodeList);
					offset += lastReason;
					count -= lastReason;
					nextOutput++;
					continue;
				}
			}
			ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores the open length plus run as one entry and advances the slot. Only run is added to
	/// rootNames, because the open length was added already. Example: an open 64 and a run of 5
	/// store 69 and move rootNames by 5.
	/// </summary>
	private void ReduceView(int run)
	{
		nextName[queryInstance] = captionDisposed + run;
		queryInstance++;
		rootNames += run;
		captionDisposed = 0;
	}

	private int RunLimit()
	{
		// Leaves room for the entries that close a row and for reads past the reference row's end.
		int capacity = ((nodeList >= 0) ? (nextName.Length / 2) : nextName.Length);
		return logLength + capacity - 8;
	}

	/// <summary>
	/// Makes the row's runs sum to exactly the width. An open run is closed first, and runs are
	/// removed from the end while the sum is too large. A short row gets the remainder as a
	/// clearing run, preceded by a zero run when the run count is odd. Example: width 100 with
	/// three runs summing to 92 gets 0 and then 8 appended.
	/// </summary>
	private void LoadDomain(string name)
	{
		if (captionDisposed != 0)
		{
			ReduceView(0);
		}
		if (rootNames == this.activeCategory)
		{
			return;
		}
		while (rootNames > this.activeCategory && queryInstance > previousLine)
		{
			queryInstance--;
			rootNames -= nextName[queryInstance];
		}
		if (rootNames < this.activeCategory)
		{
			if (rootNames < 0)
			{
				rootNames = 0;
			}
			if (((queryInstance - previousLine) & 1) != 0)
			{
				ReduceView(0);
			}
			ReduceView(this.activeCategory - rootNames);
		}
		else if (rootNames > this.activeCategory)
		{
			ReduceView(this.activeCategory);
			ReduceView(0);
		}
	}

	private void ExitReference(string name)
	{
		LoadDomain(name);
	}

	/// <summary>
	/// Reads alternating runs, starting with black false. Codes 9 and 11 (10 and 11 for black) add
	/// to an open run, and 7 (8 for black) closes it. Code 12 records that the marker's zeros were
	/// read. Code 12, any unknown code, or reaching the width ends the row, which LoadDomain then
	/// pads or trims. Only running out of input or run slots returns false.
	/// </summary>
	private bool CheckView(string name)
	{
		while (true)
		{
			if (queryInstance >= RunLimit())
			{
				LoadDomain(name);
				return false;
			}
			if (!FindAction(out var token, 12, black: false))
			{
				LoadDomain(name);
				return false;
			}
			bool whiteEnded = false;
			switch (token.code)
			{
			case 12:
				versionInitialized = 1;
				LoadDomain(name);
				return true;
			case 7:
				ReduceView(token.runLength);
				whiteEnded = true;
				break;
			case 9:
			case 11:
				rootNames += token.runLength;
				captionDisposed += token.runLength;
				break;
			default:
				LoadDomain(name);
				return true;
			}
			if (!whiteEnded)
			{
				continue;
			}
			if (rootNames >= this.activeCategory)
			{
				LoadDomain(name);
				return true;
			}
			bool blackEnded;
			while (true)
			{
				if (!FindAction(out token, 13, black: true))
				{
					LoadDomain(name);
					return false;
				}
				blackEnded = false;
				switch (token.code)
				{
				case 12:
					versionInitialized = 1;
					LoadDomain(name);
					return true;
				case 8:
					ReduceView(token.runLength);
					blackEnded = true;
					break;
				case 10:
				case 11:
					rootNames += token.runLength;
					captionDisposed += token.runLength;
					break;
				default:
					LoadDomain(name);
					return true;
				}
				if (blackEnded)
				{
					break;
				}
			}
			if (rootNames >= this.activeCategory)
			{
				LoadDomain(name);
				return true;
			}
			// Two trailing zero runs add nothing, so they are dropped to keep run slots from
			// filling up.
			if (nextName[queryInstance - 1] == 0 && nextName[queryInstance - 2] == 0)
			{
				queryInstance -= 2;
			}
		}
	}

	/// <summary>
	/// Decodes a row against the reference row. reference is the position of the next color change
	/// there, and nameHeader points at the following reference run. Codes 3, 4 and 5 end a run at
	/// reference, at reference plus runLength, or at reference minus runLength. Code 1 moves the
	/// column past two reference changes and leaves the run open. Code 2 reads two complete runs
	/// with the 1D tables. Codes 6 and 12 fill the rest of the row, and 12 also consumes four more
	/// bits.
	/// </summary>
	private bool BatchBuildNetwork(string name, int reference)
	{
		FormToken token;
		bool done = false;
		while (!done && rootNames < this.activeCategory)
		{
			if (queryInstance >= RunLimit())
			{
				ExitReference(name);
				return false;
			}
			if (!AddStore(out token, 7))
			{
				ExitReference(name);
				return false;
			}
			switch (token.code)
			{
			case 1:
				IncreaseGroup(ref reference);
				reference += nextName[nameHeader];
				nameHeader++;
				captionDisposed += reference - rootNames;
				rootNames = reference;
				reference += nextName[nameHeader];
				nameHeader++;
				break;
			case 2:
			{
				// An odd run count so far means the next run is the second of a pair, so it is
				// read with the black tables.
				bool black = ((queryInstance - previousLine) & 1) != 0;
				for (int pass = 0; pass < 2 && !done; pass++)
				{
					bool runEnded = false;
					do
					{
						if (!FindAction(out token, black ? 13 : 12, black))
						{
							ExitReference(name);
							return false;
						}
						if (token.code == (black ? 8 : 7))
						{
							ReduceView(token.runLength);
							runEnded = true;
						}
						else if (token.code == (black ? 10 : 9) || token.code == 11)
						{
							rootNames += token.runLength;
							captionDisposed += token.runLength;
						}
						else
						{
							done = true;
						}
					}
					while (!(runEnded || done));
					black = !black;
				}
				if (!done)
				{
					IncreaseGroup(ref reference);
				}
				break;
			}
			case 3:
				IncreaseGroup(ref reference);
				ReduceView(reference - rootNames);
				reference += nextName[nameHeader];
				nameHeader++;
				break;
			case 4:
				IncreaseGroup(ref reference);
				ReduceView(reference - rootNames + token.runLength);
				reference += nextName[nameHeader];
				nameHeader++;
				break;
			case 5:
				IncreaseGroup(ref reference);
				// A change left of the current column cannot be placed, so decoding of the row
				// stops here.
				if (reference < rootNames + token.runLength)
				{
					done = true;
					break;
				}
				ReduceView(reference - rootNames - token.runLength);
				nameHeader--;
				reference -= nextName[nameHeader];
				break;
			case 6:
				nextName[queryInstance] = this.activeCategory - rootNames;
				queryInstance++;
				done = true;
				break;
			case 12:
				nextName[queryInstance] = this.activeCategory - rootNames;
				queryInstance++;
				if (!FindDisk(4))
				{
					ExitReference(name);
					return false;
				}
				EnableCondition(4);
				DeleteToolbox(4);
				versionInitialized = 1;
				done = true;
				break;
			default:
				done = true;
				break;
			}
		}
		// A run is still open at the end of the row. If the row is short of the width, one more
		// bit is read: a zero bit ends the row with the run left open, while a one bit is consumed
		// and the run is closed.
		if (!done && captionDisposed != 0)
		{
			if (captionDisposed + rootNames < this.activeCategory)
			{
				if (!FindDisk(1))
				{
					ExitReference(name);
					return false;
				}
				if (EnableCondition(1) == 0)
				{
					done = true;
				}
				if (!done)
				{
					DeleteToolbox(1);
				}
			}
			if (!done)
			{
				ReduceView(0);
			}
		}
		LoadDomain(name);
		return true;
	}

	private bool EnableRegistry(byte[] buffer, int offset, int count)
	{
		while (count > 0)
		{
			rootNames = 0;
			captionDisposed = 0;
			previousLine = logLength;
			queryInstance = logLength;
			nameHeader = nodeList;
			int reference = nextName[nameHeader];
			nameHeader++;
			bool decoded = BatchBuildNetwork("Fax4Decode", reference);
			// Reaching the marker code counts as the end of the data, so the row fails and 13 bits
			// are skipped past it.
			if (decoded && versionInitialized != 0)
			{
				decoded = false;
			}
			if (decoded)
			{
				ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
				ReduceView(0);
				SelectBookmark(ref logLength, ref nodeList);
				offset += lastReason;
				count -= lastReason;
				nextOutput++;
				continue;
			}
			SearchResource(13);
			DeleteToolbox(13);
			ChangeIcon(buffer, offset, nextName, previousLine, queryInstance, this.activeCategory);
			return false;
		}
		return true;
	}

	private struct FormToken
	{
		internal byte code;

		internal byte bitLength;

		internal int runLength;

		internal FormToken(byte code, byte bitLength, int runLength)
		{
			this.code = code;
			this.bitLength = bitLength;
			this.runLength = runLength;
		}

		/// <summary>
		/// Each table row holds three ints, so index 5 reads entries 15, 16 and 17.
		/// </summary>
		internal static FormToken Lookup(int[] table, int index)
		{
			int start = index * 3;
			return new FormToken((byte)table[start], (byte)table[start + 1], table[start + 2]);
		}
	}

	private enum QueueEventArgs
	{
		activeCategory = 0,
		nextLine = 1,
		manager = 2,
		idToken = 3
	}
}
