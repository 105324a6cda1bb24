/*
 * Holds two unsigned integers, two signed integers and a byte array as plain fields.
 */
namespace MivaFen.Mono
{
    internal class StreamSerializer
    {
        internal uint activeNode;
        internal uint sessionEnabled;

        internal int syncObjectID;
        internal int currentWrapper;
        internal byte[] firstTimer;

        /// <summary>
        /// The values 1, 2 and 4 are separate bits, so they can be combined with OR.
        /// </summary>
        internal const int lockInstance = 1;
        internal const int firstWrapper = 2;
        internal const int containerAvailable = 4;
    }
}
