namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Declaration order fixes underlying values zero to four, so reordering members changes stored
    /// numbers.
    /// </summary>
    internal enum StoreService
    {
        parentMessage,
        firstMessage,
        previousUrl,
        firstLine,
        namesList
    }
}
