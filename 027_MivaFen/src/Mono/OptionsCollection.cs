/*
 * Parses a uint unit size, an ActivatorStack and a ushort index list. It then maps a ushort to
 * that value's position in the list multiplied by the unit size.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class OptionsCollection : DiskSet
	{
        uint unitSize;
        ActivatorStack filterList;
        ushort[] indexList;

		internal OptionsCollection()
		{
		}

		internal static OptionsCollection RemoveLine(Stream generatorToken)
		{
			OptionsCollection CoverageFormat1 = new OptionsCollection();
            CoverageFormat1.unitSize = SaveDatabase(generatorToken, ref CoverageFormat1.isValid);
            CoverageFormat1.filterList = ActivatorStack.RemoveLine(generatorToken, 0);
            uint indexListLength = SaveDatabase(generatorToken, ref CoverageFormat1.isValid);
            long remainingBytes = generatorToken.Length - generatorToken.Position;
            // Each index entry takes two bytes. A length greater than the remaining bytes divided
            // by two invalidates the object and leaves the list empty.
            if (remainingBytes < 0 || indexListLength > remainingBytes / 2)
            {
                CoverageFormat1.isValid = false;
                indexListLength = 0;
            }
            CoverageFormat1.indexList = new ushort[indexListLength];
            DeleteTeltanex(generatorToken, CoverageFormat1.indexList, ref CoverageFormat1.isValid);
            return CoverageFormat1;
		}
		

		internal override uint AllocateDockingPane(ushort generatorToken, ushort userDataSet)
		{
            // Performs a linear search for the first match: position 3 with a unitSize of 8 gives
            // 24. A missing value returns 0, as does a match at position 0. The second argument is
            // unused.
            int glyphIndex = Array.IndexOf(this.indexList, generatorToken);
            return (uint)(glyphIndex != -1 ? glyphIndex * this.unitSize : 0);
		}
	}
}
