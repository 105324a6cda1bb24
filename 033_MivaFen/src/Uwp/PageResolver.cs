/*
 * Reads eight single-byte values from the stream in a fixed order and exposes them through
 * read-only properties. Four of them are kept as signed bytes.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class PageResolver : OtfTable
    {
        private byte lastVariable;
        private byte namesMap;
        private sbyte parentLine;
        private sbyte lastSession;
        private byte handlerHandle;
        private sbyte parentName;
        private sbyte wrapperInstance;
        private byte sessionCount;

        internal PageResolver()
        {
            tag = 0x43424C43; // 'CBLC'
        }

        internal byte AttachEmulator { get { return lastVariable; } }

        internal byte RegisterComponent { get { return namesMap; } }

        internal sbyte ProcessNetwork { get { return parentLine; } }

        internal sbyte DisconnectDrive { get { return lastSession; } }

        internal byte AllocateActivity { get { return handlerHandle; } }

        internal sbyte RemoveControl { get { return parentName; } }

        internal sbyte ResolveBitmap { get { return wrapperInstance; } }

        internal byte SearchOptions { get { return sessionCount; } }

        internal static PageResolver FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            // This start position is used only to check that the declared length fits in the
            // stream.
            long post = keywordsSet.Position;

            PageResolver format6 = new PageResolver();

            // A length of zero, which ToolbarConverter passes, skips this check.
            if (handlerInstance > 0)
            { format6.IsValid = post + handlerInstance <= keywordsSet.Length; }

            format6.lastVariable = ExtractServer(keywordsSet, ref format6.isValid);
            format6.namesMap = ExtractServer(keywordsSet, ref format6.isValid);

            // Each signed field is the read byte reinterpreted as signed. In the default unchecked
            // context, 200 becomes -56 and 255 becomes -1.
            format6.parentLine = (sbyte)ExtractServer(keywordsSet, ref format6.isValid);
            format6.lastSession = (sbyte)ExtractServer(keywordsSet, ref format6.isValid);
            format6.handlerHandle = ExtractServer(keywordsSet, ref format6.isValid);
            format6.parentName = (sbyte)ExtractServer(keywordsSet, ref format6.isValid);
            format6.wrapperInstance = (sbyte)ExtractServer(keywordsSet, ref format6.isValid);

            format6.sessionCount = ExtractServer(keywordsSet, ref format6.isValid);

            return format6;
        }
    }
}
