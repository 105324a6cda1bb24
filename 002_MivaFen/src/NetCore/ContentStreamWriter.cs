using System.Globalization;
using System.IO;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Writes PDF syntax (operator text, numbers, colours, the file header) to the file and
    /// content streams. Every number is followed by one space, so callers can append the next
    /// number or operator directly.
    /// </summary>
    internal static class ContentStreamWriter
    {
        /// <summary>
        /// Writes the text one byte per character (Latin-1); PDF syntax is ASCII.
        /// </summary>
        internal static void WriteText(Stream stream, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte)text[i];
            }
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes each number followed by a space.
        /// </summary>
        internal static void WriteNumbers(Stream stream, params double[] values)
        {
            WriteNumbers(stream, values, 0, values.Length);
        }

        internal static void WriteNumbers(Stream stream, double[] values, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                WriteText(stream, FormatNumber(values[i]));
                stream.WriteByte((byte)' ');
            }
        }

        /// <summary>
        /// Writes each integer followed by a space.
        /// </summary>
        internal static void WriteIntegers(Stream stream, params long[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                WriteText(stream, values[i].ToString(CultureInfo.InvariantCulture));
                stream.WriteByte((byte)' ');
            }
        }

        /// <summary>
        /// Writes a colour: the components and the operator for their count (1 gray, 3 RGB,
        /// 4 CMYK); uppercase for stroking, lowercase for filling. Other counts write nothing.
        /// </summary>
        internal static void WriteColor(Stream stream, double[] components, int offset, int count, bool stroke)
        {
            string op;
            switch (count)
            {
                case 1: op = "g"; break;
                case 3: op = "rg"; break;
                case 4: op = "k"; break;
                default: return;
            }
            WriteNumbers(stream, components, offset, count);
            WriteText(stream, (stroke ? op.ToUpperInvariant() : op) + "\n");
        }

        /// <summary>
        /// Writes the file header for the version (e.g. "1.7") followed by a comment line of
        /// bytes above 127, which marks the file as binary.
        /// </summary>
        internal static void WriteFileHeader(Stream stream, string version)
        {
            WriteText(stream, "%PDF-" + version + "\n%\u00E2\u00E3\u00CF\u00D3\n");
        }

        /// <summary>
        /// Formats a number the way PDF reads it: invariant culture, never an exponent, at most
        /// nine decimals, no trailing zeros. NaN and infinities, which PDF cannot hold, become 0.
        /// </summary>
        private static string FormatNumber(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return "0";
            }
            if (value == System.Math.Floor(value) && System.Math.Abs(value) < 1e15)
            {
                return ((long)value).ToString(CultureInfo.InvariantCulture);
            }
            string text = value.ToString("0.#########", CultureInfo.InvariantCulture);
            return text == "-0" ? "0" : text;
        }
    }
}
