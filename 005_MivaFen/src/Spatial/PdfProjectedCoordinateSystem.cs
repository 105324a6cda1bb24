using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a two-dimensional planar surface that lies within a geographic coordinate system.
	/// </summary>
	public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfProjectedCoordinateSystem"/> class.
		/// </summary>
		public PdfProjectedCoordinateSystem()
		{
			// The base class supplies the dictionary. The internal constructor replaces it with an
			// existing one and does not set Type.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
		}
		
		internal PdfProjectedCoordinateSystem(PdfCosDictionary cosDictionary)
		{
			this.cosCoodinateSystem = cosDictionary;
		}
	}
}
