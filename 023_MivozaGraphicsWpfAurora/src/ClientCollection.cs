/*
 * Holds three dotted numeric string constants; only the two internal ones are visible to other
 * types.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ClientCollection
    {
        private const string activeCancel = "15.3.0";

        internal const string optionsHandle = "15.3.0.0";

        internal const string handlerToken = "15.3.0";
    }
}
