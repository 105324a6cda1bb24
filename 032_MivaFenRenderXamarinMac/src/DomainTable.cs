/*
 * Gathers fixed integer, float and double values as compile-time constants in one internal class,
 * so code in the assembly can use them by name.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DomainTable
    {
        internal const int sOriginQuote = -1048576;
        internal const int sOriginEncode = 1048576;
        internal const double sOriginFree = 2.220446049250313e-16;
        internal const double sOriginParse = 1.4142135623730951;
        internal const int sOriginValidate = 32;
        internal const float sOriginAlias = 3.1415927f;
        internal const int sOriginAttach = 17;
        internal const int sOriginAccess = 15;
        internal const int sOriginMemory = 256;
        internal const int sOriginComment = 8;
        /// <summary>
        /// Equal to sOriginMemory; sOriginClear and sOriginRegister are each one less than
        /// sOriginDelete and sOriginWhereClause.
        /// </summary>
        internal const int sOriginDelete = 256;
        internal const int sOriginClear = 255;
        internal const int sOriginCreateObject = 12;
        internal const int sOriginWhereClause = 4096;
        internal const int sOriginRegister = 4095;
    }
}
