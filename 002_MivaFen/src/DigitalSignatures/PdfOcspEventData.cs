namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Class contains OcspInformationNeeded event data.
    /// </summary>
    public class PdfOcspEventData
    {
        private string ocspUrl;
        private byte[] ocspRequest;
        private byte[] ocspResponse;

        /// <summary>
        /// Created per certificate/issuer pair; the URL can be empty if the signer has no OCSP AIA
        /// entry.
        /// </summary>
        internal PdfOcspEventData(string ocspUrl, byte[] ocspRequest)
        {
            this.ocspUrl = ocspUrl;
            this.ocspRequest = ocspRequest;
        }

        /// <summary>
        /// OCSP server url.
        /// </summary>
        public string OcspUrl
        {
            get
            {
                return ocspUrl;
            }
        }

        /// <summary>
        /// OCSP server request in DER form to be sent to OCSP server.
        /// </summary>
        public byte[] OcspRequest
        {
            get
            {
                return ocspRequest;
            }
        }

        /// <summary>
        /// OCSP server response in DER form to be assigned inside event. Use null value to ignore item.
        /// </summary>
        public byte[] OcspResponse
        {
            get
            {
                return ocspResponse;
            }
            set
            {
                ocspResponse = value;
            }
        }
    }
}
