/*
 * Named numeric codes kept as constants rather than an enum, so they can be used directly as short
 * values and as switch case labels. Numbering is sparse, with gaps and repeated values, so each
 * constant must be read as written.
 */
namespace MivaFen.Inspector
{
    internal static class ImageSiteAspectDesigner
    {
        /// <summary>
        /// This is the only int constant here. Its value of 4 equals QueryHeader, so one switch
        /// cannot list both as case labels.
        /// </summary>
        internal const int MaxFindDistance = 4;

        internal const short DoubleInflationBaseline = 1;
        internal const short FirstLevel = 2;
        internal const short Position = 3;
        internal const short QueryHeader = 4;
        internal const short BaselineOffsetFactor = 5;
        internal const short MaxSearchLength = 6;
        internal const short PartnerLanguage = 7;
        internal const short Scaling = 8;
        internal const short FirstPlace = 9;
        internal const short LastOffset = 10;
        /// <summary>
        /// Numbering jumps from 10 to 15; later gaps include 21, 27 to 30, 38, 42 and 43.
        /// </summary>
        internal const short ParseErrorReason = 15;
        internal const short ParseErrorCount = 16;
        internal const short ParseErrorMessage = 17;
        internal const short ParseErrorLevel = 18;
        /// <summary>
        /// ParseErrorCount1 is 19, distinct from ParseErrorCount's 16.
        /// </summary>
        internal const short ParseErrorCount1 = 19;
        internal const short FontQueryLength = 20;
        internal const short LogNameCount = 22;
        internal const short VertexPrefixCount = 23;
        internal const short DialogMessageCount = 24;
        internal const short DialogCaptionCount = 25;
        internal const short BlockingPopupSettings = 26;
        internal const short QueryTree = 31;

        internal const short BoundUpperLeft = 32;
        internal const short FirstLog = 33;
        internal const short OriginRectanglePosition = 34;
        internal const short QueryDirection = 35;
        internal const short FirstGenerator = 36;
        internal const short MaxSearchDistance = 37;
        internal const short NameReasonCount = 39;
        internal const short PartnerWord = 40;
        internal const short LowestDescender = 41;
        internal const short ParseErrorMessage1 = 44;
        internal const short ParseErrorLength = 46;
        internal const short LastParagraphLength = 49;

        /// <summary>
        /// Both are 0 and declared public, though the enclosing class still limits them to the
        /// assembly.
        /// </summary>
        public const short ImageStride = 0;
        public const short ImageOffset = 0;

        public const short QueryMessage = 65;
        public const short FirstNode = 66;

        public const short OrientationName = 127;
    }
}
