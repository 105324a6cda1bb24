/*
 * Parses a list of AddinScope entries reached through uint offsets from the list start. Returns
 * null unless the leading type value is 1.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class NetworkHelper : OtfTable
	{
		AddinScope[] rangeCount;

		internal NetworkHelper()
		{
		}

		internal AddinScope[] LoadDatabase
		{
            get
            {
                return this.rangeCount;
            }
            set
            {
                this.rangeCount = value;
            }
        }


        /// <summary>
        /// The type is read with a local flag, so a failed read of it does not touch the returned
        /// object's isValid. Any type other than 1 returns null, which callers must handle.
        /// </summary>
        internal static NetworkHelper RemoveLine(Stream generatorToken)
		{
			long dataStart = generatorToken.Position;

			NetworkHelper CoverageFormat3Ranges = null;

			bool valid = true;

			ushort type = SaveSolution(generatorToken, ref valid);

			// make sure existing type form.
			if (type == 0x0001)
			{
				CoverageFormat3Ranges = new NetworkHelper();

                ushort rangeCountLength = SaveSolution(generatorToken, ref CoverageFormat3Ranges.isValid);
                uint[] rangeCountOffsets = new uint[rangeCountLength];

                DisposePage(generatorToken, rangeCountOffsets, ref CoverageFormat3Ranges.isValid);

				CoverageFormat3Ranges.rangeCount = new AddinScope[rangeCountLength];

                for (int i = 0; i < rangeCountLength; i++)
				{
					// Each offset is added to dataStart, so the entries may lie in any order in
					// the stream.
					long rangeCountOffset = generatorToken.Seek(dataStart + rangeCountOffsets[i],
						SeekOrigin.Begin);

                    CoverageFormat3Ranges.rangeCount[i] = AddinScope.RemoveLine(generatorToken);
                }
			}

			return CoverageFormat3Ranges;
		}
	}
}
