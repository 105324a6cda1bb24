/*
 * Builds a new signature dictionary whose signature bytes come from a subclass. The constructor
 * fills in ByteRange, type, filter, subfilter, a current timestamp and a zero-filled Contents
 * placeholder. The internal overrides report the reserved size and pass the signed content to
 * CreateSignature.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents PDF digital signature that will be computed using CreateSignature method.
    /// </summary>
    public class PdfCustomDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Creates new signature.
        /// </summary>
        /// <param name="signatureSize"></param>
        protected PdfCustomDigitalSignature(int signatureSize)
        {
            contentsLength = signatureSize;
            EnableMenu = new FunctionScope(this);
            EnableMenu[PdfNames.ByteRange] = new OptionsToken(FunctionResolver.OpenNode(140980));
            EnableMenu[PdfNames.Type] = PdfNames.Sig;
            EnableMenu[PdfNames.Filter] = new PdfCosName(FunctionResolver.OpenNode(141049));
            EnableMenu[PdfNames.SubFilter] = new PdfCosName(FunctionResolver.OpenNode(137808));
            EnableMenu[PdfNames.M] = new PdfCosString(DirectoryInvoker.SplitTextFile(DateTime.Now));
            // The placeholder encodes signatureSize zero bytes, so its width matches the value
            // OrderMenuItem reports.
            string emptySignatureAsPdfHexString = DirectoryInvoker.ExtractDisk(new byte[signatureSize]);
            EnableMenu[PdfNames.Contents] = new OptionsToken(emptySignatureAsPdfHexString);
        }

        internal override byte[] NavigateMenuItem(QueueDictionary signedContent)
        {
            return CreateSignature(signedContent);
        }

        internal override int OrderMenuItem()
        {
            return contentsLength;
        }

        /// <summary>
        /// Creates custom signature for content provided.
        /// </summary>
        /// <param name="contentToBeSigned"></param>
        /// <returns></returns>
        public virtual byte[] CreateSignature(Stream contentToBeSigned)
        {
            // The default returns an empty array; subclasses override it to produce the signature
            // bytes for the given content.
            return new byte[0];
        }
    }
}
