/*
 * Tokenizes PDF object syntax read byte by byte from a PdfStream. ProcessMemory is the entry
 * point. It skips whitespace and comments, classifies the next byte, and hands off to a reader for
 * names, literal strings, hex strings, numbers or bare keywords. It returns the byte count written
 * into the caller's buffer and gives the token kind through an out parameter. The readers share
 * only the stream position. When a reader stops on a byte that belongs to the next token, it
 * un-reads that byte with Seek(-1, SeekOrigin.Current). The buffer length caps each read, and any
 * unread bytes stay in the stream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// PDF document objects lexer (tokenizer).
	/// </summary>
	class EditorDictionary
	{
		/// <summary>
		/// The only state: every method reads from this stream, and un-reads a byte that ends a
		/// token by moving it back one position with Seek(-1, SeekOrigin.Current).
		/// </summary>
		PdfStream stream;

		/// <summary>
		/// Creates new instance of PdfLexer.
		/// </summary>
		/// <param name="stream">Stream object to read from.</param>
		internal EditorDictionary(PdfStream stream)
		{
			// No reading or seeking happens here, so tokenizing starts at whatever position the
			// stream already has.
			this.stream = stream;
		}

		/// <summary>
		/// Returns if char is hex symbol.
		/// </summary>
		internal static bool ListControl(int symbol)
		{
			// Accepts ASCII digits and the letters A-F in either case; any other value, including
			// -1 for end of stream, gives false.
			return ((symbol >= 48 && symbol <= 57) ||
				(symbol >= 65 && symbol <= 70) ||
				(symbol >= 97 && symbol <= 102));
		}

		/// <summary>
		/// Evaluates base value of 16 number sysytem for char.
		/// </summary>
		internal static int RemoveCondition(int symbol)
		{
			// Maps a hex digit to its value, e.g. 'c' (99) gives 99 - 97 + 10 = 12; a non-hex
			// value yields 0, which cannot be told apart from the digit '0'.
			if (symbol >= 48 && symbol <= 57)
			{
				return symbol - 48;
			}
			if (symbol >= 65 && symbol <= 70)
			{
				return symbol - 65 + 10;
			}
			if (symbol >= 97 && symbol <= 102)
			{
				return symbol - 97 + 10;
			}
			return 0;
		}

		/// <summary>
		/// Returns token code by token readed from PDF document.
		/// </summary>
		internal static FormResolver UpdateDomain(byte[] buffer, int length)
		{
			// An empty buffer skips all matching and yields dataCache.
			if (length > 0)
			{
				// Dispatches on the first byte, then confirms a keyword with an exact length check
				// followed by a byte-by-byte comparison. Because the length check comes first and
				// && short-circuits, the index reads never go past the bytes the caller counted. A
				// prefix or an extension of a keyword is not matched.
				int value = buffer[0];
				switch (value)
				{
					case 82:
						value = length;
						value--;
						// Only a single-byte token maps to childMessage; a longer token starting
						// with the same byte is not treated as this keyword.
						if (value == 0 && buffer[0] == 82)
						{
							return FormResolver.childMessage;
						}
						break;
					case 116:
						value = length;
						value -= 4;
						if (value == 0 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
						{
							return FormResolver.versionDisposed;
						}

						// Two keywords share this first byte, so value is recomputed from length
						// and the second length is tried before giving up.
						value = length;
						value -= 7;
						if (value == 0 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
						{
							return FormResolver.currentSyncObject;
						}
						break;
					case 102:
						value = length;
						value -= 5;
						if (value == 0 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
						{
							return FormResolver.urlCount;
						}
						break;
					case 110:
						value = length;
						value -= 4;
						if (value == 0 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
						{
							return FormResolver.sessionAvailable;
						}
						break;
					case 111:
						value = length;
						value -= 3;
						if (value == 0 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
						{
							return FormResolver.handlerDisposed;
						}
						break;
					case 101:
						value = length;
						value -= 6;
						if (value == 0 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
						{
							return FormResolver.timerCache;
						}

						// Second keyword with this first byte; value must be recomputed because
						// the previous check changed it.
						value = length;
						value -= 9;
						if (value == 0 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
						{
							return FormResolver.rootQuery;
						}
						break;
					case 115:
						value = length;
						value -= 6;
						if (value == 0 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
						{
							return FormResolver.timerMap;
						}

						value = length;
						value -= 9;
						if (value == 0 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
						{
							return FormResolver.activeTimer;
						}
						break;
					case 120:
						value = length;
						value -= 4;
						if (value == 0 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
						{
							return FormResolver.managerList;
						}
						break;
				}
			}

			// Default classification for any bare token that none of the checks above matched.
			return FormResolver.dataCache;
		}

		/// <summary>
		/// Skips white space symbols in PDF document.
		/// </summary>
		internal void ProcessControl()
		{
			int current;
			do
			{
				// Reads until the first byte that EmulatorEditor.UpdateDomain does not treat as
				// whitespace (codes 0, 9, 10, 12, 13, 32), or until -1 at end of stream.
				current = this.stream.ReadByte();
			}
			while (EmulatorEditor.UpdateDomain(current));

			// Steps back one byte so the non-whitespace byte is read again as the start of the
			// next token; at end of stream there is nothing to un-read.
			if (current != -1)
			{
				long position = this.stream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips comment in PDF document.
		/// </summary>
		internal void UpdateSymbol()
		{
			int current;
			do
			{
				// The line break that ends the comment is consumed. For a CR LF pair only the CR
				// is consumed, and the LF is later skipped as whitespace.
				current = this.stream.ReadByte();
				if (current == 10)
				{
					break;
				}
			}
			while ((current != 13) && (current != -1));
		}

		/// <summary>
		/// Reads number from PDF document.
		/// </summary>
		internal int DisconnectForm(byte[] buffer, out FormResolver tokenType)
		{
			// Scans in up to two phases: an integer part of signs and digits, then, after a '.', a
			// fraction of digits. tokenType stays nodePosition for an integer and becomes childLog
			// once a '.' is seen. Example: input "-12.5 " gives buffer "-12.5", count 5 and
			// childLog, with the space pushed back.
			int count = 0;

			tokenType = FormResolver.nodePosition;
			bool hasFraction = false;
			bool hasInteger = false;

			int current = this.stream.ReadByte();

			if (current != -1)
			{
				switch (current)
				{
					case 46:
						{
							buffer[count++] = (byte)current;
							tokenType = FormResolver.childLog;
							hasFraction = true;
						}
						break;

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
						{
							buffer[count++] = (byte)current;
							hasInteger = true;
						}
						break;

					default:
						{
							// A byte that cannot start a number is pushed back, leaving count 0
							// and tokenType nodePosition.
							long y = this.stream.Seek(-1, SeekOrigin.Current);
						}
						break;
				}
			}

			if (hasInteger)
			{
				bool done = false;
				// Stops when the buffer is full even if more digits follow; those digits remain in
				// the stream.
				while (count < buffer.Length)
				{
					current = this.stream.ReadByte();
					if (current != -1)
					{
						switch (current)
						{
							case 46:
								{
									buffer[count++] = (byte)current;
									tokenType = FormResolver.childLog;
									hasFraction = true;
									done = true;
								}
								break;

							// Signs are accepted anywhere in the integer part, not only first, so
							// "1-2" is copied as is.
							case 43:
							case 45:
								{
									buffer[count++] = (byte)current;
								}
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
								{
									buffer[count++] = (byte)current;
								}
								break;

							default:
								{
									long y = this.stream.Seek(-1, SeekOrigin.Current);
									done = true;
								}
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

			// Entered either directly from a leading '.' or after the integer phase met a '.'.
			if (hasFraction)
			{
				bool done = false;
				while (count < buffer.Length)
				{
					current = this.stream.ReadByte();
					if (current != -1)
					{
						// A '-' in the fraction is consumed and dropped without ending the number;
						// any other non-digit is pushed back and ends it.
						if (current != 45)
						{
							if (current >= 48 && current <= 57)
							{
								buffer[count++] = (byte)current;
							}
							else
							{
								long y = this.stream.Seek(-1, SeekOrigin.Current);

								done = true;
							}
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

			return count;
		}

		/// <summary>
		/// Reads string from PDF document.
		/// </summary>
		internal int BuildPlugin(byte[] buffer)
		{
			// Copies a name or bare keyword and stops before whitespace or a delimiter, which is
			// pushed back. A '#' followed by two hex digits is decoded into one byte, e.g. "#20"
			// gives (2 << 4) + 0 = 32.
			int count = 0;
			bool done = false;
			while (count < buffer.Length)
			{
				int current = this.stream.ReadByte();

				switch (current)
				{
					case -1:
						{
							done = true;
						}
						break;

					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							done = true;
						}
						break;

					// These delimiter bytes end the token without being consumed, so ProcessMemory
					// reads them next.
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
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							done = true;
						}
						break;

					case 35:
						{
							// high holds the first digit already shifted into the upper nibble.
							// current is reused for the lower nibble and stays -1 unless a second
							// hex digit arrives.
							bool isHex = true;
							int high = -1;
							current = -1;

							int first = this.stream.ReadByte();
							switch (first)
							{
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
										high = (first - 48) << 4;
									}
									break;

								case 97:
								case 98:
								case 99:
								case 100:
								case 101:
								case 102:
									{
										high = (first - 97 + 10) << 4;
									}
									break;

								case 65:
								case 66:
								case 67:
								case 68:
								case 69:
								case 70:
									{
										high = (first - 65 + 10) << 4;
									}
									break;

								case -1:
									{
										AppendByte(buffer, ref count, (byte)35);
										AppendByte(buffer, ref count, (byte)first);
										done = true;
									}
									break;

								// When the byte after '#' is not hex, '#' and that byte are copied
								// literally; high stays -1, so no decoding happens.
								default:
									{
										AppendByte(buffer, ref count, (byte)35);
										AppendByte(buffer, ref count, (byte)first);
										isHex = false;
									}
									break;
							}

							if (!done)
							{
								if (isHex)
								{
									int second = this.stream.ReadByte();
									switch (second)
									{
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
												current = second - 48;
											}
											break;

										case 97:
										case 98:
										case 99:
										case 100:
										case 101:
										case 102:
											{
												current = second - 97 + 10;
											}
											break;

										case 65:
										case 66:
										case 67:
										case 68:
										case 69:
										case 70:
											{
												current = second - 65 + 10;
											}
											break;

										case -1:
											{
												AppendByte(buffer, ref count, (byte)35);
												AppendByte(buffer, ref count, (byte)first);
												done = true;
											}
											break;

										// A non-hex second byte copies all three bytes literally;
										// current stays -1, so the check below adds nothing.
										default:
											{
												AppendByte(buffer, ref count, (byte)35);
												AppendByte(buffer, ref count, (byte)first);
												AppendByte(buffer, ref count, (byte)second);
											}
											break;
									}
								}
							}

							// Only a complete hex pair produces a byte, and AppendByte drops that
							// byte when the buffer is already full.
							if (!done && high != -1 && current != -1)
							{
								AppendByte(buffer, ref count, (byte)(high + current));
							}
						}
						break;

					default:
						{
							buffer[count++] = (byte)current;
						}
						break;
				}

				if (done)
				{
					break;
				}
			}
			return count;
		}

		/// <summary>
		/// Appends byte to buffer if there is room left.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int count, byte value)
		{
			// Used on the '#' paths, which can write up to three bytes in one loop iteration, so
			// each write is checked instead of relying on the loop condition.
			if (count < buffer.Length)
			{
				buffer[count++] = value;
			}
		}

		/// <summary>
		/// Reads literal string from PDF document.
		/// </summary>
		internal int OpenVector(byte[] buffer)
		{
			// Expects the opening '(' to be already consumed, hence depth starts at 1. Balanced
			// inner parentheses are copied, and only the matching ')' ends the string.
			int count = 0;
			int result = 0;
			int depth = 1;
			int octal = 0;
			int current = 0;

			while (count < buffer.Length)
			{
				current = this.stream.ReadByte();

				switch (current)
				{
					case -1:
						{
							// Setting count to buffer.Length is how the loop exits; result carries
							// the real length.
							result = count;
							count = buffer.Length;
						}
						break;

					case 40:
						{
							depth++;
							buffer[count++] = (byte)current;
						}
						break;

					case 41:
						{
							depth--;
							if (depth == 0)
							{
								result = count;
								count = buffer.Length;
							}
							else
							{
								buffer[count++] = (byte)current;
							}
						}
						break;

					case 92:
						{
							current = this.stream.ReadByte();
							switch (current)
							{
								case -1:
									{
										result = count;
										count = buffer.Length;
									}
									break;

								// A backslash before LF is a line continuation and adds nothing.
								case 10:
									break;

								case 110:
									{
										buffer[count++] = (byte)10;
									}
									break;

								case 114:
									{
										buffer[count++] = (byte)13;
									}
									break;

								case 116:
									{
										buffer[count++] = (byte)9;
									}
									break;

								case 98:
									{
										buffer[count++] = (byte)8;
									}
									break;

								case 102:
									{
										buffer[count++] = (byte)12;
									}
									break;

								case 40:
									{
										buffer[count++] = (byte)40;
									}
									break;

								case 41:
									{
										buffer[count++] = (byte)41;
									}
									break;

								case 92:
									{
										buffer[count++] = (byte)92;
									}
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
									{
										// Reads up to three digits as base 8, e.g. "\101" gives
										// (1*8 + 0)*8 + 1 = 65. A shorter run stops at the first
										// non-digit, which is pushed back, and the cast keeps only
										// the low 8 bits.
										octal = current - 48;

										current = this.stream.ReadByte();
										if (current >= 48 && current <= 57)
										{
											octal = octal * 8 + (current - 48);
											current = this.stream.ReadByte();
											if (current >= 48 && current <= 57)
											{
												octal = octal * 8 + (current - 48);
											}
											else if (current != -1)
											{
												long y = this.stream.Seek(-1, SeekOrigin.Current);
											}
										}
										else if (current != -1)
										{
											long y = this.stream.Seek(-1, SeekOrigin.Current);
										}

										buffer[count++] = (byte)octal;
									}
									break;

								case 13:
									{
										// Backslash CR, optionally followed by LF, is also a
										// continuation; a byte other than LF is pushed back.
										current = this.stream.ReadByte();
										if (current != 10 && current != -1)
										{
											long y = this.stream.Seek(-1, SeekOrigin.Current);
										}
									}
									break;

								// Any other escaped byte is kept and the backslash is dropped.
								default:
									{
										buffer[count++] = (byte)current;
									}
									break;
							}
						}
						break;

					default:
						{
							buffer[count++] = (byte)current;
						}
						break;
				}
			}
			// If the buffer fills before the closing ')', result is still 0 and the rest of the
			// string stays in the stream.
			return result;
		}

		/// <summary>
		/// Reads hex string from PDF document.
		/// </summary>
		internal int AllocateToolbox(byte[] buffer)
		{
			// Expects the '<' to be already consumed. Digits are paired high then low, and any
			// byte that is not a hex digit, such as whitespace, is ignored.
			int count = 0;
			int result = 0;
			bool hasHigh = false;
			int high = 0;

			while (count < buffer.Length)
			{
				int current = this.stream.ReadByte();

				switch (current)
				{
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
						{
							if (hasHigh)
							{
								buffer[count] = (byte)(high * 16 + RemoveCondition(current));
								count++;
							}
							else
							{
								high = RemoveCondition(current);
							}
							// Example: "4A6>" stores 4*16 + 10 = 74 and leaves 6 pending; at '>'
							// the unpaired digit is dropped and the result is 1.
							hasHigh = !hasHigh;
						}
						break;

					// Either '>' or end of stream ends the string; if the buffer fills first,
					// result stays 0.
					case -1:
					case 62:
						{
							result = count;
							count = buffer.Length;
						}
						break;

					default:
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Reads PDF document token from PDF document.
		/// </summary>
		internal int ProcessMemory(byte[] buffer, out FormResolver tokenType)
		{
			// Loops only to pass over whitespace and comments; every other byte decides the token,
			// and all but ')' and a lone '>' return at once.
			int count = 0;
			int current = 0;

			bool reading = true;
			while (reading)
			{
				current = this.stream.ReadByte();

				switch (current)
				{
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						{
							// The first whitespace byte is already consumed; ProcessControl skips
							// the rest.
							ProcessControl();
						}
						break;

					case 37:
						{
							UpdateSymbol();
						}
						break;

					case -1:
						{
							// captionCount marks end of input, with count 0.
							tokenType = FormResolver.captionCount;
							return count;
						}

					case 40:
						{
							tokenType = FormResolver.cancelToken;
							count = this.OpenVector(buffer);
							return count;
						}

					case 41:
						{
							// A stray ')' leaves the loop, so the method returns -1 with
							// containerHandle.
							tokenType = FormResolver.containerHandle;
							reading = false;
						}
						break;

					case 47:
						{
							tokenType = FormResolver.rootKeywords;
							count = this.BuildPlugin(buffer);
							return count;
						}

					case 60:
						{
							// One byte of lookahead separates the dictionary opener from a hex
							// string; for a hex string that byte is pushed back so AllocateToolbox
							// reads it.
							current = this.stream.ReadByte();
							if (current == 60)
							{
								tokenType = FormResolver.cancelSet;
							}
							else
							{
								long y = this.stream.Seek(-1, SeekOrigin.Current);

								tokenType = FormResolver.cancelToken;
								count = this.AllocateToolbox(buffer);
							}
							return count;
						}

					case 62:
						{
							current = this.stream.ReadByte();
							if (current == 62)
							{
								tokenType = FormResolver.nodeHeader;
								return count;
							}

							// A lone '>' also returns -1; the byte read as lookahead is not pushed
							// back.
							tokenType = FormResolver.containerHandle;
							reading = false;
						}
						break;

					case 91:
						{
							tokenType = FormResolver.nodeID;
							return count;
						}

					case 93:
						{
							tokenType = FormResolver.nameInstance;
							return count;
						}

					case 123:
						{
							tokenType = FormResolver.activeValues;
							return count;
						}

					case 125:
						{
							tokenType = FormResolver.reasonCache;
							return count;
						}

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
						{
							// Pushed back so DisconnectForm reads the first character itself and
							// sets tokenType from it.
							long y = this.stream.Seek(-1, SeekOrigin.Current);

							count = this.DisconnectForm(buffer, out tokenType);
							return count;
						}

					default:
						{
							// Any other byte starts a bare token, which is classified by
							// UpdateDomain and becomes dataCache when nothing matches.
							long y = this.stream.Seek(-1, SeekOrigin.Current);

							count = this.BuildPlugin(buffer);
							tokenType = EditorDictionary.UpdateDomain(buffer, count);

							return count;
						}
				}
			}

			// Reached only through the ')' and lone '>' cases.
			tokenType = FormResolver.containerHandle;
			return -1;
		}
	}
}
