using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The dasher of PdfRasterizer's stroke path: the pen's dash pattern as (dash, gap) pairs and the
	/// distance into the pattern where the path starts. DirectoryAttribute runs it over a path.
	/// </summary>
	internal class ResourceOptions
	{
		private List<double[]> lineAvailable = new List<double[]>();
		private double managerInitialized;

		/// <summary>Adds one dash and the gap after it.</summary>
		internal void SelectProcess(double dash, double gap)
		{
			lineAvailable.Add(new double[] { dash, gap });
		}

		/// <summary>Sets where in the pattern the path starts (the dash phase).</summary>
		internal void DetachVector(double start)
		{
			managerInitialized = start;
		}
	}
}
