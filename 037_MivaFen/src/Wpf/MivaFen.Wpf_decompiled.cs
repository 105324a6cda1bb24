/*
 * Helpers for a byte-oriented document format. MethodSet is a per-item record holding a stream,
 * security handler, formatter and a growable offset table. DialogToken reads bit fields
 * most-significant-bit first and can move on to a second queued stream when the first runs out.
 * QueueInfo converts between text, byte-order-marked bytes, hex, decimal numbers and date strings
 * with UTC offsets; BuilderScope supplies the local offset those dates use. TextFileResolver and
 * XmlFileContext read big- and little-endian integers. ProcessConverter holds byte search, name
 * escaping, fill and random helpers, and WindowEventArgs is a base class whose byte transform
 * returns null unless overridden.
 */
using System;
using System.Windows;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Record whose id, stream and enabled flag are fixed at construction, while formatter,
    /// security handler, offset table and position can be set later through the properties.
    /// </summary>
    internal class MethodSet
    {
        private MivaFen.Standards.PdfStandardFormatter formatter;
        private int id;
        private System.IO.Stream stream;
        private MivaFen.Core.Security.PdfSecurityHandler securityHandler;
        /// <summary>
        /// Null until assigned through SelectGroup or created by OpenAspect, because the
        /// constructor does not allocate it.
        /// </summary>
        private long[] offsets;
        private long position;
        private bool enabled;
        internal MethodSet(int id, System.IO.Stream stream, MivaFen.Core.Security.PdfSecurityHandler securityHandler, bool enabled)
        {
            this.id = id;
            this.stream = stream;
            this.enabled = enabled;
            this.securityHandler = securityHandler;
        }
        internal MivaFen.Standards.PdfStandardFormatter HideActivity
        {
            get
            {
                return formatter;
            }
            set
            {
                formatter = value;
            }
        }
        internal int BatchBuildForm
        {
            get
            {
                return id;
            }
        }
        internal System.IO.Stream Build
        {
            get
            {
                return stream;
            }
        }
        internal MivaFen.Core.Security.PdfSecurityHandler ExitView
        {
            get
            {
                return securityHandler;
            }
            set
            {
                securityHandler = value;
            }
        }
        internal long[] SelectGroup
        {
            get
            {
                return offsets;
            }
            set
            {
                offsets = value;
            }
        }
        internal long ToggleStore
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
        internal bool OrderTreeNode
        {
            get
            {
                return enabled;
            }
        }
        /// <summary>
        /// Array.Resize keeps existing entries and zero-fills new ones, and creates the array if
        /// offsets is still null. For example, maxIndex 9 gives length 10, so index 9 is valid. A
        /// smaller maxIndex drops the trailing entries, and the cast to int truncates very large
        /// values.
        /// </summary>
        internal void OpenAspect(long maxIndex)
        {
            System.Array.Resize(ref offsets, (int)(maxIndex + 1L));
        }
    }
    internal class DialogToken : MivaFen.Core.BitStreamReader
    {
        /// <summary>
        /// Queued follow-on source. The reader switches to it when the current stream reports end
        /// of data, and clears it, so only one switch happens per queued stream.
        /// </summary>
        private System.IO.Stream nextStream;
        /// <summary>
        /// Number of unread low-order bits still held in currentByte. After a refill it is 8 minus
        /// the bits just taken.
        /// </summary>
        private int bitsLeft;
        private int currentByte;
        internal DialogToken()
        {

        }
        public DialogToken(System.IO.Stream source)
            : base(source)
        {
        }
        /// <summary>
        /// The first source becomes the base stream. Any later call only queues the source as
        /// nextStream, replacing a stream queued earlier.
        /// </summary>
        internal override void ExtractIcon(System.IO.Stream source)
        {
            if (base.stream == null)
            {
                base.stream = source;
                nextStream = null;
                return;
            }
            nextStream = source;
        }
        /// <summary>
        /// Returns bitCount bits as an int, most significant first, or -1 when too few bits remain
        /// and no next stream is queued. For example, with currentByte 0xB4 (10110100) and bitsLeft
        /// 5, ReadBits(3) sets bitsLeft to 2 and returns (0xB4 &gt;&gt; 2) &amp; 7 = 5.
        /// </summary>
        public override int ReadBits(int bitCount)
        {
            int result;
            if (bitCount <= bitsLeft)
            {
                bitsLeft -= bitCount;
                result = currentByte >> bitsLeft & (1 << bitCount) - 1;
            }
            else
            {
                // Counts the bits left in the current stream plus the buffered ones. This uses
                // Length and Position, so the stream must support both. When a next stream is
                // queued, the read goes ahead even if this count is short.
                long available = (base.stream.Length - base.stream.Position) * 8L + bitsLeft;
                if (bitCount > available && nextStream == null)
                {
                    result = -1;
                }
                else
                {
                    // The leftover low bits of the buffered byte become the high part of the
                    // result before whole bytes are appended.
                    result = currentByte & (1 << bitsLeft) - 1;
                    bitCount -= bitsLeft;
                    bitsLeft = 0;
                    // Loops only while more than 8 bits are still needed. An exact final 8 is read
                    // by the branch below, which then leaves bitsLeft at 0, so ReadBits(8) with
                    // nothing buffered returns one whole byte.
                    for (; bitCount > 8; bitCount -= 8)
                    {
                        int value = base.stream.ReadByte();
                        // End of the current stream: continue from the queued stream and drop the
                        // reference to it.
                        if (value == -1)
                        {
                            base.stream = nextStream;
                            nextStream = null;
                            value = base.stream.ReadByte();
                        }
                        result = (result << 8 | (byte)value);
                    }
                    if (bitCount > 0)
                    {
                        currentByte = base.stream.ReadByte();
                        if (currentByte == -1)
                        {
                            base.stream = nextStream;
                            nextStream = null;
                            currentByte = base.stream.ReadByte();
                        }
                        // Keeps the unused low bits of the freshly read byte for the next call.
                        bitsLeft = 8 - bitCount;
                        result = (result << bitCount | currentByte >> bitsLeft);
                    }
                }
            }
            return result;
        }
    }
    internal class QueueInfo
    {
        /// <summary>
        /// Lookup table indexed by a 4-bit value from 0 to 15. Each entry is cast to a byte when
        /// written.
        /// </summary>
        private static readonly string digits = AssemblyDesigner.ViewDomain(450910);
        /// <summary>
        /// Writes the low 16 bits of value as four table characters, high nibble first. For
        /// example, 0x1A2F uses table entries 1, 10, 2 and 15.
        /// </summary>
        internal static void ViewDomain(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)QueueInfo.digits[value >> 12 & 15];
            buffer[offset + 1] = (byte)QueueInfo.digits[value >> 8 & 15];
            buffer[offset + 2] = (byte)QueueInfo.digits[value >> 4 & 15];
            buffer[offset + 3] = (byte)QueueInfo.digits[value & 15];
        }
        /// <summary>
        /// Copies UTF-32 bytes into ints, so each int holds one code point and a surrogate pair
        /// becomes a single value. Buffer.BlockCopy uses machine byte order, which matches
        /// little-endian UTF-32 on little-endian hardware. An empty string yields an empty array.
        /// </summary>
        internal static int[] SearchTextFile(string text)
        {
            byte[] bytes = System.Text.Encoding.UTF32.GetBytes(text);
            int[] codePoints = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, codePoints, 0, bytes.Length);
            return codePoints;
        }
        /// <summary>
        /// Returns null for null text. When PdfEncoding.DisposeSelection accepts the text, the
        /// output is the bytes FE FF followed by UTF-16 big-endian, with length 2 * Length + 2. For
        /// example, "Ab" becomes FE FF 00 41 00 62. Any other text goes to
        /// PackageLoader.ShowDomain.DetachDomain.
        /// </summary>
        internal static byte[] ExtractIcon(string text)
        {
            byte[] data = null;
            if (text != null)
            {
                if (MivaFen.Core.Encodings.PdfEncoding.DisposeSelection(text))
                {
                    data = new byte[text.Length * 2 + 2];
                    data[0] = 254;
                    data[1] = 255;
                    System.Text.Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, data, 2);
                }
                else
                {
                    data = PackageLoader.ShowDomain.DetachDomain(text);
                }
            }
            return data;
        }
        /// <summary>
        /// Chooses a decoder from a leading byte-order mark. EF BB BF selects UTF-8, and the mark
        /// bytes are passed to the decoder along with the text. FE FF selects big-endian UTF-16 and
        /// FF FE selects little-endian, both with the two mark bytes skipped. Any other data, or a
        /// range running past the array, goes to ExitLine. Null data or count &lt;= 0 returns an
        /// empty string.
        /// </summary>
        internal static string AddDatabase(byte[] data, int offset, int count)
        {
            if (data != null && count > 0)
            {
                if (offset + count <= data.Length)
                {
                    if (offset + 2 < data.Length && data[offset] == 239 && data[offset + 1] == 187 && data[offset + 2] == 191)
                    {
                        return System.Text.Encoding.UTF8.GetString(data, offset, count);
                    }
                    if (offset + 1 < data.Length)
                    {
                        if (data[offset] == 254 && data[offset + 1] == 255)
                        {
                            return System.Text.Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
                        }
                        if (data[offset] == 255 && data[offset + 1] == 254)
                        {
                            return System.Text.Encoding.Unicode.GetString(data, offset + 2, count - 2);
                        }
                    }
                    return PackageLoader.ShowDomain.ExitLine(data, offset, count);
                }
                return PackageLoader.ShowDomain.ExitLine(data, offset, count);
            }
            return "";
        }
        /// <summary>
        /// Null data returns a fixed lookup string instead of the wrapped hex form.
        /// </summary>
        internal static string ChangeGroup(byte[] data)
        {
            if (data == null)
            {
                return AssemblyDesigner.ViewDomain(450829);
            }
            return ChangeGroup(data, 0, data.Length);
        }
        /// <summary>
        /// Places the per-byte formatted output between two fixed lookup strings.
        /// </summary>
        internal static string ChangeGroup(byte[] data, int offset, int count)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(AssemblyDesigner.ViewDomain(25685));
            CloneXmlFile(data, offset, count, builder);
            builder.Append(AssemblyDesigner.ViewDomain(25688));
            return builder.ToString();
        }
        /// <summary>
        /// Clamps offset and count to the array, so an overlong range writes only what exists. For
        /// example, length 4, offset 3 and count 5 become offset 3 and count 1. Each byte is
        /// formatted with the invariant culture, and null data appends nothing.
        /// </summary>
        internal static void CloneXmlFile(byte[] data, int offset, int count, System.Text.StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                count = Math.Min(count, data.Length - offset);
                for (int i = offset; i < offset + count; i++)
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(73269), new object[]
					{
						data[i]
					});
                }
            }
        }
        internal static double HideActivity(byte[] data)
        {
            return HideActivity(data, 0, data.Length);
        }
        /// <summary>
        /// Parses ASCII decimal text right to left. Each digit adds digit * scale and then scale
        /// grows tenfold, and a '.' divides the sum so far by scale to make it the fraction. For
        /// example, "12.5": '5' gives 5, '.' gives 0.5, '2' gives 2.5 and '1' gives 12.5.
        /// Whitespace, the listed punctuation and every other non-digit byte are skipped, and an
        /// empty range gives 0.
        /// </summary>
        internal static double HideActivity(byte[] data, int offset, int count)
        {
            double value = 0.0;
            double scale = 1.0;
            bool signSeen = false;
            for (int i = offset + count - 1; i >= offset; i--)
            {
                switch (data[i])
                {
                    case 10:
                    case 13:
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 44:
                    case 47:
                        continue;
                    // A '+' marks the sign as seen, so a '-' further left no longer negates the
                    // value.
                    case 43:
                        signSeen = true;
                        continue;
                    // Only the rightmost sign character takes effect, because signSeen blocks any
                    // later negation.
                    case 45:
                        if (!signSeen)
                        {
                            value = -value;
                        }
                        signSeen = true;
                        continue;
                    case 46:
                        value /= scale;
                        scale = 1.0;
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
                        break;
                    default:
                        continue;
                }
                value += (double)(data[i] - 48) * scale;
                scale *= 10.0;
            }
            return value;
        }
        /// <summary>
        /// Writes value as ASCII decimal with up to 8 fractional digits and no trailing zeros, and
        /// returns the offset just past the text. Values above 1e9 are clamped. Magnitudes below
        /// 1e-8 write "0".
        /// </summary>
        internal static int BatchBuildForm(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[0] = 48;
            scratch[1] = 32;
            if (value > 1000000000.0)
            {
                value = 1000000000.0;
            }
            long digits = (long)(value * 1000000000.0);
            if (digits < 0L)
            {
                digits = -digits;
            }
            // Scaling by 1e9 and then dividing by 10 leaves the magnitude in units of 1e-8. For
            // example, 2.5 becomes 250000000.
            digits /= 10L;
            if (digits == 0L)
            {
                buffer[offset++] = 48;
            }
            else
            {
                // Builds the text backwards from the end of scratch, so scratch must be long
                // enough for every digit plus the point and sign.
                int position = scratch.Length - 1;
                int end = 0;
                for (int i = 0; i < 8; i++)
                {
                    byte digit = (byte)(digits % 10L);
                    digits /= 10L;
                    scratch[position] = (byte)(digit + 48);
                    // Records the lowest nonzero fractional digit as the end of the copy, which
                    // drops trailing zeros. For 2.5, only the 5 is nonzero, so the text ends
                    // there.
                    if (digit != 0 && end == 0)
                    {
                        end = position;
                    }
                    position--;
                }
                // With no nonzero fraction, the point is omitted and the end moves to the last
                // integer digit.
                if (end != 0)
                {
                    scratch[position] = 46;
                    position--;
                }
                else
                {
                    end = position;
                }
                while (true)
                {
                    byte digit = (byte)(digits % 10L);
                    digits /= 10L;
                    scratch[position] = (byte)(digit + 48);
                    if (digits == 0L)
                    {
                        // The sign comes from the original value, because digits was made
                        // non-negative earlier.
                        if (!(value < 0.0))
                        {
                            break;
                        }
                        position--;
                        scratch[position] = 45;
                        break;
                    }
                    else
                    {
                        position--;
                    }
                }
                // Copies the span from the leftmost written character to end inclusive. For 2.5
                // that is the three bytes "2.5".
                Array.Copy(scratch, position, buffer, offset, end - position + 1);
                offset = offset + end - position + 1;
            }
            return offset;
        }
        /// <summary>
        /// MinValue is replaced by the current time. The date text uses the invariant culture and
        /// is followed by a sign string, hours, a separator and minutes taken from the local UTC
        /// offset. Hours and minutes are made non-negative because the sign is written separately.
        /// For example, an offset of -05:30 gives Hours -5 and Minutes -30, which are written as 5
        /// and 30 after the negative sign string.
        /// </summary>
        internal static string Build(System.DateTime date)
        {
            if (date == System.DateTime.MinValue)
            {
                date = System.DateTime.Now;
            }
            string text = date.ToString(AssemblyDesigner.ViewDomain(450834), System.Globalization.CultureInfo.InvariantCulture);
            System.TimeSpan offset = BuilderScope.OrderMemory(date);
            string sign = (offset.Ticks < 0L) ? AssemblyDesigner.ViewDomain(34083) : AssemblyDesigner.ViewDomain(24914);
            int hours = (offset.Hours < 0) ? (-offset.Hours) : offset.Hours;
            int minutes = (offset.Minutes < 0) ? (-offset.Minutes) : offset.Minutes;
            text = string.Concat(new string[]
			{
				text, 
				sign, 
				hours.ToString(AssemblyDesigner.ViewDomain(34191), System.Globalization.CultureInfo.InvariantCulture), 
				AssemblyDesigner.ViewDomain(450873), 
				minutes.ToString(AssemblyDesigner.ViewDomain(34191), System.Globalization.CultureInfo.InvariantCulture)
			});
            return text;
        }
        /// <summary>
        /// Same layout as Build, but with a fixed prefix, the current culture for the date text,
        /// and a separator after both the hours and the minutes.
        /// </summary>
        internal static string ExitView(System.DateTime date)
        {
            if (date == System.DateTime.MinValue)
            {
                date = System.DateTime.Now;
            }
            string text = AssemblyDesigner.ViewDomain(450876) + date.ToString(AssemblyDesigner.ViewDomain(450881));
            System.TimeSpan offset = BuilderScope.OrderMemory(date);
            string sign = (offset.Ticks < 0L) ? AssemblyDesigner.ViewDomain(34083) : AssemblyDesigner.ViewDomain(24914);
            int hours = (offset.Hours < 0) ? (-offset.Hours) : offset.Hours;
            int minutes = (offset.Minutes < 0) ? (-offset.Minutes) : offset.Minutes;
            text = string.Concat(new string[]
			{
				text, 
				sign, 
				hours.ToString(AssemblyDesigner.ViewDomain(34191), System.Globalization.CultureInfo.InvariantCulture), 
				AssemblyDesigner.ViewDomain(89109), 
				minutes.ToString(AssemblyDesigner.ViewDomain(34191), System.Globalization.CultureInfo.InvariantCulture), 
				AssemblyDesigner.ViewDomain(89109)
			});
            return text;
        }
        /// <summary>
        /// Reverses ExitView. It removes two leading characters when the text starts with the same
        /// prefix, splits off the zone at the first '+', '-' or 'Z', parses the date with the same
        /// format, and subtracts the zone to reach UTC. ToLocalTime then treats the resulting
        /// Unspecified value as UTC. Null or empty text returns MinValue.
        /// </summary>
        internal static System.DateTime SelectGroup(string text)
        {
            System.DateTime result = System.DateTime.MinValue;
            if (text != "")
            {
                if (text != null)
                {
                    if (text.StartsWith(AssemblyDesigner.ViewDomain(450876)))
                    {
                        text = text.Substring(2);
                    }
                    int zoneIndex = text.IndexOfAny(new char[]
					{
						'+',
						'-',
						'Z'
					});
                    string zone = "";
                    if (zoneIndex != -1)
                    {
                        zone = text.Substring(zoneIndex);
                        text = text.Substring(0, zoneIndex);
                    }
                    int sign = 1;
                    // A zone starting with the negative sign string ExitView writes gives sign -1.
                    // The separator ExitView writes is removed, leaving four digits such as "0530"
                    // for hours 05 and minutes 30. A missing zone, or one starting with the
                    // checked lookup string, falls back to a fixed zone string.
                    if (zone.Length > 0 && !zone.StartsWith(AssemblyDesigner.ViewDomain(127672)))
                    {
                        if (zone.StartsWith(AssemblyDesigner.ViewDomain(34083)))
                        {
                            sign = -1;
                        }
                        zone = zone.Substring(1);
                        zone = zone.Replace(AssemblyDesigner.ViewDomain(89109), "");
                    }
                    else
                    {
                        zone = AssemblyDesigner.ViewDomain(34196);
                    }
                    // Any parse failure is swallowed. If only the zone digits fail to parse, the
                    // result keeps the parsed date without the offset adjustment.
                    try
                    {
                        result = System.DateTime.ParseExact(text, AssemblyDesigner.ViewDomain(450881), null);
                        int hours = sign * int.Parse(zone.Substring(0, 2));
                        int minutes = sign * int.Parse(zone.Substring(2, 2));
                        result = result.AddHours((double)(-hours));
                        result = result.AddMinutes((double)(-minutes));
                        result = result.ToLocalTime();
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }
    }
    internal class BuilderScope
    {
        /// <summary>
        /// The offset comes from the local zone rules for that specific date, so daylight saving at
        /// that date is included.
        /// </summary>
        internal static System.TimeSpan OrderMemory(System.DateTime date)
        {
            return System.TimeZone.CurrentTimeZone.GetUtcOffset(date);
        }
    }
    /// <summary>
    /// Big-endian readers over the base stream, using a reusable 8-byte buffer.
    /// </summary>
    internal class TextFileResolver : GroupLoader
    {
        private byte[] buffer;
        internal TextFileResolver(System.IO.Stream stream)
            : base(stream)
        {
            this.buffer = new byte[8];
        }
        internal override short SearchTextFile()
        {
            optionsCollection.Read(buffer, 0, 2);
            // The first byte is the high byte. For example, 01 02 gives 258, and FF FE cast to
            // short gives -2.
            return (short)((int)buffer[1] + (int)buffer[0] * 256);
        }
        internal override ushort ExtractIcon()
        {
            optionsCollection.Read(buffer, 0, 2);
            return (ushort)((int)buffer[1] + (int)buffer[0] * 256);
        }
        internal override int AddDatabase()
        {
            optionsCollection.Read(buffer, 0, 4);
            // The multiplications wrap in unchecked int arithmetic, which yields the
            // two's-complement value. For example, FF FF FF FE gives -2, and ChangeGroup
            // reinterprets the same bits as 4294967294.
            return (int)buffer[3] + (int)buffer[2] * 256 + (int)buffer[1] * 256 * 256 + (int)buffer[0] * 256 * 256 * 256;
        }
        internal override uint ChangeGroup()
        {
            optionsCollection.Read(buffer, 0, 4);
            return (uint)((int)buffer[3] + (int)buffer[2] * 256 + (int)buffer[1] * 256 * 256 + (int)buffer[0] * 256 * 256 * 256);
        }
    }
    /// <summary>
    /// Little-endian counterpart of TextFileResolver with the byte order reversed.
    /// </summary>
    internal class XmlFileContext : GroupLoader
    {
        private byte[] buffer;
        internal XmlFileContext(System.IO.Stream stream)
            : base(stream)
        {
            this.buffer = new byte[8];
        }
        internal override short SearchTextFile()
        {
            optionsCollection.Read(buffer, 0, 2);
            // The first byte is the low byte, so 01 02 gives 513.
            return (short)((int)buffer[0] + (int)buffer[1] * 256);
        }
        internal override ushort ExtractIcon()
        {
            optionsCollection.Read(buffer, 0, 2);
            return (ushort)((int)buffer[0] + (int)buffer[1] * 256);
        }
        internal override int AddDatabase()
        {
            optionsCollection.Read(buffer, 0, 4);
            return (int)buffer[0] + (int)buffer[1] * 256 + (int)buffer[2] * 256 * 256 + (int)buffer[3] * 256 * 256 * 256;
        }
        internal override uint ChangeGroup()
        {
            optionsCollection.Read(buffer, 0, 4);
            return (uint)((int)buffer[0] + (int)buffer[1] * 256 + (int)buffer[2] * 256 * 256 + (int)buffer[3] * 256 * 256 * 256);
        }
    }
    internal class ProcessConverter
    {
        private ProcessConverter()
        {
        }
        /// <summary>
        /// Character table for Build, which picks indices 0 to 61, so the table needs at least 62
        /// entries.
        /// </summary>
        private static string characters = AssemblyDesigner.ViewDomain(487389);
        /// <summary>
        /// Finds the first occurrence of pattern at or after start and returns its index, or -1.
        /// Bytes are compared from the right end of the pattern. The skip table holds each pattern
        /// byte's distance from the pattern's end and 0 for bytes absent from it. For example, with
        /// pattern "abc" and data "xxabc", the first mismatch at 'a' shifts by 2 - 3 + 1 + 2 = 2,
        /// and the next comparison matches at index 2.
        /// </summary>
        internal static int ViewDomain(byte[] data, int start, byte[] pattern)
        {
            int i = 0;
            byte[] skip = new byte[256];
            for (i = 0; i < pattern.Length; i++)
            {
                skip[(int)pattern[i]] = (byte)(pattern.Length - i - 1);
            }
            i = start;
            while (i <= data.Length - pattern.Length)
            {
                int j;
                for (j = pattern.Length - 1; j >= 0 && pattern[j] == data[i + j]; j--)
                {
                }
                if (j < 0)
                {
                    return i;
                }
                // The shift is never less than 1, so the loop always advances.
                i += Math.Max((int)skip[(int)data[i + j]] - pattern.Length + 1 + j, 1);
            }
            return -1;
        }
        /// <summary>
        /// Returns true when all count bytes match, and also when count is 0.
        /// </summary>
        internal static bool SearchTextFile(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            bool result = true;
            for (int i = 0; i < count; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
        internal static bool ExtractIcon(int value)
        {
            // Byte values 0, 9, 10, 12, 13 and 32, meaning NUL, tab, line feed, form feed,
            // carriage return and space.
            return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
        }
        internal static bool AddDatabase(int value)
        {
            // The bracket pairs (), <>, [] and {}, plus '/'.
            return value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47;
        }
        internal static string ChangeGroup(string name)
        {
            return ProcessConverter.ChangeGroup(name, false);
        }
        /// <summary>
        /// Encodes name as UTF-8. Delimiter, whitespace, non-ASCII, '#' (35) and '%' (37) bytes are
        /// written through a format string, and every other byte is appended as a char. With
        /// skipFirst, the output starts with a fixed lookup string in place of the first byte.
        /// </summary>
        internal static string ChangeGroup(string name, bool skipFirst)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(skipFirst ? AssemblyDesigner.ViewDomain(202) : "");
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
            for (int i = skipFirst ? 1 : 0; i < bytes.Length; i++)
            {
                if (ProcessConverter.AddDatabase((int)bytes[i]) || ProcessConverter.ExtractIcon((int)bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(487374), new object[]
					{
						bytes[i]
					});
                }
                else
                {
                    builder.Append((char)bytes[i]);
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// Replaces each '#' followed by two hex digits with the char of that value, and leaves a
        /// '#' alone when the digits don't parse. Each escape becomes one char, so multi-byte UTF-8
        /// sequences come back as separate chars. Null returns an empty string.
        /// </summary>
        internal static string CloneXmlFile(string name)
        {
            if (name == null)
            {
                return "";
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#' && i + 2 < name.Length)
                {
                    int value;
                    if (int.TryParse(name.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        builder.Append((char)value);
                        i += 2;
                    }
                    else
                    {
                        builder.Append(name[i]);
                    }
                }
                else
                {
                    builder.Append(name[i]);
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// Fills the first 32 bytes directly, then doubles the filled prefix by copying it forward.
        /// blockSize always equals position, so each copy reads only bytes already filled. For
        /// example, a 100-byte buffer gets 32 bytes written, then 32 copied, then 36 copied.
        /// </summary>
        internal static void HideActivity(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int position = 0;
            int limit = Math.Min(blockSize, buffer.Length);
            while (position < limit)
            {
                buffer[position++] = value;
            }
            limit = buffer.Length;
            while (position < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, limit - position));
                position += blockSize;
                blockSize *= 2;
            }
        }
        /// <summary>
        /// Bytes come from the cryptographic random generator. A count of 0 gives an empty array.
        /// </summary>
        internal static byte[] BatchBuildForm(int count)
        {
            byte[] bytes = new byte[count];
            using (System.Security.Cryptography.RNGCryptoServiceProvider generator = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }
        /// <summary>
        /// Unlike BatchBuildForm, this uses System.Random seeded from memory use, clock ticks and
        /// tick count truncated to int, so the output is fixed by that seed.
        /// </summary>
        internal static string Build(int length)
        {
            long totalMemory = System.GC.GetTotalMemory(false);
            System.DateTime now = System.DateTime.Now;
            System.Random random = new System.Random((int)(totalMemory + now.Ticks + (long)System.Environment.TickCount));
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < length; i++)
            {
                builder.Append(ProcessConverter.characters[random.Next(62)]);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Drops the first character and matches the rest against the enum names. For example,
        /// "?Red" checks "Red". IsDefined is case-sensitive, so the ignoreCase flag on Parse never
        /// widens which names pass. Names of length 0 or 1, or unknown names, return defaultValue.
        /// </summary>
        internal static TEnum ExitView<TEnum>(string name, TEnum defaultValue)
        {
            TEnum result = defaultValue;
            if (name.Length > 1)
            {
                name = name.Substring(1);
                if (System.Enum.IsDefined(typeof(TEnum), name))
                {
                    result = (TEnum)((object)System.Enum.Parse(typeof(TEnum), name, true));
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Base for byte transforms. The whole-array overload forwards to the virtual range overload,
    /// which returns null unless a subclass overrides it.
    /// </summary>
    internal abstract class WindowEventArgs
    {
        protected WindowEventArgs()
        {
        }
        internal byte[] ReplaceProcess(byte[] data)
        {
            return ReplaceProcess(data, 0, data.Length);
        }
        internal virtual byte[] ReplaceProcess(byte[] data, int offset, int count)
        {
            return null;
        }
    }
}
