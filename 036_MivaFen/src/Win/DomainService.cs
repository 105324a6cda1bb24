/*
 * Builds a detached CMS (PKCS #7) SignedData block over the bytes read from a BookmarkCollection,
 * plus RFC 3161 timestamp requests for the signature or for the document itself. UncheckConnection
 * must run first. It copies the signer settings into fields, hashes the data, signs the signed
 * attributes (itself or through a caller callback) and may fetch a signature timestamp.
 * CheckSelection then reads those same fields to assemble the final encoding. DeployDirectory
 * shares the digest and timestamp fields, so calling it between those two steps changes what
 * CheckSelection writes.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
	/// <summary>
	/// CMS (PKCS #7) signature creation.
	/// </summary>
	/// <seealso href="http://tools.ietf.org/html/rfc5652">http://tools.ietf.org/html/rfc5652.</seealso>
	/// <seealso href="http://www.rfc-editor.org/rfc/rfc2315.txt">http://www.rfc-editor.org/rfc/rfc2315.txt.</seealso>
	class DomainService
	{
		/// <summary>
		/// Read from start to end by ComputeDigest each time a digest is needed.
		/// </summary>
		BookmarkCollection data;
		System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
		List<System.Security.Cryptography.X509Certificates.X509Certificate2> certificates;
		PdfDigitalSignatureDigestAlgorithm signatureDigestAlgorithm;
		/// <summary>
		/// Shared by UncheckConnection, DeployDirectory and CreateSignerInfo. Whichever call ran
		/// last decides the value placed in the message-digest attribute.
		/// </summary>
		byte[] digest;
		/// <summary>
		/// Raw signature value. While it is null, CheckSelection returns null and no signature
		/// timestamp is requested.
		/// </summary>
		byte[] signature;
		byte[] signaturePolicyIdentifier;
		List<byte[]> ocspList;
		List<byte[]> crlList;
		/// <summary>
		/// Timestamp token set by either timestamp path. When it is non-null, CreateSignerInfo adds
		/// it as an unsigned attribute.
		/// </summary>
		byte[] timestamp;

		/// <summary>
		/// Initializes a new instance of the <see cref="DomainService"/> class.
		/// </summary>
		/// <param name="data">Input data.</param>
		internal DomainService(BookmarkCollection data)
		{
			this.data = data;
		}

		/// <summary>
		/// Signs the data with the settings from the given signature object. Results stay in the
		/// fields for CheckSelection. The digest, certificate, policy and revocation lists stored
		/// here must not change afterwards, because CreateSignerInfo rebuilds the signed attributes
		/// from them and the result must match what was signed.
		/// </summary>
		internal void UncheckConnection(MivaFen.DigitalSignatures.PdfCmsDigitalSignature signature)
		{
			this.certificate = signature.Certificate;
			this.certificates = signature.ViewForm(false);
			this.signatureDigestAlgorithm = signature.SignatureDigestAlgorithm;
			this.signaturePolicyIdentifier = signature.SignaturePolicyIdentifier;
			this.ocspList = signature.OcspInformation;
			this.crlList = signature.CrlInformation;

			// The document digest goes into the message-digest attribute, so it must be computed
			// before the signed attributes are built.
			digest = ComputeDigest(this.data, this.signatureDigestAlgorithm);

			// CMS signs the signed attributes encoded as a plain SET, while the SignerInfo carries
			// them under a [0] tag. The children are therefore copied into an Asn1Set, and only
			// its bytes are signed.
			var signedAttrs = CreateSignedAttributes(digest, crlList, ocspList, signaturePolicyIdentifier);
			Asn1Set signedAttrsSet = new Asn1Set();
			for (int i = 0; i < signedAttrs.DeployDirectory.Count; i++)
			{
				signedAttrsSet.DeployDirectory.Add(signedAttrs.DeployDirectory[i]);
			}

			byte[] dataToSign = signedAttrsSet.CloseTextFile();

			// With no OnComputeSignature callback, the certificate's own private key signs.
			// Otherwise the callback receives the document digest and the bytes to sign, and
			// returns the signature.
			if (signature.OnComputeSignature == null)
			{
				// The signed-attribute bytes are hashed with the same algorithm as the document,
				// and that hash is what SignHash or CreateSignature receive.
				using (System.Security.Cryptography.HashAlgorithm signedAttrsHash = AttachEditor(this.signatureDigestAlgorithm))
				{
					byte[] signedAttrsHashValue = signedAttrsHash.ComputeHash(dataToSign);
					string rsaSignatureDigestAlgorithm = ViewSelection(this.signatureDigestAlgorithm);

					System.Security.Cryptography.AsymmetricAlgorithm privateKey = this.certificate.PrivateKey;
					System.Security.Cryptography.RSACryptoServiceProvider rsaCryptoServiceProvider = privateKey as System.Security.Cryptography.RSACryptoServiceProvider;
					// An exportable RSA key is copied into a new in-memory provider before
					// signing. A key that cannot be exported falls through to the DSA check and
					// then to the PKCS #1 formatter, which uses the key object directly.
					if (rsaCryptoServiceProvider != null && rsaCryptoServiceProvider.CspKeyContainerInfo.Exportable)
					{
						System.Security.Cryptography.RSAParameters rsaPrivateKeyParameters = rsaCryptoServiceProvider.ExportParameters(true);
						using (System.Security.Cryptography.RSACryptoServiceProvider newRSACryptoServiceProvider = new System.Security.Cryptography.RSACryptoServiceProvider())
						{
							// PersistKeyInCsp false keeps the imported copy from being saved to a
							// key container when the provider is disposed.
							newRSACryptoServiceProvider.PersistKeyInCsp = false;
							newRSACryptoServiceProvider.ImportParameters(rsaPrivateKeyParameters);
							this.signature = newRSACryptoServiceProvider.SignHash(signedAttrsHashValue, rsaSignatureDigestAlgorithm);
						}
					}
					else
					{
						System.Security.Cryptography.DSACryptoServiceProvider dsaCryptoServiceProvider = privateKey as System.Security.Cryptography.DSACryptoServiceProvider;
						if (dsaCryptoServiceProvider != null && dsaCryptoServiceProvider.CspKeyContainerInfo.Exportable)
						{
							System.Security.Cryptography.DSAParameters dsaPrivateParameters = dsaCryptoServiceProvider.ExportParameters(true);
							using (System.Security.Cryptography.DSACryptoServiceProvider newDSACryptoServiceProvider = new System.Security.Cryptography.DSACryptoServiceProvider())
							{
								newDSACryptoServiceProvider.PersistKeyInCsp = false;
								newDSACryptoServiceProvider.ImportParameters(dsaPrivateParameters);
								this.signature = newDSACryptoServiceProvider.SignHash(signedAttrsHashValue, rsaSignatureDigestAlgorithm);
							}
						}
						else
						{
							// The formatter needs its hash algorithm set to match the hash it is
							// given. The switch covers the same four enum values as ViewSelection
							// and AttachEditor.
							System.Security.Cryptography.RSAPKCS1SignatureFormatter rsaSignatureFormatter = new System.Security.Cryptography.RSAPKCS1SignatureFormatter(privateKey);
							switch (this.signatureDigestAlgorithm)
							{
								case PdfDigitalSignatureDigestAlgorithm.Sha1:
									rsaSignatureFormatter.SetHashAlgorithm(DeploymentList.DeleteControl(174377));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha256:
									rsaSignatureFormatter.SetHashAlgorithm(DeploymentList.DeleteControl(174386));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha384:
									rsaSignatureFormatter.SetHashAlgorithm(DeploymentList.DeleteControl(174399));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha512:
									rsaSignatureFormatter.SetHashAlgorithm(DeploymentList.DeleteControl(174412));
									break;
							}

							this.signature = rsaSignatureFormatter.CreateSignature(signedAttrsHashValue);
						}
					}
				}
			}
			else
			{
				// The callback's Signature property is taken as is. If the callback leaves it
				// null, the signature field stays null and CheckSelection later returns null.
				PdfComputeSignatureEventData cmsComputeSignatureEventData = new PdfComputeSignatureEventData(digest, dataToSign);
				signature.OnComputeSignature(signature, cmsComputeSignatureEventData);
				this.signature = cmsComputeSignatureEventData.Signature;
			}

			// A signature timestamp is requested only after a signature exists. The request
			// imprint is the hash of the signature value under TimestampDigestAlgorithm, hence
			// generateHash is true.
			if (signature.OnSignatureTimestampNeeded != null && this.signature != null)
			{
				var cmsTimeStampEventData = JoinForm(this.signature, signature.TimestampDigestAlgorithm, true);
				signature.OnSignatureTimestampNeeded(cmsTimeStampEventData);

				this.timestamp = cmsTimeStampEventData.TimeStampToken;
				// The handler may return either a ready token or a full response. The response is
				// parsed only when no token was given.
				if (this.timestamp == null)
				{
					if (cmsTimeStampEventData.TimeStampResponse != null)
					{
						this.timestamp = UncheckResource(cmsTimeStampEventData.TimeStampResponse);
					}
				}
			}
		}

		/// <summary>
		/// Requests a document timestamp. The data is digested with the given algorithm and sent
		/// unhashed again (generateHash false). The handler's token, or one parsed from its
		/// response, replaces the timestamp field. With a null handler, the timestamp already
		/// stored is returned unchanged, possibly null.
		/// </summary>
		internal byte[] DeployDirectory(PdfDigitalSignatureDigestAlgorithm digestAlgorithm, MivaFen.DigitalSignatures.SignatureTimestampNeeded timeStampNeeded)
		{
			if (timeStampNeeded != null)
			{
				// Overwrites the shared digest field, which CreateSignerInfo later writes into the
				// message-digest attribute.
				digest = ComputeDigest(this.data, digestAlgorithm);
				var timeStampArgs = JoinForm(digest, digestAlgorithm, false);
				timeStampNeeded(timeStampArgs);

				this.timestamp = timeStampArgs.TimeStampToken;

				if (this.timestamp == null)
				{
					if (timeStampArgs.TimeStampResponse != null)
					{
						this.timestamp = UncheckResource(timeStampArgs.TimeStampResponse);
					}
				}
			}

			return this.timestamp;
		}

		/// <summary>
		/// Assembles ContentInfo { OID, [0] SignedData } from the state left by UncheckConnection.
		/// It returns the encoded bytes, or null when no signature was produced.
		/// </summary>
		internal byte[] CheckSelection()
		{
			if (this.signature == null)
			{
				return null;
			}

			Asn1Sequence pkcs7SignedData = new Asn1Sequence();
			pkcs7SignedData.DeployDirectory.Add(new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174076)));
			var signedDataContentTag = new Asn1ContextSpecificSequence(0, true);
			pkcs7SignedData.DeployDirectory.Add(signedDataContentTag);

			Asn1Sequence signedData = new Asn1Sequence();
			signedDataContentTag.DeployDirectory.Add(signedData);

			// SignedData version 1, matching the issuerAndSerialNumber form used in the
			// SignerInfo.
			signedData.DeployDirectory.Add(new Asn1Integer(1));
			signedData.DeployDirectory.Add(CreateDigestAlgorithmsSet());
			// The encapsulated content holds only its type OID with no content. The signed bytes
			// must be supplied separately to verify.
			Asn1Sequence contentInfo = new Asn1Sequence();
			contentInfo.DeployDirectory.Add(new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174425)));
			signedData.DeployDirectory.Add(contentInfo);
			// Every certificate from ViewForm is embedded under [0] as its raw encoding, in list
			// order.
			Asn1ContextSpecificSequence certificatesTag = new Asn1ContextSpecificSequence(0, true);

			signedData.DeployDirectory.Add(certificatesTag);
			for (int i = 0; i < this.certificates.Count; i++)
			{
				certificatesTag.DeployDirectory.Add(new Asn1EncodedData(this.certificates[i].RawData));
			}

			// Exactly one SignerInfo is written.
			Asn1Set signerInfos = new Asn1Set();
			signedData.DeployDirectory.Add(signerInfos);

			signerInfos.DeployDirectory.Add(CreateSignerInfo());

			return pkcs7SignedData.CloseTextFile();
		}

		/// <summary>
		/// One-element set holding the signer's digest algorithm with a NULL parameter.
		/// CreateSignerInfo reuses its single element so both places name the same algorithm.
		/// </summary>
		Asn1Set CreateDigestAlgorithmsSet()
		{
			Asn1Set digestAlgorithmsSet = new Asn1Set();

			Asn1Sequence digestAlgorithm = new Asn1Sequence();
			string digestAlgorithmOid = ViewSelection(this.signatureDigestAlgorithm);
			digestAlgorithm.DeployDirectory.Add(new Asn1ObjectIdentifier(digestAlgorithmOid));
			digestAlgorithm.DeployDirectory.Add(new Asn1Null());

			digestAlgorithmsSet.DeployDirectory.Add(digestAlgorithm);

			return digestAlgorithmsSet;
		}

		/// <summary>
		/// Maps the digest enum to the string used both as an algorithm OID and as the hash name
		/// for SignHash. Any other value yields an empty string.
		/// </summary>
		internal static string ViewSelection(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			string digestAlgorithmOid = "";
			switch (digestAlgorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					digestAlgorithmOid = DeploymentList.DeleteControl(174117); //SHA1
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					digestAlgorithmOid = DeploymentList.DeleteControl(174144); //SHA-256
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					digestAlgorithmOid = DeploymentList.DeleteControl(174189); //SHA-384
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					digestAlgorithmOid = DeploymentList.DeleteControl(174234); //SHA-512
					break;
			}

			return digestAlgorithmOid;
		}

		/// <summary>
		/// Builds the SignerInfo fields in CMS order: version, signer identifier, digest algorithm,
		/// signed attributes, signature algorithm, signature, then optional unsigned attributes.
		/// The signed attributes are rebuilt here with the same inputs UncheckConnection signed.
		/// </summary>
		Asn1Sequence CreateSignerInfo()
		{
			Asn1Sequence signerInfo = new Asn1Sequence();

			//version
			signerInfo.DeployDirectory.Add(new Asn1Integer(1));

			//issuerAndSerialNumber 
			Asn1Sequence issuerAndSerialNumber = new Asn1Sequence();
			issuerAndSerialNumber.DeployDirectory.Add(new Asn1EncodedData(this.certificate.IssuerName.RawData));
			// The certificate's issuer name is embedded as its raw encoded bytes, and its
			// SerialNumber string is passed to Asn1Integer.
			issuerAndSerialNumber.DeployDirectory.Add(new Asn1Integer(this.certificate.SerialNumber));

			signerInfo.DeployDirectory.Add(issuerAndSerialNumber);
			//digest algorithm

			Asn1Set digestAlgorithms = CreateDigestAlgorithmsSet();
			signerInfo.DeployDirectory.Add(digestAlgorithms.DeployDirectory[0]);

			//signedAttrs
			signerInfo.DeployDirectory.Add(CreateSignedAttributes(digest, crlList, ocspList, signaturePolicyIdentifier));

			//signature algorithm
			Asn1Sequence signatureAlgorithm = new Asn1Sequence();
			// The signature algorithm is taken from the certificate's public key OID with a NULL
			// parameter, not from the digest setting.
			signatureAlgorithm.DeployDirectory.Add(new Asn1ObjectIdentifier(this.certificate.PublicKey.Oid.Value));
			signatureAlgorithm.DeployDirectory.Add(new Asn1Null());

			signerInfo.DeployDirectory.Add(signatureAlgorithm);

			//signature 
			signerInfo.DeployDirectory.Add(new Asn1OctetString(this.signature));

			//unsigned attributes
			if (this.timestamp != null)
			{
				// Unsigned attributes are added only when a token exists, so the signature value
				// stays the last field otherwise.
				signerInfo.DeployDirectory.Add(CreateUnsignedAttributes());
			}

			return signerInfo;
		}

		/// <summary>
		/// Attribute order is fixed: content type, message digest, signing certificate, then
		/// optional policy and revocation values. Both lists must be non-null, since their Count is
		/// read.
		/// </summary>
		Asn1ContextSpecificSequence CreateSignedAttributes(byte[] messageDigest, List<byte[]> crlList, List<byte[]> ocspList, byte[] encStatement)
		{
			var signedAttrsTag = new Asn1ContextSpecificSequence(0, true);

			signedAttrsTag.DeployDirectory.Add(CreateContentTypeAttribute());
			signedAttrsTag.DeployDirectory.Add(CreateMessageDigestAttribute(messageDigest));
			signedAttrsTag.DeployDirectory.Add(ReduceCondition(this.certificate, this.signatureDigestAlgorithm));

			// The policy bytes are embedded as given, so they must already be a complete encoding.
			if (encStatement != null)
			{
				signedAttrsTag.DeployDirectory.Add(CreateSignaturePolicyAttribute(encStatement));
			}

			// Revocation values are added when at least one CRL or OCSP entry exists. For example,
			// one CRL and no OCSP still adds the attribute.
			if (crlList.Count > 0 || ocspList.Count > 0)
			{
				signedAttrsTag.DeployDirectory.Add(AttachResource(crlList, ocspList));
			}

			return signedAttrsTag;
		}

		/// <summary>
		/// Attribute { OID, SET { content type OID } }. The value OID is the same one
		/// CheckSelection writes as the encapsulated content type, so the two agree.
		/// </summary>
		Asn1Sequence CreateContentTypeAttribute()
		{
			Asn1Sequence contentType = new Asn1Sequence()
			{
				DeployDirectory = 
			{
				new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174466))
			}
			};

			var valueSet = new Asn1Set();
			valueSet.DeployDirectory.Add(new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174425)));
			contentType.DeployDirectory.Add(valueSet);

			return contentType;
		}

		/// <summary>
		/// Attribute { OID, SET { OCTET STRING digest } } carrying the document digest that the
		/// signature covers.
		/// </summary>
		Asn1Sequence CreateMessageDigestAttribute(byte[] messageDigest)
		{
			Asn1Sequence messageDigestAttr = new Asn1Sequence()
			{
				DeployDirectory =
				{
					new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174507))
				}
			};

			var valueSet = new Asn1Set();
			valueSet.DeployDirectory.Add(new Asn1OctetString(messageDigest));

			messageDigestAttr.DeployDirectory.Add(valueSet);
			return messageDigestAttr;
		}

		/// <summary>
		/// Signing-certificate attribute. The certificate's raw bytes are hashed with the given
		/// algorithm and nested as attribute, set, signing-certificate sequence, certificate list,
		/// then one hash entry of algorithm plus hash.
		/// </summary>
		internal Asn1Sequence ReduceCondition(System.Security.Cryptography.X509Certificates.X509Certificate2 signingCertificate, PdfDigitalSignatureDigestAlgorithm idDigestAlgorithm)
		{
			byte[] signingCertificateCer = null;
			using (System.Security.Cryptography.HashAlgorithm hasher = AttachEditor(idDigestAlgorithm))
			{
				// The hash covers the whole encoded certificate (RawData), not only its public
				// key.
				signingCertificateCer = hasher.ComputeHash(signingCertificate.RawData);
			}

			Asn1Sequence signingCertAttr = new Asn1Sequence()
			{
				DeployDirectory =
				{
					new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174548))
				}
			};

			// Each new sequence is attached to its parent before it is filled. The nesting is
			// fixed at creation, and filling order does not matter.
			Asn1Set valueSet = new Asn1Set();
			signingCertAttr.DeployDirectory.Add(valueSet);
			Asn1Sequence signingCertificateSeq = new Asn1Sequence();
			valueSet.DeployDirectory.Add(signingCertificateSeq);
			Asn1Sequence certificateHashSeq = new Asn1Sequence();
			signingCertificateSeq.DeployDirectory.Add(certificateHashSeq);
			Asn1Sequence certHashSeq = new Asn1Sequence();
			certificateHashSeq.DeployDirectory.Add(certHashSeq);
			Asn1Sequence digestAlgorithmSeq = new Asn1Sequence();
			digestAlgorithmSeq.DeployDirectory.Add(new Asn1ObjectIdentifier(ViewSelection(idDigestAlgorithm)));
			certHashSeq.DeployDirectory.Add(digestAlgorithmSeq);
			certHashSeq.DeployDirectory.Add(new Asn1OctetString(signingCertificateCer));

			return signingCertAttr;
		}

		/// <summary>
		/// Attribute { OID, SET { policy } } with the caller's pre-encoded policy bytes copied in
		/// verbatim.
		/// </summary>
		Asn1Sequence CreateSignaturePolicyAttribute(byte[] encStatement)
		{
			Asn1Sequence encStatementAttr = new Asn1Sequence()
			{
				DeployDirectory =
				{
					new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174601))
				}
			};

			Asn1Set valueSet = new Asn1Set();
			valueSet.DeployDirectory.Add(new Asn1EncodedData(encStatement));
			encStatementAttr.DeployDirectory.Add(valueSet);

			return encStatementAttr;
		}

		/// <summary>
		/// Revocation-values attribute: OID, then SET { SEQUENCE { [0] CRLs, [1] OCSP responses }
		/// }. A tag is left out when its list is empty. For example, two CRLs and no OCSP give only
		/// [0] with two entries.
		/// </summary>
		internal Asn1Sequence AttachResource(List<byte[]> crlList, List<byte[]> ocspList)
		{
			Asn1Sequence revocationValues = new Asn1Sequence();
			revocationValues.DeployDirectory.Add(new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174654)));

			var valueSet = new Asn1Set();
			revocationValues.DeployDirectory.Add(valueSet);

			Asn1Sequence sequence = new Asn1Sequence();
			valueSet.DeployDirectory.Add(sequence);

			// Each CRL is inserted as already-encoded bytes, in list order.
			if (crlList.Count > 0)
			{
				var crlValuesTag = new Asn1ContextSpecificSequence(0, true);
				sequence.DeployDirectory.Add(crlValuesTag);
				Asn1Sequence crlValues = new Asn1Sequence();
				crlValuesTag.DeployDirectory.Add(crlValues);
				for (int i = 0; i < crlList.Count; i++)
				{
					crlValues.DeployDirectory.Add(new Asn1EncodedData(crlList[i]));
				}
			}

			// OCSP entries use tag [1], so a reader can tell them from CRLs even when only one
			// kind is present.
			if (ocspList.Count > 0)
			{
				var ocspValuesTag = new Asn1ContextSpecificSequence(1, true);
				sequence.DeployDirectory.Add(ocspValuesTag);
				Asn1Sequence ocspValues = new Asn1Sequence();
				ocspValuesTag.DeployDirectory.Add(ocspValues);

				for (int i = 0; i < ocspList.Count; i++)
				{
					ocspValues.DeployDirectory.Add(new Asn1EncodedData(ocspList[i]));
				}
			}

			return revocationValues;
		}

		/// <summary>
		/// Wraps the single timestamp attribute in the [1] tag that marks unsigned attributes in a
		/// SignerInfo.
		/// </summary>
		Asn1ContextSpecificSequence CreateUnsignedAttributes()
		{
			return new Asn1ContextSpecificSequence(1, true)
			{
				DeployDirectory =
				{
					LoadPath(this.timestamp)
				}
			};
		}

		/// <summary>
		/// Timestamp attribute { OID, SET { token } }. The token bytes are embedded unchanged, so
		/// they must be a complete encoding.
		/// </summary>
		internal Asn1Sequence LoadPath(byte[] ts)
		{
			Asn1Sequence tstInfo = new Asn1Sequence()
			{
				DeployDirectory =
				{
					new Asn1ObjectIdentifier(DeploymentList.DeleteControl(174695))
				}
			};

			Asn1Set valueSet = new Asn1Set();
			valueSet.DeployDirectory.Add(new Asn1EncodedData(ts));
			tstInfo.DeployDirectory.Add(valueSet);
			return tstInfo;
		}

		/// <summary>
		/// Hashes the whole data source in 64 KiB chunks and returns the final hash.
		/// </summary>
		byte[] ComputeDigest(BookmarkCollection data, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			byte[] digest = null;
			using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = AttachEditor(digestAlgorithm))
			{
				byte[] buffer = new byte[65536];
				int totalBytesRead = 0;
				int bytesRead;
				while ((bytesRead = data.Read(buffer, 0, buffer.Length)) > 0)
				{
					totalBytesRead += bytesRead;
					// The last block is detected by comparing the running total to data.Length.
					// For 150000 bytes, the reads of 65536 and 131072 total go to TransformBlock
					// and the final 18928 bytes to TransformFinalBlock.
					if (totalBytesRead == data.Length)
					{
						hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
					}
					else
					{
						hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
					}
				}
				digest = hashAlgorithm.Hash;
			}

			return digest;
		}

		/// <summary>
		/// Returns a new hasher for the four known digest values, or null for any other value.
		/// Callers dispose it through using.
		/// </summary>
		internal static System.Security.Cryptography.HashAlgorithm AttachEditor(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			System.Security.Cryptography.HashAlgorithm hashAlgorithm = null;
			switch (digestAlgorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					hashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					hashAlgorithm = new System.Security.Cryptography.SHA256CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					hashAlgorithm = new System.Security.Cryptography.SHA384CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					hashAlgorithm = new System.Security.Cryptography.SHA512CryptoServiceProvider();
					break;
			}

			return hashAlgorithm;
		}

		/// <summary>
		/// Builds a timestamp request (version, message imprint, nonce, then a ControlConverter
		/// element). It returns event data holding the imprint hash and the encoded request.
		/// </summary>
		internal MivaFen.DigitalSignatures.PdfTimeStampEventData JoinForm(byte[] signature, PdfDigitalSignatureDigestAlgorithm digestAlgorithm, bool generateHash)
		{
			// With generateHash false the input is used as the imprint directly, which
			// DeployDirectory relies on when it passes an existing digest.
			byte[] hash = signature;
			if (generateHash)
			{
				using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = AttachEditor(digestAlgorithm))
				{
					hash = hashAlgorithm.ComputeHash(signature);
				}
			}

			//timestamp request
			Asn1Sequence tsp = new Asn1Sequence();

			Asn1Sequence digestAlgorithmSeq = new Asn1Sequence();
			digestAlgorithmSeq.DeployDirectory.Add(new Asn1ObjectIdentifier(ViewSelection(digestAlgorithm)));
			digestAlgorithmSeq.DeployDirectory.Add(new Asn1Null());

			//Message imprint
			Asn1Sequence messageImprint = new Asn1Sequence();
			messageImprint.DeployDirectory.Add(digestAlgorithmSeq);
			messageImprint.DeployDirectory.Add(new Asn1OctetString(hash));
			tsp.DeployDirectory.Add(new Asn1Integer(1)); //version
			tsp.DeployDirectory.Add(messageImprint);

			byte[] nonceBytes = new byte[4];
			using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				rng.GetBytes(nonceBytes);
			}
			// Masking with int.MaxValue clears the sign bit so the nonce is never negative. For
			// example, ToInt32 giving -5 becomes 2147483643.
			tsp.DeployDirectory.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue));  //nonce

			tsp.DeployDirectory.Add(new ControlConverter(true));

			return new MivaFen.DigitalSignatures.PdfTimeStampEventData(hash, tsp.CloseTextFile());
		}

		/// <summary>
		/// Extracts the token from a timestamp response. It returns null when the status check does
		/// not pass or when parsing throws.
		/// </summary>
		internal byte[] UncheckResource(byte[] value)
		{
			byte[] timeStampToken = null;

			try
			{
				//TimeStampResponse ::= SEQUENCE {
				//    status                  PKIStatusInfo,
				//    timeStampToken          TimeStampToken     OPTIONAL
				//}
				var timeStampResponseNodes = TeltanexContext.ReduceConnection(value, 2);

				//PKIStatusInfo ::= SEQUENCE {
				//	status        PKIStatus,
				//	statusString  PKIFreeText     OPTIONAL,
				//	failInfo      PKIFailureInfo  OPTIONAL }

				var statusNodes = TeltanexContext.ReduceConnection(timeStampResponseNodes[0].EnableEmulator[0].Allocate, 1);

				//PKIStatus: INTEGER {
				//	granted                (0),
				//	grantedWithMods        (1),
				//	rejection              (2),
				//	waiting                (3),
				//	revocationWarning      (4),
				//	revocationNotification (5) }
				if (statusNodes[0].ViewForm == 2)
				{
					// The token is read from the response's second node only when both status
					// checks pass. Otherwise null is returned.
					if (statusNodes[0].SearchContext[2] == 0)
					{
						timeStampToken = timeStampResponseNodes[0].EnableEmulator[1].SearchContext;
					}
				}
			}
			catch
			{
			}

			return timeStampToken;
		}
	}
}
