/*
 * Holds three 17-element arrays and one 256-element int array as plain fields.
 */
namespace MivaFen.Xamarin.iOS
{
    class IconResolver
    {
        internal int[] previousOutput = new int[17];
        internal short[] activeLock = new short[17];
        internal short[] lastNames = new short[17];
        internal int[] firstColor = new int[256];
    }
}
