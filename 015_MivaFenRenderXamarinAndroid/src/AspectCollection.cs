/*
 * Provides helpers for a PDF renderer: strings read from an embedded resource, checks and
 * bounding-box transforms for 2D matrices, and byte and name utilities for parsing PDF tokens. The
 * static constructor of ResourceStrings loads the resource bytes before GetString first reads
 * them. ByteUtils calls GetString both in its randomChars field initializer and while escaping
 * names, so it needs that resource to be present.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ResourceStrings
	{
		static ResourceStrings()
		{
			if (data == null)
			{
				var resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
				var nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

				// The lookup table is whatever TreeNodeResolver.ListPath returns for the resource
				// stream and the value 97; GetString only indexes into it.
				data = TreeNodeResolver.ListPath(97L, resourceStream);
			}
		}

		internal static byte[] data;

		/// <summary>
		/// Reads a length prefix and then that many bytes of UTF-16 text. A first byte with the top
		/// bit clear is the length itself (0–127). A 10 bit pattern gives a 14-bit length over two
		/// bytes, and 11 gives a 30-bit length over four bytes. Example: bytes 0x81 0x02 give
		/// (0x01&lt;&lt;8)|0x02 = 258 bytes, which is 129 characters starting at offset+2.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length;

			if ((data[offset] & 0x80) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				length = (data[offset] & ~0x80) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & ~0xC0) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}

			// A zero length returns empty without decoding any bytes.
			if (length < 1)
			{
				return string.Empty;
			}

			var text = Encoding.Unicode.GetString(data, offset, length);

			return text;
		}
	}

	class MatrixHelper
	{
		private const double Epsilon = 2.220446049250313e-16;

		/// <summary>
		/// Takes the square root of the absolute determinant, so translation is ignored. Example: a
		/// uniform scale of 2 gives a determinant of 4 and a result of 2.
		/// </summary>
		internal static double GetScaleFactor(Graphics.PdfMatrix matrix)
		{
			var scale = System.Math.Sqrt(System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));

			return scale;
		}

		/// <summary>
		/// True when axes map onto axes. That holds either when both off-diagonal terms are near
		/// zero (scale or flip) or when both diagonal terms are near zero (a quarter-turn or an
		/// axis swap).
		/// </summary>
		internal static bool IsRectilinear(Graphics.PdfMatrix matrix)
		{
			if ((System.Math.Abs(matrix.M12) < Epsilon) &&
				(System.Math.Abs(matrix.M21) < Epsilon))
			{
				return true;
			}

			return (System.Math.Abs(matrix.M11) < Epsilon) && (System.Math.Abs(matrix.M22) < Epsilon);
		}

		/// <summary>
		/// Reads six numbers in the order of a PDF matrix array: a b c d e f, with e and f as the
		/// translation.
		/// </summary>
		internal static Graphics.PdfMatrix FromArray(Core.Cos.PdfCosArray array)
		{
			var m11 = array.GetElementAsNumber(0);
			var m12 = array.GetElementAsNumber(1);
			var m21 = array.GetElementAsNumber(2);
			var m22 = array.GetElementAsNumber(3);
			var offsetX = array.GetElementAsNumber(4);
			var offsetY = array.GetElementAsNumber(5);

			return new Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		/// <summary>
		/// Transforms bounds laid out as [x0,y0,x1,y1] in place. The fast path only checks M12 and
		/// M21, so a quarter-turn takes the corner path. A negative scale first swaps that axis
		/// pair so the minimum stays first. Example: with M11=-1, [0,0,10,5] becomes [10,0,0,5],
		/// which transforms to x0=-10, x1=0.
		/// </summary>
		internal static void TransformBounds(Graphics.PdfMatrix matrix, double[] bounds)
		{
			if ((System.Math.Abs(matrix.M12) < Epsilon) &&
				(System.Math.Abs(matrix.M21) < Epsilon))
			{
				if (matrix.M11 < 0)
				{
					var tempX = bounds[0];
					bounds[0] = bounds[2];
					bounds[2] = tempX;
				}

				if (matrix.M22 < 0)
				{
					var tempY = bounds[1];
					bounds[1] = bounds[3];
					bounds[3] = tempY;
				}

				matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
				matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
			}
			else
			{
				// Transforms all four corners and keeps their min and max, giving the axis-aligned
				// box that encloses the rotated or sheared rectangle.
				var corners = new Graphics.PdfPoint[] { new Graphics.PdfPoint(bounds[0], bounds[1]), new Graphics.PdfPoint(bounds[0], bounds[3]),
				new Graphics.PdfPoint(bounds[2], bounds[3]), new Graphics.PdfPoint(bounds[2], bounds[1]) };

				matrix.TransformPoints(corners);

				bounds[0] = System.Math.Min(System.Math.Min(corners[0].X, corners[1].X), System.Math.Min(corners[2].X, corners[3].X));
				bounds[1] = System.Math.Min(System.Math.Min(corners[0].Y, corners[1].Y), System.Math.Min(corners[2].Y, corners[3].Y));

				bounds[2] = System.Math.Max(System.Math.Max(corners[0].X, corners[1].X), System.Math.Max(corners[2].X, corners[3].X));
				bounds[3] = System.Math.Max(System.Math.Max(corners[0].Y, corners[1].Y), System.Math.Max(corners[2].Y, corners[3].Y));
			}
		}
	}

	internal class ByteUtils
	{
		private ByteUtils()
		{
		}

		/// <summary>
		/// GetRandomString indexes this string with values 0–61, so it must hold at least 62
		/// characters.
		/// </summary>
		static string randomChars = ResourceStrings.GetString(19);

		/// <summary>
		/// Searches right to left with a skip table. The table stores each pattern byte's distance
		/// from the pattern end, and bytes that are not in the pattern get 0. The shift is reduced
		/// by the suffix already matched and is at least 1, so the loop always advances. Returns -1
		/// when there is no match. An empty pattern matches at startIndex.
		/// </summary>
		internal static int IndexOf(byte[] source, int startIndex, byte[] pattern)
		{
			int index;

			var skipTable = new byte[256];

			for (index = 0; index < pattern.Length; index++)
			{
				skipTable[pattern[index]] = (byte)(pattern.Length - index - 1);
			}

			index = startIndex;
			while (index <= source.Length - pattern.Length)
			{
				var patternIndex = pattern.Length - 1;
				for (; patternIndex >= 0 && pattern[patternIndex] == source[index + patternIndex]; patternIndex--)
				{
				}

				if (patternIndex < 0)
				{
					return index;
				}

				index += System.Math.Max(skipTable[source[index + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
			}

			return -1;
		}

		/// <summary>
		/// Does not check bounds, so callers must pass valid ranges. A count of 0 returns true.
		/// </summary>
		internal static bool RangeEquals(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			var equal = true;
			for (var i = 0; i < count; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					equal = false;
					break;
				}
			}

			return equal;
		}

		/// <summary>
		/// The PDF whitespace set: NUL, tab, LF, FF, CR and space.
		/// </summary>
		internal static bool IsWhiteSpace(int value)
		{
			switch (value)
			{
				case 0x00:
				case 0x09:
				case 0x0A:
				case 0x0C:
				case 0x0D:
				case 0x20:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// The PDF delimiters ( ) &lt; &gt; [ ] { } /. EscapeName checks '%' and '#' separately.
		/// </summary>
		internal static bool IsDelimiter(int value)
		{
			switch (value)
			{
				case 0x28:
				case 0x29:
				case 0x3C:
				case 0x3E:
				case 0x5B:
				case 0x5D:
				case 0x7B:
				case 0x7D:
				case 0x2F:
					return true;

				default:
					return false;
			}
		}

		internal static string EscapeName(string name)
		{
			return EscapeName(name, false);
		}

		/// <summary>
		/// Works on UTF-8 bytes, so one non-ASCII character becomes several escaped bytes. With
		/// withPrefix, the name's first byte is skipped and GetString(1) is written in its place.
		/// </summary>
		internal static string EscapeName(string name, bool withPrefix)
		{
			var result = new StringBuilder(withPrefix ? ResourceStrings.GetString(1) : "");

			var nameBytes = Encoding.UTF8.GetBytes(name);

			for (var i = withPrefix ? 1 : 0; i < nameBytes.Length; i++)
			{
				if (IsDelimiter(nameBytes[i]) || IsWhiteSpace(nameBytes[i]) ||
					nameBytes[i] > 127 || nameBytes[i] == 0x23 || nameBytes[i] == 0x25)
				{
					result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ResourceStrings.GetString(4), nameBytes[i]);
				}
				else
				{
					result.Append((char)nameBytes[i]);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Decodes #xx hex pairs only when two characters follow the '#'. Otherwise, or if the pair
		/// is not hex, the '#' is kept as is. Example: "A#41" becomes "AA". Each decoded value
		/// becomes one char, and no UTF-8 decoding is done.
		/// </summary>
		internal static string UnescapeName(string name)
		{
			if (name == null)
			{
				return "";
			}

			var result = new StringBuilder();

			for (var i = 0; i < name.Length; i++)
			{
				if (name[i] == '#')
				{
					if ((i + 2) < name.Length)
					{
						var hexDigits = name.Substring(i + 1, 2);

						var code = 0;
						var parsed = int.TryParse(hexDigits, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code);

						if (parsed)
						{
							result.Append((char)code);

							i += 2;
						}
						else
						{
							result.Append(name[i]);
						}
					}
					else
					{
						result.Append(name[i]);
					}
				}
				else
				{
					result.Append(name[i]);
				}
			}

			return result.ToString();
		}


		/// <summary>
		/// Sets the first 32 bytes directly, then doubles the filled prefix by copying it onto
		/// itself. Example with 100 bytes: 32 are set, bytes 0–31 are copied to 32–63, and then 36
		/// bytes are copied to 64–99.
		/// </summary>
		internal static void Fill(byte[] buffer, byte value)
		{
			var blockSize = 32;
			var index = 0;
			var limit = Math.Min(blockSize, buffer.Length);

			while (index < limit)
			{
				buffer[index++] = value;
			}

			limit = buffer.Length;

			while (index < limit)
			{
				System.Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));
				index += blockSize;
				blockSize *= 2;
			}
		}

		/// <summary>
		/// Uses the cryptographic generator and disposes of it after a single fill.
		/// </summary>
		internal static byte[] GetRandomBytes(int count)
		{
			var bytes = new byte[count];
			using (var generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(bytes);
			}

			return bytes;
		}

		internal static string GetRandomString(int length)
		{
			// The seed sums memory use, clock ticks and tick count and truncates the total to int.
			var random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));

			var result = new StringBuilder();

			for (var i = 0; i < length; i++)
			{
				result.Append(ByteUtils.randomChars[random.Next(62)]);
			}

			return result.ToString();
		}

		/// <summary>
		/// Drops the first character, such as a name's leading '/', before matching: "/Foo" is
		/// looked up as "Foo". Text of one character or less returns defaultValue.
		/// </summary>
		internal static T ParseEnum<T>(string text, T defaultValue)
		{
			var result = defaultValue;
			if (text.Length > 1)
			{
				text = text.Substring(1);

				if (Enum.IsDefined(typeof(T), text))
				{
					result = (T)Enum.Parse(typeof(T), text, true);
				}
			}

			return result;
		}
	}
}
