using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Repsesents the type of coordinate system defining how the two-dimensional points should be mapped to locations on the three- dimensional earth.
	/// </summary>
	public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
	{
		#region .ctor
		/// <summary>
		/// Creates new PdfProjectedCoordinateSystem instance.
		/// </summary>
		public PdfProjectedCoordinateSystem()
		{
			// The base class is expected to have created cosCoodinateSystem already; only the Type
			// is set here.
			this.cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
		}

		internal PdfProjectedCoordinateSystem(PdfCosDictionary dictionary)
		{
			// Wraps an existing dictionary as is and does not check its Type.
			this.cosCoodinateSystem = dictionary;
		}
		#endregion
	}
}
