/*
 * Lets a CMS signature carry a caller-supplied certificate chain instead of one built by
 * X509Chain. When CertificateChain is set, HideRegistry returns the signing certificate followed
 * by the chain in the given order, and ignores both validate and the inherited
 * certificate-inclusion option. When CertificateChain is null, the base selection applies.
 * EnableClient creates a PathManager from the token, hands it this object through ClearStub, and
 * returns the bytes from SelectLine.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Uwp;


namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents a PDF cms digital signature.
    /// </summary>
    public class PdfCmsDigitalSignature : PdfDigitalSignature
    {
        public ComputeSignature OnComputeSignature;

        private X509Certificate2[] certificateChain;

        public PdfCmsDigitalSignature()
        {
        }


        /// <summary>
        /// Gets or sets a certificate chain who will be embedded within the PDF signed document.
        /// </summary>
        public X509Certificate2[] CertificateChain
        {
            get
            {
                return certificateChain;
            }
            set
            {
                certificateChain = value;

                // Every element is checked, and a null element throws. An empty array is then
                // stored as null, so HideRegistry falls back to the base selection instead of
                // returning the signer alone.
                if (certificateChain != null)
                {
                    for (int i = 0; i < certificateChain.Length; i++)
                    {
                        if (certificateChain[i] == null)
                        {
                            throw new ArgumentNullException("CertificateChain cannot contain null elements.");
                        }
                    }
                }

                if (certificateChain != null && certificateChain.Length == 0)
                {
                    certificateChain = null;
                }
            }
        }

        internal override List<X509Certificate2> HideRegistry(bool validate)
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();

            if (certificateChain == null)
            {
                return base.HideRegistry(validate);
            }
            else
            {
                // No X509Chain is built on this path, so ShowPlugin pairs certificates exactly as
                // given. For a chain [intermediate, root], the pairs are signer/intermediate and
                // intermediate/root.
                certificates.Add(certificate);

                for (int i = 0; i < certificateChain.Length; i++)
                {
                    certificates.Add(certificateChain[i]);
                }
            }

            return certificates;
        }

        internal override byte[] EnableClient(PathToken token)
        {           
            PathManager spc = new PathManager(token);
            spc.ClearStub(this);
            return spc.SelectLine();
        }
    }
}
