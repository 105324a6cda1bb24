/*
 * Turns the base signature into a document time stamp. Its dictionary gets the DocTimeStamp type
 * and the RFC 3161 sub-filter, and its content is a time stamp token built through
 * OnSignatureTimestampNeeded.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represends document time stamp.
    /// </summary>
    public class PdfDocumentTimeStamp :  PdfDigitalSignature
    {
        #region Constructor and destructor

        /// <summary>
        /// Initialize new instance of <see cref="PdfDocumentTimeStamp"/>.
        /// </summary>
        public PdfDocumentTimeStamp() : base()
        {
            _cosSignatureDictionary[PdfNames.Type] = PdfNames.DocTimeStamp;
            _cosSignatureDictionary[PdfNames.SubFilter] = new PdfCosName(PdfNames.subFilterETsiRfc3161);
            // Time stamps carry no signing-time entry, so the M value set by the base constructor
            // is cleared.
            _cosSignatureDictionary[PdfNames.M] = null;
        }
        #endregion

        #region Instance methods
        internal override int GetContentsLength()
        {
            // A fixed reservation that ignores the OCSP and CRL lists and the timestamp callback.
            contentsLength = 4224;
            return contentsLength;

        }

        internal override byte[] CreateDetachedSecureMessage(PdfSigningSession session)
        {
            PdfSignatureContentBuilder builder = new PdfSignatureContentBuilder(session);
            // Uses the time stamp digest algorithm and callback instead of building a CMS
            // signature.
            return builder.BuildTimestampToken(timeStampDigestAlgorithm, OnSignatureTimestampNeeded);
        }
        #endregion
    }
}
