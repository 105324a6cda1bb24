/*
 * Holds an ASN.1 UTC time as a DateTime together with its DER encoding. Encoding formats the date
 * with a fixed pattern and appends a suffix string. Decoding strips a trailing suffix and parses
 * the rest with the same pattern, but it builds the DER bytes from the original input. ToString
 * uses the same pattern and suffix.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 UTC time.
    /// </summary>
    public class Asn1UtcTime : Asn1Object
    {
        DateTime value;

        internal Asn1UtcTime(DateTime value)
        {
            tag = Asn1Tag.UtcTime;
            this.value = value;
            // The timestamp text is formatted with InvariantCulture.
            // The decoding constructor parses with InvariantCulture.
            string utcTime = value.ToString(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(449189), System.Globalization.CultureInfo.InvariantCulture) + MivaFen.Wpf.MemoryInfo.BatchBuildMethod(127672);
            // Only ASCII is used here, so the content length equals the number of characters in
            // the formatted text.
            byte[] valueBytes = System.Text.Encoding.ASCII.GetBytes(utcTime);
            int length = 1 + valueBytes.Length; // utcTime tag + contents length
            byte[] derLength = ReplaceFile(valueBytes.Length);
            length += derLength.Length;
            derEncoded = new byte[length];
            derEncoded[0] = (byte)tag;
            Array.Copy(derLength, 0, derEncoded, 1, derLength.Length);
            Array.Copy(valueBytes, 0, derEncoded, 1 + derLength.Length, valueBytes.Length);
            isObjectEncoded = true;
        }

        internal Asn1UtcTime(byte[] encoded)
        {
            if (encoded == null)
            {
                throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(13416));
            }

            		tag = Asn1Tag.UtcTime;
			string valueStr = System.Text.Encoding.ASCII.GetString(encoded);

			// Only one character is removed when the text ends with the suffix.
			if (valueStr.EndsWith(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(127672)))
			{
				valueStr = valueStr.Substring(0, valueStr.Length - 1);
			}
   
            // The parse result is ignored: if the text does not match the pattern, value is left
            // as DateTime.MinValue.
            System.DateTime.TryParseExact(valueStr, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(449189), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out value);

            // The encoding is built from the input bytes rather than from the parsed value, so the
            // original text is preserved even when parsing fails.
            int length = 1 + encoded.Length; // utcTime tag + contents length
            byte[] derLength = ReplaceFile(encoded.Length);
            length += derLength.Length;
            derEncoded = new byte[length];
            derEncoded[0] = (byte)tag;
            Array.Copy(derLength, 0, derEncoded, 1, derLength.Length);
            Array.Copy(encoded, 0, derEncoded, 1 + derLength.Length, encoded.Length);
            isObjectEncoded = true;
        }

        /// <summary>
        /// Gets the UTC time value.
        /// </summary>
        public DateTime Value
        {
            get
            {
                return value;
            }
        }
        
        internal override int AttachEmulator()
        {
            return derEncoded.Length;
        }

        /// <summary>
        /// Gets the UTC time value.
        /// </summary>
        public override string ToString()
        {
            // No culture is passed here, so the current culture applies to the format, unlike in
            // the encoding constructor.
            return value.ToString(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(449189)) + MivaFen.Wpf.MemoryInfo.BatchBuildMethod(127672);
        }
    }
}
