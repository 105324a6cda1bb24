namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// LeftToRight is 0 and is the default direction.
    /// </summary>
    public enum PdfTextDirection
    {
        LeftToRight = 0,
        RightToLeft = 1,
    }
}
