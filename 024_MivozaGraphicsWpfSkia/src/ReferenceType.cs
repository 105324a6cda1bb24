namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Version strings for this assembly, kept together so they stay in step.
    /// </summary>
    internal class ReferenceType
    {
        private const string ProductVersion = "14.1.0";
        internal const string AssemblyVersion = "14.1.0.0";
        internal const string FileVersion = "14.1.0";
    }
}
