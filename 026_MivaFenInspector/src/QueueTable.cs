using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The output points of the stroker ToolboxFactory (PdfRasterizer's stroke path): the outline it
	/// builds around the path, emptied when the rasterizer is reset.
	/// </summary>
	internal class QueueTable
	{
		private List<ActionList> points = new List<ActionList>();

		internal void RebuildAddin()
		{
			points.Clear();
		}
	}
}
