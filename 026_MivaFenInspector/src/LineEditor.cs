namespace MivaFen.Inspector
{
	/// <summary>
	/// A vertex of a shading mesh: its position (lineAvailable = x, managerInitialized = y) and its
	/// three colour components, which NetworkType reads in place and TemplateType interpolates along
	/// the triangle edges.
	/// </summary>
	internal class LineEditor
	{
		internal double lineAvailable;
		internal double managerInitialized;
		internal double activeMessage;
		internal double lastPropStore;
		internal double childVariable;
	}
}
