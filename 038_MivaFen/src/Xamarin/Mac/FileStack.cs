/*
 * Base for lookup steps: both methods return false, meaning nothing was applied, unless a subclass
 * overrides them.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class FileStack : PaneConverter
    {
        public FileStack()
        {
        }
        public virtual bool PrintDockingPane(PageCollection buffer)
        {
            return false;
        }
        public virtual bool ChangeNode(FunctionOptions context)
        {
            return false;
        }
    }
}
