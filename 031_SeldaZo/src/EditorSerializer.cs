/*
 * Holds five mutable internal double fields, each starting at 0.0, with no behavior.
 */
namespace SeldaZo
{
	internal class EditorSerializer
	{
		internal double activeName;
		internal double keywordsDisposed;
		internal double filterID;
		internal double cancelCollection;
		internal double handlerCollection;
	}
}
