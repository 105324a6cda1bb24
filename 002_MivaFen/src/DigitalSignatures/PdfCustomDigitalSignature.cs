/*
 * Base for signatures whose bytes come from an overridable CreateSignature. The constructor builds
 * a detached PKCS#7 signature dictionary with a Contents placeholder sized for the signature. The
 * internal hooks pass the signed byte ranges to CreateSignature and report that size.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using System.IO;

namespace MivaFen.DigitalSignatures
{
    public class PdfCustomDigitalSignature : PdfBaseDigitalSignature
    {
        protected PdfCustomDigitalSignature(int signatureSize)
        {
            this.contentsLength = signatureSize;
            this.InternalSignatureDictionary = new PdfSignatureDictionary(this);
            this.InternalSignatureDictionary[PdfNames.ByteRange] = new PdfCosRawString("[                                ]");
            this.InternalSignatureDictionary[PdfNames.Type] = PdfNames.Sig;
            this.InternalSignatureDictionary[PdfNames.Filter] = new PdfCosName("/Adobe.PPKLite");
            this.InternalSignatureDictionary[PdfNames.SubFilter] = new PdfCosName("/adbe.pkcs7.detached");
            this.InternalSignatureDictionary[PdfNames.M] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(DateTime.Now));
            // Contents holds the hex of signatureSize zero bytes, so its length is fixed here and
            // matches what GetSignatureContentsLength reports.
            string data = PdfStreamLiteralValue.ToHexString(new byte[signatureSize]);
            this.InternalSignatureDictionary[PdfNames.Contents] = new PdfCosRawString(data);
        }

        internal override byte[] CreateSignatureContents(SignedRangeStream byteRange)
        {
            return this.CreateSignature(byteRange);
        }

        internal override int GetSignatureContentsLength()
        {
            return this.contentsLength;
        }

        /// <summary>
        /// Returns an empty array unless a subclass overrides it, and CreateSignatureContents
        /// passes the result on as the signature contents.
        /// </summary>
        public virtual byte[] CreateSignature(Stream contentToBeSigned)
        {
            return new byte[0];
        }
    }
}
