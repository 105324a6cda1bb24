/*
 * Splits a byte stream into lexical tokens. LoadPath reads the next byte and hands off to a reader
 * for a string in parentheses, a hex string in angle brackets, a number, a slash-prefixed name or
 * a bare word, and reports the token's kind as a TeltanexStream value. All readers share the
 * instance's stream and advance its position. When a reader has read one byte past its token, it
 * seeks back by one so the next read sees that byte again. The caller's buffer length caps how
 * many bytes any token may store, and the returned count tells how much of it is filled;
 * OpenPackage classifies bare words afterwards.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Mono
{
	internal class FormDesigner
	{
	    #region Private Fields

		/// <summary>
		/// Source of every read; the readers depend on Seek relative to the current position to
		/// push back one byte.
		/// </summary>
		private PdfStream stream;

		#endregion

	    #region Internal Constructors

		/// <summary>
		/// Every method reads from this stream starting at its current position.
		/// </summary>
		internal FormDesigner(PdfStream stream)
		{
			this.stream = stream;
		}

		#endregion

	    #region Internal Methods

		/// <summary>
		/// check for hexadecimal character
		/// </summary>
		/// <param name="value">any character</param>
		/// <returns>true if is hex character</returns>
		internal static bool EditComponent(int value)
		{
			// Accepts the ASCII ranges 48-57, 65-70 and 97-102, that is '0'-'9', 'A'-'F' and
			// 'a'-'f'; a -1 from a read at end of stream falls outside all three and yields false.
			return ((value >= 48 && value <= 57) ||
					(value >= 65 && value <= 70) ||
					(value >= 97 && value <= 102));
		}


		/// <summary>
		/// convert hex digit to decimal value
		/// </summary>
		/// <param name="value">hex digit</param>
		/// <returns>decimal value</returns>
		internal static int ClearPlugin(int value)
		{
			// Each range maps to its digit value: 'C' (67) gives 67 - 65 + 10 = 12 and '7' (55)
			// gives 7. Any other input returns 0, which cannot be told apart from '0';
			// UpdateTreeNode only passes characters its case labels have already matched.
			if (value >= 48 && value <= 57)
				return value - 48;

			if (value >= 65 && value <= 70)
				return value - 65 + 10;

			if (value >= 97 && value <= 102)
				return value - 97 + 10;

			return 0;
		}


		/// <summary>
		/// Identify keyword like null, true, false, obj, stream, xref, ...
		/// </summary>
		/// <param name="buffer">Element buffer</param>
		/// <param name="length">Element length</param>
		/// <returns>token type</returns>
		internal static TeltanexStream OpenPackage(byte[] buffer, int length)
		{
			// Only the first length bytes count, so bytes left in the buffer by earlier tokens are
			// ignored; an empty word skips the checks and gets pathID, the result for any word
			// that matches no keyword.
			if (length > 0)
			{
				int first = buffer[0];

				// The first byte picks the candidate keywords, and each candidate then needs an
				// exact length and every byte to match, so a longer word that merely starts with a
				// keyword is not taken for it.
				switch (first)
				{
					case 82:
						if (length == 1 && buffer[0] == 82)
							return TeltanexStream.filterList;

						break;

					case 116:
						if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
							return TeltanexStream.optionsToken;

						if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
							return TeltanexStream.rootVersion;

						break;

					case 102:
						if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
							return TeltanexStream.uriMap;

						break;

					case 110:
						if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
							return TeltanexStream.lastVariable;

						break;

					case 111:
						if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
							return TeltanexStream.syncObjectCount;

						break;

					case 101:
						if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
							return TeltanexStream.lineCollection;

						if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
							return TeltanexStream.handlerInstance;

						break;

					case 115:
						if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
							return TeltanexStream.syncObjectSet;

						if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
							return TeltanexStream.nextQuery;

						break;

					case 120:
						if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
							return TeltanexStream.handlerSet;

						break;
				}
			}

			return TeltanexStream.pathID;
		}


		/// <summary>
		/// Skip white space
		/// </summary>
		internal void FormatActivity()
		{
			int current;

			// Consumes bytes while ImageToken.OpenPackage accepts them; the first byte it rejects
			// has already been read, so the seek below steps back one to leave that byte for the
			// next reader.
			do
			{
				current = stream.ReadByte();
			}
			while (ImageToken.OpenPackage(current));

			// A -1 read does not advance the position, so stepping back there would re-read a byte
			// that was already consumed.
			if (current != -1)
				stream.Seek(-1, SeekOrigin.Current);
		}


		/// <summary>
		/// Skip comment up to end of line or end of file
		/// </summary>
		internal void SearchTemplate()
		{
			int current;

			// Stops after consuming the first '\n' or '\r', or at end of stream. With "\r\n" only
			// the '\r' is taken, and LoadPath's whitespace handling consumes the '\n' on its next
			// pass.
			do
			{
				current = stream.ReadByte();

				if (current == '\n')
					break;
			}
			while (current != '\r' && current != -1);
		}


		/// <summary>
		/// Read number
		/// </summary>
		/// number [- + . 0 1 2 3 4 5 6 7 8 9]
		internal int ClearBitmap(byte[] buffer, out TeltanexStream tokenType)
		{
			int length = 0;

			// activeUserData remains the type for numbers without a '.', and generatorHandle is
			// set as soon as a '.' is stored.
			tokenType = TeltanexStream.activeUserData;

			bool isReal = false,
				isInteger = false;

			int current = this.stream.ReadByte();

			// The first byte decides the mode. A leading '.' goes straight to the fraction loop,
			// and a sign or digit starts the integer loop. Anything else is pushed back, and 0 is
			// returned with the stream where it was.
			switch (current)
			{
				case '.':
					buffer[length++] = (byte)current;
					tokenType = TeltanexStream.generatorHandle;
					isReal = true;
					break;

				case '+':
				case '-':
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					buffer[length++] = (byte)current;
					isInteger = true;
					break;

				default:
					if (current != -1)
						this.stream.Seek(-1, SeekOrigin.Current);
					break;
			}

			// The integer loop stores digits and further signs. A '.' is stored and switches to
			// the fraction loop. Example: "-12.5 " stores '-', '1', '2' and '.', then the fraction
			// loop adds '5' and pushes back the space, returning 5.
			if (isInteger)
			{
				bool done = false;

				// Both loops also stop when the buffer is full, leaving any remaining characters
				// in the stream for the next read.
				while (length < buffer.Length)
				{
					current = this.stream.ReadByte();

					switch (current)
					{
						// End of stream ends the number without a push back, since nothing was
						// consumed.
						case -1:
							done = true;
							break;

						case '.':
							buffer[length++] = (byte)current;
							tokenType = TeltanexStream.generatorHandle;
							isReal = true;
							done = true;
							break;

						case '+':
						case '-':
							buffer[length++] = (byte)current;
							break;

						case '0':
						case '1':
						case '2':
						case '3':
						case '4':
						case '5':
						case '6':
						case '7':
						case '8':
						case '9':
							buffer[length++] = (byte)current;
							break;

						default:
							this.stream.Seek(-1, SeekOrigin.Current);
							done = true;
							break;

					}

					if (done)
						break;
				}
			}

			// The fraction loop stores only digits; a '-' is consumed but not stored, and any
			// other byte ends the number and is pushed back.
			if (isReal)
			{
				bool done = false;

				while (length < buffer.Length)
				{
					current = this.stream.ReadByte();

					switch (current)
					{
						case -1:
							done = true;
							break;

						case '-':
							break;

						case '0':
						case '1':
						case '2':
						case '3':
						case '4':
						case '5':
						case '6':
						case '7':
						case '8':
						case '9':
							buffer[length++] = (byte)current;
							break;

						default:
							this.stream.Seek(-1, SeekOrigin.Current);
							done = true;
							break;
					}

					if (done)
						break;
				}
			}

			return length;
		}

		////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Read name
		/// </summary>
		/// ends at [\0 \r \n \t \f space % / ( ) < > [ ] { }]
		internal int FindContext(byte[] buffer)
		{
			int length = 0;
			bool done = false;

			// Stores bytes until a delimiter or whitespace byte, end of stream or a full buffer.
			// The delimiter is pushed back so the next LoadPath call sees it. A leading '/' is
			// never stored here, because LoadPath consumes it before calling.
			while (length < buffer.Length)
			{
				int current = this.stream.ReadByte();

				switch (current)
				{
					case -1: done = true; break;

					case '/':
					case '<':
					case '>':
					case '[':
					case ']':
					case '(':
					case ')':
					case '{':
					case '}':
					case '%':
					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case '\r':
					case ' ':
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;

					// '#' starts an escape in which two hex digits become one byte: "#41" gives
					// high = 4 << 4 = 64, low 1, and stores 65. These writes go through AppendByte
					// because an escape can need up to three slots, while the loop condition only
					// guarantees one.
					case '#':
						bool isHex = true;
						int high = -1;

						// Reset so the combined byte is written only when the second digit also
						// parses; high stays -1 unless the first digit did.
						current = -1;

						int digit = this.stream.ReadByte();

						switch (digit)
						{
							case -1:
								AppendByte(buffer, ref length, '#');
								AppendByte(buffer, ref length, digit);
								done = true;
								break;

							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								high = (digit - '0') << 4;
								break;

							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								high = (digit - 'A' + 10) << 4;
								break;

							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								high = (digit - 'a' + 10) << 4;
								break;

							// If the first byte is not a hex digit, '#' and that byte are kept
							// literally ("#G" stores '#', 'G') and no second byte is read.
							default:
								AppendByte(buffer, ref length, '#');
								AppendByte(buffer, ref length, digit);
								isHex = false;
								break;
						}

						if (done)
							break;

						if (isHex)
						{
							int second = this.stream.ReadByte();

							switch (second)
							{
								case -1:
									AppendByte(buffer, ref length, '#');
									AppendByte(buffer, ref length, digit);
									done = true;
									break;

								case '0':
								case '1':
								case '2':
								case '3':
								case '4':
								case '5':
								case '6':
								case '7':
								case '8':
								case '9':
									current = second - '0';
									break;

								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									current = second - 'A' + 10;
									break;

								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									current = second - 'a' + 10;
									break;

								// If the second byte is not a hex digit, all three bytes are kept
								// literally, so "#4z" stores '#', '4' and 'z'.
								default:
									AppendByte(buffer, ref length, '#');
									AppendByte(buffer, ref length, digit);
									AppendByte(buffer, ref length, second);
									break;
							}
						}

						if (done)
							break;

						if (high != -1 && current != -1)
							AppendByte(buffer, ref length, high + current);
						break;

					default:
						buffer[length++] = (byte)current;
						break;
				}

				if (done)
					break;
			}

			return length;
		}


		/// <summary>
		/// Drops the byte when the buffer is full, so an escape near the end of the buffer is cut
		/// short rather than written past it.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int length, int value)
		{
			if (length < buffer.Length)
				buffer[length++] = (byte)value;
		}


		/// <summary>
		/// Read string in ()
		/// </summary>
		/// only go until the close parenthesis when reach out of limit
		/// balanced parentheses inside are kept
		internal int EnablePath(byte[] buffer)
		{
			// depth counts the opening '(' that LoadPath already consumed, so it starts at 1.
			// length stays -1 until the closing ')' or end of stream sets it, and the code after
			// the loop uses that to detect a filled buffer.
			int index = 0,
				length = -1,
				depth = 1,
				octal = 0,
				current = 0;

			// If the buffer fills before the closing ')', the rest of the string up to the
			// matching ')' is skipped and the full buffer is returned.
			while (index < buffer.Length)
			{
				current = this.stream.ReadByte();

				switch (current)
				{
					// End of stream before the closing ')' returns what has been collected so far.
					case -1:
						length = index;
						index = buffer.Length;
						break;

					// Only the ')' that matches the opening one ends the string, and inner ones
					// are stored: "(a(b)c)" yields a(b)c.
					case ')':
						depth--;

						if (depth == 0)
						{
							length = index;
							index = buffer.Length;
						}
						else
						{
							buffer[index++] = (byte)current;
						}

						break;

						#region switch: Escape Sequence

					// Each backslash escape stores at most one byte, chosen by the byte that
					// follows the backslash.
					case '\\':
						current = this.stream.ReadByte();

						switch (current)
						{
							case -1:
								length = index;
								index = buffer.Length;
								break;

							case ')':
								buffer[index++] = (byte)')';
								break;

							case '(':
								buffer[index++] = (byte)'(';
								break;

							case '\\':
								buffer[index++] = (byte)'\\';
								break;

							case 'r':
								buffer[index++] = (byte)'\r';
								break;

							case 'n':
								buffer[index++] = (byte)'\n';
								break;

							case 't':
								buffer[index++] = (byte)'\t';
								break;

							case 'b':
								buffer[index++] = (byte)'\b';
								break;

							case 'f':
								buffer[index++] = (byte)'\f';
								break;

							// A backslash before a line ending continues the line and stores
							// nothing; after '\r', one following '\n' is consumed as part of the
							// same line ending.
							case '\n':
								break;

							case '\r':
								current = this.stream.ReadByte();

								if (current != '\n' && current != -1)
									this.stream.Seek(-1, SeekOrigin.Current);

								break;

							// Up to three digits are combined in base 8: "\101" gives 1, then
							// 1*8+0 = 8, then 8*8+1 = 65. A non-digit that ends the sequence early
							// is pushed back, and the cast keeps only the low 8 bits.
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								octal = current - '0';
								current = this.stream.ReadByte();

								if (current >= '0' && current <= '9')
								{
									octal = (octal * 8) + (current - '0');
									current = this.stream.ReadByte();

									if (current >= '0' && current <= '9')
									{
										octal = (octal * 8) + (current - '0');
									}
									else if (current != -1)
									{
										this.stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (current != -1)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}

								buffer[index++] = (byte)octal;
								break;

							// Any other escaped byte is stored without its backslash.
							default:
								buffer[index++] = (byte)current;
								break;
						}

						break;
					#endregion

					case '(':
						depth++;
						buffer[index++] = (byte)current;
						break;

					default:
						buffer[index++] = (byte)current;
						break;
				}
			}

			// If the buffer filled before the string closed, the full buffer length is returned.
			// The rest of the string is read and discarded, still tracking escapes and nesting, so
			// the stream ends just past the matching ')'.
			if (length < 0)
			{
				length = index;

				while (depth > 0 && (current = this.stream.ReadByte()) != -1)
				{
					// The byte after a backslash is skipped, so an escaped parenthesis does not
					// change the depth.
					if (current == '\\')
						this.stream.ReadByte();
					else if (current == '(')
						depth++;
					else if (current == ')')
						depth--;
				}
			}

			return length;
		}


		/// <summary>
		/// Read hex string
		/// </summary>
		/// <param name="buffer"></param>
		/// get data until end of file or closing '>'; other characters are skipped
		internal int UpdateTreeNode(byte[] buffer)
		{
			// length stays -1 unless '>' or end of stream is reached before the buffer fills.
			int index = 0,
				length = -1;

			bool isSecondDigit = false;

			int high = 0, current = 0;

			while (index < buffer.Length)
			{
				current = this.stream.ReadByte();

				// Every two hex digits form one byte, so "4a" gives 4*16 + 10 = 74. Bytes that are
				// not hex digits, such as spaces, are skipped without breaking a pair. A single
				// leftover digit before '>' is never written.
				switch (current)
				{
					case -1:
					case '>':
						length = index;
						index = buffer.Length;
						break;

					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
					case 'a':
					case 'b':
					case 'c':
					case 'd':
					case 'e':
					case 'f':
					case 'A':
					case 'B':
					case 'C':
					case 'D':
					case 'E':
					case 'F':
						if (isSecondDigit)
						{
							buffer[index] = (byte)((high * 16) + ClearPlugin(current));
							index++;
						}
						else
						{
							high = ClearPlugin(current);
						}

						isSecondDigit = !isSecondDigit;
						break;

					default:
						break;
				}
			}

			// If the buffer filled, the rest of the hex string is discarded up to and including
			// '>'.
			if (length < 0)
			{
				length = index;

				do
					current = this.stream.ReadByte();
				while (current != '>' && current != -1);
			}

			return length;
		}


		/// <summary>
		/// Read next token depend on current character
		/// </summary>
		/// <param name="buffer">Element buffer</param>
		/// <param name="tokenType">Element type</param>
		/// <returns>Element length</returns>
		internal int LoadPath(byte[] buffer, out TeltanexStream tokenType)
		{
			// length stays 0 for tokens that carry no bytes, such as brackets, braces and '<<'.
			int length = 0, current = 0;

			bool reading = true;

			// The loop repeats only after skipping whitespace or a comment; every other byte
			// either returns a token or leaves the loop.
			while (reading)
			{
				current = this.stream.ReadByte();

				switch (current)
				{
					case -1:
						tokenType = TeltanexStream.nextFont;
						return length;

					// FormatActivity skips the rest of the whitespace run, and the loop then reads
					// the byte after it.
					case ' ':
					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case '\r':
						FormatActivity();
						break;

					case '%':
						SearchTemplate();
						break;

					// The '(' is consumed here, which is why EnablePath starts its depth at 1.
					case '(':
						length = EnablePath(buffer);
						tokenType = TeltanexStream.currentWrapper;
						return length;

					// ')' and a single '>' produce no token of their own; they leave the loop and
					// return -1 with rootLog.
					case ')':
						tokenType = TeltanexStream.rootLog;
						reading = false;
						break;

					// '<<' returns dataInitialized with length 0. A single '<' starts a hex
					// string, so the byte read after it is pushed back before UpdateTreeNode reads
					// it.
					case '<':
						current = this.stream.ReadByte();

						if (current == '<')
							tokenType = TeltanexStream.dataInitialized;
						else
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							length = UpdateTreeNode(buffer);
							tokenType = TeltanexStream.currentWrapper;
						}

						return length;

					case '>':
						current = this.stream.ReadByte();

						if (current == '>')
						{
							tokenType = TeltanexStream.lastFont;
							return length;
						}

						tokenType = TeltanexStream.rootLog;
						reading = false;
						break;

					case '[':
						tokenType = TeltanexStream.versionInstance;
						return length;

					case ']':
						tokenType = TeltanexStream.lockInstance;
						return length;

					case '{':
						tokenType = TeltanexStream.lineLength;
						return length;

					case '}':
						tokenType = TeltanexStream.previousTimer;
						return length;

					// The byte is pushed back because ClearBitmap picks the number's mode from its
					// first byte, and ClearBitmap also sets the token type.
					case '+':
					case '-':
					case '.':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						this.stream.Seek(-1, SeekOrigin.Current);
						length = ClearBitmap(buffer, out tokenType);
						return length;

					// The '/' has already been consumed, so the stored name excludes it.
					case '/':
						length = FindContext(buffer);
						tokenType = TeltanexStream.addressList;
						return length;

					// Any other byte starts a bare word, which OpenPackage classifies; a word that
					// is no keyword gets pathID.
					default:
						this.stream.Seek(-1, SeekOrigin.Current);
						length = FindContext(buffer);
						tokenType = OpenPackage(buffer, length);
						return length;
				}
			}

			// Only ')' and a lone '>' get here, and the -1 length sets them apart from tokens read
			// into the buffer.
			tokenType = TeltanexStream.rootLog;
			return -1;
		}

		#endregion
	}
}
