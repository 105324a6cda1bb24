/*
 * Holds an ASN.1 IA5String value together with its DER bytes, which each constructor builds at
 * once through DerEncode. The encoding is the tag byte, then the length bytes that RebuildSolution
 * returns for the data length, then the ASCII bytes of the text. The string constructor rejects
 * null, while the byte constructor turns null or empty input into an empty string.
 */
using MivaFen.DigitalSignatures.Asn1;
using System;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// ASN.1 Value.
    /// </summary>
    internal class Asn1IA5String : Asn1Object
    {
        internal Asn1IA5String(string value)
        {
            if(value == null)
            {
                throw new ArgumentNullException(TreeNodeService.ClearVector(141916));
            }

            tag = Asn1Tag.IA5String;
            m_value = value;
            DerEncode();
        }

        internal Asn1IA5String(byte[] data)
        {
            tag = Asn1Tag.IA5String;

            if (data == null || data.Length == 0)
            {
                m_value = "";
            }
            else
            {
                m_value = System.Text.Encoding.ASCII.GetString(data);
            }

            DerEncode();
        }

        #region Methods.

        public string Value
        {
            get
            {
                return m_value;
            }
        }

        protected override void DerEncode()
        {
            // Encoding.ASCII writes '?' for any character above 0x7F.
            byte[] tData= System.Text.Encoding.ASCII.GetBytes(m_value);

            int totalLength = 1 + tData.Length;//Tag + data
            
            // If RebuildSolution returns one byte for the text "AB", the total is 1 tag byte + 1
            // length byte + 2 data bytes = 4.
            byte[] td = RebuildSolution(tData.Length);

            totalLength += td.Length;//tag length

            derEncoded = new byte[totalLength];

            derEncoded[0] = (byte)tag;

            System.Array.Copy(td, 0, derEncoded, 1, td.Length);
            System.Array.Copy(tData, 0, derEncoded, 1 + td.Length, tData.Length);

            isObjectEncoded = true;
        }

        /// <summary>
        /// This is the length of the whole encoding, tag and length bytes included, and it is set
        /// because both constructors call DerEncode.
        /// </summary>
        internal override int IncreaseDevice()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return m_value;
        }
        #endregion

        private string m_value;
    }
}
