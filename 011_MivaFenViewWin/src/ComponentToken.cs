/*
 * Holds the component's version number as string constants, in short and four-part forms.
 */
namespace MivaFen.View.Win {
    internal class ComponentToken {
        private const string shortVersion = "15.2.2";
        internal const string nextUri = "15.2.2.0";
        internal const string nameInstance = "15.2.2";
    }
}
