/*
 * An EditorDictionary whose ClearDockingPane is always 0 and which can only be built through
 * ExtractTreeNode, since its constructor is private.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ConditionContext : EditorDictionary
	{
		internal override int ClearDockingPane
		{
			get
			{
				return 0;
			}
		}

		private ConditionContext(FileDesigner wrapperHeader) : base(wrapperHeader)
		{
		}
		
		internal static EditorDictionary ExtractTreeNode(FileDesigner wrapperHeader)
		{
			return new ConditionContext(wrapperHeader);
		}
	}
}
