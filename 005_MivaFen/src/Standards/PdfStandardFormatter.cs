namespace MivaFen.Standards
{
    /// <summary>
    ///     Base class to implement for formatter of specific conformance standards.
    /// </summary>
    public abstract class PdfStandardFormatter
    {
        #region Constructor(s)

        protected PdfStandardFormatter()
        {
        }

        #endregion

        /// <summary>
        /// The base implementation does nothing, so subclasses override only the hooks they need.
        /// </summary>
        internal virtual void SplitBookmark(PdfFixedDocument document, bool flag)
        {
        }

        /// <summary>
        /// This is called by the static Save helpers before writing. The default leaves the
        /// document unchanged.
        /// </summary>
        internal virtual void ReplaceFile(PdfFixedDocument document)
        {
        }
    }
}
