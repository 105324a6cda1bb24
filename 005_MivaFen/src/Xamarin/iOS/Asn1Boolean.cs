/*
 * Represents one ASN.1 boolean whose three-byte DER form is built in either constructor, so the
 * object is always marked as already encoded.
 */
using System;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
	class Asn1Boolean : Asn1Object
	{
		private bool value;

		internal Asn1Boolean(bool value)
		{
			tag = Asn1Tag.Boolean;
			this.value = value;

			derEncoded = new byte[] { (byte)tag, 1, value ? (byte)0xff : (byte)0 };
			isObjectEncoded = true;
		}
		
		internal Asn1Boolean(byte[] encoded)
		{
			tag = Asn1Tag.Boolean;
			// Only a first content byte of 0xff reads as true and any other value reads as false;
			// derEncoded is then rebuilt from the parsed value instead of reusing the input.
			this.value = encoded[0] == 0xff;

			derEncoded = new byte[] { (byte)tag, 1, this.value ? (byte)0xff : (byte)0 };
			isObjectEncoded = true;
		}

		public bool ShowQueue
		{
			get { return value; }
		}

		internal override int NavigateTemplate()
		{
			return 3;
		}

		public override String ToString()
		{
			return value.ToString();
		}
	}
}
