namespace MivaFen.View.Win
{
    /// <summary>
    /// Holds a MenuInvoker that UncheckTeltanex reads and writes without any check.
    /// </summary>
    internal class ServerQueue : QueueEventArgs
    {
#region Internal

        protected MenuInvoker generatorLength;

        internal ServerQueue(PdfDocumentView view) : base(view)
        {
        }

        internal MenuInvoker UncheckTeltanex { get { return generatorLength; } set { generatorLength = value; } }

#endregion
    }
}
