/*
 * Holds the helpers behind key checking: a checksum over a stream's values, a hash of a key's
 * fields, a bit-mixing function and the line-break formatting of key text. NavigateXmlFile reads
 * from ar_ 32 onward and folds the values into two running sums. RebuildAddin joins the
 * authentication string, serial and option bytes into one string and hashes it with MD5 or SHA-256
 * depending on the selector. AttachDrive inserts carriage returns between chunks of key text, and
 * ToggleDatabase checks that they sit at the expected places and strips them again.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Inspector {
	internal static class OptionsManagerContextEditor {
		public static short OrderPartition(FormLayoutContextEditor stream) { return NavigateXmlFile(stream, (int)stream.aq_); }

		public static short NavigateXmlFile(FormLayoutContextEditor stream, int length) {
			if (stream == null) throw new ArgumentNullException("bitStream");
			if (stream.aq_ == 0L) throw new ArgumentException("Writing property CRC must be provided before calculating CRC.");
			if (length == 0 || length > stream.aq_) throw new ArgumentOutOfRangeException("length", "The number of bytes to calculate CRC for must be positive and not exceed the length of property data.");
			stream.ar_ = 32;
			short high = (short)PaneManagerContextEditor.SaveLine(2957323);
			short low = 0;
			// Each value is added to low and each new low to high, both taken back below 256 by
			// one subtraction of 255. Since each stays at most 255 before an addition of at most
			// 255, one subtraction is enough; for example low 200 plus 100 gives 300, then 45.
			for (int offset = 0; offset < length; offset += 255) {
				// The count is taken from the distance between length and ar_, not from offset.
				int count = Math.Min(255, length - (int)stream.ar_);
				low += (byte)stream.ToggleDatabase(count);
				if (low > 255) low = (short)(low - 255);
				high += low;
				if (high > 255) high = (short)(high - 255);
			}
			return (short)((high << 8) + low);
		}

		public static byte[] SaveLine(EmulatorContextContextEditor context) { return RebuildAddin(context, Encoding.UTF8); }

		public static byte[] RebuildAddin(EmulatorContextContextEditor context, Encoding encoding) {
			StringBuilder builder = new StringBuilder();
			// Values are appended as decimal text with no separator; for example "abc", serial 513
			// and options 1 and 2 give "abc51312".
			builder.Append(context.aqb);
			builder.Append(context.aqc);
			builder.Append(context.aqe);
			builder.Append(context.aqf);
			byte[] data = encoding.GetBytes(builder.ToString());
			// Only two selector values pick a hash; any other throws InvalidOperationException.
			if ((byte)context.aqa == PaneManagerContextEditor.SaveLine(2957363)) {
				using (MD5 md5 = MD5.Create()) {
					return md5.ComputeHash(data);
				}
			} else if ((byte)context.aqa == PaneManagerContextEditor.SaveLine(2957367)) {
				using (SHA256 sha256 = SHA256.Create()) {
					return sha256.ComputeHash(data);
				}
			} else throw new InvalidOperationException("Provided data has invalid length.");
		}

		public static byte ReplaceComponent(long value, byte firstShift, byte secondShift, byte mask) {
			firstShift = (byte)(firstShift % 64);
			secondShift = (byte)(secondShift % 64);
			// After the mod 64 the & 127 changes nothing. Example with value 0x1234, shifts 4 and
			// 8, mask 0x0F: 0x23 XOR (0x12 | 0x0F) = 0x23 XOR 0x1F = 0x3C; with an odd first shift
			// the second term would use & instead of |.
			if (firstShift % 2 == 0) return (byte)(value >> (firstShift & 127) & 255 ^ (value >> (secondShift & 127) | mask));
			return (byte)(value >> (firstShift & 127) & 255 ^ value >> (secondShift & 127) & mask);
		}

		public static string AttachDrive(string data) {
			if (string.IsNullOrEmpty(data)) throw new ArgumentNullException("data");
			StringBuilder builder = new StringBuilder();
			builder.Append(data.Substring(PaneManagerContextEditor.SaveLine(2957407), PaneManagerContextEditor.SaveLine(2957411)));
			int position = PaneManagerContextEditor.SaveLine(2957415);
			// Each later chunk is preceded by a carriage return (char 13), and the last chunk may
			// be shorter than the others.
			while (position < data.Length) {
				builder.Append((char)13);
				int count = Math.Min(PaneManagerContextEditor.SaveLine(2957423), data.Length - position);
				builder.Append(data.Substring(position, count));
				position += PaneManagerContextEditor.SaveLine(2957427);
			}
			return builder.ToString();
		}

		public static string ToggleDatabase(string data) {
			if (string.IsNullOrEmpty(data)) throw new ArgumentNullException("data");
			if (data.Length != PaneManagerContextEditor.SaveLine(2957431)) throw new ArgumentException("Provided data has invalid length.");
			int[] lineBreaks = new int[PaneManagerContextEditor.SaveLine(2957435)];
			PaneManagerContextEditor.ToggleDatabase(lineBreaks, 2957439);
			for (int index = 0; index < lineBreaks.Length; index += 1) {
				int position = lineBreaks[index];
				// Only the listed positions are checked for a carriage return, but the Replace
				// below removes every carriage return in the text.
				if (data[position] != 13) throw new ArgumentException("Provided data has invalid length.");
			}
			StringBuilder builder = new StringBuilder(data);
			builder.Replace("\r", string.Empty);
			return builder.ToString();
		}
	}
}
