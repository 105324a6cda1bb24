/*
 * Plain data holder: three numeric fields start at zero, two ushort arrays start null.
 */
namespace SeldaZo
{
    internal class DeploymentStack
    {
        internal short logPosition = 0;

        internal int managerInitialized = 0;

        internal int pathHeader = 0;

        internal ushort[] firstWindow = null;

        internal ushort[] lockMap = null;
    }
}
