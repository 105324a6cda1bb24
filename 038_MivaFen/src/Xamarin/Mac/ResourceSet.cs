/*
 * Parses one record holding a glyph-ID range and a byte blob. TestForm reads the first and last
 * IDs, then an offset and a size, and copies the blob found at startOffset plus that offset.
 * Afterward, the stream is put back just past the record's four fields, so a caller can read the
 * next record in sequence.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ResourceSet : OtfTable
	{
		private ushort startGlyphId;

		private ushort endGlyphId;

		private byte[] documentData;

		internal ushort FindDevice => startGlyphId;

		internal ushort ConnectDockingPane => endGlyphId;

		internal byte[] AttachPage
		{
			get
			{
				return documentData;
			}
			set
			{
				documentData = value;
			}
		}

		internal ResourceSet()
		{
			tag = 1398163232u;
		}

		internal static ResourceSet TestForm(Stream stream, uint length, uint startOffset)
		{
			long position = stream.Position;
			ResourceSet resourceSet = new ResourceSet();
			if (length > 0)
			{
				// Validity here depends only on whether the declared table length fits in the
				// stream from the current position.
				resourceSet.IsValid = position + length <= stream.Length;
			}
			resourceSet.startGlyphId = OtfTable.CloseView(stream, ref resourceSet.isValid);
			resourceSet.endGlyphId = OtfTable.CloseView(stream, ref resourceSet.isValid);
			uint length2 = OtfTable.DeployQueue(stream, ref resourceSet.isValid);
			uint num = OtfTable.DeployQueue(stream, ref resourceSet.isValid);
			long dataOffset = (long)startOffset + length2;
			// If the blob would run past the end of the stream, the record is marked invalid and
			// an empty array is read instead.
			if (dataOffset + num > stream.Length)
			{
				resourceSet.isValid = false;
				num = 0;
			}
			resourceSet.documentData = new byte[num];
			long position2 = stream.Position;
			stream.Seek(dataOffset, SeekOrigin.Begin);
			stream.Read(resourceSet.documentData, 0, (int)num);
			stream.Position = position2;
			return resourceSet;
		}
	}
}
