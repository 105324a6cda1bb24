/*
 * Plain state holder without methods: three 17-element arrays and one 256-element int array,
 * created with each instance.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ActivityCollection
    {
        internal int[] sessionCount = new int[17];
        internal short[] activePath = new short[17];
        internal short[] filterInitialized = new short[17];
        internal int[] parentQuery = new int[256];
    }
}
