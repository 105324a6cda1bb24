/*
 * Plain data holder of one integer and one byte array, with no behavior.
 */
namespace MivaFen.Wpf
{
    internal class EmulatorOptions
    {
        internal int rootUserData;
        internal byte[] nodeCount;
    }
}
