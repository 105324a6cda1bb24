/*
 * Holds an ASN.1 IA5String as ASCII text and builds its DER bytes during construction, so
 * derEncoded is set before CopyPackage reports its size.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
	internal class TextFileContext : Asn1Object
	{
		private string value;

		public string OpenPlugin
		{
			get
			{
				return value;
			}
		}

		internal TextFileContext(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("s");
			}
			base.tag = Asn1Tag.IA5String;
			this.value = value;
			DerEncode();
		}

		/// <summary>
		/// Null or empty bytes give an empty string rather than an error.
		/// </summary>
		internal TextFileContext(byte[] data)
		{
			base.tag = Asn1Tag.IA5String;
			if (data == null || data.Length == 0)
			{
				this.value = "";
			}
			else
			{
				this.value = Encoding.ASCII.GetString(data);
			}
			DerEncode();
		}

		/// <summary>
		/// The layout is the tag byte, then the length bytes from ShowActivity, then the ASCII
		/// content; for "abc" the array is 1 + length bytes + 3 long.
		/// </summary>
		protected override void DerEncode()
		{
			byte[] bytes = Encoding.ASCII.GetBytes(value);
			int totalLength = 1 + bytes.Length;
			byte[] lengthBytes = ShowActivity(bytes.Length);
			totalLength += lengthBytes.Length;
			base.derEncoded = new byte[totalLength];
			base.derEncoded[0] = (byte)base.tag;
			Array.Copy(lengthBytes, 0, base.derEncoded, 1, lengthBytes.Length);
			Array.Copy(bytes, 0, base.derEncoded, 1 + lengthBytes.Length, bytes.Length);
			base.isObjectEncoded = true;
		}

		internal override int CopyPackage()
		{
			return base.derEncoded.Length;
		}

		public override string ToString()
		{
			return value;
		}
	}
}
