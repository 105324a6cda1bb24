using System;
using System.Text;

using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents an ASN.1 IA5String object.
	/// </summary>
	/// <remarks>For internal use.</remarks>
	internal class AddinLayout : Asn1Object
	{
		string dataSet;

		/// <summary>
		/// Constructs the IA5String object.
		/// </summary>
		/// <param name="dataSet">The string value.</param>
		internal AddinLayout(string dataSet)
		{
			if (dataSet == null)
			{
				throw new ArgumentNullException(ConditionToken.NavigateActivity(481837));
			}

			tag = Asn1Tag.IA5String;
			this.dataSet = dataSet;

			// The encoding is built once here. ReduceNetwork depends on derEncoded being filled by
			// the constructor.
			DerEncode();
		} // AddinLayout

		/// <summary>
		/// Constructs the IA5String object.
		/// </summary>
		/// <param name="dataSet">The ASCII bytes of the string value.</param>
		internal AddinLayout(byte[] dataSet)
		{
			tag = Asn1Tag.IA5String;
			// A null or empty buffer gives an empty string, so DerEncode always has a value to
			// encode.
			if (dataSet == null || dataSet.Length == 0)
			{
				this.dataSet = "";
			}
			else
			{
				this.dataSet = Encoding.ASCII.GetString(dataSet);
			}
			DerEncode();
		} // AddinLayout

		/// <summary>
		/// Gets the string value.
		/// </summary>
		public string LoadRegistry
		{
			get { return dataSet; }
		} // LoadRegistry

		/// <summary>
		/// DER encode the IA5String object.
		/// </summary>
		protected override void DerEncode()
		{
			// Encoding.ASCII turns any character outside 0-127 into '?', so the bytes written can
			// differ from the stored string. The length is counted from these bytes, not from the
			// string.
			byte[] dataSetBytes = Encoding.ASCII.GetBytes(dataSet);
			int encodedLength = 1 + dataSetBytes.Length;
			byte[] length = ExtractMemory(dataSetBytes.Length);
			encodedLength += length.Length;
			derEncoded = new byte[encodedLength];
			derEncoded[0] = (byte)(int)tag;
			// The record is laid out as one tag byte, then the length bytes, then the ASCII
			// content. For "abc" with a one-byte length field the buffer is 1 + 1 + 3 = 5 bytes.
			Array.Copy(length, 0, derEncoded, 1, length.Length);
			Array.Copy(dataSetBytes, 0, derEncoded, 1 + length.Length, dataSetBytes.Length);

			isObjectEncoded = true;
		} // DerEncode

		/// <summary>
		/// Returns the encoded object size in bytes.
		/// </summary>
		internal override int ReduceNetwork()
		{
			// This is the full encoded size, including the tag and length bytes.
			return derEncoded.Length;
		} // ReduceNetwork

		/// <summary>
		/// Returns the string value.
		/// </summary>
		/// <returns>The string value.</returns>
		public override string ToString()
		{
			return dataSet;
		} // ToString
	} // AddinLayout
} // MivaFen.Win
