/*
 * Builds a detached CMS (PKCS #7) signature over the bytes the given QueueHelper produces, using
 * the inherited certificate, include option and digest settings plus the signed attributes from
 * PrintDockingPane. When OnSignatureTimestampNeeded has a handler, the encoded CMS is parsed back
 * into the Asn1 object tree. The signer's signature value goes to that handler inside args from
 * StubFactory.LoadImage, and the returned token is added as an unsigned attribute before the tree
 * is re-encoded. PrintDockingPane supplies a signing time, an optional policy identifier and
 * optional revocation data.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.Xml;
using MivaFen;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Xamarin.Mac;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// CMS Digital signature creator.
	/// </summary>
	public class PdfInteractiveCmsDigitalSignature : PdfDigitalSignature
	{
		/// <summary>
		/// Initializes new instance of PdfInteractiveCmsDigitalSignature.
		/// </summary>
		public PdfInteractiveCmsDigitalSignature()
		{
           
		}

		internal override byte[] ExtractWindow(QueueHelper addressInstance)
		{
            ContentInfo contentInfo = new ContentInfo(addressInstance.PrintDockingPane());
            // Passing true makes the signature detached, so the encoded CMS carries no copy of the
            // signed content.
            SignedCms signedCms = new SignedCms(contentInfo, true);
            CmsSigner cmsSigner = new CmsSigner(certificate);

            // An enum value without a case leaves the CmsSigner default in place; the digest
            // switch below works the same way.
            switch (certificateIncludeOption)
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

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    cmsSigner.DigestAlgorithm = new Oid(FileCollection.DetachQueue(140845));
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    cmsSigner.DigestAlgorithm = new Oid(FileCollection.DetachQueue(140890));
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    cmsSigner.DigestAlgorithm = new Oid(FileCollection.DetachQueue(140935));
                    break;
            }

            List<AsnEncodedData> attributes = PrintDockingPane();

            for (int i = 0; i < attributes.Count; i++)
            {
                int index = cmsSigner.SignedAttributes.Add(attributes[i]);
            }

            signedCms.ComputeSignature(cmsSigner, false);
            byte[] signedCmsEncodedData = signedCms.Encode();

            if (OnSignatureTimestampNeeded != null)
            {
                // Walks from ContentInfo through its [0] wrapper and SignedData to the last
                // SignedData element, the signerInfos SET, and then its first SignerInfo. In that
                // SignerInfo, index 5 is the signature value when signed attributes sit at index
                // 3, and ProcessLine strips its tag and length.
                Asn1Sequence asn1Sequence = ActivatorService.ExtractWindow(signedCmsEncodedData)[0] as Asn1Sequence;
                Asn1Sequence signedDataSequence = asn1Sequence.DisconnectPlugin[1] as Asn1ContextSpecificSequence;
                Asn1Sequence signedDataSequence2 = signedDataSequence.DisconnectPlugin[0] as Asn1Sequence;
                Asn1Set signerInfos = signedDataSequence2.DisconnectPlugin[signedDataSequence2.DisconnectPlugin.Count - 1] as Asn1Set;
                Asn1Sequence signerInfo = signerInfos.DisconnectPlugin[0] as Asn1Sequence;
                var signatureHash = (signerInfo.DisconnectPlugin[5] as Asn1EncodedData).ProcessLine();

                StubFactory adf = new StubFactory(null);
                // The args carry the signature bytes and the timestamp digest algorithm; after the
                // handler runs, the token is read from TimeStampToken, or is taken from
                // TimeStampResponse through CheckDatabase.
                var args = adf.LoadImage(signatureHash, timeStampDigestAlgorithm, true);

                OnSignatureTimestampNeeded.Invoke(args);

                byte[] timestampToken = args.TimeStampToken;

                if (timestampToken == null)
                {
                    if (args.TimeStampResponse != null)
                        timestampToken = adf.CheckDatabase(args.TimeStampResponse);
                }

                if (timestampToken != null)
                {
                    // find unsigned attributes container
                    Asn1ContextSpecificSequence unSignedAttributes = null;

                    // A SignerInfo with seven elements already ends in its unsigned attributes;
                    // otherwise a new container tagged 128 + 1 is appended after the signature.
                    if (signerInfo.DisconnectPlugin.Count == 7)
                        unSignedAttributes = signerInfo.DisconnectPlugin[6] as Asn1ContextSpecificSequence;

                    if (unSignedAttributes == null)
                    {
                        unSignedAttributes = new Asn1ContextSpecificSequence(1, true);
                        signerInfo.DisconnectPlugin.Add(unSignedAttributes);
                    }

                    unSignedAttributes.DisconnectPlugin.Add(adf.BuildConnection(timestampToken));

                    // The returned bytes become the encoding of the modified tree rather than the
                    // SignedCms output.
                    signedCmsEncodedData = asn1Sequence.BuildActivity();
                }
            }

            return signedCmsEncodedData;
		}

		internal override List<AsnEncodedData> PrintDockingPane()
		{
			List<AsnEncodedData> result = new List<AsnEncodedData>();
            // The signing time comes from DateTime.Now, the local clock at the moment of signing.
            result.Add(new Pkcs9SigningTime(DateTime.Now));

            if (signaturePolicyIdentifier != null)
            {
                var policyIdentifierAttribute = new Pkcs9AttributeObject(new Oid(FileCollection.DetachQueue(141302)), signaturePolicyIdentifier);
                result.Add(policyIdentifierAttribute);
            }

            // Revocation data is added only when at least one CRL or OCSP entry exists; the
            // attribute value is the encoding of the first member of the set at index 1 of the
            // sequence from CloseResource.
            if (crlInformation.Count > 0 || ocspInformation.Count > 0)
            {
                StubFactory adf = new StubFactory(null);
                var revocationInformation = adf.CloseResource(crlInformation, ocspInformation);

                var revocationInformationAttribute = new Pkcs9AttributeObject(new Oid(FileCollection.DetachQueue(141355)), (revocationInformation.DisconnectPlugin[1] as Asn1Set).DisconnectPlugin[0].BuildActivity());
                result.Add(revocationInformationAttribute);
            }

			return result;
		}
	}
}
