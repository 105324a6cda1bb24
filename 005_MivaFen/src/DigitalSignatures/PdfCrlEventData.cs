namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents information about CRL requests.
    /// </summary>
    public class PdfCrlEventData
    {
        string _crlUrl;
        /// <summary>
        /// Holds the response despite the field name; it stays null unless the CRL handler sets it.
        /// </summary>
        byte[] _crlRequest;

        internal PdfCrlEventData(string crlUrl)
        {
            _crlUrl = crlUrl;
        }

        /// <summary>
        /// Gets CRL URL.
        /// </summary>
        public string CrlUrl { get { return _crlUrl; } }

        /// <summary>
        /// Sets CRL response.
        /// </summary>
        public byte[] CrlResponse { get { return _crlRequest; } set { _crlRequest = value; } }

    }

}
