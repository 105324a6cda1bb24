namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents information about signature when requested.
    /// </summary>
    public class PdfComputeSignatureEventData
    {
        /// <summary>
        /// The field names are crossed with the constructor parameters: _message holds the content
        /// hash and _contentData holds the message to sign, so read them through the properties.
        /// </summary>
        byte[] _message;
        byte[] _contentData;
        byte[] _signature;

        internal PdfComputeSignatureEventData(byte[] contentHash, byte[] messageToSign)
        {
            _message = contentHash;
            _contentData = messageToSign;
        }

        /// <summary>
        ///  Gets a hash value of the content of the <see cref="PdfDocument"/>.
        /// </summary>
        public byte[] ContentHash
        {
            get { return _message; }
        }

        /// <summary>
        /// Gets a message to sign. For CMS digital signatures, this is DER encoded data of PKCS#7 structure that should be signed.
        /// </summary>
        public byte[] MessageToSign
        {
            get { return _contentData; }
        }

        /// <summary>
        /// Sets a signature value.
        /// </summary>
        public byte[] Signature
        {
            // Left null until the handler assigns it; whatever byte array the handler stores here
            // is the value read back.
            get { return _signature; }
            set { _signature = value; }
        }
    }
}
