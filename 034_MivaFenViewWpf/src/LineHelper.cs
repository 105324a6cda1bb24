/*
 * Holds version strings as constants in an otherwise empty, constructible class.
 */
namespace MivaFen.View.Wpf
{
    internal class LineHelper
    {
        private const string FileVersion = "14.1.0";
        internal const string AssemblyVersion = "14.1.0.0";
        internal const string InformationalVersion = "14.1.0";

        public LineHelper()
        {
        }
    }
}
