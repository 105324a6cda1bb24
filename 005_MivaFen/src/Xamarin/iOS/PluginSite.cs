/*
 * Holds inclusive minimum and maximum code point pairs for the CJK unified ideograph block and its
 * extensions, as int constants for range tests.
 */
using UIKit;

namespace MivaFen.Xamarin.iOS
{
    internal class PluginSite
	{
        /// <summary>
        /// Each Min/Max pair bounds one block inclusively, so a test reads Min &lt;= c &amp;&amp; c
        /// &lt;= Max. Pairs from Extension B on exceed 0xFFFF, so they can only match a full code
        /// point, never a single UTF-16 char.
        /// </summary>
        internal const int MinCJKUnifiedIdeograph = 0x4E00;
        internal const int MaxCJKUnifiedIdeograph = 0x9FFF;

        /// <summary>
        /// Extension A lies below the base block numerically even though it is declared after it.
        /// </summary>
        internal const int MinCJKUnifiedIdeographExtensionA = 0x3400;
        internal const int MaxCJKUnifiedIdeographExtensionA = 0x4DBF;

        internal const int MinCJKUnifiedIdeographExtensionB = 0x20000;
        internal const int MaxCJKUnifiedIdeographExtensionB = 0x2A6DF;

        internal const int MinCJKUnifiedIdeographExtensionC = 0x2A700;
        internal const int MaxCJKUnifiedIdeographExtensionC = 0x2B739;

        internal const int MinCJKUnifiedIdeographExtensionD = 0x2B740;
        internal const int MaxCJKUnifiedIdeographExtensionD = 0x2B81D;

        internal const int MinCJKUnifiedIdeographExtensionE = 0x2B820;
        internal const int MaxCJKUnifiedIdeographExtensionE = 0x2CEA1;

        internal const int MinCJKUnifiedIdeographExtensionF = 0x2CEB0;
        internal const int MaxCJKUnifiedIdeographExtensionF = 0x2EBE0;

        internal const int MinCJKUnifiedIdeographExtensionI = 0x2EBF0;
        internal const int MaxCJKUnifiedIdeographExtensionI = 0x2EE5D;

        internal const int MinCJKUnifiedIdeographExtensionG = 0x30000;
        internal const int MaxCJKUnifiedIdeographExtensionG = 0x3134A;

        internal const int MinCJKUnifiedIdeographExtensionH = 0x31350;
        internal const int MaxCJKUnifiedIdeographExtensionH = 0x323AF;
    }
}
