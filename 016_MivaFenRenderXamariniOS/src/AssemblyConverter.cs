/*
 * Keeps a reusable chain of ConfigEventArgs nodes linked through parentData and headed by a
 * sentinel, with a cursor that ReduceDialog moves forward one node per call. InsertBookmark sends
 * the cursor back to the head so later calls overwrite old nodes instead of allocating new ones.
 * CloneClient drops the whole chain by making a fresh head.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class AssemblyConverter
{
    private ConfigEventArgs keywordsAvailable;

    private ConfigEventArgs lastUserData;

    internal AssemblyConverter()
    {
        CloneClient();
    }

    internal ConfigEventArgs ReduceDialog(int keywordsAvailable, int lastUserData, int namesCount, int handlerCollection)
    {
        // The node after the cursor is reused when there is one, with its two link fields cleared,
        // so a new node is allocated only when the chain is longer than ever before.
        ConfigEventArgs cache = this.lastUserData.parentData;
        if (cache == null)
        {
            cache = new ConfigEventArgs(keywordsAvailable, lastUserData, namesCount, handlerCollection);
            this.lastUserData.parentData = cache;
        }
        else
        {
            cache.keywordsAvailable = keywordsAvailable;
            cache.lastUserData = lastUserData;
            cache.namesCount = namesCount;
            cache.handlerCollection = handlerCollection;
            cache.propStoreHeader = null;
            cache.filterID = null;
        }
        this.lastUserData = this.lastUserData.parentData;
        return cache;
    }

    internal void InsertBookmark()
    {
        lastUserData = keywordsAvailable;
    }

    internal void CloneClient()
    {
        keywordsAvailable = (lastUserData = new ConfigEventArgs(32767, 32767, 0, 0));
    }
}
