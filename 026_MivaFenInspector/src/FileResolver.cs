/*
 * Subclass of MenuItemDictionary that only passes its name to the base.
 */
namespace MivaFen.Inspector
{
    public class FileResolver : MenuItemDictionary
    {
        public FileResolver(string name)
            : base(name)
        {

        }
    }
}
