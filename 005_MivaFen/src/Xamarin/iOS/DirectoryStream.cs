/*
 * Splits a byte stream into lexical tokens. FreePane is the entry point: it skips whitespace and
 * %-comments, then looks at the first significant byte and hands off to the reader for numbers
 * (OpenStream), '/'-prefixed names (CloneActivator), parenthesized strings (NavigateAssembly) or
 * hex strings in angle brackets (SearchTreeNode), or uses DeployResource to classify a bare word.
 * Every reader fills the caller's buffer from index 0 and returns how many bytes are valid, and
 * the token kind comes back as an AssemblyScope value. All readers share one stream position. Each
 * stops right after its token, and a byte of lookahead is undone with Seek(-1) so the next call
 * sees it, which needs a seekable stream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
	internal class DirectoryStream
	{
		/// <summary>
		/// The only state: every method reads from the current position and advances it, so calls
		/// resume wherever the previous one stopped.
		/// </summary>
		private PdfStream stream;

		internal DirectoryStream(PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True only for ASCII hex digits 0-9 (48-57), A-F (65-70) and a-f (97-102); anything else,
		/// including -1, gives false.
		/// </summary>
		internal static bool CheckConnection(int value)
		{
			if (((value >= 48) && (value <= 57)) || ((value >= 65) && (value <= 70)) || ((value >= 97) && (value <= 102)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps an ASCII hex digit to its value, e.g. 'B' (66) gives 66 - 65 + 10 = 11. A non-hex
		/// byte gives 0, so callers must rule those out first, as the switch in SearchTreeNode
		/// does.
		/// </summary>
		internal static int SavePartition(int value)
		{
			if ((value >= 48) && (value <= 57))
			{
				return (value - 48);
			}
			if ((value >= 65) && (value <= 70))
			{
				return ((value - 65) + 10);
			}
			if ((value >= 97) && (value <= 102))
			{
				return ((value - 97) + 10);
			}
			return 0;
		}

		/// <summary>
		/// Writes only while room remains and otherwise drops the byte without error, so '#'
		/// sequences at the end of a full buffer are cut short instead of throwing.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}
		}

		/// <summary>
		/// Classifies a bare word read by CloneActivator. The first byte picks a case, then the
		/// length and every byte must match exactly, so neither a prefix nor a longer word matches.
		/// Anything unmatched, including length 0, falls through to queryInstance.
		/// </summary>
		internal static AssemblyScope DeployResource(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
					case ((byte) 116):
						if ((length == 4) && ((buffer[0] == 116) && ((buffer[1] == 114) && ((buffer[2] == 117) && (buffer[3] == 101)))))
						{
							return AssemblyScope.nextVersion;
						}
						if ((length == 7) && ((buffer[0] == 116) && ((buffer[1] == 114) && ((buffer[2] == 97) && ((buffer[3] == 105) && ((buffer[4] == 108) && ((buffer[5] == 101) && (buffer[6] == 114))))))))
						{
							return AssemblyScope.filterID;
						}
						break;

					case ((byte) 102):
						if ((length == 5) && ((buffer[0] == 102) && ((buffer[1] == 97) && ((buffer[2] == 108) && ((buffer[3] == 115) && (buffer[4] == 101))))))
						{
							return AssemblyScope.addressMap;
						}
						break;

					case ((byte) 110):
						if ((length == 4) && ((buffer[0] == 110) && ((buffer[1] == 117) && ((buffer[2] == 108) && (buffer[3] == 108)))))
						{
							return AssemblyScope.idCache;
						}
						break;

					case ((byte) 111):
						if ((length == 3) && ((buffer[0] == 111) && ((buffer[1] == 98) && (buffer[2] == 106))))
						{
							return AssemblyScope.childSession;
						}
						break;

					case ((byte) 82):
						if ((length == 1) && (buffer[0] == 82))
						{
							return AssemblyScope.filterInitialized;
						}
						break;

					case ((byte) 101):
						// Two words share this first byte: the 6-byte form returns variableLength,
						// otherwise the 9-byte form is tried for messageInitialized.
						if ((length != 6) || ((buffer[0] != 101) || ((buffer[1] != 110) || ((buffer[2] != 100) || ((buffer[3] != 111) || ((buffer[4] != 98) || (buffer[5] != 106)))))))
						{
							if ((length == 9) && ((buffer[0] == 101) && ((buffer[1] == 110) && ((buffer[2] == 100) && ((buffer[3] == 115) && ((buffer[4] == 116) && ((buffer[5] == 114) && ((buffer[6] == 101) && ((buffer[7] == 97) && (buffer[8] == 109))))))))))
							{
								return AssemblyScope.messageInitialized;
							}
							break;
						}
						return AssemblyScope.variableLength;

					case ((byte) 120):
						if ((length == 4) && ((buffer[0] == 120) && ((buffer[1] == 114) && ((buffer[2] == 101) && (buffer[3] == 102)))))
						{
							return AssemblyScope.containerHandle;
						}
						break;

					case ((byte) 115):
						// Two words share this first byte: the 6-byte form returns
						// syncObjectHandle, otherwise the 9-byte form is tried for cancelInstance.
						if ((length != 6) || ((buffer[0] != 115) || ((buffer[1] != 116) || ((buffer[2] != 114) || ((buffer[3] != 101) || ((buffer[4] != 97) || (buffer[5] != 109)))))))
						{
							if ((length == 9) && ((buffer[0] == 115) && ((buffer[1] == 116) && ((buffer[2] == 97) && ((buffer[3] == 114) && ((buffer[4] == 116) && ((buffer[5] == 120) && ((buffer[6] == 114) && ((buffer[7] == 101) && (buffer[8] == 102))))))))))
							{
								return AssemblyScope.cancelInstance;
							}
							break;
						}
						return AssemblyScope.syncObjectHandle;
				}
			}
			return AssemblyScope.queryInstance;
		}

		/// <summary>
		/// Consumes bytes while StubDictionary.DeployResource returns true for them, then unreads
		/// the first byte that fails so the caller sees it. At end of stream nothing is unread,
		/// because no byte was taken.
		/// </summary>
		internal void ClearClient()
		{
			int current;
			bool isWhiteSpace;
			do
			{
				current = this.stream.ReadByte();
				isWhiteSpace = StubDictionary.DeployResource(current);
			}
			while (isWhiteSpace);
			if (current != -1)
			{
				this.stream.Seek(-1L, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Discards a comment up to and including the first LF or CR. With CR LF only the CR is
		/// consumed here, and FreePane later skips the LF as whitespace.
		/// </summary>
		internal void QuoteTemplate()
		{
			int current;
			do
			{
				current = this.stream.ReadByte();
			}
			while ((current != 10) && ((current != 13) && (current != -1)));
		}

		/// <summary>
		/// Reads a numeric token. Digits and signs form the integer part, and a '.' switches to the
		/// fraction part and sets containerCache; a token without '.' keeps uriCollection. The
		/// first byte is stored without a bounds check, so the buffer needs room for at least one
		/// byte. After that, reading stops when the buffer fills and later digits stay in the
		/// stream. E.g. "-12.5]" gives 5 bytes and containerCache, with ']' unread.
		/// </summary>
		internal int OpenStream(byte[] buffer, out AssemblyScope tokenType)
		{
			int length = 0;
			tokenType = AssemblyScope.uriCollection;
			bool hasFraction = false;
			bool hasInteger = false;
			int current = this.stream.ReadByte();
			if (current != -1)
			{
				switch (current)
				{
					case 0x2e:
						buffer[length++] = (byte)current;
						tokenType = AssemblyScope.containerCache;
						hasFraction = true;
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
					case 0x2b:
					case 0x2d:
						buffer[length++] = (byte)current;
						hasInteger = true;
						break;

					// Not the start of a number: unread it and return 0 with uriCollection.
					default:
						this.stream.Seek(-1L, SeekOrigin.Current);
						break;
				}
			}
			if (hasInteger)
			{
				bool integerDone = false;
				while (length < buffer.Length)
				{
					current = this.stream.ReadByte();
					if (current != -1)
					{
						switch (current)
						{
							case 0x2e:
								buffer[length++] = (byte)current;
								tokenType = AssemblyScope.containerCache;
								hasFraction = true;
								integerDone = true;
								break;

							// A sign is accepted anywhere in the integer part, not only at its
							// start.
							case 0x2b:
							case 0x2d:
								buffer[length++] = (byte)current;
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
								buffer[length++] = (byte)current;
								break;

							default:
								this.stream.Seek(-1L, SeekOrigin.Current);
								integerDone = true;
								break;
						}
					}
					else
					{
						integerDone = true;
					}
					if (integerDone)
					{
						break;
					}
				}
			}
			if (hasFraction)
			{
				bool fractionDone = false;
				while (length < buffer.Length)
				{
					current = this.stream.ReadByte();
					if (current != -1)
					{
						// A '-' in the fraction is consumed but not stored; any other non-digit is
						// unread and ends the token.
						if (current != 45)
						{
							if ((current >= 0x30) && (current <= 57))
							{
								buffer[length++] = (byte)current;
							}
							else
							{
								this.stream.Seek(-1L, SeekOrigin.Current);
								fractionDone = true;
							}
						}
					}
					else
					{
						fractionDone = true;
					}
					if (fractionDone)
					{
						break;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Reads a run of regular bytes until end of stream, whitespace or a delimiter; that byte
		/// is unread so the next token starts with it. A '#' followed by two hex digits becomes one
		/// byte, e.g. "#41" gives (4 &lt;&lt; 4) + 1 = 65. A full buffer ends the read and leaves
		/// the remaining bytes in the stream.
		/// </summary>
		internal int CloneActivator(byte[] buffer)
		{
			int index = 0;
			bool done = false;
			while (index < buffer.Length)
			{
				int current = this.stream.ReadByte();
				switch (current)
				{
					case -1:
						done = true;
						break;

					case 0:
					case 9:
					case 10:
					case 0x25:
					case 40:
					case 0x29:
					case 0x20:
					case 13:
					case 12:
					case 0x2f:
					case 60:
					case 0x3e:
					case 0x5b:
					case 0x5d:
					case 0x7b:
					case 0x7d:
						this.stream.Seek(-1L, SeekOrigin.Current);
						done = true;
						break;

					case 0x23:
						{
							bool readSecond = true;
							int high = -1;
							int low = -1;
							int first = this.stream.ReadByte();
							switch (first)
							{
								case -1:
									AppendByte(buffer, ref index, 0x23);
									AppendByte(buffer, ref index, (byte)first);
									done = true;
									break;

								case 0x30:
								case 0x31:
								case 50:
								case 0x33:
								case 0x34:
								case 0x35:
								case 0x36:
								case 0x37:
								case 0x38:
								case 0x39:
									high = (first - 0x30) << 4;
									break;

								case 0x61:
								case 0x62:
								case 0x63:
								case 100:
								case 0x65:
								case 0x66:
									high = ((first - 0x61) + 10) << 4;
									break;

								case 0x41:
								case 0x42:
								case 0x43:
								case 0x44:
								case 0x45:
								case 70:
									high = ((first - 0x41) + 10) << 4;
									break;

								// The byte after '#' is not a hex digit: keep '#' and that byte as
								// read, and do not read a second digit.
								default:
									AppendByte(buffer, ref index, 0x23);
									AppendByte(buffer, ref index, (byte)first);
									readSecond = false;
									break;
							}
							if (!done)
							{
								if (readSecond)
								{
									int second = this.stream.ReadByte();
									switch (second)
									{
										case -1:
											AppendByte(buffer, ref index, 0x23);
											AppendByte(buffer, ref index, (byte)first);
											done = true;
											break;

										case 0x30:
										case 0x31:
										case 50:
										case 0x33:
										case 0x34:
										case 0x35:
										case 0x36:
										case 0x37:
										case 0x38:
										case 0x39:
											low = second - 0x30;
											break;

										case 0x61:
										case 0x62:
										case 0x63:
										case 100:
										case 0x65:
										case 0x66:
											low = (second - 0x61) + 10;
											break;

										case 0x41:
										case 0x42:
										case 0x43:
										case 0x44:
										case 0x45:
										case 70:
											low = (second - 0x41) + 10;
											break;

										// Second byte not a hex digit: '#' and both bytes are kept
										// as read. low stays -1, so nothing is decoded below.
										default:
											AppendByte(buffer, ref index, 0x23);
											AppendByte(buffer, ref index, (byte)first);
											AppendByte(buffer, ref index, (byte)second);
											break;
									}
								}
								if (((high != -1) && (low != -1)) && !done)
								{
									AppendByte(buffer, ref index, (byte)(high + low));
								}
							}
							break;
						}
					default:
						buffer[index++] = (byte)current;
						break;
				}
				if (done)
				{
					break;
				}
			}
			return index;
		}

		/// <summary>
		/// Reads a parenthesized string whose opening '(' the caller has already consumed, which is
		/// why depth starts at 1. Nested '(' and ')' pairs are copied, and the ')' that brings
		/// depth to 0 ends the string without being stored. Each end case sets index to
		/// buffer.Length to leave the loop, while length keeps the real count. If the buffer fills
		/// first, length stays buffer.Length.
		/// </summary>
		internal int NavigateAssembly(byte[] buffer)
		{
			int index = 0;
			int length = buffer.Length;
			int depth = 1;
			int octal = 0;
			int current = 0;
			while (index < buffer.Length)
			{
				current = this.stream.ReadByte();
				switch (current)
				{
					case -1:
						length = index;
						index = buffer.Length;
						break;

					case 40:
						depth++;
						buffer[index++] = (byte)current;
						break;

					case 41:
						--depth;
						if (depth == 0)
						{
							length = index;
							index = buffer.Length;
							break;
						}
						buffer[index++] = (byte)current;
						break;

					// Backslash escapes: a newline after the backslash continues the line and
					// stores nothing, named escapes map to control bytes, and an unknown character
					// is stored without its backslash.
					case 92:
						current = this.stream.ReadByte();
						switch (current)
						{
							case 10:
								break;
							// CR, or CR LF, counts as one line break; a byte other than LF after
							// the CR is unread.
							case 13:
								current = this.stream.ReadByte();
								if ((current != 10) && (current != -1))
								{
									this.stream.Seek(-1L, SeekOrigin.Current);
								}
								break;
							case 40:
								buffer[index++] = 0x28;
								break;
							case 41:
								buffer[index++] = 0x29;
								break;
							case 92:
								buffer[index++] = 0x5c;
								break;
							case 110:
								buffer[index++] = 10;
								break;
							case 114:
								buffer[index++] = 13;
								break;
							case 116:
								buffer[index++] = 9;
								break;
							case 98:
								buffer[index++] = 8;
								break;
							case 102:
								buffer[index++] = 12;
								break;
							// Up to three digits are read in base 8, e.g. "\101" gives (1*8 + 0)*8
							// + 1 = 65. The first non-digit is unread, and the byte cast keeps
							// only the low 8 bits of larger values.
							case 0x30:
							case 0x31:
							case 50:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								octal = current - 0x30;
								current = this.stream.ReadByte();
								if ((current >= 0x30) && (current <= 0x39))
								{
									octal = (octal * 8) + (current - 0x30);
									current = this.stream.ReadByte();
									if ((current >= 0x30) && (current <= 0x39))
									{
										octal = (octal * 8) + (current - 0x30);
									}
									else if (current != -1)
									{
										this.stream.Seek(-1L, SeekOrigin.Current);
									}
								}
								else if (current != -1)
								{
									this.stream.Seek(-1L, SeekOrigin.Current);
								}
								buffer[index++] = (byte)octal;
								break;
							case -1:
								length = index;
								index = buffer.Length;
								break;
							default:
								buffer[index++] = (byte)current;
								break;
						}
						break;

					default:
						buffer[index++] = (byte)current;
						break;
				}
			}
			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (depth > 0 && (current = this.stream.ReadByte()) != -1)
			{
				// The byte after a backslash is skipped along with it, so an escaped parenthesis
				// does not change depth.
				if (current == 92)
					this.stream.ReadByte();
				else if (current == 40)
					depth++;
				else if (current == 41)
					depth--;
			}
			return length;
		}

		/// <summary>
		/// Reads hex digits up to '&gt;' (consumed, not stored) or end of stream, two digits per
		/// byte, so "4A&gt;" gives 0x4A = 74. Whitespace and any other non-hex bytes are ignored,
		/// and an odd final digit is not written.
		/// </summary>
		internal int SearchTreeNode(byte[] buffer)
		{
			int index = 0;
			int length = buffer.Length;
			bool isLowDigit = false;
			int high = 0;
			while (index < buffer.Length)
			{
				int current = this.stream.ReadByte();
				switch (current)
				{
					case -1:
					case 0x3e:
						length = index;
						index = buffer.Length;
						break;

					case 0x30:
					case 0x31:
					case 50:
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
					case 70:
					case 0x61:
					case 0x62:
					case 0x63:
					case 100:
					case 0x65:
					case 0x66:
						// isLowDigit alternates, so high holds the first digit of each pair until
						// the second one arrives.
						if (isLowDigit)
						{
							buffer[index] = (byte)((high * 0x10) + SavePartition(current));
							index++;
						}
						else
						{
							high = SavePartition(current);
						}
						isLowDigit = !isLowDigit;
						break;

					case 12:
					case 13:
					case 0x20:
						continue;
				}
			}
			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			for (int current = 0; length == buffer.Length && current != -1 && current != 0x3e; )
				current = this.stream.ReadByte();
			return length;
		}

		/// <summary>
		/// Returns the next token: its kind in tokenType and its byte count in the buffer. The
		/// count is 0 for delimiters without content, such as brackets, braces and '&lt;&lt;'.
		/// Whitespace and comments are skipped in this loop before a token starts. A ')' or a
		/// single '&gt;' leaves the loop and returns -1 with nextPropStore.
		/// </summary>
		internal int FreePane(byte[] buffer, out AssemblyScope tokenType)
		{
			int length = 0;
			int current = 0;
			bool reading = true;
			while (reading)
			{
				current = this.stream.ReadByte();
				switch (current)
				{
					// End of stream before any token starts: lineID with length 0.
					case -1:
						tokenType = AssemblyScope.lineID;
						return length;

					case 12:
					case 13:
					case 0x20:
					case 0:
					case 9:
					case 10:
						ClearClient();
						break;

					case 0x25:
						QuoteTemplate();
						break;

					// The leading '/' is consumed here, so the buffer holds the name without it.
					case 0x2f:
						length = CloneActivator(buffer);
						tokenType = AssemblyScope.lastManager;
						return length;

					case 0x28:
						length = NavigateAssembly(buffer);
						tokenType = AssemblyScope.categoryInstance;
						return length;

					case 0x29:
						tokenType = AssemblyScope.nextPropStore;
						reading = false;
						break;

					// A second '<' makes '<<'; otherwise that byte is unread because it belongs to
					// the hex string.
					case 60:
						current = this.stream.ReadByte();
						if (current == 60)
						{
							tokenType = AssemblyScope.versionCache;
						}
						else
						{
							this.stream.Seek(-1L, SeekOrigin.Current);
							length = SearchTreeNode(buffer);
							tokenType = AssemblyScope.categoryInstance;
						}
						return length;

					case 0x3e:
						current = this.stream.ReadByte();
						if (current == 0x3e)
						{
							tokenType = AssemblyScope.timerLength;
							return length;
						}
						tokenType = AssemblyScope.nextPropStore;
						reading = false;
						break;

					case 0x5b:
						tokenType = AssemblyScope.dataToken;
						return length;

					case 0x5d:
						tokenType = AssemblyScope.rootVersion;
						return length;

					case 0x7b:
						tokenType = AssemblyScope.activePath;
						return length;

					case 0x7d:
						tokenType = AssemblyScope.lineToken;
						return length;

					// The byte is unread so OpenStream sees the sign, '.' or digit itself;
					// OpenStream also sets tokenType.
					case 0x2d:
					case 0x2e:
					case 0x30:
					case 0x31:
					case 50:
					case 0x33:
					case 0x34:
					case 0x35:
					case 0x36:
					case 0x37:
					case 0x38:
					case 0x39:
					case 0x2b:
						this.stream.Seek(-1L, SeekOrigin.Current);
						length = OpenStream(buffer, out tokenType);
						return length;

					// Any other byte starts a bare word, which is read like a name and then
					// classified by DeployResource.
					default:
						this.stream.Seek(-1L, SeekOrigin.Current);
						length = CloneActivator(buffer);
						tokenType = DeployResource(buffer, length);
						return length;
				}
			}
			tokenType = AssemblyScope.nextPropStore;
			return -1;
		}
	}
}
