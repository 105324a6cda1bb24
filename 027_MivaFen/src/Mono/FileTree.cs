/*
 * An ASN.1 BOOLEAN node whose DER form is always three bytes: the tag, length 1, and 0xff or 0x00.
 */
using System;

namespace MivaFen.Mono
{
	internal class FileTree : DigitalSignatures.Asn1.Asn1Object
	{
		private bool value;

		internal FileTree(bool value)
		{
			tag = DigitalSignatures.Asn1.Asn1Tag.Boolean;

			this.value = value;
			derEncoded = new byte[] { (byte)tag, 1, value ? (byte)0xff : (byte)0x00 };
			isObjectEncoded = true;
		}

		internal FileTree(byte[] data)
		{
			tag = DigitalSignatures.Asn1.Asn1Tag.Boolean;

			// Only 0xff reads as true, and any other first byte reads as false. The value is then
			// re-encoded as 0xff or 0x00.
			this.value = data[0] == 0xff ? true : false;

			derEncoded = new byte[] { (byte)tag, 1, (byte)(this.value ? 0xff : 0x00) };
			isObjectEncoded = true;
		}

		public bool DisconnectFile
		{
			get
			{
				return value;
			}
		}

		internal override int DeployDatabase()
		{
			return 3;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
