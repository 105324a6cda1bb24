/*
 * Represents an ASN.1 BOOLEAN whose DER form is built once in the constructor: the tag, a length
 * of 1, then 0xFF for true or 0x00 for false.
 */
using System;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.DigitalSignatures.Asn1.Types;

namespace MivaFen.Xamarin.iOS
{
	internal class PathLayout : Asn1Object
	{
		private bool sessionCount;

		internal PathLayout(bool sessionCount)
		{
			tag = Asn1Tag.Boolean;
			this.sessionCount = sessionCount;
			this.derEncoded = new byte[] { (byte)tag, 0x01, (byte)(sessionCount ? 0xFF : 0x00) };
			isObjectEncoded = true;
		}
		internal PathLayout(byte[] sessionCount)
		{
			tag = Asn1Tag.Boolean;
			// Only a first content byte of exactly 0xFF reads as true; null, empty or any other
			// value gives false.
			this.sessionCount = sessionCount != null && sessionCount.Length > 0 && sessionCount[0] == 0xff ? true : false;
			this.derEncoded = new byte[] { (byte)tag, 0x01, (byte)(this.sessionCount ? 0xFF : 0x00) };
			isObjectEncoded = true;
		}

		public bool BatchBuildAction
		{
			get
			{
				return sessionCount;
			}
		}

		/// <summary>
		/// Three is the fixed size of the tag, length and value bytes.
		/// </summary>
		internal override int AttachServer()
		{
			return 3;
		}

		public override string ToString()
		{
			return sessionCount.ToString();
		}
	}
}
