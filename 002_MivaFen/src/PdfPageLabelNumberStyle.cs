namespace MivaFen
{
    /// <summary>
    /// Specifies the numbering style which is used to to label page numbers
    /// for display in the document reader application in running text and
    /// in the page thumbnails display.
    /// </summary>
    public enum PdfPageLabelNumberStyle
    {
        /// <summary>
        /// The default value 0 is UppercaseRoman; None (5) has to be set explicitly to get labels
        /// without numbers.
        /// </summary>
        UppercaseRoman = 0,
        LowercaseRoman,
        UppercaseLetter,
        LowercaseLetter,
        Arabic,
        None
    }
}
