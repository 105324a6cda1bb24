/*
 * Looks up a 16-bit code in the previousReason table, returning 0 instead of reading the table for
 * any code above fontHeader.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class AssemblyScope
    {
        internal uint handlerID;
        internal ushort[] wrapperHandle;
        internal ushort[] previousReason;
        internal uint fontHeader;

        public AssemblyScope()
        {
        }

        internal ushort ProcessVector(ushort code)
        {
            ushort val = 0;
            if (code <= fontHeader)
                val = previousReason[code];

            return val;
        }
    }
}
