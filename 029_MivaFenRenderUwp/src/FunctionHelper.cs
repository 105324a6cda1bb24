namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Four consecutive values numbered from 0.
    /// </summary>
    internal enum FunctionHelper
    {
        timer = 0,
        nextContainer = 1,
        valuesMap = 2,
        captionEnabled = 3
    }
}
