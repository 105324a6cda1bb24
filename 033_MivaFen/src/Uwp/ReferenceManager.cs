/*
 * Reads a record whose body starts 8 bytes past the offset: the value at the offset goes into
 * pathInitialized and the value at offset + 4 into both wrapperCollection and sessionLength.
 */
namespace MivaFen.Uwp {
	internal class ReferenceManager : ActionLoader {
	    internal int sessionLength;
	    internal int wrapperCollection;
	    internal int pathInitialized;
	    protected internal ReferenceManager(int keywordsSet, byte[] handlerInstance, int wrapperCollection) : base(keywordsSet,handlerInstance, wrapperCollection, wrapperCollection + 8) {
	        pathInitialized = WindowScope.ClearConnection(handlerInstance, wrapperCollection);
	        this.wrapperCollection = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 4);
	        sessionLength = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 4);
	    }
	}
}
