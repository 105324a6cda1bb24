namespace MivaFen.NetCore
{
	using System.IO;
	/// <summary>
	/// Reads printer font metric data: header, extended metrics, face name and width table.
	/// </summary>
	internal class PfmReader
	{
		protected string fileName;
		internal PfmReader(string fileName)
		{
			this.fileName = fileName;
		}
		internal Type1FontMetrics Read(Stream stream)
		{
			var reader = new LittleEndianStreamReader(stream);
			var header = ReadHeader(reader);
			var metrics = ReadExtendedMetrics(reader, (long)header.extMetricsOffset);
			var name = ReadFaceName(reader, (long)header.driverInfoOffset);
			// With no face name, the file name without folder and extension is used, e.g.
			// "C:\f\abc.pfm" gives "abc".
			if (name == "")
			{
				int startIndex = this.fileName.LastIndexOf(@"\");
				startIndex = startIndex == -1 ? 0 : startIndex + 1;
				int endIndex = this.fileName.LastIndexOf(".");
				endIndex = endIndex == -1 ? this.fileName.Length : endIndex;
				name = this.fileName.Substring(startIndex, endIndex - startIndex);
			}
			var widths = ReadWidths(reader, (long)header.extentTableOffset, header.firstChar, header.lastChar);
			// Fixed pitch when the low bit of that header byte is clear or the two header widths are
			// equal.
			var isFixedPitch = (header.pitchAndFamily & 1) == 0 || header.averageWidth == header.maximumWidth;
			var fontMetrics = new Type1FontMetrics()
			{
				FontName = name,
				IsFixedPitch = isFixedPitch,
				Ascender = header.ascent,
				CapHeight = metrics.capHeight,
				Descender = metrics.lowerCaseDescent,
				FontBBox = new double[] { isFixedPitch ? -20 : -100, -(metrics.lowerCaseDescent + 5), header.maximumWidth + 10, header.ascent + 5 },
				ItalicAngle = metrics.slant / 10f,
				StdVW = 80,
				XHeight = metrics.xHeight,
				FirstChar = header.firstChar,
				LastChar = header.lastChar
			};
			var defaultWidth = 0d;
			// Widths cover only first to last char; the width of code 32 becomes the default
			// width, 0 when the range skips it.
			for (int i = header.firstChar; i <= header.lastChar; i++)
			{
				fontMetrics.Widths[i] = widths[i - header.firstChar];
				if (i == 32)
				{
					defaultWidth = widths[i - header.firstChar];
				}
			}
			fontMetrics.SpaceWidth = defaultWidth;
			return fontMetrics;
		}
		private PfmHeader ReadHeader(BinaryStreamReader reader)
		{
			return new PfmHeader
			{
				version = reader.ReadUInt16(),
				size = reader.ReadUInt32(),
				copyright = reader.ReadBytes(60),
				type = reader.ReadUInt16(),
				points = reader.ReadUInt16(),
				verticalResolution = reader.ReadUInt16(),
				horizontalResolution = reader.ReadUInt16(),
				ascent = reader.ReadUInt16(),
				internalLeading = reader.ReadUInt16(),
				externalLeading = reader.ReadUInt16(),
				italic = (byte)reader.ReadByte(),
				underline = (byte)reader.ReadByte(),
				strikeOut = (byte)reader.ReadByte(),
				weight = reader.ReadUInt16(),
				charSet = (byte)reader.ReadByte(),
				pixelWidth = reader.ReadUInt16(),
				pixelHeight = reader.ReadUInt16(),
				pitchAndFamily = (byte)reader.ReadByte(),
				averageWidth = reader.ReadUInt16(),
				maximumWidth = reader.ReadUInt16(),
				firstChar = (byte)reader.ReadByte(),
				lastChar = (byte)reader.ReadByte(),
				defaultChar = (byte)reader.ReadByte(),
				breakChar = (byte)reader.ReadByte(),
				widthBytes = reader.ReadUInt16(),
				deviceOffset = reader.ReadUInt32(),
				faceOffset = reader.ReadUInt32(),
				bitsPointer = reader.ReadUInt32(),
				bitsOffset = reader.ReadUInt32(),
				sizeFields = reader.ReadUInt16(),
				extMetricsOffset = reader.ReadUInt32(),
				extentTableOffset = reader.ReadUInt32(),
				originTableOffset = reader.ReadUInt32(),
				pairKernTableOffset = reader.ReadUInt32(),
				trackKernTableOffset = reader.ReadUInt32(),
				driverInfoOffset = reader.ReadUInt32()
			};
		}
		private PfmExtendedMetrics ReadExtendedMetrics(BinaryStreamReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			return new PfmExtendedMetrics
			{
				size = reader.ReadUInt16(),
				scaleFields = reader.ReadBytes(12),
				capHeight = reader.ReadUInt16(),
				xHeight = reader.ReadUInt16(),
				lowerCaseAscent = reader.ReadUInt16(),
				lowerCaseDescent = reader.ReadUInt16(),
				slant = reader.ReadInt16(),
				superscript = reader.ReadInt16(),
				subscript = reader.ReadInt16(),
				superscriptSize = reader.ReadInt16(),
				subscriptSize = reader.ReadInt16(),
				underlineOffset = reader.ReadInt16(),
				underlineWidth = reader.ReadInt16()
			};
		}
		private string ReadFaceName(BinaryStreamReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			var stringData = reader.ReadBytes(256);
			int length = 0;
			// The name ends at the first zero byte, at most 256 bytes.
			for (; length < 256; length++)
			{
				if (stringData[length] == 0)
				{
					break;
				}
			}
			return WinAnsiEncoding.Instance.GetString(stringData, 0, length);
		}
		private int[] ReadWidths(BinaryStreamReader reader, long offset, byte firstChar, byte lastChar)
		{
			// lastChar below firstChar gives a negative length and throws.
			var widths = new int[lastChar - firstChar + 1];
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = reader.ReadUInt16();
			}
			return widths;
		}
	}
}
