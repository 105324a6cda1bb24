/*
 * A PackageStream over a QueueQueue that looks an index up in its DetachComponent table, casts the
 * entry to ClientDictionary and wraps it as a TeltanexAttribute.
 */
namespace MivaFen.Xamarin.Android
{
	internal class WindowStack : PackageStream
	{
        private QueueQueue currentHandler;
        internal WindowStack(QueueQueue versionCache)
        {
            // Sets the inherited optionsCount to 0 and activeTimer to false, unlike ClientSite's 1
            // and true.
            optionsCount = 0;
            currentHandler = versionCache;
            activeTimer = false;
        }
        internal override AspectInfo ChangePage(int versionCache)
        {
            return ChangePage((ClientDictionary)(object)currentHandler.ExtractConnection.DetachComponent[versionCache]);
        }
        /// <summary>
        /// Wraps an entry that is already in hand without going through the index lookup.
        /// </summary>
        internal AspectInfo ChangePage(ClientDictionary versionCache)
        {
            return new TeltanexAttribute(versionCache);
        }
	}
}
