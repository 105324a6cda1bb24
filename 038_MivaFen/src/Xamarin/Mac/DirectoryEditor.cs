using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Represents an ASN.1 IA5String data type.
	/// </summary>
	internal class DirectoryEditor : Asn1Object
	{
		private string previousFilter;

		/// <summary>
		/// Initializes a new instance of <see cref="DirectoryEditor"/> class.
		/// </summary>
		/// <param name="previousFilter">Text represented by the IA5String.</param>
		internal DirectoryEditor(string previousFilter)
		{
			if (previousFilter == null)
			{
				// The reported name differs from the parameter name.
				throw new ArgumentNullException("text");
			}

			tag = Asn1Tag.IA5String;
			this.previousFilter = previousFilter;
			DerEncode();
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DirectoryEditor"/> class.
		/// </summary>
		/// <param name="previousFilter">DER encoded IA5String.</param>
		internal DirectoryEditor(byte[] previousFilter)
		{
			// Null or empty bytes give an empty string; bytes are taken as the raw content, not
			// parsed as DER.
			tag = Asn1Tag.IA5String;
			if (previousFilter == null || previousFilter.Length == 0)
			{
				this.previousFilter = string.Empty;
			}
			else
			{
				this.previousFilter = Encoding.ASCII.GetString(previousFilter);
			}
			DerEncode();
		}

		/// <summary>
		/// Gets a string represented by this instance of <see cref="DirectoryEditor"/> class.
		/// </summary>
		public string ToggleBuilder
		{
			get
			{
				return previousFilter;
			}
		}

		/// <summary>
		/// Performs DER encoding of the object.
		/// </summary>
		protected override void DerEncode()
		{
			// Characters outside ASCII are replaced by the encoder, so they cannot round-trip.
			byte[] contentBytes = Encoding.ASCII.GetBytes(previousFilter);
			int encodedLength = 1 + contentBytes.Length;
			byte[] lengthBytes = DisconnectPartition(contentBytes.Length);
			encodedLength += lengthBytes.Length;

			derEncoded = new byte[encodedLength];
			derEncoded[0] = (byte)tag;
			Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
			Array.Copy(contentBytes, 0, derEncoded, 1 + lengthBytes.Length, contentBytes.Length);

			isObjectEncoded = true;
		}

		/// <summary>
		/// Gets the length of the encoded object.
		/// </summary>
		internal override int UnregisterConfig()
		{
			return derEncoded.Length;
		}

		/// <summary>
		/// Returns string value represented by this instance of <see cref="DirectoryEditor"/> class.
		/// </summary>
		public override string ToString()
		{
			return previousFilter;
		}
	}
}
