/*
 * Produces a detached CMS SignedData signature over the bytes read from a MethodInvoker stream,
 * with optional timestamp, signature policy and revocation attributes, built from the MivaFen
 * ASN.1 types. FindView must run first. It copies the certificate chain, digest algorithm, policy
 * and revocation data from a PdfCmsDigitalSignature into fields and digests the stream. It then
 * builds and signs the signed attributes, either locally or through the OnComputeSignature
 * callback, and may obtain a signature timestamp. AddDatabase then reads those fields to encode
 * the final ContentInfo, rebuilding the same signed attributes in CreateSignerInfo, while
 * UncheckPlugin separately digests the stream and requests a document timestamp through a
 * callback.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class DatabaseHelper
	{
		/// <summary>
		/// Source whose bytes are digested; both FindView and UncheckPlugin read it through
		/// ComputeStreamDigest, which consumes it from its current position.
		/// </summary>
		MethodInvoker stream;

		/// <summary>
		/// The signer state below is set by FindView and read later by AddDatabase and its helpers,
		/// so AddDatabase depends on FindView having run on the same instance; UncheckPlugin may
		/// overwrite documentDigest and timeStampToken.
		/// </summary>
		X509Certificate2 certificate;
		List<X509Certificate2> certificates;
		PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
		byte[] documentDigest;
		byte[] signatureValue;
		byte[] signaturePolicyIdentifier;
		List<byte[]> ocspResponses;
		List<byte[]> crls;
		byte[] timeStampToken;

		internal DatabaseHelper(MethodInvoker stream)
		{
			this.stream = stream;
		}

		internal void FindView(PdfCmsDigitalSignature cmsSignature)
		{
			certificate = cmsSignature.Certificate;
			// These certificates are the ones AddDatabase writes into the SignedData certificates
			// field.
			certificates = cmsSignature.SearchClient(false);
			digestAlgorithm = cmsSignature.SignatureDigestAlgorithm;
			signaturePolicyIdentifier = cmsSignature.SignaturePolicyIdentifier;
			ocspResponses = cmsSignature.OcspInformation;
			crls = cmsSignature.CrlInformation;

			// The stream digest is computed before the attributes because CreateSignedAttributes
			// embeds it as the messageDigest value.
			documentDigest = ComputeStreamDigest(this.stream, digestAlgorithm);

			Asn1ContextSpecificSequence contextSpecificSequence = CreateSignedAttributes(documentDigest,
				crls, ocspResponses, signaturePolicyIdentifier);

			// The attribute elements are moved from the context-specific [0] wrapper into a plain
			// set, so the signed bytes carry a set tag while CreateSignerInfo embeds the same
			// elements under [0], as CMS requires for signed attributes.
			Asn1Set innerDER = new Asn1Set();
			for (int i = 0; i < contextSpecificSequence.UncheckPlugin.Count; i++)
			{
				innerDER.UncheckPlugin.Add(contextSpecificSequence.UncheckPlugin[i]);
			}
			byte[] signedData = innerDER.PrintCondition();

			// Without a callback the signature is made here from the certificate's private key;
			// with one, the caller produces it from the digest and the encoded attributes.
			if (cmsSignature.OnComputeSignature == null)
			{
				using (HashAlgorithm hashAlgorithm = QuoteContext(digestAlgorithm))
				{
					byte[] hashValue = hashAlgorithm.ComputeHash(signedData);

					string hashOid = SaveAspect(digestAlgorithm);

					AsymmetricAlgorithm privateKey = certificate.PrivateKey;

					// An exportable RSA CSP key is copied into a temporary provider with
					// PersistKeyInCsp off, so no key is stored in a container; SignHash takes the
					// digest OID from SaveAspect.
					RSACryptoServiceProvider rsa = privateKey as RSACryptoServiceProvider;
					if (rsa != null && rsa.CspKeyContainerInfo.Exportable)
					{
						using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
						{
							provider.PersistKeyInCsp = false;
							provider.ImportParameters(rsa.ExportParameters(true));

							signatureValue = provider.SignHash(hashValue, hashOid);
						}
					}
					else
					{
						DSACryptoServiceProvider dsa = privateKey as DSACryptoServiceProvider;
						if (dsa != null && dsa.CspKeyContainerInfo.Exportable)
						{
							using (DSACryptoServiceProvider provider = new DSACryptoServiceProvider())
							{
								provider.PersistKeyInCsp = false;
								provider.ImportParameters(dsa.ExportParameters(true));

								// DSA uses the leftmost 160 bits of a longer digest.
								byte[] dsaHash = hashValue;
								// Example: a 32-byte SHA-256 digest is cut to its first 20 bytes,
								// while a 20-byte SHA-1 digest passes unchanged.
								if (dsaHash.Length > 20)
								{
									dsaHash = new byte[20];
									Array.Copy(hashValue, dsaHash, 20);
								}

								// CreateSignature returns the r and s values side by side, which
								// EncodeDsaSignature turns into a sequence of two integers.
								signatureValue = EncodeDsaSignature(provider.CreateSignature(dsaHash));
							}
						}
						else
						{
							// Any other key, including a non-exportable RSA or DSA key, goes
							// through RSAPKCS1SignatureFormatter with a hash name chosen by digest
							// algorithm.
							RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(privateKey);

							switch (digestAlgorithm)
							{
								case PdfDigitalSignatureDigestAlgorithm.Sha1:
									rsaFormatter.SetHashAlgorithm(DiskService.ShowVector(141078));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha256:
									rsaFormatter.SetHashAlgorithm(DiskService.ShowVector(141087));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha384:
									rsaFormatter.SetHashAlgorithm(DiskService.ShowVector(141100));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha512:
									rsaFormatter.SetHashAlgorithm(DiskService.ShowVector(141113));
									break;
							}

							signatureValue = rsaFormatter.CreateSignature(hashValue);
						}
					}
				}
			}
			else
			{
				// The handler gets both the document digest and the encoded attributes and places
				// its result in eventData.Signature; a null result later makes AddDatabase return
				// null.
				PdfComputeSignatureEventData eventData = new PdfComputeSignatureEventData(documentDigest,
					signedData);

				cmsSignature.OnComputeSignature(cmsSignature, eventData);

				signatureValue = eventData.Signature;
			}

			// A signature timestamp is requested only when a handler is attached and a signature
			// exists; HideMethod is told to hash the signature value itself.
			if (cmsSignature.OnSignatureTimestampNeeded != null && signatureValue != null)
			{
				PdfTimeStampEventData eventData = HideMethod(signatureValue,
					cmsSignature.TimestampDigestAlgorithm, true);

				cmsSignature.OnSignatureTimestampNeeded(eventData);

				timeStampToken = eventData.TimeStampToken;

				// A handler may supply either a ready token or a full response; the response is
				// parsed only when no token was given.
				if (timeStampToken == null && eventData.TimeStampResponse != null)
				{
					timeStampToken = QuoteTextFile(eventData.TimeStampResponse);
				}
			}
		}

		/// <summary>
		/// Requests a document timestamp: the stream is digested with the given algorithm and that
		/// digest goes into the request without further hashing. With a null timestampNeeded
		/// nothing is recomputed and the token left by an earlier call, or null, is returned.
		/// </summary>
		internal byte[] UncheckPlugin(PdfDigitalSignatureDigestAlgorithm algorithm, SignatureTimestampNeeded timestampNeeded)
		{
			if (timestampNeeded != null)
			{
				documentDigest = ComputeStreamDigest(this.stream, algorithm);

				PdfTimeStampEventData eventData = HideMethod(documentDigest, algorithm,
					false);

				timestampNeeded(eventData);

				timeStampToken = eventData.TimeStampToken;

				if (timeStampToken == null)
				{
					if (eventData.TimeStampResponse != null)
					{
						timeStampToken = QuoteTextFile(eventData.TimeStampResponse);
					}
				}
			}

			return timeStampToken;
		}

		internal byte[] AddDatabase()
		{
			// A missing signature, such as from a callback that set none, yields null instead of a
			// SignedData without a signature.
			if (this.signatureValue == null) return null;

			Asn1Sequence main = new Asn1Sequence();
			// Outer ContentInfo: a content type OID followed by the explicit [0] wrapper that
			// holds SignedData.
			main.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(140777)));

			//SignedData
			Asn1ContextSpecificSequence entryContentInfo = new Asn1ContextSpecificSequence(0, true);
			main.UncheckPlugin.Add(entryContentInfo);

			Asn1Sequence exportSignedData = new Asn1Sequence();
			entryContentInfo.UncheckPlugin.Add(exportSignedData);

			//SignedData version
			exportSignedData.UncheckPlugin.Add(new Asn1Integer(1));

			//SignedData digestAlgorithm
			exportSignedData.UncheckPlugin.Add(CreateDigestAlgorithms());

			//SignedData encapContentInfo
			Asn1Sequence contentInfo = new Asn1Sequence();
			// This is the same OID that CreateContentTypeAttribute places in the contentType
			// signed attribute.
			contentInfo.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141126)));
			//Content must be detached.
			exportSignedData.UncheckPlugin.Add(contentInfo);

			//SignedData certificates
			Asn1ContextSpecificSequence certificatesSequence = new Asn1ContextSpecificSequence(0, true);
			exportSignedData.UncheckPlugin.Add(certificatesSequence);

			// Each certificate is written as its raw DER bytes, in list order, under the [0]
			// certificates tag.
			for (int i = 0; i < this.certificates.Count; i++)
			{
				certificatesSequence.UncheckPlugin.Add(new Asn1EncodedData(certificates[i].RawData));
			}

			//SignedData crls
			//CRLs must not be added to the SignedData, but as a signed attribute

			//SignedData signerInfos
			Asn1Set signerInfos = new Asn1Set();
			exportSignedData.UncheckPlugin.Add(signerInfos);

			//SignedData signerInfos signerInfo
			signerInfos.UncheckPlugin.Add(CreateSignerInfo());

			return main.PrintCondition();
		}

		/// <summary>
		/// Builds a set with one AlgorithmIdentifier (digest OID plus NULL parameters); AddDatabase
		/// embeds the set and CreateSignerInfo takes its first element.
		/// </summary>
		Asn1Set CreateDigestAlgorithms()
		{
			Asn1Set digestAlgorithms = new Asn1Set();
			Asn1Sequence digestAlgorithm = new Asn1Sequence();

			string sha1 = SaveAspect(this.digestAlgorithm);
			digestAlgorithm.UncheckPlugin.Add(new Asn1ObjectIdentifier(sha1));
			digestAlgorithm.UncheckPlugin.Add(new Asn1Null());
			digestAlgorithms.UncheckPlugin.Add(digestAlgorithm);
			return digestAlgorithms;
		}

		/// <summary>
		/// Maps each of the four digest algorithms to an OID string from DiskService.ShowVector;
		/// the string serves both as an ASN.1 object identifier and as the OID argument of
		/// RSACryptoServiceProvider.SignHash.
		/// </summary>
		internal static string SaveAspect(PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			string hashOid = "";
			switch (algorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					hashOid = DiskService.ShowVector(140818);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					hashOid = DiskService.ShowVector(140845);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					hashOid = DiskService.ShowVector(140890);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					hashOid = DiskService.ShowVector(140935);
					break;
			}

			return hashOid;
		}

		Asn1Sequence CreateSignerInfo()
		{
			Asn1Sequence signerInfo = new Asn1Sequence();
			// Version 1 with a signer identifier made of the certificate's issuer name bytes and
			// serial number.
			signerInfo.UncheckPlugin.Add(new Asn1Integer(1));

			Asn1Sequence sid = new Asn1Sequence();
			signerInfo.UncheckPlugin.Add(sid);

			sid.UncheckPlugin.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
			// X509Certificate2.SerialNumber is a hex string and is passed to Asn1Integer as it is.
			sid.UncheckPlugin.Add(new Asn1Integer(certificate.SerialNumber));

			Asn1Set signerInfoDigestAlgorithms = CreateDigestAlgorithms();
			signerInfo.UncheckPlugin.Add(signerInfoDigestAlgorithms.UncheckPlugin[0]);

			// The attributes are rebuilt from the fields, so they match what FindView signed only
			// while documentDigest, the revocation lists and the policy stay unchanged between
			// FindView and AddDatabase.
			signerInfo.UncheckPlugin.Add(CreateSignedAttributes(documentDigest,
				crls, ocspResponses, signaturePolicyIdentifier));

			Asn1Sequence signatureAlgorithm = new Asn1Sequence();
			// The signature algorithm uses the public key's OID with NULL parameters.
			signatureAlgorithm.UncheckPlugin.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
			signatureAlgorithm.UncheckPlugin.Add(new Asn1Null());
			signerInfo.UncheckPlugin.Add(signatureAlgorithm);

			signerInfo.UncheckPlugin.Add(new Asn1OctetString(signatureValue));

			// Unsigned attributes are added only when a timestamp token was obtained.
			if (timeStampToken != null)
			{
				signerInfo.UncheckPlugin.Add(CreateUnsignedAttributes());
			}

			return signerInfo;
		}

		Asn1ContextSpecificSequence CreateSignedAttributes(byte[] digest,
			List<byte[]> crlList, List<byte[]> ocspList, byte[] policyIdentifier)
		{
			// Order is contentType, messageDigest, signingCertificate, then the optional policy
			// and revocation entries; FindView and CreateSignerInfo both call this, so both encode
			// the same order.
			Asn1ContextSpecificSequence signedAttributes = new Asn1ContextSpecificSequence(0, true);

			//contentType
			signedAttributes.UncheckPlugin.Add(CreateContentTypeAttribute());

			//messageDigest
			signedAttributes.UncheckPlugin.Add(CreateMessageDigestAttribute(digest));

			//signingCertificate
			signedAttributes.UncheckPlugin.Add(FindMenuItem(this.certificate, this.digestAlgorithm));

			//signature policy identifier
			if (policyIdentifier != null)
			{
				signedAttributes.UncheckPlugin.Add(CreateSignaturePolicyAttribute(policyIdentifier));
			}

			//revocation
			if (crlList.Count > 0 || ocspList.Count > 0)
			{
				signedAttributes.UncheckPlugin.Add(RebuildContext(crlList,
					ocspList));
			}

			return signedAttributes;
		}

		Asn1Sequence CreateContentTypeAttribute()
		{
			Asn1Sequence contentType = new Asn1Sequence();
			contentType.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141167)));
			Asn1Set set1 = new Asn1Set();
			set1.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141126)));
			contentType.UncheckPlugin.Add(set1);
			return contentType;
		}

		Asn1Sequence CreateMessageDigestAttribute(byte[] digest)
		{
			Asn1Sequence messageDigest = new Asn1Sequence();
			messageDigest.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141208)));
			Asn1Set set2 = new Asn1Set();
			set2.UncheckPlugin.Add(new Asn1OctetString(digest));
			messageDigest.UncheckPlugin.Add(set2);
			return messageDigest;
		}

		/// <summary>
		/// Hashes the certificate's DER bytes with the given algorithm and stores an
		/// AlgorithmIdentifier plus that hash; unlike CreateDigestAlgorithms, this identifier has
		/// no NULL parameter.
		/// </summary>
		internal Asn1Sequence FindMenuItem(X509Certificate2 signingCertificate, PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] certHash = null;

			using (HashAlgorithm sha = QuoteContext(algorithm))
			{
				certHash = sha.ComputeHash(signingCertificate.RawData);
			}

			Asn1Sequence signingCertificateAttribute = new Asn1Sequence();
			signingCertificateAttribute.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141249)));
			Asn1Set set1 = new Asn1Set();
			signingCertificateAttribute.UncheckPlugin.Add(set1);
			Asn1Sequence sequence2 = new Asn1Sequence();
			set1.UncheckPlugin.Add(sequence2);
			Asn1Sequence sequence3 = new Asn1Sequence();
			sequence2.UncheckPlugin.Add(sequence3);
			Asn1Sequence AlgorithmIdentifier = new Asn1Sequence();
			AlgorithmIdentifier.UncheckPlugin.Add(new Asn1ObjectIdentifier(SaveAspect(algorithm)));
			sequence3.UncheckPlugin.Add(AlgorithmIdentifier);
			sequence3.UncheckPlugin.Add(new Asn1OctetString(certHash));
			return signingCertificateAttribute;
		}

		Asn1Sequence CreateSignaturePolicyAttribute(byte[] policyIdentifier)
		{
			Asn1Sequence signaturePolicyIdentifier = new Asn1Sequence();
			signaturePolicyIdentifier.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141302)));
			Asn1Set set1 = new Asn1Set();
			set1.UncheckPlugin.Add(new Asn1EncodedData(policyIdentifier));
			signaturePolicyIdentifier.UncheckPlugin.Add(set1);
			return signaturePolicyIdentifier;
		}

		/// <summary>
		/// Puts CRLs under [0] and OCSP responses under [1] inside one sequence, leaving out a tag
		/// whose list is empty; each entry is inserted as already encoded bytes.
		/// </summary>
		internal Asn1Sequence RebuildContext(List<byte[]> crlList, List<byte[]> ocspList)
		{
			Asn1Sequence revocationValues = new Asn1Sequence();
			revocationValues.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141355)));
			Asn1Set set1 = new Asn1Set();
			revocationValues.UncheckPlugin.Add(set1);
			Asn1Sequence sequence2 = new Asn1Sequence();
			set1.UncheckPlugin.Add(sequence2);
			if (crlList.Count > 0)
			{
				Asn1ContextSpecificSequence crlValues = new Asn1ContextSpecificSequence(0, true);
				sequence2.UncheckPlugin.Add(crlValues);
				Asn1Sequence sequence3 = new Asn1Sequence();
				crlValues.UncheckPlugin.Add(sequence3);
				for (int i = 0; i < crlList.Count; i++)
				{
					sequence3.UncheckPlugin.Add(new Asn1EncodedData(crlList[i]));
				}
			}

			if (ocspList.Count > 0)
			{
				Asn1ContextSpecificSequence ocspVals = new Asn1ContextSpecificSequence(1, true);
				sequence2.UncheckPlugin.Add(ocspVals);
				Asn1Sequence set2 = new Asn1Sequence();
				ocspVals.UncheckPlugin.Add(set2);
				for (int j = 0; j < ocspList.Count; j++)
				{
					set2.UncheckPlugin.Add(new Asn1EncodedData(ocspList[j]));
				}
			}

			return revocationValues;
		}

		/// <summary>
		/// The [1] tag places the timestamp attribute after the signature value in
		/// CreateSignerInfo.
		/// </summary>
		Asn1ContextSpecificSequence CreateUnsignedAttributes()
		{
			var contextSpecificSequence = new Asn1ContextSpecificSequence(1, true);
			contextSpecificSequence.UncheckPlugin.Add(TestIcon(timeStampToken));
			return contextSpecificSequence;
		}

		/// <summary>
		/// The token is inserted as already encoded bytes and is the attribute's single value.
		/// </summary>
		internal Asn1Sequence TestIcon(byte[] token)
		{
			Asn1Sequence timeStampToken = new Asn1Sequence();
			timeStampToken.UncheckPlugin.Add(new Asn1ObjectIdentifier(DiskService.ShowVector(141396)));
			Asn1Set set1 = new Asn1Set();
			set1.UncheckPlugin.Add(new Asn1EncodedData(token));
			timeStampToken.UncheckPlugin.Add(set1);
			return timeStampToken;
		}

		/// <summary>
		/// Hashes the stream in 64 KB chunks; the running total is compared with input.Length to
		/// send the last chunk to TransformFinalBlock, so reading is expected to start at position
		/// zero. Example: a 150,000-byte stream reads 65,536, 65,536 and 18,928 bytes, and the
		/// third read brings the total to 150,000 and finalizes the hash.
		/// </summary>
		byte[] ComputeStreamDigest(MethodInvoker input, PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] digest = null;

			using (HashAlgorithm hashAlgorithm = QuoteContext(algorithm))
			{
				byte[] buffer = new byte[0x10000];

				int length;
				int offset = 0;
				while ((length = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					offset = offset + length;

					if (offset == input.Length)
					{
						hashAlgorithm.TransformFinalBlock(buffer, 0, length);
					}
					else
					{
						// Only the hash state matters here; the bytes copied back into buffer are
						// overwritten by the next Read.
						int value = hashAlgorithm.TransformBlock(buffer, 0, length, buffer, 0);
					}
				}

				// Hash is taken inside the using block, before the algorithm is disposed.
				digest = hashAlgorithm.Hash;
			}

			return digest;
		}

		/// <summary>
		/// Returns a new hash object for the four listed algorithms and null for any other value;
		/// callers dispose it.
		/// </summary>
		internal static HashAlgorithm QuoteContext(PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			HashAlgorithm alg = null;
			switch (algorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					alg = new SHA1CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					alg = new SHA256CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					alg = new SHA384CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					alg = new SHA512CryptoServiceProvider();
					break;
			}
			return alg;
		}

		/// <summary>
		/// Builds a DER timestamp request: version 1, a message imprint of the digest
		/// AlgorithmIdentifier and hash, a random nonce, then TeltanexLayout(true). With
		/// computeHash the data is hashed first, as FindView does with the signature value;
		/// otherwise data is used as the hash.
		/// </summary>
		internal PdfTimeStampEventData HideMethod(byte[] data, PdfDigitalSignatureDigestAlgorithm algorithm, bool computeHash)
		{
			byte[] hashValue = data;

			if (computeHash)
			{
				using (HashAlgorithm hash = QuoteContext(algorithm))
				{
					hashValue = hash.ComputeHash(data);
				}
			}

			Asn1Sequence sequence1 = new Asn1Sequence();
			sequence1.UncheckPlugin.Add(new Asn1ObjectIdentifier(SaveAspect(algorithm)));
			sequence1.UncheckPlugin.Add(new Asn1Null());

			Asn1Sequence sequence2 = new Asn1Sequence();
			sequence2.UncheckPlugin.Add(sequence1);
			sequence2.UncheckPlugin.Add(new Asn1OctetString(hashValue));

			Asn1Sequence tsRequest = new Asn1Sequence();
			tsRequest.UncheckPlugin.Add(new Asn1Integer(1));
			tsRequest.UncheckPlugin.Add(sequence2);

			byte[] nonceBytes = new byte[4];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(nonceBytes);
			}

			// The mask clears the sign bit so the nonce is non-negative; for example, bytes
			// reading as -5 become 2,147,483,643.
			tsRequest.UncheckPlugin.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue));
			tsRequest.UncheckPlugin.Add(new TeltanexLayout(true));

			return new PdfTimeStampEventData(hashValue, tsRequest.PrintCondition());
		}

		/// <summary>
		/// Parses the response, then parses the SortQueue bytes of the first child of its first
		/// element; when that result's first element has ProcessAction 2 and a zero at index 2 of
		/// its SearchClient bytes, the second child's SearchClient bytes are returned. Any other
		/// shape or any exception yields null.
		/// </summary>
		internal byte[] QuoteTextFile(byte[] response)
		{
			byte[] result = null;
			try
			{
				List<ConfigDictionary> ts = TextFileEventArgs.ResolveVector(response, 2);

				List<ConfigDictionary> tstInfo = TextFileEventArgs.ResolveVector(ts[0].AddConnection[0].SortQueue, 1);
				if (tstInfo[0].ProcessAction == 2)
				{
					if(tstInfo[0].SearchClient[2] == 0)
					{
						result = ts[0].AddConnection[1].SearchClient;
					}
				}
			}
			catch { }
			return result;
		}

		/// <summary>
		/// Splits the raw signature into two equal halves and encodes each as an integer after
		/// skipping leading zero bytes, keeping at least one byte. Example: a 40-byte input gives
		/// halves starting at 0 and 20; if bytes 0 and 1 are zero, the first integer is built from
		/// bytes 2 to 19.
		/// </summary>
		private static byte[] EncodeDsaSignature(byte[] raw)
		{
			int half = raw.Length / 2;
			Asn1Sequence sequence = new Asn1Sequence();
			for (int start = 0; start < raw.Length; start += half)
			{
				int first = start;
				while (first < start + half - 1 && raw[first] == 0)
				{
					first++;
				}
				// Each half goes to Asn1Integer as hex text with the dashes removed.
				sequence.UncheckPlugin.Add(new Asn1Integer(BitConverter.ToString(raw, first, start + half - first).Replace("-", "")));
			}
			return sequence.PrintCondition();
		}

		/// <summary>
		/// Reads count bytes big-endian from offset; for example, {0x01, 0x02} gives 0x0102, which
		/// is 258, and more than four bytes shift the earlier ones out of the int.
		/// </summary>
		int ReadInteger(byte[] data, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
			{
				value = (value << 8) | data[offset + i];
			}

			return value;
		}
	}
}
