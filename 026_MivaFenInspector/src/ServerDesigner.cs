namespace MivaFen.Inspector
{
    /// <summary>
    /// The embedded files of a parsed file (DialogProvider.RemoveGroup): the catalog's embedded-files
    /// name tree as items, read as ProcessType reads it.
    /// </summary>
    public class ServerDesigner : ProcessType
    {
        internal ServerDesigner(AddinHelper lineAvailable)
            : base(lineAvailable)
        {
        }
    }
}
