using System;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents an ASN.1 Boolean object.
    /// </summary>
    internal class BookmarkType : Asn1Object
    {
        #region Constructors and Destructors

        /// <summary>
        /// DER Boolean: tag, length 1, then 0xFF for true and 0x00 for false. This constructor
        /// stores the passed value, so BatchBuildActivator reads what is passed.
        /// </summary>
        internal BookmarkType(bool boolean)
        {
            tag = Asn1Tag.Boolean;
            analystsList = boolean;
            derEncoded = new byte[] { (byte)tag, 0x01, (byte)(boolean ? 0xFF : 0x00) };
            isObjectEncoded = true;
        }

        internal BookmarkType(byte[] value)
        {
            tag = Asn1Tag.Boolean;
            // Only 0xFF counts as true; any other first byte reads as false. An empty array
            // throws.
            analystsList = value[0] == 0xFF;
            // Re-encoding normalises the content to 0xFF or 0x00.
            derEncoded = new byte[] { (byte)tag, 0x01, (byte)(analystsList ? 0xFF : 0x00) };
            isObjectEncoded = true;
        }

        #endregion

        #region Properties

        public bool BatchBuildActivator
        {
            get
            {
                return analystsList;
            }
        }
        #endregion

        /// <summary>
        /// Encoded length is always three bytes: tag, length and content.
        /// </summary>
        internal override int SaveMenu()
        {
            return 3;
        }

        public override string ToString()
        {
            return analystsList.ToString();
        }

        #region Fields

        private bool analystsList;

        #endregion
    }
}
