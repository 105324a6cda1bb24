namespace MivaFen.Win
{
    /// <summary>
    /// Holds a pair of short values.
    /// </summary>
    internal class ProcessScope
    {
        /// <summary>
        /// The two fields are only set by the constructor in the shown code.
        /// </summary>
        internal short activeMessage;

        internal short nextReason;

        internal ProcessScope(short first, short second)
        {
            this.activeMessage = first;
            this.nextReason = second;
        }
    }
}
