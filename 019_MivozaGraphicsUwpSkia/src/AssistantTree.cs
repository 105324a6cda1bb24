/*
 * Declares three dotted numeric string constants in a class with no other members.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    using Windows.Foundation;

    internal class AssistantTree
    {

        private const string shortVersion = "15.3.3";
        internal const string idInitialized = "15.3.3.0";

        internal const string pathAvailable = "15.3.3";

    }
}
