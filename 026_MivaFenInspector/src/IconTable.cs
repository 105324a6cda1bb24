/*
 * A MemorySite that hands out pooled options objects from a DatabaseInfo pool, each counting down
 * from resolver.ResolveImage.
 */
namespace MivaFen.Inspector
{
    internal class IconTable : MemorySite
    {
        private DatabaseInfo optionsPool;
        internal IconTable(PdfTileRenderer threadMenu, ResourceList resolver)
            : base(threadMenu, resolver)
        {
            this.optionsPool = new DatabaseInfo(resolver.ResolveImage);
        }

        internal override DialogOptions CloneMenuItem(RegistryTable type)
        {
            return this.optionsPool.SaveLine(type);
        }
    }
}
