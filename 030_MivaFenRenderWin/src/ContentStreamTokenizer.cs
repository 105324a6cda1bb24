/*
 * Splits a PdfStream into lexical tokens for a content-stream parser. ReadToken reads one byte at
 * a time, skips blank bytes and '%' comments, and dispatches on the first significant byte to
 * ReadName, ReadLiteralString, ReadHexString or ReadNumber; each of these fills a caller-supplied
 * byte buffer and returns how many bytes it stored. The token kind comes back through an out
 * parameter as a TextFileFactory value, and bare words are classified by GetKeywordToken. All
 * readers share one stream position, and a reader that reads the byte ending its token seeks back
 * one byte so the next call sees it, so the stream must support Seek. Output never exceeds the
 * buffer length.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.DataHandling;
using MivaFen.Viewer;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Utility class used for parsing content stream.
	/// </summary>
	internal class ContentStreamTokenizer
	{
		#region private fields

		/// <summary>
		/// The single cursor shared by every reader; each call advances it, and the backward seeks
		/// after a terminating byte depend on it being seekable.
		/// </summary>
		private PdfStream stream;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ContentStreamTokenizer"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		internal ContentStreamTokenizer(PdfStream source)
		{
			this.stream = source;
		}

		#endregion

		#region internal static methods

		/// <summary>
		/// Determines whether specified value is hexadecimal digit.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the character is hexadecimal digit; otherwise, <c>false</c>.
		/// </returns>
		internal static bool IsHexDigit(int value)
		{
			// Accepts only ASCII 0-9, A-F and a-f; the argument is an int so that a ReadByte
			// result of -1 simply yields false.
			return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f');
		}

		/// <summary>
		/// Converts hexadecimal digit to its numeric value.
		/// </summary>
		/// <param name="value">The hexadecimal digit.</param>
		/// <returns>Numeric value of hexadecimal digit.</returns>
		internal static int GetHexDigitValue(int value)
		{
			if (value >= '0' && value <= '9')
			{
				return value - '0';
			}
			else if (value >= 'A' && value <= 'F')
			{
				return value - 'A' + 10;
			}
			else if (value >= 'a' && value <= 'f')
			{
				return value - 'a' + 10;
			}

			// Any non-hex input maps to 0 rather than failing, so callers must check IsHexDigit
			// first when the difference matters. For example, 'c' gives 'c' - 'a' + 10 = 12.
			return 0;
		}

		/// <summary>
		/// Parses the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="length">The length of text.</param>
		/// <returns></returns>
		internal static TextFileFactory GetKeywordToken(byte[] value, int length)
		{
			// Only the first length bytes are meaningful, because the buffer may hold leftovers
			// from earlier tokens. Each case therefore checks length before comparing characters,
			// so no byte past length is read; an empty word falls through to the default.
			if (length > 0)
			{
				switch (value[0])
				{
					case (byte)'R':
						if (length == 1 && value[0] == 'R')
						{
							return TextFileFactory.fontCollection;
						}
						break;
					case (byte)'t':
						if (length == 4 && value[0] == 't' && value[1] == 'r' && value[2] == 'u' && value[3] == 'e')
						{
							return TextFileFactory.handlerDisposed;
						}
						else if (length == 7 && value[0] == 't' && value[1] == 'r' && value[2] == 'a' && value[3] == 'i' && value[4] == 'l' && value[5] == 'e' && value[6] == 'r')
						{
							return TextFileFactory.uriLength;
						}
						break;
					case (byte)'f':
						if (length == 5 && value[0] == 'f' && value[1] == 'a' && value[2] == 'l' && value[3] == 's' && value[4] == 'e')
						{
							return TextFileFactory.windowCollection;
						}
						break;
					case (byte)'n':
						if (length == 4 && value[0] == 'n' && value[1] == 'u' && value[2] == 'l' && value[3] == 'l')
						{
							return TextFileFactory.namesMap;
						}
						break;
					case (byte)'o':
						if (length == 3 && value[0] == 'o' && value[1] == 'b' && value[2] == 'j')
						{
							return TextFileFactory.captionEnabled;
						}
						break;
					case (byte)'e':
						if (length == 6 && value[0] == 'e' && value[1] == 'n' && value[2] == 'd' && value[3] == 'o' && value[4] == 'b' && value[5] == 'j')
						{
							return TextFileFactory.dataInitialized;
						}
						else if (length == 9 && value[0] == 'e' && value[1] == 'n' && value[2] == 'd' && value[3] == 's' && value[4] == 't' && value[5] == 'r' && value[6] == 'e' && value[7] == 'a' && value[8] == 'm')
						{
							return TextFileFactory.activeSession;
						}
						break;
					case (byte)'s':
						if (length == 6 && value[0] == 's' && value[1] == 't' && value[2] == 'r' && value[3] == 'e' && value[4] == 'a' && value[5] == 'm')
						{
							return TextFileFactory.uriInstance;
						}
						else if (length == 9 && value[0] == 's' && value[1] == 't' && value[2] == 'a' && value[3] == 'r' && value[4] == 't' && value[5] == 'x' && value[6] == 'r' && value[7] == 'e' && value[8] == 'f')
						{
							return TextFileFactory.activeName;
						}
						break;
					case (byte)'x':
						if (length == 4 && value[0] == 'x' && value[1] == 'r' && value[2] == 'e' && value[3] == 'f')
						{
							return TextFileFactory.generatorCollection;
						}
						break;
				}
			}

			// Any word that matches none of the fixed keywords, including an empty one, is
			// reported as nextSyncObject.
			return TextFileFactory.nextSyncObject;
		}

		/// <summary>
		/// Skips the white-space characters.
		/// </summary>
		internal void SkipWhiteSpace()
		{
			// Loops while ControlStream.CopyEmulator accepts the byte read, then steps back over
			// the first rejected byte so the caller reads it next. At end of stream there is
			// nothing to step back over.
			int value;
			do
			{
				value = this.stream.ReadByte();
			} while (ControlStream.CopyEmulator(value));

			if (value != -1)
			{
				this.stream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of the line.
		/// </summary>
		internal void SkipLine()
		{
			// Consumes bytes up to and including the first '\n' or '\r', or up to end of stream.
			// For a CRLF pair the '\n' is left unread, and ReadToken then skips it as a blank
			// byte.
			int value;
			do
			{
				value = this.stream.ReadByte();
				if (value == '\n')
				{
					break;
				}
			} while (value != '\r' && value != -1);
		}

		/// <summary>
		/// Reads the number.
		/// </summary>
		/// <param name="text">The text.</param>
		internal int ReadNumber(byte[] text, out TextFileFactory token)
		{
			int length = 0;

			// previousMessage is kept for integers, wrapperInitialized is set once a '.' is seen,
			// and nothing is stored when the first byte starts no number.
			token = TextFileFactory.previousMessage;

			bool isNumber = false;
			bool isReal = false;

			int value = this.stream.ReadByte();

			if (value != -1)
			{
				switch (value)
				{
					case '.':
						text[length++] = (byte)value;
						token = TextFileFactory.wrapperInitialized;
						isNumber = true;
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
						text[length++] = (byte)value;
						isReal = true;
						break;
					default:
						// The byte is not part of a number, so it is pushed back and the method
						// returns 0.
						this.stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			if (isReal)
			{
				// Integer part: signs and digits are appended until a '.' switches to the fraction
				// loop below or any other byte ends the number and is pushed back. For example,
				// "12.5 " stores "12.5" and returns 4 with token wrapperInitialized, while "-3 "
				// stores "-3" with token previousMessage.
				bool done = false;
				for (; length < text.Length; )
				{
					value = this.stream.ReadByte();
					if (value != -1)
					{
						switch (value)
						{
							case '.':
								text[length++] = (byte)value;
								token = TextFileFactory.wrapperInitialized;
								isNumber = true;
								done = true;
								break;
							case '+':
							case '-':
								text[length++] = (byte)value;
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
								text[length++] = (byte)value;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
						}
					}
					else
					{
						done = true;
					}

					if (done)
					{
						break;
					}
				}
			}

			if (isNumber)
			{
				// Fraction part: only digits are stored, '-' bytes are consumed and dropped, and
				// the first other byte is pushed back. Both loops stop once the buffer is full,
				// leaving any remaining digits in the stream.
				bool done = false;
				for (; length < text.Length; )
				{
					value = this.stream.ReadByte();
					if (value != -1)
					{
						switch (value)
						{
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
								text[length++] = (byte)value;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
						}
					}
					else
					{
						done = true;
					}

					if (done)
					{
						break;
					}
				}
			}

			return length;
		}

		/// <summary>
		/// Reads the name or keyword.
		/// </summary>
		/// <param name="text">The text.</param>
		internal int ReadName(byte[] text)
		{
			int length = 0;

			bool done = false;
			// Collects bytes until a blank byte or delimiter, which is pushed back, or until end
			// of stream or a full buffer. The leading '/' of a name has already been consumed by
			// ReadToken.
			for (; length < text.Length; )
			{
				int value = this.stream.ReadByte();

				switch (value)
				{
					case -1:
						done = true;
						break;
					// white-space characters
					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case '\r':
					case ' ':
					// delimiters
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
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;
					case '#':
						// '#' followed by two hex digits stores one decoded byte; for example,
						// "#41" gives (4 << 4) + 1 = 65. If the first byte after '#' is not a hex
						// digit, '#' and that byte are stored literally.
						bool readSecond = true;
						int currentValue = -1;
						value = -1;

						int newValue = this.stream.ReadByte();

						switch (newValue)
						{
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
								currentValue = (newValue - '0') << 4;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								currentValue = ((newValue - 'a') + 10) << 4;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								currentValue = ((newValue - 'A') + 10) << 4;
								break;
							case -1:
								text[length++] = (byte)'#';
								text[length++] = (byte)newValue;
								done = true;
								break;
							default:
								text[length++] = (byte)'#';
								text[length++] = (byte)newValue;
								readSecond = false;
								break;
						}

						if (!done && readSecond)
						{
							// The first digit was valid. A non-hex second byte stores '#', the
							// first digit and that byte as text, and end of stream stores '#' and
							// the first digit. Either way value stays -1, so the decoded byte
							// below is skipped.
							int secondValue = this.stream.ReadByte();
							switch (secondValue)
							{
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
									value = secondValue - '0';
									break;
								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									value = (secondValue - 'a') + 10;
									break;
								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									value = (secondValue - 'A') + 10;
									break;
								case -1:
									text[length++] = (byte)'#';
									text[length++] = (byte)newValue;
									done = true;
									break;
								default:
									text[length++] = (byte)'#';
									text[length++] = (byte)newValue;
									text[length++] = (byte)secondValue;
									break;
							}
						}

						// This break leaves the outer switch, so nothing decoded is stored when
						// either digit failed or the stream ended.
						if (done || (currentValue == -1 || value == -1))
						{
							break;
						}

						text[length++] = (byte)(currentValue + value);

						break;
					default:
						text[length++] = (byte)value;
						break;
				}

				if (done)
				{
					break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads the literal string.
		/// </summary>
		/// <returns>String data read from the input stream.</returns>
		internal int ReadLiteralString(byte[] text)
		{
			int length = 0;

			int end = text.Length;
			// Starts at 1 because ReadToken has already consumed the opening '('. Unescaped '('
			// and ')' inside the string are kept as data and only adjust the nesting, so the
			// string ends at the ')' that returns the level to 0.
			int level = 1;

			int octalValue = 0;

			int value = 0;

			for (; length < text.Length; )
			{
				value = this.stream.ReadByte();

				switch (value)
				{
					case -1:
						// Setting length to text.Length is how each case leaves the for loop; end
						// records the real count to return.
						end = length;
						length = text.Length;
						continue;
					case '(':
						++level;
						text[length++] = (byte)value;
						continue;
					case ')':
						--level;
						if (level == 0)
						{
							end = length;
							length = text.Length;
							continue;
						}
						text[length++] = (byte)value;
						continue;
					case '\\':
						value = this.stream.ReadByte();

						switch (value)
						{
							// A backslash before a line break is a line continuation, so neither
							// byte is stored.
							case '\n':
								continue;
							case -1:
								end = length;
								length = text.Length;
								continue;
							// octal
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
								// Reads up to three octal digits and pushes back the first
								// non-octal byte. For example, "\101" gives 65, and "\7x" stores 7
								// and leaves 'x' to be read as data. The cast keeps only the low 8
								// bits, so "\777" (511) stores 255.
								octalValue = value - '0';

								value = this.stream.ReadByte();
								if (value >= '0' && value <= '7')
								{
									octalValue = (octalValue * 8) + (value - '0');

									value = this.stream.ReadByte();
									if (value >= '0' && value <= '7')
									{
										octalValue = (octalValue * 8) + (value - '0');
									}
									else if (value != -1)
									{
										this.stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (value != -1)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}

								text[length++] = (byte)octalValue;

								continue;
							// control charaters
							case 'n':
								text[length++] = (byte)'\n';
								continue;
							case 'r':
								text[length++] = (byte)'\r';
								continue;
							case 't':
								text[length++] = (byte)'\t';
								continue;
							case 'b':
								text[length++] = (byte)'\b';
								continue;
							case 'f':
								text[length++] = (byte)'\f';
								continue;
							case '\r':
								// A continuation may end in CR or CRLF; a following '\n' is
								// consumed with the CR, and any other byte is pushed back.
								value = this.stream.ReadByte();
								if (value != '\n' && value != -1)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}
								continue;
							// Reverse Solidus
							case '\\':
							// Solidus
							case '/':
							// Left Round Bracket
							case '(':
							// Right Round Bracket
							case ')':
								text[length++] = (byte)value;
								continue;
							default:
								// Any other escaped byte is stored without its backslash.
								text[length++] = (byte)value;
								continue;
						}
					default:
						text[length++] = (byte)value;
						continue;
				}
			}

			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (end == text.Length && level > 0 && (value = this.stream.ReadByte()) != -1)
			{
				// While skipping, an escaped byte is consumed unseen so that "\)" cannot change
				// the nesting. When the string exactly fills the buffer, its closing ')' is still
				// unread and is consumed here.
				if (value == '\\')
				{
					this.stream.ReadByte();
				}
				else if (value == '(')
				{
					++level;
				}
				else if (value == ')')
				{
					--level;
				}
			}

			return end;
		}

		/// <summary>
		/// Reads the hexadecimal string.
		/// </summary>
		/// <returns>String data read from the input stream.</returns>
		internal int ReadHexString(byte[] text)
		{
			int length = 0;
			int end = text.Length;
			// Tracks whether a high nibble is waiting; each second digit completes one byte. For
			// example, "48 65>" stores 72 and 101, and an unpaired last digit before '>' is not
			// stored.
			bool first = false;

			int hexValue = 0;

			for (; length < text.Length; )
			{
				int value = this.stream.ReadByte();

				switch (value)
				{
					case -1:
						end = length;
						length = text.Length;
						continue;
					case '\0':
					case '\t':
					case '\f':
					case '\n':
					case '\r':
					case ' ':
						// Blank bytes and any non-hex byte other than '>' are ignored, so they
						// never split a digit pair.
						continue;
					case '>':
						end = length;
						length = text.Length;
						continue;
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
						if (first)
						{
							text[length] = (byte)((hexValue * 16) + GetHexDigitValue(value));
							++length;
						}
						else
						{
							hexValue = GetHexDigitValue(value);
						}
						first = !first;
						continue;
					default:
						continue;
				}
			}

			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			for (int value = 0; end == text.Length && value != -1 && value != '>'; )
			{
				value = this.stream.ReadByte();
			}

			return end;
		}

		/// <summary>
		/// Reads the text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns></returns>
		internal int ReadToken(byte[] text, out TextFileFactory token)
		{
			int length = 0;

			int value = 0;

			// Despite its name, this flag keeps the loop running; it is cleared only for a stray
			// ')' or a lone '>', and the method then returns -1 below.
			bool done = true;
			while (done)
			{
				value = this.stream.ReadByte();

				switch (value)
				{
					case -1:
						// At end of stream the token is lastReason and nothing is stored.
						token = TextFileFactory.lastReason;
						return length;
					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case ' ':
					case '\r':
						SkipWhiteSpace();
						continue;
					case '%':
						SkipLine();
						continue;
					case '/':
						length = ReadName(text);
						token = TextFileFactory.namesToken;
						return length;
					case '(':
						length = ReadLiteralString(text);
						token = TextFileFactory.idHeader;
						return length;
					case ')':
						token = TextFileFactory.dataPosition;
						done = false;
						continue;
					case '<':
						// "<<" is a token of its own with length 0. Otherwise the peeked byte is
						// pushed back and the hex string body is read up to its '>'.
						value = this.stream.ReadByte();
						if (value == '<')
						{
							token = TextFileFactory.timerDisposed;
						}
						else
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							length = ReadHexString(text);
							token = TextFileFactory.idHeader;
						}
						return length;
					case '>':
						value = this.stream.ReadByte();
						if (value == '>')
						{
							token = TextFileFactory.activeNode;
							return length;
						}
						else
						{
							token = TextFileFactory.dataPosition;
							done = false;
							continue;
						}
					case '[':
						token = TextFileFactory.fontDisposed;
						return length;
					case ']':
						token = TextFileFactory.pathHeader;
						return length;
					case '{':
						token = TextFileFactory.currentId;
						return length;
					case '}':
						token = TextFileFactory.cancelAvailable;
						return length;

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
					case '+':
					case '-':
					case '.':
						// The first byte is pushed back so that ReadNumber sees the sign, digit or
						// '.' itself.
						this.stream.Seek(-1, SeekOrigin.Current);
						length = ReadNumber(text, out token);
						return length;
					default:
						// Any other byte starts a bare word, which is read like a name and then
						// classified against the fixed keyword list.
						this.stream.Seek(-1, SeekOrigin.Current);
						length = ReadName(text);
						token = GetKeywordToken(text, length);
						return length;
				}
			}
			token = TextFileFactory.dataPosition;

			return -1;
		}

		#endregion
	}
}
