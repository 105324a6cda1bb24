/*
 * Parses three font tables, each starting at the stream position on entry. One maps base glyph IDs
 * to records that point into a layer list, and another holds per-palette start indices into a flat
 * color array. The third lists signature records whose blocks sit at offsets from the table start.
 * Each Read applies an optional bounds check when a length is given, reads its header in sequence
 * while sharing the inherited isValid flag by reference, then seeks to absolute offsets for its
 * arrays. Child records are always read with length 0, so only the outer table's length is
 * checked.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class OtfColrTable : OtfTable
	{
		#region Constructors

		internal OtfColrTable()
		{
			tag = 1129270354;
			baseGlyphRecords = new Dictionary<ushort, OtfBaseGlyphRecord>();
		}

		#endregion

		#region Fields

		private ushort version;

		/// <summary>
		/// Base glyph records keyed by GlyphID; when two records share an ID, the one read later
		/// replaces the earlier.
		/// </summary>
		private Dictionary<ushort, OtfBaseGlyphRecord> baseGlyphRecords;

		/// <summary>
		/// Layer records kept in stream order, so each array index matches the record's position in
		/// the table.
		/// </summary>
		private OtfLayerRecord[] layerRecords;

		#endregion

		#region Properties

		internal Dictionary<ushort, OtfBaseGlyphRecord> BaseGlyphRecords
		{
			get
			{
				return baseGlyphRecords;
			}
		}

		internal OtfLayerRecord[] LayerRecords
		{
			get
			{
				return layerRecords;
			}
		}

		#endregion

		#region Methods

		internal static OtfColrTable Read(Stream stream, uint length)
		{
			long start = stream.Position;
			OtfColrTable table = new OtfColrTable();
			if (length > 0)
			{
				table.IsValid = (start + length) <= stream.Length;
			}
			// The header is read in this fixed order before any seek, because both array offsets
			// come from it.
			table.version = DetachMethod(stream, ref table.isValid);
			ushort numBaseGlyphRecords = DetachMethod(stream, ref table.isValid);
			uint baseGlyphRecordsOffset = EnableFile(stream, ref table.isValid);
			uint layerRecordsOffset = EnableFile(stream, ref table.isValid);
			ushort numLayerRecords = DetachMethod(stream, ref table.isValid);
			// Both offsets count from the table start, so each array is reached by an absolute
			// seek wherever the header ended.
			stream.Seek(start + baseGlyphRecordsOffset, SeekOrigin.Begin);
			for (int i = 0; i < numBaseGlyphRecords; i++)
			{
				OtfBaseGlyphRecord baseGlyphRecord = OtfBaseGlyphRecord.Read(stream, 0);
				table.baseGlyphRecords[baseGlyphRecord.GlyphID] = baseGlyphRecord;
			}
			table.layerRecords = new OtfLayerRecord[numLayerRecords];
			stream.Seek(start + layerRecordsOffset, SeekOrigin.Begin);
			for (int i = 0; i < numLayerRecords; i++)
			{
				table.layerRecords[i] = OtfLayerRecord.Read(stream, 0);
			}
			return table;
		}

		#endregion
	}

	internal class OtfBaseGlyphRecord : OtfTable
	{
		#region Constructors

		internal OtfBaseGlyphRecord()
		{
		}

		#endregion

		#region Fields

		private ushort glyphID;
		private ushort firstLayerIndex;
		private ushort numLayers;

		#endregion

		#region Properties

		internal ushort GlyphID
		{
			get
			{
				return glyphID;
			}
		}

		internal ushort FirstLayerIndex
		{
			get
			{
				return firstLayerIndex;
			}
		}

		internal ushort NumLayers
		{
			get
			{
				return numLayers;
			}
		}

		#endregion

		#region Methods

		internal static OtfBaseGlyphRecord Read(Stream stream, uint length)
		{
			OtfBaseGlyphRecord record = new OtfBaseGlyphRecord();
			if (length > 0)
			{
				// With a nonzero length the check counts from the current position; the color
				// table passes 0, so here it is skipped.
				record.IsValid = (stream.Position + length) <= stream.Length;
			}
			record.glyphID = DetachMethod(stream, ref record.isValid);
			record.firstLayerIndex = DetachMethod(stream, ref record.isValid);
			record.numLayers = DetachMethod(stream, ref record.isValid);
			return record;
		}

		#endregion
	}

	internal class OtfLayerRecord : OtfTable
	{
		#region Constructors

		internal OtfLayerRecord()
		{
		}

		#endregion

		#region Fields

		private ushort glyphID;
		private ushort paletteIndex;

		#endregion

		#region Properties

		internal ushort GlyphID
		{
			get
			{
				return glyphID;
			}
		}

		internal ushort PaletteIndex
		{
			get
			{
				return paletteIndex;
			}
		}

		#endregion

		#region Methods

		internal static OtfLayerRecord Read(Stream stream, uint length)
		{
			OtfLayerRecord record = new OtfLayerRecord();
			if (length > 0)
			{
				record.IsValid = (stream.Position + length) <= stream.Length;
			}
			record.glyphID = DetachMethod(stream, ref record.isValid);
			record.paletteIndex = DetachMethod(stream, ref record.isValid);
			return record;
		}

		#endregion
	}

	internal class OtfCpalTable : OtfTable
	{
		#region Constructor

		internal OtfCpalTable()
		{
			tag = 1129333068;
		}

		#endregion

		#region Fields

		private ushort version;
		private ushort numPaletteEntries;
		/// <summary>
		/// colorRecords is one flat list shared by all palettes, and colorRecordIndices holds the
		/// index of each palette's first entry in it.
		/// </summary>
		private uint[] colorRecords;
		private ushort[] colorRecordIndices;

		#endregion

		#region Properties

		internal uint[] ColorRecords
		{
			get
			{
				return colorRecords;
			}
		}

		#endregion

		#region Methods

		internal static OtfCpalTable Read(Stream stream, uint length)
		{
			long start = stream.Position;
			OtfCpalTable table = new OtfCpalTable();
			if (length > 0)
			{
				table.IsValid = (start + length) <= stream.Length;
			}
			table.version = DetachMethod(stream, ref table.isValid);
			table.numPaletteEntries = DetachMethod(stream, ref table.isValid);
			ushort numPalettes = DetachMethod(stream, ref table.isValid);
			table.colorRecordIndices = new ushort[numPalettes];
			ushort numColorRecords = DetachMethod(stream, ref table.isValid);
			table.colorRecords = new uint[numColorRecords];
			uint colorRecordsOffset = EnableFile(stream, ref table.isValid);
			// ReduceImage is handed the index array right after the header; CopyLine gets the
			// color array only after the seek to colorRecordsOffset, which counts from the table
			// start.
			ReduceImage(stream, table.colorRecordIndices, ref table.isValid);
			stream.Seek(start + colorRecordsOffset, SeekOrigin.Begin);
			CopyLine(stream, table.colorRecords, ref table.isValid);
			return table;
		}

		/// <summary>
		/// Adds the entry index to the palette's first index; e.g. with indices {0, 5}, palette 1
		/// entry 2 reads colorRecords[7]. Indices beyond either array throw
		/// IndexOutOfRangeException.
		/// </summary>
		internal uint GetColor(int paletteIndex, int entryIndex)
		{
			int index = colorRecordIndices[paletteIndex] + entryIndex;
			return colorRecords[index];
		}

		#endregion
	}

	internal class OtfDsigTable : OtfTable
	{
		#region Constructor

		internal OtfDsigTable()
		{
			tag = 1146308935;
		}

		#endregion

		#region Fields

		private uint version;
		private ushort numSignatures;
		private ushort flags;
		private OtfSignatureRecord[] signatureRecords;

		#endregion

		#region Properties

		internal uint Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		internal ushort NumSignatures
		{
			get
			{
				return numSignatures;
			}
			set
			{
				numSignatures = value;
			}
		}

		internal ushort Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		internal OtfSignatureRecord[] SignatureRecords
		{
			get
			{
				return signatureRecords;
			}
			set
			{
				signatureRecords = value;
			}
		}

		#endregion

		#region Methods

		internal static OtfDsigTable Read(Stream stream, uint length)
		{
			OtfDsigTable table = new OtfDsigTable();
			if (length > 0)
			{
				table.IsValid = (stream.Position + length) <= stream.Length;
			}
			// start is taken after the optional check, which does not move the stream, so it still
			// marks the table start that signature block offsets count from.
			long start = stream.Position;
			table.version = EnableFile(stream, ref table.isValid);
			table.numSignatures = DetachMethod(stream, ref table.isValid);
			table.flags = DetachMethod(stream, ref table.isValid);
			table.signatureRecords = new OtfSignatureRecord[(int)table.numSignatures];
			// Records are read in sequence; each Read returns the stream to just past its own
			// header, so the next record follows directly.
			for (int i = 0; i < table.numSignatures; i++)
			{
				table.signatureRecords[i] = OtfSignatureRecord.Read(stream, 0, start);
			}
			return table;
		}

		#endregion
	}

	internal class OtfSignatureRecord : OtfTable
	{
		#region Constructors

		internal OtfSignatureRecord()
		{
		}

		#endregion

		#region Fields

		private uint format;
		private uint length;
		private uint offset;
		private OtfSignatureBlock signatureBlock;

		#endregion

		#region Properties

		internal uint Format
		{
			get
			{
				return format;
			}
			set
			{
				format = value;
			}
		}

		internal uint Length
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}

		internal uint Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		internal OtfSignatureBlock SignatureBlock
		{
			get
			{
				return signatureBlock;
			}
			set
			{
				signatureBlock = value;
			}
		}

		#endregion

		#region Methods

		internal static OtfSignatureRecord Read(Stream stream, int length, long tableStart)
		{
			OtfSignatureRecord record = new OtfSignatureRecord();
			if (length > 0)
			{
				record.IsValid = (stream.Position + length) <= stream.Length;
			}
			record.format = EnableFile(stream, ref record.isValid);
			record.length = EnableFile(stream, ref record.isValid);
			record.offset = EnableFile(stream, ref record.isValid);
			// The position after the header is saved so the stream can return there after jumping
			// to the block at tableStart + offset.
			long nextRecord = stream.Position;
			stream.Seek(tableStart + record.offset, SeekOrigin.Begin);
			record.signatureBlock = OtfSignatureBlock.Read(stream, 0);
			stream.Seek(nextRecord, SeekOrigin.Begin);
			return record;
		}

		#endregion
	}

	internal class OtfSignatureBlock : OtfTable
	{
		#region Constructors

		internal OtfSignatureBlock()
		{
		}

		#endregion

		#region Fields

		private ushort reserved1;
		private ushort reserved2;
		private uint signatureLength;
		private byte[] signature;

		#endregion

		#region Properties

		internal ushort Reserved1
		{
			get
			{
				return reserved1;
			}
			set
			{
				reserved1 = value;
			}
		}

		internal ushort Reserved2
		{
			get
			{
				return reserved2;
			}
			set
			{
				reserved2 = value;
			}
		}

		internal uint SignatureLength
		{
			get
			{
				return signatureLength;
			}
			set
			{
				signatureLength = value;
			}
		}

		internal byte[] Signature
		{
			get
			{
				return signature;
			}
			set
			{
				signature = value;
			}
		}

		#endregion

		#region Methods

		internal static OtfSignatureBlock Read(Stream stream, int length)
		{
			OtfSignatureBlock block = new OtfSignatureBlock();
			if (length > 0)
			{
				block.IsValid = (stream.Position + length) <= stream.Length;
			}
			block.reserved1 = DetachMethod(stream, ref block.isValid);
			block.reserved2 = DetachMethod(stream, ref block.isValid);
			block.signatureLength = EnableFile(stream, ref block.isValid);
			// A signature length longer than the remaining bytes is never allocated: the block
			// gets an empty array and is marked invalid, e.g. 1000 bytes claimed with 200 left.
			long remaining = stream.Length - stream.Position;
			if (block.signatureLength > remaining)
			{
				block.isValid = false;
				block.signature = new byte[0];
				return block;
			}
			block.signature = new byte[block.signatureLength];
			// The array is sized exactly to signatureLength before PublishCondition receives it.
			PublishCondition(stream, block.signature, ref block.isValid);
			return block;
		}

		#endregion
	}
}
