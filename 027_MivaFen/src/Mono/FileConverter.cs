/*
 * Exposes the entries of a ContextContext's EnableTemplate.ListTeltanex list as BitmapQueue pages,
 * chosen by index.
 */
namespace MivaFen.Mono
{
    class FileConverter : ConfigTree
    {
        private ContextContext rootPath;

        internal FileConverter(ContextContext rootPath)
        {
            this.lockHandle = 1;
            this.rootPath = rootPath;
            this.addressHeader = true;
        }

        internal override PageStack DisposeDomain(int rootPath)
        {
            // The int parameter is an index; it shadows the field name. Each call builds a new
            // BitmapQueue.
            return new BitmapQueue((ConditionDesigner)this.rootPath.EnableTemplate.ListTeltanex[rootPath]);
        }
    }
}
