using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
	/// <summary>
	/// Reads PDF tokens from a stream.
	/// </summary>
	internal class ActivatorDictionaryAddinService
	{
		private PdfStream uriHeader;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActivatorDictionaryAddinService"/> class to read from the specified stream.
		/// </summary>
		/// <param name="uriHeader">The readable and seekable stream.</param>
		internal ActivatorDictionaryAddinService(PdfStream uriHeader)
		{
			// Store the stream in the private field.
			this.uriHeader = uriHeader;
		}

		/// <summary>
		/// Determines whether the specified character is whitespace.
		/// </summary>
		/// <param name="uriHeader">The character to check.</param>
		/// <returns>True if the character is whitespace; false otherwise.</returns>
		internal static bool EditPlugin(int uriHeader)
		{
			// These are the six PDF whitespace bytes: NUL, tab, LF, form feed, CR and space.
			return uriHeader switch
			{
				0 or 9 or 10 or 12 or 13 or 32 => true,
				_ => false,
			};
		}

		/// <summary>
		/// Determines whether the specified character is a delimiter character.
		/// </summary>
		/// <param name="uriHeader">The character to check.</param>
		/// <returns>True if the character is a delimiter; false otherwise.</returns>
		internal static bool QuoteMenu(int uriHeader)
		{
			return uriHeader switch
			{
				'(' or ')' or '<' or '>' or '[' or ']' or '{' or '}' or '/' => true,
				_ => false,
			};
		}

		/// <summary>
		/// Determines whether the specified character is a hexadecimal character.
		/// </summary>
		/// <param name="uriHeader">The character to check</param>
		/// <returns>True if the character is hexadecimal; false otherwise.</returns>
		internal static bool DisconnectForm(int uriHeader)
		{
			if (uriHeader >= '0' && uriHeader <= '9' || uriHeader >= 'A' && uriHeader <= 'F' || uriHeader >= 'a' && uriHeader <= 'f')
				return true;

			return false;
		}

		/// <summary>
		/// Converts hexadecimal character to its int representation.
		/// </summary>
		/// <param name="uriHeader">The character.</param>
		/// <returns>The value of the hexadecimal digit, or <c>0</c> if the character is not hexadecimal.</returns>
		internal static int AddAddin(int uriHeader)
		{
			if (uriHeader >= '0' && uriHeader <= '9')
				return uriHeader - '0';
			if (uriHeader >= 'A' && uriHeader <= 'F')
				return uriHeader - 'A' + 10;
			if (uriHeader >= 'a' && uriHeader <= 'f')
				return uriHeader - 'a' + 10;

			// Returning 0 for a non-hex character means callers must check with DisconnectForm
			// first if they need to tell "0" apart from an invalid digit.
			return 0;
		}

		/// <summary>
		/// Converts designated sequence of bytes to PDF token.
		/// </summary>
		/// <param name="uriHeader">The designated sequence of bytes.</param>
		/// <param name="keywordsCollection">The length of the sequence.</param>
		/// <returns>The PDF token.</returns>
		internal static PaneProviderAddinService ConnectPane(byte[] uriHeader, int keywordsCollection)
		{
			// A zero length, e.g. from an empty name, can never match a keyword and falls through
			// to containerHandle.
			if (keywordsCollection > 0)
			{
				switch ((char)uriHeader[0])
				{
					case 'R':
						// Each case rechecks the length, so a longer word that shares a prefix,
						// such as "objx", is not mistaken for a keyword.
						if (keywordsCollection == 1 && uriHeader[0] == 'R')
							return PaneProviderAddinService.versionToken;

						break;
					case 'e':
						if (keywordsCollection == 6 && uriHeader[0] == 'e' && uriHeader[1] == 'n' && uriHeader[2] == 'd' && uriHeader[3] == 'o' && uriHeader[4] == 'b' && uriHeader[5] == 'j')
							return PaneProviderAddinService.parentOutput;

						if (keywordsCollection == 9 && uriHeader[0] == 'e' && uriHeader[1] == 'n' && uriHeader[2] == 'd' && uriHeader[3] == 's' && uriHeader[4] == 't' && uriHeader[5] == 'r' && uriHeader[6] == 'e' && uriHeader[7] == 'a' && uriHeader[8] == 'm')
							return PaneProviderAddinService.propStoreInitialized;

						break;
					case 't':
						if (keywordsCollection == 4 && uriHeader[0] == 't' && uriHeader[1] == 'r' && uriHeader[2] == 'u' && uriHeader[3] == 'e')
							return PaneProviderAddinService.dataHeader;

						if (keywordsCollection == 7 && uriHeader[0] == 't' && uriHeader[1] == 'r' && uriHeader[2] == 'a' && uriHeader[3] == 'i' && uriHeader[4] == 'l' && uriHeader[5] == 'e' && uriHeader[6] == 'r')
							return PaneProviderAddinService.namesInstance;

						break;
					case 'f':
						if (keywordsCollection == 5 && uriHeader[0] == 'f' && uriHeader[1] == 'a' && uriHeader[2] == 'l' && uriHeader[3] == 's' && uriHeader[4] == 'e')
							return PaneProviderAddinService.currentCaption;

						break;
					case 'n':
						if (keywordsCollection == 4 && uriHeader[0] == 'n' && uriHeader[1] == 'u' && uriHeader[2] == 'l' && uriHeader[3] == 'l')
							return PaneProviderAddinService.variableEnabled;

						break;
					case 'o':
						if (keywordsCollection == 3 && uriHeader[0] == 'o' && uriHeader[1] == 'b' && uriHeader[2] == 'j')
							return PaneProviderAddinService.currentName;

						break;
					case 'x':
						if (keywordsCollection == 4 && uriHeader[0] == 'x' && uriHeader[1] == 'r' && uriHeader[2] == 'e' && uriHeader[3] == 'f')
							return PaneProviderAddinService.parentCaption;

						break;
					case 's':
						if (keywordsCollection == 6 && uriHeader[0] == 's' && uriHeader[1] == 't' && uriHeader[2] == 'r' && uriHeader[3] == 'e' && uriHeader[4] == 'a' && uriHeader[5] == 'm')
							return PaneProviderAddinService.currentOutput;

						if (keywordsCollection == 9 && uriHeader[0] == 's' && uriHeader[1] == 't' && uriHeader[2] == 'a' && uriHeader[3] == 'r' && uriHeader[4] == 't' && uriHeader[5] == 'x' && uriHeader[6] == 'r' && uriHeader[7] == 'e' && uriHeader[8] == 'f')
							return PaneProviderAddinService.activeManager;

						break;
				}
			}

			return PaneProviderAddinService.containerHandle;
		}

		/// <summary>
		/// Skips white-space characters.
		/// </summary>
		internal void FormatConfig()
		{
			int tmp;
			while (true)
			{
				tmp = this.uriHeader.ReadByte();

				if (EditPlugin(tmp) == false)
					break;
			}

			// At end of input nothing was consumed beyond the stream's end, so there is no byte to
			// push back.
			if (tmp != -1)
			{
				// The first non-whitespace byte was already read; stepping back one leaves it for
				// the next token.
				this.uriHeader.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips characters until end of the line.
		/// </summary>
		internal void EditNetwork()
		{
			int character;
			while (true)
			{
				character = this.uriHeader.ReadByte();

				// Stops at CR or LF and consumes it; at end of input it simply returns.
				if (character == 10 || character == 13 || character == -1)
					break;
			}
		}

		/// <summary>
		/// Reads number
		/// </summary>
		/// <param name="uriHeader">The destination array of bytes.</param>
		/// <param name="opCode">The type of the number that was read.</param>
		/// <returns>The number of bytes read.</returns>
		internal int ChangeIcon(byte[] uriHeader, out PaneProviderAddinService opCode)
		{
			int length = 0;
			opCode = PaneProviderAddinService.uriHeader;

			bool isReal = false;
			bool signSpecificationCoverComplete = false;

			int character = this.uriHeader.ReadByte();
			switch (character)
			{
				case -1:
					break;

				case '.':
					uriHeader[length++] = (byte)character;
					opCode = PaneProviderAddinService.keywordsCollection;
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
					uriHeader[length++] = (byte)character;
					signSpecificationCoverComplete = true;
					break;


				default:
					this.uriHeader.Seek(-1, SeekOrigin.Current);
					break;
			}

			// The integer part is read only after a sign or digit; a leading '.' skips it and goes
			// straight to the fraction digits.
			if (signSpecificationCoverComplete)
			{
				bool isModeling = false;

				// Reading stops silently when the buffer is full; the remaining digits stay in the
				// stream and become the next token.
				while (length < uriHeader.Length)
				{
					character = this.uriHeader.ReadByte();

					switch (character)
					{
						case -1:
							isModeling = true;
							break;

						case '.':
							uriHeader[length++] = (byte)character;
							opCode = PaneProviderAddinService.keywordsCollection;
							isReal = true;
							// The first '.' ends the integer part, so a second '.' ends the whole
							// number, and "1.2.3" reads as "1.2".
							isModeling = true;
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
							uriHeader[length++] = (byte)character;
							break;

						default:
							this.uriHeader.Seek(-1, SeekOrigin.Current);
							isModeling = true;
							break;
					}

					if (isModeling)
						break;
				}
			}

			if (isReal)
			{
				bool first = false;

				while (length < uriHeader.Length)
				{
					character = this.uriHeader.ReadByte();

					switch (character)
					{
						case -1:
							first = true;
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
							uriHeader[length++] = (byte)character;
							break;

						default:
							this.uriHeader.Seek(-1, SeekOrigin.Current);
							first = true;
							break;
					}

					if (first)
						break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads PDF name.
		/// </summary>
		/// <param name="uriHeader">he destination array of bytes.</param>
		/// <returns>The number of bytes read into the destination array. <c>0</c> is returned if the array is too small to hold the name.</returns>
		internal int Unregister(byte[] uriHeader)
		{
			int i = 0;

			bool exit = false;

			while (i < uriHeader.Length)
			{
				int b = this.uriHeader.ReadByte();

				switch (b)
				{
					// end of input stream
					case -1:
						exit = true;
						break;
					// new line or regular character
					case 0:
					case 9:
					case 10:
					case 13:
					case 12:
					case 32:
					case '%':
					case '(':
					case ')':
					case '<':
					case '>':
					case '[':
					case ']':
					case '{':
					case '}':
					case '/':
						// Whitespace, delimiters and '%' end a name and are pushed back so the
						// next token read starts with them.
						this.uriHeader.Seek(-1, SeekOrigin.Current);
						exit = true;
						break;
					// "#xx" is a hex escape in a name, so "A#20B" yields 'A', 32, 'B'. A non-hex
					// byte after '#' ends the name with that byte pushed back, and the '#' itself
					// is dropped.
					case '#':
						int d1 = 0;

						b = this.uriHeader.ReadByte();

						switch (b)
						{
							case -1:
								exit = true;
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
								d1 = (b - '0') << 4;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								d1 = (b - 'a' + 10) << 4;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								d1 = (b - 'A' + 10) << 4;
								break;
							default:
								// The pushback relies on the stream being seekable, as the
								// constructor's stream must be.
								this.uriHeader.Seek(-1, SeekOrigin.Current);
								exit = true;
								break;
						}

						if (exit)
							break;

						b = this.uriHeader.ReadByte();

						switch (b)
						{
							case -1:
								// When the input ends after one hex digit, that digit alone is
								// stored as the high nibble.
								uriHeader[i++] = (byte)d1;
								exit = true;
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
								b = b - '0';
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case'f':
								b = b - 'a' + 10;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								b = b - 'A' + 10;
								break;

							default:
								this.uriHeader.Seek(-1, SeekOrigin.Current);
								exit = true;
								break;
						}

						if (exit)
							break;

						uriHeader[i++] = (byte)(d1 + (byte)b);
						break;
					default:
						uriHeader[i++] = (byte)b;
						break;
				}

				if (exit)
					break;
			}

			return i;
		}

		/// <summary>
		/// Reads PDF string.
		/// </summary>
		/// <param name="uriHeader">he destination array of bytes.</param>
		/// <returns>The number of bytes read into the destination array. <c>0</c> is returned if the array is too small to hold the string.</returns>
		internal int ExitImage(byte[] uriHeader)
		{
			int i = 0;

			int stringLength = 0;

			// Starts at 1 because the opening parenthesis was already consumed by the caller;
			// balanced inner parentheses are kept as data, and the string ends when the count
			// returns to zero.
			int missedHierarchies = 1;

			int tmp = 0;

			int tmp1 = 0;

			while (i < uriHeader.Length)
			{
				tmp1 = this.uriHeader.ReadByte();

				switch (tmp1)
				{
					// end of input stream
					case -1:
						stringLength = i;
						// Forcing i to the buffer length ends the loop; stringLength keeps the
						// real count. If the loop instead stops because the buffer is full,
						// stringLength stays 0, which signals a string too long for the array.
						i = uriHeader.Length;
						break;
					case '(':
						missedHierarchies++;
						uriHeader[i++] = (byte)tmp1;
						break;
					case ')':
						missedHierarchies--;
						if (missedHierarchies == 0)
						{
							stringLength = i;
							i = uriHeader.Length;
							break;
						}

						uriHeader[i++] = (byte)tmp1;
						break;
					case '\\':
						tmp1 = this.uriHeader.ReadByte();

						switch (tmp1)
						{
							// end of input stream
							case -1:
								stringLength = i;
								i = uriHeader.Length;
								break;
							// new line
							case 10:
								break;
							// A backslash before CR or CR LF is a line continuation and adds
							// nothing; a lone CR is followed by a byte that is not LF, so that
							// byte is pushed back.
							case 13:
								tmp1 = this.uriHeader.ReadByte();

								if (tmp1 == 10 || tmp1 == -1)
									break;

								this.uriHeader.Seek(-1, SeekOrigin.Current);
								break;
							// regular character
							case ' ':
							case '%':
							case '/':
							case '<':
							case '>':
							case '[':
							case ']':
							case '{':
							case '}':
								uriHeader[i++] = (byte)tmp1;
								break;
							case 'b':
								uriHeader[i++] = 8;
								break;
							case 'r':
								uriHeader[i++] = 13;
								break;
							case 'n':
								uriHeader[i++] = 10;
								break;
							case 't':
								uriHeader[i++] = 9;
								break;
							case 'f':
								uriHeader[i++] = 12;
								break;
							case 'd':
							case 'e':
							case 'g':
							case 'h':
							case 'i':
							case 'j':
							case 'k':
							case 'l':
							case 'm':
							case 'o':
							case 'p':
							case 'q':
							case 's':
							case 'u':
							case 'v':
							case 'w':
							case 'x':
							case 'y':
							case 'z':
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
							case 'G':
							case 'H':
							case 'I':
							case 'J':
							case 'K':
							case 'L':
							case 'M':
							case 'N':
							case 'O':
							case 'P':
							case 'Q':
							case 'R':
							case 'S':
							case 'T':
							case 'U':
							case 'V':
							case 'W':
							case 'X':
							case 'Y':
							case 'Z':
							case 'a':
							case 'c':
								uriHeader[i++] = (byte)tmp1;
								break;
							// octal character code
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
								// Up to three digits are taken as a base-8 code, so "\101" gives
								// (1*8+0)*8+1 = 65. Digits 8 and 9 are accepted and still
								// multiplied by 8, and anything above 255 is truncated by the byte
								// cast.
								tmp = tmp1 - '0';

								tmp1 = this.uriHeader.ReadByte();

								if (tmp1 >= '0' && tmp1 <= '9')
								{
									tmp = (tmp * 8) + (tmp1 - '0');

									tmp1 = this.uriHeader.ReadByte();

									if (tmp1 >= '0' && tmp1 <= '9')
									{
										tmp = (tmp * 8) + (tmp1 - '0');
									}
									else if (tmp1 != -1)
									{
										// Put back the non-digit that ended the octal code so it
										// is read as normal string content.
										this.uriHeader.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (tmp1 != -1)
								{
									this.uriHeader.Seek(-1, SeekOrigin.Current);
								}

								uriHeader[i++] = (byte)tmp;
								break;

							default:
								uriHeader[i++] = (byte)tmp1;
								break;
						}
						break;
					default:
						uriHeader[i++] = (byte)tmp1;
						break;
				}
			}

			return stringLength;
		}

		/// <summary>
		/// Reads PDF hex string.
		/// </summary>
		/// <param name="uriHeader">The destination array of bytes.</param>
		/// <returns>The number of bytes read into the destination array. <c>0</c> is returned if the array is too small to hold the string.</returns>
		internal int ExtractDrive(byte[] uriHeader)
		{
			int i = 0;

			int stringLength = 0;

			bool rightPart = false;

			int decoded = 0;

			while (i < uriHeader.Length)
			{
				int tmp2 = this.uriHeader.ReadByte();

				switch (tmp2)
				{
					// end of input stream
					case -1:
						stringLength = i;
						i = uriHeader.Length;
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
						// Two hex digits make one byte, high nibble first: "4F" gives 4*16+15 =
						// 79. Non-hex bytes such as whitespace are skipped without disturbing the
						// pairing.
						if (rightPart)
						{
							uriHeader[i] = (byte)(decoded * 16 + AddAddin(tmp2));
							i++;
						}
						else
						{
							decoded = AddAddin(tmp2);
						}

						rightPart = !rightPart;
						break;

					case '>':
						// A pending odd final digit is dropped here rather than padded with zero.
						stringLength = i;
						i = uriHeader.Length;
						break;

					default:
						break;
				}
			}

			return stringLength;
		}

		/// <summary>
		/// Reads a token from the stream.
		/// </summary>
		/// <param name="uriHeader">If the token is string, name or number this array contains these values. Otherwise values are not defined.</param>
		/// <param name="opCode">Indicates PDF operator.</param>
		/// <returns>The number of bytes read into the array, or <c>-1</c> if an unexpected character was found.</returns>
		internal int Detach(byte[] uriHeader, out PaneProviderAddinService opCode)
		{
			int length = 0;

			int aByte = 0;

			bool gotToken = true;

			while (gotToken)
			{
				aByte = this.uriHeader.ReadByte();

				switch (aByte)
				{
					// end of input stream
					case -1:
						opCode = PaneProviderAddinService.handlerPosition;
						return length;
					// new line characters and white-space characters
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						// The first whitespace byte is already consumed; FormatConfig then skips
						// the rest of the run.
						FormatConfig();
						break;
					// comment
					case '%':
						EditNetwork();
						break;
					// name
					case '/':
						length = Unregister(uriHeader);
						opCode = PaneProviderAddinService.syncObjectAvailable;
						return length;
					// string
					case '(':
						length = ExitImage(uriHeader);
						opCode = PaneProviderAddinService.nextValues;
						return length;
					case ')':
						opCode = PaneProviderAddinService.activeCaption;
						gotToken = false;
						break;
					// '[' or '{' '}' or '>' or ']' or '+' '-' '.' or number or a string of characters starting with lower case letter or regular character
					case '[':
						opCode = PaneProviderAddinService.pathInitialized;
						return length;
					case ']':
						opCode = PaneProviderAddinService.currentHandler;
						return length;
					case '{':
						opCode = PaneProviderAddinService.currentId;
						return length;
					case '}':
						opCode = PaneProviderAddinService.nextSession;
						return length;
					// hexadecimal string or dictionary start or dictionary end '<' or end of hexadecimal string '>'
					case '<':
						aByte = this.uriHeader.ReadByte();

						// "<<" opens a dictionary; any other byte is pushed back and the rest is
						// decoded as a hex string up to '>'.
						if (aByte == '<')
						{
							opCode = PaneProviderAddinService.timerCount;
						}
						else
						{
							this.uriHeader.Seek(-1, SeekOrigin.Current);
							length = ExtractDrive(uriHeader);
							opCode = PaneProviderAddinService.nextValues;
						}
						return length;
					case '>':
						aByte = this.uriHeader.ReadByte();

						// A single '>' here has no open hex string, so it is treated like a stray
						// ')' and the method returns -1.
						if (aByte == '>')
						{
							opCode = PaneProviderAddinService.lastKeywords;
							return length;
						}
						else
						{
							opCode = PaneProviderAddinService.activeCaption;
							gotToken = false;
						}
						break;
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
						// Push the first character back so ChangeIcon sees the sign, dot or first
						// digit itself.
						this.uriHeader.Seek(-1, SeekOrigin.Current);
						length = ChangeIcon(uriHeader, out opCode);
						return length;
					case 'A':
					case 'B':
					case 'C':
					case 'D':
					case 'E':
					case 'F':
					case 'G':
					case 'H':
					case 'I':
					case 'J':
					case 'K':
					case 'L':
					case 'M':
					case 'N':
					case 'O':
					case 'P':
					case 'Q':
					case 'R':
					case 'S':
					case 'T':
					case 'U':
					case 'V':
					case 'W':
					case 'X':
					case 'Y':
					case 'Z':
					case 'a':
					case 'b':
					case 'c':
					case 'd':
					case 'e':
					case 'f':
					case 'g':
					case 'h':
					case 'i':
					case 'j':
					case 'k':
					case 'l':
					case 'm':
					case 'n':
					case 'o':
					case 'p':
					case 'q':
					case 'r':
					case 's':
					case 't':
					case 'u':
					case 'v':
					case 'w':
					case 'x':
					case 'y':
					case 'z':
					default:
						// Rewind so the keyword reader sees this first byte; letters and any
						// unlisted byte are read as a bare keyword, then ConnectPane maps known
						// keywords and returns containerHandle for the rest.
						this.uriHeader.Seek(-1, SeekOrigin.Current);
						length = Unregister(uriHeader);
						opCode = ConnectPane(uriHeader, length);
						return length;
				}
			}

			opCode = PaneProviderAddinService.activeCaption;
			return -1;
		}
	}
}
