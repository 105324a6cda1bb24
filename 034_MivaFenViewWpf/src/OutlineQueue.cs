namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Provides a set informations about the PdfDocumentView.
    /// </summary>
    internal class OutlineQueue
    {
        /// <summary>
        /// The assembly version carries a fourth component that the product version does not.
        /// </summary>
        private const string productVersion = "15.1.2";
        internal const string activeNode = "15.1.2.0";
        internal const string previousVersion = "15.1.2";
    }
}
