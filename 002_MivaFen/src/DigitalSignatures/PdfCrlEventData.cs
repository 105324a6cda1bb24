namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Carries the CRL address and lets the handler supply the downloaded list; CrlResponse stays
    /// null until it is set.
    /// </summary>
    public class PdfCrlEventData
    {
        private string crlURL;
        private byte[] response;

        internal PdfCrlEventData(string URL)
        {
            this.crlURL = URL;
        }
        /// <summary>
        /// Gets url to the destination CRL.
        /// </summary>
        public string CrlUrl
        {
            get
            {
                return this.crlURL;
            }
        }
        /// <summary>
        /// Gets and sets Certificate Revocation List distribution response.
        /// </summary>
        public byte[] CrlResponse
        {
            get
            {
                return this.response;
            }
            set
            {
                this.response = value;
            }
        }
    }
}
