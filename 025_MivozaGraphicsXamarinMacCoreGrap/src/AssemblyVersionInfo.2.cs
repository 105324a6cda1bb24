namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    /// <summary>
    /// Version strings for this assembly, kept as constants so they can be used in attribute
    /// arguments.
    /// </summary>
    internal class AssemblyVersionInfo {
        
        private const string ProductVersion = "14.0.6";
        
        internal const string AssemblyVersion = "14.0.6.0";
        
        internal const string FileVersion = "14.0.6";
    }
}
