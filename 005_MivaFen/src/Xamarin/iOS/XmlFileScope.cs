/*
 * Exposes two shared BuilderResolver instances created when the type initializes: EditDevice
 * returns the one built with false, and BuildSymbol returns the one built with true.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class XmlFileScope : BuilderResolver
    {
        internal XmlFileScope(bool sessionCount) : base(sessionCount) { }

        private static XmlFileScope filterInitialized = new XmlFileScope(false);

        private static XmlFileScope parentQuery = new XmlFileScope(true);

        internal static XmlFileScope EditDevice
        {
            get { return filterInitialized; }
        }

        internal static XmlFileScope BuildSymbol
        {
            get { return parentQuery; }
        }


    }
}
