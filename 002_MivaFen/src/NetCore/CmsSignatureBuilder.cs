/*
 * Builds a detached CMS SignedData container over the bytes of a SignedRangeStream and can fetch
 * RFC 3161 timestamp tokens for it through caller callbacks. Sign copies its settings from a
 * PdfCmsDigitalSignature into fields, hashes the stream, and builds the signed attributes. It then
 * signs their DER SET with the certificate's private key or hands them to OnComputeSignature, and
 * may attach a timestamp over the signature. EncodeContentInfo later rebuilds the signer info from
 * those same fields, so Sign must run first. Until Sign has produced a signature,
 * EncodeContentInfo returns null. TimeStampContent instead hashes the stream itself and requests a
 * timestamp over that digest.
 */
namespace MivaFen.NetCore
{
	internal class CmsSignatureBuilder
	{
		private SignedRangeStream contentStream;
		private System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
		private System.Collections.Generic.List<System.Security.Cryptography.X509Certificates.X509Certificate2> certificateChain;
		private MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
		/// <summary>
		/// Stream digest that goes into the message-digest attribute and into the callback's
		/// ContentHash; TimeStampContent overwrites it with a digest in its own algorithm.
		/// </summary>
		private byte[] contentDigest;
		private byte[] signatureValue;
		private byte[] signaturePolicyIdentifier;
		private System.Collections.Generic.List<byte[]> ocspResponses;
		private System.Collections.Generic.List<byte[]> crlList;
		/// <summary>
		/// When non-null, CreateSignerInfo appends an unsigned-attributes block holding this token.
		/// </summary>
		private byte[] timestampToken;
		internal CmsSignatureBuilder(SignedRangeStream contentStream)
		{
			this.contentStream = contentStream;
		}
		/// <summary>
		/// Steps run in a fixed order: read settings, hash content, build and encode attributes,
		/// sign, then optionally timestamp the signature, which needs the finished signature bytes.
		/// </summary>
		internal void Sign(MivaFen.DigitalSignatures.PdfCmsDigitalSignature cmsSignature)
		{
			certificate = cmsSignature.Certificate;
			certificateChain = cmsSignature.GetCertificateChain(false);
			digestAlgorithm = cmsSignature.SignatureDigestAlgorithm;
			signaturePolicyIdentifier = cmsSignature.SignaturePolicyIdentifier;
			ocspResponses = cmsSignature.OcspInformation;
			crlList = cmsSignature.CrlInformation;
			contentDigest = ComputeContentDigest(this.contentStream, digestAlgorithm);
			// crlList and ocspResponses are dereferenced inside, so the signature object must
			// supply non-null lists, though they may be empty.
			MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence signedAttributes = CreateSignedAttributes(contentDigest, crlList, ocspResponses, signaturePolicyIdentifier);
			// The attributes are built under the [0] tag that SignerInfo uses, but CMS signs their
			// encoding as a universal SET OF, so the items are copied into a plain Asn1Set first.
			MivaFen.DigitalSignatures.Asn1.Asn1Set attributeSet = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			int index = 0;
			while (index < signedAttributes.Items.Count)
			{
				attributeSet.Items.Add(signedAttributes.Items[index]);
				index++;
			}
			// These bytes are what gets hashed and signed, or handed to the callback.
			// EncodeContentInfo rebuilds the attributes from the fields set here, so those fields
			// must hold the same values when the container is written.
			byte[] encodedAttributes = attributeSet.GetDerEncoded();
			if (cmsSignature.OnComputeSignature == null)
			{
				using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = CreateHashAlgorithm(digestAlgorithm))
				{
					byte[] hash = hashAlgorithm.ComputeHash(encodedAttributes);
					string digestOid = GetDigestAlgorithmOid(digestAlgorithm);
					System.Security.Cryptography.AsymmetricAlgorithm privateKey = certificate.PrivateKey;
					System.Security.Cryptography.RSACryptoServiceProvider rsaProvider = privateKey as System.Security.Cryptography.RSACryptoServiceProvider;
					System.Security.Cryptography.DSACryptoServiceProvider dsaProvider = privateKey as System.Security.Cryptography.DSACryptoServiceProvider;
					// An exportable CSP RSA key is copied into a fresh provider and the hash is
					// signed there with PKCS#1 v1.5, the digest OID naming the hash.
					if (rsaProvider != null && rsaProvider.CspKeyContainerInfo.Exportable)
					{
						using (System.Security.Cryptography.RSACryptoServiceProvider rsaSigner = new System.Security.Cryptography.RSACryptoServiceProvider())
						{
							// Keeps the imported private key out of any persistent key container
							// once the provider is disposed.
							rsaSigner.PersistKeyInCsp = false;
							rsaSigner.ImportParameters(rsaProvider.ExportParameters(true));
							signatureValue = rsaSigner.SignHash(hash, digestOid);
						}
					}
					else if (dsaProvider != null && dsaProvider.CspKeyContainerInfo.Exportable)
					{
						using (System.Security.Cryptography.DSACryptoServiceProvider dsaSigner = new System.Security.Cryptography.DSACryptoServiceProvider())
						{
							dsaSigner.PersistKeyInCsp = false;
							System.Security.Cryptography.DSAParameters dsaParameters = dsaProvider.ExportParameters(true);
							dsaSigner.ImportParameters(dsaParameters);
							// DSA signs the leftmost bits of the digest that fit the size of q.
							byte[] dsaHash = hash;
							// Example: a 32-byte SHA-256 digest with a 20-byte q keeps only the
							// first 20 bytes; shorter digests pass unchanged.
							if (dsaHash.Length > dsaParameters.Q.Length)
							{
								dsaHash = new byte[dsaParameters.Q.Length];
								System.Array.Copy(hash, dsaHash, dsaHash.Length);
							}
							// CreateSignature returns r and s back to back at fixed length; CMS
							// needs them as a DER sequence of two integers.
							signatureValue = EncodeDsaSignature(dsaSigner.CreateSignature(dsaHash));
						}
					}
					else if (privateKey is System.Security.Cryptography.DSA)
					{
						// Any other DSA key (not exportable, or not a CSP key) signs in place, on the
						// digest cut to the size of q as above.
						System.Security.Cryptography.DSA dsaKey = (System.Security.Cryptography.DSA)privateKey;
						// Only the public parameters are exported, just to read the length of q.
						byte[] dsaHash = new byte[System.Math.Min(hash.Length, dsaKey.ExportParameters(false).Q.Length)];
						System.Array.Copy(hash, dsaHash, dsaHash.Length);
						signatureValue = EncodeDsaSignature(dsaKey.CreateSignature(dsaHash));
					}
					else
					{
						// Remaining keys, including non-exportable RSA keys, sign through the
						// PKCS#1 formatter, whose hash name must match the digest so the encoded
						// DigestInfo names the right algorithm.
						System.Security.Cryptography.RSAPKCS1SignatureFormatter formatter = new System.Security.Cryptography.RSAPKCS1SignatureFormatter(privateKey);
						switch (digestAlgorithm)
						{
						case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha1:
							formatter.SetHashAlgorithm("SHA1");
							break;
						case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha256:
							formatter.SetHashAlgorithm("SHA256");
							break;
						case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha384:
							formatter.SetHashAlgorithm("SHA384");
							break;
						case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha512:
							formatter.SetHashAlgorithm("SHA512");
							break;
						}
						signatureValue = formatter.CreateSignature(hash);
					}
				}
			}
			else
			{
				// ContentHash is the stream digest carried inside the attributes; the container
				// expects a signature over MessageToSign, as the local branches produce, in the
				// raw form of the certificate's key algorithm.
				MivaFen.DigitalSignatures.PdfComputeSignatureEventData eventData = new MivaFen.DigitalSignatures.PdfComputeSignatureEventData(contentDigest, encodedAttributes);
				cmsSignature.OnComputeSignature(cmsSignature, eventData);
				signatureValue = eventData.Signature;
			}
			// A signature left null by the callback skips the timestamp, and EncodeContentInfo then
			// returns null.
			if (cmsSignature.OnSignatureTimestampNeeded != null && signatureValue != null)
			{
				// The request imprint is the hash of the signature bytes in
				// TimestampDigestAlgorithm, which may differ from the signing digest.
				MivaFen.DigitalSignatures.PdfTimeStampEventData timeStampData = CreateTimeStampRequest(signatureValue, cmsSignature.TimestampDigestAlgorithm, true);
				cmsSignature.OnSignatureTimestampNeeded(timeStampData);
				timestampToken = timeStampData.TimeStampToken;
				// A token supplied directly wins; otherwise a full response is parsed, and a null
				// result from GetTimeStampToken simply leaves the unsigned attributes out.
				if (timestampToken == null)
				{
					if (timeStampData.TimeStampResponse != null)
					{
						timestampToken = GetTimeStampToken(timeStampData.TimeStampResponse);
					}
				}
			}
		}
		/// <summary>
		/// Hashes the whole stream in the given algorithm and sends that digest unhashed as the
		/// imprint. With a null callback nothing is requested and the last stored token, possibly
		/// null, is returned.
		/// </summary>
		internal byte[] TimeStampContent(MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm algorithm, MivaFen.DigitalSignatures.SignatureTimestampNeeded timestampNeeded)
		{
			if (timestampNeeded != null)
			{
				contentDigest = ComputeContentDigest(this.contentStream, algorithm);
				MivaFen.DigitalSignatures.PdfTimeStampEventData timeStampData = CreateTimeStampRequest(contentDigest, algorithm, false);
				timestampNeeded(timeStampData);
				timestampToken = timeStampData.TimeStampToken;
				if (timestampToken == null)
				{
					if (timeStampData.TimeStampResponse != null)
					{
						timestampToken = GetTimeStampToken(timeStampData.TimeStampResponse);
					}
				}
			}
			return timestampToken;
		}
		/// <summary>
		/// Writes ContentInfo { signedData, [0] SignedData { version 1, digest algorithms, data
		/// type without content, [0] certificates, one SignerInfo } }. The content is absent
		/// because the signature is detached and bound through the message-digest attribute.
		/// </summary>
		internal byte[] EncodeContentInfo()
		{
			if (signatureValue == null)
			{
				return null;
			}
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence contentInfo = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			contentInfo.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.7.2"));
			MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence content = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(0, true);
			contentInfo.Items.Add(content);
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence signedData = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			content.Items.Add(signedData);
			signedData.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Integer(1));
			signedData.Items.Add(CreateDigestAlgorithms());
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence dataContentInfo = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			dataContentInfo.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));
			signedData.Items.Add(dataContentInfo);
			MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence certificates = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(0, true);
			signedData.Items.Add(certificates);
			// Each certificate's DER bytes are inserted unchanged, in the order the chain list
			// holds them.
			for (int index = 0; index < certificateChain.Count; index++)
			{
				certificates.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(certificateChain[index].RawData));
			}
			MivaFen.DigitalSignatures.Asn1.Asn1Set signerInfos = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			signedData.Items.Add(signerInfos);
			signerInfos.Items.Add(CreateSignerInfo());
			return contentInfo.GetDerEncoded();
		}
		/// <summary>
		/// Produces a one-element set holding the signing digest's AlgorithmIdentifier with an
		/// explicit NULL parameter.
		/// </summary>
		private MivaFen.DigitalSignatures.Asn1.Asn1Set CreateDigestAlgorithms()
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Set algorithms = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence algorithmIdentifier = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			string digestOid = GetDigestAlgorithmOid(digestAlgorithm);
			algorithmIdentifier.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier(digestOid));
			algorithmIdentifier.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Null());
			algorithms.Items.Add(algorithmIdentifier);
			return algorithms;
		}
		/// <summary>
		/// Maps the four supported digests to their standard OIDs; any other value returns the
		/// empty string.
		/// </summary>
		internal static string GetDigestAlgorithmOid(MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			string oid = "";
			switch (algorithm)
			{
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha1:
				oid = "1.3.14.3.2.26";
				break;
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha256:
				oid = "2.16.840.1.101.3.4.2.1";
				break;
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha384:
				oid = "2.16.840.1.101.3.4.2.2";
				break;
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha512:
				oid = "2.16.840.1.101.3.4.2.3";
				break;
			}
			return oid;
		}
		/// <summary>
		/// SignerInfo version 1 identifies the signer by issuer name and serial number rather than
		/// by key identifier.
		/// </summary>
		private MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateSignerInfo()
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence signerInfo = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			signerInfo.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Integer(1));
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence issuerAndSerial = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			signerInfo.Items.Add(issuerAndSerial);
			issuerAndSerial.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(certificate.IssuerName.RawData));
			// SerialNumber is a big-endian hex string, the same string form EncodeDsaSignature
			// hands to Asn1Integer.
			issuerAndSerial.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Integer(certificate.SerialNumber));
			MivaFen.DigitalSignatures.Asn1.Asn1Set digestAlgorithms = CreateDigestAlgorithms();
			// Reuses the single AlgorithmIdentifier from the set rather than the set itself.
			signerInfo.Items.Add(digestAlgorithms.Items[0]);
			signerInfo.Items.Add(CreateSignedAttributes(contentDigest, crlList, ocspResponses, signaturePolicyIdentifier));
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence signatureAlgorithm = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			// The signature algorithm is the certificate's public-key OID with NULL parameters,
			// not a combined hash-and-key OID; the digest is named separately above.
			signatureAlgorithm.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
			signatureAlgorithm.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Null());
			signerInfo.Items.Add(signatureAlgorithm);
			signerInfo.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1OctetString(signatureValue));
			if (timestampToken != null)
			{
				signerInfo.Items.Add(CreateUnsignedAttributes());
			}
			return signerInfo;
		}
		/// <summary>
		/// Attribute order is content type, message digest, signing certificate, then the policy
		/// and revocation attributes only when present. Empty CRL and OCSP lists both omit the
		/// revocation attribute.
		/// </summary>
		private MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence CreateSignedAttributes(byte[] digest, System.Collections.Generic.List<byte[]> crls, System.Collections.Generic.List<byte[]> ocsps, byte[] policyIdentifier)
		{
			MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence attributes = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(0, true);
			attributes.Items.Add(CreateContentTypeAttribute());
			attributes.Items.Add(CreateMessageDigestAttribute(digest));
			attributes.Items.Add(CreateSigningCertificateV2Attribute(certificate, digestAlgorithm));
			if (policyIdentifier != null)
			{
				attributes.Items.Add(CreateSignaturePolicyAttribute(policyIdentifier));
			}
			if (crls.Count > 0 || ocsps.Count > 0)
			{
				attributes.Items.Add(CreateRevocationInfoArchivalAttribute(crls, ocsps));
			}
			return attributes;
		}
		private MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateContentTypeAttribute()
		{
			// The content-type attribute always declares plain data, matching the encapsulated
			// content type written by EncodeContentInfo.
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence attribute = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence { Items = { new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.9.3") } };
			MivaFen.DigitalSignatures.Asn1.Asn1Set values = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			values.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));
			attribute.Items.Add(values);
			return attribute;
		}
		private MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateMessageDigestAttribute(byte[] digest)
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence attribute = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence { Items = { new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.9.4") } };
			MivaFen.DigitalSignatures.Asn1.Asn1Set values = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			values.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1OctetString(digest));
			attribute.Items.Add(values);
			return attribute;
		}
		/// <summary>
		/// Builds signing-certificate-v2 with one ESSCertIDv2 holding the certificate's DER hash in
		/// the given algorithm. Its AlgorithmIdentifier carries only the OID, without the NULL the
		/// other identifiers here add, and no issuer-serial is written.
		/// </summary>
		internal MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateSigningCertificateV2Attribute(System.Security.Cryptography.X509Certificates.X509Certificate2 signingCertificate, MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] certificateHash = null;
			using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = CreateHashAlgorithm(algorithm))
			{
				certificateHash = hashAlgorithm.ComputeHash(signingCertificate.RawData);
			}
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence attribute = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence { Items = { new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.47") } };
			MivaFen.DigitalSignatures.Asn1.Asn1Set values = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			attribute.Items.Add(values);
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence signingCertificateV2 = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			values.Items.Add(signingCertificateV2);
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence certificateIds = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			signingCertificateV2.Items.Add(certificateIds);
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence certificateId = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			certificateIds.Items.Add(certificateId);
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence hashAlgorithmIdentifier = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			hashAlgorithmIdentifier.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier(GetDigestAlgorithmOid(algorithm)));
			certificateId.Items.Add(hashAlgorithmIdentifier);
			certificateId.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1OctetString(certificateHash));
			return attribute;
		}
		private MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateSignaturePolicyAttribute(byte[] policyIdentifier)
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence attribute = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence { Items = { new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.15") } };
			MivaFen.DigitalSignatures.Asn1.Asn1Set values = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			// The policy identifier bytes are inserted as an already encoded ASN.1 value, so the
			// caller must supply a complete DER element.
			values.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(policyIdentifier));
			attribute.Items.Add(values);
			return attribute;
		}
		/// <summary>
		/// The value is one sequence with an optional [0] holding a sequence of CRLs and an
		/// optional [1] holding a sequence of OCSP responses. An empty list omits its tag, so OCSP
		/// data alone yields only [1]. Each entry is inserted pre-encoded.
		/// </summary>
		internal MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateRevocationInfoArchivalAttribute(System.Collections.Generic.List<byte[]> crls, System.Collections.Generic.List<byte[]> ocsps)
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence attribute = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			attribute.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113583.1.1.8"));
			MivaFen.DigitalSignatures.Asn1.Asn1Set values = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			attribute.Items.Add(values);
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence revocationInfo = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			values.Items.Add(revocationInfo);
			if (crls.Count > 0)
			{
				MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence crlTag = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(0, true);
				revocationInfo.Items.Add(crlTag);
				MivaFen.DigitalSignatures.Asn1.Asn1Sequence crlSequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
				crlTag.Items.Add(crlSequence);
				for (int index = 0; index < crls.Count; index++)
				{
					crlSequence.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(crls[index]));
				}
			}
			if (ocsps.Count > 0)
			{
				MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence ocspTag = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(1, true);
				revocationInfo.Items.Add(ocspTag);
				MivaFen.DigitalSignatures.Asn1.Asn1Sequence ocspSequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
				ocspTag.Items.Add(ocspSequence);
				for (int index = 0; index < ocsps.Count; index++)
				{
					ocspSequence.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(ocsps[index]));
				}
			}
			return attribute;
		}
		/// <summary>
		/// Unsigned attributes use tag [1] and hold only the signature timestamp token.
		/// </summary>
		private MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence CreateUnsignedAttributes()
		{
			MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence attributes = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(1, true);
			attributes.Items.Add(CreateTimeStampTokenAttribute(timestampToken));
			return attributes;
		}
		internal MivaFen.DigitalSignatures.Asn1.Asn1Sequence CreateTimeStampTokenAttribute(byte[] token)
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence attribute = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence { Items = { new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.14") } };
			MivaFen.DigitalSignatures.Asn1.Asn1Set values = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
			// The token is inserted as its own DER ContentInfo, unchanged.
			values.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(token));
			attribute.Items.Add(values);
			return attribute;
		}
		private static byte[] EncodeDsaSignature(byte[] raw)
		{
			// Converts the r||s value into a DER SEQUENCE of two INTEGERs. Leading zero bytes are
			// dropped; Asn1Integer puts one back where the top bit is set.
			int half = raw.Length / 2;
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence sequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			for (int start = 0; start < raw.Length; start += half)
			{
				int first = start;
				// Stops one byte short of the half, so an all-zero half still leaves one byte and
				// encodes as zero.
				while (first < start + half - 1 && raw[first] == 0)
				{
					first++;
				}
				// BitConverter yields pairs like 7F-1A, and removing the dashes gives the hex
				// string Asn1Integer parses.
				sequence.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Integer(System.BitConverter.ToString(raw, first, start + half - first).Replace("-", "")));
			}
			return sequence.GetDerEncoded();
		}
		/// <summary>
		/// Reads in 64 KiB chunks and finishes the hash when the running total reaches
		/// stream.Length. The stream must be read from its start and yield exactly Length bytes.
		/// Example: 100000 bytes are read as 65536, then 34464, which ends the hash.
		/// </summary>
		private byte[] ComputeContentDigest(SignedRangeStream stream, MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] digest = null;
			using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = CreateHashAlgorithm(algorithm))
			{
				byte[] buffer = new byte[65536];
				int totalRead = 0;
				int bytesRead;
				while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					totalRead += bytesRead;
					if (totalRead == stream.Length)
					{
						hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
					}
					else
					{
						// The output buffer is the input buffer itself; the copied bytes are not
						// used.
						hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
					}
				}
				digest = hashAlgorithm.Hash;
			}
			return digest;
		}
		/// <summary>
		/// Returns a new CSP-based hash for the four supported digests and null for any other
		/// value; callers own and dispose it.
		/// </summary>
		internal static System.Security.Cryptography.HashAlgorithm CreateHashAlgorithm(MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			System.Security.Cryptography.HashAlgorithm hashAlgorithm = null;
			switch (algorithm)
			{
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha1:
				hashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
				break;
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha256:
				hashAlgorithm = new System.Security.Cryptography.SHA256CryptoServiceProvider();
				break;
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha384:
				hashAlgorithm = new System.Security.Cryptography.SHA384CryptoServiceProvider();
				break;
			case MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm.Sha512:
				hashAlgorithm = new System.Security.Cryptography.SHA512CryptoServiceProvider();
				break;
			}
			return hashAlgorithm;
		}
		/// <summary>
		/// Builds an RFC 3161 TimeStampReq with version 1, message imprint, nonce and certReq, and
		/// no policy. hashData true hashes the data first, as for signature timestamps; false
		/// treats data as the digest already.
		/// </summary>
		internal MivaFen.DigitalSignatures.PdfTimeStampEventData CreateTimeStampRequest(byte[] data, MivaFen.DigitalSignatures.PdfDigitalSignatureDigestAlgorithm algorithm, bool hashData)
		{
			byte[] messageImprint = data;
			if (hashData)
			{
				using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = CreateHashAlgorithm(algorithm))
				{
					messageImprint = hashAlgorithm.ComputeHash(data);
				}
			}
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence algorithmIdentifier = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			algorithmIdentifier.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier(GetDigestAlgorithmOid(algorithm)));
			algorithmIdentifier.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Null());
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence imprintSequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			imprintSequence.Items.Add(algorithmIdentifier);
			imprintSequence.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1OctetString(messageImprint));
			MivaFen.DigitalSignatures.Asn1.Asn1Sequence request = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
			request.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Integer(1));
			request.Items.Add(imprintSequence);
			byte[] nonceBytes = new byte[4];
			using (System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				random.GetBytes(nonceBytes);
			}
			// Four random bytes become an int with the sign bit cleared, so the nonce is a
			// non-negative INTEGER; bytes reading as -5 give 2147483643.
			int nonce = System.BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue;
			request.Items.Add(new MivaFen.DigitalSignatures.Asn1.Asn1Integer(nonce));
			// certReq TRUE asks the authority to include its signing certificate in the token.
			request.Items.Add(new Asn1Boolean(true));
			return new MivaFen.DigitalSignatures.PdfTimeStampEventData(messageImprint, request.GetDerEncoded());
		}
		/// <summary>
		/// A response is a sequence of status info and an optional token. The status node is parsed
		/// again, and the token's full encoding is returned only for an INTEGER status whose byte
		/// at index 2 of its encoding is zero, the value granted. Any parse failure or index error
		/// is swallowed and yields null.
		/// </summary>
		internal byte[] GetTimeStampToken(byte[] response)
		{
			byte[] token = null;
			try
			{
				System.Collections.Generic.List<Asn1TreeNode> responseObjects = Asn1TreeParser.ParseNodes(response, 2);
				System.Collections.Generic.List<Asn1TreeNode> statusObjects = Asn1TreeParser.ParseNodes(responseObjects[0].Children[0].Value, 1);
				if (statusObjects[0].Tag == 2)
				{
					if (statusObjects[0].Data[2] == 0)
					{
						token = responseObjects[0].Children[1].Data;
					}
				}
			}
			catch
			{
			}
			return token;
		}
	}
}
namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Carries the data to OnComputeSignature: ContentHash is the stream digest and MessageToSign
	/// the DER SET of signed attributes. The handler stores its result in Signature, and a null
	/// there makes EncodeContentInfo return null.
	/// </summary>
	public class PdfComputeSignatureEventData
	{
		private byte[] contentHash;
		private byte[] messageToSign;
		private byte[] signature;
		internal PdfComputeSignatureEventData(byte[] contentHash, byte[] messageToSign)
		{
			this.contentHash = contentHash;
			this.messageToSign = messageToSign;
		}
		public byte[] ContentHash
		{
			get
			{
				return contentHash;
			}
		}
		public byte[] MessageToSign
		{
			get
			{
				return messageToSign;
			}
		}
		/// <summary>
		/// Read once right after the handler returns, then written as the SignerInfo signature
		/// octets without any change.
		/// </summary>
		public byte[] Signature
		{
			get
			{
				return signature;
			}
			set
			{
				signature = value;
			}
		}
	}
}
