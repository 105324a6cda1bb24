/*
 * Reads tokens from a PdfStream one byte at a time. CloneVector is the entry point: it skips
 * whitespace and comment runs, then picks a reader from the next byte (slash-led tokens,
 * parenthesised strings, hex strings, numbers or bare words). The reader fills the caller's
 * buffer, returns how many bytes it stored and reports the kind through the out BitmapList.
 * Readers that stop on a byte they do not own seek back one position, so the next call reads that
 * byte first. The caller's buffer size caps every read.
 */
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class ServerAttribute
	{
		/// <summary>
		/// Shared by every instance reader. Its position is the only state kept between calls.
		/// </summary>
		private PdfStream stream;

		internal ServerAttribute (PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True only for the ASCII hex digit codes 48–57, 65–70 and 97–102. End of stream (-1)
		/// gives false, so raw ReadByte results can be passed in.
		/// </summary>
		static internal bool ExtractTreeNode(int character)
		{
			if (character < 48 || character > 57) {
				if (character < 65 || character > 70) {
					return character >= 97 && character <= 102;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Gives the hex digit's value, e.g. 66 gives 66 - 65 + 10 = 11. Any other input gives 0,
		/// so callers test ExtractTreeNode first or switch on hex codes as DisposeResource does.
		/// </summary>
		static internal int RemoveXmlFile(int character)
		{
			if (character >= 48 && character <= 57) {
				return character - 48;
			}
			if (character >= 65 && character <= 70) {
				return character - 65 + 10;
			}
			if (character >= 97 && character <= 102) {
				return character - 97 + 10;
			}
			return 0;
		}

		/// <summary>
		/// Switches on the first byte, then needs an exact length and an exact match on every byte
		/// of one fixed sequence. Only the first length bytes are read, so stale data later in a
		/// reused buffer has no effect. Length 0 or any mismatch yields previousOptions.
		/// </summary>
		static internal BitmapList TestCommand(byte[] buffer, int length)
		{
			if (length > 0) {
				int first = buffer [0];
				switch (first) {
				case 82:
					if (length == 1 && buffer [0] == 82) {
						return BitmapList.urlID;
					}
					break;
				case 116:
					if (length == 4 && buffer [0] == 116 && buffer [1] == 114 && buffer [2] == 117 && buffer [3] == 101)
					{
						return BitmapList.parentKeywords;
					}
					if (length == 7 && buffer [0] == 116 && buffer [1] == 114 && buffer [2] == 97 && buffer [3] == 105 && buffer [4] == 108 && buffer [5] == 101 && buffer [6] == 114)
					{
						return BitmapList.childColor;
					}
					break;
				case 102:
					if (length == 5 && buffer [0] == 102 && buffer [1] == 97 && buffer [2] == 108 && buffer [3] == 115 && buffer [4] == 101)
					{
						return BitmapList.activeUrl;
					}
					break;
				case 110:
					if (length == 4 && buffer [0] == 110 && buffer [1] == 117 && buffer [2] == 108 && buffer [3] == 108)
					{
						return BitmapList.nextLog;
					}
					break;
				case 111:
					if (length == 3 && buffer [0] == 111 && buffer [1] == 98 && buffer [2] == 106)
					{
						return BitmapList.firstAddress;
					}
					break;
				case 101:
					if (length == 6 && buffer [0] == 101 && buffer [1] == 110 && buffer [2] == 100 && buffer [3] == 111 && buffer [4] == 98 && buffer [5] == 106)
					{
						return BitmapList.previousUri;
					}
					if (length == 9 && buffer [0] == 101 && buffer [1] == 110 && buffer [2] == 100 && buffer [3] == 115 && buffer [4] == 116 && buffer [5] == 114 && buffer [6] == 101 && buffer [7] == 97 && buffer [8] == 109)
					{
						return BitmapList.keywordsAvailable;
					}
					break;
				case 115:
					if (length == 6 && buffer [0] == 115 && buffer [1] == 116 && buffer [2] == 114 && buffer [3] == 101 && buffer [4] == 97 && buffer [5] == 109)
					{
						return BitmapList.currentVersion;
					}
					if (length == 9 && buffer [0] == 115 && buffer [1] == 116 && buffer [2] == 97 && buffer [3] == 114 && buffer [4] == 116 && buffer [5] == 120 && buffer [6] == 114 && buffer [7] == 101 && buffer [8] == 102)
					{
						return BitmapList.containerList;
					}
					break;
				case 120:
					if (length == 4 && buffer [0] == 120 && buffer [1] == 114 && buffer [2] == 101 && buffer [3] == 102) {
						return BitmapList.currentQuery;
					}
					break;
				}
			}
			return BitmapList.previousOptions;
		}

		/// <summary>
		/// Consumes bytes while CommandHelper.TestCommand accepts them, then steps back so the
		/// first rejected byte is read again. There is no step back at end of stream, because
		/// ReadByte returned -1 without moving.
		/// </summary>
		internal void QuoteDomain()
		{
			int current;
			bool isWhiteSpace;
			do {
				current = stream.ReadByte();
				isWhiteSpace = CommandHelper.TestCommand(current);
			}
			while(isWhiteSpace);
			if (current != -1) {
				stream.Seek(-1L, System.IO.SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Consumes through the first 10 or 13, or to end of stream. After a 13 a following 10
		/// stays unread, and CloneVector's whitespace case later skips it.
		/// </summary>
		internal void SearchImage()
		{
			int current;
			do {
				current = stream.ReadByte();
				if (current == 10) {
					break;
				}
			} while(current != 13 && current != -1);
		}

		/// <summary>
		/// Needs a buffer of at least one byte, because the first store is unchecked. tokenType
		/// stays variableID unless byte 46 is seen, which makes it categoryHeader. For "12.5 " the
		/// integer pass stores 1 and 2, then 46 switches to the fraction pass, which stores 5 and
		/// pushes the space back: the result is 4 with categoryHeader.
		/// </summary>
		internal int ToggleDockingPane(byte[] buffer, out BitmapList tokenType)
		{
			int length = 0;
			tokenType = BitmapList.variableID;
			bool hasFraction = false;
			bool hasInteger = false;
			int current = this.stream.ReadByte();
			if (current != -1) {
				switch (current) {
				case 43:
				case 45:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					buffer [length++] = (byte)current;
					hasInteger = true;
					break;
				case 46:
					buffer [length++] = (byte)current;
					tokenType = BitmapList.categoryHeader;
					hasFraction = true;
					break;
				default:
					// A byte that cannot start a number is pushed back, so nothing is consumed and
					// 0 is returned.
					this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
					break;
				}
			}
			if (hasInteger) {
				bool done = false;
				// When the buffer fills, reading stops and any remaining digits stay in the
				// stream.
				while (length < buffer.Length) {
					current = this.stream.ReadByte();
					if (current != -1) {
						switch (current) {
						case 43:
						case 45:
							buffer [length++] = (byte)current;
							break;
						case 46:
							buffer [length++] = (byte)current;
							tokenType = BitmapList.categoryHeader;
							hasFraction = true;
							done = true;
							break;
						case 48:
						case 49:
						case 50:
						case 51:
						case 52:
						case 53:
						case 54:
						case 55:
						case 56:
						case 57:
							buffer [length++] = (byte)current;
							break;
						default:
							this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
							done = true;
							break;
						}
					}
					else {
						done = true;
					}
					if (done) {
						break;
					}
				}
			}
			if (hasFraction) {
				bool done = false;
				while (length < buffer.Length) {
					current = this.stream.ReadByte();
					if (current != -1) {
						if (current != 45) {
							if (current >= 48 && current <= 57) {
								buffer [length++] = (byte)current;
							}
							else {
								this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
								done = true;
							}
						}
					}
					else {
						done = true;
					}
					if (done) {
						break;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Stops at end of stream, at a whitespace or delimiter byte (pushed back) or when the
		/// buffer fills. A 35 followed by two hex digits becomes one byte, e.g. 35, 50, 48 gives (2
		/// &lt;&lt; 4) + 0 = 32. An incomplete escape keeps its raw bytes instead.
		/// </summary>
		internal int CleanNode(byte[] buffer)
		{
			int length = 0;
			bool done = false;
			while (length < buffer.Length) {
				int current = this.stream.ReadByte();
				if (current == -1) {
					done = true;
				}
				else if (current == 0 || current == 9 || current == 10 || current == 12 || current == 13 || current == 32 ||
					current == 37 || current == 40 || current == 41 || current == 47 || current == 60 || current == 62 ||
					current == 91 || current == 93 || current == 123 || current == 125) {
					this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
					done = true;
				}
				else if (current == 35) {
					bool isHex = true;
					int high = -1;
					int low = -1;
					int first = this.stream.ReadByte();
					if (first == -1) {
						// A 35 at end of stream is kept literally.
						buffer [length++] = 35;
						done = true;
					}
					else if (ExtractTreeNode(first)) {
						high = RemoveXmlFile(first) << 4;
					}
					else {
						// When the next byte is not a hex digit, both bytes are stored unchanged.
						buffer [length++] = 35;
						buffer [length++] = (byte)first;
						isHex = false;
					}
					if (!done && isHex) {
						int second = this.stream.ReadByte();
						if (second == -1) {
							buffer [length++] = 35;
							buffer [length++] = (byte)first;
							done = true;
						}
						else if (ExtractTreeNode(second)) {
							low = RemoveXmlFile(second);
						}
						else {
							buffer [length++] = 35;
							buffer [length++] = (byte)first;
							buffer [length++] = (byte)second;
						}
					}
					if (!done && high != -1 && low != -1) {
						buffer [length++] = (byte)(high + low);
					}
				}
				else {
					buffer [length++] = (byte)current;
				}
				if (done) {
					break;
				}
			}
			return length;
		}

		/// <summary>
		/// The opening 40 has already been consumed, so depth starts at 1. Nested 40/41 pairs are
		/// stored, and the 41 that brings depth to 0 ends the read without being stored. Setting
		/// length to buffer.Length only leaves the loop, while result holds the byte count
		/// returned.
		/// </summary>
		internal int ProcessTemplate(byte[] buffer)
		{
			int length = 0;
			int result = 0;
			int depth = 1;
			int octal = 0;
			int current = 0;
			while (length < buffer.Length) {
				current = this.stream.ReadByte();
				switch (current) {
				case -1:
					result = length;
					length = buffer.Length;
					continue;
				case 40:
					depth++;
					buffer [length++] = (byte)current;
					continue;
				case 41:
					depth--;
					if (depth == 0) {
						result = length;
						length = buffer.Length;
						continue;
					}
					buffer [length++] = (byte)current;
					continue;
				case 92:
					current = this.stream.ReadByte();
					switch (current)
					{
					case -1:
						result = length;
						length = buffer.Length;
						continue;
					// A backslash before a line end joins lines, so nothing is stored. A 13 also
					// swallows a following 10.
					case 10:
						continue;
					case 13:
						{
							current = this.stream.ReadByte();
							if (current == 10 || current == -1)
							{
								continue;
							}

							this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
							continue;
						}
					case 40:
						buffer[length++] = 40;
						continue;
					case 41:
						buffer [length++] = 41;
						continue;
					case 48:
					case 49:
					case 50:
					case 51:
					case 52:
					case 53:
					case 54:
					case 55:
					case 56:
					case 57:
					{
						// Reads up to three digits in base 8, e.g. 92, 49, 48, 49 gives (1 * 8 +
						// 0) * 8 + 1 = 65. A byte after a shorter run is pushed back.
						octal = current - 48;
						current = this.stream.ReadByte();
						if (current >= 48 && current <= 57) {
							octal = octal * 8 + (current - 48);
							current = this.stream.ReadByte();
							if (current >= 48 && current <= 57) {
								octal = octal * 8 + (current - 48);
							} else if (current != -1) {
								this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
							}
						} else if (current != -1) {
							this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
						}
						buffer [length++] = (byte)octal;
						continue;
					}
					case 92:
						buffer [length++] = 92;
						continue;
					// The escapes 110, 114, 116, 98 and 102 store 10, 13, 9, 8 and 12. Any other
					// escaped byte is stored as it is.
					case 110:
						buffer [length++] = 10;
						continue;
					case 114:
						buffer [length++] = 13;
						continue;
					case 116:
						buffer [length++] = 9;
						continue;
					case 98:
						buffer [length++] = 8;
						continue;
					case 102:
						buffer [length++] = 12;
						continue;
					default:
						buffer [length++] = (byte)current;
						continue;
					}
				}
				// Reached only by unescaped bytes other than 40, 41 and 92, which are stored as
				// they are.
				buffer [length++] = (byte)current;
			}
			return result;
		}

		/// <summary>
		/// The opening 60 has already been consumed. Hex digits are paired into bytes and every
		/// other byte is skipped. For 52, 32, 49, 62 the 52 and 49 give 4 * 16 + 1 = 65, and a last
		/// unpaired digit before 62 is dropped. It ends at 62 or end of stream, with the same
		/// result trick as ProcessTemplate.
		/// </summary>
		internal int DisposeResource(byte[] buffer)
		{
			int length = 0;
			int result = 0;
			bool hasHighNibble = false;
			int highNibble = 0;
			while (length < buffer.Length) {
				int current = this.stream.ReadByte();
				switch (current) {
				case -1:
				case 62:
					result = length;
					length = buffer.Length;
					continue;
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
				case 65:
				case 66:
				case 67:
				case 68:
				case 69:
				case 70:
				case 97:
				case 98:
				case 99:
				case 100:
				case 101:
				case 102:
					if (hasHighNibble) {
						buffer [length] = (byte)(highNibble * 16 + RemoveXmlFile(current));
						length++;
					}
					else {
						highNibble = RemoveXmlFile(current);
					}
					hasHighNibble = !hasHighNibble;
					continue;
				default:
					continue;
				}
			}
			return result;
		}

		/// <summary>
		/// Loops only over whitespace and comment runs. Every other byte decides the token.
		/// Single-byte tokens (91, 93, 123, 125, a doubled 60 or 62) return length 0 and leave the
		/// buffer untouched.
		/// </summary>
		internal int CloneVector(byte[] buffer, out BitmapList tokenType)
		{
			int length = 0;
			int current = 0;
			bool reading = true;
			while (reading) {
				current = this.stream.ReadByte();
				switch (current) {
				case -1:
					tokenType = BitmapList.windowLength;
					return length;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					QuoteDomain();
					continue;
				case 37:
					SearchImage();
					continue;
				case 47:
					// The 47 itself is already consumed, so only the bytes after it reach the
					// buffer.
					length = CleanNode(buffer);
					tokenType = BitmapList.activePropStore;
					return length;
				case 40:
					length = ProcessTemplate(buffer);
					tokenType = BitmapList.captionSet;
					return length;
				case 41:
					tokenType = BitmapList.userDataEnabled;
					reading = false;
					continue;
				// A doubled 60 gives nextHandler. Otherwise the byte is pushed back and a hex
				// string is read, reported as captionSet like a parenthesised string.
				case 60:
					current = this.stream.ReadByte();
					if (current == 60) {
						tokenType = BitmapList.nextHandler;
					}
					else {
						this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
						length = DisposeResource(buffer);
						tokenType = BitmapList.captionSet;
					}
					return length;
				case 62:
					current = this.stream.ReadByte();
					if (current == 62) {
						tokenType = BitmapList.categoryHandle;
						return length;
					}
					tokenType = BitmapList.userDataEnabled;
					reading = false;
					continue;
				case 91:
					tokenType = BitmapList.activeVariable;
					return length;
				case 93:
					tokenType = BitmapList.logInstance;
					return length;
				case 123:
					tokenType = BitmapList.activeSession;
					return length;
				case 125:
					tokenType = BitmapList.activeQuery;
					return length;
				case 43:
				case 45:
				case 46:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					// The sign, point or digit is pushed back so ToggleDockingPane sees the whole
					// number.
					this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
					length = ToggleDockingPane(buffer, out tokenType);
					return length;
				default:
					// Bare words are read like slash-led tokens, then classified by TestCommand.
					this.stream.Seek(-1L, System.IO.SeekOrigin.Current);
					length = CleanNode(buffer);
					tokenType = TestCommand(buffer, length);
					return length;
				}
			}
			// Reached only after a 41 or a lone 62. The -1 sets this result apart from zero-length
			// tokens.
			tokenType = BitmapList.userDataEnabled;
			return -1;
		}
	}
}
