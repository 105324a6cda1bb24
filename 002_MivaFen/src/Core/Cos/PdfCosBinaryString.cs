/*
 * Holds a PDF string as raw bytes and writes it in hexadecimal form. ToString renders the stored
 * bytes as uppercase hex between angle brackets. Save first passes the bytes through the save
 * context's security handler, with the object number, then writes each resulting byte as two hex
 * digits. DeepCopy hands the clone the same byte array.
 */
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents PDF binary string object.
	/// </summary>
	public class PdfCosBinaryString : PdfCosObject
	{
		#region Data

		private byte[] m_value;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosBinaryString"/> class.
		/// </summary>
		public PdfCosBinaryString()
		{
			objectType = PdfCosObjectType.String;
		}

		public PdfCosBinaryString(byte[] value)
			: this()
		{
			m_value = value;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets value.
		/// </summary>
		public byte[] Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns PDF serialized (in text format) binary string object.
		/// </summary>
		/// <returns>String value.</returns>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if (m_value != null)
			{
				for (int index = 0; index < m_value.Length; index++)
				{
					// The X02 format gives two uppercase hex digits per byte, so 0x0A becomes
					// "0A"; a null value yields "<>".
					sb.AppendFormat("{0:X02}", m_value[index]);
				}
			}

			return "<" + sb.ToString() + ">";
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			const string hex = "0123456789ABCDEF";
			int workingValue = 0;
			byte[] encryptedBuffer = saveContext.SecurityHandler.EncryptData(m_value, (int)objectNumber, 0);
			saveContext.Stream.WriteByte((byte)'<');
			// A null result from the handler still writes both brackets, producing an empty "<>"
			// string.
			if (encryptedBuffer != null)
			{
				for (int index = 0; index < encryptedBuffer.Length; index++)
				{
					// High nibble first, then low: 0xA7 writes 'A' then '7'.
					workingValue = (encryptedBuffer[index] >> 4) & 0x0F;
					saveContext.Stream.WriteByte((byte)hex[workingValue]);
					workingValue = encryptedBuffer[index] & 0x0F;
					saveContext.Stream.WriteByte((byte)hex[workingValue]);
				}
			}

			saveContext.Stream.WriteByte((byte)'>');
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return false;
		}

		internal override PdfCosObject DeepCopy()
		{
			// The clone shares this array, so editing its contents affects both objects.
			PdfCosBinaryString clone = new PdfCosBinaryString(m_value);

			return clone;
		}

		#endregion
	}
}
