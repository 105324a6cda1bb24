/*
 * Turns the base signature into a document time stamp by setting Type to DocTimeStamp and
 * SubFilter to ETSI.RFC3161 and by clearing M. It reserves a fixed contents size and obtains the
 * contents from CmsSignatureBuilder.TimeStampContent.
 */
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.NetCore;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// PDF Document time stamp signature dictionary.
    /// </summary>
    public class PdfDocumentTimeStamp : PdfDigitalSignature
    {
        /// <summary>
        /// Initializes PDF Document time stamp signature dictionary.
        /// </summary>
        public PdfDocumentTimeStamp()
            : base()
        {
            InternalSignatureDictionary[PdfNames.Type] = PdfNames.DocTimeStamp;
            InternalSignatureDictionary[PdfNames.SubFilter] = new PdfCosName("/ETSI.RFC3161");
            InternalSignatureDictionary[PdfNames.M] = null;
        }

        internal override int GetSignatureContentsLength()
        {
            // The size is fixed at 4224 whatever the OCSP, CRL or handler settings, unlike the
            // base calculation.
            ContentsLength = 4224;
            return ContentsLength;
        }

        internal override byte[] CreateSignatureContents(SignedRangeStream inputStream)
        {
            CmsSignatureBuilder helper = new CmsSignatureBuilder(inputStream);
            // The time stamp uses timeStampDigestAlgorithm rather than the signing digest, and the
            // caller's OnSignatureTimestampNeeded handler.
            return helper.TimeStampContent(timeStampDigestAlgorithm, OnSignatureTimestampNeeded);
        }
    }
}
