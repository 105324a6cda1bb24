/*
 * Breaks a PdfStream into PDF tokens, writing each token's bytes into a caller-supplied buffer and
 * reporting its kind as an XmlFileType. CloseDockingPane is the entry point: it skips whitespace
 * and % comments, then dispatches on the first byte. That byte selects the name, literal-string,
 * hex-string, number or keyword reader, or a delimiter type with length 0. The readers share only
 * the stream position and push a byte back with Seek(-1) whenever they read past their token, so
 * the stream must be seekable. Each buffer reader loops only while the buffer has room.
 */
using System.Linq;

using MivaFen.Core;
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Splits PDF content streams into tokens.
  /// </summary>
  internal class MenuHelper
	{
		/// <summary>
		/// Stream of content to tokenize.
		/// </summary>
		private PdfStream stream;

		/// <summary>
		/// The stream is kept for the tokenizer's lifetime, and every read moves its shared
		/// position.
		/// </summary>
		internal MenuHelper(PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True only for the ASCII hex digits 0-9, A-F and a-f.
		/// </summary>
		internal static bool HideMenu(int character)
		{
			if ((character >= 48 && character <= 57) || // 0-9
				(character >= 65 && character <= 70) || // A-F
          (character >= 97 && character <= 102))  // a-f
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the digit value, so 'c' (99) gives 99 − 97 + 10 = 12. Non-hex characters give 0;
		/// RemoveActivity calls this only for hex digits.
		/// </summary>
		internal static int SelectTeltanex(int character)
		{
			if (character >= 48 && character <= 57)
			{
				return character - 48;
			}

      if (character >= 65 && character <= 70)
      {
        return character - 65 + 10;
      }

			if (character >= 97 && character <= 102)
			{
				return character - 97 + 10;
			}

			return 0;
		}

    /// <summary>
    /// Tests if buffer contains a known keyword.
    /// </summary>
    /// <param name="buffer">Buffer holding the keyword.</param>
    /// <param name="length">Number of bytes used in the buffer.</param>
    /// <returns>Token type of the keyword.</returns>
		internal static XmlFileType ProcessTeltanex(byte[] buffer, int length)
		{
			// The first byte narrows the candidates and the length must match exactly, so "trueX"
			// or "tru" fall through. Empty input and unknown words give currentCancel.
			if (length > 0)
			{
				switch (buffer[0])
				{
          case 82: // R
            if (length == 1 && buffer[0] == 82) { return XmlFileType.activeWrapper; }
            break;
          case 116: // t
            if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101) { return XmlFileType.keywordsLength; }// buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101. // true
            if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114) { return XmlFileType.currentContainer; }// buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114. // trailer
            break;
          case 102: // f
            if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101) { return XmlFileType.colorHandle; }// buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101. // false
            break;
          case 110: // n
            if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108) { return XmlFileType.namesAvailable; }// buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108. // null
            break;
          case 111: // o
            if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106) { return XmlFileType.childTimer; }// buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106. // obj
            break;
          case 101: // e
            if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106) { return XmlFileType.firstLock; }// buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106. // endobj
            if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109) { return XmlFileType.propStoreToken; }// buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109. // endstream
            break;
          case 115: // s
            if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109) { return XmlFileType.nodeLength; }// buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109. // stream
            if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102) { return XmlFileType.optionsPosition; }// buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102. // startxref
            break;
          case 120: // x
            if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102) { return XmlFileType.lastSession; }// buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102. // xref
            break;
				}
			}
			return XmlFileType.currentCancel;
		}

		/// <summary>
		/// Consumes a run of whitespace bytes and pushes back the first other byte so the next read
		/// sees it. At end of stream nothing is pushed back.
		/// </summary>
		internal void RemoveLine()
		{
			int character;
			bool whitespaces;

			do
			{
				character = stream.ReadByte();
        whitespaces = ConnectionInvoker.ProcessTeltanex(character);
			}
			while (whitespaces);

			if (character != -1)
			{
				stream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a % comment. It stops after consuming LF, after consuming CR, or at
		/// end of stream. An LF that follows a CR stays in the stream and is later skipped as
		/// whitespace.
		/// </summary>
		internal void UnregisterLine()
		{
			int character;

			do
			{
				character = stream.ReadByte();
				if (character == 10)
					break;
			}
			while (character != 13 && character != -1);
		}

		/// <summary>
		/// Reads a number from the current position. tokenType stays activeContainer for integers
		/// and becomes versionToken once a '.' is seen. For example, "-12.5 " yields the 5 bytes
		/// "-12.5" as versionToken, with the space pushed back. If the first byte is not a sign,
		/// digit or '.', it is pushed back and 0 is returned.
		/// </summary>
		internal int BatchBuildOutline(byte[] buffer, out XmlFileType tokenType)
		{
			int length = 0;
			tokenType = XmlFileType.activeContainer;

			// Is it start of float?
			bool floatStart = false;
			bool integerStart = false;

			int character = this.stream.ReadByte();

			if (character != -1)
			{
				switch (character)
				{
					// startChar of Float part
					case 46: // .
						buffer[length++] = (byte)character;
						tokenType = XmlFileType.versionToken;
						floatStart = true;
						break;

					// Number part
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
						buffer[length++] = (byte)character;
						integerStart = true;
						break;

					default:
						long position = this.stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			// Integer part
			if (integerStart)
			{
				// Signs are accepted anywhere in the integer part, not just first. A '.' ends this
				// loop and hands over to the fraction loop below. Any other byte is pushed back.
				bool quit = false;
				while (length < buffer.Length)
				{
					character = this.stream.ReadByte();

					if (character != -1)
					{
						switch (character)
						{
							case 46: // .
								buffer[length++] = (byte)character;
								tokenType = XmlFileType.versionToken;
								floatStart = true;
								quit = true;
								break;
							case 43:
							case 45:
								buffer[length++] = (byte)character;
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
								buffer[length++] = (byte)character;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
								quit = true;
								break;
						}
					}
					else
					{
						quit = true;
					}

					if (quit)
						break;
				}
			}

			// Reached from a leading '.' or from a '.' inside the integer part. Only digits are
			// stored here.
			if (floatStart)
			{
				bool quit = false;
				while (length < buffer.Length)
				{
					character = this.stream.ReadByte();
					if (character != -1)
					{
						switch (character)
						{
							case 45:
								// minus signs inside the fraction are skipped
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
								buffer[length++] = (byte)character;
								break;
							default:
								// if we hit a keyword, seek back one position to re-read keyword for tokenizing later on, and then break
								this.stream.Seek(-1, SeekOrigin.Current);
								quit = true;
								break;
						}
					}
					else
					{
						quit = true;
					}

					if (quit)
						break;
				}
			}

			// When the buffer fills, the loops exit without pushing anything back, so the
			// remaining digits are read by the next call.
			return length;
		}

		/// <summary>
		/// Reads a name or keyword body; for a name, the caller has already consumed the '/'.
		/// Reading stops at end of stream or at a whitespace, delimiter or '%' byte, which is
		/// pushed back. #xx escapes become one byte, so "A#20B" is stored as 'A', 0x20, 'B'.
		/// </summary>
		internal int IncreasePartition(byte[] buffer)
		{
			int length = 0;
			bool quit = false;

			while (length < buffer.Length)
			{
				int character = this.stream.ReadByte();

				switch (character)
				{
					case -1:
						quit = true;
						break;

					// Special handling of terminator.
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
					case 37:
					case 40:
					case 41:
					case 47:
					case 60:
					case 62:
					case 91:
					case 93:
					case 123:
					case 125:
						this.stream.Seek(-1, SeekOrigin.Current);
						quit = true;
						break;

					// hex char representation
					case 35:
						// A '#' whose next byte is not a hex digit is stored literally together
						// with that byte, and reading continues.
						bool isValidHex = true;
						int firstDigit = -1;
						int secondDigit = -1;
						character = this.stream.ReadByte();
						switch (character)
						{
							// 0-9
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
								// The first digit's value goes into the high nibble, so 'A' gives
								// 10 << 4 = 160.
								firstDigit = (character - 48) << 4;
								break;
							// a-f
							case 97:
							case 98:
							case 99:
							case 100:
							case 101:
							case 102:
								firstDigit = (character - 97 + 10) << 4;
								break;
							// A-F
							case 65:
							case 66:
							case 67:
							case 68:
							case 69:
							case 70:
								firstDigit = (character - 65 + 10) << 4;
								break;
							case -1:
								buffer[length++] = (byte)35;
								buffer[length++] = (byte)character;
								quit = true;
								break;
							default:
								buffer[length++] = (byte)35;
								buffer[length++] = (byte)character;
								isValidHex = false;
								break;
						}

						if (!quit)
						{
							if (isValidHex)
							{
								int dig = this.stream.ReadByte();

								switch (dig)
								{
									// 0-9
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
										secondDigit = dig - 48;
										break;
									// a-f
									case 97:
									case 98:
									case 99:
									case 100:
									case 101:
									case 102:
										secondDigit = dig - 97 + 10;
										break;
									// A-F
									case 65:
									case 66:
									case 67:
									case 68:
									case 69:
									case 70:
										secondDigit = dig - 65 + 10;
										break;
									case -1:
										buffer[length++] = (byte)35;
										buffer[length++] = (byte)character;
										quit = true;
										break;
									// If the second byte is not hex, the '#', the first digit and
									// this byte are all kept as written.
									default:
										buffer[length++] = (byte)35;
										buffer[length++] = (byte)character;
										buffer[length++] = (byte)dig;
										break;
								}

								// The nibbles are added only when both are valid, so #4A gives 64
								// + 10 = 74.
								if (!quit && firstDigit != -1 && secondDigit != -1)
								{
									buffer[length++] = (byte)(firstDigit + secondDigit);
								}
							}
						}
						break;
					default:
						buffer[length++] = (byte)character;
						break;
				}

				if (quit)
				{
					break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads a literal string body after the opening '(', which the caller consumed, so level
		/// starts at 1. Balanced inner parentheses are kept, and the matching ')' is consumed but
		/// not stored. At the closing ')' or end of stream, length is set to buffer.Length to leave
		/// the loop, while finalLen keeps the real count.
		/// </summary>
		internal int UnregisterOptions(byte[] buffer)
		{
			int length = 0;
			int finalLen = 0;
			int level = 1;
			int hex = 0;

			int character = 0;

			while (length < buffer.Length)
			{
				character = this.stream.ReadByte();
				switch (character)
				{
					case -1:
						finalLen = length;
						length = buffer.Length;
						break;
					case 40:
						level++;
						buffer[length++] = (byte)character;
						break;
					case 41:
						level--;
						if (level == 0)
						{
							finalLen = length;
							length = buffer.Length;
						}
						else
						{
							buffer[length++] = (byte)character;
						}
						break;
					// Named escapes map to control bytes, and \( \) \\ give the character itself.
					// A backslash before LF, CR or CR LF is a line continuation and stores
					// nothing. Any other escaped byte is stored without the backslash.
					case 92:
						character = this.stream.ReadByte();
						switch (character)
						{
							case -1:
								finalLen = length;
								length = buffer.Length;
								break;
							case 10: // skip escaped CR LF
								break;
							case 110:
								buffer[length++] = (byte)10;
								break;
							case 114:
								buffer[length++] = (byte)13;
								break;
							case 116:
								buffer[length++] = (byte)9;
								break;
							case 98:
								buffer[length++] = (byte)8;
								break;
							case 102:
								buffer[length++] = (byte)12;
								break;
							case 40: // left parenthesis
								buffer[length++] = (byte)40;
								break;
							case 41: // right parenthesis
								buffer[length++] = (byte)41;
								break;
							case 92: // backslash
								buffer[length++] = (byte)92;
								break;
							case 13: // CR EOL marker
								character = this.stream.ReadByte();
								if (character != 10 && character != -1)
								{
									// we are reading just CR as EOL marker, seek back one character
									this.stream.Seek(-1, SeekOrigin.Current);
								}
								break;

							// octal char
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

								// Up to three digits are read as base 8, so \101 gives 1·64 + 0·8
								// + 1 = 65. After fewer than three digits, the next non-digit is
								// pushed back. The byte cast keeps only the low 8 bits.
								hex = character - 48;
								character = this.stream.ReadByte();

								if (character >= 48 && character <= 57)
								{
									hex = hex * 8 + (character - 48);
									character = this.stream.ReadByte();

									if (character >= 48 && character <= 57)
									{
										hex = hex * 8 + (character - 48);
									}
									else if (character != -1)
									{
										this.stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (character != -1)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}

								buffer[length++] = (byte)hex;
								break;

							default:
								buffer[length++] = (byte)character;
								break;
						}
						break;
					default:
						buffer[length++] = (byte)character;
						break;
				}
			}

			return finalLen;
		}

		/// <summary>
		/// Reads a hex string body after '&lt;' until '&gt;' or end of stream. Digits are paired
		/// into bytes, high nibble first, and whitespace and any other bytes are ignored. A final
		/// unpaired digit is dropped, so "4A 6&gt;" yields the single byte 0x4A.
		/// </summary>
		internal int RemoveActivity(byte[] buffer)
		{
			int length = 0;
			int finalLen = 0;
			bool isFirstHalf = false;
			int firstDigit = 0;

			while (length < buffer.Length)
			{
				int character = this.stream.ReadByte();

				switch (character)
				{
					case -1:
						finalLen = length;
						length = buffer.Length;
						break;

					case 48: // 0
					case 49: // 1
					case 50: // 2
					case 51: // 3
					case 52: // 4
					case 53: // 5
					case 54: // 6
					case 55: // 7
					case 56: // 8
					case 57: // 9
					case 65: // A
					case 66: // B
					case 67: // C
					case 68: // D
					case 69: // E
					case 70: // F
					case 97: // a
					case 98: // b
					case 99: // c
					case 100: // d
					case 101: // e
					case 102: // f
						if (isFirstHalf)
						{
							buffer[length] = (byte)(firstDigit * 16 + SelectTeltanex(character));
							length++;
						}
						else
						{
							firstDigit = SelectTeltanex(character);
						}
						isFirstHalf = !isFirstHalf;
						break;

					case 62: // >
						finalLen = length;
						length = buffer.Length;
						break;

					// Skip whitespaces
					case 13:
					case 12:
					case 10:
					case 9:
					case 32:
						break;

					default:
						break;
				}
			}

			return finalLen;
		}

		/// <summary>
		/// Reads next token from the current stream and returns it structured accordingly.
		/// </summary>
		internal int CloseDockingPane(byte[] buffer, out XmlFileType tokenType)
		{
			int length = 0;
			int character = 0;
			bool quit = true;

			// quit here means keep looping. It stays true while whitespace and comments are
			// skipped. It turns false only for ')' or a lone '>', which leave the loop and return
			// -1 with lockHandle.
			while (quit)
			{
				character = this.stream.ReadByte();

				switch (character)
				{
					case -1: // end of stream reached
						tokenType = XmlFileType.timerInstance;
						return length;

					case 0:
					case 10:
					case 13:
					case 9:
					case 12:
					case 32:
						// The byte just read was whitespace. RemoveLine consumes the rest of the
						// run, and the loop then reads the next token start.
						RemoveLine();
						break;

					case 37: // %
						UnregisterLine();
						break;

					case 47: // /
						length = IncreasePartition(buffer);
						tokenType = XmlFileType.filterInstance;
						return length;

					case 40: // (
						length = UnregisterOptions(buffer);
						tokenType = XmlFileType.wrapperHandle;
						return length;

					case 41: // )
						tokenType = XmlFileType.lockHandle;
						quit = false;
						break;

					case 60: // <
						character = this.stream.ReadByte();
						if (character == 60) // <
						{
							tokenType = XmlFileType.optionsToken;
						}
						else
						{
							// A single '<' starts a hex string, and the peeked byte is pushed back
							// so RemoveActivity sees the first digit. '<<' instead returns
							// optionsToken with length 0.
							long position = this.stream.Seek(-1, SeekOrigin.Current);
							length = RemoveActivity(buffer);
							tokenType = XmlFileType.wrapperHandle;
						}

						return length;

					case 62: // >
						character = this.stream.ReadByte();
						if (character == 62) // >
						{
							tokenType = XmlFileType.logToken;
							return length;
						}
						else
						{
							tokenType = XmlFileType.lockHandle;
							quit = false;
						}
						break;

					// Array and dictionary delimiters return length 0 and leave the buffer
					// untouched.
					case 91: // [
						tokenType = XmlFileType.activeAddress;
						return length;

					case 93: // ]
						tokenType = XmlFileType.previousVariable;
						return length;

					case 123: // {
						tokenType = XmlFileType.dataInitialized;
						return length;

					case 125: // }
						tokenType = XmlFileType.nameInstance;
						return length;

					case 43: // +
					case 45: // -
					case 46: // .
					case 48: // 0
					case 49: // 1
					case 50: // 2
					case 51: // 3
					case 52: // 4
					case 53: // 5
					case 54: // 6
					case 55: // 7
					case 56: // 8
					case 57: // 9
						// The first byte is pushed back so BatchBuildOutline sees the sign, digit
						// or '.' itself and sets the token type.
						this.stream.Seek(-1, SeekOrigin.Current);
						length = BatchBuildOutline(buffer, out tokenType);
						return length;

					default:
						// Any other byte begins a bare keyword. It is pushed back, read like a
						// name body and then classified by ProcessTeltanex, with unknown words
						// returned as currentCancel.
						long position1 = this.stream.Seek(-1, SeekOrigin.Current);
						length = IncreasePartition(buffer);
            tokenType = ProcessTeltanex(buffer, length);
						return length;
				}
			}

			tokenType = XmlFileType.lockHandle;
			return -1;
		}
	}
}
