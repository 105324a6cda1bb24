/*
 * Reads one signature record (format, length and offset), then follows its offset from the start
 * of the enclosing signature table to read the signature block.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Signature record of the digital signature table.
	/// </summary>
	internal class QueueConverter : OtfTable
	{
		private uint _format;
		private uint _length;
		private uint _signatureOffset;
		private FormEventArgs _signatureBlock;

		public QueueConverter()
		{
		}

		public uint Format
		{
			get { return this._format; }
			set { this._format = value; }
		}

		public uint Length
		{
			get { return this._length; }
			set { this._length = value; }
		}

		public uint SignatureOffset
		{
			get { return this._signatureOffset; }
			set { this._signatureOffset = value; }
		}

		public FormEventArgs SignatureBlock
		{
			get { return this._signatureBlock; }
			set { this._signatureBlock = value; }
		}

		public static QueueConverter Read(Stream stream, int length, long tableStart)
		{
			QueueConverter table = new QueueConverter();
			if (length > 0)
			{
				table.IsValid = (stream.Position + length) <= stream.Length;
			}
			table._format = OtfTable.ReadUInt32(stream, ref table.isValid);
			table._length = OtfTable.ReadUInt32(stream, ref table.isValid);
			table._signatureOffset = OtfTable.ReadUInt32(stream, ref table.isValid);
			// The offset is relative to tableStart, not to this record, so the caller must pass
			// the table's start position; the stream ends wherever the block read stops.
			stream.Seek(tableStart + table._signatureOffset, SeekOrigin.Begin);
			// A zero length skips the block's fit check; the block's own length field bounds its
			// byte read.
			table._signatureBlock = FormEventArgs.Read(
				stream, 0);
			return table;
		}
	}
}
