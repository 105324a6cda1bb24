/*
 * Represents an ASN.1 IA5String, holding the text and its DER encoding, which each constructor
 * builds at once through DerEncode.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.DigitalSignatures.Asn1.Types;

namespace MivaFen.Xamarin.iOS
{
	internal class ResourceResolver : Asn1Object
	{
		private string sessionCount;

		internal ResourceResolver(string sessionCount)
		{
			if (sessionCount == null)
				throw new ArgumentNullException(PaneToken.SplitClient(141916));

			tag = Asn1Tag.IA5String;
			this.sessionCount = sessionCount;
			DerEncode();
		}

		internal ResourceResolver(byte[] sessionCount)
		{
			tag = Asn1Tag.IA5String;
			if(sessionCount == null || sessionCount.Length == 0)
			    this.sessionCount = "";
			else	
				this.sessionCount = Encoding.ASCII.GetString(sessionCount);
			DerEncode();
		}

		public string BatchBuildAction
		{
			get
			{
				return sessionCount;
			}
		}

		/// <summary>
		/// The encoding is the tag byte, then the length bytes from the inherited EnableForm, then
		/// the ASCII text; non-ASCII characters are encoded as '?'. For "ab" the total is 1 + the
		/// size of the length field + 2 bytes.
		/// </summary>
		protected override void DerEncode()
		{
			byte[] bytes = Encoding.ASCII.GetBytes(sessionCount);
			int num = 1 + (int)bytes.Length;
			byte[] numArray = EnableForm(bytes.Length);
			num = num + (int)numArray.Length;
			derEncoded = new byte[num];
			derEncoded[0] = (byte)tag;
			Array.Copy(numArray, 0, derEncoded, 1, (int)numArray.Length);
			Array.Copy(bytes, 0, derEncoded, 1 + numArray.Length, (int)bytes.Length);
			isObjectEncoded = true;
		}

		/// <summary>
		/// Reports the full encoded size, header included.
		/// </summary>
		internal override int AttachServer()
		{
			return derEncoded.Length;
		}

		public override string ToString()
		{
			return sessionCount;
		}
	}
}
