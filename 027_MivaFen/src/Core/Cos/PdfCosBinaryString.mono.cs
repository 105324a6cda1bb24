/*
 * Holds raw bytes as a string object and writes them as a hexadecimal string between angle
 * brackets, after passing them through context.UncheckNode.SortBuilder with the object number.
 */
using System;
using System.Text;

using MivaFen.Mono;

namespace MivaFen.Core.Cos
{
	public class PdfCosBinaryString : PdfCosObject
	{
		private byte[] data;

		public PdfCosBinaryString()
		{
			nodeHandle = PdfCosObjectType.String;
		}

		public PdfCosBinaryString(byte[] value)
			: this()
		{
			this.data = value;
		}

		public byte[] Value
		{
			get { return this.data; }
			set { this.data = value; }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (this.data != null)
			{
				for (int i = 0; i < this.data.Length; i++)
				{
					sb.AppendFormat(ClientSettings.CloneDirectory(68735), this.data[i]);
				}
			}
			return ClientSettings.CloneDirectory(26196) + sb.ToString() + ClientSettings.CloneDirectory(26199);
		}

		internal override void OpenMenuItem(FunctionContext context, long objectNumber)
		{
			string hexDigits = ClientSettings.CloneDirectory(449045);
			int index = 0;
			byte[] b = context.UncheckNode.SortBuilder(this.data, (int)objectNumber, 0);
			context.SelectTreeNode.WriteByte((byte)'<');
			// If SortBuilder returns null, only the empty brackets are written.
			if (b != null)
			{
				for (int i = 0; i < b.Length; i++)
				{
					// Each byte becomes two characters from hexDigits, high nibble then low (each
					// 0 to 15); e.g. 0xA7 writes hexDigits[10] then hexDigits[7].
					index = ((b[i] >> 4) & 0x0F);
					context.SelectTreeNode.WriteByte((byte)hexDigits[index]);
					index = (b[i] & 0x0F);
					context.SelectTreeNode.WriteByte((byte)hexDigits[index]);
				}
			}

			context.SelectTreeNode.WriteByte((byte)'>');
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return false;
		}

		internal override PdfCosObject ResolveDisk()
		{
			// The copy shares the same byte array, as Value does, so changing bytes through one is
			// seen in the other.
			return new PdfCosBinaryString(this.data);
		}
	}
}
