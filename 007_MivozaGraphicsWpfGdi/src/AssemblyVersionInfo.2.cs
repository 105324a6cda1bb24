namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// These are constants, so their values are compiled into any code that references them.
    /// </summary>
    internal class AssemblyVersionInfo
    {
        private const string ProductVersion = "13.0.1";
        internal const string AssemblyVersion = "13.0.1.0";
        internal const string InformationalVersion = "13.0.1";
    }
}
