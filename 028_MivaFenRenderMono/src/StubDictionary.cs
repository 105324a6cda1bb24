/*
 * Splits a PdfStream into PDF-style lexical tokens. FormatOutline is the entry point. It skips
 * whitespace and % comments, then reads one byte to choose a token kind and hands off to a reader
 * for numbers, names, literal strings or hex strings. The reader writes the token's bytes into the
 * caller's buffer, and FormatOutline returns the length together with an XmlFileProvider kind. All
 * readers share the single stream field and advance its position. When a reader reads one byte too
 * far, it seeks back by one so the next read sees that byte, so the stream must support relative
 * Seek. Bare words are read like names and then classified by JoinCommand.
 */
namespace MivaFen.Render.Mono
{
	using System;
	using System.IO;
	using MivaFen.Core;

	internal class StubDictionary
	{
		internal StubDictionary(PdfStream lineLength)
		{
			this.lineLength = lineLength;
		}

		/// <summary>
		/// The stream every reader method consumes; its current position is the only state carried
		/// from one call to the next.
		/// </summary>
		private PdfStream lineLength;

		/// <summary>
		/// True only for the ASCII codes of 0-9, A-F and a-f; callers use it to decide whether
		/// BuildMemory's result is meaningful.
		/// </summary>
		internal static bool AllocateControl(int lineLength)
		{
			if (lineLength >= 0x30 && lineLength <= 0x39)
			{
				return true;
			}
			else
			{
				if (lineLength >= 0x41 && lineLength <= 0x46)
				{
					return true;
				}
				else
				{
					if (lineLength >= 0x61 && lineLength <= 0x66)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Maps an ASCII hex digit to its value 0-15, for example 0x63 ('c') gives 0x63 - 0x61 + 10
		/// = 12. Any other code gives 0, which cannot be told apart from '0', so callers check
		/// AllocateControl or limit the input to hex digits first.
		/// </summary>
		internal static int BuildMemory(int lineLength)
		{
			if (lineLength >= 0x30 && lineLength <= 0x39)
			{
				return lineLength - 0x30;
			}
			else
			{
				if (lineLength >= 0x41 && lineLength <= 0x46)
				{
					return lineLength - 0x41 + 0xA;
				}
				else
				{
					if (lineLength >= 0x61 && lineLength <= 0x66)
					{
						return lineLength - 0x61 + 0xA;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Writes value at index and returns the next index. At or past the end of buffer the byte
		/// is dropped and index is returned unchanged, so the # escape path in ExitTreeNode never
		/// writes out of range.
		/// </summary>
		private static int AppendByte(byte[] buffer, int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}

			return index;
		}

		/// <summary>
		/// Classifies a bare word of windowCache bytes by switching on its first byte, then
		/// comparing the exact length and every byte against fixed keyword spellings. Because the
		/// length test comes first and &amp;&amp; short-circuits, no byte past the token's length
		/// is read.
		/// </summary>
		internal static XmlFileProvider JoinCommand(byte[] lineLength, int windowCache)
		{
			// An empty token, or one whose length or bytes match no keyword, falls through to
			// nextManager.
			if (windowCache > 0)
			{
				int builder = (int)lineLength[0];

				switch (builder)
				{
					case 0x52:
						{
							if (windowCache == 1 && lineLength[0] == 0x52)
							{
								return XmlFileProvider.lastLog;
							}

							break;
						}
					case 0x74:
						{
							if (windowCache == 0x04 && lineLength[0] == 0x74 && lineLength[1] == 0x72 && lineLength[2] == 0x75 && lineLength[3] == 0x65)
							{
								return XmlFileProvider.logInitialized;
							}

							if (windowCache == 0x07 && lineLength[0] == 0x74 && lineLength[1] == 0x72 && lineLength[2] == 0x61 && lineLength[3] == 0x69 && lineLength[4] == 0x6C && lineLength[5] == 0x65 && lineLength[6] == 0x72)
							{
								return XmlFileProvider.currentId;
							}

							break;
						}
					case 0x66:
						{
							if (windowCache == 0x05 && lineLength[0] == 0x66 && lineLength[1] == 0x61 && lineLength[2] == 0x6C && lineLength[3] == 0x73 && lineLength[4] == 0x65)
							{
								return XmlFileProvider.rootReason;
							}

							break;
						}
					case 0x6E:
						{
							if (windowCache == 0x04 && lineLength[0] == 0x6E && lineLength[1] == 0x75 && lineLength[2] == 0x6C && lineLength[3] == 0x6C)
							{
								return XmlFileProvider.lastUrl;
							}

							break;
						}
					case 0x6F:
						{
							if (windowCache == 0x03 && lineLength[0] == 0x6F && lineLength[1] == 0x62 && lineLength[2] == 0x6A)
							{
								return XmlFileProvider.handlerMap;
							}
							break;
						}
					case 0x65:
						{
							if (windowCache == 0x06 && lineLength[0] == 0x65 && lineLength[1] == 0x6E && lineLength[2] == 0x64 && lineLength[3] == 0x6F && lineLength[4] == 0x62 && lineLength[5] == 0x6A)
							{
								return XmlFileProvider.filterInitialized;
							}

							if (windowCache == 0x09 && lineLength[0] == 0x65 && lineLength[1] == 0x6E && lineLength[2] == 0x64 && lineLength[3] == 0x73 && lineLength[4] == 0x74 && lineLength[5] == 0x72 && lineLength[6] == 0x65 && lineLength[7] == 0x61 && lineLength[8] == 0x6D)
							{
								return XmlFileProvider.lastSession;
							}

							break;
						}
					case 0x73:
						{
							if (windowCache == 0x06 && lineLength[0] == 0x73 && lineLength[1] == 0x74 && lineLength[2] == 0x72 && lineLength[3] == 0x65 && lineLength[4] == 0x61 && lineLength[5] == 0x6D)
							{
								return XmlFileProvider.outputLength;
							}

							if (windowCache == 0x09 && lineLength[0] == 0x73 && lineLength[1] == 0x74 && lineLength[2] == 0x61 && lineLength[3] == 0x72 && lineLength[4] == 0x74 && lineLength[5] == 0x78 && lineLength[6] == 0x72 && lineLength[7] == 0x65 && lineLength[8] == 0x66)
							{
								return XmlFileProvider.lineList;
							}

							break;
						}
					case 0x78:
						{
							if (windowCache == 0x04 && lineLength[0] == 0x78 && lineLength[1] == 0x72 && lineLength[2] == 0x65 && lineLength[3] == 0x66)
							{
								return XmlFileProvider.valuesInitialized;
							}
							break;
						}
				}
			}

			return XmlFileProvider.nextManager;
		}

		/// <summary>
		/// Consumes bytes while WindowOptions.JoinCommand accepts them. The first rejected byte is
		/// then pushed back so the next read starts on it.
		/// </summary>
		internal void BatchBuildGroup()
		{
			int memory;

			do
			{
				memory = this.lineLength.ReadByte();
			}
			while (WindowOptions.JoinCommand(memory));

			// At end of stream nothing was consumed past the end, so stepping back would instead
			// re-read the last real byte.
			if (memory != -1)
			{
				this.lineLength.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a comment line. Reading stops after an LF, after a CR, or at end of
		/// stream; after a CR, whatever byte follows is left in the stream.
		/// </summary>
		internal void RebuildIcon()
		{
			int memory;

			do
			{
				memory = this.lineLength.ReadByte();

				if (memory == 0x0A)
				{
					break;
				}
			}
			while (memory != 0x0D && memory != -1);
		}

		/// <summary>
		/// Reads a number into lineLength and returns its byte count, with windowCache set to
		/// lineLength for an integer and to windowCache once a '.' is seen. For example, "-12.5 "
		/// yields the bytes "-12.5", count 5. The space is pushed back and the kind is windowCache.
		/// </summary>
		internal int UpdateBuilder(byte[] lineLength, out XmlFileProvider windowCache)
		{
			int cancelToken = 0;
			// Stays the result kind when no '.' appears, including when the first byte is not
			// numeric and the count is 0.
			windowCache = XmlFileProvider.lineLength;
			bool exitTreeNode = false;
			bool urlManager = false;
			int memory = this.lineLength.ReadByte();

			if (memory != -1)
			{
				switch (memory)
				{
					case 0x2E:
						{
							lineLength[cancelToken++] = (byte)memory;
							windowCache = XmlFileProvider.windowCache;
							exitTreeNode = true;
							break;
						}
					case 0x2B:
					case 0x2D:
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
						{
							lineLength[cancelToken++] = (byte)memory;
							urlManager = true;
							break;
						}
					default:
						{
							// Not a number start: the byte is returned to the stream and neither
							// loop below runs, so nothing is consumed.
							this.lineLength.Seek(-1, SeekOrigin.Current);
							break;
						}
				}
			}

			if (urlManager)
			{
				bool handlerMap = false;

				while (cancelToken < lineLength.Length)
				{
					memory = this.lineLength.ReadByte();

					if (memory != -1)
					{
						switch (memory)
						{
							// A '.' ends the integer loop and hands over to the fraction loop
							// below, which accepts only digits.
							case 0x2E:
								{
									lineLength[cancelToken++] = (byte)memory;
									windowCache = XmlFileProvider.windowCache;
									exitTreeNode = true;
									handlerMap = true;
									break;
								}
							case 0x2B:
							case 0x2D:
								{
									lineLength[cancelToken++] = (byte)memory;
									break;
								}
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
								{
									lineLength[cancelToken++] = (byte)memory;
									break;
								}
							default:
								{
									this.lineLength.Seek(-1, SeekOrigin.Current);
									handlerMap = true;
									break;
								}
						}
					}
					else
					{
						handlerMap = true;
					}

					if (handlerMap)
					{
						break;
					}
				}
			}

			// The fraction loop appends digits until a non-digit, which is pushed back, or end of
			// stream. It also stops when the buffer is full.
			if (exitTreeNode)
			{
				bool newNode = false;

				while (cancelToken < lineLength.Length)
				{
					memory = this.lineLength.ReadByte();

					if (memory != -1)
					{
						if (memory != 0x2D)
						{
							if (memory >= 0x30 && memory <= 0x39)
							{
								lineLength[cancelToken++] = (byte)memory;
							}
							else
							{
								this.lineLength.Seek(-1, SeekOrigin.Current);
								newNode = true;
							}
						}
					}
					else
					{
						newNode = true;
					}

					if (newNode)
					{
						break;
					}
				}
			}

			return cancelToken;
		}

		/// <summary>
		/// Reads name bytes until whitespace, a delimiter or end of stream, returning the count
		/// written. A # followed by two hex digits becomes one byte.
		/// </summary>
		internal int ExitTreeNode(byte[] lineLength)
		{
			int cancelToken = 0;
			bool elementInfo = false;

			while (cancelToken < lineLength.Length)
			{
				int version = this.lineLength.ReadByte();

				switch (version)
				{
					case -1:	//Eof
						{
							elementInfo = true;
							break;
						}
					case 0x00:	//Null
					case 0x0A:	//LFs
					case 0x0D:	//CRs
					case 0x20:	//Spaces
					case 0x09:	//Horizontal Tab
					case 0x0C:	//Form Feeds
					case 0x28:	//(
					case 0x29:	//)
					case 0x3C:	//<
					case 0x3E:	//>
					case 0x5B:	//[
					case 0x5D:	//]
					case 0x7B:	//{
					case 0x7D:	//}
					case 0x2F:	///
					case 0x25:	//%
						{
							// The terminating byte is pushed back so FormatOutline sees it as the
							// start of the next token.
							this.lineLength.Seek(-1, SeekOrigin.Current);
							elementInfo = true;
							break;
						}
					// "#20" decodes as (2 << 4) + 0 = 32. If the byte after # is not a hex digit,
					// the # and that byte are written as they are, and the name continues.
					case 0x23:	// #
						{
							bool url = true;

							int update1 = -1;
							version = -1;

							int url1 = this.lineLength.ReadByte();

							if (url1 == -1)
							{
								cancelToken = AppendByte(lineLength, cancelToken, 0x23);
								cancelToken = AppendByte(lineLength, cancelToken, (byte)url1);
								elementInfo = true;
							}
							else if (AllocateControl(url1))
							{
								update1 = BuildMemory(url1) << 4;
							}
							else
							{
								cancelToken = AppendByte(lineLength, cancelToken, 0x23);
								cancelToken = AppendByte(lineLength, cancelToken, (byte)url1);
								url = false;
							}

							if (!elementInfo && url)
							{
								int url2 = this.lineLength.ReadByte();

								if (url2 == -1)
								{
									cancelToken = AppendByte(lineLength, cancelToken, 0x23);
									cancelToken = AppendByte(lineLength, cancelToken, (byte)url1);
									elementInfo = true;
								}
								else if (AllocateControl(url2))
								{
									version = BuildMemory(url2);
								}
								else
								{
									// When the second character is not hex, all three bytes are
									// kept as written, and the second one is not pushed back.
									cancelToken = AppendByte(lineLength, cancelToken, 0x23);
									cancelToken = AppendByte(lineLength, cancelToken, (byte)url1);
									cancelToken = AppendByte(lineLength, cancelToken, (byte)url2);
								}
							}

							if (!elementInfo && update1 != -1 && version != -1)
							{
								cancelToken = AppendByte(lineLength, cancelToken, (byte)(update1 + version));
							}

							break;
						}
					default:
						{
							lineLength[cancelToken++] = (byte)version;
							break;
						}
				}

				if (elementInfo)
				{
					break;
				}
			}

			return cancelToken;
		}

		/// <summary>
		/// Reads a literal string body, whose opening '(' the caller has already consumed, and
		/// returns the count of bytes written. Nested parentheses are kept, and backslash escapes
		/// are decoded. For example, "a(b)c)" gives "a(b)c", count 5.
		/// </summary>
		internal int TestTeltanex(byte[] lineLength)
		{
			int cancelToken = 0;
			int elementInfo = 0;
			// Depth starts at 1 for the consumed opening '(', so only the ')' that brings it back
			// to 0 ends the string.
			int version = 1;
			int update1 = 0;
			int url = 0;

			while (cancelToken < lineLength.Length)
			{
				url = this.lineLength.ReadByte();

				switch (url)
				{
					case -1:	//Eof
						{
							elementInfo = cancelToken;
							cancelToken = lineLength.Length;
							break;
						}
					case 0x28:	//(
						{
							version++;
							lineLength[cancelToken++] = (byte)url;
							break;
						}
					case 0x29:	//)
						{
							version--;

							if (version == 0)
							{
								elementInfo = cancelToken;
								cancelToken = lineLength.Length;
							}
							else
							{
								lineLength[cancelToken++] = (byte)url;
							}

							break;
						}
					case 0x5C:	//Escape sequence
						{
							url = this.lineLength.ReadByte();

							switch (url)
							{
								case -1:
									{
										elementInfo = cancelToken;
										cancelToken = lineLength.Length;
										break;
									}
								case 0x0A:	//LF: line continuation, nothing is written
									{
										break;
									}
								// A backslash followed by CR LF is one line continuation. A byte
								// other than LF after the CR is pushed back.
								case 0x0D:	//CR: line continuation, a following LF is consumed too
									{
										url = this.lineLength.ReadByte();

										if (url != 0x0A && url != -1)
										{
											this.lineLength.Seek(-1, SeekOrigin.Current);
										}
										break;
									}
								case 0x6E:	// \n: LINE FEED (0x0A)
									{
										lineLength[cancelToken++] = 0x0A;
										break;
									}
								case 0x72:	// \r: CARRIAGE RETURN (0x0D)
									{
										lineLength[cancelToken++] = 0x0D;
										break;
									}
								case 0x74:	// \t: HORIZONTAL TAB (0x09)
									{
										lineLength[cancelToken++] = 0x09;
										break;
									}
								case 0x62:	// \b: BACKSPACE (0x08)
									{
										lineLength[cancelToken++] = 0x08;
										break;
									}
								case 0x66:	// \f: FORM FEED (0x0C)
									{
										lineLength[cancelToken++] = 0x0C;
										break;
									}
								case 0x28:	//(
									{
										lineLength[cancelToken++] = 0x28;
										break;
									}
								case 0x29:	//)
									{
										lineLength[cancelToken++] = 0x29;
										break;
									}
								case 0x5C:	/*\*/
									{
										lineLength[cancelToken++] = 0x5C;
										break;
									}

								default:
									{
										// Up to three digit characters build one byte, each
										// shifting the value left by three bits. For example, \101
										// gives 1, then 8, then 64 + 1 = 65. The first non-digit
										// is pushed back, and the result is truncated to a byte.
										if (url >= '0' && url <= '9')		//Character code up to three octal digits
										{
											update1 = url - '0';
											url = this.lineLength.ReadByte();

											if (url >= '0' && url <= '9')
											{
												update1 = (update1 << 3) + url - '0';
												url = this.lineLength.ReadByte();
												
												if (url >= '0' && url <= '9')
												{
													update1 = (update1 << 3) + url - '0';
												}
												else if (url != -1)
												{
													this.lineLength.Seek(-1, SeekOrigin.Current);
												}
											}
											else if (url != -1)
											{
												this.lineLength.Seek(-1, SeekOrigin.Current);
											}

											lineLength[cancelToken++] = (byte)update1;
										}
										else
										{
											lineLength[cancelToken++] = (byte)url;
										}
										break;
									}
							}
							break;
						}
					default:
						{
							lineLength[cancelToken++] = (byte)url;
							break;
						}
				}
			}

			return elementInfo;
		}

		/// <summary>
		/// Decodes a hex string body up to '&gt;', skipping whitespace and any non-hex byte. Digits
		/// pair into bytes, high nibble first. For example, "4A6&gt;" gives one byte 0x4A and
		/// returns 1; the unpaired 6 is dropped.
		/// </summary>
		internal int JoinNode(byte[] lineLength)
		{
			int cancelToken = 0;
			int elementInfo = 0;
			bool version = false;
			int update1 = 0;

			while (cancelToken < lineLength.Length)
			{
				int url = this.lineLength.ReadByte();

				switch (url)
				{
					case -1:	//Eof
						{
							elementInfo = cancelToken;
							cancelToken = lineLength.Length;
							break;
						}
					case 0x00:	//Null
					case 0x0D:	//CRs
					case 0x0C:	//Form Feeds
					case 0x20:	//Spaces
					case 0x0A:	//LFs
					case 0x09:	//Horizontal Tab
						{
							break;
						}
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
					case 0x41:
					case 0x42:
					case 0x43:
					case 0x44:
					case 0x45:
					case 0x46:
					case 0x61:
					case 0x62:
					case 0x63:
					case 0x64:
					case 0x65:
					case 0x66:
						{
							if (version)
							{
								// update1 holds the first digit of the pair; version flips on each
								// digit and records whether a high nibble is waiting.
								lineLength[cancelToken] = (byte)((update1 << 4) + BuildMemory(url));
								cancelToken++;
							}
							else
							{
								update1 = BuildMemory(url);
							}
							version = !version;
							break;
						}
					case 0x3E:	//Character GREATER-THAN SIGN (>)
						{
							elementInfo = cancelToken;
							cancelToken = lineLength.Length;
							break;
						}
					default:	//Other Characters
						{
							break;
						}
				}
			}

			return elementInfo;
		}

		/// <summary>
		/// Returns the length of the next token in lineLength and its kind in windowCache, looping
		/// only over whitespace and comments. For '[', ']', '{', '}' and '&lt;&lt;', it returns the
		/// count still at 0 and only the kind.
		/// </summary>
		internal int FormatOutline(byte[] lineLength, out XmlFileProvider windowCache)
		{
			int cancelToken = 0;
			int update1 = 0;

			bool flag = true;

			while (flag)
			{
				update1 = this.lineLength.ReadByte();

				switch (update1)
				{
					case -1:	// Eof
						{
							windowCache = XmlFileProvider.outputCount;
							return cancelToken;
						}
					case 0: //WhiteSpaces: Null (0x00) & Horizontal Tab (0x09) & Line Feed (0x0A) & Form Feed (0x0C) & Carriage Return (0x0D) & Space (0x20)
					case 0x09:
					case 0x0A:
					case 0x0C:
					case 0x0D:
					case 0x20:
						{
							// The byte that led here is already consumed, and BatchBuildGroup
							// continues from the next one.
							BatchBuildGroup();
							break;
						}
					case 0x25: // Comment: %
						{
							RebuildIcon();
							break;
						}
					case 0x2F: // Name: /
						{
							cancelToken = ExitTreeNode(lineLength);
							windowCache = XmlFileProvider.cancelToken;
							return cancelToken;
						}
					case 0x28: // String: ( )
						{
							cancelToken = TestTeltanex(lineLength);
							windowCache = XmlFileProvider.reasonHandle;
							return cancelToken;
						}
					case 0x29:
						{
							windowCache = XmlFileProvider.addressHandle;
							flag = false;
							break;
						}
					// A second '<' opens a dictionary. Otherwise the peeked byte is pushed back
					// and a hex string is read, which reports the same kind as a literal string.
					case 0x3C: // Dictionary: << >>   HexString: < >
						{
							update1 = this.lineLength.ReadByte();

							if (update1 == 0x3C)
							{
								windowCache = XmlFileProvider.previousContainer;
							}
							else
							{
								this.lineLength.Seek(-1, SeekOrigin.Current);
								cancelToken = JoinNode(lineLength);
								windowCache = XmlFileProvider.reasonHandle;
							}
							return cancelToken;
						}
					case 0x3E:
						{
							update1 = this.lineLength.ReadByte();

							if (update1 == 0x3E)
							{
								windowCache = XmlFileProvider.versionInitialized;
								return cancelToken;
							}

							// A lone '>' or ')' ends the loop with addressHandle, and the code
							// after the loop returns -1. In the '>' case the byte read after it is
							// not pushed back.
							windowCache = XmlFileProvider.addressHandle;
							flag = false;
							break;
						}
					case 0x5B: // Array: [ ]
						{
							windowCache = XmlFileProvider.childVersion;
							return cancelToken;
						}
					case 0x5D:
						{
							windowCache = XmlFileProvider.nextNames;
							return cancelToken;
						}
					case 0x7B: // Function: { }
						{
							windowCache = XmlFileProvider.parentCancel;
							return cancelToken;
						}
					case 0x7D:
						{
							windowCache = XmlFileProvider.rootNode;
							return cancelToken;
						}
					case 0x2B: // Numeric: + - . 0 1 2 3 4 5 6 7 8 9
					case 0x2D:
					case 0x2E:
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
						{
							// Pushed back so UpdateBuilder reads the sign, dot or first digit
							// itself.
							this.lineLength.Seek(-1, SeekOrigin.Current);
							cancelToken = UpdateBuilder(lineLength, out windowCache);
							return cancelToken;
						}
					default:	// Other: true false null R
						{
							// The first byte of a bare word is pushed back and read as a name.
							// JoinCommand then turns the resulting bytes into a keyword kind, or
							// nextManager if none matches.
							this.lineLength.Seek(-1, SeekOrigin.Current);
							cancelToken = ExitTreeNode(lineLength);
							windowCache = JoinCommand(lineLength, cancelToken);
							return cancelToken;
						}
				}
			}

			// Reached only from the lone '>' or ')' cases, which set flag to false; -1 lets
			// callers tell that case apart from an empty token.
			windowCache = XmlFileProvider.addressHandle;
			return -1;
		}
	}
}
