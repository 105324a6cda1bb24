/*
 * Holds a complete DER encoding as given, tagged with its low five identifier bits, and can return
 * just its content octets.
 */
using System;
using MivaFen;

namespace MivaFen.DigitalSignatures.Asn1
{
	public class Asn1EncodedData : Asn1Object
	{
		internal Asn1EncodedData(byte[] value)
		{
			this.tag = (Asn1Tag)(value[0] & 31); // remove all constructed bits if any
			this.derEncoded = new byte[value.Length];
			System.Array.Copy(value, 0, this.derEncoded, 0, value.Length);
			this.isObjectEncoded = true;
        }

		internal override int JoinPlugin()
		{
			return this.derEncoded.Length;
		}

		public byte[] Value
		{
			get
			{
				return this.derEncoded;
			}
		}

		internal byte[] ProcessLine()
		{
			int offset = 2;

			// A length byte above 127 is long form, and its low seven bits count the length bytes
			// that follow; 0x82 skips two more, giving offset 4.
			if (this.derEncoded[1] > 127)
			{
                int lengthOctets = this.derEncoded[1] & 127;
				offset += lengthOctets;
			}

			byte[] buffer = new byte[this.derEncoded.Length - offset];
			Buffer.BlockCopy(this.derEncoded, offset, buffer, 0, buffer.Length);

			return buffer;
		}
    }
}
