/*
 * Builds the DER encoding of an ASN.1 BIT STRING from either a string of '0'/'1' characters or a
 * ready byte array. Both constructors fill derEncoded in the same order: the tag byte, the length
 * octets returned by DeleteNode, then the content. They then mark the object as encoded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Mono;

namespace MivaFen.DigitalSignatures.Asn1
{
	public class Asn1BitString : Asn1Object
	{
		private byte[] data;

		internal Asn1BitString(string bits)
		{
			if (bits == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(141232));
			}

			tag = Asn1Tag.BitString;

			List<byte> bytes = new List<byte>();

			byte value = 0;
			// Bits are packed most significant first, with bitPosition counting down from 8. For
			// example, "101" sets bits 7 and 5, giving 0xA0, and leaves bitPosition at 5.
			int bitPosition = 8;
			for (int i = 0; i < bits.Length; i++)
			{
				bitPosition--;
				if (bits[i] == '1')
				{
					value |= (byte)(1 << bitPosition);
				}

				if (bitPosition == 0)
				{
					bytes.Add(value);
					value = 0;
					bitPosition = 8;
				}
			}

			// bitPosition is between 1 and 8 here; a final byte is added only when a partial
			// byte remains (bitPosition below 8).
			if (bitPosition < 8)
			{
				bytes.Add(value);
			}

			this.data = bytes.ToArray();

			// Tag byte plus content plus one byte for the unused-bit count; the length octets are
			// added next.
			int encodedLength = 1 + this.data.Length + 1;

			byte[] lengthBytes = DeleteNode(this.data.Length + 1);
			encodedLength += lengthBytes.Length;

			derEncoded = new byte[encodedLength];
			derEncoded[0] = (byte)tag;

			Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
			// Unused-bit count: "101" leaves 5 unused bits. A whole number of bytes leaves
			// bitPosition at 8, which gives 0.
			derEncoded[1 + lengthBytes.Length] = (byte)(bitPosition % 8);
			Array.Copy(this.data, 0, derEncoded, 1 + lengthBytes.Length + 1, this.data.Length);

			isObjectEncoded = true;
		}

		/// <summary>
		/// The array is written as the entire content, with no unused-bit byte added in front.
		/// </summary>
		internal Asn1BitString(byte[] data)
		{
			tag = Asn1Tag.BitString;

			int encodedLength = 1 + data.Length;

			byte[] lengthBytes = DeleteNode(data.Length);
			encodedLength += lengthBytes.Length;

			derEncoded = new byte[encodedLength];
			derEncoded[0] = (byte)tag;

			Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
			Array.Copy(data, 0, derEncoded, 1 + lengthBytes.Length, data.Length);

			isObjectEncoded = true;
			// The caller's array is kept by reference, so Value returns that same array.
			this.data = data;
		}

		public byte[] Value
		{
			get
			{
				return data;
			}
		}

		internal override int DeployDatabase()
		{
			return derEncoded.Length;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			// Starts at index 1, so the first byte of data is skipped. Each remaining byte yields
			// eight characters, most significant bit first.
			for (int i = 1; i < data.Length; i++)
			{
				byte current = data[i];

				for (int bit = 7; bit >= 0; bit--)
				{
					StringBuilder appended = builder.Append(current >> bit & 0x1);
				}
			}

			return builder.ToString();
		}
	}
}
