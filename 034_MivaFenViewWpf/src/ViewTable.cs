namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Internal enumeration with values 0 to 3.
    /// </summary>
    internal enum ViewTable
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3
    }
}
