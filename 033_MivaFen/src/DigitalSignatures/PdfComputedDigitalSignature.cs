/*
 * Reads an existing signature dictionary and exposes what it holds. The bracketed hex Contents
 * string is turned into bytes, and those bytes are decoded into ASN.1 objects. The first decoded
 * object is then walked as a signed-data structure to find the signer's certificate and its digest
 * algorithm, with UnregisterStub as the shared validation step for both lookups. The ByteRange
 * array drives the byte-level work, copying or reading the spans of the signed file it covers. The
 * two overridden properties store their results in fields so later reads skip the decoding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Uwp;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MivaFen.DigitalSignatures;

/// <summary>
/// PdfComputedDigitalSignature class represents digital signature which is signed by Mivoza as per PDF specification. 
/// </summary>
public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
{
	#region Constructors

	internal PdfComputedDigitalSignature(PdfCosDictionary dict)
	{
		// The supplied dictionary is wrapped rather than rebuilt, so every later lookup of
		// Contents or ByteRange reads the entries of the parsed signature.
		RebuildActivity = new WindowContext(dict);
		RebuildActivity.IncreaseAssistant = false;
	}

	#endregion Constructors
	#region Public properties

	/// <summary>
	/// Returns X509 certificate.
	/// </summary>
	public override X509Certificate2 Certificate
	{
		get
		{
			// A failed lookup leaves the field null, so each later read decodes the signature
			// again until a certificate is found.
			if (certificate == null)
			{
				var signature = DecodeSignature();
				certificate = BatchBuildDrive(signature);
			}
			return certificate;
		}
	}

	/// <summary>
	/// Returns digital signature digest algorithm.
	/// </summary>
	public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
	{
		get
		{
			// Unknown doubles as the "not yet computed" marker, so an unrecognised algorithm is
			// recomputed on every read.
			if (digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown)
			{
				var signature = DecodeSignature();
				digestAlgorithm = SortImage(signature);
			}
			return digestAlgorithm;
		}
	}

	/// <summary>
	/// Returns raw data of digital signature.
	/// </summary>
	/// <returns>Returns raw data of digital signature.</returns>
	public string GetRawSignatureData()
	{
		string signature = null;

		{
			// Contents is only read when it is a DockingPaneDictionary; any other entry type, or a
			// missing entry, makes this method return null.
			var obj = RebuildActivity[PdfNames.Contents] as DockingPaneDictionary;
			if (obj != null)
			{
				signature = obj.FindBuilder;
			}
		}
		return signature;
	}

	/// <summary>
	/// Returns bytes of digital signature.
	/// </summary>
	/// <returns>Returns bytes of digital signature.</returns>
	public byte[] GetSignatureData()
	{
		byte[] signature = null;
		var signatureData = GetRawSignatureData();

		if (signatureData != null)
		{
			// Both brackets must be present, otherwise null is returned. For example, "<3082>"
			// becomes "3082" and then the two bytes 0x30 and 0x82.
			if (signatureData.StartsWith("<"))
			{
				if (signatureData.EndsWith(">"))
				{
					signatureData = signatureData.Substring(1, signatureData.Length - 2);

					// Integer division drops a trailing odd digit. For example, five hex digits
					// give two bytes.
					signature = new byte[signatureData.Length / 2];

					var b = (byte)0;
					for (var i = 0; i < signature.Length; i++)
					{
						// parsing string of hexadecimal numbers
						var result = byte.TryParse(signatureData.Substring(2 * i, 2), NumberStyles.HexNumber,
							CultureInfo.InvariantCulture, out b);
						// When a pair fails to parse, TryParse sets b to 0, so that byte is stored
						// as zero.
						signature[i] = b;
					}
				}
			}
		}

		return signature;
	}

	/// <summary>
	/// Saves signed copy of document to the stream.
	/// </summary>
	/// <param name="signedFile">Source stream with signed document.</param>
	/// <param name="output">Destination stream where original file with added digital signature will be saved.</param>
	public void SaveSignedCopy(Stream signedFile, Stream output)
	{
		var range = SelectBitmap();
		var buffer = new byte[65536];

		// A four-entry range holds two offset/length pairs. The raw Contents text is passed to
		// ControlFactory.UnregisterClient between the two copied spans. Any other even count is
		// copied pair by pair with nothing in between.
		if (range.Length == 4)
		{
			SelectLine(signedFile, range[0], range[1], output, buffer);

			var stub = GetRawSignatureData();
			if (stub != null)
			{
				ControlFactory.UnregisterClient(output, stub);
			}

			SelectLine(signedFile, range[2], range[3], output, buffer);
		}
		else
		{
			for (int i = 0; i < range.Length; i += 2)
			{
				SelectLine(signedFile, range[i], range[i + 1], output, buffer);
			}
		}
	}

	/// <summary>
	/// Returns bytes which was signed.
	/// </summary>
	/// <param name="signedFile">Source stream with signed document.</param>
	/// <returns>Returns bytes which was signed</returns>
	public byte[] GetSignedBytes(Stream signedFile)
	{
		var range = SelectBitmap();
		// The PathToken is built over the same offset/length pairs that SaveSignedCopy copies, so
		// both methods see the same covered bytes.
		var stream = new PathToken(signedFile, range);
		return stream.HideRegistry();
	}

	/// <summary>
	/// Returns decoded digital signature as array of Asn1 objects.
	/// </summary>
	/// <returns>Returns array of Asn1 objects.</returns>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "MivaFen 8.8")]
	public Asn1Object[] DecodeSignature()
	{
		Asn1Object[] asn1Objects = null;

		var signatureData = GetSignatureData();

		if (signatureData != null)
		{
			// Returns null when GetSignatureData does, that is when Contents is missing or not
			// bracketed.
			var asn1 = CommandList.ConnectDatabase(signatureData, 999);
			var topAsn1Objects = new List<Asn1Object>();

			CommandList.ToggleView(asn1, topAsn1Objects);

			asn1Objects = topAsn1Objects.ToArray();
		}
		return asn1Objects;
	}
	#endregion Public properties

	#region Private methods

	private byte[] ClearStub(PathToken versionID, HashAlgorithm lastData)
	{
		var buffer = new byte[65536];
		int len;
		var total = 0;
		// Bytes are counted so the block that brings the total up to versionID.Length goes through
		// TransformFinalBlock, which completes the hash before Hash is read.
		while ((len = versionID.Read(buffer, 0, buffer.Length)) > 0)
		{
			total += len;
			if (total == versionID.Length)
			{
				// last block
				lastData.TransformFinalBlock(buffer, 0, len);
			}
			else
			{
				// intermediate block
				var sample = lastData.TransformBlock(buffer, 0, len, buffer, 0);
			}
		}

		return lastData.Hash;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "MivaFen 8.8")]
	private long[] SelectBitmap()
	{
		// Entries come in offset/length pairs, so a missing, empty or odd-length array throws
		// instead of being copied.
		if (RebuildActivity[PdfNames.ByteRange] is not PdfCosArray array)
		{
			throw new InvalidOperationException("ByteRange entry is missing from the signature dictionary");
		}

		var intArray = array.UncheckOptions();
		if (intArray.Length == 0)
		{
			throw new InvalidOperationException("ByteRange entry is empty");
		}

		if (intArray.Length % 2 == 1)
		{
			throw new InvalidOperationException("ByteRange entry has an invalid number of elements");
		}

		var longArray = new long[intArray.Length];
		for (var i = 0; i < longArray.Length; i++)
		{
			// Widening to long matches the Stream.Position type that SelectLine assigns from these
			// values.
			longArray[i] = intArray[i];
		}

		return longArray;
	}

	private void SelectLine(Stream versionID, long lastData, long colorInitialized, Stream reasonHeader, byte[] currentData)
	{
		// Copies colorInitialized bytes starting at offset lastData. For example, 100000 bytes
		// with a 65536-byte buffer reads 65536, then 34464, then asks for 0 and stops. An early
		// end of stream also ends the loop.
		versionID.Position = lastData;

		var count = versionID.Read(currentData, 0, Math.Min((int) colorInitialized, currentData.Length));
		while (count > 0)
		{
			reasonHeader.Write(currentData, 0, count);
			colorInitialized -= count;

			count = versionID.Read(currentData, 0, Math.Min((int) colorInitialized, currentData.Length));
		}
	}

	private X509Certificate2 BatchBuildDrive(Asn1Object[] versionID)
	{
		if (versionID == null || versionID.Length == 0)
		{
			return null;
		}
		// Only the first top-level ASN.1 object is examined; any further objects are ignored.
		return ReduceComponent(versionID[0] as Asn1Sequence);
	}

	internal Asn1Sequence UnregisterStub(Asn1Sequence versionID, out Asn1Sequence lastData)
	{
		// lastData can be set even when null is returned, because it is assigned before the
		// signer-set checks.
		lastData = null;
		if (versionID == null || versionID.Count == 0)
		{
			return null;
		}

		// dereference content type
		if (versionID[0] is not Asn1ObjectIdentifier objectIdentifier)
		{
			return null;
		}

		if (objectIdentifier.Value != "1.2.840.113549.1.7.2")
		{
			return null; // signed data
		}

		// The content must be wrapped in a context-specific element with tag 0; any other tag
		// rejects the structure.
		if (versionID[1] is not Asn1ContextSpecificSequence resource || resource.ExtractResource != 0)
		{
			return null;
		}

		// signed data

		lastData = resource[0] as Asn1Sequence;
		if (lastData == null || lastData.Count < 4)
		{
			return null;
		}

		// The signer set is taken from the last element of the signed-data sequence and must hold
		// exactly one entry.
		var signersInfo = lastData[lastData.Count - 1] as Asn1Set;
		if (signersInfo == null || signersInfo.Count != 1)
		{
			return null;
		}

		// signature info

		var signerInfo = signersInfo[0] as Asn1Sequence;
		// A signer entry is accepted only with 5 to 7 elements; index 1 and index 2 are read by
		// the callers.
		if (signerInfo == null || signerInfo.Count < 5 || signerInfo.Count > 7)
		{
			return null;
		}
		return signerInfo;
	}

	private X509Certificate2 ReduceComponent(Asn1Sequence versionID)
	{
		X509Certificate2 certificate = null;
		var info = UnregisterStub(versionID, out var signedData);

		if (info == null)
		{
			return null;
		}
		if (info[1] is Asn1ContextSpecificSequence)
		{
			// Both outcomes of this branch return null, because certificate is never assigned when
			// index 1 is context-specific.
			if (((Asn1ContextSpecificSequence) info[1]).ExtractResource != 0)
			{
				return null;
			}
		}
		else
		{
			if (info[1] is not Asn1Sequence source || source.Count != 2)
			{
				return null;
			}

			if (source[1] is not Asn1Integer sourceSerialNumber)
			{
				return null;
			}

			// Index 3 of the signed-data sequence must be the tag-0 certificate list that is
			// searched below.
			if (signedData[3] is not Asn1ContextSpecificSequence certificates || certificates.ExtractResource != 0)
			{
				return null;
			}

			for (var i = 0; i < certificates.Count; i++)
			{
				if (certificates[i] is not Asn1Sequence certificateSequence)
				{
					continue;
				}
				
				if (certificateSequence.Count <= 0)
				{
					continue;
				}

				if (certificateSequence[0] is not Asn1Sequence certificateIssuerAndSerialNumber)
				{
					continue;
				}

				if (certificateIssuerAndSerialNumber[1] is not Asn1Integer certificateSerialNumber)
				{
					continue;
				}

				// Matching uses the serial number alone, and the first certificate whose serial
				// equals the signer's wins.
				if (!sourceSerialNumber.Equals(certificateSerialNumber))
				{
					continue;
				}

				// The bytes of the whole matched certificate sequence, not only its first element,
				// are passed to the X509Certificate2 constructor.
				var certificateBytes = certificateSequence.RemoveProject();

				certificate = new X509Certificate2(certificateBytes);
					
				break;
			}
		}
		return certificate;
	}

	private PdfDigitalSignatureDigestAlgorithm SortImage(Asn1Object[] versionID)
	{
		if (versionID == null || versionID.Length == 0)
		{
			return PdfDigitalSignatureDigestAlgorithm.Unknown;
		}
		return UncheckAssembly(versionID[0] as Asn1Sequence);
	}

	private PdfDigitalSignatureDigestAlgorithm UncheckAssembly(Asn1Sequence versionID)
	{
		var algorithm = PdfDigitalSignatureDigestAlgorithm.Unknown;

		var info = UnregisterStub(versionID, out var signedData);

		if (info == null)
		{
			return algorithm;
		}

		// The digest algorithm is the third SignerInfo field: an OID plus optional parameters.
		if (info[2] is not Asn1Sequence digestAlgorithm || digestAlgorithm.Count < 1 || digestAlgorithm.Count > 2)
		{
			return algorithm;
		}

		if (digestAlgorithm[0] is not Asn1ObjectIdentifier digestAlgorithmIdentifier)
		{
			return algorithm;
		}

		var identifier = digestAlgorithmIdentifier.Value;
		// An identifier that is not listed here leaves the result as Unknown.
		switch (identifier)
		{
			case "1.3.14.3.2.26":
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
				break;
			case "2.16.840.1.101.3.4.2.1":
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
				break;
			case "2.16.840.1.101.3.4.2.2":
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha384;
				break;
			case "2.16.840.1.101.3.4.2.3":
				algorithm = PdfDigitalSignatureDigestAlgorithm.Sha512;
				break;
		}

		return algorithm;
	}
	#endregion Private methods
}
