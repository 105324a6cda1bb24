/*
 * Maps a ushort code through the variableHandle table, returning 0 for any code above
 * categoryAvailable.
 */
namespace SeldaZo
{
    internal class AssemblyInvoker
    {
        internal uint nextPath;
        internal ushort[] userDataHeader;
        internal ushort[] variableHandle;
        internal uint categoryAvailable;
        public AssemblyInvoker()
        {
        }

        internal ushort ExitTeltanex(ushort code)
        {
            ushort result = 0;
            // The bound is inclusive, so variableHandle must hold categoryAvailable + 1 entries.
            if (code <= categoryAvailable)
            {
                result = variableHandle[code];
            }

            return result;
        }
    }
}
