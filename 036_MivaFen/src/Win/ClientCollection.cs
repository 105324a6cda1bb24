/*
 * Splits a PdfStream into PDF-style lexical tokens, one byte at a time. ReduceGroup is the entry
 * point: it skips whitespace and % comments, then picks a reader by the first byte: FindTemplate
 * for names and bare words, SelectDisk for ( strings, FindComponent for <hex> strings, and
 * GenerateToolbar for numbers. It reports the token kind through a ConfigStream out value. Each
 * token reader writes decoded bytes into a caller-supplied buffer and returns a length. The only
 * state shared between calls is the stream position: readers stop after their token and step a
 * terminating delimiter back with Seek(-1) so the next call sees it.
 */
using MivaFen;
using MivaFen.Core;
using System.IO;

namespace MivaFen.Win
{
	internal class ClientCollection
	{
		/// <summary>
		/// Source stream used by every instance method; its current position is the only state
		/// carried from one call to the next.
		/// </summary>
		private MivaFen.Core.PdfStream lastFont;

		internal ClientCollection(MivaFen.Core.PdfStream lastFont)
		{
			this.lastFont = lastFont;
		}

		// tests whether the character is a hexadecimal digit
		internal static bool ConnectActivity(int lastFont)
		{
			// Three ASCII ranges are accepted, so 'G' (0x47) lies just past 'F' and yields false.
			return (lastFont >= '0' && lastFont <= '9') ||
				(lastFont >= 'A' && lastFont <= 'F') ||
				(lastFont >= 'a' && lastFont <= 'f');
		}

		// returns the value of a hexadecimal digit
		internal static int RegisterClient(int lastFont)
		{
			// Subtracting the start of the matching range gives the digit value, plus 10 for
			// letters: 'c' is 0x63 - 0x61 + 10 = 12.
			if (lastFont >= '0' && lastFont <= '9')
				return lastFont - '0';

			if (lastFont >= 'A' && lastFont <= 'F')
				return lastFont - 'A' + 10;

			if (lastFont >= 'a' && lastFont <= 'f')
				return lastFont - 'a' + 10;

			// A non-hex input returns 0, the same as '0'; FindComponent only passes bytes it has
			// already matched as hex digits.
			return 0;
		}

		// returns the type of the keyword stored in the buffer
		internal static ConfigStream OrderDockingPane(byte[] lastFont, int lastPath)
		{
			// Both the length and every byte must match a keyword, so "objx" with length 4 does
			// not match "obj". Switching on the first byte narrows the candidates before the
			// length test.
			if (lastPath > 0)
			{
				switch (lastFont[0])
				{
					case (byte)'R':
						// A lone R, length exactly 1, is the reference marker in PDF syntax such
						// as "5 0 R".
						if (lastPath == 1)
							return ConfigStream.wrapperCount;
						break;

					case (byte)'t':
						// "true"
						if (lastPath == 4 && lastFont[1] == 'r' && lastFont[2] == 'u' && lastFont[3] == 'e')
							return ConfigStream.propStoreHeader;

						// "trailer"
						if (lastPath == 7 && lastFont[1] == 'r' && lastFont[2] == 'a' && lastFont[3] == 'i' &&
							lastFont[4] == 'l' && lastFont[5] == 'e' && lastFont[6] == 'r')
							return ConfigStream.wrapperMap;
						break;

					case (byte)'f':
						// "false"
						if (lastPath == 5 && lastFont[1] == 'a' && lastFont[2] == 'l' && lastFont[3] == 's' && lastFont[4] == 'e')
							return ConfigStream.handlerHandle;
						break;

					case (byte)'n':
						// "null"
						if (lastPath == 4 && lastFont[1] == 'u' && lastFont[2] == 'l' && lastFont[3] == 'l')
							return ConfigStream.previousNode;
						break;

					case (byte)'o':
						// "obj"
						if (lastPath == 3 && lastFont[1] == 'b' && lastFont[2] == 'j')
							return ConfigStream.rootUrl;
						break;

					case (byte)'e':
						// "endobj"
						if (lastPath == 6 && lastFont[1] == 'n' && lastFont[2] == 'd' && lastFont[3] == 'o' &&
							lastFont[4] == 'b' && lastFont[5] == 'j')
							return ConfigStream.urlHandle;

						// "endstream"
						if (lastPath == 9 && lastFont[1] == 'n' && lastFont[2] == 'd' && lastFont[3] == 's' &&
							lastFont[4] == 't' && lastFont[5] == 'r' && lastFont[6] == 'e' && lastFont[7] == 'a' && lastFont[8] == 'm')
							return ConfigStream.nameHandle;
						break;

					case (byte)'s':
						// "stream"
						if (lastPath == 6 && lastFont[1] == 't' && lastFont[2] == 'r' && lastFont[3] == 'e' &&
							lastFont[4] == 'a' && lastFont[5] == 'm')
							return ConfigStream.handlerInstance;

						// "startxref"
						if (lastPath == 9 && lastFont[1] == 't' && lastFont[2] == 'a' && lastFont[3] == 'r' &&
							lastFont[4] == 't' && lastFont[5] == 'x' && lastFont[6] == 'r' && lastFont[7] == 'e' && lastFont[8] == 'f')
							return ConfigStream.pathSet;
						break;

					case (byte)'x':
						// "xref"
						if (lastPath == 4 && lastFont[1] == 'r' && lastFont[2] == 'e' && lastFont[3] == 'f')
							return ConfigStream.lockEnabled;
						break;
				}
			}

			// A zero length or any word outside the table is reported as versionEnabled.
			return ConfigStream.versionEnabled;
		}

