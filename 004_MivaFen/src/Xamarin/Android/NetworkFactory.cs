/*
 * Splits a PDF-syntax byte stream into tokens, one per PrintImage call, reading from the shared
 * stream field and stepping back one byte whenever a reader has consumed the first byte after its
 * token, so the next call starts there. PrintImage skips whitespace and % comments, then routes on
 * the first byte: numbers go to EditComponent, names to PrintDockingPane, literal strings to
 * UpdateQueue and hex strings to FindCommand, while bare words go through PrintDockingPane and
 * then the keyword matcher ReduceOutline. Each reader fills a caller-supplied buffer and returns a
 * byte count, and the token kind comes back through an out parameter.
 */
namespace MivaFen.Xamarin.Android
{
	internal class NetworkFactory
	{
		private Core.PdfStream stream;

		internal NetworkFactory(Core.PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True for the ASCII hex digits 0-9, A-F and a-f; PrintDockingPane uses it to check the
		/// two bytes after '#'.
		/// </summary>
		internal static bool ShowDomain(int value)
		{
			if ((value >= 48 && value <= 57) || (value >= 65 && value <= 70))
				return true;

			return value >= 97 && value <= 102;
		}

		/// <summary>
		/// Converts one ASCII hex digit to its value 0 to 15, e.g. 'B' (66) gives 66 - 65 + 10 =
		/// 11; any other byte gives 0, so callers check with ShowDomain first where that matters.
		/// </summary>
		internal static int JoinImage(int value)
		{
			if (value >= 48 && value <= 57)
				return value - 48;
			if (value >= 65 && value <= 70)
				return value - 65 + 10;
			if (value >= 97 && value <= 102)
				return value - 97 + 10;
			else
				return 0;
		}

		/// <summary>
		/// Classifies a bare word in token[0..length) by checking its first byte, then its exact
		/// length, then every byte, so a longer word that merely starts with a keyword does not
		/// match; an empty token or an unknown word yields previousTimer.
		/// </summary>
		internal static CommandAttribute ReduceOutline(byte[] token, int length)
		{
			if (length <= 0)
				return CommandAttribute.previousTimer;

			// token is the whole read buffer and may hold stale bytes past length, so length
			// rather than token.Length decides each match.
			switch (token[0])
			{
				case 82:
					if (length == 1 && token[0] == 82)
						return CommandAttribute.activeTimer;

					break;
				case 101:
					if (length == 6 && token[0] == 101 && (token[1] == 110 && token[2] == 100 && token[3] == 111) && token[4] == 98 && token[5] == 106)
						return CommandAttribute.lineDisposed;

					if (length == 9 && token[0] == 101 && (token[1] == 110 && token[2] == 100 && (token[3] == 115 && token[4] == 116)) && (token[5] == 114 && token[6] == 101 && token[7] == 97) && token[8] == 109)
						return CommandAttribute.rootCancel;

					break;
				case 102:
					if (length == 5 && token[0] == 102 && token[1] == 97 && (token[2] == 108 && token[3] == 115) && token[4] == 101)
						return CommandAttribute.sessionSet;

					break;
				case 110:
					if (length == 4 && token[0] == 110 && (token[1] == 117 && token[2] == 108) && token[3] == 108)
						return CommandAttribute.containerPosition;

					break;
				case 111:
					if (length == 3 && token[0] == 111 && token[1] == 98 && token[2] == 106)
						return CommandAttribute.lastWrapper;

					break;
				case 115:
					if (length == 6 && token[0] == 115 && (token[1] == 116 && token[2] == 114 && token[3] == 101) && (token[4] == 97 && token[5] == 109))
						return CommandAttribute.messageHandle;

					if (length == 9 && token[0] == 115 && (token[1] == 116 && token[2] == 97 && (token[3] == 114 && token[4] == 116)) && (token[5] == 120 && token[6] == 114 && token[7] == 101) && token[8] == 102)
						return CommandAttribute.rootReason;

					break;
				case 116:
					if (length == 4 && token[0] == 116 && (token[1] == 114 && token[2] == 117) && token[3] == 101)
						return CommandAttribute.optionsCount;

					if (length == 7 && token[0] == 116 && token[1] == 114 && (token[2] == 97 && token[3] == 105 && token[4] == 108) && (token[5] == 101 && token[6] == 114))
						return CommandAttribute.nodeCache;

					break;
				case 120:
					if (length == 4 && token[0] == 120 && (token[1] == 114 && token[2] == 101) && token[3] == 102)
						return CommandAttribute.currentCategory;

					break;
			}

			return CommandAttribute.previousTimer;
		}

		/// <summary>
		/// Skips bytes while MemoryManager.ReduceOutline returns true, then steps back one so the
		/// byte that stopped the loop stays unread; if the loop stopped at end of stream (-1) there
		/// is nothing to put back.
		/// </summary>
		internal void ConnectServer()
		{
			int value;

			do
			{
				value = stream.ReadByte();
			}
			while (MemoryManager.ReduceOutline(value));

			if (value == -1)
				return;

			stream.Seek(-1L, System.IO.SeekOrigin.Current);
		}

		/// <summary>
		/// Consumes bytes up to and including the next CR or LF, or to end of stream; PrintImage
		/// calls it after '%' so the rest of that line is dropped.
		/// </summary>
		internal void ChangePage()
		{
			int value;

			do
			{
				value = stream.ReadByte();
			}
			while (value != 10 && value != 13 && value != -1);
		}

		/// <summary>
		/// Reads a number into buffer and returns its length; tokenType starts as versionCache and
		/// becomes currentHandler once a '.' is seen. An integer phase takes digits and signs, then
		/// after a '.' a fraction phase takes only digits. Example: input 12.5x gives buffer 12.5,
		/// length 4, tokenType currentHandler, and x is put back.
		/// </summary>
		internal int EditComponent(byte[] buffer, out CommandAttribute tokenType)
		{
			int index = 0;
			tokenType = CommandAttribute.versionCache;
			bool hasFraction = false;
			bool hasInteger = false;
			int value = stream.ReadByte();

			if (value != -1)
			{
				switch (value)
				{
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
						buffer[index++] = (byte)value;
						hasInteger = true;
						break;
					case 46:
						buffer[index++] = (byte)value;
						tokenType = CommandAttribute.currentHandler;
						hasFraction = true;
						break;
					// A first byte that cannot start a number is put back and 0 is returned.
					default:
						stream.Seek(-1L, System.IO.SeekOrigin.Current);
						break;
				}
			}

			if (hasInteger)
			{
				bool done = false;

				while (index < buffer.Length)
				{
					value = stream.ReadByte();

					if (value != -1)
					{
						switch (value)
						{
							// Signs are accepted anywhere in the integer part, not only first.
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
								buffer[index++] = (byte)value;
								break;
							// A '.' ends the integer phase and hands over to the fraction phase
							// below.
							case 46:
								buffer[index++] = (byte)value;
								tokenType = CommandAttribute.currentHandler;
								hasFraction = true;
								done = true;
								break;
							default:
								stream.Seek(-1L, System.IO.SeekOrigin.Current);
								done = true;
								break;
						}
					}
					else
						done = true;

					if (done)
						break;
				}
			}

			if (hasFraction)
			{
				bool done = false;

				while (index < buffer.Length)
				{
					value = stream.ReadByte();

					if (value != -1)
					{
						// A '-' inside the fraction is read and dropped: it is neither stored nor
						// ends the number.
						if (value != 45)
						{
							if (value >= 48 && value <= 57)
								buffer[index++] = (byte)value;
							else
							{
								stream.Seek(-1L, System.IO.SeekOrigin.Current);
								done = true;
							}
						}
					}
					else
						done = true;

					if (done)
						break;
				}
			}

			return index;
		}

		/// <summary>
		/// Reads a name or bare word up to the next whitespace or delimiter byte, which is put
		/// back, and decodes #xx escapes into one byte, e.g. A#41B gives three bytes A, 0x41, B.
		/// Stops once buffer is full and returns the byte count.
		/// </summary>
		internal int PrintDockingPane(byte[] buffer)
		{
			int index = 0;
			bool done = false;

			while (index < buffer.Length)
			{
				int value = stream.ReadByte();

				switch (value)
				{
					case -1:
						done = true;
						break;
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
						stream.Seek(-1L, System.IO.SeekOrigin.Current);
						done = true;
						break;
					// A '#' not followed by two hex digits is copied literally together with
					// whatever bytes were read after it.
					case 35:
						{
							int high = -1;
							int low = -1;
							int first = stream.ReadByte();

							if (first == -1)
							{
								index = Append(buffer, index, 35);
								index = Append(buffer, index, first);
								done = true;
							}
							else if (ShowDomain(first))
							{
								// high holds the first digit in the upper nibble, so #4F gives
								// 0x40 + 0x0F = 0x4F.
								high = JoinImage(first) << 4;
								int second = stream.ReadByte();

								if (second == -1)
								{
									index = Append(buffer, index, 35);
									index = Append(buffer, index, first);
									done = true;
								}
								else if (ShowDomain(second))
									low = JoinImage(second);
								else
								{
									index = Append(buffer, index, 35);
									index = Append(buffer, index, first);
									index = Append(buffer, index, second);
								}
							}
							else
							{
								index = Append(buffer, index, 35);
								index = Append(buffer, index, first);
							}

							if (!done && high != -1 && low != -1)
								index = Append(buffer, index, high + low);
						}
						break;
					default:
						buffer[index++] = (byte)value;
						break;
				}

				if (done)
					break;
			}

			return index;
		}

		/// <summary>
		/// Writes only while room remains, so the multi-byte writes in the '#' branch truncate
		/// instead of overflowing; returns the next free index.
		/// </summary>
		private static int Append(byte[] buffer, int index, int value)
		{
			if (index < buffer.Length)
				buffer[index++] = (byte)value;

			return index;
		}

		/// <summary>
		/// Reads a literal string body after the '(' that PrintImage already consumed. depth starts
		/// at 1, unescaped '(' raises it and ')' lowers it, and the ')' that brings it to 0 ends
		/// the string unstored, so balanced inner parentheses are kept. length is set only when the
		/// string ends or the stream runs out, and setting index to buffer.Length ends the loop.
		/// </summary>
		internal int UpdateQueue(byte[] buffer)
		{
			int index = 0;
			int length = 0;
			int depth = 1;
			int octal = 0;
			int value;

			while (index < buffer.Length)
			{
				value = stream.ReadByte();

				switch (value)
				{
					case -1:
						length = index;
						index = buffer.Length;
						continue;
					case 40:
						++depth;
						buffer[index++] = (byte)value;
						continue;
					case 41:
						--depth;

						if (depth == 0)
						{
							length = index;
							index = buffer.Length;
							continue;
						}

						buffer[index++] = (byte)value;
						continue;
					// Escapes \n \r \t \b \f \( \) \\ give their single bytes, a backslash before
					// a line break drops both, and any other escaped byte is kept as is.
					case 92:
						value = stream.ReadByte();

						switch (value)
						{
							case -1:
								length = index;
								index = buffer.Length;
								continue;
							case 10:
								continue;
							// Backslash CR, optionally followed by LF, counts as one line break;
							// the byte after CR is put back unless it is LF.
							case 13:
								value = stream.ReadByte();

								if (value != 10 && value != -1)
									stream.Seek(-1L, System.IO.SeekOrigin.Current);

								continue;
							case 40:
								buffer[index++] = 40;
								continue;
							case 41:
								buffer[index++] = 41;
								continue;
							case 92:
								buffer[index++] = 92;
								continue;
							case 98:
								buffer[index++] = 8;
								continue;
							case 102:
								buffer[index++] = 12;
								continue;
							case 110:
								buffer[index++] = 10;
								continue;
							case 114:
								buffer[index++] = 13;
								continue;
							case 116:
								buffer[index++] = 9;
								continue;
							default:
								// Up to three digits form an octal code, e.g. \101 gives 1*64 +
								// 0*8 + 1 = 65; the first non-digit after fewer digits is put back
								// and the result is cast to a byte.
								if (value >= 48 && value <= 57)
								{
									octal = value - 48;
									value = stream.ReadByte();

									if (value >= 48 && value <= 57)
									{
										octal = octal * 8 + (value - 48);
										value = stream.ReadByte();

										if (value >= 48 && value <= 57)
											octal = octal * 8 + (value - 48);
										else if (value != -1)
											stream.Seek(-1L, System.IO.SeekOrigin.Current);
									}
									else if (value != -1)
										stream.Seek(-1L, System.IO.SeekOrigin.Current);

									buffer[index++] = (byte)octal;
									continue;
								}

								buffer[index++] = (byte)value;
								continue;
						}
					default:
						buffer[index++] = (byte)value;
						continue;
				}
			}

			return length;
		}

		/// <summary>
		/// Decodes a hex string after its '&lt;' up to '&gt;' or end of stream, pairing digits high
		/// then low; other bytes are skipped. Example: 4F6&gt; gives one byte 0x4F, and the
		/// unpaired trailing 6 is dropped.
		/// </summary>
		internal int FindCommand(byte[] buffer)
		{
			int index = 0;
			int length = 0;
			bool hasHigh = false;
			int high = 0;

			while (index < buffer.Length)
			{
				int value = stream.ReadByte();

				if (value != -1)
				{
					switch (value)
					{
						case 0:
						case 9:
						case 12:
						case 13:
						case 32:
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
							if (hasHigh)
							{
								buffer[index] = (byte)(high * 16 + JoinImage(value));
								++index;
							}
							else
								high = JoinImage(value);

							hasHigh = !hasHigh;
							continue;
						// break leaves only the switch, reaching the end-of-string code below,
						// which end of stream also reaches.
						case 62:
							break;
						default:
							continue;
					}
				}

				length = index;
				index = buffer.Length;
			}

			return length;
		}

		/// <summary>
		/// Returns the next token's byte length and kind. Delimiters [ ] { } &lt;&lt; &gt;&gt; and
		/// end of stream return length 0 with only tokenType set; a lone ')' or a '&gt;' not
		/// followed by '&gt;' gives windowPosition and -1.
		/// </summary>
		internal int PrintImage(byte[] buffer, out CommandAttribute tokenType)
		{
			int length = 0;
			int value = 0;
			bool reading = true;

			while (reading)
			{
				value = stream.ReadByte();

				switch (value)
				{
					case -1:
						tokenType = CommandAttribute.idPosition;
						return length;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						ConnectServer();
						continue;
					case 37:
						ChangePage();
						continue;
					case 40:
						length = UpdateQueue(buffer);
						tokenType = CommandAttribute.childOutput;
						return length;
					case 41:
						tokenType = CommandAttribute.windowPosition;
						reading = false;
						continue;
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
						// The first byte is put back so EditComponent reads the sign, digit or '.'
						// itself.
						stream.Seek(-1L, System.IO.SeekOrigin.Current);
						length = EditComponent(buffer, out tokenType);
						return length;
					case 47:
						length = PrintDockingPane(buffer);
						tokenType = CommandAttribute.lockLength;
						return length;
					case 60:
						value = stream.ReadByte();

						if (value == 60)
						{
							tokenType = CommandAttribute.valuesHeader;
							return length;
						}
						else
						{
							// A single '<' starts a hex string; putting back the next byte lets
							// FindCommand read its first digit.
							stream.Seek(-1L, System.IO.SeekOrigin.Current);
							length = FindCommand(buffer);
							tokenType = CommandAttribute.childOutput;
							return length;
						}
					case 62:
						value = stream.ReadByte();

						if (value == 62)
						{
							tokenType = CommandAttribute.windowList;
							return length;
						}
						else
						{
							tokenType = CommandAttribute.windowPosition;
							reading = false;
							continue;
						}
					case 91:
						tokenType = CommandAttribute.optionsDisposed;
						return length;
					case 93:
						tokenType = CommandAttribute.pathToken;
						return length;
					case 123:
						tokenType = CommandAttribute.userDataDisposed;
						return length;
					case 125:
						tokenType = CommandAttribute.parentFont;
						return length;
					default:
						// Any other byte starts a bare word, read like a name and then classified
						// by ReduceOutline.
						stream.Seek(-1L, System.IO.SeekOrigin.Current);
						length = PrintDockingPane(buffer);
						tokenType = ReduceOutline(buffer, length);
						return length;
				}
			}

			tokenType = CommandAttribute.windowPosition;
			return -1;
		}
	}
}
