/*
 * Holds four integer constants; the last, 7, is the bitwise OR of the other three.
 */
namespace MivaFen.Wpf
{
    internal class EmulatorTable
    {
        internal const int ProceduregrpLastLock = 1;
        internal const int ProceduralStyleCache = 2;
        internal const int ProceduralMode = 4;
        internal const int ProceduregrpLockOnFile = 7;
    }
}