		// skips whitespace characters
		internal void SelectSolution()
		{
			int typeType;
			bool idDisabled;
			do
			{
				// Bytes are consumed while PaneAttribute.OrderDockingPane reports true for them;
				// the first byte for which it returns false, or -1 at end of stream, ends the
				// loop.
				typeType = this.lastFont.ReadByte();

				idDisabled = PaneAttribute.OrderDockingPane(typeType);
			}
			while (idDisabled == true);

			// the fisrt no whitespace character is not end of file
			if (typeType != -1)
			{
				// roll back just read non whitespace char
				this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
			}
		}

		// move to the end of the line
		internal void DisconnectMemory()
		{
			int typeType;
			do
			{
				// Consumes up to and including the first CR or LF, or stops at end of stream; for
				// a CRLF pair the LF stays unread and ReduceGroup later skips it as whitespace.
				typeType = this.lastFont.ReadByte();
			} while (typeType != 0x0A && typeType != 0x0D && typeType != -1);
		}

		// reads a numeric token
		internal int GenerateToolbar(byte[] lastFont, out ConfigStream lastPath)
		{
			// buffer index used when storing pattern characters
			int index = 0;

			// mostly integer value
			lastPath = ConfigStream.lastFont;

			// indicates that a dot was found
			bool unreadSolutionNameFound = false;

			// indicates that a sign or a digit was found
			bool componentNameFound = false;

			// the first character
			int index0 = this.lastFont.ReadByte();

			// Scanning runs in up to two phases chosen by the first byte: an integer part after a
			// sign or digit, a fraction after a dot. For "-12.5 ", '-' starts the integer phase,
			// '1' and '2' are stored, '.' is stored and switches to the fraction phase, '5' is
			// stored and the space is stepped back, giving "-12.5" and a return of 5. An empty
			// stream returns 0 with the kind left as ConfigStream.lastFont.
			if (index0 != -1)
			{
				switch (index0)
				{
					// '.'
					case 0x2E:
						lastFont[index++] = (byte)index0;
						// A dot anywhere marks the value as fractional, so the caller gets
						// ConfigStream.lastPath instead of ConfigStream.lastFont.
						lastPath = ConfigStream.lastPath;
						unreadSolutionNameFound = true;
						break;

					// '+'
					case 0x2B:
					// '-'
					case 0x2D:
					// '0' - '9'
					case 0x30:
					case 0x31:
					case 0x32:
					case 0x33:
					case 0x34:
					case 0x35:
					case 0x36:
					case 0x37:
					case 0x38:
					case 0x39:
						lastFont[index++] = (byte)index0;
						componentNameFound = true;
						break;

					default:
						// A byte that cannot start a number is stepped back and nothing is stored,
						// so the method returns 0 and leaves the byte for the next reader.
						this.lastFont.Seek(-1, System.IO.SeekOrigin.Current); 
						break;
				}
			}

			// parse integer part
			if (componentNameFound == true)
			{
				// indicates that scan should be interupted
				bool scanError = false;

				// The loop stops once the buffer is full, leaving any remaining digits unread in
				// the stream.
				while (index < lastFont.Length)
				{
					index0 = this.lastFont.ReadByte();

					if (index0 != -1)
					{
						switch (index0)
						{
							// The dot ends the integer phase; the fraction loop below continues
							// from the byte after it.
							case 0x2E:
								lastFont[index++] = (byte)index0;
								lastPath = ConfigStream.lastPath;
								unreadSolutionNameFound = true;
								scanError = true;
								break;

							// '+'
							case 0x2B:
							// '-'
							case 0x2D:
							// '0' - '9'
							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								// Signs are accepted after the first byte as well, so input such
								// as "1-2" is stored as it stands.
								lastFont[index++] = (byte)index0;
								break;

							default:
								// Any other byte ends the number and is stepped back so it begins
								// the next token.
								this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
								scanError = true;
								break;
						}
					}
					else
						scanError = true;

					if (scanError == true)
						break;
				}
			}

			// parse float value past dot
			if (unreadSolutionNameFound == true)
			{
				// indicates that scan should be interupted
				bool scanError = false;

				while (index < lastFont.Length)
				{
					index0 = this.lastFont.ReadByte();

					if (index0 != -1)
					{
						switch (index0)
						{
							// '-' is skipped
							case 0x2D:
								// A minus sign here is consumed but not stored, so "1.-5" yields
								// "1.5".
								break;

							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								lastFont[index++] = (byte)index0;
								break;

							case 0x2E:
								// dot is allowed only one time
								this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
								scanError = true;
								break;

							default:
								this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
								scanError = true;
								break;
						}
					}
					else
						scanError = true;

					if (scanError == true)
						break;
				}
			}

			return index;
		}

