/*
 * Data holder with three 17-slot arrays (one int, two short), a 256-slot int array, and no
 * methods.
 */
namespace MivaFen.Mono
{
    internal class StubEditor
    {
        internal int[] activeUserData = new int[17];

        internal short[] generatorHandle = new short[17];

        internal short[] filterList = new short[17];

        internal int[] optionsToken = new int[256];
    }

}
