namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Five plain numeric fields with no behavior of their own.
    /// </summary>
    internal class PathStream
    {
        internal double optionsList;
        internal double dataSet;
        internal double childOptions;
        internal double wrapperEnabled;
        internal double pathAvailable;

    }
}
