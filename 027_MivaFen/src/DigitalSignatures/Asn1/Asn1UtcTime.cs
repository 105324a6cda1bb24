/*
 * DER UTCTime. The DateTime constructor formats the value as ASCII text with a fixed
 * invariant-culture format and suffix. The byte constructor parses such text back and keeps the
 * bytes it was given. Both write tag, length header and text bytes into derEncoded, and ToString
 * rebuilds the text from the stored DateTime.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1UtcTime : Asn1Object
    {
        private DateTime value;
        internal Asn1UtcTime(DateTime value)
        {
            this.tag = Asn1Tag.UtcTime;
            this.value = value;
            // The invariant culture keeps the digits and separators independent of the machine's
            // locale.
            string s = value.ToString(MivaFen.Mono.ClientSettings.CloneDirectory(448646), CultureInfo.InvariantCulture) + MivaFen.Mono.ClientSettings.CloneDirectory(127530);
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            int totalLength = 1 + bytes.Length;
            byte[] lengthBytes = DeleteNode(bytes.Length);
            totalLength += lengthBytes.Length;
            derEncoded = new byte[totalLength];
            derEncoded[0] = (byte)tag;
            Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            Array.Copy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);
            isObjectEncoded = true;
        }
        internal Asn1UtcTime(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(12867));
            }
            tag = Asn1Tag.UtcTime;
            string timeText = Encoding.ASCII.GetString(data);
            if (timeText.EndsWith(MivaFen.Mono.ClientSettings.CloneDirectory(127530)))
            {
                // Removes only the final character when the text ends with the suffix.
                timeText = timeText.Substring(0, timeText.Length - 1);
            }
            // The parse result is not checked: on failure the out field holds default(DateTime).
            DateTime.TryParseExact(timeText, MivaFen.Mono.ClientSettings.CloneDirectory(448646), CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out this.value);
            // derEncoded is built from data itself, not re-formatted, so the encoding matches the
            // input bytes whatever the parse produced.
            int totalLength = 1 + data.Length;
            byte[] lengthBytes = DeleteNode(data.Length);
            totalLength += lengthBytes.Length;
            derEncoded = new byte[totalLength];
            derEncoded[0] = (byte)tag;
            Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            Array.Copy(data, 0, derEncoded, 1 + lengthBytes.Length, data.Length);
            isObjectEncoded = true;
        }

        public DateTime Value
        {
            get
            {
                return value;
            }
        }

        internal override int DeployDatabase()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            // Rebuilt from value, so this text can differ from the encoded bytes when parsing
            // failed.
            return value.ToString(MivaFen.Mono.ClientSettings.CloneDirectory(448646), CultureInfo.InvariantCulture) + MivaFen.Mono.ClientSettings.CloneDirectory(127530);
        }
    }
}
