namespace MivaFen.Actions
{
    /// <summary>
    /// Specifies the named action type.
    /// </summary>
    public enum PdfActionName
    {
        /// <summary>
        /// NextPage is 0, so an unset action name means NextPage.
        /// </summary>
        NextPage = 0,
        PrevPage,
        FirstPage,
        LastPage,
        Print
    }
}
