/*
 * Holds two floats and an int. Both constructors are private, so only code inside this class can
 * create instances.
 */
namespace MivaFen.Render.Mono
{
    internal class MenuLoader
    {
        internal float syncObjectHandle;
        internal float firstNode;
        internal int nodeInstance;

        private MenuLoader()
        { }

        /// <summary>
        /// The int defaults to 0 when omitted.
        /// </summary>
        private MenuLoader(float ANewI, float ANewJ, int ANewLastNode = 0)
        {
            syncObjectHandle = ANewI;
            firstNode = ANewJ;
            nodeInstance = ANewLastNode;
        }
    }
}
