/*
 * Public enum of twenty-nine implicit values, 0 to 28, hidden from IntelliSense by
 * EditorBrowsableState.Never. Inserting a member in the middle renumbers every later one.
 */
namespace MivaFen.Inspector
{
    [ System.ComponentModel.EditorBrowsable ( System.ComponentModel.EditorBrowsableState.Never ) ]
    public enum DialogTable
    {
        MaxFindDistance,
        DoubleInflationBaseline,
        FirstLevel,
        Position,
        QueryHeader,
        BaselineOffsetFactor,
        MaxSearchLength,
        PartnerLanguage,
        Scaling,
        FirstPlace,
        LastOffset,
        ParseErrorReason,
        ParseErrorCount,

        /// <summary>
        /// Numbering continues across the blank line, so BoundUpperLeft is 13.
        /// </summary>
        BoundUpperLeft,
        FirstLog,
        OriginRectanglePosition,
        QueryDirection,
        FirstGenerator,
        MaxSearchDistance,
        NameReasonCount,
        PartnerWord,
        ParseErrorMessage,
        ParseErrorLevel,
        FontQueryLength,
        LogNameCount,
        VertexPrefixCount,
        DialogMessageCount,
        DialogCaptionCount,
        /// <summary>
        /// BlockingPopupSettings, the last member, is 28.
        /// </summary>
        BlockingPopupSettings
    }
}
