/*
 * Reads a digital signature table header and then each signature record in turn. Each record seeks
 * to and reads its own signature block, using an offset measured from this table's start.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Digital signature table (DSIG).
	/// </summary>
	internal class PathAttribute : OtfTable
	{
		private uint _version;
		private ushort _signatureCount;
		private ushort _flags;
		private QueueConverter[] _signatureRecords;

		public PathAttribute()
		{
			this.tag = 0x44534947; // DSIG
		}

		public uint Version
		{
			get { return this._version; }
			set { this._version = value; }
		}

		public ushort SignatureCount
		{
			get { return this._signatureCount; }
			set { this._signatureCount = value; }
		}

		public ushort Flags
		{
			get { return this._flags; }
			set { this._flags = value; }
		}

		public QueueConverter[] SignatureRecords
		{
			get { return this._signatureRecords; }
			set { this._signatureRecords = value; }
		}

		public static PathAttribute Read(Stream stream, uint length)
		{
			PathAttribute table = new PathAttribute();

			if (length > 0)
			{
				table.IsValid = (stream.Position + length) <= stream.Length;
			}

			// Taken after the length check but before any field is read, so it marks the table
			// start that the record offsets are measured from.
			long startPosition = stream.Position;

			table._version = OtfTable.ReadUInt32(stream, ref table.isValid);
			table._signatureCount = OtfTable.ReadUInt16(stream, ref table.isValid);
			table._flags = OtfTable.ReadUInt16(stream, ref table.isValid);
			// A zero count gives an empty record array, and the loop below reads nothing.
			table._signatureRecords = new QueueConverter[table._signatureCount];
			for (int i = 0; i < table._signatureCount; i++)
			{
				// Length zero skips the record's fit check, and startPosition lets the record find
				// its block.
				table._signatureRecords[i] = QueueConverter.Read(stream, 0, startPosition);
			}
			return table;
		}
	}
}
