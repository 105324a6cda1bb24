/*
 * Fills a pair of values from the font for the two ActivityHelper.optionsCollection entries, and
 * compares two such pairs for equality.
 */
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ServerCollection
    {
        internal void SplitClient(OtfFont font, int[] features, uint index)
        {
            uint i = 0U;
            while ((ulong)i < 2UL)
            {
                // index is passed by ref, so the second call continues from where the first left
                // it.
                LineList.EnableForm(font, ActivityHelper.optionsCollection[(int)i], features, ref index, out this.sessionCount[(int)i]);
                i += 1U;
            }
        }

        internal bool UncheckTemplate(ServerCollection other)
        {
            return this.sessionCount[0] == other.sessionCount[0] && this.sessionCount[1] == other.sessionCount[1];
        }

        internal uint[] sessionCount = new uint[2];
    }
}
