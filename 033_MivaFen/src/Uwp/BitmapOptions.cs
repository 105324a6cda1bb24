/*
 * Holds ushort values read from the stream and looks one up by the difference between two keys.
 * PartitionService.FreeDrive builds it when the header's AttachDialog is 3.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class BitmapOptions : PartitionService
    {
        private ushort[] parentKeywords;

        internal BitmapOptions()
        {
        }

        internal static BitmapOptions FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            BitmapOptions format3 = new BitmapOptions();

            // The caller's count sizes the array, and EditActivity fills all of it.
            format3.parentKeywords = new ushort[handlerInstance];

            EditActivity(keywordsSet, format3.parentKeywords, ref format3.isValid);

            return format3;
        }

        /// <summary>
        /// Example: keys 105 and 100 give entry 5. Keys 99 and 100 give -1, which falls outside the
        /// array, so the result is 0.
        /// </summary>
        internal override uint UnregisterCondition(ushort keywordsSet, ushort handlerInstance)
        {
            int i = keywordsSet - handlerInstance;

            if (i < 0 || i >= parentKeywords.Length)
            { return 0; }

            return parentKeywords[i];
        }
    }
}
