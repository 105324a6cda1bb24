/*
 * Converts between DateTime and the ASN.1 UTCTime text form yyMMddHHmmssZ, always with seconds.
 * Each constructor builds tag, length and ASCII content at once and sets isObjectEncoded; Value
 * and ToString use the stored DateTime.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 UTC Time.
    /// </summary>
    public class Asn1UtcTime : Asn1Object
    {
        private DateTime dateTime;

        internal Asn1UtcTime(DateTime time)
        {
            tag = Asn1Tag.UtcTime;

            // Keeps the time as passed, not the UTC copy, so ToString formats its own clock
            // reading without converting.
            this.dateTime = time;

            // A local time is converted to UTC; other times are formatted as given, then given the suffix Z.
            // Seconds are always present.
            DateTime utcTime = time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time;
            string value = utcTime.ToString("yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "Z";

            byte[] bytes = Encoding.ASCII.GetBytes(value);

            int encodedDataLength = 1 + bytes.Length;

            // The text is always 13 ASCII characters, so the length is the single byte 0x0D and
            // derEncoded is 15 bytes.
            byte[] bytesLength = GetLengthBytes(bytes.Length);

            encodedDataLength += bytesLength.Length;

            derEncoded = new byte[encodedDataLength];

            derEncoded[0] = (byte)tag;

            Array.Copy(bytesLength, 0, derEncoded, 1, bytesLength.Length);

            Array.Copy(bytes, 0, derEncoded, 1 + bytesLength.Length, bytes.Length);

            isObjectEncoded = true;
        }
        internal Asn1UtcTime(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("value");
            }

            this.tag = Asn1Tag.UtcTime;

            string value = Encoding.ASCII.GetString(bytes);

            // Only a trailing Z is removed; text with an offset, without seconds or of another
            // length fails the exact parse.
            if (value.EndsWith("Z"))
            {
                value = value.Substring(0, value.Length - 1);
            }

            // On a failed parse, dateTime becomes DateTime.MinValue; the bytes below are encoded
            // unchanged either way.
            DateTime.TryParseExact(value, "yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out this.dateTime);

            int encodedDataLength = 1 + bytes.Length;

            byte[] bytesLength = GetLengthBytes(bytes.Length);

            encodedDataLength += bytesLength.Length;

            derEncoded = new byte[encodedDataLength];

            derEncoded[0] = (byte)tag;

            Array.Copy(bytesLength, 0, derEncoded, 1, bytesLength.Length);

            Array.Copy(bytes, 0, derEncoded, 1 + bytesLength.Length, bytes.Length);

            isObjectEncoded = true;
        }

        /// <summary>
        /// Gets DateTime value.
        /// </summary>
        public DateTime Value { get { return this.dateTime; } }

        internal override int GetEncodedLength()
        {
            return derEncoded.Length;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return this.dateTime.ToString("yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "Z";
        }
    }
}
