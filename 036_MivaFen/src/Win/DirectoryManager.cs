/*
 * Base for handlers that carry a fixed text, which is set once at construction and returned
 * unchanged by ToString.
 */
namespace MivaFen.Win
{
    internal class DirectoryManager : ConnectionResolver
    {
        protected string modeCoordinates;

        internal DirectoryManager(string modeCoordinates)
        {
            this.modeCoordinates = modeCoordinates;
        }

        public override string ToString()
        {
            return modeCoordinates;
        }
    }
}
