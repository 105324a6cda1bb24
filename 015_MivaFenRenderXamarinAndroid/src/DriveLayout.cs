/*
 * Splits a byte stream into tokens. ProcessAssistant skips whitespace runs and '%' comments, then
 * picks a reader from the first significant byte. ResolveClient reads numbers, ReplaceServer reads
 * names and bare words, ReduceVector reads parenthesised text and DisposeResource reads '<...>'
 * hex text. Each reader fills the caller's buffer and reports the token kind as an EditorSet
 * value. All readers share one PdfStream and use Seek(-1, Current) to push back the byte that
 * ended a token, so the next call starts on it. Every reader stops at buffer.Length, leaving any
 * longer token's remaining bytes in the stream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	#region Tokenizer

	internal class DriveLayout
	{
		#region Vars

		/// <summary>
		/// The stream's position is the tokenizer's only state; each reader leaves it just past its
		/// token, so the next read continues from there.
		/// </summary>
		private PdfStream stream;

		#endregion

		#region Constructors

		internal DriveLayout(PdfStream stream)
		{
			this.stream = stream;
		}

		#endregion

		#region Methods

		/// <summary>
		/// True only for the ASCII digits '0'-'9' and hex letters 'A'-'F' and 'a'-'f'.
		/// </summary>
		internal static bool IncreaseView(int ch)
		{
			if ((ch >= 48 && ch <= 57) || (ch >= 65 && ch <= 70) || (ch >= 97 && ch <= 102))
				return true;

			return false;
		}

		/// <summary>
		/// Gives the value of a hex digit: 'c' (99) becomes 99 - 97 + 10 = 12. Any other byte gives
		/// 0, which looks like '0', so callers test the byte first; DisposeResource only passes
		/// bytes from its hex cases.
		/// </summary>
		internal static int ClearAction(int ch)
		{
			if (ch >= 48 && ch <= 57)
				return ch - 48;

			if (ch >= 65 && ch <= 70)
				return ch - 65 + 10;

			if (ch >= 97 && ch <= 102)
				return ch - 97 + 10;

			return 0;
		}

		/// <summary>
		/// Matches the first length bytes of buffer against a fixed set of keywords, grouped by
		/// first byte and then checked by exact length and every byte. An empty or unmatched word
		/// gives optionsLength.
		/// </summary>
		internal static EditorSet ReplaceDeployment(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
					case 82:
						if (length == 1 && buffer[0] == 82)
							return EditorSet.firstContainer;
						break;
					case 116:
						if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
							return EditorSet.activeFilter;
						if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
							return EditorSet.addressInstance;
						break;
					case 102:
						if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
							return EditorSet.optionsDisposed;
						break;
					case 110:
						if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
							return EditorSet.uriHandle;
						break;
					case 111:
						if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
							return EditorSet.previousTimer;
						break;
					case 101:
						if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
							return EditorSet.activeVersion;
						if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
							return EditorSet.firstManager;
						break;
					case 115:
						if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
							return EditorSet.childPropStore;
						if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
							return EditorSet.lineHandle;
						break;
					case 120:
						if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
							return EditorSet.containerLength;
						break;
				}
			}

			return EditorSet.optionsLength;
		}

		/// <summary>
		/// Consumes bytes while DatabaseHelper.ReplaceDeployment accepts them, then steps back one
		/// so the first rejected byte is read next. At end of stream it skips the step back, so the
		/// position stays at the end.
		/// </summary>
		internal void ExtractTreeNode()
		{
			int ch;

			while (true)
			{
				ch = this.stream.ReadByte();

				if (DatabaseHelper.ReplaceDeployment(ch) == false)
					break;
			}

			if (ch != -1)
				this.stream.Seek(-1, SeekOrigin.Current);
		}

		/// <summary>
		/// Consumes up to and including the first CR or LF, or to end of stream. In a CR LF pair
		/// only the CR is taken here; the LF is read later as a separate byte.
		/// </summary>
		internal void DisposeAssembly()
		{
			int ch;

			while (true)
			{
				ch = this.stream.ReadByte();

				if (ch == 10 || ch == 13 || ch == -1)
					break;
			}
		}

		/// <summary>
		/// Reads a number into buffer and returns its byte count. The caller has pushed back the
		/// first byte. A sign or digits fill the integer part, and the first '.' switches to the
		/// fraction, making tokenType lastSession instead of firstLock. For example, "-12.5 "
		/// stores five bytes and pushes the space back.
		/// </summary>
		internal int ResolveClient(byte[] buffer, out EditorSet tokenType)
		{
			var count = 0;

			tokenType = EditorSet.firstLock;

			var isReal = false;
			var hasIntegerPart = false;

			int b = this.stream.ReadByte();

			// A first byte that cannot start a number is pushed back, leaving count 0 and
			// tokenType firstLock.
			if (b != -1)
			{
				switch (b)
				{
					case 46:
						buffer[count++] = (byte)b;
						tokenType = EditorSet.lastSession;
						isReal = true;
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
						buffer[count++] = (byte)b;
						hasIntegerPart = true;
						break;
					default:
						this.stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			// Sign bytes are copied here wherever they appear, not only in first position.
			if (hasIntegerPart)
			{
				var done = false;

				while (count < buffer.Length)
				{
					b = this.stream.ReadByte();

					if (b != -1)
					{
						switch (b)
						{
							case 46:
								buffer[count++] = (byte)b;
								tokenType = EditorSet.lastSession;
								isReal = true;
								done = true;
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
								buffer[count++] = (byte)b;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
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

			if (isReal)
			{
				var done = false;

				while (count < buffer.Length)
				{
					b = this.stream.ReadByte();

					if (b != -1)
					{
						switch (b)
						{
							// In the fraction a '-' is consumed but not stored, so "1.-5" yields
							// "1.5".
							case 45:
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
								buffer[count++] = (byte)b;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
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

			return count;
		}

		/// <summary>
		/// Copies a name or bare word until end of stream, the buffer is full, or whitespace or a
		/// delimiter is reached. A delimiter or whitespace byte is pushed back so ProcessAssistant
		/// reads it next. For names the caller has already consumed the leading '/'.
		/// </summary>
		internal int ReplaceServer(byte[] buffer)
		{
			var count = 0;
			var done = false;

			while (count < buffer.Length)
			{
				int ch = this.stream.ReadByte();

				switch (ch)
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

						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;
					// A '#' followed by two hex digits becomes one byte, so "#2F" gives (2 << 4) +
					// 15 = 47. If either digit is not hex, the '#' and the bytes read so far are
					// copied literally; those that no longer fit in buffer are dropped.
					case 35:
						var isEscape = true;
						int high = -1, low = -1;

						int first = this.stream.ReadByte();

						switch (first)
						{
							case -1:
								buffer[count++] = 35;
								if (count < buffer.Length) buffer[count++] = (byte)first;
								done = true;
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
								high = (first - 48) << 4;
								break;
							case 65:
							case 66:
							case 67:
							case 68:
							case 69:
							case 70:
								high = ((first - 65) + 10) << 4;
								break;
							case 97:
							case 98:
							case 99:
							case 100:
							case 101:
							case 102:
								high = ((first - 97) + 10) << 4;
								break;
							default:
								buffer[count++] = 35;
								if (count < buffer.Length) buffer[count++] = (byte)first;
								isEscape = false;
								break;
						}

						if (done == false)
						{
							if (isEscape)
							{
								int second = this.stream.ReadByte();

								switch (second)
								{
									case -1:
										buffer[count++] = 35;
										if (count < buffer.Length) buffer[count++] = (byte)first;
										done = true;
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
										low = second - 48;
										break;
									case 65:
									case 66:
									case 67:
									case 68:
									case 69:
									case 70:
										low = (second - 65) + 10;
										break;
									case 97:
									case 98:
									case 99:
									case 100:
									case 101:
									case 102:
										low = (second - 97) + 10;
										break;
									default:
										buffer[count++] = 35;
										if (count < buffer.Length) buffer[count++] = (byte)first;
										if (count < buffer.Length) buffer[count++] = (byte)second;
										break;
								}
							}

							// A byte is written only when both hex digits were valid: "#4a" gives
							// 64 + 10 = 74.
							if (done == false && high != -1 && low != -1)
								buffer[count++] = (byte)(high + low);
						}
						break;
					default:
						buffer[count++] = (byte)ch;
						break;
				}

				if (done)
					break;
			}

			return count;
		}

		/// <summary>
		/// Reads text whose opening '(' the caller consumed, so depth starts at 1. Nested
		/// parentheses are copied, and the ')' that brings depth to 0 ends the text without being
		/// stored. Setting count to buffer.Length is what ends the loop, and length is set only
		/// then. If the buffer fills first, 0 is returned.
		/// </summary>
		internal int ReduceVector(byte[] buffer)
		{
			var count = 0;
			var length = 0;
			var depth = 1;

			var code = 0;
			var ch = 0;

			while (count < buffer.Length)
			{
				ch = this.stream.ReadByte();

				switch (ch)
				{
					case -1:
						length = count;
						count = buffer.Length;
						break;
					case 40:
						depth++;
						buffer[count++] = (byte)ch;
						break;
					case 41:
						depth--;

						if (depth == 0)
						{
							length = count;
							count = buffer.Length;
						}
						else
							buffer[count++] = (byte)ch;

						break;
					case 92:
						ch = this.stream.ReadByte();

						switch (ch)
						{
							case -1:
								length = count;
								count = buffer.Length;
								break;
							case 110:
								buffer[count++] = 10;
								break;
							case 114:
								buffer[count++] = 13;
								break;
							case 116:
								buffer[count++] = 9;
								break;
							case 98:
								buffer[count++] = 8;
								break;
							case 102:
								buffer[count++] = 12;
								break;
							case 40:
								buffer[count++] = 40;
								break;
							case 41:
								buffer[count++] = 41;
								break;
							case 92:
								buffer[count++] = 92;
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

								// Up to three octal-style digits follow a backslash, each
								// multiplying the code so far by 8. For example, "\101" gives (1*8
								// + 0)*8 + 1 = 65. A byte that is not a digit is pushed back, and
								// the byte cast keeps only the low 8 bits, so 511 becomes 255.
								code = ch - 48;

								ch = this.stream.ReadByte();

								if (ch >= 48 && ch <= 57)
								{
									code = code * 8 + ((ch - 48));

									ch = this.stream.ReadByte();

									if (ch >= 48 && ch <= 57)
										code = code * 8 + ((ch - 48));
									else
										if (ch != -1)
										this.stream.Seek(-1, SeekOrigin.Current);
								}
								else
									if (ch != -1)
									this.stream.Seek(-1, SeekOrigin.Current);

								buffer[count++] = (byte)code;
								break;
							// A backslash before LF, CR or CR LF joins lines and writes nothing.
							case 10:
								break;
							case 13:

								ch = this.stream.ReadByte();

								if (ch == 10 || ch == -1)
									break;

								this.stream.Seek(-1, SeekOrigin.Current);

								break;
							// Any other escaped byte is stored without its backslash.
							default:
								buffer[count++] = (byte)ch;
								break;
						}

						break;
					default:
						buffer[count++] = (byte)ch;
						break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads hex text whose opening '&lt;' the caller consumed, ending at '&gt;' or end of
		/// stream. Whitespace and non-hex bytes are ignored. Each pair of hex digits forms one
		/// byte: "4 1&gt;" gives 4*16 + 1 = 65. An unpaired last digit is dropped, and a buffer
		/// that fills before '&gt;' returns 0.
		/// </summary>
		internal int DisposeResource(byte[] buffer)
		{
			int count = 0;
			int length = 0;

			bool hasHighNibble = false;
			int high = 0;

			while (count < buffer.Length)
			{
				int c = this.stream.ReadByte();

				switch (c)
				{
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						break;
					case -1:
					case 62:
						length = count;
						count = buffer.Length;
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

						if (hasHighNibble)
						{
							buffer[count] = (byte)(high * 16 + ClearAction(c));
							count++;
						}
						else
							high = ClearAction(c);

						// Alternates between storing a high digit and writing the combined byte.
						hasHighNibble = !hasHighNibble;

						break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads the next token and returns how many bytes it put in buffer. Punctuation tokens
		/// such as '[', '{', '&lt;&lt;' and '&gt;&gt;' return 0 with their own tokenType. A ')' or
		/// a lone '&gt;' ends the loop and returns -1. End of stream returns the count with
		/// currentManager.
		/// </summary>
		internal int ProcessAssistant(byte[] buffer, out EditorSet tokenType)
		{
			int count = 0, ch = 0;

			bool reading = true;

			while (reading)
			{
				ch = this.stream.ReadByte();

				switch (ch)
				{
					case -1:
						tokenType = EditorSet.currentManager;
						return count;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						// The first whitespace byte is already consumed; ExtractTreeNode then
						// skips the rest of the run.
						ExtractTreeNode();
						break;
					case 37:

						DisposeAssembly();

						break;
					case 47:

						count = ReplaceServer(buffer);

						tokenType = EditorSet.rootPath;

						return count;
					case 40:

						count = ReduceVector(buffer);

						tokenType = EditorSet.rootLine;

						return count;
					case 41:

						tokenType = EditorSet.timerEnabled;

						reading = false;
						break;
					case 60:

						ch = this.stream.ReadByte();
						// One byte of lookahead tells '<<' from hex text; in the hex case the byte
						// is pushed back so DisposeResource sees it.
						if (ch == 60)
							tokenType = EditorSet.activeCancel;
						else
						{
							this.stream.Seek(-1, SeekOrigin.Current);

							count = DisposeResource(buffer);

							tokenType = EditorSet.rootLine;
						}

						return count;
					case 62:

						ch = this.stream.ReadByte();

						// For a lone '>' the byte after it has been consumed and not pushed back.
						if (ch == 62)
						{
							tokenType = EditorSet.activeManager;
							return count;
						}

						tokenType = EditorSet.timerEnabled;
						reading = false;

						break;
					case 91:

						tokenType = EditorSet.handlerInitialized;
						return count;
					case 93:

						tokenType = EditorSet.categoryAvailable;
						return count;
					case 123:

						tokenType = EditorSet.windowCache;
						return count;
					case 125:

						tokenType = EditorSet.activeReason;
						return count;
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

						// The sign, '.' or digit is pushed back so ResolveClient stores it as part
						// of the number.
						this.stream.Seek(-1, SeekOrigin.Current);

						count = ResolveClient(buffer, out tokenType);

						return count;
					default:

						// Any other byte starts a bare word, which is pushed back, read whole and
						// then classified by ReplaceDeployment.
						this.stream.Seek(-1, SeekOrigin.Current);
						count = ReplaceServer(buffer);
						tokenType = ReplaceDeployment(buffer, count);

						return count;
				}
			}

			// Reached only through the ')' and lone '>' cases, which clear reading instead of
			// returning.
			tokenType = EditorSet.timerEnabled;
			return -1;
		}

		#endregion
	}

	#endregion
}
