using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents an optional rectangular region on the page associated with geospatial information or individual features.
	/// </summary>
	public class PdfViewport
	{
		#region private fields
		private PdfCosDictionary cosDictionary;
		/// <summary>
		/// These fields mirror entries in cosDictionary; each setter updates both, so the field and
		/// the dictionary stay in step.
		/// </summary>
		private PdfStandardRectangle bounds;
		private PdfMeasure measure;
		private PdfPointData pointData;
		#endregion

		#region .ctor
		/// <summary>
		/// Creates new PdfViewport instance.
		/// </summary>
		public PdfViewport()
		{
			this.cosDictionary = new PdfCosDictionaryContainer();
			this.cosDictionary[PdfNames.Type] = PdfNames.Viewport;
			// Assigning through the property writes an empty BBox, so a new viewport always has
			// one.
			this.Bounds = new PdfStandardRectangle(0, 0, 0, 0);
		}

		internal PdfViewport(PdfCosDictionary dictionary)
		{
			this.cosDictionary = dictionary;

			// A missing or non-array BBox leaves bounds null, so Bounds can return null for parsed
			// viewports even though the setter rejects null.
			PdfCosArray bounds = this.cosDictionary[PdfNames.BBox] as PdfCosArray;

			if (bounds != null)
			{
				this.bounds = new PdfStandardRectangle();
				this.bounds.UnregisterClient = bounds;
			}

			PdfCosDictionary cosMeasure = this.cosDictionary[PdfNames.Measure] as PdfCosDictionary;

			if (cosMeasure != null)
			{
				// Picks the measure subclass from the dictionary found here.
				this.measure = PdfMeasure.RemoveProject(cosMeasure);
			}

			PdfCosDictionary cosPointData = this.cosDictionary[PdfNames.PtData] as PdfCosDictionary;

			if (cosPointData != null)
			{
				this.pointData = new PdfPointData(cosPointData);
			}
		}
		#endregion

		#region internal properties
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosDictionary;
			}
		}
		#endregion

		#region instance properties
		/// <summary>
		/// Represents the rectangular region of the page, expressed in default user space units,
		/// which defines the geospatial bounds of extent of the viewport.
		/// </summary>
		public PdfStandardRectangle Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Bounds");
				}

				bounds = value;
				cosDictionary[PdfNames.BBox] = bounds.UnregisterClient;
			}
		}

		/// <summary>
		/// Represents the name of the viewport, which should be unique among the names for all viewports on a page.
		/// </summary>
		public string Name
		{
			get
			{
				return cosDictionary.JoinForm("/Name", null);
			}
			set
			{
				// Null removes the Name entry instead of writing an empty string.
				if (value != null)
				{
					cosDictionary[PdfNames.Name] = new PdfCosString(value);
				}
				else
				{
					cosDictionary[PdfNames.Name] = null;
				}
			}
		}

		/// <summary>
		/// Represents the measure dictionary whose contents define a mapping between real-world and user space units.
		/// </summary>
		public PdfMeasure Measure
		{
			get
			{
				return measure;
			}
			set
			{
				// The wrapper is kept so that later reads return the same instance; the dictionary
				// gets the measure's own COS object.
				measure = value;
				if (measure != null)
				{
					cosDictionary[PdfNames.Measure] = measure.Allocate;
				}
				else
				{
					cosDictionary[PdfNames.Measure] = null;
				}
			}
		}

		/// <summary>
		/// Represents the optional point data dictionary for a geospatial point feature. 
		/// Contains values associated with individual points.
		/// </summary>
		public PdfPointData PointData
		{
			get
			{
				return pointData;
			}
			set
			{
				pointData = value;
				if (pointData != null)
				{
					cosDictionary[PdfNames.PtData] = pointData.CosDictionary;
				}
				else
				{
					cosDictionary[PdfNames.PtData] = null;
				}
			}
		}
		#endregion
	}
}
