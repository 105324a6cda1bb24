/*
 * Lets a CMS signature carry a caller-supplied certificate chain instead of one built from the
 * certificate store. When CertificateChain holds certificates, GetCertificateChain returns the
 * signing certificate followed by them; otherwise the base class and its include option decide.
 * Signing content comes from a PdfSignatureContentBuilder that is given the session and this whole
 * object.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.DigitalSignatures
{
    public class PdfCmsDigitalSignature : PdfDigitalSignature
    {
        /// <summary>
        /// Public delegate field; this class never invokes it itself, but the builder in
        /// CreateDetachedSecureMessage receives the whole instance.
        /// </summary>
        public ComputeSignature OnComputeSignature;

        X509Certificate2[] _certificateChain;

        public PdfCmsDigitalSignature()
            : base()
        {

        }

        public X509Certificate2[] CertificateChain
        {
            get { return _certificateChain; }
            // Any null element throws; an empty array is stored as null so GetCertificateChain
            // falls back to the base chain.
            set
            {
                _certificateChain = value;

                if (_certificateChain != null)
                {
                    for (int i = 0; i < _certificateChain.Length; i++)
                    {
                        if (_certificateChain[i] == null)
                        {
                            throw new ArgumentNullException(Strings.CertificateChainContainsNullItem);
                        }
                    }
                }

                if (_certificateChain != null && _certificateChain.Length == 0)
                {
                    _certificateChain = null;
                }
            }
        }

        /// <summary>
        /// With a custom chain, neither includeRoot nor the include option is consulted: for chain
        /// [A, B] the result is [signing certificate, A, B].
        /// </summary>
        internal override List<X509Certificate2> GetCertificateChain(bool includeRoot)
        {
            List<X509Certificate2> certificateChain = new List<X509Certificate2>();

            if (_certificateChain == null)
            {
                return base.GetCertificateChain(includeRoot);
            }
            else
            {
                certificateChain.Add(certificate);
                for (int i = 0; i < _certificateChain.Length; i++)
                {
                    certificateChain.Add(_certificateChain[i]);
                }
            }

            return certificateChain;
        }

        internal override byte[] CreateDetachedSecureMessage(PdfSigningSession session)
        {
            PdfSignatureContentBuilder builder = new PdfSignatureContentBuilder(session);
            builder.SetSignature(this);
            return builder.BuildCmsSignature();
        }
    }
}
