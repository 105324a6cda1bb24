/*
 * Holds uint values read from the stream, as many as the caller's count, and looks one up by the
 * difference between two keys. PartitionService.FreeDrive builds it when the header's AttachDialog
 * is 1.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class PageToken : PartitionService
    {
        private uint[] parentKeywords;

        internal PageToken()
        {
        }

        internal static PageToken FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            PageToken format1 = new PageToken();

            format1.parentKeywords = new uint[handlerInstance];

            DisconnectWindow(keywordsSet, format1.parentKeywords, ref format1.isValid);

            return format1;
        }

        /// <summary>
        /// Example: keys 12 and 10 give entry 2. A difference below 0 or past the end of the array
        /// gives 0.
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
