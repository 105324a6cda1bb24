namespace MivaFen.Inspector
{
    /// <summary>
    /// ProjectList: names of embedded resources.
    /// </summary>
    internal class ProjectList
    {
        // Prefix of the embedded viewer resources.
        internal const string lineAvailable = "MivaFen.Inspector.MivaFen.Viewers2.WinForms.Resources.";
        // Loading animation resource.
        internal const string managerInitialized = "MivaFen.Inspector.MivaFen.Viewers2.WinForms.Resources." + "loading.gif";
    }
}
