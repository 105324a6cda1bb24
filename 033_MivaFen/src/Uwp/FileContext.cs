/*
 * Declares a ResourceQueue subclass that adds only a public parameterless constructor.
 */
namespace MivaFen.Uwp
{
    internal class FileContext : ResourceQueue
    {
        public FileContext()
        {
        }
    }
}
