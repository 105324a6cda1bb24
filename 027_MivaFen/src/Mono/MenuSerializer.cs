/*
 * Holds a list of uint values read directly from the stream and returns the one at the position
 * given by the first argument minus the second.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class MenuSerializer : DiskSet
	{
		uint[] listHandle;

		internal MenuSerializer()
		{
		}

		internal static MenuSerializer RemoveLine(Stream generatorToken, uint userDataSet)
		{
			MenuSerializer CoverageFormat2EndGlyph = new MenuSerializer();
            long remainingBytes = generatorToken.Length - generatorToken.Position;
            // Each entry is four bytes, so a count above the remaining bytes divided by four marks
            // the object invalid and reads nothing. For example, 40 bytes left allow at most 10
            // entries.
            if (remainingBytes < 0 || userDataSet > remainingBytes / 4)
            {
                CoverageFormat2EndGlyph.isValid = false;
                userDataSet = 0;
            }
            CoverageFormat2EndGlyph.listHandle = new uint[userDataSet];
            DisposePage(generatorToken, CoverageFormat2EndGlyph.listHandle, ref CoverageFormat2EndGlyph.isValid);
			return CoverageFormat2EndGlyph;
		}

		internal override uint AllocateDockingPane(ushort generatorToken, ushort userDataSet)
		{
            // A negative difference or one past the end returns 0.
            if (generatorToken - userDataSet < 0 || generatorToken - userDataSet >= this.listHandle.Length)
			{
				return 0;
			}

            return this.listHandle[generatorToken - userDataSet];
		}
	}
}
