/*
 * Reads a DSIG table: a header followed by signature records whose blocks lie elsewhere in the
 * table. DomainDesigner.Load reads the version, count and flags, then loads one record per count
 * and passes each the table's start. Each record reads its format, length and offset, jumps to
 * start plus offset to load its block, and seeks back to where the next record begins. A block
 * reads two reserved values, a length and that many signature bytes.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class DomainDesigner : OtfTable
	{
		private uint _version;
		private ushort _signatureCount;
		private ushort _flags;

		private MenuCollection[] _signatures;

		internal DomainDesigner()
		{
			// "DSIG"
			tag = 0x44534947;
		}

		internal uint Version
		{
			get { return _version; }
			set { _version = value; }
		}

		internal ushort SignatureCount
		{
			get { return _signatureCount; }
			set { _signatureCount = value; }
		}

		internal ushort Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		internal MenuCollection[] Signatures
		{
			get { return _signatures; }
			set { _signatures = value; }
		}

		internal static DomainDesigner Load(Stream stream, uint length)
		{
			DomainDesigner dsig = new DomainDesigner();

			if (length > 0)
			{
				dsig.IsValid = stream.Position + length <= stream.Length;
			}

			// Taken before the header is read, so it marks the table start that every record
			// offset is counted from.
			long start = stream.Position;

			dsig._version = OtfTable.QuoteGroup(stream, ref dsig.isValid);
			dsig._signatureCount = OtfTable.ToggleEmulator(stream, ref dsig.isValid);
			dsig._flags = OtfTable.ToggleEmulator(stream, ref dsig.isValid);

			// The count comes straight from the header. A count of 0 gives an empty array and
			// loads no records.
			dsig._signatures = new MenuCollection[(int)dsig._signatureCount];

			for (int i = 0; i < dsig._signatureCount; i++)
			{
				dsig._signatures[i] = MenuCollection.Load(stream, 0, start);
			}

			return dsig;
		}
	}

	class MenuCollection : OtfTable
	{
		private uint _format;
		private uint _length;

		private uint _offset;

		private PartitionEventArgs _signatureBlock;

		internal MenuCollection()
		{
		}

		internal uint Format
		{
			get { return _format; }
			set { _format = value; }
		}

		internal uint Length
		{
			get { return _length; }
			set { _length = value; }
		}

		internal uint Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}

		internal PartitionEventArgs SignatureBlock
		{
			get { return _signatureBlock; }
			set { _signatureBlock = value; }
		}

		/// <summary>
		/// Leaves the stream just past this record's own fields, so DomainDesigner can read the
		/// records back to back even though each block is loaded from elsewhere.
		/// </summary>
		internal static MenuCollection Load(Stream stream, int length, long parentTableOffset)
		{
			MenuCollection record = new MenuCollection();

			if (length > 0)
			{
				record.IsValid = stream.Position + length <= stream.Length;
			}

			record._format = OtfTable.QuoteGroup(stream, ref record.isValid);
			record._length = OtfTable.QuoteGroup(stream, ref record.isValid);
			record._offset = OtfTable.QuoteGroup(stream, ref record.isValid);

			long nextRecordPosition = stream.Position;
			// The offset is relative to the parent table: a table at 1000 with offset 28 puts the
			// block at 1028.
			stream.Seek(parentTableOffset + record._offset, SeekOrigin.Begin);
			record._signatureBlock = PartitionEventArgs.Load(stream, 0);
			// Without this seek back, the next record would be read from the end of this block
			// instead of after this record.
			stream.Seek(nextRecordPosition, SeekOrigin.Begin);

			return record;
		}
	}

	class PartitionEventArgs : OtfTable
	{
		private ushort _reserved1;
		private ushort _reserved2;
		private uint _signatureLength;
		private byte[] _signature;

		internal PartitionEventArgs()
		{
		}

		internal ushort Reserved1
		{
			get { return _reserved1; }
			set { _reserved1 = value; }
		}

		internal ushort Reserved2
		{
			get { return _reserved2; }
			set { _reserved2 = value; }
		}

		internal uint SignatureLength
		{
			get { return _signatureLength; }
			set { _signatureLength = value; }
		}

		internal byte[] Signature
		{
			get { return _signature; }
			set { _signature = value; }
		}

		/// <summary>
		/// Expects the stream at the block's first byte. MenuCollection passes a length of 0, so
		/// only the signature length check below can mark the block invalid there.
		/// </summary>
		internal static PartitionEventArgs Load(Stream stream, int length)
		{
			PartitionEventArgs block = new PartitionEventArgs();

			if (length > 0)
			{
				block.IsValid = stream.Position + length <= stream.Length;
			}

			block._reserved1 = OtfTable.ToggleEmulator(stream, ref block.isValid);
			block._reserved2 = OtfTable.ToggleEmulator(stream, ref block.isValid);
			block._signatureLength = OtfTable.QuoteGroup(stream, ref block.isValid);

			// A length beyond the bytes left is rejected before anything is allocated. The block
			// is marked invalid and gets an empty signature instead of a huge or partly filled
			// array.
			if (block._signatureLength > stream.Length - stream.Position)
			{
				block.isValid = false;
				block._signature = new byte[0];
				return block;
			}

			block._signature = new byte[(int)block._signatureLength];

			OtfTable.DeleteBitmap(stream, block._signature, ref block.isValid);

			return block;
		}
	}
}
