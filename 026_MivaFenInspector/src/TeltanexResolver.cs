namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a document core contains properties of TELTANEX document.
    /// </summary>
    public class TeltanexResolver : TextFileTree
    {
        /// <summary>
        /// Creates new instance of the TELTANEX document core.
        /// </summary>
        public TeltanexResolver() { }

        /// <summary>
        /// Creates new instance of the TELTANEX document core.
        /// </summary>
        /// <param name="logID">The name (id) of the instance.</param>
        public TeltanexResolver(string logID) : base(logID) { }

        /// <summary>
        /// Sets this format's character codes after the base settings, so these two values replace
        /// whatever the base assigned.
        /// </summary>
        protected override void ClosePartition()
        {
            base.ClosePartition();
            outputList = (char)ConfigSetDomainLoader.ReplaceFile(1276559);
            firstPath = (char)ConfigSetDomainLoader.ReplaceFile(1276563);
        }

        /// <summary>
        /// This format adds no check character and always returns null.
        /// </summary>
        protected internal override char[] SortMemory()
        {
            return null;
        }

    }
}
