namespace MivaFen
{
    /// <summary>
    /// Specifies the relationship between a PdfFileAttachment annotation and the content it represents.
    /// </summary>
    public enum PdfFileAttachmentRelationship
    {
        /// <summary>
        /// Source is 0, so a default-initialized value means Source, not Unspecified.
        /// </summary>
        Source = 0,
        Data,
        Alternative,
        Supplement,
        Unspecified,
    }
}
