namespace MivaFen.Inspector
{
    /// <summary>
    /// Returns an array of CffFontProgram objects.
    /// </summary>
    internal interface EmulatorSite
    {
        CffFontProgram[] ListConfig ();
    }
}
