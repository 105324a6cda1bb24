/*
 * Immutable pairing of a tag with an EditorType, set in the constructor and exposed read-only.
 */
namespace MivaFen.Win
{
	internal class AssistantLayout
	{
		private uint tag;
		private EditorType type;
		internal AssistantLayout(uint tag, EditorType type)
		{
			this.tag = tag;
			this.type = type;
		}
		internal uint SortTeltanex
		{
			get
			{
				return tag;
			}
		}
		internal EditorType CloneStore
		{
			get
			{
				return type;
			}
		}
	}
}
