/*
 * Parses CBLC bitmap location data and finds where a glyph's image lives. StreamToken.Load reads
 * two version numbers and a count, then loads one size record per count, handing each the table
 * start. GetGlyphLocation walks those records' glyph ranges down to a subtable whose header gives
 * a base offset and image format, and whose GenerateToolbox adds a per-glyph offset.
 * PartitionTable and TextFileManager override that method, one from a fixed image size and one
 * from a glyph-to-offset map. CommandService reads a small subtable header, and DatabaseSite reads
 * a five-byte metrics block.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class StreamToken : OtfTable
	{
		private ushort _majorVersion;
		private ushort _minorVersion;

		private ClientService[] _bitmapSizes;

		internal StreamToken()
		{
			// "CBLC"
			tag = 0x43424C43;
		}

		internal static StreamToken Load(Stream stream, uint length)
		{
			// This is taken before any field is read, because each size record must get the
			// table's first byte, not the position after the header.
			long start = stream.Position;

			StreamToken cblc = new StreamToken();

			// A zero length skips this bounds check and leaves IsValid untouched.
			if (length > 0)
			{
				cblc.IsValid = start + length <= stream.Length;
			}

			cblc._majorVersion = OtfTable.ToggleEmulator(stream, ref cblc.isValid);
			cblc._minorVersion = OtfTable.ToggleEmulator(stream, ref cblc.isValid);

			uint sizeCount = OtfTable.QuoteGroup(stream, ref cblc.isValid);
			// A count larger than the bytes left cannot be genuine. It is cut to 0 and the table
			// is marked invalid, so a corrupt count cannot size a huge array.
			if (sizeCount > stream.Length - stream.Position)
			{
				cblc.isValid = false;
				sizeCount = 0;
			}
			cblc._bitmapSizes = new ClientService[(int)sizeCount];

			for (int i = 0; i < sizeCount; i++)
			{
				cblc._bitmapSizes[i] = ClientService.UnregisterAssembly(stream, 0, (uint)start);
            }

			return cblc;
		}

		/// <summary>
		/// Returns offset 0 and format 0 when no size record and subtable both cover the glyph.
		/// Both range tests are inclusive, and the first matching size record and subtable win.
		/// Example: a subtable covering 10..20 and glyph 12 give the header's base offset plus
		/// GenerateToolbox(12, 10).
		/// </summary>
		internal void GetGlyphLocation(ushort glyphIndex, out uint imageDataOffset, out ushort imageFormat)
		{
			imageDataOffset = 0;
			imageFormat = 0;
			for (int s = 0; s < _bitmapSizes.Length; s++)
			{
				if (_bitmapSizes[s].PrintActivator <= glyphIndex)
				{
					if (glyphIndex <= _bitmapSizes[s].BatchBuildLine)
					{
						PartitionInfo[] subTables = _bitmapSizes[s].NavigateStream;
						for (int l = 0; l < subTables.Length; l++)
						{
							if (subTables[l].InsertDirectory <= glyphIndex)
							{
								if (glyphIndex <= subTables[l].CloneQueue)
								{
									imageDataOffset = subTables[l].ReplaceFunction.OrderBuilder.ImageDataOffset + subTables[l].ReplaceFunction.GenerateToolbox(glyphIndex, subTables[l].InsertDirectory);
									imageFormat = subTables[l].ReplaceFunction.OrderBuilder.ImageFormat;
									return;
								}
							}
						}
					}
				}
			}
		}
	}

	class CommandService : OtfTable
	{
		private ushort _indexFormat;
		private ushort _imageFormat;

		private uint _imageDataOffset;

		internal CommandService()
		{
		}

        internal ushort IndexFormat
        {
			get { return _indexFormat; }
        }

        internal ushort ImageFormat
        {
			get { return _imageFormat; }
        }

        internal uint ImageDataOffset
        {
			get { return _imageDataOffset; }
		}

        /// <summary>
        /// Reads the three header fields in stream order, so the stream must sit at the header's
        /// first byte.
        /// </summary>
        internal static CommandService Load(Stream stream, uint length)
		{
			long start = stream.Position;

			CommandService subtable = new CommandService();

			if (length > 0)
			{
				subtable.IsValid = start + length <= stream.Length;
			}

			subtable._indexFormat = OtfTable.ToggleEmulator(stream, ref subtable.isValid);

			subtable._imageFormat = OtfTable.ToggleEmulator(stream, ref subtable.isValid);

			subtable._imageDataOffset = OtfTable.QuoteGroup(stream, ref subtable.isValid);

			return subtable;
		}
	}

	class PartitionTable : ActionFactory
	{
		private uint _imageSize;

		private LineLoader _metrics;

		internal PartitionTable()
		{
		}

		/// <summary>
		/// Reads the fixed per-glyph image size and then the metrics, with no check against a
		/// declared length.
		/// </summary>
		internal static PartitionTable Load(Stream stream)
		{
			PartitionTable sub = new PartitionTable();

			sub._imageSize = OtfTable.QuoteGroup(stream, ref sub.isValid);
			sub._metrics = LineLoader.UnregisterAssembly(stream, 0);

			return sub;
		}

		/// <summary>
		/// Images sit back to back at a fixed size. Glyph 12 in a run starting at 10 with image
		/// size 40 lies 2 × 40 = 80 bytes past the base. The product is computed as a long and then
		/// truncated to uint.
		/// </summary>
		internal override uint GenerateToolbox(ushort glyphIndex, ushort firstGlyphIndex)
		{
			return (uint)((glyphIndex - firstGlyphIndex) * (long)_imageSize);
		}
	}

	class TextFileManager : ActionFactory
	{
		private Dictionary<ushort, ushort> _glyphOffsets;

		internal TextFileManager()
		{
		}

		internal static TextFileManager Load(Stream stream)
		{
			TextFileManager sub = new TextFileManager();

			uint glyphCount = OtfTable.QuoteGroup(stream, ref sub.isValid);

			sub._glyphOffsets = new Dictionary<ushort, ushort>();
			// The data holds glyphCount + 1 pairs of two 16-bit values, which is 4 bytes per pair,
			// so a count of 3 needs 16 bytes. If fewer bytes remain, the table is marked invalid
			// and the map stays empty.
			if (((long)glyphCount + 1) * 4 > stream.Length - stream.Position)
			{
				sub.isValid = false;
				return sub;
			}

			ushort[] data = new ushort[((int)glyphCount + 1) * 2];
			OtfTable.ExtractPartition(stream, data, ref sub.isValid);
			// Even slots hold glyph ids and odd slots hold their offsets. A repeated id keeps the
			// later offset.
			for (int i = 0; i < data.Length; i += 2)
			{
				sub._glyphOffsets[data[i]] = data[i + 1];
			}

			return sub;
		}

		/// <summary>
		/// firstGlyphIndex plays no part here. An unlisted glyph gives 0, the same result as a
		/// listed offset of 0.
		/// </summary>
		internal override uint GenerateToolbox(ushort glyphIndex, ushort firstGlyphIndex)
		{
			if (!_glyphOffsets.ContainsKey(glyphIndex))
			{
				return 0;
			}

			return _glyphOffsets[glyphIndex];
		}
	}

	class DatabaseSite : OtfTable
	{
		private byte _height;
		private byte _width;

		private sbyte _bearingX;
		private sbyte _bearingY;

		private byte _advance;

		internal DatabaseSite()
		{
			// "CBLC"
			tag = 0x43424C43;
		}

		internal byte Height
		{
			get { return _height; }
		}

		internal byte Width
		{
			get { return _width; }
		}

		internal sbyte BearingX
		{
			get { return _bearingX; }
		}

		internal sbyte BearingY
		{
			get { return _bearingY; }
		}

		internal byte Advance
		{
			get { return _advance; }
		}

		/// <summary>
		/// Reads five single bytes in order: height, width, the two bearings reinterpreted as
		/// signed values, and then the advance.
		/// </summary>
		internal static DatabaseSite Load(Stream stream, uint length)
		{
			long start = stream.Position;

			DatabaseSite metrics = new DatabaseSite();

			if (length > 0)
			{
				metrics.IsValid = start + length <= stream.Length;
			}

			metrics._height = OtfTable.ClearDirectory(stream, ref metrics.isValid);
			metrics._width = OtfTable.ClearDirectory(stream, ref metrics.isValid);

			metrics._bearingX = (sbyte)OtfTable.ClearDirectory(stream, ref metrics.isValid);
			metrics._bearingY = (sbyte)OtfTable.ClearDirectory(stream, ref metrics.isValid);

			metrics._advance = OtfTable.ClearDirectory(stream, ref metrics.isValid);

			return metrics;
		}
	}
}
