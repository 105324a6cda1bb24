/*
 * Holds one ASN.1 boolean and builds its fixed three-byte DER encoding up front: the tag, a length
 * of 1, then 0xFF or 0x00.
 */
using System;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Wpf
{
	internal class Asn1Boolean : Asn1Object
	{
		private bool value;

		internal Asn1Boolean (bool value)
		{
			tag = Asn1Tag.Boolean;
			this.value = value;
			this.derEncoded = new byte [] { (byte)tag, 0x01, value ? (byte)0xFF : (byte)0x00 };
			isObjectEncoded = true;
		}

		internal Asn1Boolean (byte [] content)
		{
			tag = Asn1Tag.Boolean;
			// Only 0xFF reads as true, so any other first byte, such as 0x01, gives false; an
			// empty array throws.
			this.value = content [0] == 0xFF;
			this.derEncoded = new byte [] { (byte) tag, 0x01, this.value ? (byte) 0xFF : (byte) 0x00 };
			isObjectEncoded = true;
		}

		public bool Value
		{
			get { return value; }
		}

		internal override int PublishStub ()
		{
			return 3;
		}

		public override string ToString ()
		{
			return value.ToString ();
		}
	}
}
