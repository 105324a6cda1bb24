using System;

using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Core.Cos;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represent PDF digital signature which was computed by event handler.
    /// </summary>
    public class PdfCustomDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Create new instance of the <see cref="PdfCustomDigitalSignature"/> class.
        /// </summary>
        /// <param name="signatureSize">Approximate size of the signature. Increase this value if eception is thrown by <see cref="PdfDocument.SaveAs(Stream)"/> method.</param>
        protected PdfCustomDigitalSignature(int signatureSize)
            : base()
        {
            // Space is reserved up front, because the signature must fit inside the Contents gap
            // before the byte ranges can be fixed.
            this.contentsLength = signatureSize;

            this.GenerateToolbar = new BitmapEditor(this);

            // ByteRange is a fixed-width placeholder: four 16-digit slots are kept so the real
            // offsets can later be written over it without changing the file length.
            this.GenerateToolbar[PdfNames.ByteRange] = new PathStack("[ 0000000000000000 0000000000000000 0000000000000000 0000000000000000 ]");
            this.GenerateToolbar[PdfNames.Type] = PdfNames.Sig;
            this.GenerateToolbar[PdfNames.Filter] = new PdfCosName("Adobe.PPKLite");

            this.GenerateToolbar[PdfNames.SubFilter] = new PdfCosName("adbe.pkcs7.detached");

            this.GenerateToolbar[PdfNames.M] = new PdfCosString(RegistryCollection.ReduceGroup(DateTime.Now));

            // Contents starts as contentsLength zero bytes encoded as hex, which sizes the gap
            // that the final signature has to fit into.
            var bytes = new byte[contentsLength];

            var hexSignature = RegistryCollection.DisconnectMemory(bytes);

            this.GenerateToolbar[PdfNames.Contents] = new PathStack(hexSignature);
        }

        internal override byte[] RegisterClient(TeltanexDesigner doc)
        {
            return this.CreateSignature(doc);
        }

        /// <summary>
        /// The reserved length is reported back so the writer can size the gap; a signature longer
        /// than this won't fit.
        /// </summary>
        internal override int OrderDockingPane()
        {
            return this.contentsLength;
        }

        /// <summary>
        /// Signed hash of specified stream using underlying security provider.
        /// </summary>
        /// <param name="contentToBeSigned">Stream to be signed.</param>
        /// <returns>Byte array containing signature of contentToBeSigned.</returns>
        /// <remarks>
        /// This method must be overridden by the derived classes. This method is considered obsolete.
        /// Use <see cref="PdfDocument.Sign(Stream,PdfEnvelopedPrivateKey)"/> instead.
        /// </remarks>
        public virtual byte[] CreateSignature(Stream contentToBeSigned)
        {
            // The default returns an empty signature; derived classes are expected to override it.
            return new byte[0];
        }
    }
}