		// reads a name token
		// when / is listener character
		internal int FindTemplate(byte[] lastFont)
		{
			// Each pass reads one byte. Plain bytes are stored directly because the loop guard has
			// just checked for room, while a # escape can emit up to three bytes and so goes
			// through InsertByte.
			int index = 0;
			bool scanError = false;

			while (index < lastFont.Length)
			{
				int index0 = this.lastFont.ReadByte();

				switch (index0)
				{
					// End of stream ends the name with whatever was stored so far.
					case -1:
						scanError = true; 
						break;

					// Delimiters and whitespace end the name; they are never stored and are
					// stepped back so ReduceGroup sees them on its next call.
					case 0x2F:
					case 0x25:
					case 0x28:
					case 0x29:
					case 0x3C:
					case 0x3E:
					case 0x5B:
					case 0x5D:
					case 0x7B:
					case 0x7D:
					// whitespace
					case 0x00:
					case 0x09:
					case 0x0A:
					case 0x0C:
					case 0x0D:
					case 0x20:
						this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
						scanError = true;
						break;

					// '#'
					case 0x23:
						// escaped
						bool doInsert = true;
						// hex0 holds the high nibble already shifted left by 4, and hex1 holds the
						// low nibble; -1 means that digit was not read.
						int hex0 = -1, hex1 = -1;

						index0 = this.lastFont.ReadByte();

						switch (index0)
						{
							case -1:
								// escape symbol '#' should be inesrted symbol after is eof so we have null
								ClientCollection.InsertByte(lastFont, ref index, (byte)'#');
								ClientCollection.InsertByte(lastFont, ref index, (byte)index0);
								scanError = true;
								break;

							// '0' - '9'
							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								// For "#4A", '4' gives hex0 = 4 << 4 = 64 and 'A' gives hex1 = 10,
								// so the single byte 74 ('J') is stored.
								hex0 = (index0 - '0') << 4;
								break; 	
							// 'a' - 'f'
							case 0x61:
							case 0x62:
							case 0x63:
							case 0x64:
							case 0x65:
							case 0x66:
								hex0 = (index0 - 0x61 + 10) << 4;
								break;
							// 'A' - 'F'
							case 0x41:
							case 0x42:
							case 0x43:
							case 0x44:
							case 0x45:
							case 0x46:
								hex0 = (index0 - 0x41 + 10) << 4;
								break;
							default:
								// escape symbol '#' should be inesrted symbol after is not digit so we have a symbol
								ClientCollection.InsertByte(lastFont, ref index, (byte)'#');
								ClientCollection.InsertByte(lastFont, ref index, (byte)index0);
								doInsert = false;
								break;
						}

						// A second byte is read only when the first one after '#' was a hex digit.
						if (scanError == false && doInsert == true)
						{
							int index1 = this.lastFont.ReadByte();

							switch (index1)
							{
								case -1:
									// escape symbol '#' and first hex char should be inesrted symbol after is eof
									ClientCollection.InsertByte(lastFont, ref index, (byte)'#');
									ClientCollection.InsertByte(lastFont, ref index, (byte)index0);
									scanError = true;
									break;

								// '0' - '9'
								case 0x30:
								case 0x31:
								case 0x32:
								case 0x33:
								case 0x34:
								case 0x35:
								case 0x36:
								case 0x37:
								case 0x38:
								case 0x39:
									hex1 = (index1 - 0x30);
									break;
								// 'a' - 'f'
								case 0x61:
								case 0x62:
								case 0x63:
								case 0x64:
								case 0x65:
								case 0x66:
									hex1 = (index1 - 0x61 + 10);
									break;
								// 'A' - 'F'
								case 0x41:
								case 0x42:
								case 0x43:
								case 0x44:
								case 0x45:
								case 0x46:
									hex1 = (index1 - 0x41 + 10);
									break;
								default:
									// escape symbol '#', first hex char and the symbol after should be inserted
									ClientCollection.InsertByte(lastFont, ref index, (byte)'#');
									ClientCollection.InsertByte(lastFont, ref index, (byte)index0);
									ClientCollection.InsertByte(lastFont, ref index, (byte)index1);
									break;
							}
						}

						// prevent inserting incorrect values into output buffer
						if (scanError == false && doInsert == true && hex0 != -1 && hex1 != -1)
							ClientCollection.InsertByte(lastFont, ref index, (byte)(hex0 + hex1));
						break;

					default: lastFont[index++] = (byte)index0; break;
				}

				if (scanError == true)
					break;
			}

			return index;
		}

