/*
 * Bit-flag constants. The values 1, 2, 4, 8 and 16 are single bits, categoryPosition combines 2, 4
 * and 8 into 14, and uriHeader and idID are multi-bit masks.
 */
namespace MivaFen.Mono
{
    class Template
    {
        internal const int generatorToken = 1;
        internal const int userDataSet = 2;
        internal const int activeKeywords = 4;
        internal const int reasonList = 8;
        internal const int categoryPosition = reasonList | activeKeywords | userDataSet;
        internal const int reasonCache = 16;
        internal const int uriHeader = 0xE0;
        internal const int idID = 0xFF00;
    }
}
