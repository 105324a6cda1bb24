namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Internal enumeration with values 0 to 10.
    /// </summary>
    internal enum LineEditor
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
        firstVersion = 5,
        outputInstance = 6,
        variableInstance = 7,
        currentLine = 8,
        rootLog = 9,
        lastOutput = 10
    }
}
