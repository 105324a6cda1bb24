using System;
using System.Globalization;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 universal time and date object
    /// </summary>
    public class Asn1UtcTime : Asn1Object
    {
        private readonly DateTime value;

        internal Asn1UtcTime(DateTime content)
        {
            tag = Asn1Tag.UtcTime;

            value = content;

            // The year is cut to two digits and Z is appended; a local DateTime is converted to
            // UTC first, and the Gregorian calendar of the invariant culture is used.
            DateTime utc = content.Kind == DateTimeKind.Local ? content.ToUniversalTime() : content;
            string s = utc.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture) + 'Z';

            byte[] encodedValue = Encoding.ASCII.GetBytes(s);

            int length = 1 + encodedValue.Length; // 1 tag + encoded date

            byte[] encodedLength = EncodeLength(encodedValue.Length);

            length += encodedLength.Length; // + encoded content length

            derEncoded = new byte[length];

            derEncoded[0] = (byte)tag;
            Array.Copy(encodedLength, 0, derEncoded, 1, encodedLength.Length);
            Array.Copy(encodedValue, 0, derEncoded, 1 + encodedLength.Length, encodedValue.Length);

            isObjectEncoded = true;
        }

        /// <summary>
        /// The original bytes are kept as the encoded content, so the output is unchanged even when
        /// the text does not parse.
        /// </summary>
        internal Asn1UtcTime(byte[] content)
        {
            if (content == null) { throw new ArgumentNullException("content"); }

            tag = Asn1Tag.UtcTime;

            string s = Encoding.ASCII.GetString(content);

            // Only a trailing Z is removed; any other zone suffix or seconds missing from the
            // string makes the parse fail.
            if (s.EndsWith("Z"))
            {
                s = s.Substring(0, s.Length - 1);
            }

            // When the parse fails, value is left as DateTime.MinValue and no exception is thrown,
            // so callers cannot detect bad input from Value alone.
            DateTime.TryParseExact(s, "yyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value);

            int length = 1 + content.Length; // 1 tag + content

            byte[] encodedLength = EncodeLength(content.Length);

            length += encodedLength.Length; // + encoded content length

            derEncoded = new byte[length];

            derEncoded[0] = (byte)tag;
            Array.Copy(encodedLength, 0, derEncoded, 1, encodedLength.Length);
            Array.Copy(content, 0, derEncoded, 1 + encodedLength.Length, content.Length);

            isObjectEncoded = true;
        }

        public DateTime Value
        {
            get { return value; }
        }

        internal override int GetDerEncodedLength()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            // For example, 5 March 2024 at 14:30:00 gives "240305143000Z".
            return value.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture) + 'Z';
        }
    }
}
