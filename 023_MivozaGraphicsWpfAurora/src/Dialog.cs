/*
 * Groups five internal double fields and declares no behavior of its own.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
	class Dialog
	{
		internal double fontToken;
		internal double nextNode;
		internal double currentData;
		internal double parentId;
		internal double syncObjectCache;
	}
}
