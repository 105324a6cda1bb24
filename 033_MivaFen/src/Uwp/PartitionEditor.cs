namespace MivaFen.Uwp
{
    /// <summary>
    /// Defines six names on values zero through four, where nodeMap and wrapperAvailable share
    /// four.
    /// </summary>
    enum PartitionEditor
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
        wrapperAvailable = 4,
    }
}
