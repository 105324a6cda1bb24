/*
 * Parses an OpenType CPAL color palette table: the header counts, each palette's starting color
 * index, then the color records found at an offset from the table start. It then looks up the
 * color for one palette entry.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class IconContext : OtfTable
	{
		#region IconContext

		private ushort version;
		private ushort paletteEntryCount;
		private uint[] colors;

		private ushort[] paletteColorIndices;

		internal IconContext() : base()
		{
			tag = 0x4350414C; // 'CPAL'
		}

		internal uint[] UncheckProject
		{
			get
			{
				return colors;
			}
		}

		internal static IconContext CleanQueue(Stream stream, uint length)
		{
			// Kept because the color record offset is counted from the table start. A length of 0
			// skips the bounds check.
			long offset = stream.Position;

			IconContext table = new IconContext();

			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}

			table.version = OtfTable.SelectSolution(stream, ref table.isValid);
			table.paletteEntryCount = OtfTable.SelectSolution(stream, ref table.isValid);

			ushort max2NumValue = OtfTable.SelectSolution(stream, ref table.isValid);
			table.paletteColorIndices = new ushort[max2NumValue];

			ushort offsetsCount = OtfTable.SelectSolution(stream, ref table.isValid);
			table.colors = new uint[offsetsCount];

			uint tableOffset = OtfTable.EnableOutline(stream, ref table.isValid);

			OtfTable.UnregisterAddin(stream, table.paletteColorIndices, ref table.isValid);

			stream.Seek(offset + tableOffset, SeekOrigin.Begin);

			OtfTable.RegisterAspect(stream, table.colors, ref table.isValid);

			return table;
		}

		/// <summary>
		/// Adds the palette's first color index to the entry index to select the record. For
		/// example, start indices 0 and 16 give colors[19] for palette 1, entry 3. Indices outside
		/// either array throw.
		/// </summary>
		internal uint ResolvePlugin(int paletteIndex, int entryIndex)
		{
			int index = paletteColorIndices[paletteIndex] + entryIndex;
			return colors[index];
		}

		#endregion
	}
}
