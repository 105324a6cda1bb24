/*
 * Tokenizes PDF-style syntax from a PdfStream. DisconnectCommand reads one token per call,
 * classifies it by its first byte, and hands off to readers for numbers, names, literal strings
 * and hex strings, or skips whitespace and comments. Each reader fills a caller-supplied buffer,
 * returns the length used, and reports the kind through a ConfigOptions out value. The stream
 * position is the only shared state; a reader that reads one byte past its token usually seeks
 * back one, so the next reader starts there, which requires a seekable stream.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;

	internal class MemoryDictionary
	{
		/// <summary>
		/// Shared cursor for every reader below; all moves, including the one-byte seeks back, go
		/// through it.
		/// </summary>
		private PdfStream stream;

		internal MemoryDictionary(PdfStream stream)
		{
			this.stream = stream;
		}

		internal static bool DetachQueue(int value)
		{
			return value >= 0x30 && value <= 0x39 ||
			value >= 0x41 && value <= 0x46 ||
			value >= 0x61 && value <= 0x66;
		}

		/// <summary>
		/// Maps a hex digit to its value, e.g. 'c' (99) gives 99 - 97 + 10 = 12. Any other byte
		/// maps to 0, so callers check the digit first.
		/// </summary>
		internal static int ExtractWindow(int value)
		{
			if (value >= '0' && value <= '9')
			{
				return value - 48;
			}

			if (value >= 'A' && value <= 'F')
			{
				return value - 65 + 10;
			}

			if (value >= 'a' && value <= 'f')
			{
				return value - 97 + 10;
			}

			return 0x00;
		}

		/// <summary>
		/// Classifies a bare word by switching on its first byte, then requiring an exact length
		/// and every byte to match one fixed sequence; lengths 1, 3, 4, 5, 6, 7 and 9 are
		/// recognized. An empty buffer or an unmatched word yields uriToken rather than an error.
		/// </summary>
		internal static ConfigOptions JoinPlugin(byte[] buffer, int length)
		{
			if (length > 0x00)
			{
				switch (buffer[0])
				{
					case 0x52:
						if (length == 0x01 && buffer[0] == 0x52)
						{
							return ConfigOptions.currentCategory;
						}

						break;

					case 0x74:
						if (length == 0x04 && buffer[0] == 0x74 && buffer[1] == 0x72 && buffer[2] == 0x75 && buffer[3] == 0x65)
						{
							return ConfigOptions.urlHandle;
						}

						if (length == 0x07 && buffer[0] == 0x74 && buffer[1] == 0x72 && buffer[2] == 0x61 && buffer[3] == 0x69 && buffer[4] == 0x6C && buffer[5] == 0x65 && buffer[6] == 0x72)
						{
							return ConfigOptions.parentManager;
						}

						break;

					case 0x66:
						if (length == 0x05 && buffer[0] == 0x66 && buffer[1] == 0x61 && buffer[2] == 0x6C && buffer[3] == 0x73 && buffer[4] == 0x65)
						{
							return ConfigOptions.lockHeader;
						}

						break;

					case 0x6E:
						if (length == 0x04 && buffer[0] == 0x6E && buffer[1] == 0x75 && buffer[2] == 0x6C && buffer[3] == 0x6C)
						{
							return ConfigOptions.namesCount;
						}

						break;

					case 0x6F:
						if (length == 0x03 && buffer[0] == 0x6F && buffer[1] == 0x62 && buffer[2] == 0x6A)
						{
							return ConfigOptions.logHandle;
						}

						break;

					case 0x65:
						if (length == 0x06 && buffer[0] == 0x65 && buffer[1] == 0x6E && buffer[2] == 0x64 && buffer[3] == 0x6F && buffer[4] == 0x62 && buffer[5] == 0x6A)
						{
							return ConfigOptions.activeUrl;
						}

						if (length == 0x09 && buffer[0] == 0x65 && buffer[1] == 0x6E && buffer[2] == 0x64 && buffer[3] == 0x73 && buffer[4] == 0x74 && buffer[5] == 0x72 && buffer[6] == 0x65 && buffer[7] == 0x61 && buffer[8] == 0x6D)
						{
							return ConfigOptions.variableCount;
						}

						break;

					case 0x73:
						if (length == 0x06 && buffer[0] == 0x73 && buffer[1] == 0x74 && buffer[2] == 0x72 && buffer[3] == 0x65 && buffer[4] == 0x61 && buffer[5] == 0x6D)
						{
							return ConfigOptions.nextWindow;
						}

						if (length == 0x09 && buffer[0] == 0x73 && buffer[1] == 0x74 && buffer[2] == 0x61 && buffer[3] == 0x72 && buffer[4] == 0x74 && buffer[5] == 0x78 && buffer[6] == 0x72 && buffer[7] == 0x65 && buffer[8] == 0x66)
						{
							return ConfigOptions.timerSet;
						}

						break;

					case 0x78:
						if (length == 0x04 && buffer[0] == 0x78 && buffer[1] == 0x72 && buffer[2] == 0x65 && buffer[3] == 0x66)
						{
							return ConfigOptions.queryList;
						}

						break;
				}
			}

			return ConfigOptions.uriToken;
		}

		/// <summary>
		/// Consumes a run of whitespace, then steps back one so the next read returns the first
		/// non-whitespace byte. At end of stream nothing is pushed back.
		/// </summary>
		internal void PrintDockingPane()
		{
			int data;

			do
			{
				data = stream.ReadByte();
			} while (BitmapLoader.JoinPlugin(data));

			if (data != -1)
			{
				stream.Seek(-0x01, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips a comment up to and including the line end, stopping after LF, after CR, or at end
		/// of stream. After CR LF the LF remains, and the next whitespace skip in DisconnectCommand
		/// consumes it.
		/// </summary>
		internal void ChangeNode()
		{
			int data;

			do
			{
				if ((data = stream.ReadByte()) == 0x0A)
				{
					break;
				}
			} while (data != 0x0D && data != -1);
		}

		/// <summary>
		/// Reads a number into buffer and returns its length. tokenType stays addressInstance for
		/// integers and becomes queryHeader once a '.' is seen. The first byte decides the path:
		/// '.' goes straight to the fraction, a sign or digit starts the integer part, and anything
		/// else is pushed back with 0 returned.
		/// </summary>
		internal int PrintServer(byte[] buffer, out ConfigOptions tokenType)
		{
			int count = 0x00;

			tokenType = ConfigOptions.addressInstance;

			bool hasFraction = false;
			bool hasInteger = false;

			int data = this.stream.ReadByte();

			if (data != -1)
			{
				switch (data)
				{
					case 0x2E:
						buffer[count++] = (byte)data;

						tokenType = ConfigOptions.queryHeader;
						hasFraction = true;

						break;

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
						buffer[count++] = (byte)data;

						hasInteger = true;

						break;

					default:
						this.stream.Seek(-0x01, SeekOrigin.Current);

						break;
				}
			}

			// Signs are accepted anywhere in the integer part, not only first. A '.' moves on to
			// the fraction loop, and any other byte is pushed back. Reading also stops once the
			// buffer is full.
			if (hasInteger == true)
			{
				bool integerDone = false;

				while (count < buffer.Length)
				{
					if ((data = this.stream.ReadByte()) == -1)
					{
						integerDone = true;
					}
					else
					{
						switch (data)
						{
							case 0x2E:
								buffer[count++] = (byte)data;

								tokenType = ConfigOptions.queryHeader;
								hasFraction = true;
								integerDone = true;

								break;

							case 0x2B:
							case 0x2D:
								buffer[count++] = (byte)data;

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
								buffer[count++] = (byte)data;

								break;

							default:
								long dummy = this.stream.Seek(-0x01, SeekOrigin.Current);

								integerDone = true;

								break;
						}
					}

					if (integerDone == true)
					{
						break;
					}
				}
			}

			// In the fraction, '-' bytes are consumed and discarded while digits are kept. Input
			// "-12.5 " yields the five bytes "-12.5" with type queryHeader, and the stream is left
			// at the space.
			if (hasFraction == true)
			{
				bool fractionDone = false;

				while (count < buffer.Length)
				{
					if ((data = this.stream.ReadByte()) == -1)
					{
						fractionDone = true;
					}
					else
					{
						switch (data)
						{
							case 0x2D:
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
								buffer[count++] = (byte)data;

								break;

							default:
								this.stream.Seek(-0x01, SeekOrigin.Current);

								fractionDone = true;

								break;
						}
					}

					if (fractionDone == true)
					{
						break;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Reads a run of regular bytes, such as a name after '/' or a bare keyword. It stops at
		/// whitespace, a delimiter or '%', which is pushed back, or at end of stream. Each '#'
		/// followed by two hex digits becomes one byte.
		/// </summary>
		internal int ConnectActivity(byte[] buffer)
		{
			int length = 0x00;

			bool done = false;

			while (length < buffer.Length)
			{
				int data = this.stream.ReadByte();

				switch (data)
				{
					case -1:
						done = true;

						break;

					case 0x0A:
					case 0x0D:
					case 0x20:
					case 0x09:
					case 0x00:
					case 0x0C:
					case 0x25:
					case 0x28:
					case 0x29:
					case 0x3C:
					case 0x3E:
					case 0x5B:
					case 0x5D:
					case 0x7B:
					case 0x7D:
					case 0x2F:
						this.stream.Seek(-0x01, SeekOrigin.Current);

						done = true;

						break;

					case 0x23:
						bool isHex = true;

						int h1 = -0x01;
						int h2 = -0x01;

						data = this.stream.ReadByte();

						switch (data)
						{
							case -1:
								buffer[length++] = 0x23;
								buffer[length++] = (byte)data;

								done = true;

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
								// The first digit becomes the high nibble: '4' gives 4 << 4 = 64,
								// and a following '1' adds 1 for the byte 0x41.
								h1 = (data - 0x30) << 0x04;

								break;

							case 0x61:
							case 0x62:
							case 0x63:
							case 0x64:
							case 0x65:
							case 0x66:
								h1 = (data - 0x61 + 0x0A) << 0x04;

								break;

							case 0x41:
							case 0x42:
							case 0x43:
							case 0x44:
							case 0x45:
							case 0x46:
								h1 = (data - 0x41 + 0x0A) << 0x04;

								break;

							// Not a hex digit: '#' and this byte are kept literally and h1 stays
							// -1, so the check below ends the escape without writing a decoded
							// byte.
							default:
								buffer[length++] = 0x23;
								buffer[length++] = (byte)data;

								isHex = false;

								break;
						}

						if (done == true)
						{
							break;
						}

						if (isHex == true)
						{
							int second = this.stream.ReadByte();

							switch (second)
							{
								case -1:
									buffer[length++] = 0x23;
									buffer[length++] = (byte)data;

									done = true;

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
									h2 = second - 0x30;

									break;

								case 0x61:
								case 0x62:
								case 0x63:
								case 0x64:
								case 0x65:
								case 0x66:
									h2 = second - 0x61 + 0x0A;

									break;

								case 0x41:
								case 0x42:
								case 0x43:
								case 0x44:
								case 0x45:
								case 0x46:
									h2 = second - 0x41 + 0x0A;

									break;

								// The second byte is not hex: '#', the first digit and this byte
								// are all kept literally, and h2 stays -1, so no decoded byte is
								// added.
								default:
									buffer[length++] = 0x23;
									buffer[length++] = (byte)data;
									buffer[length++] = (byte)second;

									break;
							}
						}

						if (done == true ||
						h1 == -0x01 ||
						h2 == -0x01)
						{
							break;
						}

						buffer[length++] = (byte)(h1 + h2);

						break;

					default:
						buffer[length++] = (byte)data;

						break;
				}

				if (done == true)
				{
					break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads a literal string body. DisconnectCommand has already consumed the opening
		/// parenthesis, so depth starts at 1. Balanced inner parentheses are kept, and the one that
		/// brings depth back to 0 ends the string without being stored. result is set when the
		/// string or the stream ends.
		/// </summary>
		internal int ProcessLine(byte[] buffer)
		{
			int count = 0x00;
			int result = 0x00;

			int depth = 0x01;
			int octal = 0x00;
			int data = 0x00;

			while (count < buffer.Length)
			{
				data = this.stream.ReadByte();

				switch (data)
				{
					case -1:
						result = count;

						count = buffer.Length;

						break;

					case 0x28:
						depth++;

						buffer[count++] = 0x28;

						break;

					case 0x29:
						depth--;

						if (depth == 0x00)
						{
							result = count;

							count = buffer.Length;
						}
						else
						{
							buffer[count++] = (byte)data;
						}

						break;

					case 0x5C:
						data = this.stream.ReadByte();

						switch (data)
						{
							case -1:
								result = count;

								count = buffer.Length;

								break;

							case 0x6E:
								buffer[count++] = 0x0A;

								break;

							case 0x72:
								buffer[count++] = 0x0D;

								break;

							case 0x74:
								buffer[count++] = 0x09;

								break;

							case 0x62:
								buffer[count++] = 0x08;

								break;

							case 0x66:
								buffer[count++] = 0x0C;

								break;

							// A backslash before a line end is a continuation, so LF, CR and CR LF
							// are all dropped. The byte read after a lone CR is pushed back.
							case 0x0A:
								break;

							case 0x0D:
								data = this.stream.ReadByte();

								if (data != 0x0A && data != -1)
								{
									long dummy = this.stream.Seek(-0x01, SeekOrigin.Current);
								}

								break;

							case 0x28:
								buffer[count++] = 0x28;

								break;

							case 0x29:
								buffer[count++] = 0x29;

								break;

							case 0x5C:
								buffer[count++] = 0x5C;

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
								// Up to three digits after a backslash build the value by shifting
								// three bits per digit: "\101" gives 1, then 8, then 65. A
								// non-digit that ends the run early is pushed back.
								octal = data - 0x30;

								data = this.stream.ReadByte();

								if (data >= 0x30 && data <= 0x39)
								{
									octal = (octal << 0x03) + (data - 0x30);

									data = this.stream.ReadByte();

									if (data >= 0x30 && data <= 0x39)
									{
										octal = (octal << 0x03) + (data - 0x30);
									}
									else if (data != -1)
									{
										this.stream.Seek(-0x01, SeekOrigin.Current);
									}
								}
								else if (data != -1)
								{
									long dummy = this.stream.Seek(-0x01, SeekOrigin.Current);
								}

								buffer[count++] = (byte)octal;

								break;

							default:
								buffer[count++] = (byte)data;

								break;
						}

						break;

					default:
						buffer[count++] = (byte)data;

						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Reads a hex string body up to '&gt;', which ends it without being stored. Whitespace and
		/// other non-hex bytes are skipped. Digits pair up high then low, with value tracking which
		/// half comes next. An odd final digit is dropped, so "4 1 7&gt;" gives only 0x41.
		/// </summary>
		internal int BuildActivity(byte[] buffer)
		{
			int counter = 0x00;
			int result = 0x00;

			bool value = false;

			int hexByte = 0x00;
			int input = 0x00;

			while (counter < buffer.Length)
			{
				input = this.stream.ReadByte();

				switch (input)
				{
					case -1:
						result = counter;

						counter = buffer.Length;

						break;

					case 0x00:
					case 0x09:
					case 0x0A:
					case 0x0C:
					case 0x0D:
					case 0x20:
						break;

					case 0x3E:
						result = counter;

						counter = buffer.Length;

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
						if (value == true)
						{
							buffer[counter] = (byte)(hexByte * 0x10 + MemoryDictionary.ExtractWindow(input));

							counter++;
						}
						else
						{
							hexByte = MemoryDictionary.ExtractWindow(input);
						}

						value = !(value);

						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the next token. It loops past whitespace and comments, then picks a reader by
		/// the first byte. Single structural bytes return length 0. A lone ')' or '&gt;' gives
		/// variableCollection with -1, and end of stream gives pathPosition with length 0.
		/// </summary>
		internal int DisconnectCommand(byte[] buffer, out ConfigOptions tokenType)
		{
			int length = 0x00;
			int cmd = 0x00;

			bool reading = true;

			while (reading == true)
			{
				cmd = this.stream.ReadByte();

				switch (cmd)
				{
					case -1:
						tokenType = ConfigOptions.pathPosition;

						return length;

					case 0x20:
					case 0x00:
					case 0x09:
					case 0x0A:
					case 0x0C:
					case 0x0D:
						this.PrintDockingPane();

						break;

					// A doubled '<' yields namesToken with length 0. Otherwise the byte after '<'
					// is pushed back and a hex string is read, reported as currentPropStore like a
					// literal string.
					case 0x3C:
						cmd = this.stream.ReadByte();

						if (cmd == 0x3C)
						{
							tokenType = ConfigOptions.namesToken;
						}
						else
						{
							this.stream.Seek(-0x01, SeekOrigin.Current);

							length = this.BuildActivity(buffer);

							tokenType = ConfigOptions.currentPropStore;
						}

						return length;

					case 0x3E:
						cmd = this.stream.ReadByte();

						if (cmd == 0x3E)
						{
							tokenType = ConfigOptions.managerCount;

							return length;
						}

						tokenType = ConfigOptions.variableCollection;

						reading = false;

						break;

					case 0x5B:
						tokenType = ConfigOptions.sessionPosition;

						return length;

					case 0x5D:
						tokenType = ConfigOptions.nodeToken;

						return length;

					case 0x7B:
						tokenType = ConfigOptions.windowLength;

						return length;

					case 0x7D:
						tokenType = ConfigOptions.lockInitialized;

						return length;

					case 0x25:
						this.ChangeNode();

						break;

					case 0x28:
						length = this.ProcessLine(buffer);

						tokenType = ConfigOptions.currentPropStore;

						return length;

					case 0x29:
						tokenType = ConfigOptions.variableCollection;

						reading = false;

						break;

					case 0x2F:
						length = this.ConnectActivity(buffer);

						tokenType = ConfigOptions.idPosition;

						return length;

					// The first byte of the number is pushed back so that PrintServer sees it and
					// picks its integer or fraction path.
					case 0x2B:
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
						this.stream.Seek(-0x01, SeekOrigin.Current);

						length = this.PrintServer(buffer, out tokenType);

						return length;

					// Any other byte starts a bare word: it is pushed back, read with the name
					// reader, and classified by JoinPlugin.
					default:
						this.stream.Seek(-0x01, SeekOrigin.Current);

						length = this.ConnectActivity(buffer);

						tokenType = MemoryDictionary.JoinPlugin(buffer, length);

						return length;
				}
			}

			tokenType = ConfigOptions.variableCollection;

			return -1;
		}
	}
}
