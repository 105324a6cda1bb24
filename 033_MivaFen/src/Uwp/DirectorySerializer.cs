/*
 * Extends PaneLayout and rereads the values at offsets 8, 12 and 16 into its own same-named
 * fields, which hide the base ones, in reverse order: offset 8 lands in lastSession and 16 in
 * namesMap.
 */
namespace MivaFen.Uwp {
	internal class DirectorySerializer : PaneLayout {
	    internal long namesMap;
	    internal long parentLine;
	    internal long lastSession;
	    protected internal DirectorySerializer(int keywordsSet, byte[] handlerInstance, int wrapperCollection, int pathInitialized) : base(keywordsSet, handlerInstance, wrapperCollection, pathInitialized) {
	        lastSession = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 8);
	        parentLine = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 12);
	        namesMap = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 16);
	    }
	}
}
