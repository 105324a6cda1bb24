/*
 * A base byte-array transform whose default result is null, so only overrides produce output.
 */
namespace MivaFen.Mono
{
    internal class SelectionSet
    {
        public SelectionSet()
        {

        }

        internal virtual byte[] GenerateFunction(byte[] data)
        {
            return null;
        }
    }
}
