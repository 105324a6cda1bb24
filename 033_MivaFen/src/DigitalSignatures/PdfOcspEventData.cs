/*
 * Carries one OCSP request from ShowPlugin to an OnOcspInformationNeeded handler and back. The
 * handler reads OcspUrl and the encoded OcspRequest and may set OcspResponse, which ShowPlugin
 * keeps only when it is not null.
 */
namespace MivaFen.DigitalSignatures
{
    public class PdfOcspEventData
    {
        private string ocspUrl;
        private byte[] ocspRequest;
        private byte[] ocspResponse;

        /// <summary>
        /// ocspUrl is an empty string when the signing certificate has no matching access entry.
        /// </summary>
        internal PdfOcspEventData(string ocspUrl, byte[] ocspRequest)
        {
            this.ocspUrl = ocspUrl;
            this.ocspRequest = ocspRequest;
        }


        public string OcspUrl
        {
            get
            {
                return ocspUrl;
            }
        }

        public byte[] OcspRequest
        {
            get
            {
                return ocspRequest;
            }
        }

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
