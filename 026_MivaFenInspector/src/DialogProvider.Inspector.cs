namespace MivaFen.Inspector
{
    public partial class DialogProvider
    {
        /// <summary>
        /// The object with the given number (the core library's file reads it so: through the
        /// cross-reference entry, loading it on first use and keeping it there); null when the
        /// number has no entry.
        /// </summary>
        internal OptionsConverter HidePartition(uint objectNumber, bool loadStreamContent)
        {
            return activeMessage.AddStub(new NodeTable((int)objectNumber, 0), activeMessage.SelectIcon, loadStreamContent, "");
        }
    }
}
