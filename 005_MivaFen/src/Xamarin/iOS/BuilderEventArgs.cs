/*
 * Declares an int enumeration whose members have explicit, non-contiguous values, some written in
 * hexadecimal.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum BuilderEventArgs : int
    {
        activeValues = 9,
        urlDisposed = 12,
        /// <summary>
        /// 0x00001000 is 4096 and variable's 0x00001001 is 4097, so the two differ only in the
        /// lowest bit.
        /// </summary>
        keywordsMap = 0x00001000,
        versionSet = 0x00000100,
        valuesLength = 0x00000101,
        nextData = 0x00000102,
        variable = 0x00001001
    }
}