		// stores a byte while the buffer has room for it
		private static void InsertByte(byte[] lastFont, ref int index, byte value)
		{
			// Bytes past the end are discarded, so a name escape near a full buffer is cut short
			// rather than throwing.
			if (index < lastFont.Length)
				lastFont[index++] = value;
		}

		// reads a literal string
		// when ( is listener character
		internal int SelectDisk(byte[] lastFont)
		{
			// insertIndex counts open parentheses and starts at 1 because ReduceGroup has already
			// consumed the opening '('. octChar accumulates an octal escape.
			int index = 0, realIndex = -1;
			int insertIndex = 1;
			int octChar = 0;
			int lastIndex0 = 0;

			// The result length comes from realIndex, which is set at end of stream, at the
			// matching ')', or when the buffer is full.
			while (index < lastFont.Length)
			{
				// Each pass stores at most one byte, so the loop guard alone keeps every write in
				// range, including the writes inside escapes.
				lastIndex0 = this.lastFont.ReadByte();

				switch (lastIndex0)
				{
					case -1: 
						realIndex = index; 
						// Setting index to the buffer length is how the loop is left from inside
						// the switch.
						index = lastFont.Length; 
						break;

					// Unescaped nested parentheses are kept as data. For "a(b)c)" the inner pair
					// moves the depth to 2 and back to 1, and the last ')' reaches 0, giving the 5
					// bytes a(b)c.
					case 0x28: insertIndex++; lastFont[index++] = (byte)lastIndex0; break;

					case 0x29:
						insertIndex--;

						if (insertIndex == 0)
						{
							realIndex = index;
							index = lastFont.Length;
						}
						else
							lastFont[index++] = (byte)lastIndex0;
						
						break;
					// '\\'
					case 0x5C:
						lastIndex0 = this.lastFont.ReadByte();

						switch (lastIndex0)
						{
							case -1: 
								realIndex = index; 
								index = lastFont.Length; 
								break;

							// end of line, remove '\' superseeded by EOL
							case 0x0A: 
								break;

							// A backslash before CR or CRLF is a line continuation: the backslash
							// and the line end are both dropped, and any byte other than LF after
							// the CR is stepped back.
							case 0x0D:
								lastIndex0 = this.lastFont.ReadByte();

								// (0x0D+0x0A)
								if (lastIndex0 != 0x0A && lastIndex0 != -1)
									this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);

								break;

							// '('
							case 0x28: lastFont[index++] = 0x28; break;
							// ')'
							case 0x29: lastFont[index++] = 0x29; break;
							// '\'
							case 0x5C: lastFont[index++] = 0x5C; break;

							// '0' - '9'
							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								// Up to three digits are read as octal. "\101" gives 1*64 + 0*8 +
								// 1 = 65, 'A'; a shorter run such as "\12x" gives 1*8 + 2 = 10 and
								// steps 'x' back.
								octChar = lastIndex0 - 0x30;
								lastIndex0 = this.lastFont.ReadByte();

								// '0' - '9'
								if (lastIndex0 >= 0x30 && lastIndex0 <= 0x39)
								{
									octChar = (octChar * 8) + (lastIndex0 - 0x30);
									lastIndex0 = this.lastFont.ReadByte();

									// '0' - '9'
									if (lastIndex0 >= 0x30 && lastIndex0 <= 0x39)
									{
										octChar = (octChar * 8) + (lastIndex0 - 0x30);
									}
									else
									{
										if (lastIndex0 != -1)
											this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
									}
								}
								else
								{
									if (lastIndex0 != -1)
										this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
								}

								lastFont[index++] = (byte)octChar;
								break;

							// 'n'
							case 0x6E: lastFont[index++] = 0x0A; break;
							// 'r'
							case 0x72: lastFont[index++] = 0x0D; break;
							// 't'
							case 0x74: lastFont[index++] = 0x09; break;
							// 'b'
							case 0x62: lastFont[index++] = 0x08; break;
							//'f'
							case 0x66: lastFont[index++] = 0x0C; break;

							// Any other escaped byte is stored without its backslash.
							default: lastFont[index++] = (byte)lastIndex0; break;
						}

						break;

					default:
						lastFont[index++] = (byte)lastIndex0;
						break;
				}
			}

