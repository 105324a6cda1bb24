using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class GroupSerializer : ContextService
	{
        ushort[] mapToImage;

        internal GroupSerializer()
		{
            this.firstTimer = 2;
		}

		internal static GroupSerializer CheckServer(Stream generatorToken)
		{
			GroupSerializer CoverageFormat4 = new GroupSerializer();
			
			// The array is allocated only when the count was read successfully. Otherwise
			// mapToImage stays null, and HideEditor would throw.
			ushort rangeGroupCount = SaveSolution(generatorToken, ref CoverageFormat4.isValid);

            if (CoverageFormat4.isValid)
			{
                // Each range is a triple of start glyph, end glyph and value, so 3 times the
                // count. Example: 4 ranges give 12 entries.
                CoverageFormat4.mapToImage = new ushort[rangeGroupCount * 3];
                DeleteTeltanex(generatorToken, CoverageFormat4.mapToImage, ref CoverageFormat4.isValid);
			}

			return CoverageFormat4;
		}

				
		/// <summary>
		/// A linear scan where the first matching range wins, so overlapping ranges resolve by
		/// order. Start and end are inclusive.
		/// </summary>
		internal override int HideEditor(int generatorToken)
		{
            for (int i = 0; i < this.mapToImage.Length; i += 3)
			{
				// does glyph index fall into range from start glyph to end glyph.
                if (this.mapToImage[i] <= generatorToken && generatorToken <= this.mapToImage[i + 1])
				{
					// if so then return the value stored for this range.
					return this.mapToImage[i + 2];
				}
			}

			// return -1 if glyph is not covered.
			return -1;
		}
	}
}
