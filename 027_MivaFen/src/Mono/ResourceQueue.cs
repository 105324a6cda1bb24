// ReSharper disable once CheckNamespace
using SRH = MivaFen.Mono.ResourceQueue;

namespace MivaFen.Mono
{
    internal class ResourceQueue
    { 
        /// <summary>
        /// These are decimal code point bounds, and each pair has start below end. No two ranges
        /// overlap, and gaps sit between them, for example between 177977 and 177984. Extension A
        /// is declared after the base block even though its values are lower. From Extension B
        /// onward the values exceed 65535, so a single C# char cannot hold them, and a range test
        /// must use a full int code point rather than a UTF-16 unit.
        /// </summary>
        internal const int CjkUnifiedIdeographsStart = 19968;
        internal const int CjkUnifiedIdeographsEnd = 40959;
        internal const int CjkExtensionAStart = 13312;
        internal const int CjkExtensionAEnd = 19903;
        internal const int CjkExtensionBStart = 131072;
        internal const int CjkExtensionBEnd = 173791;
        internal const int CjkExtensionCStart = 173824;
        internal const int CjkExtensionCEnd = 177977;
        internal const int CjkExtensionDStart = 177984;
        internal const int CjkExtensionDEnd = 178205;
        internal const int CjkExtensionEStart = 178208;
        internal const int CjkExtensionEEnd = 183969;
        internal const int CjkExtensionFStart = 183984;
        internal const int CjkExtensionFEnd = 191456;
        internal const int CjkExtensionIStart = 191472;
        internal const int CjkExtensionIEnd = 192093;
        internal const int CjkExtensionGStart = 196608;
        internal const int CjkExtensionGEnd = 201546;
        internal const int CjkExtensionHStart = 201552;
        internal const int CjkExtensionHEnd = 205743;
    }
}
