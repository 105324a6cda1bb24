/*
 * Holds one class-based rule read from a stream: the classes expected after the first glyph, and
 * the (sequence index, lookup index) pairs to apply when they match. QuoteTextFile reads a count
 * and a pair count, then both arrays in that order.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class Aspect : OtfTable
    {
        private ushort nextTimer;
        private int[] nodeID;
        private int[] addressMap;

        public Aspect()
        {

        }

        internal int[] PublishActivator {
            get
            {
                return(this.nodeID);
            }
        }
        internal int[] FormatProcess
        {
            get
            {
                return(this.addressMap);
            }
        }
        internal static Aspect QuoteTextFile(Stream previousFilter)
        {
            var result = new Aspect();
            result.nextTimer = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            ushort matchCount = OtfTable.SelectCommand(previousFilter, ref result.isValid);

            // A zero count marks the rule invalid, because the count includes the first glyph,
            // which is never stored here.
            if (result.nextTimer == 0)
            {
                result.isValid = false;
            }

            // Stores count minus one classes; example: a count of 3 gives two classes, for the two
            // glyphs after the first.
            result.nodeID = new int[result.nextTimer > 0 ? result.nextTimer - 1 : 0];
            OtfTable.UpdateNetwork(previousFilter, result.nodeID, ref result.isValid);

            result.addressMap = new int[matchCount * 2];
            OtfTable.UpdateNetwork(previousFilter, result.addressMap, ref result.isValid);

            return result;
        }
    }
}
