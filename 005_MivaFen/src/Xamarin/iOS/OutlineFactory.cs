using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents an Otf SVG table that enables you to use glyphs in scalable vector graphics format.
	/// </summary>
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class OutlineFactory : OtfTable
	{
		private AspectAttribute[] documentRecords;

		internal OutlineFactory()
		{
			tag = OtfTableTag.Svg;//'SVG '
		}

		internal static OutlineFactory CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;
			OutlineFactory table = new OutlineFactory();
			
			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length;
			}

			ushort version = OtfTable.ProcessEditor(stream, ref table.isValid);
			uint svgDocumentListOffset = OtfTable.JoinLine(stream, ref table.isValid);
			stream.Seek((long)(startIndex + svgDocumentListOffset), SeekOrigin.Begin);
			ushort numEntries = OtfTable.ProcessEditor(stream, ref table.isValid);

			table.documentRecords = new AspectAttribute[numEntries];

			for (int entryIndex = 0; entryIndex < numEntries; entryIndex++)
			{
				table.documentRecords[entryIndex] = AspectAttribute.CopyTreeNode(stream, 0, (uint)(startIndex + svgDocumentListOffset));
			}

			return table;
		}

		internal byte[] RemoveSolution(ushort glyphId)
		{
			for (int i = 0; i < documentRecords.Length; i++)
			{
				if (documentRecords[i].DisconnectProcess <= glyphId && glyphId <= documentRecords[i].CheckStub)
				{
					byte[] vector = documentRecords[i].RebuildPath;
					if (vector != null && vector.Length > 3)
					{
						//2.5.51 support svgz
						if ((vector[0] == 0x1f) && (vector[1] == 0x8b) && (vector[2] == 0x08))
						{
							vector = Filter.ReplaceFile(new MemoryStream(vector)).ToArray();
							documentRecords[i].RebuildPath = vector;
						}
					}

					return vector;
				}
			}

			return null;
		}
	}
}
