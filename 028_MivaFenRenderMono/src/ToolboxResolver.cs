/*
 * Base for resolvers whose virtual hooks all do nothing by default, for subclasses to override.
 */
namespace MivaFen.Render.Mono
{
    internal class ToolboxResolver
    {
        public ToolboxResolver()
        {
        }

        internal virtual void BuildDomain(double x, double y, int count)
        {
        }

        internal virtual void SearchComponent(int count)
        {
        }

        /// <summary>
        /// The default returns 0 and leaves x and y unchanged.
        /// </summary>
        internal virtual int InsertPartition(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void SelectStub()
        {
        }
    }
}
