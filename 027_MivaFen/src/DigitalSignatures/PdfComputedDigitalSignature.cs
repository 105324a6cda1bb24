/*
 * Reads a signature dictionary that already exists. The hex Contents text is turned into bytes and
 * then into ASN.1 objects. That tree is walked through its ContentInfo, SignedData and single
 * SignerInfo to find the signer certificate and the digest algorithm, and each result is cached on
 * first access. The ByteRange entry gives the signed regions of the file. SaveSignedCopy and
 * GetSignedBytes read those regions only after CheckByteRange confirms that they lie inside the
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Mono;

namespace MivaFen.DigitalSignatures
{
	public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
	{
		internal PdfComputedDigitalSignature(PdfCosDictionary cosDictionary)
		{
			DeployDatabase = new AddinSite(cosDictionary);
			DeployDatabase.IncreasePackage = false;
		}

		public override X509Certificate2 Certificate
		{
			get
			{
				// A null result is not cached, so a signature that cannot be decoded is decoded
				// again on every access.
				if (certificate == null)
				{
					Asn1Object[] asn1Objects = DecodeSignature();
					certificate = ExtractCertificate(asn1Objects);
				}

				return certificate;
			}
		}

		public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
		{
			get
			{
				// Unknown also marks "not yet computed", so an unrecognised algorithm is extracted
				// again on every access.
				if (digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown)
				{
					Asn1Object[] asn1Objects = DecodeSignature();
					digestAlgorithm = ExtractDigestAlgorithm(asn1Objects);
				}

				return digestAlgorithm;
			}
		}

		public string GetRawSignatureData()
		{
			string rawData = null;

			// Returns null when Contents is missing or is not a DialogStack.
			DialogStack contents = DeployDatabase[PdfNames.Contents] as DialogStack;
			if (contents != null)
			{
				rawData = contents.RegisterProcess;
			}
			return rawData;
		}

		public byte[] GetSignatureData()
		{
			byte[] signatureData = null;
			string text = GetRawSignatureData();

			if (text != null)
			{
				// Parsed only when the text starts and ends with the expected delimiters.
				// Otherwise the method returns null.
				if (text.StartsWith(ClientSettings.CloneDirectory(26196)))
				{
					if (text.EndsWith(ClientSettings.CloneDirectory(26199)))
					{
						// Removes the first and last characters. Each following pair of hex digits
						// becomes one byte, and an odd trailing digit is dropped.
						text = text.Substring(1, text.Length - 2);
						signatureData = new byte[text.Length / 2];
						byte value = 0;
						for (int i = 0; i < signatureData.Length; i++)
						{
							// On a failed parse TryParse sets value to 0, so an unreadable pair
							// becomes a zero byte.
							bool parsed = byte.TryParse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
							signatureData[i] = value;
						}
					}
				}
			}

			return signatureData;
		}

		public void SaveSignedCopy(Stream signedFile, Stream output)
		{
			long[] byteRange = GetByteRange();
			CheckByteRange(byteRange, signedFile);
			byte[] buffer = new byte[65536];
			// With two ranges, the raw Contents text is written between them by
			// BookmarkInvoker.CloneDirectory. With any other even count, the ranges are simply
			// joined.
			if (byteRange.Length == 4)
			{
				CopyRange(signedFile, byteRange[0], byteRange[1], output, buffer);
				string rawData = GetRawSignatureData();

				if (rawData != null)
				{
					BookmarkInvoker.CloneDirectory(output, rawData);
				}
				CopyRange(signedFile, byteRange[2], byteRange[3], output, buffer);
			}
			else
			{
				for (int i = 0; i < byteRange.Length; i += 2)
				{
					CopyRange(signedFile, byteRange[i], byteRange[i + 1], output, buffer);
				}
			}
		}

		public byte[] GetSignedBytes(Stream signedFile)
		{
			long[] byteRange = GetByteRange();
			CheckByteRange(byteRange, signedFile);
			// PageList throws unless the byte range has exactly four entries.
			PageList pageList = new PageList(signedFile, byteRange);
			return pageList.AddOutline();
		}

		private static void CheckByteRange(long[] byteRange, Stream signedFile)
		{
			long fileLength = signedFile.Length;
			// Each entry pair is an offset and a length. The end test is written as length >
			// fileLength - offset so the sum cannot overflow. For example, in a 1000-byte file the
			// pair (900, 200) fails because 200 > 100.
			for (int i = 0; i + 1 < byteRange.Length; i += 2)
			{
				long offset = byteRange[i];
				long length = byteRange[i + 1];
				if (offset < 0 || length < 0 || offset > fileLength || length > fileLength - offset)
				{
					throw new InvalidOperationException("The byte range does not lie within the signed file.");
				}
			}
		}

		public Asn1Object[] DecodeSignature()
		{
			Asn1Object[] asn1Objects = null;

			byte[] signatureData = GetSignatureData();
			// Returns null when GetSignatureData finds no signature text.
			if (signatureData != null)
			{
				List<AspectTree> nodes = DomainDesigner.BatchBuildTeltanex(signatureData, 999);
				List<Asn1Object> decodedObjects = new List<Asn1Object>();
				DomainDesigner.DeployDatabase(nodes, decodedObjects);
				asn1Objects = decodedObjects.ToArray();
			}

			return asn1Objects;
		}

		private byte[] ComputeHash(PageList signedStream, HashAlgorithm hashAlgorithm)
		{
			byte[] buffer = new byte[65536];
			int bytesRead;
			int totalRead = 0;
			while ((bytesRead = signedStream.Read(buffer, 0, buffer.Length)) > 0)
			{
				totalRead += bytesRead;
				// The read that brings the total to exactly signedStream.Length goes to
				// TransformFinalBlock. If the reads never hit that total, the final block is never
				// transformed.
				if (totalRead == signedStream.Length)
				{
					byte[] finalBlock = hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
				}
				else
				{
					hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
				}
			}
			return hashAlgorithm.Hash;
		}

		private long[] GetByteRange()
		{
			PdfCosArray byteRangeArray = DeployDatabase[PdfNames.ByteRange] as PdfCosArray;
			if (byteRangeArray == null)
			{
				throw new InvalidOperationException(ClientSettings.CloneDirectory(140612));
			}

			// The values come back as ints and are widened to long. A missing array, an empty
			// array or an odd count throws.
			int[] values = byteRangeArray.InsertEmulator();
			if (values.Length == 0)
			{
				throw new InvalidOperationException(ClientSettings.CloneDirectory(140725));
			}

			if (values.Length % 2 == 1)
			{
				throw new InvalidOperationException(ClientSettings.CloneDirectory(140774));
			}

			long[] byteRange = new long[values.Length];
			for (int i = 0; i < byteRange.Length; i++)
				byteRange[i] = values[i];

			return byteRange;
		}

		private void CopyRange(Stream source, long offset, long length, Stream destination, byte[] buffer)
		{
			source.Position = offset;
			{
				// Each read asks for the smaller of the bytes remaining and the buffer size. For
				// example, 100000 bytes are read as 65536, then 34464, and then a zero-byte
				// request returns 0 and ends the loop.
				int bytesRead = source.Read(buffer, 0, Math.Min((int)length, buffer.Length));
				int nextRead;
				for (; bytesRead > 0; bytesRead = nextRead)
				{
					destination.Write(buffer, 0, bytesRead);
					length -= bytesRead;
					nextRead = source.Read(buffer, 0, Math.Min((int)length, buffer.Length));
				}
			}
		}

		private X509Certificate2 ExtractCertificate(Asn1Object[] asn1Objects)
		{
			if (asn1Objects == null || asn1Objects.Length == 0)
			{
				return null;
			}

			// Only the first decoded top-level object is examined.
			return ExtractSignerCertificate(asn1Objects[0] as Asn1Sequence);
		}

		private Asn1Sequence GetSignerInfo(Asn1Sequence contentInfo, out Asn1Sequence signedData)
		{
			signedData = null;
			if (contentInfo == null || contentInfo.Count == 0)
			{
				return null;
			}

			Asn1ObjectIdentifier contentType = contentInfo[0] as Asn1ObjectIdentifier;
			if (contentType == null)
			{
				return null;
			}

			// Content type must match the stored identifier; otherwise null is returned.
			if (contentType.Value != ClientSettings.CloneDirectory(140873))
			{
				return null;
			}

			Asn1ContextSpecificSequence content = contentInfo[1] as Asn1ContextSpecificSequence;
			if (content == null || content.DisposeMethod != 0)
			{
				return null;
			}

			// signedData is assigned before the later checks, so it may be non-null even when the
			// method returns null.
			signedData = content[0] as Asn1Sequence;
			if (signedData == null || signedData.Count < 4)
			{
				return null;
			}

			// The SignerInfo set is the last element of SignedData and must hold exactly one entry
			// of 5 to 7 elements.
			Asn1Set signerInfos = signedData[signedData.Count - 1] as Asn1Set;
			if (signerInfos == null || signerInfos.Count != 1)
			{
				return null;
			}

			Asn1Sequence signerInfo = signerInfos[0] as Asn1Sequence;
			if (signerInfo == null || signerInfo.Count < 5 || signerInfo.Count > 7)
			{
				return null;
			}

			return signerInfo;
		}

		private X509Certificate2 ExtractSignerCertificate(Asn1Sequence contentInfo)
		{
			X509Certificate2 signerCertificate = null;
			Asn1Sequence signedData;
			Asn1Sequence signerInfo = GetSignerInfo(contentInfo, out signedData);
			if (signerInfo == null)
			{
				return null;
			}

			// When the signer identifier is a tagged element, the certificate list is not searched
			// and the method returns null.
			Asn1ContextSpecificSequence subjectKeyIdentifier = signerInfo[1] as Asn1ContextSpecificSequence;
			if (subjectKeyIdentifier != null)
			{
				if (subjectKeyIdentifier.DisposeMethod != 0)
				{
					return null;
				}
			}
			else
			{
				Asn1Sequence issuerAndSerialNumber = signerInfo[1] as Asn1Sequence;
				if (issuerAndSerialNumber == null || issuerAndSerialNumber.Count != 2)
				{
					return null;
				}

				Asn1Integer serialNumber = issuerAndSerialNumber[1] as Asn1Integer;
				if (serialNumber == null)
				{
					return null;
				}

				Asn1ContextSpecificSequence certificates = signedData[3] as Asn1ContextSpecificSequence;
				if (certificates == null || certificates.DisposeMethod != 0)
				{
					return null;
				}

				// Certificates are matched on serial number alone. The first match is built from
				// the bytes returned by UncheckNode.
				for (int i = 0; i < certificates.Count; i++)
				{
					Asn1Sequence certificateSequence = certificates[i] as Asn1Sequence;
					if (certificateSequence == null)
					{
						continue;
					}

					if (certificateSequence.Count <= 0)
					{
						continue;
					}

					Asn1Sequence tbsCertificate = certificateSequence[0] as Asn1Sequence;
					if (tbsCertificate == null)
					{
						continue;
					}

					Asn1Integer certificateSerialNumber = tbsCertificate[1] as Asn1Integer;
					if (certificateSerialNumber == null)
					{
						continue;
					}

					if (serialNumber.Equals(certificateSerialNumber))
					{
						signerCertificate = new X509Certificate2(certificateSequence.UncheckNode());
						break;
					}
				}
			}

			return signerCertificate;
		}

		private PdfDigitalSignatureDigestAlgorithm ExtractDigestAlgorithm(Asn1Object[] asn1Objects)
		{
			if (asn1Objects == null || asn1Objects.Length == 0)
			{
				return PdfDigitalSignatureDigestAlgorithm.Unknown;
			}

			return GetSignerDigestAlgorithm(asn1Objects[0] as Asn1Sequence);
		}

		private PdfDigitalSignatureDigestAlgorithm GetSignerDigestAlgorithm(Asn1Sequence contentInfo)
		{
			PdfDigitalSignatureDigestAlgorithm algorithm = PdfDigitalSignatureDigestAlgorithm.Unknown;
			Asn1Sequence signedData;
			Asn1Sequence signerInfo = GetSignerInfo(contentInfo, out signedData);
			if (signerInfo == null)
			{
				return algorithm;
			}

			// The digest AlgorithmIdentifier is the third SignerInfo element and must hold one or
			// two items.
			Asn1Sequence digestAlgorithmIdentifier = signerInfo[2] as Asn1Sequence;
			if (digestAlgorithmIdentifier == null || digestAlgorithmIdentifier.Count < 1 || digestAlgorithmIdentifier.Count > 2)
			{
				return algorithm;
			}

			Asn1ObjectIdentifier algorithmOid = digestAlgorithmIdentifier[0] as Asn1ObjectIdentifier;
			if (algorithmOid == null)
			{
				return algorithm;
			}

			string oid = algorithmOid.Value;
			// The object identifier is compared with four stored strings, and any other value
			// stays Unknown.
			if (oid == ClientSettings.CloneDirectory(140914))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
			}
			else if (oid == ClientSettings.CloneDirectory(140941))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
			}
			else if (oid == ClientSettings.CloneDirectory(140986))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha384;
			}
			else if (oid == ClientSettings.CloneDirectory(141031))
			{
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha512;
			}

			return algorithm;
		}
	}
}
