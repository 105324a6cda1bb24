/*
 * Gathers low-level helpers for a PDF renderer: a string table loaded from an embedded resource,
 * affine-matrix arithmetic, and a byte-level PDF lexer. ConfigStream's static constructor loads
 * the resource once through AddinOptions, which consumes a four-byte header and may invert every
 * byte. SplitClient then pulls length-prefixed UTF-16 strings out of that table by offset.
 * EmulatorQueue builds matrices from six-number arrays, measures their scale and maps bounding
 * boxes through them. StubAttribute treats one stream as a shared cursor: EnableForm skips
 * whitespace and comments, then dispatches on the next byte to the name, string, hex-string and
 * number readers, which push a lookahead byte back with Seek where they read one too far.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConfigStream
	{
		/// <summary>
		/// Decoded string table, filled once by the static constructor; SplitClient indexes into it
		/// by byte offset.
		/// </summary>
		internal static byte[] sessionCount = null;

		/// <summary>
		/// The resource name is kept Base64-encoded and decoded as UTF-8 before the manifest
		/// lookup; the stream then goes through AddinOptions.PrintTeltanex to strip its header and
		/// optional byte inversion.
		/// </summary>
		static ConfigStream ()
		{
			if (sessionCount == null) {
				string name = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
				byte[] nameBytes = System.Convert.FromBase64String (name);
				name = Encoding.UTF8.GetString (nameBytes, 0, nameBytes.Length);
				Stream resource = System.Reflection.Assembly.GetExecutingAssembly ().GetManifestResourceStream (name);
				sessionCount = AddinOptions.PrintTeltanex (97L, resource);
			}
		}

		/// <summary>
		/// Reads a length prefix at offset followed by that many UTF-16 little-endian bytes; the
		/// top bits of the first prefix byte choose a 1-, 2- or 4-byte prefix.
		/// </summary>
		internal static string SplitClient (int offset)
		{
			int length = 0;
			// High bit clear: one byte holds a length of 0 to 127.
			if ((ConfigStream.sessionCount [offset] & 128) == 0) {
				length = ConfigStream.sessionCount [offset];
				offset++;
			} else if ((ConfigStream.sessionCount [offset] & 64) == 0) {
				length = (ConfigStream.sessionCount [offset] & ~128) << 8;
				length |= ConfigStream.sessionCount [offset + 1];
				offset += 2;
			} else {
				length = (ConfigStream.sessionCount [offset] & ~192) << 24;
				length |= ConfigStream.sessionCount [offset + 1] << 16;
				length |= ConfigStream.sessionCount [offset + 2] << 8;
				length |= ConfigStream.sessionCount [offset + 3];
				offset += 4;
			}
			if (length < 1) {
				return String.Empty;
			}
			// length counts bytes, not characters, so each character takes two of them.
			string text = Encoding.Unicode.GetString (ConfigStream.sessionCount, offset, length);
			return text;
		}
	}

	internal class EmulatorQueue
	{
		/// <summary>
		/// Square root of the absolute determinant, i.e. of the area scaling; e.g. a scale of 2 by
		/// 8 gives sqrt(16) = 4.
		/// </summary>
		internal static double PrintTeltanex (Graphics.PdfMatrix matrix)
		{
			return Math.Sqrt (Math.Abs (matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		/// <summary>
		/// True when the linear part is diagonal or antidiagonal, with entries below double epsilon
		/// counted as zero, so axis-aligned rectangles stay axis-aligned.
		/// </summary>
		internal static bool SplitClient (Graphics.PdfMatrix matrix)
		{
			return ((Math.Abs (matrix.M12) < 2.220446049250313e-16 &&
				Math.Abs (matrix.M21) < 2.220446049250313e-16) ||
				(Math.Abs (matrix.M11) < 2.220446049250313e-16 &&
				Math.Abs (matrix.M22) < 2.220446049250313e-16));
		}

		/// <summary>
		/// Elements are read in the order M11, M12, M21, M22, offsetX, offsetY.
		/// </summary>
		internal static Graphics.PdfMatrix UncheckTemplate (Core.Cos.PdfCosArray array)
		{
			double m11 = array.GetElementAsNumber (0);
			double m12 = array.GetElementAsNumber (1);
			double m21 = array.GetElementAsNumber (2);
			double m22 = array.GetElementAsNumber (3);
			double offsetX = array.GetElementAsNumber (4);
			double offsetY = array.GetElementAsNumber (5);
			return new Graphics.PdfMatrix (m11, m12, m21, m22, offsetX, offsetY);
		}

		/// <summary>
		/// Maps bounds = {x0, y0, x1, y1} through matrix in place; the diagonal branch expects x0
		/// &lt;= x1 and y0 &lt;= y1 and keeps that order in the result.
		/// </summary>
		internal static void AttachServer (Graphics.PdfMatrix matrix, double[] bounds)
		{
			// Diagonal case: two corners suffice, but a negative scale would flip them, so they
			// are swapped first; e.g. M11 = -1 with x0 = 0, x1 = 10 swaps to 10, 0 and maps to
			// -10, 0.
			if ((Math.Abs (matrix.M12) < 2.220446049250313e-16) && (Math.Abs (matrix.M21) < 2.220446049250313e-16)) {
				if (matrix.M11 < 0) {
					double temp = bounds [0];
					bounds [0] = bounds [2];
					bounds [2] = temp;
				}
				if (matrix.M22 < 0) {
					double temp = bounds [1];
					bounds [1] = bounds [3];
					bounds [3] = temp;
				}
				matrix.TransformPoint (bounds [0], bounds [1], out bounds [0], out bounds [1]);
				matrix.TransformPoint (bounds [2], bounds [3], out bounds [2], out bounds [3]);
			} else {
				Graphics.PdfPoint[] points = new Graphics.PdfPoint[4] {
					new Graphics.PdfPoint (bounds [0], bounds [1]),
					new Graphics.PdfPoint (bounds [0], bounds [3]),
					new Graphics.PdfPoint (bounds [2], bounds [3]),
					new Graphics.PdfPoint (bounds [2], bounds [1])
				};
				matrix.TransformPoints (points);
				bounds [0] = Math.Min (Math.Min (points [0].X, points [1].X), Math.Min (points [2].X, points [3].X));
				bounds [1] = Math.Min (Math.Min (points [0].Y, points [1].Y), Math.Min (points [2].Y, points [3].Y));
				bounds [2] = Math.Max (Math.Max (points [0].X, points [1].X), Math.Max (points [2].X, points [3].X));
				bounds [3] = Math.Max (Math.Max (points [0].Y, points [1].Y), Math.Max (points [2].Y, points [3].Y));
			}
		}
	}

	internal class AddinOptions
	{
		internal static byte[] PrintTeltanex (long key, Stream stream)
		{
			for (int i = 1; i < 4; i++) {
				stream.ReadByte ();
			}
			// The flags byte is complemented before the test, so bit 0x20 clear in the stream
			// means the payload is inverted: 0x00 becomes 0xFFFF and triggers inversion, 0x20 does
			// not. At end of stream, -1 complements to 0 and nothing is inverted.
			ushort flags = (ushort)stream.ReadByte ();
			flags = (ushort)~flags;
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read (data, 0, data.Length);
			if ((flags & (32)) != 0) {
				for (int j = 0; j < data.Length; j++) {
					data [j] = (byte)~data [j];
				}
			}
			return data;
		}
	}

	internal class StubAttribute
	{
		/// <summary>
		/// Shared cursor for every reader; they push back one byte with Seek(-1,
		/// SeekOrigin.Current), so the stream must support seeking.
		/// </summary>
		Core.PdfStream stream = null;

		internal StubAttribute (Core.PdfStream stream)
			: base ()
		{
			this.stream = stream;
		}

		/// <summary>
		/// True for the ASCII hex digits 0-9, A-F and a-f.
		/// </summary>
		internal static bool SplitClient (int value)
		{
			return ((value >= 0x30 && value <= 0x39) ||
				(value >= 0x41 && value <= 0x46) ||
				(value >= 0x61 && value <= 0x66));
		}

		/// <summary>
		/// E.g. 'c' (0x63) gives 3 + 10 = 13; any non-hex byte gives 0, and OpenAddin calls it only
		/// for bytes its switch already accepted.
		/// </summary>
		internal static int UncheckTemplate (int value)
		{
			if (value >= 0x30 && value <= 0x39) {
				return value - 0x30;
			}
			if (value >= 0x41 && value <= 0x46) {
				return (value - 0x41) + 10;
			}
			if (value >= 0x61 && value <= 0x66) {
				return (value - 0x61) + 10;
			}
			return 0;
		}

		/// <summary>
		/// The first byte narrows the candidates, then the token must match a fixed ASCII word in
		/// length and every byte; anything else, including an empty token, yields propStoreHandle.
		/// </summary>
		internal static PluginOptions AttachServer (byte[] token, int length)
		{
			if (length > 0) {
				int first = token [0];
				switch (first) {
				case 0x52:
					if ((length == 1) && (token [0] == 0x52)) {
						return PluginOptions.filterInitialized;
					}
					break;
				case 0x74:
					if ((length == 4) &&
						(token [0] == 0x74) &&
						(token [1] == 0x72) &&
						(token [2] == 0x75) &&
						(token [3] == 0x65)) {
						return PluginOptions.parentQuery;
					}
					if ((length == 7) &&
						(token [0] == 0x74) &&
						(token [1] == 0x72) &&
						(token [2] == 0x61) &&
						(token [3] == 0x69) &&
						(token [4] == 0x6C) &&
						(token [5] == 0x65) &&
						(token [6] == 0x72)) {
						return PluginOptions.parentFilter;
					}
					break;
				case 0x66:
					if ((length == 5) &&
						(token [0] == 0x66) &&
						(token [1] == 0x61) &&
						(token [2] == 0x6C) &&
						(token [3] == 0x73) &&
						(token [4] == 0x65)) {
						return PluginOptions.optionsCollection;
					}
					break;
				case 0x6E:
					if ((length == 4) &&
						(token [0] == 0x6E) &&
						(token [1] == 0x75) &&
						(token [2] == 0x6C) &&
						(token [3] == 0x6C)) {
						return PluginOptions.lastNames;
					}
					break;
				case 0x6F:
					if ((length == 3) &&
						(token [0] == 0x6F) &&
						(token [1] == 0x62) &&
						(token [2] == 0x6A)) {
						return PluginOptions.logToken;
					}
					break;
				case 0x65:
					if ((length == 6) &&
						(token [0] == 0x65) &&
						(token [1] == 0x6E) &&
						(token [2] == 0x64) &&
						(token [3] == 0x6f) &&
						(token [4] == 0x62) &&
						(token [5] == 0x6A)) {
						return PluginOptions.urlSet;
					}
					if ((length == 9) &&
						(token [0] == 0x65) &&
						(token [1] == 0x6E) &&
						(token [2] == 0x64) &&
						(token [3] == 0x73) &&
						(token [4] == 0x74) &&
						(token [5] == 0x72) &&
						(token [6] == 0x65) &&
						(token [7] == 0x61) &&
						(token [8] == 0x6d)) {
						return PluginOptions.nextPropStore;
					}
					break;
				case 0x73:
					if ((length == 6) &&
						(token [0] == 0x73) &&
						(token [1] == 0x74) &&
						(token [2] == 0x72) &&
						(token [3] == 0x65) &&
						(token [4] == 0x61) &&
						(token [5] == 0x6d)) {
						return PluginOptions.wrapper;
					}
					if ((length == 9) &&
						(token [0] == 0x73) &&
						(token [1] == 0x74) &&
						(token [2] == 0x61) &&
						(token [3] == 0x72) &&
						(token [4] == 0x74) &&
						(token [5] == 0x78) &&
						(token [6] == 0x72) &&
						(token [7] == 0x65) &&
						(token [8] == 0x66)) {
						return PluginOptions.colorToken;
					}
					break;
				case 0x78:
					if ((length == 4) &&
						(token [0] == 0x78) &&
						(token [1] == 0x72) &&
						(token [2] == 0x65) &&
						(token [3] == 0x66)) {
						return PluginOptions.previousGenerator;
					}
					break;
				}
			}
			return PluginOptions.propStoreHandle;
		}

		/// <summary>
		/// Skips bytes while MethodInfo.AttachServer returns true, then steps back so the first
		/// other byte is read next; at end of stream there is nothing to step back over.
		/// </summary>
		internal void EnableToolbar ()
		{
			int value = 0;
			do {
				value = this.stream.ReadByte ();
			} while (MethodInfo.AttachServer (value));
			if (value != -1) {
				this.stream.Seek (-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Consumes up to and including the first CR or LF; in a CR LF pair the LF is left for
		/// EnableForm's whitespace case.
		/// </summary>
		internal void DisposeDialog ()
		{
			while (true) {
				int value = this.stream.ReadByte ();
				if (value == 0xA || value == 0xD) {
					break;
				} else if (value == -1) {
					break;
				}
			}
		}

		/// <summary>
		/// tokenType stays sessionCount unless a '.' appears, which switches it to activePath; e.g.
		/// '-12.5 ' stores '-12.5' as activePath and pushes the space back.
		/// </summary>
		internal int BatchBuildAction (byte[] buffer, out PluginOptions tokenType)
		{
			int length = 0;
			tokenType = PluginOptions.sessionCount;
			bool inFraction = false;
			bool inInteger = false;
			int value = this.stream.ReadByte ();
			if (value != -1) {
				switch (value) {
				case 0x2E:
					buffer [length++] = (byte)value;
					tokenType = PluginOptions.activePath;
					inFraction = true;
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
					buffer [length++] = (byte)value;
					inInteger = true;
					break;
				// Not a number start: the byte is pushed back and 0 is returned.
				default:
					this.stream.Seek (-1, SeekOrigin.Current);
					break;
				}
			}
			if (inInteger) {
				bool done = false;
				while (length < buffer.Length) {
					value = this.stream.ReadByte ();
					if (value != -1) {
						switch (value) {
						case 0x2E:
							buffer [length++] = (byte)value;
							tokenType = PluginOptions.activePath;
							inFraction = true;
							done = true;
							break;
						case 0x2B:
						case 0x2D:
							buffer [length++] = (byte)value;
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
							buffer [length++] = (byte)value;
							break;
						default:
							this.stream.Seek (-1, SeekOrigin.Current);
							done = true;
							break;
						}
					} else {
						done = true;
					}
					if (done) {
						break;
					}
				}
			}
			if (inFraction) {
				bool done = false;
				while (length < buffer.Length) {
					value = this.stream.ReadByte ();
					if (value != -1) {
						// After the point a '-' is consumed but not stored, and any other
						// non-digit ends the token.
						if (value != 0x2D) {
							if (value >= 0x30 && value <= 0x39) {
								buffer [length++] = (byte)value;
							} else {
								this.stream.Seek (-1, SeekOrigin.Current);
								done = true;
							}
						}
					} else {
						done = true;
					}
					if (done) {
						break;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Writes only while there is room, so the multi-byte appends in LoadDialog cannot overrun
		/// buffer; extra bytes are dropped.
		/// </summary>
		private static void AppendByte (byte[] buffer, ref int length, int value)
		{
			if (length < buffer.Length) {
				buffer [length++] = (byte)value;
			}
		}

		/// <summary>
		/// Reads regular characters up to whitespace or a delimiter, which is pushed back, turning
		/// '#' plus two hex digits into one byte; e.g. 'A#20B' yields A, 0x20, B.
		/// </summary>
		internal int LoadDialog (byte[] buffer)
		{
			int length = 0;
			bool done = false;
			while (length < buffer.Length) {
				int value = this.stream.ReadByte ();
				switch (value) {
				case -1:
					done = true;
					break;
				case 0x0:
				case 0x9:
				case 0xA:
				case 0xC:
				case 0xD:
				case 0x20:
				case 0x25:
				case 0x28:
				case 0x29:
				case 0x2F:
				case 0x3C:
				case 0x3E:
				case 0x5B:
				case 0x5D:
				case 0x7B:
				case 0x7D:
					this.stream.Seek (-1, SeekOrigin.Current);
					done = true;
					break;
				// A '#' not followed by two hex digits is copied literally, together with the
				// bytes read after it.
				case 0x23:
					bool isHex = true;
					int high = -1;
					int low = -1;
					int first = this.stream.ReadByte ();
					if (first != -1) {
						if (first >= 0x30 && first <= 0x39) {
							high = (first - 0x30) << 4;
						} else if (first >= 0x61 && first <= 0x66) {
							high = ((first - 0x61) + 10) << 4;
						} else if (first >= 0x41 && first <= 0x46) {
							high = ((first - 0x41) + 10) << 4;
						} else {
							AppendByte (buffer, ref length, 0x23);
							AppendByte (buffer, ref length, first);
							isHex = false;
						}
					} else {
						AppendByte (buffer, ref length, 0x23);
						AppendByte (buffer, ref length, first);
						done = true;
					}
					if (!done) {
						if (isHex) {
							int second = this.stream.ReadByte ();
							if (second != -1) {
								if (second >= 0x30 && second <= 0x39) {
									low = second - 0x30;
								} else if (second >= 0x61 && second <= 0x66) {
									low = (second - 0x61) + 10;
								} else if (second >= 0x41 && second <= 0x46) {
									low = (second - 0x41) + 10;
								} else {
									AppendByte (buffer, ref length, 0x23);
									AppendByte (buffer, ref length, first);
									AppendByte (buffer, ref length, second);
								}
							} else {
								AppendByte (buffer, ref length, 0x23);
								AppendByte (buffer, ref length, first);
								done = true;
							}
						}
						// Only a complete pair yields a byte, e.g. '#4F' gives 0x40 | 0xF = 0x4F.
						if (!done && high != -1 && low != -1) {
							AppendByte (buffer, ref length, high | low);
						}
					}
					break;
				default:
					buffer [length++] = (byte)value;
					break;
				}
				if (done) {
					break;
				}
			}
			return length;
		}

		/// <summary>
		/// The opening '(' is already consumed, hence depth starts at 1; nested balanced
		/// parentheses are kept and the matching ')' ends the string. Returns the byte count, or
		/// buffer.Length if the buffer filled first.
		/// </summary>
		internal int FindClient (byte[] buffer)
		{
			int length = 0;
			int result = buffer.Length;
			int depth = 1;
			int code = 0;
			int value = 0;
			while (length < buffer.Length) {
				value = this.stream.ReadByte ();
				switch (value) {
				case -1:
					// Setting length to buffer.Length ends the loop, while result keeps the real
					// count.
					result = length;
					length = buffer.Length;
					break;
				case 0x28:
					depth++;
					buffer [length++] = (byte)value;
					break;
				case 0x29:
					depth--;
					if (depth == 0) {
						result = length;
						length = buffer.Length;
					} else {
						buffer [length++] = (byte)value;
					}
					break;
				case 0x5C:
					value = this.stream.ReadByte ();
					switch (value) {
					case -1:
						result = length;
						length = buffer.Length;
						break;
					// A backslash before LF, CR or CR LF joins the lines and stores nothing.
					case 0xA:
						break;
					case 0xD:
						value = this.stream.ReadByte ();
						if (value != 0xA && value != -1) {
							this.stream.Seek (-1, SeekOrigin.Current);
						}
						break;
					case 0x6E:
						buffer [length++] = (byte)0xA;
						break;
					case 0x72:
						buffer [length++] = (byte)0xD;
						break;
					case 0x74:
						buffer [length++] = (byte)0x9;
						break;
					case 0x62:
						buffer [length++] = (byte)0x8;
						break;
					case 0x66:
						buffer [length++] = (byte)0xC;
						break;
					case 0x28:
						buffer [length++] = (byte)0x28;
						break;
					case 0x29:
						buffer [length++] = (byte)0x29;
						break;
					case 0x5C:
						buffer [length++] = (byte)0x5C;
						break;
					// Octal escape of up to three digits, built in base 8 and cut to a byte; e.g.
					// '\101' gives 1*64 + 0*8 + 1 = 65.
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
						code = value - 0x30;
						value = this.stream.ReadByte ();
						if ((value >= 0x30) && (value <= 0x39)) {
							code = (code * 8) + (value - 0x30);
							value = this.stream.ReadByte ();
							if ((value >= 0x30) && (value <= 0x39)) {
								code = (code * 8) + (value - 0x30);
							} else if (value != -1) {
								this.stream.Seek (-1, SeekOrigin.Current);
							}
						} else if (value != -1) {
							this.stream.Seek (-1, SeekOrigin.Current);
						}
						buffer [length++] = (byte)code;
						break;
					// Any other escaped byte is stored without its backslash.
					default:
						buffer [length++] = (byte)value;
						break;
					}
					break;
				default:
					buffer [length++] = (byte)value;
					break;
				}
			}
			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (depth > 0 && (value = this.stream.ReadByte ()) != -1) {
				// Escaped bytes are skipped in pairs so an escaped parenthesis leaves depth
				// unchanged.
				if (value == 0x5C)
					this.stream.ReadByte ();
				else if (value == 0x28)
					depth++;
				else if (value == 0x29)
					depth--;
			}
			return result;
		}

		/// <summary>
		/// The '&lt;' is already consumed; whitespace and non-hex bytes are ignored, each digit
		/// pair becomes one byte and '&gt;' ends it. A lone last digit is dropped: '48 6&gt;'
		/// yields 0x48 and returns 1.
		/// </summary>
		internal int OpenAddin (byte[] buffer)
		{
			int length = 0;
			int result = buffer.Length;
			bool highSet = false;
			int high = 0;
			while (length < buffer.Length) {
				int value = this.stream.ReadByte ();
				switch (value) {
				case -1:
					result = length;
					length = buffer.Length;
					break;
				case 0x0:
				case 0x9:
				case 0xA:
				case 0xC:
				case 0xD:
				case 0x20:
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
					if (highSet) {
						// highSet alternates, so every second digit completes a byte with high as
						// its upper nibble.
						buffer [length] = (byte)((high * 0x10) + UncheckTemplate (value));
						length++;
					} else {
						high = UncheckTemplate (value);
					}
					highSet = !highSet;
					break;
				case 0x3e:
					result = length;
					length = buffer.Length;
					break;
				default:
					break;
				}
			}
			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			for (int value = 0; result == buffer.Length && value != -1 && value != 0x3e; )
				value = this.stream.ReadByte ();
			return result;
		}

		/// <summary>
		/// Returns the byte count stored in buffer, 0 for delimiter tokens, or -1 for a stray ')'
		/// or '&gt;'.
		/// </summary>
		internal int EnableForm (byte[] buffer, out PluginOptions tokenType)
		{
			int length = 0;
			int value = 0;
			bool reading = true;
			while (reading) {
				value = this.stream.ReadByte ();
				switch (value) {
				case -1:
					tokenType = PluginOptions.childLine;
					return length;
				case 0x0:
				case 0x9:
				case 0xA:
				case 0xC:
				case 0xD:
				case 0x20:
					this.EnableToolbar ();
					break;
				case 0x25:
					this.DisposeDialog ();
					break;
				case 0x2F:
					// The '/' is already consumed, so the stored name excludes it.
					length = this.LoadDialog (buffer);
					tokenType = PluginOptions.cancelPosition;
					return length;
				case 0x28:
					length = this.FindClient (buffer);
					tokenType = PluginOptions.currentCancel;
					return length;
				case 0x29:
					tokenType = PluginOptions.managerList;
					reading = false;
					break;
				// One byte of lookahead separates '<<' from a hex string, and for a hex string it
				// is pushed back before OpenAddin reads.
				case 0x3C:
					value = this.stream.ReadByte ();
					if (value == 0x3C) {
						tokenType = PluginOptions.parentManager;
					} else {
						this.stream.Seek (-1, SeekOrigin.Current);
						length = this.OpenAddin (buffer);
						tokenType = PluginOptions.currentCancel;
					}
					return length;
				case 0x3E:
					value = this.stream.ReadByte ();
					if (value == 0x3E) {
						tokenType = PluginOptions.urlInstance;
						return length;
					} else {
						tokenType = PluginOptions.managerList;
						reading = false;
					}
					break;
				case 0x5B:
					tokenType = PluginOptions.activeQuery;
					return length;
				case 0x5D:
					tokenType = PluginOptions.idPosition;
					return length;
				case 0x7B:
					tokenType = PluginOptions.outputList;
					return length;
				case 0x7D:
					tokenType = PluginOptions.addressPosition;
					return length;
				// Sign, point or digit starts a number; the byte is pushed back so
				// BatchBuildAction sees it first.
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
					this.stream.Seek (-1, SeekOrigin.Current);
					length = this.BatchBuildAction (buffer, out tokenType);
					return length;
				// Anything else is read as regular characters and then classified by AttachServer.
				default:
					this.stream.Seek (-1, SeekOrigin.Current);
					length = this.LoadDialog (buffer);
					tokenType = AttachServer (buffer, length);
					return length;
				}
			}
			// Reached only after a ')' or a lone '>'.
			tokenType = PluginOptions.managerList;
			return -1;
		}
	}
}
