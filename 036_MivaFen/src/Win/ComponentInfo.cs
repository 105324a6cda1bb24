/*
 * Builds a detached CMS SignedData blob for a signature and encodes timestamp requests for it.
 * TestProcess copies the signer's certificate, chain, digest algorithm, policy and revocation data
 * from a PdfCmsDigitalSignature, digests the data source and signs the encoded signed attributes,
 * either with the certificate's private key or through the OnComputeSignature callback.
 * ViewFunction then assembles the ContentInfo from those fields, so it must run after TestProcess.
 * ExitStub instead digests the source and hands that digest to a timestamp callback. Both paths
 * leave a timestamp token in shared state, and PrintOutline turns it into an unsigned attribute.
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
	internal class ComponentInfo
	{
		#region Members

		#region Private

		/// <summary>
		/// Source that InsertTemplate reads to its end. Set by the constructor and not read until
		/// TestProcess or ExitStub runs.
		/// </summary>
		private RegistryScope activeMessage;
		/// <summary>
		/// Signer certificate. Its private key signs, and its issuer, serial number, public key OID
		/// and raw bytes feed the SignerInfo and the attribute built by ResolveSelection.
		/// </summary>
		private X509Certificate2 nextReason;
		/// <summary>
		/// Certificates written, as their raw DER, into the SignedData certificates field.
		/// </summary>
		private List<X509Certificate2> activeLock;
		private PdfDigitalSignatureDigestAlgorithm caption;
		/// <summary>
		/// Digest of the whole source, written by InsertTemplate and placed in the attribute built
		/// by DisposeAddin.
		/// </summary>
		private byte[] colorAvailable;
		/// <summary>
		/// Signature value. While it is null, ViewFunction returns null and TestProcess skips the
		/// signature timestamp.
		/// </summary>
		private byte[] @lock;
		/// <summary>
		/// Pre-encoded policy bytes. When null, DisableEditor leaves the policy attribute out.
		/// </summary>
		private byte[] parentReason;
		private List<byte[]> currentMessage;
		private List<byte[]> activeColor;
		/// <summary>
		/// Timestamp token. When it is non-null, PrintOutline appends it as an unsigned attribute.
		/// </summary>
		private byte[] childFont;

		#endregion

		#region Internal



		#endregion

		#endregion

		#region Constructors

		internal ComponentInfo(RegistryScope activeMessage)
		{
			this.activeMessage = activeMessage;
		}

		#endregion

		#region Methods

		#region Internal

		internal void TestProcess(PdfCmsDigitalSignature activeMessage)
		{
			// State captured here must stay unchanged until ViewFunction runs, because
			// PrintOutline rebuilds the signed attributes from these same fields.
			nextReason = activeMessage.Certificate;
			activeLock = activeMessage.RemoveFunction(false);
			caption = activeMessage.SignatureDigestAlgorithm;
			parentReason = activeMessage.SignaturePolicyIdentifier;
			currentMessage = activeMessage.OcspInformation;
			activeColor = activeMessage.CrlInformation;

			// The source digest has to exist before the attributes are built, because one of the
			// attributes carries it.
			colorAvailable = InsertTemplate(this.activeMessage, caption);

			Asn1ContextSpecificSequence attributeSequence = DisableEditor(colorAvailable, activeColor, currentMessage, parentReason);

			// The signature covers the attributes encoded as a SET rather than under the implicit
			// [0] tag, so the children are moved into a fresh Asn1Set before encoding.
			Asn1Set fieldAttibuteSet = new Asn1Set();

			for (Int32 i = 0; i < attributeSequence.ExitStub.Count; i++)
			{
				fieldAttibuteSet.ExitStub.Add(attributeSequence.ExitStub[i]);
			}

			byte[] attributeBytes = fieldAttibuteSet.DisconnectControl();

			if (activeMessage.OnComputeSignature == null)
			{
				// Local signing path: the attribute bytes are hashed with the chosen algorithm,
				// and the hash is signed together with the algorithm's OID.
				using (HashAlgorithm hashAlgorithm = AttachSolution(caption))
				{
					byte[] hash = hashAlgorithm.ComputeHash(attributeBytes);

					String oid = UpdateBitmap(caption);

					AsymmetricAlgorithm key = nextReason.PrivateKey;

					RSACryptoServiceProvider rsaKey = key as RSACryptoServiceProvider;

					// An exportable CSP key is copied into a temporary provider (PersistKeyInCsp
					// false) so signing does not leave a key container behind.
					if (rsaKey != null && rsaKey.CspKeyContainerInfo.Exportable)
					{
						using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
						{
							rsa.PersistKeyInCsp = false;
							rsa.ImportParameters(rsaKey.ExportParameters(true));
							@lock = rsa.SignHash(hash, oid);
						}
					}
					else
					{
						DSACryptoServiceProvider dsaKey = key as DSACryptoServiceProvider;

						if (dsaKey != null && dsaKey.CspKeyContainerInfo.Exportable)
						{
							using (DSACryptoServiceProvider dsa = new DSACryptoServiceProvider())
							{
								dsa.PersistKeyInCsp = false;
								dsa.ImportParameters(dsaKey.ExportParameters(true));
								@lock = dsa.SignHash(hash, oid);
							}
						}
						else
						{
							// Fallback for any other key. This is a PKCS#1 formatter whose hash
							// name is set from the digest algorithm.
							RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(key);

							switch (caption)
							{
								case PdfDigitalSignatureDigestAlgorithm.Sha1:
									rsaFormatter.SetHashAlgorithm(ImageEditor.HideConnection(174693));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha256:
									rsaFormatter.SetHashAlgorithm(ImageEditor.HideConnection(174702));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha384:
									rsaFormatter.SetHashAlgorithm(ImageEditor.HideConnection(174715));
									break;
								case PdfDigitalSignatureDigestAlgorithm.Sha512:
									rsaFormatter.SetHashAlgorithm(ImageEditor.HideConnection(174728));
									break;
							}

							@lock = rsaFormatter.CreateSignature(hash);
						}
					}
				}
			}
			else
			{
				// The callback receives the document digest and the encoded attributes, and must
				// set Signature. A null Signature leaves @lock null.
				PdfComputeSignatureEventData eventData = new PdfComputeSignatureEventData(colorAvailable, attributeBytes);
				activeMessage.OnComputeSignature(activeMessage, eventData);
				@lock = eventData.Signature;
			}

			if (activeMessage.OnSignatureTimestampNeeded != null && @lock != null)
			{
				// Passing true makes OrderConnection hash the signature value itself, so the token
				// timestamps the signature and not the document.
				PdfTimeStampEventData eventData = OrderConnection(@lock, activeMessage.TimestampDigestAlgorithm, true);
				activeMessage.OnSignatureTimestampNeeded(eventData);

				childFont = eventData.TimeStampToken;

				// When only a full response is supplied, ChangeAddin pulls the token out of it; if
				// that fails, childFont stays null.
				if (childFont == null)
				{
					if (eventData.TimeStampResponse != null)
					{
						childFont = ChangeAddin(eventData.TimeStampResponse);
					}
				}
			}
		}

		/// <summary>
		/// Document-timestamp path. It overwrites colorAvailable and childFont, which ViewFunction
		/// also reads. If the callback is null, it returns whatever childFont already holds, which
		/// may be null.
		/// </summary>
		internal byte[] ExitStub(PdfDigitalSignatureDigestAlgorithm activeMessage, SignatureTimestampNeeded nextReason)
		{
			if (nextReason != null)
			{
				colorAvailable = InsertTemplate(this.activeMessage, activeMessage);

				// Passing false sends colorAvailable unhashed, because it is already a digest of
				// the source.
				PdfTimeStampEventData eventData = OrderConnection(colorAvailable, activeMessage, false);
				nextReason(eventData);
				childFont = eventData.TimeStampToken;

				if (childFont == null)
				{
					if (eventData.TimeStampResponse != null)
					{
						childFont = ChangeAddin(eventData.TimeStampResponse);
					}
				}
			}

			return childFont;
		}

		internal byte[] ViewFunction()
		{
			// With no signature value there is nothing to wrap, so callers get null.
			if (@lock == null)
			{
				return null;
			}

			// Layout is ContentInfo { OID, [0] SignedData { version 1, digest algorithms,
			// encapsulated content info, [0] certificates, signer infos } }.
			Asn1Sequence signedDataSequence = new Asn1Sequence();
			signedDataSequence.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174392)));

			Asn1ContextSpecificSequence signedDataValueSequence = new Asn1ContextSpecificSequence(0, true);
			signedDataSequence.ExitStub.Add(signedDataValueSequence);

			Asn1Sequence cmsSequence = new Asn1Sequence();
			signedDataValueSequence.ExitStub.Add(cmsSequence);

			cmsSequence.ExitStub.Add(new Asn1Integer(1));
			cmsSequence.ExitStub.Add(ProcessTeltanex());

			Asn1Sequence encapsulatedContentInfo = new Asn1Sequence();
			// Only the content type is written and no content, so the signed data stays detached.
			// It uses the same OID that PrintToolbar puts in its attribute.
			encapsulatedContentInfo.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174741)));

			cmsSequence.ExitStub.Add(encapsulatedContentInfo);

			Asn1ContextSpecificSequence certificateContainerSequence = new Asn1ContextSpecificSequence(0, true);

			cmsSequence.ExitStub.Add(certificateContainerSequence);

			// Every chain certificate is added in list order. activeLock must be non-null, which
			// TestProcess ensures only if RemoveFunction returned a list.
			for (Int32 i = 0; i < activeLock.Count; i++)
			{
				certificateContainerSequence.ExitStub.Add(new Asn1EncodedData(activeLock[i].RawData));
			}

			Asn1Set signerInfoSet = new Asn1Set();

			cmsSequence.ExitStub.Add(signerInfoSet);

			// Exactly one SignerInfo is written.
			signerInfoSet.ExitStub.Add(PrintOutline());

			return signedDataSequence.DisconnectControl();
		}

		#endregion

		#region Private

		/// <summary>
		/// Builds a one-element SET holding an AlgorithmIdentifier with NULL parameters.
		/// PrintOutline reuses its single element.
		/// </summary>
		private Asn1Set ProcessTeltanex()
		{
			Asn1Set digestAlgorithmSet = new Asn1Set();

			Asn1Sequence digestAlgorithmSequence = new Asn1Sequence();
			String oid = UpdateBitmap(caption);

			digestAlgorithmSequence.ExitStub.Add(new Asn1ObjectIdentifier(oid));
			digestAlgorithmSequence.ExitStub.Add(new Asn1Null());

			digestAlgorithmSet.ExitStub.Add(digestAlgorithmSequence);

			return digestAlgorithmSet;
		}

		/// <summary>
		/// Maps a digest algorithm to its OID string. Any value outside the four cases yields an
		/// empty string.
		/// </summary>
		internal static String UpdateBitmap(PdfDigitalSignatureDigestAlgorithm activeMessage)
		{
			String oid = "";

			switch (activeMessage)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					oid = ImageEditor.HideConnection(174433);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					oid = ImageEditor.HideConnection(174460);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					oid = ImageEditor.HideConnection(174505);
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					oid = ImageEditor.HideConnection(174550);
					break;
			}

			return oid;
		}

		/// <summary>
		/// Fields go in this order: version 1, issuer and serial, digest algorithm, signed
		/// attributes, signature algorithm, signature, then optional unsigned attributes.
		/// </summary>
		private Asn1Sequence PrintOutline()
		{
			Asn1Sequence signerInfoSequence = new Asn1Sequence();
			signerInfoSequence.ExitStub.Add(new Asn1Integer(1));

			Asn1Sequence issuerAndSerialNumberSequence = new Asn1Sequence();

			signerInfoSequence.ExitStub.Add(issuerAndSerialNumberSequence);

			// The issuer name is inserted as already-encoded DER, not re-encoded.
			issuerAndSerialNumberSequence.ExitStub.Add(new Asn1EncodedData(nextReason.IssuerName.RawData));
			issuerAndSerialNumberSequence.ExitStub.Add(new Asn1Integer(nextReason.SerialNumber));

			Asn1Set digestAlgorithmSet = ProcessTeltanex();

			signerInfoSequence.ExitStub.Add(digestAlgorithmSet.ExitStub[0]);
			// The attributes are rebuilt from the same inputs as in TestProcess. They must encode
			// to the same bytes that were signed, or the signature will not verify against them.
			signerInfoSequence.ExitStub.Add(DisableEditor(colorAvailable, activeColor, currentMessage, parentReason));

			Asn1Sequence encryptionAlgorithSequence = new Asn1Sequence();
			// The signature algorithm is taken from the certificate's public key OID, with NULL
			// parameters.
			encryptionAlgorithSequence.ExitStub.Add(new Asn1ObjectIdentifier(nextReason.PublicKey.Oid.Value));
			encryptionAlgorithSequence.ExitStub.Add(new Asn1Null());

			signerInfoSequence.ExitStub.Add(encryptionAlgorithSequence);
			signerInfoSequence.ExitStub.Add(new Asn1OctetString(@lock));

			if (childFont != null)
			{
				signerInfoSequence.ExitStub.Add(AttachForm());
			}

			return signerInfoSequence;
		}

		/// <summary>
		/// Parameters shadow fields: here caption is the policy bytes, while this.caption is the
		/// digest algorithm and this.nextReason is the certificate. nextReason receives CRLs and
		/// activeLock receives OCSP responses, and both lists must be non-null.
		/// </summary>
		private Asn1ContextSpecificSequence DisableEditor(byte[] activeMessage, List<byte[]> nextReason, List<byte[]> activeLock, byte[] caption)
		{
			Asn1ContextSpecificSequence attributeSequence = new Asn1ContextSpecificSequence(0, true);

			// Attribute order is content type, source digest, signing-certificate hash, then the
			// optional policy and the optional revocation values.
			attributeSequence.ExitStub.Add(PrintToolbar());
			attributeSequence.ExitStub.Add(DisposeAddin(activeMessage));
			attributeSequence.ExitStub.Add(ResolveSelection(this.nextReason, this.caption));

			if (caption != null)
			{
				attributeSequence.ExitStub.Add(DisconnectIcon(caption));
			}

			if (nextReason.Count > 0 || activeLock.Count > 0)
			{
				attributeSequence.ExitStub.Add(ListMethod(nextReason, activeLock));
			}

			return attributeSequence;
		}

		/// <summary>
		/// Attribute whose single value is the content-type OID also written in ViewFunction.
		/// </summary>
		private Asn1Sequence PrintToolbar()
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174782)));

			Asn1Set attributeValueSet = new Asn1Set();
			attributeValueSet.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174741)));

			attribute.ExitStub.Add(attributeValueSet);

			return attribute;
		}

		private Asn1Sequence DisposeAddin(byte[] activeMessage)
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174823)));

			Asn1Set attributeValueSet = new Asn1Set();
			attributeValueSet.ExitStub.Add(new Asn1OctetString(activeMessage));

			attribute.ExitStub.Add(attributeValueSet);

			return attribute;
		}

		/// <summary>
		/// Value layout is SET { SEQUENCE { SEQUENCE { AlgorithmIdentifier with OID only, OCTET
		/// STRING hash } } }. The hash covers the certificate's full DER bytes.
		/// </summary>
		internal Asn1Sequence ResolveSelection(X509Certificate2 activeMessage, PdfDigitalSignatureDigestAlgorithm nextReason)
		{
			byte[] signingCertificateHash = null;

			using (HashAlgorithm hashAlgorithm = AttachSolution(nextReason))
			{
				signingCertificateHash = hashAlgorithm.ComputeHash(activeMessage.RawData);
			}

			Asn1Sequence attribute = new Asn1Sequence();
			attribute.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174864)));

			Asn1Set attributeValueSet = new Asn1Set();
			attribute.ExitStub.Add(attributeValueSet);

			Asn1Sequence attributeValue = new Asn1Sequence();
			attributeValueSet.ExitStub.Add(attributeValue);

			Asn1Sequence essCertificateIDv2 = new Asn1Sequence();
			attributeValue.ExitStub.Add(essCertificateIDv2);

			Asn1Sequence algorithmDentifier = new Asn1Sequence();
			algorithmDentifier.ExitStub.Add(new Asn1ObjectIdentifier(UpdateBitmap(nextReason)));

			essCertificateIDv2.ExitStub.Add(algorithmDentifier);
			essCertificateIDv2.ExitStub.Add(new Asn1OctetString(signingCertificateHash));

			return attribute;
		}

		/// <summary>
		/// The policy bytes are inserted as a complete DER encoding, so they must already be a
		/// valid encoded value.
		/// </summary>
		private Asn1Sequence DisconnectIcon(byte[] activeMessage)
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174917)));

			Asn1Set attributeValueSet = new Asn1Set();
			attributeValueSet.ExitStub.Add(new Asn1EncodedData(activeMessage));

			attribute.ExitStub.Add(attributeValueSet);

			return attribute;
		}

		/// <summary>
		/// CRLs (activeMessage) go under [0] and OCSP responses (nextReason) under [1]. An empty
		/// list omits its tagged part, so two empty lists give an empty sequence.
		/// </summary>
		internal Asn1Sequence ListMethod(List<byte[]> activeMessage, List<byte[]> nextReason)
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(174970)));

			Asn1Set attributeValueSet = new Asn1Set();
			attribute.ExitStub.Add(attributeValueSet);

			Asn1Sequence revocationValuesSequence = new Asn1Sequence();
			attributeValueSet.ExitStub.Add(revocationValuesSequence);

			if (activeMessage.Count > 0)
			{
				Asn1ContextSpecificSequence crlValuesContainerSequence = new Asn1ContextSpecificSequence(0, true);
				revocationValuesSequence.ExitStub.Add(crlValuesContainerSequence);

				Asn1Sequence crlValuesSequence = new Asn1Sequence();
				crlValuesContainerSequence.ExitStub.Add(crlValuesSequence);

				for (Int32 i = 0; i < activeMessage.Count; i++)
				{
					crlValuesSequence.ExitStub.Add(new Asn1EncodedData(activeMessage[i]));
				}
			}

			if (nextReason.Count > 0)
			{
				Asn1ContextSpecificSequence basicOCSPResponsesContainerSequence = new Asn1ContextSpecificSequence(1, true);
				revocationValuesSequence.ExitStub.Add(basicOCSPResponsesContainerSequence);

				Asn1Sequence basicOCSPResponses = new Asn1Sequence();
				basicOCSPResponsesContainerSequence.ExitStub.Add(basicOCSPResponses);

				for (Int32 i = 0; i < nextReason.Count; i++)
				{
					basicOCSPResponses.ExitStub.Add(new Asn1EncodedData(nextReason[i]));
				}
			}

			return attribute;
		}

		/// <summary>
		/// Wraps the timestamp attribute in the [1] unsigned-attributes tag. Only called when
		/// childFont is non-null.
		/// </summary>
		private Asn1ContextSpecificSequence AttachForm()
		{
			Asn1ContextSpecificSequence unsignedAttributesContainerSequence = new Asn1ContextSpecificSequence(1, true);

			unsignedAttributesContainerSequence.ExitStub.Add(SaveSolution(childFont));

			return unsignedAttributesContainerSequence;
		}

		internal Asn1Sequence SaveSolution(byte[] activeMessage)
		{
			Asn1Sequence attribute = new Asn1Sequence();
			attribute.ExitStub.Add(new Asn1ObjectIdentifier(ImageEditor.HideConnection(175011)));

			Asn1Set attributeValueSet = new Asn1Set();
			attributeValueSet.ExitStub.Add(new Asn1EncodedData(activeMessage));

			attribute.ExitStub.Add(attributeValueSet);

			return attribute;
		}

		/// <summary>
		/// The digest is streamed in 64 KiB chunks. For example, with Length 100000 the first read
		/// of 65536 goes to TransformBlock, and the second read of 34464 brings the total to 100000
		/// and goes to TransformFinalBlock.
		/// </summary>
		private byte[] InsertTemplate(RegistryScope activeMessage, PdfDigitalSignatureDigestAlgorithm nextReason)
		{
			byte[] hash = null;

			using (HashAlgorithm hashAlgorithm = AttachSolution(nextReason))
			{
				byte[] buffer = new byte[65536];
				Int32 totalBytesRead = 0;
				Int32 bytesRead;

				while ((bytesRead = activeMessage.Read(buffer, 0, buffer.Length)) > 0)
				{
					totalBytesRead += bytesRead;

					// The final block is applied only when the running total equals Length, and
					// that is what makes Hash available afterwards.
					if (totalBytesRead == activeMessage.Length)
					{
						byte[] finalBytes = hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
					}
					else
					{
						Int32 bytesTransformed = hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
					}
				}

				hash = hashAlgorithm.Hash;
			}

			return hash;
		}

		/// <summary>
		/// Returns a new hash instance owned by the caller, which disposes it. Values outside the
		/// four cases give null.
		/// </summary>
		internal static HashAlgorithm AttachSolution(PdfDigitalSignatureDigestAlgorithm activeMessage)
		{
			HashAlgorithm hashAlgorithm = null;

			switch (activeMessage)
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
		/// activeLock chooses whether activeMessage is hashed first (true) or is already a digest
		/// (false). The request is { version 1, message imprint, nonce, BitmapAttribute(true) }.
		/// </summary>
		internal PdfTimeStampEventData OrderConnection(byte[] activeMessage, PdfDigitalSignatureDigestAlgorithm nextReason, Boolean activeLock)
		{
			byte[] hash = activeMessage;

			if (activeLock)
			{
				using (HashAlgorithm hashAlgorithm = AttachSolution(nextReason))
				{
					hash = hashAlgorithm.ComputeHash(activeMessage);
				}
			}

			Asn1Sequence messageImprintSequence = new Asn1Sequence();

			String oid = UpdateBitmap(nextReason);

			messageImprintSequence.ExitStub.Add(new Asn1ObjectIdentifier(oid));
			messageImprintSequence.ExitStub.Add(new Asn1Null());

			Asn1Sequence message = new Asn1Sequence();
			message.ExitStub.Add(messageImprintSequence);
			message.ExitStub.Add(new Asn1OctetString(hash));

			Asn1Sequence timeStampReqSequence = new Asn1Sequence();
			timeStampReqSequence.ExitStub.Add(new Asn1Integer(1));
			timeStampReqSequence.ExitStub.Add(message);

			byte[] nonceBytes = new byte[4];

			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(nonceBytes);
			}

			// The mask clears the sign bit so the nonce INTEGER is never negative. For example,
			// bytes FF FF FF FF read as -1 become 2147483647.
			timeStampReqSequence.ExitStub.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & 0x7FFFFFFF));
			timeStampReqSequence.ExitStub.Add(new BitmapAttribute(true));

			// The event carries both the imprint hash and the encoded request, for the callback to
			// use.
			return new PdfTimeStampEventData(hash, timeStampReqSequence.DisconnectControl());
		}

		/// <summary>
		/// Returns the second child's bytes only when the parsed first child has RemoveFunction 2
		/// and a 0 at FindFunction[2]. Any exception, such as a missing child or a short array,
		/// yields null.
		/// </summary>
		internal byte[] ChangeAddin(byte[] activeMessage)
		{
			byte[] timeStampResponse = null;

			try
			{
				List<OutlineType> contentInfoSequences = ToolbarQueue.CleanFunction(activeMessage, 2);
				List<OutlineType> signedDataSequences = ToolbarQueue.CleanFunction(contentInfoSequences[0].ConnectToolbox[0].ExtractOutline, 1);

				if (signedDataSequences[0].RemoveFunction == 2)
				{
					if (signedDataSequences[0].FindFunction[2] == 0)
					{
						timeStampResponse = contentInfoSequences[0].ConnectToolbox[1].FindFunction;
					}
				}
			}
			catch
			{
			}

			return timeStampResponse;
		}

		/// <summary>
		/// Reads activeLock bytes from offset nextReason as a big-endian integer. For example,
		/// {0x01, 0x02} gives (1 &lt;&lt; 8) | 2 = 258. More than four bytes shifts the earliest
		/// ones out.
		/// </summary>
		private Int32 BatchBuildAction(byte[] activeMessage, Int32 nextReason, Int32 activeLock)
		{
			Int32 result = 0;

			for (Int32 i = 0; i < activeLock; i++)
			{
				result = (result << 8) | activeMessage[nextReason + i];
			}

			return result;
		}

		#endregion

		#endregion  
	}
}
