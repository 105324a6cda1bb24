/*
 * Reads a signature block from the current stream position: two reserved 16-bit words, a 32-bit
 * length, and then that many signature bytes.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Signature block of a signature record.
	/// </summary>
	internal class FormEventArgs : OtfTable
	{
		private ushort _reserved1;
		private ushort _reserved2;
		private uint _signatureLength;
		private byte[] _signature;

		public FormEventArgs()
		{

		}

		public ushort Reserved1
		{
			get { return _reserved1; }
			set { _reserved1 = value; }
		}

		public ushort Reserved2
		{
			get { return _reserved2; }
			set { _reserved2 = value; }
		}

		public uint SignatureLength
		{
			get { return _signatureLength; }
			set { _signatureLength = value; }
		}

		public byte[] Signature
		{
			get { return _signature; }
			set { _signature = value; }
		}

		public static FormEventArgs Read(Stream stream, int length)
		{
			FormEventArgs block = new FormEventArgs();

			if (length > 0)
			{
				// This only checks that the declared span fits; a zero length skips the check, and
				// QueueConverter always passes zero.
				block.IsValid = (stream.Position + length) <= stream.Length;
			}
			block._reserved1 = OtfTable.ReadUInt16(stream, ref block.isValid);
			block._reserved2 = OtfTable.ReadUInt16(stream, ref block.isValid);
			block._signatureLength = OtfTable.ReadUInt32(stream, ref block.isValid);
			// A length larger than the bytes left marks the block invalid and returns an empty
			// signature instead of allocating the claimed size; for example, length 100 with 40
			// bytes left returns at once.
			if (block._signatureLength > stream.Length - stream.Position)
			{
				block.IsValid = false;
				block._signature = new byte[0];
				return block;
			}
			// Once the length fits, the array is sized exactly to it, so the byte read fills the
			// whole signature.
			block._signature = new byte[block._signatureLength];
			// Signature bytes.
			OtfTable.ReadByteArray(stream, block._signature, ref block.isValid);
			return block;
		}
	}
}
