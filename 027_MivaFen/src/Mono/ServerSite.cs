/*
 * Reads two ushort values and a uint offset, then parses a DiskSet at that offset. The DiskSet's
 * entry count is derived from the two ushorts.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ServerSite : OtfTable
	{
		ushort lookupIndex;
		ushort subTableCount;
        DiskSet glyphSubstLangGroupTable;

		internal ServerSite()
		{
		}

		internal ushort CloneForm
		{
		    get
		    {
                return this.lookupIndex;
            }
        }


        internal ushort ReduceBuilder
        {	
            get
		    {
                return this.subTableCount;
		    }
		}


		internal DiskSet DeleteMemory
		{
            get
            {
                return this.glyphSubstLangGroupTable;
            }
        }

						
		internal static ServerSite RemoveLine(Stream generatorToken, uint userDataSet, uint tag)
		{
			long dataStart = generatorToken.Position;

			ServerSite GlyphSubstLangGroup = new ServerSite();

			if (userDataSet > 0)
			{
                GlyphSubstLangGroup.IsValid = dataStart + userDataSet <= generatorToken.Length;
			}

			GlyphSubstLangGroup.lookupIndex = SaveSolution(generatorToken, ref GlyphSubstLangGroup.isValid);
            GlyphSubstLangGroup.subTableCount = SaveSolution(generatorToken, ref GlyphSubstLangGroup.isValid);
                        
            uint glyphSubstLangGroupOffset = SaveDatabase(generatorToken, ref GlyphSubstLangGroup.isValid);

            // The seek base is the caller's tag argument, not dataStart. The offset is therefore
            // measured from whatever absolute position the caller passes.
            generatorToken.Seek(tag + glyphSubstLangGroupOffset, SeekOrigin.Begin);
			// The count is subTableCount minus lookupIndex plus one, the size of an inclusive
			// range: 5 and 2 give 4. The subtraction is done in uint, so a lookupIndex above
			// subTableCount wraps around to a very large count.
			GlyphSubstLangGroup.glyphSubstLangGroupTable = 
				DiskSet.RemoveLine(generatorToken, 
                (uint)GlyphSubstLangGroup.subTableCount - GlyphSubstLangGroup.lookupIndex + 1u);

			return GlyphSubstLangGroup;
		}
	}
}
