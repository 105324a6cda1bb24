namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Plain holder of three long values and a long array; it has no behaviour of its own.
    /// </summary>
    internal class MenuSettings
    {
        internal long HideBookmark { get; set; }

        internal long AllocateSymbol { get; set; }

        internal long[] ExtractAssembly { get; set; }
    }
}
