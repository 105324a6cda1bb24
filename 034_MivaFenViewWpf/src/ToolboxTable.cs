namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Internal enumeration with values 0 to 2.
    /// </summary>
    internal enum ToolboxTable
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2
    }
}
