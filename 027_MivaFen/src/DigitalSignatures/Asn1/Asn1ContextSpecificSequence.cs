/*
 * Defines two ASN.1 nodes: a sequence carrying a tag number, and a wrapper around an element that
 * is already DER-encoded.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
	public class Asn1ContextSpecificSequence : Asn1Sequence
	{
		internal Asn1ContextSpecificSequence(int tagNumber, bool contextSpecific = true)
		{
			// A context-specific tag adds 0x80, so tag number 0 becomes 0x80. The parameterless
			// constructor passes 0xa0 through unchanged.
			tag = (Asn1Tag)(contextSpecific ? 0x80 + tagNumber : tagNumber);
		}

		internal Asn1ContextSpecificSequence()
			: this(0xa0, false)
		{
		}

		internal int DisposeMethod
		{
			get
			{
				// Keeps the low five bits of the tag, so 0xa0 gives 0.
				return ((int)Tag) & 0x1f;
			}
		}
	}

	public class Asn1EncodedData : Asn1Object
	{
		internal Asn1EncodedData(byte[] encodedData)
		{
			// Only the low five bits of the first byte are kept as the tag; the full bytes are
			// copied.
			tag = (Asn1Tag)(encodedData[0] & 0x1f);
			derEncoded = new byte[encodedData.Length];
			Array.Copy(encodedData, 0, derEncoded, 0, encodedData.Length);
			isObjectEncoded = true;
		}

		internal override int DeployDatabase()
		{
			return derEncoded.Length;
		}

		public byte[] Value
		{
			get
			{
				return derEncoded;
			}
		}

		internal byte[] SelectTreeNode()
		{
			int headerLength = 2;
			byte[] content;
			// A length byte above 0x7f means long form, and its low seven bits count the extra
			// length bytes. For example, 0x82 gives a 4-byte header.
			if (derEncoded[1] > 0x7f)
			{
				int lengthByteCount = derEncoded[1] & 0x7f;
				headerLength += lengthByteCount;
			}

			content = new byte[derEncoded.Length - headerLength];
			Buffer.BlockCopy(derEncoded, headerLength, content, 0, content.Length);
			return content;
		}
	}
}
