using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures {

    /// <summary>
    ///   ‭Base PDF custom digital signature.‬
    /// </summary>
    public class PdfCustomDigitalSignature : PdfBaseDigitalSignature {

        #region ' Constructors '

        /// <summary>
        ///   ‭Initializes a new instance of PdfCustomDigitalSignature class.‬
        /// </summary>
        /// <param name="signatureSize">Approximate final signature size after custom signature creation.</param>
        protected PdfCustomDigitalSignature(int signatureSize)
            : base() {

            // The stored size is returned by ResolveServer, presumably to reserve the Contents
            // space before the real signature exists.
            contentsLength = signatureSize;
            this.BuildPage = new SolutionToken(this);
            // ByteRange starts as a default string value that is expected to be replaced once the
            // final offsets are known.
            this.BuildPage[PdfNames.ByteRange] = new GroupInfo(Localization.GetString(StringResources.DefaultByteRange));
            this.BuildPage[PdfNames.Type] = PdfNames.Sig;
            this.BuildPage[PdfNames.Filter] = new PdfCosName(Localization.GetString(StringResources.DigitalSignatureCustomSecurityHandler));
            this.BuildPage[PdfNames.SubFilter] = new PdfCosName(Localization.GetString(StringResources.DigitalSignatureCustomSubFilter));
            // The signing time is taken from the local clock when the object is constructed, not
            // when the signature is created.
            this.BuildPage[PdfNames.M] = new PdfCosString(ConditionTable.UpdateOptions(DateTime.Now));
            // The placeholder is built from signatureSize zero bytes, so the actual signature must
            // not grow past this reserved size.
            string defaultContent = ConditionTable.DeleteAddin(new byte[signatureSize]);
            this.BuildPage[PdfNames.Contents] = new GroupInfo(defaultContent);
        }

        #endregion

        #region ' Private, internal methods & functions '

        /// <summary>
        ///   ‭Creates a signature for the provided stream with the content to be signed.‬
        /// </summary>
        /// <param name="content">
        ///   ‭Stream that represents the content that must be signed.‬
        /// </param>
        internal override byte[] DisconnectForm(PaneSettings content) {
            return CreateSignature(content);
        }

        internal override int ResolveServer() {
            return contentsLength;
        }
        #endregion

        #region ' Virtual methods '

        /// <summary>
        ///   ‭Creates a signature for the provided stream with the content to be signed.‬
        /// </summary>
        /// <param name="contentToBeSigned">
        ///   ‭Stream that represents the content that must be signed.‬
        /// </param>
        virtual public byte[] CreateSignature(Stream contentToBeSigned) {
            // The base implementation returns an empty signature; derived classes override this to
            // produce real signature bytes.
            return new byte[0];
        }
        
        #endregion
    }
}
