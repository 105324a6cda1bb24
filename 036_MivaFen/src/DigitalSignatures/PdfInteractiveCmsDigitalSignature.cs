/*
 * Builds a detached CMS signature over the signed bytes of a PDF stream and can add a time-stamp
 * token to it. RegisterClient reads the bytes from a TeltanexDesigner, sets up a CmsSigner from
 * the inherited certificate, include option and digest fields, and adds the signed attributes from
 * SelectSolution. If an OnSignatureTimestampNeeded handler is attached, the encoded result is
 * parsed as ASN.1, the signature value goes to the handler, and any token it returns is put into
 * the signer's unsigned attributes before the tree is encoded again.
 */
using MivaFen.DigitalSignatures.Asn1;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using MivaFen.Win;

namespace MivaFen.DigitalSignatures {
	/// <summary>
	/// Represents a PKCS#7 certificate CMS digital signature.
	/// </summary>
	public class PdfInteractiveCmsDigitalSignature : PdfDigitalSignature {
		/// <summary>
		/// Initializes a new instance of the PdfInteractiveCmsDigitalSignature class.
		/// </summary>
		public PdfInteractiveCmsDigitalSignature() {

		}

		internal override byte[] RegisterClient(TeltanexDesigner signedStream) {
			ContentInfo contentInfo = new ContentInfo(signedStream.ReadSignedBytes());
			// Passing true makes the signature detached, so the encoded CMS carries only the
			// signature and not the PDF bytes it covers.
			var signedCms = new SignedCms(contentInfo, true);

			CmsSigner signer = new CmsSigner(this.certificate);
			PdfX509CertificateIncludeOption includeOption = this.certificateIncludeOption;
			// An option that matches no case leaves the signer's default include option in place;
			// the digest switch below works the same way.
			switch (includeOption) {
				case PdfX509CertificateIncludeOption.EndCertOnly: {
						signer.IncludeOption = System.Security.Cryptography.X509Certificates.X509IncludeOption.EndCertOnly;
						break;
					}
				case PdfX509CertificateIncludeOption.ExcludeRoot: {
						signer.IncludeOption = System.Security.Cryptography.X509Certificates.X509IncludeOption.ExcludeRoot;
						break;
					}
				case PdfX509CertificateIncludeOption.WholeChain: {
						signer.IncludeOption = System.Security.Cryptography.X509Certificates.X509IncludeOption.WholeChain;
						break;
					}
			}

			PdfDigitalSignatureDigestAlgorithm selectedDigest = this.digestAlgorithm;
			switch (selectedDigest) {
				case PdfDigitalSignatureDigestAlgorithm.Sha256: {
						signer.DigestAlgorithm = new Oid(ActivatorEditor.ConnectActivity(174460));
						break;
					}
				case PdfDigitalSignatureDigestAlgorithm.Sha384: {
						signer.DigestAlgorithm = new Oid(ActivatorEditor.ConnectActivity(174505));
						break;
					}
				case PdfDigitalSignatureDigestAlgorithm.Sha512: {
						signer.DigestAlgorithm = new Oid(ActivatorEditor.ConnectActivity(174550));
						break;
					}
			}

			List<AsnEncodedData> signedAttributes = this.SelectSolution();
			for (int i = 0; i < signedAttributes.Count; i++) {
				signer.SignedAttributes.Add(signedAttributes[i]);
			}

			// Passing false for silent lets the platform show a prompt, for example for a key PIN,
			// while signing.
			signedCms.ComputeSignature(signer, false);

			byte[] encodedSignature = signedCms.Encode();

			if (this.OnSignatureTimestampNeeded != null) {
				Asn1Sequence contentInfoSequence = SolutionFactory.RegisterClient(encodedSignature)[0] as Asn1Sequence;
				// Index 1 of ContentInfo is the explicit context wrapper whose first child is
				// SignedData, and signerInfos is taken as SignedData's last element because the
				// optional certificate and CRL fields come before it.
				Asn1Sequence signedData = (contentInfoSequence.BatchBuildDatabase[1] as Asn1ContextSpecificSequence).BatchBuildDatabase[0] as Asn1Sequence;
				Asn1Sequence signerInfo = (signedData.BatchBuildDatabase[signedData.BatchBuildDatabase.Count - 1] as Asn1Set).BatchBuildDatabase[0] as Asn1Sequence;
				// Index 5 holds the signature value because signed attributes, which always
				// include signing time, sit at index 3 ahead of the signature algorithm.
				byte[] signatureValue = (signerInfo.BatchBuildDatabase[5] as Asn1EncodedData).SelectDisk();
				ContextService timeStampHelper = new ContextService(null);
				PdfTimeStampEventData timeStampData = timeStampHelper.SortSolution(signatureValue, this.timeStampDigestAlgorithm, true);
				// The handler fills in either TimeStampToken or TimeStampResponse; if it sets
				// neither, the signature is returned without a time stamp.
				this.OnSignatureTimestampNeeded.Invoke(timeStampData);
				byte[] timeStampToken = timeStampData.TimeStampToken;
				if (timeStampToken == null) {
					if (timeStampData.TimeStampResponse != null) {
						timeStampToken = timeStampHelper.AttachStream(timeStampData.TimeStampResponse);
					}
				}
				if (timeStampToken != null) {
					Asn1ContextSpecificSequence unsignedAttributes = null;
					// A SignerInfo with seven elements already has an unsigned attribute set at
					// index 6, and that set is reused.
					if (signerInfo.BatchBuildDatabase.Count == 7) {
						unsignedAttributes = signerInfo.BatchBuildDatabase[6] as Asn1ContextSpecificSequence;
					}
					if (unsignedAttributes == null) {
						unsignedAttributes = new Asn1ContextSpecificSequence(1, true);
						signerInfo.BatchBuildDatabase.Add(unsignedAttributes);
					}
					unsignedAttributes.BatchBuildDatabase.Add(timeStampHelper.RemoveAssistant(timeStampToken));
					// Only the tree changed in place is encoded again, so encodedSignature is
					// replaced only when a token was added.
					encodedSignature = contentInfoSequence.FindComponent();
				}
			}
			return encodedSignature;
		}

		internal override List<AsnEncodedData> SelectSolution() {
			List<AsnEncodedData> attributes = new List<AsnEncodedData>();
			// Signing time uses DateTime.Now, the local clock, on each call.
			attributes.Add(new Pkcs9SigningTime(DateTime.Now));
			if (this.signaturePolicyIdentifier != null) {
				var policyAttribute = new Pkcs9AttributeObject(new Oid(ActivatorEditor.ConnectActivity(174917)), this.signaturePolicyIdentifier);
				attributes.Add(policyAttribute);
			}
			// Revocation data is added when either list has entries; the attribute value is the
			// first member of the set at index 1 of the helper's sequence.
			if (this.crlInformation.Count > 0 || this.ocspInformation.Count > 0) {
				ContextService revocationHelper = new ContextService(null);
				Asn1Sequence revocationInfo = revocationHelper.UpdateTemplate(this.crlInformation, this.ocspInformation);
				var revocationAttribute = new Pkcs9AttributeObject(new Oid(ActivatorEditor.ConnectActivity(174970)), (revocationInfo.BatchBuildDatabase[1] as Asn1Set).BatchBuildDatabase[0].FindComponent());
				attributes.Add(revocationAttribute);
			}
			return attributes;
		}
	} 
}
