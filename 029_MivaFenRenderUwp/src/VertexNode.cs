namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// A point with a kind and a link to the next reusable node.
	/// </summary>
	internal class VertexNode : VertexDistance
	{
		internal int kind;

		internal VertexNode next;

		internal VertexNode(double x, double y, int kind)
			: base(x, y)
		{
			this.kind = kind;
		}
	}
}
