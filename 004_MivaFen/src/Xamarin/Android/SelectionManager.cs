/*
 * Empty ServerLoader subclass, the base of CommandToken and BuilderDictionary.
 */
namespace MivaFen.Xamarin.Android
{
    internal class SelectionManager: ServerLoader
    {
        public SelectionManager()
        {}
    }
}
