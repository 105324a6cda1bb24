/*
 * Grid with the base class's behaviour and nothing added.
 */
namespace MivaFen.Xamarin.iOS {
    internal class ResourceScope : ImageContext {
        internal ResourceScope(int sessionCount, int activePath, byte filterInitialized) : base(sessionCount, activePath, filterInitialized) {
        }
    }
}
