namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Internal enumeration with values 0 to 10.
    /// </summary>
    internal enum ResizeHandle
    {
        None = 0,
        timerID = 1,
        uriMap = 2,
        LeftCenter = 3,
        RightCenter = 4,
        TopCenter = 5,
        BottomCenter = 6,
        TopLeft = 7,
        TopRight = 8,
        BottomLeft = 9,
        BottomRight = 10
    }
}
