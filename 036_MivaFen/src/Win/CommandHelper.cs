using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

#if !PORTABLE && !Windows_Store && !Windows_Phone
namespace MivaFen.Win
#else
namespace MivaFen
#endif
{
    /// <summary>
    /// ASN.1 BER/DER IA5String type implementation.
    /// </summary>
    internal class CommandHelper : Asn1Object
    {
        string value;


        /// <summary>
        /// Initializes a new instance of the <see cref="CommandHelper"/> class.
        /// </summary>
        /// <param name="value">IA5String type value.</param>
        /// <exception cref="ArgumentNullException">Thrown when value is null.</exception>
        internal CommandHelper(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(ProcessAttribute.JoinLine(482461));
            }

            tag = Asn1Tag.IA5String;
            this.value = value;
            DerEncode();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandHelper"/> class.
        /// </summary>
        /// <param name="value">Encoded IA5String type value.</param>
        internal CommandHelper(byte[] value)
        {
            tag = Asn1Tag.IA5String;

            //handle possibility of zero length string
            if (value == null || value.Length == 0)
            {
                this.value = "";
            }
            else
            {
                this.value = Encoding.ASCII.GetString(value);
            }

            DerEncode();
        }

        /// <summary>
        /// Gets the IA5String type value.
        /// </summary>
        public string IncreaseStream
        {
            get { return value; }
        }


        /// <inheritdoc/>
        protected override void DerEncode()
        {
            //Get IA5String type value as a byte array.
            //Use ASCII encoding.
            byte[] contentBuffer = Encoding.ASCII.GetBytes(value);

            //calculate content length = Tag(1 byte) + Length(set later) + length of value in bytes.
            int totalLength = 1 + contentBuffer.Length;

            byte[] encodedLengthBytes = ReplaceMenuItem(contentBuffer.Length);
            totalLength += encodedLengthBytes.Length;

            //copy bytes to DER encoded IA5String type array
            this.derEncoded = new byte[totalLength];
            this.derEncoded[0] = (byte)tag;
            Array.Copy(encodedLengthBytes, 0, this.derEncoded, 1, encodedLengthBytes.Length);
            Array.Copy(contentBuffer, 0, this.derEncoded, (1 +encodedLengthBytes.Length) , contentBuffer.Length);

            isObjectEncoded = true;
        }

         /// <inheritdoc/>
        internal override int CloneStore()
        {
            return derEncoded.Length;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return value;
        }
    }
}
