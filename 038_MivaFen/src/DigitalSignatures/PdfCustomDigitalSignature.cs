using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
using System;
using System.IO;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents custom digital signature in PDF document.
    /// </summary>
    public class PdfCustomDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Initializes new instance of PdfCustomDigitalSignature class.
        /// </summary>
        protected PdfCustomDigitalSignature(int signatureSize)
        {
            this.contentsLength = signatureSize;
            dictionary = new SignatureDictionary(this);
            // ByteRange is an empty placeholder until the document is written with a signature.
            dictionary[PdfNames.ByteRange] = new PdfCosRawString("[ ]");
            dictionary[PdfNames.Type] = PdfNames.Sig;
            dictionary[PdfNames.Filter] = new PdfCosName("Adobe.PPKLite");
            dictionary[PdfNames.SubFilter] = new PdfCosName("adbe.pkcs7.detached");
            dictionary[PdfNames.M] = new PdfCosString(PdfFormatHelper.DateToString(DateTime.Now));
            // Contents is reserved as zero bytes of signatureSize in hex, so the signature
            // returned later must not exceed this size.
            var contents = PdfFormatHelper.BytesToHex(new byte[signatureSize]);
            dictionary[PdfNames.Contents] = new PdfCosRawString(contents);
        }

        internal override byte[] GeneratSignature(ByteRangeStream data)
        {
            return CreateSignature(data);
        }

        internal override int GetSignatureLength()
        {
            return this.contentsLength;
        }

        /// <summary>
        /// Overrideable method for creating custom digital signatures.
        /// </summary>
        /// <param name="contentToBeSigned">PDF document content to be signed.</param>
        /// <returns>Returns raw signature data.</returns>
        public virtual byte[] CreateSignature(Stream contentToBeSigned)
        {
            // This default returns an empty signature; subclasses override it to return the real
            // signature bytes.
            return new byte[] { };
        }
    }
}
