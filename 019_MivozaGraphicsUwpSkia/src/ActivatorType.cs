namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// The three constants hold version strings; only nextLine and manager are visible outside the
    /// class.
    /// </summary>
    internal class ActivatorType
    {
        private const string version = "15.4.0";
        internal const string nextLine = "15.4.0.0";
        internal const string manager = "15.4.0";
    }
}
