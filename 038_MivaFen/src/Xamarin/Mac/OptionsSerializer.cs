/*
 * DER BOOLEAN object whose three-byte encoding (tag, length 1, value) is fixed at construction, so
 * DerEncode is never needed.
 */
using System;
using MivaFen;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Xamarin.Mac
{
	class OptionsSerializer : Asn1Object
	{
		/// <summary>
		/// Holds the decoded value, which the byte constructor reduces to true or false before
		/// encoding.
		/// </summary>
		private bool addressInstance;

		internal OptionsSerializer(bool addressInstance)
		{
			tag = Asn1Tag.Boolean;
			this.addressInstance = addressInstance;
            derEncoded = new byte[] { (byte)tag, 1, (byte)(addressInstance == true ? 255 : 0) };
			this.isObjectEncoded = true;
		}

		internal OptionsSerializer(byte[] addressInstance)
		{
			tag = Asn1Tag.Boolean;

			// Only 0xFF reads as true; any other first byte, including other nonzero values,
			// becomes false and is re-encoded as 0x00.
			this.addressInstance = (addressInstance[0] == 255);

			derEncoded = new byte[3];
			derEncoded[0] = (byte)tag;
			derEncoded[1] = 0x01;
            derEncoded[2] = (byte)(this.addressInstance == true ? 255 : 0);

			this.isObjectEncoded = true;
		}

		public bool PrintServer
		{
			get
			{
				return addressInstance;
			}
		}

		internal override int JoinPlugin()
		{
			return 3; // id + length + one byte only
		}

        public override string ToString()
        {
            return addressInstance.ToString();
        }
	}
}
