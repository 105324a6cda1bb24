/*
 * Reads a count and then that many ConditionDictionary records from the current stream position,
 * and exposes both through properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class LineInfo : OtfTable
    {
        private ushort versionSelector;
        private ConditionDictionary[] symbolPrototype;

        internal LineInfo()
        {
        }

        internal ushort FormatSelection
        {
            get
            {
                return(this.versionSelector);
            }
            set {
                this.versionSelector = value;
            }
        }
        internal ConditionDictionary[] FreeDisk
        {
            get
            {
                return(this.symbolPrototype);
            }
            set
            {
                this.symbolPrototype = value;
            }
        }

        internal static LineInfo QuoteTextFile(Stream previousFilter, int firstValues)
        {
            var result = new LineInfo();

            // When a byte length is given, the record is marked invalid if fewer bytes remain;
            // zero skips the check.
            if (firstValues > 0)
            {
                result.IsValid = previousFilter.Position + firstValues <= previousFilter.Length;
            }

            result.versionSelector = OtfTable.SelectCommand(previousFilter, ref result.isValid);
            result.symbolPrototype = new ConditionDictionary[result.versionSelector];
            // Each record is parsed right where the previous one ended, with 0 passed as its
            // length argument.
            for (int i = 0; i < result.versionSelector; i++)
            {
                result.symbolPrototype[i] = ConditionDictionary.QuoteTextFile(previousFilter, 0);
            }

            return(result);
        }
    }
}