			if (realIndex == -1)
			{
				// buffer is full, keep what was read and skip the rest of the string
				realIndex = index;
				// The skip keeps counting depth and consumes the byte after each backslash, so an
				// escaped parenthesis does not change the depth; the stream ends up just past the
				// closing ')'.
				while (insertIndex > 0 && (lastIndex0 = this.lastFont.ReadByte()) != -1)
				{
					if (lastIndex0 == 0x5C)
						this.lastFont.ReadByte();
					else if (lastIndex0 == 0x28)
						insertIndex++;
					else if (lastIndex0 == 0x29)
						insertIndex--;
				}
			}

			// The result is the stored length, never -1.
			return realIndex;
		}

		// reads a hex string
		// when < is listener character
		internal int FindComponent(byte[] lastFont)
		{
			// Hex digits are paired into bytes: doInsert flips on each digit, hex0 keeps the first
			// digit of a pair and the second digit completes it. For "48 65>" this stores 72 and
			// 101 and returns 2. Whitespace, '<' and other non-hex bytes are ignored, and a
			// trailing unpaired digit is not stored.
			int index = 0, realIndex = 0;
			bool doInsert = false;
			int hex0 = 0;
			int index0 = 0;

			while (index < lastFont.Length)
			{
				index0 = this.lastFont.ReadByte();

				switch (index0)
				{
					case -1:
						realIndex = index;
						index = lastFont.Length;
						break;
					// whitespace
					case 0x00: break;
					case 0x09: break;
					case 0x0A: break;
					case 0x0C: break;
					case 0x0D: break;

					// ' '
					case 0x20: break;

					// '<'
					case 0x3C: break;
					// '>'
					case 0x3E:
						// The closing '>' is consumed, and its position fixes the returned length.
						realIndex = index;
						index = lastFont.Length;
						break;

					// '0' - '9'
					case 0x30:
				    case 0x31:
				    case 0x32:
					case 0x33:
					case 0x34:
					case 0x35:
					case 0x36:
					case 0x37:
					case 0x38:
					case 0x39:
					// 'A' - 'F'
					case 0x41:
					case 0x42:
					case 0x43:
					case 0x44:
					case 0x45:
					case 0x46:
					// 'a' - 'f'
					case 0x61:
					case 0x62:
					case 0x63:
					case 0x64:
					case 0x65:
					case 0x66:
						if (doInsert == true)
							lastFont[index++] = (byte)((hex0 * 16) + RegisterClient(index0));
						else
							hex0 = RegisterClient(index0);

						doInsert = !doInsert;
						break;

					default:break;
				}
			}

			return realIndex;
		}

