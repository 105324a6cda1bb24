using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Abstract base class for EPSG based coordinate systems.
	/// </summary>
	public abstract class PdfCoordinateSystem
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfCoordinateSystem()
		{
			cosCoodinateSystem = new PdfCosDictionary();
		}

		/// <summary>
		/// Gets dictionary object.
		/// </summary>
		internal PdfCosDictionary ConnectTemplate
		{
			get
			{
				return cosCoodinateSystem;
			}
		}


		/// <summary>
		/// Gets or sets the spatial reference in the form of an integer value representing an EPSG code.
		/// </summary>
		public int EPSG
		{
			get
			{
				// Returns 0 when the dictionary has no EPSG entry.
				return cosCoodinateSystem.AddQueue(MemoryInfo.BatchBuildMethod(23145), 0);
			}
			set
			{
				cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber(value);
			}
		}


		/// <summary>
		/// Gets or sets the well-known text that describes the coordinate system.
		/// </summary>
		public string WellKnownText
		{
			get
			{
				return cosCoodinateSystem.DetachIcon(MemoryInfo.BatchBuildMethod(23156), null);
			}
			set
			{
				// A null value is stored as a null entry rather than an empty string.
				if (value != null)
				{
					cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
				}
				else
				{
					cosCoodinateSystem[PdfNames.WKT] = null;
				}
			}
		}


		/// <summary>
		/// Chooses the subclass from the dictionary's Type name. It returns null when Type is
		/// missing, is not a name, or matches neither known value, so callers must handle null.
		/// </summary>
		internal static PdfCoordinateSystem Create(PdfCosDictionary cosDictionary)
		{
			PdfCoordinateSystem cs = null;

			PdfCosName type = cosDictionary[PdfNames.Type] as PdfCosName;
			if (type != null)
			{
				if (type.Value == MemoryInfo.BatchBuildMethod(23165))
				{
					cs = new PdfGeographicCoordinateSystem(cosDictionary);
				}
				else if (type.Value == MemoryInfo.BatchBuildMethod(23180))
				{
					cs = new PdfProjectedCoordinateSystem(cosDictionary);
				}
			}

			return cs;
		}

		/// <summary>
		/// Derived classes may replace this dictionary to wrap an existing one, and ConnectTemplate
		/// hands out this same instance.
		/// </summary>
		protected PdfCosDictionary cosCoodinateSystem;
	}
}
