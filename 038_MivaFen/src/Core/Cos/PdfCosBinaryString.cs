using System;
using System.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// PDF String object.
	/// </summary>
	public class PdfCosBinaryString : PdfCosObject
	{
		/// <summary>
		/// May be null, which writes as "&lt;&gt;".
		/// </summary>
		byte[] m_Value;

		/// <summary>
		/// Initializes a new instance of the PdfCosBinaryString class.
		/// </summary>
		public PdfCosBinaryString()
		{
			Type = PdfCosObjectType.String;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCosBinaryString class.
		/// </summary>
		/// <param name="value">The string value.</param>
		public PdfCosBinaryString(byte[] value)
			: this()
		{
			m_Value = value;
		}

		/// <summary>
		/// Gets the string value.
		/// </summary>
		public byte[] Value
		{
			get {
				return m_Value;
			}

			set {
				m_Value = value;
			}
		}

		/// <summary>
		/// Gets PdfString as a string.
		/// </summary>
		/// <returns>Textual represenattion of PdfCosBinaryString.</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			if (m_Value != null) {
				for (int i = 0; i < m_Value.Length; ++i) {
					builder.AppendFormat("{0:X2}", m_Value[i]);
				}
			}
			return "{{ BinaryString " + builder.ToString() + " }}";
		}

		internal override void PerformUpdateWriteToFile(PdfWriter writer, long objectNumber)
		{
			const string hexCodes = "0123456789ABCDEF";
			int intChar = 0;
			// Encrypted under this object number with generation 0 before hex encoding, so the
			// same bytes give different output under different object numbers.
			byte[] encryptedString = writer.Encryptor.Encrypt(m_Value, (int)objectNumber, 0);
			writer.FileStream.WriteByte((byte)'<');
			if (encryptedString != null) {
				for (int i = 0; i < encryptedString.Length; ++i) {
					// Each byte is written as two uppercase hex digits, high nibble first; for
					// example 0x3A becomes "3A".
					intChar = (encryptedString[i] >> 4) & 0x0F;
					writer.FileStream.WriteByte((byte)hexCodes[intChar]);

					intChar = encryptedString[i] & 0x0F;
					writer.FileStream.WriteByte((byte)hexCodes[intChar]);
				}
			}
			writer.FileStream.WriteByte((byte)'>');
		}

		/// <summary>
		/// Check the two objects to be same.
		/// </summary>
		/// <param name="objectToMatch">Object to match with current object instance.</param>
		/// <returns>Trun in case if objects are same, flase otherwise.</returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// Never matches, not even itself, so binary strings are never treated as logically
			// equal.
			return false;
		}

		internal override PdfCosObject Clone()
		{
			// The clone shares the same byte array; changing its contents shows in both objects.
			return new PdfCosBinaryString(m_Value);
		}

	}
}