		// reads the next token and returns its length
		internal int ReduceGroup(byte[] lastFont, out ConfigStream lastPath)
		{
			// The kind defaults to lastManager; each case either returns with its own kind or
			// leaves the loop, after which -1 is returned.
			int value = 0;
			int dataType = 0;
			int index0 = 0;

			lastPath = ConfigStream.lastManager;

			bool error = true;
			// The loop repeats only to skip whitespace and comments; every other byte leads to a
			// return or ends the loop.
			while (error == true)
			{
				dataType = this.lastFont.ReadByte();

				// Case labels are written as high nibble * 16 + low nibble of the byte, so 2 * 16
				// + 15 = 0x2F, which is '/'.
				switch (dataType)
				{
					// End of stream returns 0 with kind userDataCollection.
					case -1:
						lastPath = ConfigStream.userDataCollection;
						return value;

					// '\0', '\t', '\n', '\f', '\r'
					case 0 * 16 + 0:
					case 0 * 16 + 9:
					case 0 * 16 + 10:
					case 0 * 16 + 12:
					case 0 * 16 + 13:
					// ' '
					case 2 * 16 + 0:
						// SelectSolution skips the rest of the whitespace run, then the loop reads
						// the next byte.
						this.SelectSolution();
						break;

					// '%'
					case 2 * 16 + 5:
						// A % comment runs to the end of the line and is discarded; the loop then
						// continues on the next line.
						this.DisconnectMemory();
						break;

					// '/'
					case 2 * 16 + 15:
						// The '/' is already consumed, so the stored name excludes it.
						value = this.FindTemplate(lastFont);
						lastPath = ConfigStream.parentId;
						return value;

					// '('
					case 2 * 16 + 8:
						value = this.SelectDisk(lastFont);
						lastPath = ConfigStream.queryToken;
						return value;

					// ')'
					case 2 * 16 + 9:
						// something unexpected occured
						error = false; 
						// Ending the loop makes the method return -1 with kind lastManager.
						break;
					
				    // '<<' or '<'
					case 3 * 16 + 12:
						// One byte of lookahead tells a dictionary opener from a hex string.
						index0 = this.lastFont.ReadByte();

						// '<<'
						if (index0 == 0x3C)
							lastPath = ConfigStream.sessionPosition;
						// '<'
						else
						{
							// The lookahead byte is stepped back so FindComponent reads it as the
							// first hex digit.
							this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
							value = this.FindComponent(lastFont);
							lastPath = ConfigStream.queryToken;
						}

						// For '<<' the returned length is 0; only the kind carries the result.
						return value;

					// '>' or '>>'
					case 3 * 16 + 14:
						index0 = this.lastFont.ReadByte();

						// '>>'
						if (index0 == 0x3E)
						{
							lastPath = ConfigStream.fontInitialized;
							return value;
						}
						else
						{
							// A single '>' ends the loop, so the method returns -1 with kind
							// lastManager.
							lastPath = ConfigStream.lastManager;
							error = false;
							break;
						}

					// '['
					case 5 * 16 + 11:
						// Array and brace delimiters return at once with length 0 and their own
						// kind.
						lastPath = ConfigStream.currentReason;
						error = false;
						return value;

					// ']'
					case 5 * 16 + 13:
						lastPath = ConfigStream.lineHandle;
						error = false;
						return value;

					// '{'
					case 7 * 16 + 11:
						lastPath = ConfigStream.idID;
						error = false;
						return value;

					// '}'
					case 7 * 16 + 13:
						lastPath = ConfigStream.syncObject;
						error = false;
						return value;

					// '+','-'
					case 2 * 16 + 11:
					case 2 * 16 + 13:
					// '.'
					case 2 * 16 + 14:
					// '0' - '9'
					case 3 * 16 + 0:
					case 3 * 16 + 1:
					case 3 * 16 + 2:
					case 3 * 16 + 3:
					case 3 * 16 + 4:
					case 3 * 16 + 5:
					case 3 * 16 + 6:
					case 3 * 16 + 7:
					case 3 * 16 + 8:
					case 3 * 16 + 9:
						// The first byte is stepped back because GenerateToolbar decides from it
						// whether an integer or a fraction follows.
						this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
						value = this.GenerateToolbar(lastFont, out lastPath);
						error = false;
						return value;

					default:
						// Any other byte starts a bare word such as obj or true. It is stepped
						// back so FindTemplate stores it, then OrderDockingPane classifies the
						// stored bytes.
						this.lastFont.Seek(-1, System.IO.SeekOrigin.Current);
						value = this.FindTemplate(lastFont);
						lastPath = ClientCollection.OrderDockingPane(lastFont, value);
						error = false;
						return value;
				}
			}
			lastPath = ConfigStream.lastManager;
			return -1;
		}
	}
}
