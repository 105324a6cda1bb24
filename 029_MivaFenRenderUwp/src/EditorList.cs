/*
 * Holds version strings as constants; AssemblyVersion and MainVersion are visible assembly-wide,
 * and ExtraVersion only inside this class.
 */
using XPdf = MivaFen;

namespace MivaFen.Render.Uwp
{
    internal class EditorList
    {
        private const string ExtraVersion = "15.4.0";
        internal const string AssemblyVersion = "15.4.0.0";
        internal const string MainVersion = "15.4.0";
    }
}
