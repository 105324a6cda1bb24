/*
 * Lets a caller fix the certificate chain of a CMS signature, and produces the signature contents
 * with CmsSignatureBuilder. A non-empty CertificateChain overrides chain building:
 * GetCertificateChain then returns the signing certificate followed by that array. Otherwise the
 * base class builds the chain from its include option.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.NetCore;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// PDF digital signature dictionary for CMS signature style.
    /// </summary>
    public class PdfCmsDigitalSignature : PdfDigitalSignature
    {
        public ComputeSignature OnComputeSignature;
        /// <summary>
        /// Null means no explicit chain is set. The setter turns an empty array into null, so both
        /// cases fall back to the base chain.
        /// </summary>
        private X509Certificate2[] certificateChain;

        public PdfCmsDigitalSignature()
            : base()
        {
        }

        /// <summary>
        /// Specifies certificate chain, excluding signing certificate itself.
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
                // Each element is checked, and a single null entry rejects the whole value.
                if (certificateChain != null)
                {
                    for (int i = 0; i < certificateChain.Length; ++i)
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

        internal override List<X509Certificate2> GetCertificateChain(bool keepRoot)
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();

            if (certificateChain == null)
            {
                return base.GetCertificateChain(keepRoot);
            }
            else
            {
                // keepRoot and CertificateIncludeOption are ignored here. The result is the
                // signing certificate plus the supplied array in its own order; for example, two
                // supplied certificates give a list of three.
                certificates.Add(certificate);
                for (int i = 0; i < certificateChain.Length; ++i)
                {
                    certificates.Add(certificateChain[i]);
                }
                return certificates;
            }
        }

        internal override byte[] CreateSignatureContents(SignedRangeStream inputStream)
        {
            // The builder is created over the signed byte ranges in inputStream, and the encoded
            // ContentInfo it produces is returned as the signature contents.
            CmsSignatureBuilder helper = new CmsSignatureBuilder(inputStream);
            helper.Sign(this);
            return helper.EncodeContentInfo();
        }
    }
}
