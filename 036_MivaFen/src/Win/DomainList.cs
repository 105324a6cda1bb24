/*
 * Builds a detached CMS-style signature container for a stream of content, and optionally obtains
 * time-stamp tokens for it. DeployAction must run first: it copies the certificate, chain,
 * revocation data and digest choice from a PdfCmsDigitalSignature into fields, hashes the stream,
 * and signs the encoded signed attributes either with the certificate's private key or through a
 * caller callback. ClearEditor later reads those same fields to rebuild the attributes and
 * assemble the final DER bytes. TestEmulator separately hashes the stream and asks a callback for
 * a time-stamp over that digest. TogglePartition builds time-stamp requests, and FormatConfig
 * extracts a token from a raw response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
	internal class DomainList
	{
		/// <summary>
		/// Source of the bytes being signed; ComputeContentDigest reads it to the end on each call.
		/// </summary>
		private AssistantLoader contentStream;

		private X509Certificate2 certificate;

		private List<X509Certificate2> certificateChain;

		private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

		/// <summary>
		/// Shared between signing and encoding: ClearEditor rebuilds the signed attributes from
		/// this value, so it must still hold the digest that was signed.
		/// </summary>
		private byte[] contentDigest;

		/// <summary>
		/// Stays null until DeployAction produces a signature; ClearEditor returns null while it is
		/// null.
		/// </summary>
		private byte[] signatureValue;

		private byte[] signaturePolicyIdentifier;

		private List<byte[]> ocspResponses;

		private List<byte[]> crls;

		/// <summary>
		/// Set by either DeployAction or TestEmulator; when non-null, CreateSignerInfo adds it as
		/// an unsigned attribute.
		/// </summary>
		private byte[] timeStampToken;

		internal DomainList(AssistantLoader contentStream)
		{
			this.contentStream = contentStream;
		}

		/// <summary>
		/// Gathers all inputs and computes the signature value, then optionally obtains a
		/// time-stamp over that signature. The fields set here are later read by ClearEditor, so
		/// changing any of them in between, for example through TestEmulator overwriting
		/// contentDigest, changes what ClearEditor emits.
		/// </summary>
		internal void DeployAction(PdfCmsDigitalSignature cmsSignature)
		{
			certificate = cmsSignature.Certificate;
			certificateChain = cmsSignature.GenerateTreeNode(false);
			digestAlgorithm = cmsSignature.SignatureDigestAlgorithm;
			signaturePolicyIdentifier = cmsSignature.SignaturePolicyIdentifier;
			ocspResponses = cmsSignature.OcspInformation;
			crls = cmsSignature.CrlInformation;
			contentDigest = ComputeContentDigest(contentStream, digestAlgorithm);
			// The signed attributes are built with an implicit [0] wrapper for embedding; their
			// elements are then copied into a plain SET, because CMS computes the signature over
			// the SET OF encoding rather than over the tagged form.
			Asn1ContextSpecificSequence signedAttributes = CreateSignedAttributes(contentDigest, crls, ocspResponses, signaturePolicyIdentifier);
			Asn1Set asn1Set = new Asn1Set();
			for (int i = 0; i < signedAttributes.DeployAction.Count; i++)
			{
				asn1Set.DeployAction.Add(signedAttributes.DeployAction[i]);
			}
			byte[] array = asn1Set.FormatBookmark();
			// Without a callback the local private key signs; with one, the caller receives the
			// content digest and the encoded attributes and supplies the signature bytes, which
			// may be null.
			if (cmsSignature.OnComputeSignature == null)
			{
				using (HashAlgorithm hashAlgorithm = CheckTeltanex(digestAlgorithm))
				{
					byte[] rgbHash = hashAlgorithm.ComputeHash(array);
					string text = BuildTextFile(digestAlgorithm);
					AsymmetricAlgorithm privateKey = certificate.PrivateKey;
					RSACryptoServiceProvider rSACryptoServiceProvider = privateKey as RSACryptoServiceProvider;
					DSACryptoServiceProvider dSACryptoServiceProvider = privateKey as DSACryptoServiceProvider;
					// An exportable RSA or DSA key is copied into a temporary provider with
					// PersistKeyInCsp false, so the imported key is not kept in a key container
					// after disposal; the hash is signed with the digest's OID from BuildTextFile.
					if (rSACryptoServiceProvider != null && rSACryptoServiceProvider.CspKeyContainerInfo.Exportable)
					{
						using (RSACryptoServiceProvider rSACryptoServiceProvider2 = new RSACryptoServiceProvider())
						{
							rSACryptoServiceProvider2.PersistKeyInCsp = false;
							rSACryptoServiceProvider2.ImportParameters(rSACryptoServiceProvider.ExportParameters(true));
							signatureValue = rSACryptoServiceProvider2.SignHash(rgbHash, text);
						}
					}
					else if (dSACryptoServiceProvider != null && dSACryptoServiceProvider.CspKeyContainerInfo.Exportable)
					{
						using (DSACryptoServiceProvider dSACryptoServiceProvider2 = new DSACryptoServiceProvider())
						{
							dSACryptoServiceProvider2.PersistKeyInCsp = false;
							dSACryptoServiceProvider2.ImportParameters(dSACryptoServiceProvider.ExportParameters(true));
							signatureValue = dSACryptoServiceProvider2.SignHash(rgbHash, text);
						}
					}
					else
					{
						// Keys that are not exportable CSP keys are signed through a PKCS#1
						// formatter; its hash algorithm is set by a switch covering only the four
						// listed digests.
						RSAPKCS1SignatureFormatter rSAPKCS1SignatureFormatter = new RSAPKCS1SignatureFormatter(privateKey);
						switch (digestAlgorithm)
						{
						case PdfDigitalSignatureDigestAlgorithm.Sha1:
							rSAPKCS1SignatureFormatter.SetHashAlgorithm(PluginQueue.DeployAspect(174693));
							break;
						case PdfDigitalSignatureDigestAlgorithm.Sha256:
							rSAPKCS1SignatureFormatter.SetHashAlgorithm(PluginQueue.DeployAspect(174702));
							break;
						case PdfDigitalSignatureDigestAlgorithm.Sha384:
							rSAPKCS1SignatureFormatter.SetHashAlgorithm(PluginQueue.DeployAspect(174715));
							break;
						case PdfDigitalSignatureDigestAlgorithm.Sha512:
							rSAPKCS1SignatureFormatter.SetHashAlgorithm(PluginQueue.DeployAspect(174728));
							break;
						}
						signatureValue = rSAPKCS1SignatureFormatter.CreateSignature(rgbHash);
					}
				}
			}
			else
			{
				PdfComputeSignatureEventData pdfComputeSignatureEventData = new PdfComputeSignatureEventData(contentDigest, array);
				cmsSignature.OnComputeSignature(cmsSignature, pdfComputeSignatureEventData);
				signatureValue = pdfComputeSignatureEventData.Signature;
			}
			// The time-stamp covers the signature value, not the content: TogglePartition is told
			// to hash signatureValue with the time-stamp digest algorithm. A token supplied
			// directly wins; otherwise one is extracted from the raw response.
			if (cmsSignature.OnSignatureTimestampNeeded != null && signatureValue != null)
			{
				PdfTimeStampEventData pdfTimeStampEventData = TogglePartition(signatureValue, cmsSignature.TimestampDigestAlgorithm, calculateDigest: true);
				cmsSignature.OnSignatureTimestampNeeded(pdfTimeStampEventData);
				timeStampToken = pdfTimeStampEventData.TimeStampToken;
				if (timeStampToken == null && pdfTimeStampEventData.TimeStampResponse != null)
				{
					timeStampToken = FormatConfig(pdfTimeStampEventData.TimeStampResponse);
				}
			}
		}

		/// <summary>
		/// Time-stamps the content itself rather than a signature. It recomputes contentDigest with
		/// the given algorithm and passes that digest to TogglePartition without rehashing. When
		/// the callback is null nothing changes and the previously stored token, possibly null, is
		/// returned.
		/// </summary>
		internal byte[] TestEmulator(PdfDigitalSignatureDigestAlgorithm timestampDigestAlgorithm, SignatureTimestampNeeded timestampNeeded)
		{
			if (timestampNeeded != null)
			{
				contentDigest = ComputeContentDigest(contentStream, timestampDigestAlgorithm);
				PdfTimeStampEventData obj = TogglePartition(contentDigest, timestampDigestAlgorithm, calculateDigest: false);
				timestampNeeded(obj);
				timeStampToken = obj.TimeStampToken;
				if (timeStampToken == null && obj.TimeStampResponse != null)
				{
					timeStampToken = FormatConfig(obj.TimeStampResponse);
				}
			}
			return timeStampToken;
		}

		/// <summary>
		/// Assembles the final DER bytes: an outer sequence holding an OID and an explicit [0] that
		/// contains version 1, the digest algorithm set, encapsulated content info holding only an
		/// OID (no content, so the signature is detached), the certificate chain under [0], and a
		/// set with one signer info. Requires DeployAction to have run, since the certificate chain
		/// and other fields come from it.
		/// </summary>
		internal byte[] ClearEditor()
		{
			if (signatureValue == null)
			{
				return null;
			}
			Asn1Sequence asn1Sequence = new Asn1Sequence();
			asn1Sequence.DeployAction.Add(new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174392)));
			Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
			asn1Sequence.DeployAction.Add(asn1ContextSpecificSequence);
			Asn1Sequence asn1Sequence2 = new Asn1Sequence();
			asn1ContextSpecificSequence.DeployAction.Add(asn1Sequence2);
			asn1Sequence2.DeployAction.Add(new Asn1Integer(1));
			asn1Sequence2.DeployAction.Add(CreateDigestAlgorithmSet());
			Asn1Sequence asn1Sequence3 = new Asn1Sequence();
			asn1Sequence3.DeployAction.Add(new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174741)));
			asn1Sequence2.DeployAction.Add(asn1Sequence3);
			Asn1ContextSpecificSequence asn1ContextSpecificSequence2 = new Asn1ContextSpecificSequence(0, true);
			asn1Sequence2.DeployAction.Add(asn1ContextSpecificSequence2);
			for (int i = 0; i < certificateChain.Count; i++)
			{
				// Certificates are inserted as their raw DER, in the order GenerateTreeNode
				// returned them.
				asn1ContextSpecificSequence2.DeployAction.Add(new Asn1EncodedData(certificateChain[i].RawData));
			}
			Asn1Set asn1Set = new Asn1Set();
			asn1Sequence2.DeployAction.Add(asn1Set);
			asn1Set.DeployAction.Add(CreateSignerInfo());
			return asn1Sequence.FormatBookmark();
		}

		/// <summary>
		/// A set holding one algorithm identifier (digest OID plus an explicit NULL parameter);
		/// CreateSignerInfo reuses its single element.
		/// </summary>
		private Asn1Set CreateDigestAlgorithmSet()
		{
			Asn1Set asn1Set = new Asn1Set();
			Asn1Sequence asn1Sequence = new Asn1Sequence();
			string text = BuildTextFile(digestAlgorithm);
			asn1Sequence.DeployAction.Add(new Asn1ObjectIdentifier(text));
			asn1Sequence.DeployAction.Add(new Asn1Null());
			asn1Set.DeployAction.Add(asn1Sequence);
			return asn1Set;
		}

		/// <summary>
		/// Maps a digest enum to its OID string; any other value leaves the result as its initial
		/// value.
		/// </summary>
		internal static string BuildTextFile(PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			string result = "";
			switch (algorithm)
			{
			case PdfDigitalSignatureDigestAlgorithm.Sha1:
				result = PluginQueue.DeployAspect(174433);
				break;
			case PdfDigitalSignatureDigestAlgorithm.Sha256:
				result = PluginQueue.DeployAspect(174460);
				break;
			case PdfDigitalSignatureDigestAlgorithm.Sha384:
				result = PluginQueue.DeployAspect(174505);
				break;
			case PdfDigitalSignatureDigestAlgorithm.Sha512:
				result = PluginQueue.DeployAspect(174550);
				break;
			}
			return result;
		}

		/// <summary>
		/// Signer info in field order: version 1, issuer name and serial number of the signing
		/// certificate, digest algorithm, the signed attributes rebuilt from the stored fields, the
		/// public key's OID with NULL as the signature algorithm, the signature octets, and
		/// unsigned attributes only when a time-stamp token exists. The rebuilt attributes must
		/// match byte for byte what DeployAction signed, which holds as long as the inputs are
		/// unchanged.
		/// </summary>
		private Asn1Sequence CreateSignerInfo()
		{
			Asn1Sequence asn1Sequence = new Asn1Sequence();
			asn1Sequence.DeployAction.Add(new Asn1Integer(1));
			Asn1Sequence asn1Sequence2 = new Asn1Sequence();
			asn1Sequence.DeployAction.Add(asn1Sequence2);
			asn1Sequence2.DeployAction.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
			asn1Sequence2.DeployAction.Add(new Asn1Integer(certificate.SerialNumber));
			Asn1Set asn1Set = CreateDigestAlgorithmSet();
			asn1Sequence.DeployAction.Add(asn1Set.DeployAction[0]);
			asn1Sequence.DeployAction.Add(CreateSignedAttributes(contentDigest, crls, ocspResponses, signaturePolicyIdentifier));
			Asn1Sequence asn1Sequence3 = new Asn1Sequence();
			asn1Sequence3.DeployAction.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
			asn1Sequence3.DeployAction.Add(new Asn1Null());
			asn1Sequence.DeployAction.Add(asn1Sequence3);
			asn1Sequence.DeployAction.Add(new Asn1OctetString(signatureValue));
			if (timeStampToken != null)
			{
				asn1Sequence.DeployAction.Add(CreateUnsignedAttributes());
			}
			return asn1Sequence;
		}

		/// <summary>
		/// Always emits the content-type, message-digest and certificate-hash attributes in that
		/// order; the policy attribute is added only when an identifier is given, and the
		/// revocation attribute only when at least one CRL or OCSP response exists.
		/// </summary>
		private Asn1ContextSpecificSequence CreateSignedAttributes(byte[] digest, List<byte[]> crlList, List<byte[]> ocspList, byte[] policyIdentifier)
		{
			Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
			asn1ContextSpecificSequence.DeployAction.Add(CreateContentTypeAttribute());
			asn1ContextSpecificSequence.DeployAction.Add(CreateMessageDigestAttribute(digest));
			asn1ContextSpecificSequence.DeployAction.Add(OrderImage(certificate, digestAlgorithm));
			if (policyIdentifier != null)
			{
				asn1ContextSpecificSequence.DeployAction.Add(CreateSignaturePolicyAttribute(policyIdentifier));
			}
			if (crlList.Count > 0 || ocspList.Count > 0)
			{
				asn1ContextSpecificSequence.DeployAction.Add(ViewView(crlList, ocspList));
			}
			return asn1ContextSpecificSequence;
		}

		/// <summary>
		/// An attribute pairing an OID from PluginQueue with a one-element set; the value OID is
		/// the same one ClearEditor puts in the encapsulated content info.
		/// </summary>
		private Asn1Sequence CreateContentTypeAttribute()
		{
			Asn1Sequence asn1Sequence = new Asn1Sequence
			{
				DeployAction = 
				{
					(Asn1Object)new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174782))
				}
			};
			Asn1Set asn1Set = new Asn1Set();
			asn1Set.DeployAction.Add(new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174741)));
			asn1Sequence.DeployAction.Add(asn1Set);
			return asn1Sequence;
		}

		/// <summary>
		/// Wraps the content digest as an octet string inside the attribute's value set.
		/// </summary>
		private Asn1Sequence CreateMessageDigestAttribute(byte[] digest)
		{
			Asn1Sequence asn1Sequence = new Asn1Sequence
			{
				DeployAction = 
				{
					(Asn1Object)new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174823))
				}
			};
			Asn1Set asn1Set = new Asn1Set();
			asn1Set.DeployAction.Add(new Asn1OctetString(digest));
			asn1Sequence.DeployAction.Add(asn1Set);
			return asn1Sequence;
		}

		/// <summary>
		/// Hashes the signing certificate's DER with the chosen digest and nests it as attribute
		/// OID, set, sequence, sequence, then a sequence of algorithm identifier and hash. Unlike
		/// the other algorithm identifiers in this class, this one carries no NULL parameter.
		/// </summary>
		internal Asn1Sequence OrderImage(X509Certificate2 signingCertificate, PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] array = null;
			using (HashAlgorithm hashAlgorithm = CheckTeltanex(algorithm))
			{
				array = hashAlgorithm.ComputeHash(signingCertificate.RawData);
			}
			Asn1Sequence asn1Sequence = new Asn1Sequence
			{
				DeployAction = 
				{
					(Asn1Object)new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174864))
				}
			};
			Asn1Set asn1Set = new Asn1Set();
			asn1Sequence.DeployAction.Add(asn1Set);
			Asn1Sequence asn1Sequence2 = new Asn1Sequence();
			asn1Set.DeployAction.Add(asn1Sequence2);
			Asn1Sequence asn1Sequence3 = new Asn1Sequence();
			asn1Sequence2.DeployAction.Add(asn1Sequence3);
			Asn1Sequence asn1Sequence4 = new Asn1Sequence();
			asn1Sequence3.DeployAction.Add(asn1Sequence4);
			Asn1Sequence asn1Sequence5 = new Asn1Sequence();
			asn1Sequence5.DeployAction.Add(new Asn1ObjectIdentifier(BuildTextFile(algorithm)));
			asn1Sequence4.DeployAction.Add(asn1Sequence5);
			asn1Sequence4.DeployAction.Add(new Asn1OctetString(array));
			return asn1Sequence;
		}

		/// <summary>
		/// The policy identifier bytes are inserted as already-encoded DER, unchanged.
		/// </summary>
		private Asn1Sequence CreateSignaturePolicyAttribute(byte[] policyIdentifier)
		{
			Asn1Sequence asn1Sequence = new Asn1Sequence
			{
				DeployAction = 
				{
					(Asn1Object)new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174917))
				}
			};
			Asn1Set asn1Set = new Asn1Set();
			asn1Set.DeployAction.Add(new Asn1EncodedData(policyIdentifier));
			asn1Sequence.DeployAction.Add(asn1Set);
			return asn1Sequence;
		}

		/// <summary>
		/// Builds a revocation-data attribute whose inner sequence holds CRLs under [0] and OCSP
		/// responses under [1], each as a sequence of raw DER items; an empty list produces no
		/// tagged element at all, so with one CRL and no OCSP only the [0] part appears.
		/// </summary>
		internal Asn1Sequence ViewView(List<byte[]> crlList, List<byte[]> ocspList)
		{
			Asn1Sequence asn1Sequence = new Asn1Sequence();
			asn1Sequence.DeployAction.Add(new Asn1ObjectIdentifier(PluginQueue.DeployAspect(174970)));
			Asn1Set asn1Set = new Asn1Set();
			asn1Sequence.DeployAction.Add(asn1Set);
			Asn1Sequence asn1Sequence2 = new Asn1Sequence();
			asn1Set.DeployAction.Add(asn1Sequence2);
			if (crlList.Count > 0)
			{
				Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
				asn1Sequence2.DeployAction.Add(asn1ContextSpecificSequence);
				Asn1Sequence asn1Sequence3 = new Asn1Sequence();
				asn1ContextSpecificSequence.DeployAction.Add(asn1Sequence3);
				for (int i = 0; i < crlList.Count; i++)
				{
					asn1Sequence3.DeployAction.Add(new Asn1EncodedData(crlList[i]));
				}
			}
			if (ocspList.Count > 0)
			{
				Asn1ContextSpecificSequence asn1ContextSpecificSequence2 = new Asn1ContextSpecificSequence(1, true);
				asn1Sequence2.DeployAction.Add(asn1ContextSpecificSequence2);
				Asn1Sequence asn1Sequence4 = new Asn1Sequence();
				asn1ContextSpecificSequence2.DeployAction.Add(asn1Sequence4);
				for (int j = 0; j < ocspList.Count; j++)
				{
					asn1Sequence4.DeployAction.Add(new Asn1EncodedData(ocspList[j]));
				}
			}
			return asn1Sequence;
		}

		/// <summary>
		/// Unsigned attributes are tagged [1] and hold only the time-stamp attribute.
		/// </summary>
		private Asn1ContextSpecificSequence CreateUnsignedAttributes()
		{
			return new Asn1ContextSpecificSequence(1, true)
			{
				DeployAction = 
				{
					(Asn1Object)DeployTeltanex(timeStampToken)
				}
			};
		}

		/// <summary>
		/// Embeds the token bytes as pre-encoded DER inside the attribute's value set.
		/// </summary>
		internal Asn1Sequence DeployTeltanex(byte[] token)
		{
			Asn1Sequence asn1Sequence = new Asn1Sequence
			{
				DeployAction = 
				{
					(Asn1Object)new Asn1ObjectIdentifier(PluginQueue.DeployAspect(175011))
				}
			};
			Asn1Set asn1Set = new Asn1Set();
			asn1Set.DeployAction.Add(new Asn1EncodedData(token));
			asn1Sequence.DeployAction.Add(asn1Set);
			return asn1Sequence;
		}

		/// <summary>
		/// Streams the input in 64 KiB chunks, summing bytes read and finishing the hash when the
		/// running total reaches stream.Length. For a 100000-byte stream: the first read of 65536
		/// goes to TransformBlock, the second of 34464 brings the total to 100000 and goes to
		/// TransformFinalBlock. Comparing the running total rather than chunk size handles short
		/// reads.
		/// </summary>
		private byte[] ComputeContentDigest(AssistantLoader stream, PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			byte[] array = null;
			using (HashAlgorithm hashAlgorithm = CheckTeltanex(algorithm))
			{
				byte[] array2 = new byte[65536];
				int num = 0;
				int num2;
				while ((num2 = stream.Read(array2, 0, array2.Length)) > 0)
				{
					num += num2;
					if (num == stream.Length)
					{
						hashAlgorithm.TransformFinalBlock(array2, 0, num2);
						continue;
					}
					hashAlgorithm.TransformBlock(array2, 0, num2, array2, 0);
				}
				array = hashAlgorithm.Hash;
			}
			return array;
		}

		/// <summary>
		/// Returns a new hash instance that callers own and dispose; enum values other than the
		/// four listed give null.
		/// </summary>
		internal static HashAlgorithm CheckTeltanex(PdfDigitalSignatureDigestAlgorithm algorithm)
		{
			HashAlgorithm result = null;
			switch (algorithm)
			{
			case PdfDigitalSignatureDigestAlgorithm.Sha1:
				result = new SHA1CryptoServiceProvider();
				break;
			case PdfDigitalSignatureDigestAlgorithm.Sha256:
				result = new SHA256CryptoServiceProvider();
				break;
			case PdfDigitalSignatureDigestAlgorithm.Sha384:
				result = new SHA384CryptoServiceProvider();
				break;
			case PdfDigitalSignatureDigestAlgorithm.Sha512:
				result = new SHA512CryptoServiceProvider();
				break;
			}
			return result;
		}

		/// <summary>
		/// Builds a time-stamp request: version 1, a message imprint (algorithm identifier with
		/// NULL, then the digest), a nonce, then a PathStream(true) element. With calculateDigest
		/// false the content is taken as already hashed. Returns both the imprint digest and the
		/// encoded request.
		/// </summary>
		internal PdfTimeStampEventData TogglePartition(byte[] content, PdfDigitalSignatureDigestAlgorithm algorithm, bool calculateDigest)
		{
			byte[] array = content;
			if (calculateDigest)
			{
				using (HashAlgorithm hashAlgorithm = CheckTeltanex(algorithm))
				{
					array = hashAlgorithm.ComputeHash(content);
				}
			}
			Asn1Sequence asn1Sequence = new Asn1Sequence();
			asn1Sequence.DeployAction.Add(new Asn1ObjectIdentifier(BuildTextFile(algorithm)));
			asn1Sequence.DeployAction.Add(new Asn1Null());
			Asn1Sequence asn1Sequence2 = new Asn1Sequence();
			asn1Sequence2.DeployAction.Add(asn1Sequence);
			asn1Sequence2.DeployAction.Add(new Asn1OctetString(array));
			Asn1Sequence asn1Sequence3 = new Asn1Sequence();
			asn1Sequence3.DeployAction.Add(new Asn1Integer(1));
			asn1Sequence3.DeployAction.Add(asn1Sequence2);
			byte[] nonceBytes = new byte[4];
			using (RandomNumberGenerator randomNumberGenerator = RandomNumberGenerator.Create())
			{
				randomNumberGenerator.GetBytes(nonceBytes);
			}
			// Masking with int.MaxValue clears the sign bit so the nonce is never negative: random
			// bytes FF FF FF FF read as -1 become 2147483647.
			int nonce = BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue;
			asn1Sequence3.DeployAction.Add(new Asn1Integer(nonce));
			asn1Sequence3.DeployAction.Add(new PathStream(true));
			return new PdfTimeStampEventData(array, asn1Sequence3.FormatBookmark());
		}

		/// <summary>
		/// Parses the response with ProcessOptions.SplitReference and returns the second element of
		/// the first parsed item only when the nested item passes the shown check. Any exception,
		/// such as an index past the end of a short or malformed response, is swallowed and null is
		/// returned.
		/// </summary>
		internal byte[] FormatConfig(byte[] timeStampResponse)
		{
			byte[] result = null;
			try
			{
				List<ProjectSite> list = ProcessOptions.SplitReference(timeStampResponse, 2);
				List<ProjectSite> list2 = ProcessOptions.SplitReference(list[0].ListProject[0].HideBuilder, 1);
				if (list2[0].GenerateTreeNode == 2 && list2[0].OrderStub[2] == 0)
				{
					result = list[0].ListProject[1].OrderStub;
				}
			}
			catch
			{
			}
			return result;
		}
	}
}
