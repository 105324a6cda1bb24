/*
 * Reads back a signature already stored in a PDF, working from its signature dictionary wrapped in
 * SelectActivator. The hex text under Contents is turned into bytes, parsed into ASN.1 objects and
 * walked as a CMS SignedData structure to find the signer certificate and digest algorithm, each
 * cached in a field on first access. The ByteRange entry, read as offset/length pairs, drives
 * copying of the signed parts of the file or collecting them into one byte array.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Wpf;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Represents an existing PDF digital signature that was read from a document.
	/// </summary>
	public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
	{
		internal PdfComputedDigitalSignature(PdfCosDictionary signatureDictionary)
		{
			// The dictionary is wrapped once here, and every later lookup of Contents or ByteRange
			// goes through SelectActivator.
			this.SelectActivator = new MivaFen.Wpf.TextFileDesigner(signatureDictionary);
			this.SelectActivator.BatchBuildDomain = false;
		}

		/// <summary>
		/// Gets X509 certificate of the signer. Returns null if certificate is not available.
		/// </summary>
		public override System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
		{
			get
			{
				// Decoding happens lazily on first access. If extraction yields null, the field
				// stays null and the next access decodes again.
				if (this.certificate == null)
				{
					Asn1Object[] signatureObject = this.DecodeSignature();
					this.certificate = ExtractCertificate(signatureObject);
				}
				return this.certificate;
			}
		}

		/// <summary>
		/// Gets hash algorithm used for signing of this document.
		/// </summary>
		public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
		{
			get
			{
				// The default enum value is the "not yet computed" marker, so while the field
				// holds that value each access re-decodes the signature.
				if (this.digestAlgorithm == default(PdfDigitalSignatureDigestAlgorithm))
				{
					Asn1Object[] signatureObject = this.DecodeSignature();
					this.digestAlgorithm = ExtractDigestAlgorithm(signatureObject);
				}
				return this.digestAlgorithm;
			}
		}

		/// <summary>
		/// Returns undecoded signature as a binary string if signature data is computed, otherwise null.
		/// </summary>
		public string GetRawSignatureData()
		{
			string rawSignature = null;
			// A missing Contents entry, or one that is not a ResourceTree, makes the result null.
			MivaFen.Wpf.ResourceTree tree = this.SelectActivator[PdfNames.Contents] as MivaFen.Wpf.ResourceTree;
			if (tree != null)
			{
				rawSignature = tree.DetachPackage;
			}
			return rawSignature;
		}
		
		/// <summary>
		/// Returns the decoded signature data, if signature data is computed, otherwise null.
		/// </summary>
		public byte[] GetSignatureData()
		{
			byte[] data = null;
			string raw = this.GetRawSignatureData();
			if (raw != null)
			{
				// Only text framed by the two marker strings is decoded. One character is stripped
				// from each end, and the rest is read as two hex digits per byte.
				if (raw.StartsWith(MemoryInfo.BatchBuildMethod(25685)) && raw.EndsWith(MemoryInfo.BatchBuildMethod(25688)))
				{
					raw = raw.Substring(1, raw.Length - 2); 
					// Integer division drops a trailing odd digit. For example, "0A1F" gives a
					// two-byte array {0x0A, 0x1F}.
					data = new byte[raw.Length / 2];

					for (int i = 0; i < data.Length; i++)
					{
						Byte b;
						// TryParse sets b to 0 when a pair is not valid hex, so such a pair
						// becomes a zero byte.
						Byte.TryParse(raw.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

						data[i] = b;
					}
				}
			}

			return data;
		}

		/// <summary>
		/// Copies original signed file stream to the given stream.
		/// </summary>
		/// <param name="signedFile">Signed file stream.</param>
		/// <param name="output">An output stream. Data from the signed file stream is copied to this stream.</param>
		public void SaveSignedCopy(Stream signedFile, Stream output)
		{
			long[] chunks = GetByteRanges();

			byte[] buffer = new byte[1024 * 64];

			// With exactly two ranges the signed parts surround the Contents value. For example,
			// ranges [0 100 150 50] copy bytes 0–99, then the raw signature text, then bytes
			// 150–199.
			if (chunks.Length == 4)
			{
				// part 1
				this.CopyStreamRange(signedFile, chunks[0], chunks[1], output, buffer);

				// write the signature contents that fill the gap between the two parts
				string raw = this.GetRawSignatureData();
				if (raw != null)
					PackageInvoker.BatchBuildMethod(output, raw);

				// part 2
				this.CopyStreamRange(signedFile, chunks[2], chunks[3], output, buffer);
			}
			else
			{
				// Any other even count is copied range by range, with nothing written between the
				// ranges.
				for (int i = 0; i < chunks.Length; i += 2)
				{
					// copy each signed range
					this.CopyStreamRange(signedFile, chunks[i], chunks[i + 1], output, buffer);
				}
			}
		}

		/// <summary>
		/// Get signed bytes of the file stream for this signature.
		/// </summary>
		/// <param name="signedFile">A stream to get signed bytes from.</param>
		/// <returns>Array containing bytes that were signed by this signature.</returns>
		public byte[] GetSignedBytes(Stream signedFile)
		{
			long[] chunks = GetByteRanges();

			// MenuEditor takes the stream together with the offset/length pairs, and LoadDisk
			// returns the bytes it produces from them.
			MenuEditor signedFileStream = new MenuEditor(signedFile, chunks);

			return signedFileStream.LoadDisk();
		}

		/// <summary>
		/// Returns the decoded signature data as ASN.1 objects, or null if signature data is not available.
		/// </summary>
		public Asn1Object[] DecodeSignature()
		{
			Asn1Object[] decodedSignature = null;

			byte[] signatureData = this.GetSignatureData();
			if (signatureData != null)
			{
				// The hex-decoded bytes are first split into tokens, and AttachEmulator then fills
				// the list with the top-level ASN.1 objects.
				List<PluginStream> asnTokens = AspectLoader.ConnectTemplate(signatureData, 999);

				List<Asn1Object> objects = new List<Asn1Object>();
				AspectLoader.AttachEmulator(asnTokens, objects);

				decodedSignature = objects.ToArray();
			}

			return decodedSignature;
		}

		private byte[] ComputeHash(MenuEditor signedStream, HashAlgorithm hashAlgorithm)
		{
			byte[] buffer = new byte[1024 * 64];
			int processedLength = 0;

			int bytesRead;
			// The whole stream is hashed block by block. The read that brings the running total up
			// to the stream's Length goes to TransformFinalBlock, which must run before Hash can
			// be read.
			while ((bytesRead = signedStream.Read(buffer, 0, buffer.Length)) > 0)
			{
				processedLength += bytesRead;
				if (processedLength == signedStream.Length)
				{
					Byte[] trash = hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
				}
				else
				{
					int notUsed = hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
				}
			}

			return hashAlgorithm.Hash;
		}

		private long[] GetByteRanges()
		{
			PdfCosArray byteRangeArray = this.SelectActivator[PdfNames.ByteRange] as PdfCosArray;
			// The three checks throw when ByteRange is missing, empty, or has an odd count,
			// because the entries must form offset/length pairs.
			if (byteRangeArray == null)
				throw new InvalidOperationException(MemoryInfo.BatchBuildMethod(140752));

			int[] originalChunks = byteRangeArray.DeleteDialog();
			if (originalChunks.Length == 0)
				throw new InvalidOperationException(MemoryInfo.BatchBuildMethod(140865));

			if (originalChunks.Length % 2 == 1)
				throw new InvalidOperationException(MemoryInfo.BatchBuildMethod(140914));

			long[] chunks = new long[originalChunks.Length];
			for (int i = 0; i < chunks.Length; i++)
			{
				// The int values are widened to long so callers can use them as stream positions.
				chunks[i] = originalChunks[i];
			}

			return chunks;
		}

		private void CopyStreamRange(Stream source, long offset, long length, Stream destination, byte[] buffer)
		{
			source.Position = offset;

			// Each read is capped by both the remaining length and the buffer size. Once length
			// reaches 0, Read is asked for 0 bytes and returns 0, which ends the loop; reaching
			// end of stream also ends it.
			int read = source.Read(buffer, 0, Math.Min((int)length, buffer.Length));
			while (read > 0)
			{
				destination.Write(buffer, 0, read);
				length -= read;
				read = source.Read(buffer, 0, Math.Min((int)length, buffer.Length));
			}
		}

		private X509Certificate2 ExtractCertificate(Asn1Object[] signatureObjects)
		{
			if (signatureObjects == null || signatureObjects.Length == 0)
				return null;

			// Only the first top-level object is examined, and it must be a sequence or no
			// certificate is found.
			return this.GetSignerCertificate(signatureObjects[0] as Asn1Sequence);
		}

		private Asn1Sequence GetSignerInfo(Asn1Sequence contentInfo, out Asn1Sequence signedData)
		{
			signedData = null;

			// The code walks a CMS ContentInfo and requires, in order: a content-type identifier
			// equal to a fixed value, then a context-specific element whose CheckBuilder is 0,
			// then a SignedData sequence with at least four elements.
			if (contentInfo == null || contentInfo.Count == 0)
				return null;

			Asn1ObjectIdentifier oid = contentInfo[0] as Asn1ObjectIdentifier;
			if (oid == null)
				return null;

			if (oid.Value != MemoryInfo.BatchBuildMethod(141013))
				return null;

			Asn1ContextSpecificSequence dataSequence = contentInfo[1] as Asn1ContextSpecificSequence;
			if (dataSequence == null || dataSequence.CheckBuilder != 0)
				return null;

			signedData = dataSequence[0] as Asn1Sequence;
			if (signedData == null || signedData.Count < 4)
				return null;

			// SignerInfos is taken as the last element of SignedData. It must hold exactly one
			// signer, whose sequence must have five to seven elements; otherwise null is returned.
			Asn1Set signerInfos = signedData[signedData.Count - 1] as Asn1Set;
			if (signerInfos == null || signerInfos.Count != 1)
				return null;

			Asn1Sequence signerInfo = signerInfos[0] as Asn1Sequence;
			if (signerInfo == null || signerInfo.Count < 5 || signerInfo.Count > 7)
				return null;

			return signerInfo;
		}

		private X509Certificate2 GetSignerCertificate(Asn1Sequence contentInfo)
		{
			X509Certificate2 certificate = null;

			Asn1Sequence signedData;
			Asn1Sequence signerInfo = this.GetSignerInfo(contentInfo, out signedData);
			if (signerInfo == null)
				return null;

			// In the context-specific form, the signer identifier returns null either way, so a
			// certificate is found only for the issuer-and-serial form.
			Asn1ContextSpecificSequence issuerAndSerialNumberTag = signerInfo[1] as Asn1ContextSpecificSequence;
			if (issuerAndSerialNumberTag != null)
			{
				if (issuerAndSerialNumberTag.CheckBuilder != 0)
					return null;

				// ignore
			}
			else
			{
				Asn1Sequence issuerAndSerialNumber = signerInfo[1] as Asn1Sequence;
				if (issuerAndSerialNumber == null || issuerAndSerialNumber.Count != 2)
					return null;

				Asn1Integer issuerSerial = issuerAndSerialNumber[1] as Asn1Integer;
				if (issuerSerial == null)
					return null;

				// Element 3 of SignedData must be a context-specific element with CheckBuilder 0
				// holding the certificates.
				Asn1ContextSpecificSequence certificatesTag = signedData[3] as Asn1ContextSpecificSequence;
				if (certificatesTag == null || certificatesTag.CheckBuilder != 0)
					return null;

				// Each certificate's tbsCertificate element 1 is compared with the signer's serial
				// number. The first equal serial wins, and the issuer name is not compared.
				for (int i = 0; i < certificatesTag.Count; i++)
				{
					Asn1Sequence certificateSequence = certificatesTag[i] as Asn1Sequence;
					if (certificateSequence != null && certificateSequence.Count > 0)
					{
						Asn1Sequence tbsCertificate = certificateSequence[0] as Asn1Sequence;
						if (tbsCertificate != null)
						{
							Asn1Integer currentSerial = tbsCertificate[1] as Asn1Integer;
							if (currentSerial != null)
							{
								if (issuerSerial.Equals(currentSerial))
								{
									// The certificate is built from what SelectAssistant returns
									// for the matched certificate sequence.
									certificate = new X509Certificate2(certificateSequence.SelectAssistant());
									break;
								}
							}
						}
					}
				}
			}

			return certificate;
		}

		private PdfDigitalSignatureDigestAlgorithm ExtractDigestAlgorithm(Asn1Object[] signatureObjects)
		{
			if (signatureObjects == null || signatureObjects.Length == 0)
				return PdfDigitalSignatureDigestAlgorithm.Unknown;

			return this.GetDigestAlgorithm(signatureObjects[0] as Asn1Sequence);
		}

		private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Sequence contentInfo)
		{
			PdfDigitalSignatureDigestAlgorithm algorithm = PdfDigitalSignatureDigestAlgorithm.Unknown;

			Asn1Sequence signedData;
			Asn1Sequence signerInfo = this.GetSignerInfo(contentInfo, out signedData);
			if (signerInfo == null)
				return algorithm;

			// Element 2 of SignerInfo is the digest AlgorithmIdentifier, which must have exactly
			// two elements: the identifier and its parameters.
			Asn1Sequence digestAlgorithmIdentifier = signerInfo[2] as Asn1Sequence;
			if (digestAlgorithmIdentifier == null || digestAlgorithmIdentifier.Count != 2)
				return algorithm;

			Asn1ObjectIdentifier algorithmIdentifier = digestAlgorithmIdentifier[0] as Asn1ObjectIdentifier;
			if (algorithmIdentifier == null)
				return algorithm;

			string algorithmOid = algorithmIdentifier.Value;
			// The identifier is compared with four fixed values mapping to SHA-1, SHA-256, SHA-384
			// and SHA-512. Any other value leaves the result Unknown.
			if (algorithmOid == MemoryInfo.BatchBuildMethod(141054))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
			}
			else if (algorithmOid == MemoryInfo.BatchBuildMethod(141081))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
			}
			else if (algorithmOid == MemoryInfo.BatchBuildMethod(141126))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha384;
			}
			else if (algorithmOid == MemoryInfo.BatchBuildMethod(141171))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha512;
			}

			return algorithm;
		}
	}
}
