/*
 * Holds a text value tagged as an ASN.1 IA5String and encodes it at once. Each constructor stores
 * the text and then calls DerEncode, so derEncoded is ready before OrderDockingPane reads its
 * length.
 */
using System;
using System.Text;
using MivaFen.Win;

namespace MivaFen.DigitalSignatures.Asn1
{
	internal class VectorLayout : Asn1Object
	{
		#region Private Fields
		private string value;
		#endregion

		#region Internal Constructors
		internal VectorLayout(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(ActivatorEditor.ConnectActivity(482461));
			}

			tag = Asn1Tag.IA5String;
			this.value = value;

			DerEncode();
		}

		internal VectorLayout(byte[] value)
		{
			tag = Asn1Tag.IA5String;

			// A null or empty array becomes an empty string, so the encoding is just the tag and
			// the zero-length prefix.
			if (value == null || value.Length == 0)
			{
				this.value = "";
			}
			else
			{
				this.value = Encoding.ASCII.GetString(value);
			}

			DerEncode();
		}
		#endregion

		#region Public Properties
		public string GenerateToolbar
		{
			get
			{
				return value;
			}
		}
		#endregion

		#region Protected Methods
		protected override void DerEncode()
		{
			// Characters outside ASCII become '?' here, so non-ASCII text does not round-trip.
			byte[] contentBuffer = Encoding.ASCII.GetBytes(value);

			// The layout is one tag byte, then the ReduceGroup length prefix, then the content;
			// for example, "abc" needs 1 + 3 bytes plus the prefix.
			int bufferLength = 1 + contentBuffer.Length;

			byte[] lengthBuffer = ReduceGroup(contentBuffer.Length);

			bufferLength += lengthBuffer.Length;

			derEncoded = new byte[bufferLength];
			derEncoded[0] = (byte)tag;

			Array.Copy(lengthBuffer, 0, derEncoded, 1, lengthBuffer.Length);
			Array.Copy(contentBuffer, 0, derEncoded, 1 + lengthBuffer.Length, contentBuffer.Length);

			isObjectEncoded = true;
		}
		#endregion

		#region Internal Methods
		internal override int OrderDockingPane()
		{
			return derEncoded.Length;
		}
		#endregion

		#region Public Methods
		public override string ToString()
		{
			return value;
		}
		#endregion
	}
}
