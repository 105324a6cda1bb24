/*
 * Holds low-level helpers for reading PDF data: matrix helpers that measure scale and map
 * rectangles through a transform, byte search and escaping utilities, and a byte-level tokenizer.
 * StoreDesigner wraps a PdfStream and produces one token per ShowControl call. It reads one byte
 * to choose a reader for numbers, names, literal strings or hex strings. Each reader fills a
 * caller-supplied buffer and returns how many bytes it wrote, and the token kind comes back as a
 * ComponentList value. The number and name readers end by seeking back one byte, so the next call
 * starts at the terminating byte; the stream must therefore support Seek. BuilderType's whitespace
 * and delimiter tests are shared by the tokenizer's callers and by the name encoder.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Plain holder for five numbers with no behaviour of its own; callers set and read the fields
	/// directly.
	/// </summary>
	class MemoryFactory
	{
		internal double rootSyncObject;

		internal double childReason;

		internal double uriLength;

		internal double timerList;

		internal double colorToken;
	}
	class DatabaseSite
    {
        /// <summary>
        /// Returns the square root of the absolute determinant of the linear part, which is the
        /// average linear scale. For example, scales of 2 and 8 give a determinant of 16 and a
        /// result of 4. The sign is dropped, so a mirrored transform still reports a positive
        /// scale.
        /// </summary>
        internal static double PublishDevice(PdfMatrix rootSyncObject)
        {
            return Math.Sqrt(Math.Abs(rootSyncObject.M11 * rootSyncObject.M22 - rootSyncObject.M12 * rootSyncObject.M21));
        }

        /// <summary>
        /// Compares against double machine epsilon. Returns true when both off-diagonal terms are
        /// near zero (pure scale, no rotation or skew), or when both diagonal terms are near zero
        /// (a quarter-turn style swap of axes). In both cases an axis-aligned rectangle stays
        /// axis-aligned.
        /// </summary>
        internal static bool ListMethod(PdfMatrix rootSyncObject)
        {
            if (!(Math.Abs(rootSyncObject.M12) < 2.220446049250313E-16) || !(Math.Abs(rootSyncObject.M21) < 2.220446049250313E-16))
            {
                if (Math.Abs(rootSyncObject.M11) < 2.220446049250313E-16)
                {
                    return Math.Abs(rootSyncObject.M22) < 2.220446049250313E-16;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the matrix from the first six numbers of the array, in a b c d e f order; the
        /// array must hold at least six numeric elements.
        /// </summary>
        internal static PdfMatrix UpdateWindow(PdfCosArray rootSyncObject)
        {
            var a = rootSyncObject.GetElementAsNumber(0);
            var b = rootSyncObject.GetElementAsNumber(1);
            var c = rootSyncObject.GetElementAsNumber(2);
            var d = rootSyncObject.GetElementAsNumber(3);
            var e = rootSyncObject.GetElementAsNumber(4);
            var f = rootSyncObject.GetElementAsNumber(5);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Replaces the rectangle in childReason, given as x1, y1, x2, y2 (at least four elements),
        /// with its bounding box after transformation.
        /// </summary>
        internal static void FreeBitmap(PdfMatrix rootSyncObject, double[] childReason)
        {
            // Fast path for transforms without rotation or skew: only the two corners need
            // mapping. A negative scale would reverse their order, so the coordinates are swapped
            // first to keep the minimum first. Example: with M11 = -1, M22 = 1 and no translation,
            // [2,0,5,3] becomes [5,0,2,3] and then maps to [-5,0,-2,3].
            if (Math.Abs(rootSyncObject.M12) < 2.220446049250313E-16 && Math.Abs(rootSyncObject.M21) < 2.220446049250313E-16)
            {
                if (rootSyncObject.M11 < 0.0)
                {
                    var num = childReason[0];
                    childReason[0] = childReason[2];
                    childReason[2] = num;
                }

                if (rootSyncObject.M22 < 0.0)
                {
                    var num2 = childReason[1];
                    childReason[1] = childReason[3];
                    childReason[3] = num2;
                }

                rootSyncObject.TransformPoint(childReason[0], childReason[1], out childReason[0], out childReason[1]);
                rootSyncObject.TransformPoint(childReason[2], childReason[3], out childReason[2], out childReason[3]);
                return;
            }

            // General path: maps all four corners, because after rotation or skew any corner can
            // be the extreme. The min and max over them give the enclosing box.
            var array = new PdfPoint[]
            {
            new PdfPoint(childReason[0], childReason[1]),
            new PdfPoint(childReason[0], childReason[3]),
            new PdfPoint(childReason[2], childReason[3]),
            new PdfPoint(childReason[2], childReason[1])
            };
            rootSyncObject.TransformPoints(array);
            childReason[0] = Math.Min(Math.Min(array[0].X, array[1].X), Math.Min(array[2].X, array[3].X));
            childReason[1] = Math.Min(Math.Min(array[0].Y, array[1].Y), Math.Min(array[2].Y, array[3].Y));
            childReason[2] = Math.Max(Math.Max(array[0].X, array[1].X), Math.Max(array[2].X, array[3].X));
            childReason[3] = Math.Max(Math.Max(array[0].Y, array[1].Y), Math.Max(array[2].Y, array[3].Y));
        }
    }

    class TreeNodeTable
    {
        /// <summary>
        /// Skips three header bytes and takes the fourth as a flag byte. It then reads everything
        /// after the flag byte into a new array sized from Length minus Position, so the stream
        /// must report both.
        /// </summary>
        internal static byte[] PublishDevice(long rootSyncObject, System.IO.Stream childReason)
        {
            int num;
            for (num = 1; num < 4; num++)
            {
                var num2 = childReason.ReadByte();
            }

            var num3 = (ushort)childReason.ReadByte();
            // The flag is complemented before it is tested. Every byte is inverted only when bit
            // 0x20 is clear in the byte as read.
            num3 = (ushort)~num3;
            var array = new byte[childReason.Length - childReason.Position];
            var num4 = childReason.Read(array, 0, array.Length);

            if ((num3 & 0x0020) != 0)
            {
                for (var i = 0; i < array.Length; i++)
                {
                    array[i] = (byte)~array[i];
                }
            }

            return array;
        }
    }

	class BuilderType
	{
		private BuilderType()
		{
		}

		/// <summary>
		/// Shared character pool for AttachControl, which indexes it with values 0 to 61, so it
		/// must hold at least 62 characters.
		/// </summary>
		private static string rootSyncObject = NodeTree.ListMethod(19);

		/// <summary>
		/// Searches rootSyncObject for the pattern uriLength, starting at offset childReason.
		/// Returns the match offset, or -1 if there is none. An empty pattern matches at the start
		/// offset at once.
		/// </summary>
		internal static int ListMethod(byte[] rootSyncObject, int childReason, byte[] uriLength)
		{
			var num = 0;
			// Shift table indexed by byte value: each pattern byte maps to its distance from the
			// pattern's end, and a later occurrence overwrites an earlier one. Bytes absent from
			// the pattern stay 0.
			var array = new byte[256];

			for (num = 0; num < uriLength.Length; num++)
			{
				array[uriLength[num]] = (byte)(uriLength.Length - num - 1);
			}

			num = childReason;

			while (num <= rootSyncObject.Length - uriLength.Length)
			{
				// Compares right to left. On a mismatch at position num2, the window moves by the
				// table value minus the bytes already matched, but always by at least 1. Example:
				// pattern "abc" in "xxabc" from 0: 'c' fails against 'a', and the shift is 2 - 3 +
				// 1 + 2 = 2, so the next window matches at offset 2.
				var num2 = uriLength.Length - 1;

				while (num2 >= 0 && uriLength[num2] == rootSyncObject[num + num2])
				{
					num2--;
				}

				if (num2 < 0)
				{
					return num;
				}

				num += Math.Max(array[rootSyncObject[num + num2]] - uriLength.Length + 1 + num2, 1);
			}

			return -1;
		}

		/// <summary>
		/// Compares colorToken bytes starting at the two offsets, stopping at the first difference.
		/// A length of zero returns true.
		/// </summary>
		internal static bool UpdateWindow(byte[] rootSyncObject, int childReason, byte[] uriLength, int timerList, int colorToken)
		{
			var result = true;

			for (var i = 0; i < colorToken; i++)
			{
				if (rootSyncObject[childReason + i] != uriLength[timerList + i])
				{
					result = false;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Tests for the six whitespace bytes: NUL, tab, line feed, form feed, carriage return and
		/// space.
		/// </summary>
		internal static bool FreeBitmap(int rootSyncObject)
		{
			if (rootSyncObject == 0)
			{
				return true;
			}

			switch (rootSyncObject)
			{
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Tests for the delimiter characters ( ) &lt; &gt; [ ] { } and /. The comment character %
		/// is not in this set; callers check it separately.
		/// </summary>
		internal static bool CheckDatabase(int rootSyncObject)
		{
			switch (rootSyncObject)
			{
				case 40:
				case 41:
				case 60:
				case 62:
				case 91:
				case 93:
				case 123:
				case 125:
				case 47:
					return true;
			}

			return false;
		}

		internal static string DisconnectAssistant(string rootSyncObject)
		{
			return DisconnectAssistant(rootSyncObject, false);
		}

		/// <summary>
		/// Encodes a string as UTF-8 and copies printable bytes through as characters. Delimiters,
		/// whitespace, '#', '%' and any byte above 127 are written through the format string
		/// instead. When childReason is true, the output starts with a fixed prefix and the input's
		/// first byte is skipped in its place.
		/// </summary>
		internal static string DisconnectAssistant(string rootSyncObject, bool childReason)
		{
			var stringBuilder = new System.Text.StringBuilder(childReason ? NodeTree.ListMethod(1) : "");
			var bytes = System.Text.Encoding.UTF8.GetBytes(rootSyncObject);

			for (var i = childReason ? 1 : 0; i < bytes.Length; i++)
			{
				if (CheckDatabase(bytes[i]) || FreeBitmap(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
				{
					var stringBuilder2 = stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NodeTree.ListMethod(4), (object)bytes[i]);
				}
				else
				{
					var stringBuilder3 = stringBuilder.Append((char)bytes[i]);
				}
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reverses the # escaping: a '#' with two characters after it whose hex value parses
		/// becomes that single character. Otherwise the '#' is kept literally and the following
		/// characters are handled by later iterations. Null input gives an empty string.
		/// </summary>
		internal static string CheckComponent(string rootSyncObject)
		{
			if (rootSyncObject == null)
			{
				return "";
			}

			var stringBuilder = new System.Text.StringBuilder();

			for (var i = 0; i < rootSyncObject.Length; i++)
			{
				if (rootSyncObject[i] == '#')
				{
					if (i + 2 < rootSyncObject.Length)
					{
						var value = rootSyncObject.Substring(i + 1, 2);

						int result;
						if (System.Int32.TryParse(value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out result))
						{
							var stringBuilder2 = stringBuilder.Append((char)result);
							i += 2;
							continue;
						}

						var stringBuilder3 = stringBuilder.Append(rootSyncObject[i]);
						continue;
					}
				}

				var stringBuilder4 = stringBuilder.Append(rootSyncObject[i]);
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Fills the whole array with childReason. It writes up to 32 bytes one at a time, then
		/// doubles the filled prefix with block copies. Example: for length 100, bytes 0 to 31 are
		/// written, 32 bytes are copied to 32 through 63, and the last 36 are copied to 64 through
		/// 99.
		/// </summary>
		internal static void Replace(byte[] rootSyncObject, byte childReason)
		{
			var num = 32;
			var num2 = 0;
			var val = Math.Min(num, rootSyncObject.Length);

			while (num2 < val)
			{
				rootSyncObject[num2++] = childReason;
			}

			val = rootSyncObject.Length;

			while (num2 < val)
			{
				Buffer.BlockCopy(rootSyncObject, 0, rootSyncObject, num2, Math.Min(num, val - num2));
				num2 += num;
				num *= 2;
			}
		}

		/// <summary>
		/// Returns rootSyncObject bytes from the platform's cryptographic random number generator.
		/// </summary>
		internal static byte[] CloneDockingPane(int rootSyncObject)
		{
			var array = new byte[rootSyncObject];
			using (var random = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				random.GetBytes(array);
			}
			return array;
		}

		/// <summary>
		/// Builds a string of rootSyncObject characters drawn from the shared pool, with a
		/// generator seeded from memory use, clock ticks and uptime.
		/// </summary>
		internal static string AttachControl(int rootSyncObject)
		{
			var random = new Random((int)(System.GC.GetTotalMemory(false) + DateTime.Now.Ticks + System.Environment.TickCount));
			var stringBuilder = new System.Text.StringBuilder();

			for (var i = 0; i < rootSyncObject; i++)
			{
				stringBuilder.Append(BuilderType.rootSyncObject[random.Next(62)]);
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Drops the first character of a and returns the enum member whose name matches the rest.
		/// Enum.IsDefined matches case-sensitively, so the case-insensitive parse only runs on
		/// exact names. Undefined names and strings of length one or less return childReason; a
		/// null a throws.
		/// </summary>
		internal static T ShowControl<T>(string a, T childReason)
		{
			var result = childReason;

			if (a.Length > 1)
			{
				a = a.Substring(1);

				if (Enum.IsDefined(typeof(T), a))
				{
					result = (T)Enum.Parse(typeof(T), a, true);
				}
			}

			return result;
		}
	}

	class StoreDesigner
	{
		/// <summary>
		/// Source stream shared by all instance readers; each reader advances it and may step it
		/// back one byte.
		/// </summary>
		PdfStream rootSyncObject;

		internal StoreDesigner(PdfStream rootSyncObject)
		{
			this.rootSyncObject = rootSyncObject;
		}

		internal static bool ListMethod(int rootSyncObject)
		{
			if (rootSyncObject >= '0' && rootSyncObject <= '9')
			{
				return true;
			}

			if (rootSyncObject >= 'A' && rootSyncObject <= 'F')
			{
				return true;
			}

			if (rootSyncObject >= 'a' && rootSyncObject <= 'f')
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Converts a hex digit to its value, for example 'c' gives 99 - 97 + 10 = 12. Any non-hex
		/// byte gives 0, so callers check with ListMethod first.
		/// </summary>
		internal static int UpdateWindow(int rootSyncObject)
		{
			if (rootSyncObject >= '0')
			{
				if (rootSyncObject <= '9')
				{
					return rootSyncObject - 48;
				}
			}

			if (rootSyncObject >= 'A' && rootSyncObject <= 'F')
			{
				return rootSyncObject - 65 + 10;
			}

			if (rootSyncObject >= 'a' && rootSyncObject <= 'f')
			{
				return rootSyncObject - 97 + 10;
			}

			return 0;
		}

		/// <summary>
		/// Classifies the first childReason bytes of a token. It branches on the first byte, then
		/// the length, then compares each byte against fixed ASCII keywords: R, true, trailer,
		/// false, null, obj, endobj, endstream, stream, startxref and xref. Anything else,
		/// including length zero, gives ComponentList.fontMap.
		/// </summary>
		internal static ComponentList FreeBitmap(byte[] rootSyncObject, int childReason)
		{
			if (childReason > 0)
			{
				int num = rootSyncObject[0];
				switch (num)
				{
					case 82:
						if (childReason == 1)
						{
							if (rootSyncObject[0] == 82)
							{
								return ComponentList.uriLength;
							}
						}

						break;

					case 116:
						if (childReason == 4)
						{
							if (rootSyncObject[0] == 116 && rootSyncObject[1] == 114 && rootSyncObject[2] == 117 && rootSyncObject[3] == 101)
							{
								return ComponentList.timerList;
							}
						}
						else
							if (childReason == 7 && rootSyncObject[0] == 116 && rootSyncObject[1] == 114 && rootSyncObject[2] == 97 && rootSyncObject[3] == 105 && rootSyncObject[4] == 108 && rootSyncObject[5] == 101 && rootSyncObject[6] == 114)
						{
							return ComponentList.categoryID;
						}

						break;

					case 102:
						if (childReason == 5)
						{
							if (rootSyncObject[0] == 102 && rootSyncObject[1] == 97 && rootSyncObject[2] == 108 && rootSyncObject[3] == 115 && rootSyncObject[4] == 101)
							{
								return ComponentList.colorToken;
							}
						}

						break;

					case 110:
						if (childReason == 4)
						{
							if (rootSyncObject[0] == 110 && rootSyncObject[1] == 117 && rootSyncObject[2] == 108 && rootSyncObject[3] == 108)
							{
								return ComponentList.idPosition;
							}
						}

						break;

					case 111:
						if (childReason == 3)
						{
							if (rootSyncObject[0] == 111 && rootSyncObject[1] == 98 && rootSyncObject[2] == 106)
							{
								return ComponentList.logDisposed;
							}
						}

						break;

					case 101:
						if (childReason == 6)
						{
							if (rootSyncObject[0] == 101 && rootSyncObject[1] == 110 && rootSyncObject[2] == 100 && rootSyncObject[3] == 111 && rootSyncObject[4] == 98 && rootSyncObject[5] == 106)
							{
								return ComponentList.rootQuery;
							}
						}
						else if (childReason == 9)
						{
							if (rootSyncObject[0] == 101 && rootSyncObject[1] == 110 && rootSyncObject[2] == 100 && rootSyncObject[3] == 115 && rootSyncObject[4] == 116 && rootSyncObject[5] == 114 && rootSyncObject[6] == 101 && rootSyncObject[7] == 97 && rootSyncObject[8] == 109)
							{
								return ComponentList.childUrl;
							}
						}

						break;

					case 115:
						if (childReason == 6)
						{
							if (rootSyncObject[0] == 115 && rootSyncObject[1] == 116 && rootSyncObject[2] == 114 && rootSyncObject[3] == 101 && rootSyncObject[4] == 97 && rootSyncObject[5] == 109)
							{
								return ComponentList.filterSet;
							}
						}
						else
							if (childReason == 9)
							{
								if (rootSyncObject[0] == 115 && rootSyncObject[1] == 116 && rootSyncObject[2] == 97 && rootSyncObject[3] == 114 && rootSyncObject[4] == 116 && rootSyncObject[5] == 120 && rootSyncObject[6] == 114 && rootSyncObject[7] == 101 && rootSyncObject[8] == 102)
								{
									return ComponentList.windowMap;
								}
							}

						break;

					case 120:
						if (childReason == 4)
						{
							if (rootSyncObject[0] == 120 && rootSyncObject[1] == 114 && rootSyncObject[2] == 101 && rootSyncObject[3] == 102)
							{
								return ComponentList.lockToken;
							}
						}

						break;
				}
			}

			return ComponentList.fontMap;
		}

		/// <summary>
		/// Skips a run of whitespace, then steps back one byte so the next read returns the first
		/// non-whitespace byte. At end of stream there is nothing to step back over.
		/// </summary>
		internal void CheckDatabase()
		{
			int num;
			bool flag;

			do
			{
				num = rootSyncObject.ReadByte();
				flag = BuilderType.FreeBitmap(num);
			}
			while (flag);

			if (num != -1)
			{
				var num2 = rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a line. It stops after a line feed, a carriage return or end of
		/// stream. For a CR LF pair the LF is left behind, and the next whitespace skip removes it.
		/// </summary>
		internal void DisconnectAssistant()
		{
			int num;

			do
			{
				num = rootSyncObject.ReadByte();
				if (num == 10)
				{
					break;
				}
			}
			while (num != 13 && num != -1);
		}

		/// <summary>
		/// Reads a number into the buffer and returns its length. childReason starts as
		/// ComponentList.rootSyncObject and becomes ComponentList.childReason once a '.' is seen.
		/// Example: "-12.5 " stores "-12.5", returns 5 and leaves the stream on the space. If the
		/// first byte is not a sign, digit or '.', it is pushed back and 0 is returned.
		/// </summary>
		internal int CheckComponent(byte[] rootSyncObject, out ComponentList childReason)
		{
			var num = 0;
			childReason = ComponentList.rootSyncObject;
			var integer = false;
			var flag = false;
			var num2 = this.rootSyncObject.ReadByte();

			if (num2 != -1)
			{
				switch (num2)
				{
					case '.':
						// A leading '.' skips the integer part and goes straight to the fraction
						// loop. The buffer must have room for at least this first byte.
						rootSyncObject[num++] = (byte)num2;
						childReason = ComponentList.childReason;
						integer = true;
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
						rootSyncObject[num++] = (byte)num2;
						flag = true;
						break;
					default:
						var num3 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
						break;
				}
			}

			if (flag)
			{
				var flag2 = false;

				// Integer part: signs and digits are stored until a '.', which switches to the
				// fraction loop, or any other byte, which is pushed back. A full buffer stops the
				// loop and leaves the remaining digits in the stream.
				while (num < rootSyncObject.Length)
				{
					num2 = this.rootSyncObject.ReadByte();

					if (num2 != -1)
					{
						switch (num2)
						{
							case '.':
								rootSyncObject[num++] = (byte)num2;
								childReason = ComponentList.childReason;
								integer = true;
								flag2 = true;
								break;
							case '+':
							case '-':
								rootSyncObject[num++] = (byte)num2;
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
								rootSyncObject[num++] = (byte)num2;
								break;
							default:
								var num4 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
								flag2 = true;
								break;
						}
					}
					else
					{
						flag2 = true;
					}

					if (flag2)
					{
						break;
					}
				}
			}

			if (integer)
			{
				var flag3 = false;

				// Fraction part: digits are stored, a '-' is read and dropped, and any other byte
				// is pushed back to end the number.
				while (num < rootSyncObject.Length)
				{
					num2 = this.rootSyncObject.ReadByte();

					if (num2 != -1)
					{
						if (num2 != 45)
						{
							if (num2 >= '0' && num2 <= '9')
							{
								rootSyncObject[num++] = (byte)num2;
							}
							else
							{
								var num5 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
								flag3 = true;
							}
						}
					}
					else
					{
						flag3 = true;
					}

					if (flag3)
					{
						break;
					}
				}
			}

			return num;
		}

		/// <summary>
		/// Reads a name or keyword until whitespace, a delimiter, '%' or NUL, which is pushed back,
		/// or until end of stream or a full buffer. Returns the bytes stored.
		/// </summary>
		internal int Replace(byte[] rootSyncObject)
		{
			var num = 0;
			var flag = false;

			while (num < rootSyncObject.Length)
			{
				var num2 = this.rootSyncObject.ReadByte();

				switch (num2)
				{
					case -1:
						flag = true;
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
						var num5 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
						flag = true;
						break;
					// A '#' followed by two hex digits stores one byte, the high nibble shifted by
					// 4 plus the low nibble. For example "#41" gives 0x40 + 0x01 = 0x41. If either
					// digit is not hex, the '#' and the bytes read so far are stored as they are,
					// and no decoded byte is added.
					case 35:
						{
							var flag2 = true;
							var num3 = -1;
							var num4 = -1;
							num2 = this.rootSyncObject.ReadByte();
							switch (num2)
							{
								case -1:
									AppendByte(rootSyncObject, ref num, 35);
									AppendByte(rootSyncObject, ref num, (byte)num2);
									flag = true;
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
									num3 = num2 - 48 << 4;
									break;
								case 65:
								case 66:
								case 67:
								case 68:
								case 69:
								case 70:
									num3 = num2 - 65 + 10 << 4;
									break;
								case 97:
								case 98:
								case 99:
								case 100:
								case 101:
								case 102:
									num3 = num2 - 97 + 10 << 4;
									break;
								default:
									AppendByte(rootSyncObject, ref num, 35);
									AppendByte(rootSyncObject, ref num, (byte)num2);
									flag2 = false;
									break;
							}

							if (!flag)
							{
								if (flag2)
								{
									var num6 = this.rootSyncObject.ReadByte();

									switch (num6)
									{
										case -1:
											AppendByte(rootSyncObject, ref num, 35);
											AppendByte(rootSyncObject, ref num, (byte)num2);
											flag = true;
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
											num4 = num6 - 48;
											break;
										case 65:
										case 66:
										case 67:
										case 68:
										case 69:
										case 70:
											num4 = num6 - 65 + 10;
											break;
										case 97:
										case 98:
										case 99:
										case 100:
										case 101:
										case 102:
											num4 = num6 - 97 + 10;
											break;
										default:
											AppendByte(rootSyncObject, ref num, 35);
											AppendByte(rootSyncObject, ref num, (byte)num2);
											AppendByte(rootSyncObject, ref num, (byte)num6);
											break;
									}
								}

								if (!flag && num3 != -1 && num4 != -1)
								{
									AppendByte(rootSyncObject, ref num, (byte)(num3 + num4));
								}
							}
							break;
						}
					default:
						// The loop condition guarantees room for this single byte. The escape path
						// can add up to three bytes in one pass, so it goes through AppendByte.
						rootSyncObject[num++] = (byte)num2;
						break;
				}

				if (flag)
				{
					break;
				}
			}

			return num;
		}

		/// <summary>
		/// Stores a byte only while the buffer has room; any bytes past the end are dropped rather
		/// than throwing.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}
		}

		/// <summary>
		/// Reads a literal string body after its opening '(' has been consumed. The depth counter
		/// starts at 1: nested '(' raise it, and ')' lowers it, and both are stored. The ')' that
		/// brings the depth to 0 ends the string and is not stored. Returns the bytes stored; if
		/// the buffer fills first, the return value is the buffer length and the rest stays unread.
		/// </summary>
		internal int CloneDockingPane(byte[] rootSyncObject)
		{
			var num = 0;
			var num2 = rootSyncObject.Length;
			var num3 = 1;
			var num4 = 0;
			var num5 = 0;
			while (num < rootSyncObject.Length)
			{
				num5 = this.rootSyncObject.ReadByte();
				switch (num5)
				{
					case -1:
						num2 = num;
						num = rootSyncObject.Length;
						break;
					case 40:
						num3++;
						rootSyncObject[num++] = (byte)num5;
						break;
					case 41:
						num3--;
						if (num3 == 0)
						{
							num2 = num;
							num = rootSyncObject.Length;
							break;
						}

						rootSyncObject[num++] = (byte)num5;
						break;
					case 92:
						// Handles backslash escapes. The named escapes map to their control bytes,
						// escaped parentheses and backslashes are stored without changing the
						// depth, and any other character is stored as is.
						num5 = this.rootSyncObject.ReadByte();
						switch (num5)
						{
							case -1:
								num2 = num;
								num = rootSyncObject.Length;
								break;
							// A backslash before a line feed, or before a carriage return with an
							// optional following line feed, continues the line and stores nothing.
							case 10:
								break;
							case 40:
								rootSyncObject[num++] = 40;
								break;
							case 41:
								rootSyncObject[num++] = 41;
								break;
							case 110:
								rootSyncObject[num++] = 10;
								break;
							case 114:
								rootSyncObject[num++] = 13;
								break;
							case 116:
								rootSyncObject[num++] = 9;
								break;
							case 92:
								rootSyncObject[num++] = 92;
								break;
							case 98:
								rootSyncObject[num++] = 8;
								break;
							case 102:
								rootSyncObject[num++] = 12;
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
								// Octal escape of one to three digits, combined in base 8; for
								// example \101 gives 1*64 + 0*8 + 1 = 65. The first non-digit
								// after it is pushed back.
								num4 = num5 - 48;
								num5 = this.rootSyncObject.ReadByte();
								if (num5 >= 48 && num5 <= 57)
								{
									num4 = num4 * 8 + (num5 - 48);
									num5 = this.rootSyncObject.ReadByte();
									if (num5 >= 48 && num5 <= 57)
									{
										num4 = num4 * 8 + (num5 - 48);
									}
									else
									{
										if (num5 != -1)
										{
											var num6 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
										}
									}
								}
								else
								{
									if (num5 != -1)
									{
										var num7 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
									}
								}
								rootSyncObject[num++] = (byte)num4;
								break;
							case 13:
								num5 = this.rootSyncObject.ReadByte();
								if (num5 != 10 && num5 != -1)
								{
									this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
								}
								break;
							default:
								rootSyncObject[num++] = (byte)num5;
								break;
						}
						break;
					default:
						rootSyncObject[num++] = (byte)num5;
						break;
				}
			}

			return num2;
		}

		/// <summary>
		/// Reads a hex string body after '&lt;' until '&gt;' or end of stream, pairing hex digits
		/// into bytes. Whitespace and any other unlisted bytes are skipped. Example: "4 1 6&gt;"
		/// stores 0x41; the unpaired trailing '6' is dropped. Returns the bytes stored.
		/// </summary>
		internal int AttachControl(byte[] rootSyncObject)
		{
			var num = 0;
			var num2 = rootSyncObject.Length;
			var flag = false;
			var num3 = 0;
			while (num < rootSyncObject.Length)
			{
				var num4 = this.rootSyncObject.ReadByte();

				switch (num4)
				{
					case -1:
						num2 = num;
						num = rootSyncObject.Length;
						break;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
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
						if (flag)
						{
							rootSyncObject[num] = (byte)(num3 * 16 + UpdateWindow(num4));
							num++;
						}
						else
						{
							num3 = UpdateWindow(num4);
						}

						flag = !flag;
						break;
					case 62:
						num2 = num;
						num = rootSyncObject.Length;
						break;
				}
			}

			return num2;
		}

		/// <summary>
		/// Returns the next token: its bytes go into the buffer, the byte count is returned and its
		/// kind goes in childReason. Whitespace runs and '%' comments are skipped by looping.
		/// Single-character delimiters return a count of 0 with no bytes stored. A stray ')' or a
		/// lone '&gt;' ends the loop and returns -1 with ComponentList.addressSet. End of stream
		/// gives ComponentList.activeLine.
		/// </summary>
		internal int ShowControl(byte[] rootSyncObject, out ComponentList childReason)
		{
			var num = 0;
			var num2 = 0;
			var flag = true;

			while (flag)
			{
				num2 = this.rootSyncObject.ReadByte();

				switch (num2)
				{
					case -1:
						childReason = ComponentList.activeLine;
						return num;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						CheckDatabase();
						break;
					case 37:
						DisconnectAssistant();
						break;
					case 40:
						// Literal and hex strings both report ComponentList.addressID; the opening
						// byte has already been consumed, as both readers expect.
						num = CloneDockingPane(rootSyncObject);
						childReason = ComponentList.addressID;
						return num;
					case 41:
						childReason = ComponentList.addressSet;
						flag = false;
						break;
					case 47:
						// The '/' has already been read, so the buffer holds the name without it.
						num = Replace(rootSyncObject);
						childReason = ComponentList.lastOptions;
						return num;
					case 60:
						// A second '<' marks a dictionary start and stores nothing. Otherwise that
						// byte is pushed back so the hex reader sees the first digit.
						num2 = this.rootSyncObject.ReadByte();
						if (num2 == 60)
						{
							childReason = ComponentList.versionInstance;
						}
						else
						{
							var num6 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
							num = AttachControl(rootSyncObject);
							childReason = ComponentList.addressID;
						}
						return num;
					case 62:
						num2 = this.rootSyncObject.ReadByte();
						if (num2 == 62)
						{
							childReason = ComponentList.optionsID;
							return num;
						}
						childReason = ComponentList.addressSet;
						flag = false;
						break;
					case 91:
						childReason = ComponentList.lastSyncObject;
						return num;
					case 93:
						childReason = ComponentList.previousCancel;
						return num;
					case 123:
						childReason = ComponentList.nextNames;
						return num;
					case 125:
						childReason = ComponentList.sessionCollection;
						return num;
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
						// Pushed back so the number reader sees the sign, digit or dot itself.
						var num7 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
						num = CheckComponent(rootSyncObject, out childReason);
						return num;
					default:
						// Any other byte starts a bare word. It is pushed back, read with the name
						// reader and then classified as a keyword by its bytes.
						var num8 = this.rootSyncObject.Seek(-1L, System.IO.SeekOrigin.Current);
						num = Replace(rootSyncObject);
						childReason = FreeBitmap(rootSyncObject, num);
						return num;
				}
			}
			childReason = ComponentList.addressSet;
			return -1;
		}
	}
}
