namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents information about time stamp request and response.
    /// </summary>
    public class PdfTimeStampEventData
    {
        /// <summary>
        /// Holds the data exchanged with a time stamp authority. The hash and request are set when
        /// the object is built; the response and token are set later.
        /// </summary>
        private byte[] hashedMessage;
        private byte[] timeStampRequest;
        private byte[] timeStampResponse;
        private byte[] timeStampToken;

        /// <summary>
        /// Both arrays are stored as given, without a copy.
        /// </summary>
        internal PdfTimeStampEventData(byte[] hashedMessage, byte[] request)
        {
            this.hashedMessage = hashedMessage;
            this.timeStampRequest = request;
        }

        /// <summary>
        /// Gets byte[] representing message hash is sent to Time Stamp Authority.
        /// </summary>
        public byte[] HashedMessage { get { return this.hashedMessage; } }

        /// <summary>
        /// Gets byte[] representing time stamp request send to Time Stamp Authority.
        /// </summary>
        public byte[] TimeStampRequest { get { return this.timeStampRequest; } }

        /// <summary>
        /// Gets or sets byte[] representing raw response from Time Stamp Authority.
        /// </summary>
        public byte[] TimeStampResponse { get { return this.timeStampResponse; } set { this.timeStampResponse = value; } }

        /// <summary>
        /// Gets or sets byte[] representing Time Stamp Authority token extracted from response.
        /// </summary>
        public byte[] TimeStampToken { get { return this.timeStampToken; } set { this.timeStampToken = value; } }
    }
}
