namespace MivaFen.View.Win
{
    /// <summary>
    /// Utility class to load resources from view assembly.
    /// </summary>
    internal class EditorLoader
    {
        /// <summary>
        /// The prefix of the resource names in the assembly.
        /// </summary>
        internal const string assemblyName = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";

        /// <summary>
        /// Loading image.
        /// </summary>
        internal const string loadingImageResourceName = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.loading.gif";

    }
}
