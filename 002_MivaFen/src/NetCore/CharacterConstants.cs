namespace MivaFen.NetCore
{
    /// <summary>
    /// Characters of PDF syntax used to build names and field names: "/" starts a name, "."
    /// joins the parts of a fully qualified field name.
    /// </summary>
    internal static class CharacterConstants
    {
        internal const char SOLIDUS = '/';
        internal const char FULL_STOP = '.';
    }
}
