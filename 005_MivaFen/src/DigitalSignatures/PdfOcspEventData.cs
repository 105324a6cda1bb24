namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represends information about OCSP request.
    /// </summary>
    public class PdfOcspEventData
    {
        string _ocspUrl;
        byte[] _ocspRequest;
        byte[] _ocspResponse;

        /// <summary>
        /// The URL may be empty when the certificate gives no OCSP location.
        /// </summary>
        internal PdfOcspEventData(string ocspUrl, byte[] ocspRequest)
        {
            _ocspUrl = ocspUrl;
            _ocspRequest = ocspRequest;
        }

        /// <summary>
        /// Gets OCSP service URL.
        /// </summary>
        public string OcspUrl
        {
            get { return _ocspUrl; }
        }

        /// <summary>
        /// Gets OCSP request data.
        /// </summary>
        public byte[] OcspRequest
        {
            get { return _ocspRequest; }
        }

        /// <summary>
        /// Sets or gets OCSP response data.
        /// </summary>
        public byte[] OcspResponse
        {
            get { return _ocspResponse; }
            // Left null by the handler to skip this request; a non-null value is embedded in the
            // signature.
            set { _ocspResponse = value; }
        }
    }
}
