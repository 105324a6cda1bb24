// ReSharper disable once CheckNamespace
namespace MivaFen.Render.Uwp
{
    internal class TextFileHelper
    {
        /// <summary>
        /// Version strings kept as constants; only childLock has a fourth component.
        /// </summary>
        private const string version = "15.3.1";
        internal const string childLock = "15.3.1.0";
        internal const string currentUrl = "15.3.1";
    }
}
