/*
 * Exception type that TemplateStack.EnableDisk throws, passing only a message to its base.
 */
namespace MivaFen.Inspector
{
    public class PackageFactory : GroupConverter
    {
        public PackageFactory(string firstContainer)
            : base(firstContainer)
        {

        }
    }
}
