/*
 * Parses a record made of an optional AddinScope and a list of ConditionAttribute entries. Each is
 * found through a ushort offset counted from where the record starts in the stream, and both are
 * exposed through read/write properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class DeploymentEventArgs : OtfTable
	{
		AddinScope rangeCount;
        ConditionAttribute[] ranges;

        internal DeploymentEventArgs()
		{
		}

		internal AddinScope ShowSymbol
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


        internal ConditionAttribute[] DeployMenuItem
        {
            get
            {
                return this.ranges;
            }
            set
            {
                this.ranges = value;
            }
        }

			
		/// <summary>
		/// Reads the AddinScope offset and an entry count, then that many ushort offsets, before it
		/// seeks anywhere. Every offset is added to dataStart, so the stream must sit at the
		/// record's start. On return, the stream is wherever the last nested read left it.
		/// </summary>
		internal static DeploymentEventArgs RemoveLine(Stream generatorToken)
		{
			long dataStart = generatorToken.Position;

			DeploymentEventArgs CoverageFormat3 = new DeploymentEventArgs();

            ushort rangeCountOffset = SaveSolution(generatorToken, ref CoverageFormat3.isValid);
            ushort rangesLength = SaveSolution(generatorToken, ref CoverageFormat3.isValid);

            ushort[] ranges = new ushort[rangesLength];

            DeleteTeltanex(generatorToken, ranges, ref CoverageFormat3.isValid);

			// An offset of zero means there is no AddinScope, and rangeCount stays null.
			if (rangeCountOffset > 0)
			{
                generatorToken.Seek(dataStart + rangeCountOffset, SeekOrigin.Begin);
                CoverageFormat3.rangeCount = AddinScope.RemoveLine(generatorToken);
			}

            CoverageFormat3.ranges = new ConditionAttribute[rangesLength];

            for (int i = 0; i < rangesLength; i++)
			{
                long rangeOffset = generatorToken.Seek(dataStart + ranges[i], SeekOrigin.Begin);
                CoverageFormat3.ranges[i] = ConditionAttribute.RemoveLine(generatorToken);
			}

			return CoverageFormat3;
		}
	}
}
