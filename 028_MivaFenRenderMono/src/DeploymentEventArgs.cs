/*
 * Holds only named integer, double and float constants and an empty constructor, with no logic.
 */
namespace MivaFen.Render.Mono
{
    internal class DeploymentEventArgs
    {
        // Fields
        internal const int parentUserData = -1048576;
        /// <summary>
        /// Equals 1 &lt;&lt; 20, the exact negation of parentUserData.
        /// </summary>
        internal const int urlEnabled = 1048576;
        internal const double categoryHeader = 2.220446049250313E-16;
        internal const double propStoreHeader = 1.4142135623730951;
        internal const int childSyncObject = 0x20;
        internal const float pathMap = 3.1415927f;
        internal const int propStoreSet = 0x11;
        internal const int cancelToken = 0xf;
        internal const int generatorInstance = 0x100;
        internal const int keywordsPosition = 8;
        internal const int syncObjectSet = 0x100;
        internal const int fontHandle = 0xff;
        internal const int firstFont = 12;
        internal const int parentMessage = 0x1000;
        /// <summary>
        /// Equals parentMessage minus one, as fontHandle equals syncObjectSet minus one, so each
        /// pairs a power of two with its low-bit mask.
        /// </summary>
        internal const int idPosition = 0xfff;

        // Methods
        public DeploymentEventArgs()
        {
        }
    }
}
