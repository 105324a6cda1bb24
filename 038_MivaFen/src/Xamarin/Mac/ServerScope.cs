/*
 * Parses an OpenType SVG table into document records and returns a glyph's document on request.
 * BuildComponent reads the header, seeks to the document list and reads its records, which
 * GenerateFunction then searches by glyph range.
 */
namespace MivaFen.Xamarin.Mac
{
	using System.IO;
	using System.Linq;

	using MivaFen.Core.Filters;
	using MivaFen.Graphics.Fonts.Otf;

	/// <summary>
	/// OpenType 'SVG ' table holding SVG glyph documents.
	/// </summary>
	internal class ServerScope : OtfTable
	{
		internal ServerScope()
		{
			tag = 0x53564720; // 'SVG '
		}

		internal static ServerScope BuildComponent(Stream stream, uint tableLength)
		{
			var tableStart = stream.Position;

			var table = new ServerScope();
			if (tableLength > 0)
			{
				// Only checked when a length is given; an overrunning table is flagged invalid but
				// still parsed.
				table.IsValid = tableStart + tableLength <= stream.Length;
			}

			var version = BuildStream(stream, ref table.isValid);

			var listOffset = DeletePackage(stream, ref table.isValid);

			// The list offset is relative to the table start.
			stream.Seek(tableStart + listOffset, SeekOrigin.Begin);

			var count = BuildStream(stream, ref table.isValid);

			table.documentRecords = new SolutionOptions[count];
			for (int i = 0; i < count; i++)
			{
				table.documentRecords[i] = SolutionOptions.BuildComponent(stream, 0, (uint)(tableStart + listOffset));
			}

			return table;
		}

		internal byte[] GenerateFunction(ushort glyphId)
		{
			for (int i = 0; i < documentRecords.Length; i++)
			{
				// Ranges are inclusive at both ends; the first matching record wins.
				if (documentRecords[i].UpdateEditor <= glyphId && glyphId <= documentRecords[i].ReplaceView)
				{
					var data = documentRecords[i].ClearPath;
					// Data starting with the gzip signature is filtered once and stored back, so
					// later calls return the stored bytes.
					if (data != null && data.Length > 3 && data[0] == 0x1F && data[1] == 0x8B && data[2] == 8)
					{
						data = Filter.ProcessLine(new MemoryStream(data)).ToArray();
						documentRecords[i].ClearPath = data;
					}

					return data;
				}
			}

			return null;
		}

		private SolutionOptions[] documentRecords;
	}
}
