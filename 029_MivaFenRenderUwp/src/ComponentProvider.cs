namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Its three names match the first three of ActivityService and get the same values 0, 1 and 2,
    /// but the two enums do not convert implicitly.
    /// </summary>
    internal enum ComponentProvider
    {
        keywordsToken, idInitialized, pathAvailable
    }
}
