namespace MivaFen.Inspector
{
	/// <summary>
	/// The stroker of PdfRasterizer's stroke path: the pen's line join, line cap, miter limit and
	/// width, over the source points (PointNodePool) and the outline points it builds (QueueTable).
	/// DirectoryAttribute runs it over a path.
	/// </summary>
	internal class ToolboxFactory
	{
		private PointNodePool lineAvailable;
		private QueueTable managerInitialized;

		internal ToolboxFactory(PointNodePool lineAvailable, QueueTable managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
		}

		/// <summary>Line join.</summary>
		internal DomainCollection ChangeDomain { get; set; }

		/// <summary>Line cap.</summary>
		internal FunctionSettings QuoteComponent { get; set; }

		/// <summary>Miter limit.</summary>
		internal float ResolveNetwork { get; set; }

		/// <summary>Line width.</summary>
		internal float DetachRegistry { get; set; }

		/// <summary>
		/// Empties the source points and the outline before the next path.
		/// </summary>
		internal void ClearResource()
		{
			lineAvailable.Reset();
			managerInitialized.RebuildAddin();
		}
	}
}
