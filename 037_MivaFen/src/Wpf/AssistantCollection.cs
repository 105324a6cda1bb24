/*
 * Represents an ASN.1 IA5String holding ASCII text and keeps its DER encoding ready. Both
 * constructors set the value and then call DerEncode at once, so derEncoded is filled as soon as
 * construction succeeds.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Wpf
{
	internal class AssistantCollection : Asn1Object
	{
		#region constructors

		internal AssistantCollection(string value)
			: base()
		{
			if (value == null)
			{
				throw new ArgumentNullException(ActivatorDictionary.CopyFunction(141435));
			}

			this.tag = Asn1Tag.IA5String;
			this.value = value;

			this.DerEncode();
		}

		internal AssistantCollection(byte[] valueBytes)
			: base()
		{
			this.tag = Asn1Tag.IA5String;
			
			// A null or empty byte array gives an empty string rather than an error, unlike the
			// string constructor, which throws on null.
			if (valueBytes == null || valueBytes.Length == 0)
			{
				this.value = "";
			}
			else
			{
				this.value = System.Text.Encoding.ASCII.GetString(valueBytes);
			}

			this.DerEncode();
		}

		#endregion

		#region properties

		public string FindStub
		{
			get { return value; }
		}

		#endregion

		#region methods

		protected override void DerEncode()
		{
			// The encoding is the tag byte, then the length octets from GetLengthBytes, then the
			// ASCII content. For example, a 5-character value with one length octet yields 1 + 1 +
			// 5 = 7 bytes, which ConnectStub then reports.
			byte[] valueBytes = System.Text.Encoding.ASCII.GetBytes(value);
			int length = 1 + valueBytes.Length;
			byte[] lengthBytes = GetLengthBytes(valueBytes.Length);
			
			length += lengthBytes.Length;

			derEncoded = new byte[length];
			derEncoded[0] = (byte)Asn1Tag.IA5String;

			Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
			Array.Copy(valueBytes, 0, derEncoded, 1 + lengthBytes.Length, valueBytes.Length);
			
			this.isObjectEncoded = true;
		}

		internal override int ConnectStub()
		{
			return derEncoded.Length;
		}

		#endregion

		#region System.Object

		public override string ToString()
		{
			return value;
		}

		#endregion

		private string value;
	}
}
