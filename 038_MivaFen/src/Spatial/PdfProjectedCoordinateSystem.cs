namespace MivaFen.Spatial
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System;
    
    /// <summary>
    /// Represents projected coordinate system.
    /// </summary>
	public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Creates and instance of PdfProjectedCoordinateSystem.
		/// </summary>
		public PdfProjectedCoordinateSystem()
		{
			this.cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
		}

		/// <summary>
		/// Adopts the given dictionary as is; Type is set only by the public constructor.
		/// </summary>
		internal PdfProjectedCoordinateSystem(PdfCosDictionary addressInstance)
		{
			this.cosCoodinateSystem = addressInstance;
		}
	}
}
