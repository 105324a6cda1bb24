namespace MivaFen.Uwp
{
    internal class ConfigContext
    {
        internal const int CjkUnifiedStart = 0x4E00;
        internal const int CjkUnifiedEnd = 0x9FFF;
        internal const int CjkExtAStart = 0x3400;
        internal const int CjkExtAEnd = 0x4DBF;
        /// <summary>
        /// Every bound from extension B on is above 0xFFFF, so in a UTF-16 string such a character
        /// spans a surrogate pair and can only be compared as a combined code point, never as a
        /// single char.
        /// </summary>
        internal const int CjkExtBStart = 0x20000;
        internal const int CjkExtBEnd = 0x2A6DF;
        internal const int CjkExtCStart = 0x2A700;
        internal const int CjkExtCEnd = 0x2B739;
        internal const int CjkExtDStart = 0x2B740;
        internal const int CjkExtDEnd = 0x2B81D;
        internal const int CjkExtEStart = 0x2B820;
        internal const int CjkExtEEnd = 0x2CEA1;
        internal const int CjkExtFStart = 0x2CEB0;
        internal const int CjkExtFEnd = 0x2EBE0;
        internal const int CjkExtIStart = 0x2EBF0;
        internal const int CjkExtIEnd = 0x2EE5D;
        internal const int CjkExtGStart = 0x30000;
        internal const int CjkExtGEnd = 0x3134A;
        internal const int CjkExtHStart = 0x31350;
        internal const int CjkExtHEnd = 0x323AF;
    }
}
