using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents a base coordinate system.
	/// </summary>
	public abstract class PdfCoordinateSystem
	{
		protected PdfCosDictionary cosCoodinateSystem;

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosCoodinateSystem;
			}
		}

		/// <summary>
		/// Gets or sets an identifier of the coordinate system as defined by the European Petroleum Survey Group (EPSG).
		/// </summary>
		public int EPSG
		{
			get
			{
				// Returns 0 when the entry is absent, so 0 means no EPSG code was set.
				return cosCoodinateSystem.SplitCommand(Win.ActivatorEditor.ConnectActivity(23145), 0);
			}
			set
			{
				cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets a well-known text (WKT) string describing to the coordinate system.
		/// </summary>
		public string WellKnownText
		{
			get
			{
				return cosCoodinateSystem.ClearEditor(Win.ActivatorEditor.ConnectActivity(23156), null);
			}
			set
			{
				// Assigning null removes the WKT entry instead of storing an empty string.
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
		/// Constructs new instance of PdfCoordinateSystem class.
		/// </summary>
		public PdfCoordinateSystem()
		{
			cosCoodinateSystem = new PdfCosDictionary();
		}

		/// <summary>
		/// Returns null when the dictionary has no Type name or the name matches neither known
		/// kind, so callers must handle null.
		/// </summary>
		internal static PdfCoordinateSystem FromCosDictionary(PdfCosDictionary cosDictionary)
		{
			PdfCoordinateSystem result = null;
			PdfCosName type = cosDictionary[PdfNames.Type] as PdfCosName;
			if (type != null)
			{
				if (type.Value == Win.ActivatorEditor.ConnectActivity(23165))
				{
					result = new PdfGeographicCoordinateSystem(cosDictionary);
				}
				else if (type.Value == Win.ActivatorEditor.ConnectActivity(23180))
				{
					result = new PdfProjectedCoordinateSystem(cosDictionary);
				}
			}
			return result;
		}
	}
}
