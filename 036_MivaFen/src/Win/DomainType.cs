/*
 * Loads two version numbers followed by a counted list of ConnectionTable records.
 * GetGlyphLocation walks those records. The first record whose range covers the glyph is chosen,
 * and then its first entry that covers the glyph supplies the offset and image format. If nothing
 * matches, both stay 0.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class DomainType : OtfTable
	{
		 private ushort majorVersion;
		 private ushort minorVersion;
		 private ConnectionTable[] bitmapSizes;

		 public DomainType()
		 {
			tag = 0x43424C43; //CBLC
		 }

		 public static DomainType Load(Stream stream,uint length)
		 {
			// Start of the table, which each ConnectionTable uses as the base for seeking to its
			// entry list.
			long offset = stream.Position;

			DomainType table = new DomainType();
		
			if(length > 0)
			{
				table.IsValid = offset + length <= stream.Length;
			}
			
			table.majorVersion = OtfTable.SortAspect(stream, ref table.isValid);
			table.minorVersion = OtfTable.SortAspect(stream, ref table.isValid);

			uint count = OtfTable.TestDeployment(stream, ref table.isValid);

			// each bitmap size record takes 48 bytes
			if(count > (stream.Length - stream.Position) / 48)
			{
				table.isValid = false;
				count = 0;
			}

			table.bitmapSizes = new ConnectionTable[(int)count];

			for(int i = 0; i < count; i++)
			{
				table.bitmapSizes[i] = ConnectionTable.Load(stream, 0, (uint)offset);
			}

			return table;
		 }

		 public void GetGlyphLocation(ushort glyph, out uint offset, out ushort imageFormat)
		 {
			offset = 0;
			imageFormat = 0;

			for(int i = 0; i < bitmapSizes.Length; i++)
			{
				if(bitmapSizes[i].AllowedCount <= glyph && glyph <= bitmapSizes[i].TextCount)
				{
					MethodAttribute[] subTables = bitmapSizes[i].SourceCases;

					for(int j = 0; j < subTables.Length; j++)
					{
						if(subTables[j].StartValue <= glyph && glyph <= subTables[j].EndValue)
						{
							// The result is DetachBitmap.LoadReference plus what TestDirectory
							// returns for the glyph relative to the entry's StartValue.
							offset = subTables[j].StartOffset.DetachBitmap.LoadReference + subTables[j].StartOffset.TestDirectory(glyph, subTables[j].StartValue);
							imageFormat = subTables[j].StartOffset.DetachBitmap.SplitQueue;
							return;
						}
					}
				}
			}
		 }
	}
}
