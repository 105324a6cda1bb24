/*
 * Holds seven bit-mask constants; RTL (0x70) equals MATCHED_PAIRED, NEUTRAL_SEQUENCE and STRONG_LR
 * combined.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class TeltanexDesigner
    {
        internal const int LEVEL_RUN               = 0x02;
        internal const int NSM_SEQUENCE            = 0x04;
        internal const int CONTINUATION_DELIMITER  = 0x08;
        internal const int MATCHED_PAIRED          = 0x10;
        internal const int NEUTRAL_SEQUENCE        = 0x20;
        internal const int STRONG_LR               = 0x40;
        internal const int RTL                     = 0x70;
    }
}
