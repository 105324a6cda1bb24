namespace MivaFen.Inspector
{
    /// <summary>
    /// Returns an array of WindowLoader objects.
    /// </summary>
    internal interface EmulatorSite
    {
        WindowLoader[] ListConfig ();
    }
}
