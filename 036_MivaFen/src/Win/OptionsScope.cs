/*
 * Base class that adds only a public parameterless constructor on top of ConnectionResolver.
 */
namespace MivaFen.Win
{
    internal class OptionsScope : ConnectionResolver
    {
        public OptionsScope()
        {
        }
    }
}
