using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.NetCore;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents PdfInteractiveCmsDigitalSignature class.
    /// </summary>
    public class PdfInteractiveCmsDigitalSignature : PdfDigitalSignature
    {
        #region Constructors
        /// <summary>
        /// Initializes new instance of PdfInteractiveCmsDigitalSignature class.
        /// </summary>
        public PdfInteractiveCmsDigitalSignature()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a detached CMS signature over the document's signed byte ranges, then, when a
        /// timestamp handler is set, adds the returned token as an unsigned attribute of the first
        /// signer.
        /// </summary>
        internal override byte[] CreateSignatureContents(SignedRangeStream stream)
        {
            // The second argument makes the signature detached, so the signed bytes are hashed but
            // not embedded in the output.
            SignedCms signedCms = new SignedCms(new ContentInfo(stream.GetSignedBytes()), true);
            CmsSigner cmsSigner = new CmsSigner(certificate);

            // For an option not listed here the signer keeps its default include option.
            switch (this.certificateIncludeOption)
            {
                case PdfX509CertificateIncludeOption.EndCertOnly:
                    cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
                    break;
                case PdfX509CertificateIncludeOption.ExcludeRoot:
                    cmsSigner.IncludeOption = X509IncludeOption.ExcludeRoot;
                    break;
                case PdfX509CertificateIncludeOption.WholeChain:
                    cmsSigner.IncludeOption = X509IncludeOption.WholeChain;
                    break;
            }

            // For an algorithm not listed here the signer keeps its default digest algorithm.
            switch (this.digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    cmsSigner.DigestAlgorithm = new Oid(OidHelper.MicrosoftSha256Oid);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    cmsSigner.DigestAlgorithm = new Oid(OidHelper.MicrosoftSha384Oid);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    cmsSigner.DigestAlgorithm = new Oid(OidHelper.MicrosoftSha512Oid);
                    break;
            }

            List<AsnEncodedData> signedAttributes = this.GetCertificateRevocationData();

            for (int i = 0; i < signedAttributes.Count; i++)
            {
                int signerSignedAttributesIndex = cmsSigner.SignedAttributes.Add(signedAttributes[i]);
            }

            // The second argument is false, so ComputeSignature does not prompt for a certificate
            // and needs the one given to the signer.
            signedCms.ComputeSignature(cmsSigner, false);
            byte[] cmsSignature = signedCms.Encode();

            if (this.OnSignatureTimestampNeeded != null)
            {
                // The encoded CMS is parsed again so the signature value can be read and unsigned
                // attributes appended; the signer info is taken as the first entry of the signed
                // data's last element.
                Asn1Sequence asn1ContentInfoSequence = Asn1TreeParser.ParseObjects(cmsSignature)[0] as Asn1Sequence;
                Asn1Sequence asn1SignedDataSequence = (asn1ContentInfoSequence.Items[1] as Asn1ContextSpecificSequence).Items[0] as Asn1Sequence;
                Asn1Sequence asn1SingerInfoSequence = (asn1SignedDataSequence.Items[asn1SignedDataSequence.Items.Count - 1] as Asn1Set).Items[0] as Asn1Sequence;

                // Element 5 of the signer info is read as the signature value; its content bytes,
                // without tag and length, are what gets timestamped.
                byte[] signatureOctetString = (asn1SingerInfoSequence.Items[5] as Asn1EncodedData).GetContent();

                CmsSignatureBuilder timeStampEncoder = new CmsSignatureBuilder(null);
                PdfTimeStampEventData timeStampEventData = timeStampEncoder.CreateTimeStampRequest(signatureOctetString, this.timeStampDigestAlgorithm, true);
                this.OnSignatureTimestampNeeded(timeStampEventData);

                byte[] timeStampTokenBytes = timeStampEventData.TimeStampToken;

                // A raw response is used only when the handler supplied no token directly.
                if (timeStampTokenBytes == null)
                {
                    if (timeStampEventData.TimeStampResponse != null)
                    {
                        timeStampTokenBytes = timeStampEncoder.GetTimeStampToken(timeStampEventData.TimeStampResponse);
                    }
                }

                if (timeStampTokenBytes != null)
                {
                    Asn1ContextSpecificSequence unsignedAttributesSequence = null;

                    // A seventh element is taken as an existing unsigned attribute set; otherwise
                    // a [1] set is created and appended.
                    if (asn1SingerInfoSequence.Items.Count == 7)
                    {
                        unsignedAttributesSequence = asn1SingerInfoSequence.Items[6] as Asn1ContextSpecificSequence;
                    }

                    if (unsignedAttributesSequence == null)
                    {
                        unsignedAttributesSequence = new Asn1ContextSpecificSequence(1, true);
                        asn1SingerInfoSequence.Items.Add(unsignedAttributesSequence);
                    }

                    unsignedAttributesSequence.Items.Add(timeStampEncoder.CreateTimeStampTokenAttribute(timeStampTokenBytes));
                    // Re-encoding the parsed tree keeps the signature bytes unchanged, because
                    // unsigned attributes are not covered by the signature.
                    cmsSignature = asn1ContentInfoSequence.GetDerEncoded();
                }
            }

            return cmsSignature;
        }

        internal override List<AsnEncodedData> GetCertificateRevocationData()
        {
            List<AsnEncodedData> encodedAttributes = new List<AsnEncodedData>();
            // The signing time uses local time, as DateTime.Now gives it.
            encodedAttributes.Add(new Pkcs9SigningTime(DateTime.Now));

            if (this.signaturePolicyIdentifier != null)
            {
                // id-aa-ets-sigPolicyId
                Pkcs9AttributeObject policyIdentifierAttribute = new Pkcs9AttributeObject(new Oid(OidHelper.MicrosoftPkcs9AttributeSignaturePolicyIdentifier), this.signaturePolicyIdentifier);
                encodedAttributes.Add(policyIdentifierAttribute);
            }

            // The revocation attribute is added only when at least one CRL or OCSP entry exists.
            if (this.crlInformation.Count > 0 || this.ocspInformation.Count > 0)
            {
                CmsSignatureBuilder revocationEncoder = new CmsSignatureBuilder(null);
                Asn1Sequence revocationInformationSequence = revocationEncoder.CreateRevocationInfoArchivalAttribute(this.crlInformation, this.ocspInformation);
                // Only the first member of the set in element 1 of the built sequence is encoded
                // into the attribute value.
                Pkcs9AttributeObject attribute = new Pkcs9AttributeObject(new Oid(OidHelper.MicrosoftPkcs9AttributeAdbeRevocationInfoArchival), (revocationInformationSequence.Items[1] as Asn1Set).Items[0].GetDerEncoded());
                encodedAttributes.Add(attribute);
            }

            return encodedAttributes;
        }
        #endregion
    }
}
