/*
 * Holds four fixed-size, zero-initialized arrays: three of 17 elements and one of 256.
 */
namespace MivaFen.Mono
{
    internal class DeploymentLoader
    {
        internal int[] wrapper = new int[17];

        internal short[] pathEnabled = new short[17];

        internal short[] sessionSet = new short[17];

        internal int[] managerHeader = new int[256];
    }
}
