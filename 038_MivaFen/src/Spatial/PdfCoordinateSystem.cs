using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Base class for coordinate systems.
	/// </summary>
	public abstract class PdfCoordinateSystem
	{
		/// <summary>
		/// Underlying coordinate system dictionary.
		/// </summary>
		protected PdfCosDictionary cosCoodinateSystem;

		/// <summary>
		/// Creates new instance of PdfCoordinateSystem class.
		/// </summary>
		public PdfCoordinateSystem()
		{
			cosCoodinateSystem = new PdfCosDictionary();
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return cosCoodinateSystem; }
		}

		/// <summary>
		/// Gets or sets EPSG which represent geographic coordinate system.
		/// </summary>
		public int EPSG
		{
			// Returns 0 when the entry is absent.
			get { return cosCoodinateSystem.OrderStub(FileCollection.DetachQueue(23798), 0); }
			// The integer is stored as a PDF number, which is a double.
			set { cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber((double)value); }
		}

		/// <summary>
		/// Gets or sets well known text.
		/// </summary>
		public string WellKnownText
		{
			get { return cosCoodinateSystem.AddDomain(FileCollection.DetachQueue(23809), null); }
			set { 
                // Assigning null clears the entry instead of writing an empty string.
                if (value != null)
                    cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
                else
                    cosCoodinateSystem[PdfNames.WKT] = null;
            }
		}

		/// <summary>
		/// Picks the concrete class from the Type name; returns null when Type is missing, is not a
		/// name, or matches neither known type.
		/// </summary>
		internal static PdfCoordinateSystem FromCosDictionary(PdfCosDictionary item)
		{
            PdfCoordinateSystem result = null;

            PdfCosName typeName = item[PdfNames.Type] as PdfCosName;
            if (typeName != null)
            {
                if (typeName.Value == FileCollection.DetachQueue(23818))
                {
                    result = new PdfGeographicCoordinateSystem(item);
                }
                else if (typeName.Value == FileCollection.DetachQueue(23833))
                {
                    result = new PdfProjectedCoordinateSystem(item);
                }
            }
            return result;
		}
	}
}
