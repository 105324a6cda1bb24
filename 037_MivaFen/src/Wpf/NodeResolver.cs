using MivaFen.Graphics;

namespace MivaFen.Wpf
{
		/// <summary>
		/// EmulationData has the same type as this class, so instances can be chained, and each one
		/// carries an optional OutlineManager result.
		/// </summary>
		class NodeResolver
	{
		internal NodeResolver()
		{
			this.EmulationData = null;
			this.Result = null;
		}
		/// <summary>
		/// Gets or sets a EmulationData
		/// </summary>
		internal NodeResolver EmulationData { get; set; }
		
		/// <summary>
		/// Gets or sets a Result
		/// </summary>
		internal OutlineManager Result { get; set; }
	}
}
