/*
 * Produces a detached CMS SignedData blob for a signature in two steps. DisconnectBookmark hashes
 * the content stream and builds the signed attributes. It then signs them, either with the
 * certificate's private key or through the OnComputeSignature callback, and can request a
 * timestamp over the signature. InsertDatabase then assembles the ContentInfo, the certificates
 * and one SignerInfo from the fields that step filled. DisconnectBookmark must therefore run
 * first, and the fields should stay unchanged in between, because the signer info rebuilds the
 * signed attributes from them and must match the bytes that were signed. PrintFile reuses the same
 * helpers to get a timestamp over the content digest alone.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Builds a CMS (PKCS#7) signed data structure for a digital signature.
	/// </summary>
	internal class BookmarkStream
	{
		/// <summary>
		/// Read to its end by ComputeContentDigest, which compares the running byte count with the
		/// stream's Length to find the last block.
		/// </summary>
		private CommandHelper contentStream;
		private X509Certificate2 signingCertificate;
		private List<X509Certificate2> certificateChain;
		private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
		/// <summary>
		/// Set by DisconnectBookmark and replaced by PrintFile when it gets a callback;
		/// CreateSignerInfo reads whichever value is current, so a PrintFile call between signing
		/// and InsertDatabase changes the digest the signer info carries.
		/// </summary>
		private byte[] contentDigest;
		/// <summary>
		/// Stays null until DisconnectBookmark signs or the callback supplies a value; while null,
		/// InsertDatabase returns null and no signature timestamp is requested.
		/// </summary>
		private byte[] signatureValue;
		private byte[] signaturePolicyIdentifier;
		private List<byte[]> ocspResponses;
		private List<byte[]> crls;
		/// <summary>
		/// Filled by either DisconnectBookmark or PrintFile; when non-null, CreateSignerInfo
		/// appends it as an unsigned attribute.
		/// </summary>
		private byte[] timeStampToken;

		/// <summary>
		/// Constructor.
		/// Initializes instance with the stream holding the signed content.
		/// </summary>
		internal BookmarkStream(CommandHelper contentStream)
		{
			this.contentStream = contentStream;
		}

		/// <summary>
		/// Create signature.
		/// </summary>
		internal void DisconnectBookmark(PdfCmsDigitalSignature signature)
		{
			signingCertificate = signature.Certificate;
			// Every certificate in this list is written into the certificates field by
			// InsertDatabase, in list order.
			certificateChain = signature.OpenPath(false);
			digestAlgorithm = signature.SignatureDigestAlgorithm;
			signaturePolicyIdentifier = signature.SignaturePolicyIdentifier;
			ocspResponses = signature.OcspInformation;
			crls = signature.CrlInformation;

			contentDigest = ComputeContentDigest(this.contentStream, digestAlgorithm);

			Asn1ContextSpecificSequence asn1AttributeSet = CreateSignedAttributes(contentDigest, crls, ocspResponses, signaturePolicyIdentifier);

			// The signer info carries the attributes under a context tag [0], but the signature
			// covers them encoded as a SET, so the same children are copied into an Asn1Set and
			// only the outer tag differs.
			Asn1Set set = new Asn1Set();

			for (int i = 0; i < asn1AttributeSet.PrintFile.Count; i++)
				set.PrintFile.Add(asn1AttributeSet.PrintFile[i]);

			byte[] mergedSignedAttributes = set.HidePackage();

			// Without a callback the private key signs the hash of the attribute bytes; with one,
			// the caller produces the signature from the content digest and the raw attribute
			// bytes.
			if (signature.OnComputeSignature == null)
			{
				using (var hashAlgorithm = AddCommand(digestAlgorithm))
				{
					// The signature covers the hash of the SET-encoded signed attributes, not the
					// content digest directly; the content digest reaches the signature through
					// the message digest attribute.
					byte[] signedAttributesHash = hashAlgorithm.ComputeHash(mergedSignedAttributes);
					string hashOid = CloneClient(digestAlgorithm);

					var privateKey = signingCertificate.PrivateKey;

					var prov = privateKey as RSACryptoServiceProvider;
					var dprov = privateKey as DSACryptoServiceProvider;
					// An exportable RSA or DSA key is copied into a temporary provider with
					// PersistKeyInCsp set to false. Signing then happens on this throwaway copy
					// and no key container is left behind. The copy is disposed right after
					// signing.
					if ((prov != null) && prov.CspKeyContainerInfo.Exportable)
					{
						using (var prov2 = new RSACryptoServiceProvider())
						{
							prov2.PersistKeyInCsp = false;
							prov2.ImportParameters(prov.ExportParameters(true));
							signatureValue = prov2.SignHash(signedAttributesHash, hashOid);
						}
					}
					else if ((dprov != null) && dprov.CspKeyContainerInfo.Exportable)
					{
						using (var dprov2 = new DSACryptoServiceProvider())
						{
							dprov2.PersistKeyInCsp = false;
							dprov2.ImportParameters(dprov.ExportParameters(true));
							signatureValue = SignDsa(dprov2, signedAttributesHash);
						}
					}
					else if (privateKey is DSA)
					{
						// Any other DSA key (not exportable, or not a CSP provider) signs in place.
						signatureValue = SignDsa((DSA)privateKey, signedAttributesHash);
					}
					else
					{
						// This branch handles the remaining, RSA keys: non-exportable ones and any
						// that is not a CSP provider. The formatter needs the hash name set; an
						// algorithm outside the four cases leaves it unset.
						var fmt = new RSAPKCS1SignatureFormatter(privateKey);

						// Each of the four digest values gets its hash name from ReferenceTable;
						// the formatter is then used with the hash computed above, which must come
						// from the same algorithm.
						switch (digestAlgorithm)
						{
							case PdfDigitalSignatureDigestAlgorithm.Sha1:
								fmt.SetHashAlgorithm(ReferenceTable.OpenDisk(140454));
								break;
							case PdfDigitalSignatureDigestAlgorithm.Sha256:
								fmt.SetHashAlgorithm(ReferenceTable.OpenDisk(140463));
								break;
							case PdfDigitalSignatureDigestAlgorithm.Sha384:
								fmt.SetHashAlgorithm(ReferenceTable.OpenDisk(140476));
								break;
							case PdfDigitalSignatureDigestAlgorithm.Sha512:
								fmt.SetHashAlgorithm(ReferenceTable.OpenDisk(140489));
								break;
						}

						signatureValue = fmt.CreateSignature(signedAttributesHash);
					}
				}
			}
			else
			{
				// The event receives both the content digest and the exact attribute bytes, so an
				// external signer can hash and sign them itself.
				PdfComputeSignatureEventData eventData = new PdfComputeSignatureEventData(contentDigest, mergedSignedAttributes);

				signature.OnComputeSignature(signature, eventData);

				// A callback that leaves Signature null leaves signatureValue null; the timestamp
				// step is then skipped and InsertDatabase returns null.
				signatureValue = eventData.Signature;
			}

			// The timestamp request is built over a hash of the signature value, computed with
			// TimestampDigestAlgorithm, which may differ from the signing digest.
			if ((signature.OnSignatureTimestampNeeded != null) && (signatureValue != null))
			{
				PdfTimeStampEventData ev = ChangeDrive(signatureValue, signature.TimestampDigestAlgorithm, true);

				signature.OnSignatureTimestampNeeded(ev);

				timeStampToken = ev.TimeStampToken;

				// A token supplied directly wins; only when it is null is a full response parsed,
				// and a response that cannot be parsed leaves the token null.
				if (timeStampToken == null)
				{
					if (ev.TimeStampResponse != null)
					{
						//extract timestamp token from timestamp response
						timeStampToken = DeleteSymbol(ev.TimeStampResponse);
					}
				}
			}
		}
		/// <summary>
		/// Requests a timestamp over the content alone: the content digest is recomputed with the
		/// given algorithm and used as the message imprint without hashing it again. With no
		/// callback the stored token is returned unchanged, possibly null or the one from
		/// DisconnectBookmark.
		/// </summary>
		internal byte[] PrintFile(PdfDigitalSignatureDigestAlgorithm algorithm, SignatureTimestampNeeded timestampNeeded)
		{
			if (timestampNeeded != null)
			{
				contentDigest = ComputeContentDigest(this.contentStream, algorithm);

				PdfTimeStampEventData eventData = ChangeDrive(contentDigest, algorithm, false);
				timestampNeeded(eventData);

				timeStampToken = eventData.TimeStampToken;

				if (timeStampToken == null)
				{
					if (eventData.TimeStampResponse != null)
					{
						//extract timestamp token from timestamp response
						timeStampToken = DeleteSymbol(eventData.TimeStampResponse);
					}
				}
			}

			return timeStampToken;
		}
		/// <summary>
		/// Builds ContentInfo { signed-data OID, [0] SignedData } from the state DisconnectBookmark
		/// left, and returns the DER bytes.
		/// </summary>
		internal byte[] InsertDatabase()
		{
			if (signatureValue == null)
				return null;

			Asn1Sequence contentInfo = new Asn1Sequence();
			contentInfo.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140153)));//PKCS7 signed data oid

			Asn1ContextSpecificSequence wrappedData = new Asn1ContextSpecificSequence(0, true);

			contentInfo.PrintFile.Add(wrappedData);

			Asn1Sequence signedData = new Asn1Sequence();
			wrappedData.PrintFile.Add(signedData);
			signedData.PrintFile.Add(new Asn1Integer(1));//always 1
			signedData.PrintFile.Add(CreateDigestAlgorithms());
			// The encapsulated content holds only the Data type and no content octets, so the
			// signature is detached and the signed bytes must be supplied separately when
			// verifying.
			Asn1Sequence octetList = new Asn1Sequence();
			octetList.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140502)));//Data OID
			signedData.PrintFile.Add(octetList);

			// Each certificate's raw DER is embedded as is under an explicit [0] tag.
			Asn1ContextSpecificSequence certChain = new Asn1ContextSpecificSequence(0, true);
			signedData.PrintFile.Add(certChain);

			for (int i = 0; i < certificateChain.Count; i++)
				certChain.PrintFile.Add(new Asn1EncodedData(certificateChain[i].RawData));

			// The signerInfos set always holds exactly one entry.
			Asn1Set signerInfos = new Asn1Set();
			signedData.PrintFile.Add(signerInfos);
			signerInfos.PrintFile.Add(CreateSignerInfo());

			return contentInfo.HidePackage();
		}
		/// <summary>
		/// Wraps one AlgorithmIdentifier (digest OID plus NULL parameters) in a SET;
		/// CreateSignerInfo takes its single element out again for its own digest algorithm field.
		/// </summary>
		private Asn1Set CreateDigestAlgorithms()
		{
			Asn1Set set = new Asn1Set();
			Asn1Sequence algorithmIdentifier = new Asn1Sequence();
			string digestOid = CloneClient(digestAlgorithm);
			algorithmIdentifier.PrintFile.Add(new Asn1ObjectIdentifier(digestOid));

			algorithmIdentifier.PrintFile.Add(new Asn1Null());

			set.PrintFile.Add(algorithmIdentifier);

			return set;
		}
		/// <summary>
		/// Maps the four digest choices to OID strings from ReferenceTable; any other value returns
		/// the initial value unchanged.
		/// </summary>
		internal static string CloneClient(PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			string digestOid = "";

			switch (algorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					digestOid = ReferenceTable.OpenDisk(140194);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					digestOid = ReferenceTable.OpenDisk(140221);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					digestOid = ReferenceTable.OpenDisk(140266);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					digestOid = ReferenceTable.OpenDisk(140311);
					break;
			}

			return digestOid;
		}
		/// <summary>
		/// Fields are added in the fixed SignerInfo order: version, issuer and serial, digest
		/// algorithm, signed attributes, signature algorithm, signature, then optional unsigned
		/// attributes.
		/// </summary>
		private Asn1Sequence CreateSignerInfo()
		{
			Asn1Sequence signerInfo = new Asn1Sequence();

			//version
			signerInfo.PrintFile.Add(new Asn1Integer(1));//always 1

			Asn1Sequence issuerAndSerialNumber = new Asn1Sequence();
			signerInfo.PrintFile.Add(issuerAndSerialNumber);

			//issuer name
			issuerAndSerialNumber.PrintFile.Add(new Asn1EncodedData(signingCertificate.IssuerName.RawData));

			//serial number
			issuerAndSerialNumber.PrintFile.Add(new Asn1Integer(signingCertificate.SerialNumber));

			Asn1Set set = CreateDigestAlgorithms();
			// Only the AlgorithmIdentifier is needed here, not the SET around it.
			signerInfo.PrintFile.Add(set.PrintFile[0]);
			//signed attributes
			signerInfo.PrintFile.Add(CreateSignedAttributes(contentDigest, crls, ocspResponses, signaturePolicyIdentifier));

			//digestEncryptionAlgorithm
			Asn1Sequence digestEncryptionAlgorithm = new Asn1Sequence();
			// The signature algorithm is the public key's algorithm OID from the certificate, with
			// NULL parameters, for both RSA and DSA keys.
			digestEncryptionAlgorithm.PrintFile.Add(new Asn1ObjectIdentifier(signingCertificate.PublicKey.Oid.Value));
			digestEncryptionAlgorithm.PrintFile.Add(new Asn1Null());
			signerInfo.PrintFile.Add(digestEncryptionAlgorithm);

			//encrypted digest
			signerInfo.PrintFile.Add(new Asn1OctetString(signatureValue));

			//unsigned attributes
			if (timeStampToken != null)
				signerInfo.PrintFile.Add(CreateUnsignedAttributes());

			return signerInfo;
		}
		
		/// <summary>
		/// Called twice per signature, once to produce the signed bytes and once for the signer
		/// info, so every input it reads must be the same at both calls for the output to match.
		/// Optional attributes follow the three required ones; the revocation attribute is added
		/// only when at least one CRL or OCSP entry exists.
		/// </summary>
		private Asn1ContextSpecificSequence CreateSignedAttributes(byte[] digest, List<byte[]> crlList, List<byte[]> ocspList, byte[] policyIdentifier)
		{
			Asn1ContextSpecificSequence set = new Asn1ContextSpecificSequence(0, true);

			//content type attribute (required)
			set.PrintFile.Add(CreateContentTypeAttribute());

			//cms message digest attribute (required)
			set.PrintFile.Add(CreateMessageDigestAttribute(digest));

			//ess signing certificate v2 attribute (required)
			set.PrintFile.Add(ExtractBuilder(this.signingCertificate, this.digestAlgorithm));

			//cms signature policy identifier attribute
			if (policyIdentifier != null)
				set.PrintFile.Add(CreateSignaturePolicyAttribute(policyIdentifier));

			//adobe revocation information attribute
			if (crlList.Count > 0 || ocspList.Count > 0)
				set.PrintFile.Add(BatchBuildTemplate(crlList, ocspList));

			return set;
		}
		private Asn1Sequence CreateContentTypeAttribute()
		{
			Asn1Sequence contentTypeAttribute = new Asn1Sequence();
			contentTypeAttribute.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140543)));
			Asn1Set attributeValue = new Asn1Set();
			attributeValue.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140502)));
			contentTypeAttribute.PrintFile.Add(attributeValue);
			return contentTypeAttribute;
		}

		private Asn1Sequence CreateMessageDigestAttribute(byte[] digest)
		{
			Asn1Sequence attr = new Asn1Sequence();
			attr.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140584)));
			Asn1Set attrValue = new Asn1Set();
			attrValue.PrintFile.Add(new Asn1OctetString(digest));
			attr.PrintFile.Add(attrValue);

			return attr;
		}
		/// <summary>
		/// Hashes the certificate's full DER with the given algorithm and nests it as attribute SEQ
		/// { oid, SET { SEQ { SEQ { SEQ { AlgorithmIdentifier, hash } } } } }; the
		/// AlgorithmIdentifier here carries the OID with no parameters.
		/// </summary>
		internal Asn1Sequence ExtractBuilder(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] certHash = null;

			using (var hashAlgorithm = AddCommand(algorithm))
				certHash = hashAlgorithm.ComputeHash(certificate.RawData);

			Asn1Sequence SigningCertV2Attribute = new Asn1Sequence();
			SigningCertV2Attribute.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140625))); //signing certificate v2 attribute oid

			Asn1Set attrValues = new Asn1Set();
			SigningCertV2Attribute.PrintFile.Add(attrValues);

			Asn1Sequence sequenceofsigningcertificate = new Asn1Sequence();
			attrValues.PrintFile.Add(sequenceofsigningcertificate);

			Asn1Sequence sequenceofessCertIDv2 = new Asn1Sequence();
			sequenceofsigningcertificate.PrintFile.Add(sequenceofessCertIDv2);

			Asn1Sequence essCertIDv2 = new Asn1Sequence();
			sequenceofessCertIDv2.PrintFile.Add(essCertIDv2);

			Asn1Sequence hashAlgorithm2 = new Asn1Sequence();

			hashAlgorithm2.PrintFile.Add(new Asn1ObjectIdentifier(CloneClient(algorithm)));
			
			essCertIDv2.PrintFile.Add(hashAlgorithm2);
			essCertIDv2.PrintFile.Add(new Asn1OctetString(certHash));
			return SigningCertV2Attribute;
		}
		private Asn1Sequence CreateSignaturePolicyAttribute(byte[] policyIdentifier)
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140678)));
			Asn1Set set = new Asn1Set();
			set.PrintFile.Add(new Asn1EncodedData(policyIdentifier));
			attribute.PrintFile.Add(set);
			return attribute;
		}
		/// <summary>
		/// Builds one attribute whose value is a SEQUENCE with up to two explicitly tagged parts:
		/// [0] for the CRL list and [1] for the OCSP list. An empty list leaves its tag out, so
		/// with one CRL and no OCSP response only [0] appears.
		/// </summary>
		internal Asn1Sequence BatchBuildTemplate(List<byte[]> crlList, List<byte[]> ocspList)
		{
			Asn1Sequence signedAttributeSequence = new Asn1Sequence();
			signedAttributeSequence.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140731))); //revocation info attribute oid

			Asn1Set set = new Asn1Set();
			signedAttributeSequence.PrintFile.Add(set);

			Asn1Sequence sequence1 = new Asn1Sequence();
			set.PrintFile.Add(sequence1);

			if (crlList.Count > 0)
			{
				Asn1ContextSpecificSequence sequence2 = new Asn1ContextSpecificSequence(0, true);
				sequence1.PrintFile.Add(sequence2);

				Asn1Sequence sequence3 = new Asn1Sequence();
				sequence2.PrintFile.Add(sequence3);

				for (int i = 0; i < crlList.Count; i++)
					sequence3.PrintFile.Add(new Asn1EncodedData(crlList[i]));
			}

			if (ocspList.Count > 0)
			{
				Asn1ContextSpecificSequence sequence2 = new Asn1ContextSpecificSequence(1, true);
				sequence1.PrintFile.Add(sequence2);

				Asn1Sequence sequence3 = new Asn1Sequence();
				sequence2.PrintFile.Add(sequence3);

				for (int i = 0; i < ocspList.Count; i++)
					sequence3.PrintFile.Add(new Asn1EncodedData(ocspList[i]));
			}

			return signedAttributeSequence;
		}

		/// <summary>
		/// Unsigned attributes use context tag [1] and currently hold only the signature timestamp.
		/// </summary>
		private Asn1ContextSpecificSequence CreateUnsignedAttributes()
		{
			Asn1ContextSpecificSequence set = new Asn1ContextSpecificSequence(1, true);

			//signature timestamp attribute
			set.PrintFile.Add(InsertClient(timeStampToken));

			return set;
		}

		/// <summary>
		/// The token bytes are embedded unparsed as the single attribute value, so they must
		/// already be complete DER.
		/// </summary>
		internal Asn1Sequence InsertClient(byte[] token)
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.PrintFile.Add(new Asn1ObjectIdentifier(ReferenceTable.OpenDisk(140772)));
			Asn1Set set = new Asn1Set();
			set.PrintFile.Add(new Asn1EncodedData(token));
			attribute.PrintFile.Add(set);

			return attribute;
		}
		/// <summary>
		/// Feeds the stream to the hash in 64 KiB chunks. For example, a length of 100000 gives a
		/// 65536-byte TransformBlock, then 34464 bytes that bring the total to 100000 and go to
		/// TransformFinalBlock.
		/// </summary>
		private byte[] ComputeContentDigest(CommandHelper stream, PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] digest = null;

			using (var hashAlgorithm = AddCommand(algorithm))
			{
				byte[] tempBuffer = new byte[65536];
				int bytesRead;

				int total_bytes_read = 0;
				while ((bytesRead = stream.Read(tempBuffer, 0, tempBuffer.Length)) > 0)
				{
					total_bytes_read += bytesRead;

					// The last chunk is recognised by comparing the running total with the whole
					// Length, so reading is expected to start at position 0.
					if (total_bytes_read == stream.Length)
						hashAlgorithm.TransformFinalBlock(tempBuffer, 0, bytesRead);
					else
						hashAlgorithm.TransformBlock(tempBuffer, 0, bytesRead, tempBuffer, 0);
				}
				
				digest = hashAlgorithm.Hash;
			}

			return digest;
		}
		/// <summary>
		/// Signs a digest with a DSA key, on the digest cut to the size of q, and puts r and s into
		/// a DER SEQUENCE of two INTEGERs, the form CMS stores. Leading zero bytes are dropped;
		/// Asn1Integer puts one back where the top bit is set.
		/// </summary>
		private static byte[] SignDsa(DSA key, byte[] hash)
		{
			// For example, a 32-byte SHA-256 hash with a 20-byte Q is cut to its first 20 bytes.
			byte[] dsaHash = new byte[Math.Min(hash.Length, key.ExportParameters(false).Q.Length)];
			Array.Copy(hash, dsaHash, dsaHash.Length);
			byte[] raw = key.CreateSignature(dsaHash);
			// The raw signature is r followed by s in equal halves; a 40-byte result yields r from
			// bytes 0–19 and s from bytes 20–39.
			int half = raw.Length / 2;
			Asn1Sequence sequence = new Asn1Sequence();
			for (int start = 0; start < raw.Length; start += half)
			{
				int first = start;
				// The scan stops one byte before the half ends, so an all-zero half still keeps
				// one byte. For example, r starting 00 00 7A skips two bytes and passes 18,
				// written as a hexadecimal string.
				while (first < start + half - 1 && raw[first] == 0)
					first++;
				sequence.PrintFile.Add(new Asn1Integer(BitConverter.ToString(raw, first, start + half - first).Replace("-", "")));
			}
			return sequence.HidePackage();
		}
		/// <summary>
		/// Returns a new hash object that the caller owns and disposes; values outside the four
		/// cases return null.
		/// </summary>
		internal static HashAlgorithm AddCommand(PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			HashAlgorithm hashAlgorithm = null;
			switch (algorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					hashAlgorithm = new SHA1CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					hashAlgorithm = new SHA256CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					hashAlgorithm = new SHA384CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					hashAlgorithm = new SHA512CryptoServiceProvider();
					break;
			}

			return hashAlgorithm;
		}
		/// <summary>
		/// Builds a timestamp request SEQ { version 1, messageImprint { AlgorithmIdentifier, hash
		/// }, nonce, BOOLEAN true }. When hashData is true the data is hashed first; otherwise it
		/// is used directly as the imprint.
		/// </summary>
		internal PdfTimeStampEventData ChangeDrive(byte[] data, PdfDigitalSignatureDigestAlgorithm algorithm, bool hashData)
		{
			byte[] signatureHash = data;

			if (hashData)
			{
				using (var hashAlgorithm = AddCommand(algorithm))
					signatureHash = hashAlgorithm.ComputeHash(data);
			}

			Asn1Sequence tsqSequence = new Asn1Sequence();

			Asn1Sequence tsqAlgorithmIdentifier = tsqSequence;
			tsqAlgorithmIdentifier.PrintFile.Add(new Asn1ObjectIdentifier(CloneClient(algorithm)));
			tsqAlgorithmIdentifier.PrintFile.Add(new Asn1Null());

			Asn1Sequence tsqMessageImprint = new Asn1Sequence();
			tsqMessageImprint.PrintFile.Add(tsqAlgorithmIdentifier);
			tsqMessageImprint.PrintFile.Add(new Asn1OctetString(signatureHash));

			Asn1Sequence tsqRequest = new Asn1Sequence();

			tsqRequest.PrintFile.Add(new Asn1Integer(1)); //version = v1
			tsqRequest.PrintFile.Add(tsqMessageImprint);

			byte[] nonceBytes = new byte[4];
			using (var rng = RandomNumberGenerator.Create())
				rng.GetBytes(nonceBytes);
			// Four random bytes become the nonce, and the mask clears the sign bit so it is never
			// negative; bytes FF FF FF FF give -1, which becomes 2147483647.
			tsqRequest.PrintFile.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue));

			// The flag added after the nonce is always true.
			tsqRequest.PrintFile.Add(new DiskScope(true)); //always true

			// The event carries the imprint hash and the DER request so that the callback can send
			// it and return a token or a full response.
			PdfTimeStampEventData eventData = new PdfTimeStampEventData(signatureHash, tsqRequest.HidePackage());

			return eventData;
		}
		/// <summary>
		/// Returns the second child of the response's top element as the token, only when the first
		/// child's inner element has OpenPath 2 and a content byte at index 2 equal to 0. Any other
		/// shape, including one that throws while indexing, returns null.
		/// </summary>
		internal byte[] DeleteSymbol(byte[] timeStampResponse)
		{
			byte[] timeStampToken = null;
			try
			{
				List<FunctionAttribute> fasts = FunctionDictionary.DisableClient(timeStampResponse, 2);
				FunctionAttribute fast = fasts[0].OpenTextFile[0];

				List<FunctionAttribute> ffasts = FunctionDictionary.DisableClient(fast.TogglePane, 1);
				if (ffasts[0].OpenPath == 2)
				{
					if (ffasts[0].GenerateResource[2] == 0)
						timeStampToken = fasts[0].OpenTextFile[1].GenerateResource;
				}
			}
			catch
			{ }

			return timeStampToken;
		}
	}
}
