/*
 * Reads PDF-style tokens and supports the reader with matrix and string helpers. ClientList pulls
 * bytes one at a time from a Core.PdfStream, writes each token's bytes into a buffer the caller
 * supplies, and reports the token's kind as a PaneSettings value. DisconnectPartition is the entry
 * point: it skips whitespace and comments, then picks the number, name, literal-string or
 * hex-string reader from the first byte. Those readers seek back one byte to return the first byte
 * they do not use, so the next call starts there. Partition builds Graphics.PdfMatrix values from
 * six-number arrays, measures their scale and maps bounding boxes through them. ComponentLoader
 * decodes length-prefixed UTF-16 strings from a byte block it loads once from an embedded
 * resource.
 */
using System;
using System.IO;
using System.Text;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class PaneConverter
	{
		private const string productVersion = "15.3.1";

		internal const string firstValues = "15.3.1.0";

		internal const string lockHandle = "15.3.1";
	}
	internal class ComponentLoader
	{
		/// <summary>
		/// Filled once by the static constructor and shared by every AttachToolbar call; the
		/// offsets passed in index into it.
		/// </summary>
		internal static byte[] previousFilter;

		static ComponentLoader()
		{
			if (previousFilter == null)
			{
				// Loads the embedded resource whose name is stored Base64-encoded, then passes the
				// stream and the constant 97 to Assembly.FormatTemplate and keeps the bytes it
				// returns.
				Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Encoding.UTF8.GetString(Convert.FromBase64String("WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==")));
				previousFilter = Assembly.FormatTemplate(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// Reads a big-endian length prefix at offset, then that many bytes as UTF-16 text. The top
		/// bits of the first byte set the prefix size: 0xxxxxxx is a 1-byte length (0–127),
		/// 10xxxxxx a 2-byte 14-bit length, 11xxxxxx a 4-byte 30-bit length. Example: bytes 0x81
		/// 0x02 give (0x01 &lt;&lt; 8) | 0x02 = 258. The advanced offset stays local to this
		/// method.
		/// </summary>
		internal static string AttachToolbar(int offset)
		{
			int length = 0;
			if ((ComponentLoader.previousFilter[offset] & 0x80) == 0)
			{
				length = ComponentLoader.previousFilter[offset];
				offset++;
			}
			else if ((ComponentLoader.previousFilter[offset] & 0x40) == 0)
			{
				// -129 is ~0x80, which clears the flag bit before the shift.
				length = ((ComponentLoader.previousFilter[offset] & -129) << 8);
				length |= ComponentLoader.previousFilter[offset + 1];
				offset += 2;
			}
			else
			{
				// -193 is ~0xC0, which clears both flag bits.
				length = ((ComponentLoader.previousFilter[offset] & -193) << 24);
				length |= (ComponentLoader.previousFilter[offset + 1] << 16);
				length |= (ComponentLoader.previousFilter[offset + 2] << 8);
				length |= ComponentLoader.previousFilter[offset + 3];
				offset += 4;
			}
			// A zero length returns an empty string without reading any text bytes.
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters; Encoding.Unicode reads them as
			// little-endian UTF-16, so 258 bytes give 129 code units.
			string text = Encoding.Unicode.GetString(ComponentLoader.previousFilter, offset, length);
			return text;
		}
	}
	internal class Partition
	{
		/// <summary>
		/// Returns the square root of the absolute determinant of the linear part, which gives one
		/// scale factor for the matrix and ignores translation. Example: M11 = 2, M22 = 8 and zero
		/// off-diagonals give sqrt(16) = 4; Math.Abs keeps a mirrored matrix positive.
		/// </summary>
		internal static double FormatTemplate(Graphics.PdfMatrix matrix)
		{
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		/// <summary>
		/// True when axis-aligned rectangles stay axis-aligned: either both off-diagonal terms are
		/// within double epsilon of zero (scale or flip), or both diagonal terms are (a
		/// quarter-turn or axis swap). Any other mix returns false.
		/// </summary>
		internal static bool AttachToolbar(Graphics.PdfMatrix matrix)
		{
			if (Math.Abs(matrix.M12) < 2.2204460492503131E-16 && Math.Abs(matrix.M21) < 2.2204460492503131E-16)
			{
				return true;
			}
			if (Math.Abs(matrix.M11) < 2.2204460492503131E-16)
			{
				return Math.Abs(matrix.M22) < 2.2204460492503131E-16;
			}
			return false;
		}

		/// <summary>
		/// Passes the first six array entries, in order, to the PdfMatrix constructor.
		/// </summary>
		internal static Graphics.PdfMatrix IncreaseTreeNode(Core.Cos.PdfCosArray array)
		{
			double elementAsNumber = array.GetElementAsNumber(0);
			double elementAsNumber2 = array.GetElementAsNumber(1);
			double elementAsNumber3 = array.GetElementAsNumber(2);
			double elementAsNumber4 = array.GetElementAsNumber(3);
			double elementAsNumber5 = array.GetElementAsNumber(4);
			double elementAsNumber6 = array.GetElementAsNumber(5);
			return new Graphics.PdfMatrix(elementAsNumber, elementAsNumber2, elementAsNumber3, elementAsNumber4, elementAsNumber5, elementAsNumber6);
		}

		/// <summary>
		/// Maps an [x1, y1, x2, y2] box through the matrix in place. Without rotation or skew only
		/// the two stored corners are transformed; otherwise all four corners are transformed and
		/// their bounding box replaces the array.
		/// </summary>
		internal static void UnregisterConfig(Graphics.PdfMatrix matrix, double[] bounds)
		{
			if (Math.Abs(matrix.M12) < 2.2204460492503131E-16 && Math.Abs(matrix.M21) < 2.2204460492503131E-16)
			{
				// A negative scale reverses order, so the corners are swapped first and bounds[0]
				// <= bounds[2] still holds afterwards. Example: with M11 = -1, x range 0..10
				// becomes 10..0 before mapping, which gives -10..0.
				if (matrix.M11 < 0.0)
				{
					double swapX = bounds[0];
					bounds[0] = bounds[2];
					bounds[2] = swapX;
				}
				if (matrix.M22 < 0.0)
				{
					double swapY = bounds[1];
					bounds[1] = bounds[3];
					bounds[3] = swapY;
				}
				matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
				matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
				return;
			}
			// Quarter-turn matrices also reach this point, because only the zero-off-diagonal case
			// takes the fast path.
			Graphics.PdfPoint[] points = new Graphics.PdfPoint[4]
			{
				new Graphics.PdfPoint(bounds[0], bounds[1]),
				new Graphics.PdfPoint(bounds[0], bounds[3]),
				new Graphics.PdfPoint(bounds[2], bounds[3]),
				new Graphics.PdfPoint(bounds[2], bounds[1])
			};
			matrix.TransformPoints(points);
			// The min and max over all four mapped corners give the smallest axis-aligned box that
			// holds the rotated rectangle.
			bounds[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
			bounds[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
			bounds[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
			bounds[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
		}
	}
	internal class ClientList
	{
		/// <summary>
		/// Shared read cursor. Each reader below consumes from it and leaves it just past its
		/// token, seeking back one byte when it has peeked at a delimiter.
		/// </summary>
		private Core.PdfStream stream;

		internal ClientList(Core.PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True for the ASCII hex digits 0-9, A-F and a-f.
		/// </summary>
		internal static bool AttachToolbar(int ch)
		{
			if ((ch < 48 || ch > 57) && (ch < 65 || ch > 70))
			{
				if (ch >= 97)
				{
					return ch <= 102;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the digit's value, 0-15. Any non-hex byte gives 0, so callers test with
		/// AttachToolbar first. Example: 'c' (99) gives 99 - 97 + 10 = 12.
		/// </summary>
		internal static int IncreaseTreeNode(int ch)
		{
			if (ch >= 48 && ch <= 57)
			{
				return ch - 48;
			}
			if (ch >= 65 && ch <= 70)
			{
				return ch - 65 + 10;
			}
			if (ch >= 97 && ch <= 102)
			{
				return ch - 97 + 10;
			}
			return 0;
		}

		/// <summary>
		/// Classifies a bare word read by InsertNetwork. The first byte picks a case, and then the
		/// length and every byte must match one fixed keyword. Anything else, including length 0,
		/// falls through to currentValues.
		/// </summary>
		internal static PaneSettings UnregisterConfig(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
				case 82:
					if (length == 1 && buffer[0] == 82)
					{
						return PaneSettings.lockHandle;
					}
					break;
				case 116:
					if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
					{
						return PaneSettings.nextPath;
					}
					if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
					{
						return PaneSettings.variableDisposed;
					}
					break;
				case 102:
					if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
					{
						return PaneSettings.childManager;
					}
					break;
				case 110:
					if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
					{
						return PaneSettings.valuesAvailable;
					}
					break;
				case 111:
					if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
					{
						return PaneSettings.urlPosition;
					}
					break;
				case 101:
					if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
					{
						return PaneSettings.parentPropStore;
					}
					if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
					{
						return PaneSettings.syncObjectPosition;
					}
					break;
				case 115:
					if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
					{
						return PaneSettings.lineCache;
					}
					if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
					{
						return PaneSettings.lockInitialized;
					}
					break;
				case 120:
					if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
					{
						return PaneSettings.childVersion;
					}
					break;
				}
			}
			return PaneSettings.currentValues;
		}

		/// <summary>
		/// Consumes bytes while OptionsContext.UnregisterConfig accepts them, then steps back so
		/// the first rejected byte is read next. At end of stream it does not seek.
		/// </summary>
		internal void FreePane()
		{
			bool isWhiteSpace;
			int chr;
			do
			{
				chr = stream.ReadByte();
				isWhiteSpace = OptionsContext.UnregisterConfig(chr);
			}
			while (isWhiteSpace);
			if (chr != -1)
			{
				stream.Seek(-1L, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a comment line. It stops after consuming an LF, a CR or end of stream;
		/// after a CR LF pair the LF is left for the whitespace skipper.
		/// </summary>
		internal void DeleteNetwork()
		{
			int ch;
			do
			{
				ch = stream.ReadByte();
				if (ch == 10)
				{
					break;
				}
			}
			while (ch != 13 && ch != -1);
		}

		/// <summary>
		/// Reads a numeric token into buffer and returns its length. tokenType stays previousFilter
		/// for integers and becomes firstValues once a '.' is seen. Example: "-12.5 " stores five
		/// bytes, gives firstValues and leaves the space unread. If the first byte cannot start a
		/// number, it is pushed back and 0 is returned.
		/// </summary>
		internal int ToggleBuilder(byte[] buffer, out PaneSettings tokenType)
		{
			int length = 0;
			tokenType = PaneSettings.previousFilter;
			bool readFraction = false;
			bool readInteger = false;
			int ch;
			if ((ch = stream.ReadByte()) != -1)
			{
				switch (ch)
				{
				case 46:
					buffer[length++] = (byte)ch;
					tokenType = PaneSettings.firstValues;
					readFraction = true;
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
					buffer[length++] = (byte)ch;
					readInteger = true;
					break;
				default:
					stream.Seek(-1L, SeekOrigin.Current);
					break;
				}
			}
			// The integer loop accepts digits and further '+' or '-' bytes; a '.' ends it and
			// passes control to the fraction loop.
			if (readInteger)
			{
				bool done = false;
				// When the buffer fills, the loop stops without pushing back, so any remaining
				// digits stay in the stream for the next token.
				while (length < buffer.Length)
				{
					if ((ch = stream.ReadByte()) != -1)
					{
						switch (ch)
						{
						case 46:
							buffer[length++] = (byte)ch;
							tokenType = PaneSettings.firstValues;
							readFraction = true;
							done = true;
							break;
						default:
							stream.Seek(-1L, SeekOrigin.Current);
							done = true;
							break;
						case 43:
						case 45:
							buffer[length++] = (byte)ch;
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
							buffer[length++] = (byte)ch;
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
			if (readFraction)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					if ((ch = stream.ReadByte()) != -1)
					{
						// A '-' inside the fraction is consumed but not stored, so "1.-5" yields
						// "1.5".
						if (ch != 45)
						{
							if (ch >= 48 && ch <= 57)
							{
								buffer[length++] = (byte)ch;
							}
							else
							{
								stream.Seek(-1L, SeekOrigin.Current);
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
			return length;
		}

		/// <summary>
		/// Reads a run of regular bytes (a name body or bare word) until whitespace, a delimiter (
		/// ) &lt; &gt; [ ] { } /, a '%' or end of stream. The stopping byte is pushed back so it
		/// starts the next token. Returns the number of bytes stored.
		/// </summary>
		internal int InsertNetwork(byte[] buffer)
		{
			int length = 0;
			bool done = false;
			while (length < buffer.Length)
			{
				int ch = stream.ReadByte();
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
					stream.Seek(-1L, SeekOrigin.Current);
					done = true;
					break;
				// '#' starts a two-hex-digit escape that becomes one byte. Example: "#41" gives (4
				// << 4) + 1 = 65. If the byte after '#' is not hex, '#' and that byte are stored
				// as they are; if the second byte is not hex, all three are stored as they are.
				case 35:
				{
					bool readSecond = true;
					int high = -1;
					int low = -1;
					int first = stream.ReadByte();
					if (first == -1)
					{
						length = AppendByte(buffer, length, 35);
						length = AppendByte(buffer, length, first);
						done = true;
					}
					else if (AttachToolbar(first))
					{
						high = IncreaseTreeNode(first) << 4;
					}
					else
					{
						length = AppendByte(buffer, length, 35);
						length = AppendByte(buffer, length, first);
						readSecond = false;
					}
					if (!done && readSecond)
					{
						int second = stream.ReadByte();
						if (second == -1)
						{
							length = AppendByte(buffer, length, 35);
							length = AppendByte(buffer, length, first);
							done = true;
						}
						else if (AttachToolbar(second))
						{
							low = IncreaseTreeNode(second);
						}
						else
						{
							length = AppendByte(buffer, length, 35);
							length = AppendByte(buffer, length, first);
							length = AppendByte(buffer, length, second);
						}
					}
					if (!done && high != -1 && low != -1)
					{
						length = AppendByte(buffer, length, high + low);
					}
					break;
				}
				default:
					buffer[length++] = (byte)ch;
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
		/// Writes only while there is room and otherwise drops the byte, so the escape branch,
		/// which can add three bytes in one iteration, stays inside buffer.
		/// </summary>
		private static int AppendByte(byte[] buffer, int length, int value)
		{
			if (length < buffer.Length)
			{
				buffer[length++] = (byte)value;
			}
			return length;
		}

		/// <summary>
		/// Reads a literal string body after the caller has consumed the opening '(' and returns
		/// the count of unescaped bytes. depth starts at 1, so balanced inner parentheses are kept
		/// as data, and the ')' that brings depth to 0 ends the string without being stored.
		/// </summary>
		internal int SearchDeployment(byte[] buffer)
		{
			int position = 0;
			int result = 0;
			int depth = 1;
			int octal = 0;
			int ch = 0;
			while (position < buffer.Length)
			{
				ch = stream.ReadByte();
				switch (ch)
				{
				// End of stream ends the string with what has been read; setting position to
				// buffer.Length leaves the loop.
				case -1:
					result = position;
					position = buffer.Length;
					continue;
				case 40:
					depth++;
					buffer[position++] = (byte)ch;
					continue;
				case 41:
					if (--depth == 0)
					{
						result = position;
						position = buffer.Length;
					}
					else
					{
						buffer[position++] = (byte)ch;
					}
					continue;
				case 92:
					ch = stream.ReadByte();
					switch (ch)
					{
					case -1:
						result = position;
						position = buffer.Length;
						break;
					// A backslash before a line break continues the line and stores nothing; a CR
					// here may be followed by an LF, which is also consumed.
					case 10:
						break;
					case 110:
						buffer[position++] = 10;
						break;
					case 114:
						buffer[position++] = 13;
						break;
					case 116:
						buffer[position++] = 9;
						break;
					case 98:
						buffer[position++] = 8;
						break;
					case 102:
						buffer[position++] = 12;
						break;
					case 40:
						buffer[position++] = 40;
						break;
					case 41:
						buffer[position++] = 41;
						break;
					case 92:
						buffer[position++] = 92;
						break;
					// Up to three digits are combined in base 8, and the first byte that is not a
					// digit is pushed back. Example: \101 gives (1*8 + 0)*8 + 1 = 65. The cast to
					// byte keeps only the low 8 bits of larger values.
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
						octal = ch - 48;
						ch = stream.ReadByte();
						if (ch >= 48 && ch <= 57)
						{
							octal = octal * 8 + (ch - 48);
							ch = stream.ReadByte();
							if (ch >= 48 && ch <= 57)
							{
								octal = octal * 8 + (ch - 48);
							}
							else if (ch != -1)
							{
								stream.Seek(-1L, SeekOrigin.Current);
							}
						}
						else if (ch != -1)
						{
							stream.Seek(-1L, SeekOrigin.Current);
						}
						buffer[position++] = (byte)octal;
						break;
					case 13:
						ch = stream.ReadByte();
						if (ch != 10 && ch != -1)
						{
							stream.Seek(-1L, SeekOrigin.Current);
						}
						break;
					// An unknown escape stores the byte that follows and drops the backslash.
					default:
						buffer[position++] = (byte)ch;
						break;
					}
					continue;
				}
				buffer[position++] = (byte)ch;
			}
			return result;
		}

		/// <summary>
		/// Reads a hex string body after '&lt;', pairing digits high then low into bytes until
		/// '&gt;' or end of stream; bytes that are not hex, such as whitespace, are skipped.
		/// Example: "48 65&gt;" stores 0x48 and 0x65 and returns 2. A last unpaired digit is not
		/// written.
		/// </summary>
		internal int ClonePackage(byte[] buffer)
		{
			int i = 0;
			int result = 0;
			bool haveHighNibble = false;
			int highNibble = 0;
			while (i < buffer.Length)
			{
				int ch = stream.ReadByte();
				switch (ch)
				{
				case -1:
				case 62:
					result = i;
					i = buffer.Length;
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
					if (haveHighNibble)
					{
						buffer[i] = (byte)(highNibble * 16 + IncreaseTreeNode(ch));
						i++;
					}
					else
					{
						highNibble = IncreaseTreeNode(ch);
					}
					haveHighNibble = !haveHighNibble;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Main tokenizer entry: returns the token's byte length in buffer and its kind in
		/// tokenType. Whitespace and comments loop back for another byte. Every other first byte
		/// returns at once, except a lone ')' or '&gt;', which leaves the loop and returns -1 with
		/// firstPropStore.
		/// </summary>
		internal int DisconnectPartition(byte[] buffer, out PaneSettings tokenType)
		{
			int length = 0;
			int ch = 0;
			bool reading = true;
			while (reading)
			{
				ch = stream.ReadByte();
				switch (ch)
				{
				// End of stream returns previousNames with length 0.
				case -1:
					tokenType = PaneSettings.previousNames;
					return length;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					// The first whitespace byte is already consumed; FreePane skips the rest.
					FreePane();
					break;
				case 37:
					DeleteNetwork();
					break;
				case 47:
					length = InsertNetwork(buffer);
					tokenType = PaneSettings.logMap;
					return length;
				case 40:
					length = SearchDeployment(buffer);
					tokenType = PaneSettings.firstSession;
					return length;
				case 41:
					tokenType = PaneSettings.firstPropStore;
					reading = false;
					break;
				// A second '<' marks a dictionary opener with length 0. Otherwise the byte is
				// pushed back and a hex string is read, reported with the same firstSession kind
				// as literal strings.
				case 60:
					if ((ch = stream.ReadByte()) == 60)
					{
						tokenType = PaneSettings.propStorePosition;
					}
					else
					{
						stream.Seek(-1L, SeekOrigin.Current);
						length = ClonePackage(buffer);
						tokenType = PaneSettings.firstSession;
					}
					return length;
				case 62:
					if ((ch = stream.ReadByte()) == 62)
					{
						tokenType = PaneSettings.activeSession;
						return length;
					}
					tokenType = PaneSettings.firstPropStore;
					reading = false;
					break;
				case 91:
					// Brackets and braces carry no bytes, so length is 0 and buffer is left
					// unchanged.
					tokenType = PaneSettings.nextCaption;
					return length;
				case 93:
					tokenType = PaneSettings.containerAvailable;
					return length;
				case 123:
					tokenType = PaneSettings.previousOptions;
					return length;
				case 125:
					tokenType = PaneSettings.handlerInstance;
					return length;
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
					// The first byte is pushed back so ToggleBuilder sees the sign, digit or '.'
					// itself.
					stream.Seek(-1L, SeekOrigin.Current);
					length = ToggleBuilder(buffer, out tokenType);
					return length;
				default:
				{
					// Any other byte starts a bare word such as a keyword; it is read whole and
					// then classified by UnregisterConfig.
					stream.Seek(-1L, SeekOrigin.Current);
					length = InsertNetwork(buffer);
					tokenType = UnregisterConfig(buffer, length);
					return length;
				}
				}
			}
			tokenType = PaneSettings.firstPropStore;
			return -1;
		}
	}
}
