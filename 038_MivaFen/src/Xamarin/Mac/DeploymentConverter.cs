/*
 * Maps glyph IDs to classes through ranges of (first, last, class) triples read from a stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class DeploymentConverter : DomainToken
    {
        private ushort[] keywords;

        internal DeploymentConverter()
        {
            base.firstPropStore = 2;
        }

        internal static DeploymentConverter SplitPane(Stream previousFilter)
        {
            var result = new DeploymentConverter();

            // Reads the range count; the triples are read only while the result is still valid,
            // and otherwise keywords stays null.
            ushort count = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            if (result.isValid)
            {
                result.keywords = new ushort[count * 3];
                OtfTable.UpdateNetwork(previousFilter, result.keywords, ref result.isValid);
            }

            return result;
        }

        internal override int EditDomain(int previousFilter)
        {
            // Returns the class of the first range whose inclusive bounds contain the glyph, or
            // -1. Example: with the triple {10, 20, 3}, glyph 15 gives 3 and glyph 21 gives -1.
            for (int i = 0; i < keywords.Length; i += 3)
            {
                if (keywords[i] > previousFilter || previousFilter > keywords[i + 1])
                {
                    continue;
                }

                return keywords[i + 2];
            }

            return -1;
        }
    }
}
