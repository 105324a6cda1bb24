/*
 * Keeps four doubles in a sequential, unpadded struct that the ContextToken and EmulatorType
 * constructors hand to ActionQueue, and can pack them into one 32-bit value, one byte each.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    class AssistantCollection
    {
        internal PathToken uriToken;

        internal AssistantCollection(double first, double second, double third, double fourth)
        {
            this.uriToken = new PathToken();
            this.uriToken.uriToken = first;
            this.uriToken.userDataEnabled = second;
            this.uriToken.childPath = third;
            this.uriToken.currentGenerator = fourth;
        }

        /// <summary>
        /// Each component is scaled by 255 and rounded by adding 0.5 before truncation, and the
        /// first component lands in the top byte. Example: (1, 0, 0.5, 1) gives 255, 0, 128, 255,
        /// which is 0xFF0080FF.
        /// </summary>
        internal uint IncreaseFunction()
        {
            return ((uint)((uriToken.uriToken * 255) + 0.5) << 24) +
                   ((uint)((uriToken.userDataEnabled * 255) + 0.5) << 16) +
                   ((uint)((uriToken.childPath * 255) + 0.5) << 8) +
                   (uint)((uriToken.currentGenerator * 255) + 0.5);
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        internal struct PathToken
        {
            internal double uriToken;
            internal double userDataEnabled;
            internal double childPath;
            internal double currentGenerator;
        }
    }
}
