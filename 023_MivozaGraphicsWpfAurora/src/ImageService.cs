namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Version strings kept as constants for use within this assembly.
    /// </summary>
    internal class ImageService
    {
        internal const string AssemblyVersion = "14.1.0.0";
        private const string FileVersion = "14.1.0";
        internal const string ProductVersion = "14.1.0";
    }
}
