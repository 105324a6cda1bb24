namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// A point with a kind and a link to the next reusable node.
	/// </summary>
	internal class AspectSite : VertexDistance
	{
		internal int currentData;

		internal AspectSite pathInstance;

		internal AspectSite(double x, double y, int kind)
			: base(x, y)
		{
			currentData = kind;
		}
	}
}
