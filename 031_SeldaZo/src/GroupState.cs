/*
 * Holds a name, a node state and a blend mode; the copy constructor builds a new TreeNodeType from
 * the source's state.
 */
namespace SeldaZo
{
	internal class GroupState
	{
		internal string name;

		internal TreeNodeType state;

		internal MivaFen.Graphics.PdfBlendMode blendMode;

		internal GroupState()
		{
			this.blendMode = default(MivaFen.Graphics.PdfBlendMode);
		}

		internal GroupState(GroupState source)
		{
			this.state = new TreeNodeType(source.state);
			this.blendMode = source.blendMode;
		}
	}
}
