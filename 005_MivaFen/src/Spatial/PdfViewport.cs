using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a viewport that associates a measure dictionary with a rectangular area of the page. 
	/// </summary>
	public class PdfViewport
	{
		/// <summary>
		/// The cached wrappers mirror the BBox, Measure and PtData entries of this dictionary.
		/// </summary>
		private PdfCosDictionary cosDictionary;
		private PdfStandardRectangle bounds;
		private PdfMeasure measure;
		private PdfPointData pointData;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfViewport"/> class.
		/// </summary>
		public PdfViewport()
		{
			cosDictionary = new PdfCosDictionaryContainer();
			cosDictionary[PdfNames.Type] = PdfNames.Viewport;
			// A new viewport starts with an all-zero rectangle, so BBox is always present and
			// Bounds is never null.
			Bounds = new PdfStandardRectangle(0, 0, 0, 0);
		}

		internal PdfViewport(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;

			// A dictionary with no BBox array leaves Bounds null until it is set.
			PdfCosArray cosBounds = cosDictionary[PdfNames.BBox] as PdfCosArray;

			if (cosBounds != null)
			{
				bounds = new PdfStandardRectangle();
				bounds.CosArray = cosBounds;
			}

			PdfCosDictionary cosMeasure = cosDictionary[PdfNames.Measure] as PdfCosDictionary;

			if (cosMeasure != null)
			{
				// CreateMeasure chooses the measure class from the dictionary.
				measure = PdfMeasure.CreateMeasure(cosMeasure);
			}

			PdfCosDictionary cosPointData = cosDictionary[PdfNames.PtData] as PdfCosDictionary;

			if (cosPointData != null)
			{
				pointData = new PdfPointData(cosPointData);
			}
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return cosDictionary; }
		}

		/// <summary>
		/// Gets the rectangle of viewport in page coordinates.
		/// </summary>
		/// <value>
		/// The bounds.
		/// </value>
		public PdfStandardRectangle Bounds
		{
			get { return bounds; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				bounds = value;
				// The rectangle's own array is stored, so later edits to the rectangle reach BBox.
				cosDictionary[PdfNames.BBox] = value.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets the name of viewport.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name
		{
			get { return cosDictionary.GetElementAsString(PdfNames.Name); }
			set
			{
				// Null removes the Name entry.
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
		/// Gets or sets the measure of viewport.
		/// </summary>
		/// <value>
		/// The measure.
		/// </value>
		public PdfMeasure Measure
		{
			get { return measure; }
			set
			{
				measure = value;

				// Null removes the Measure entry. Otherwise the measure's dictionary is shared,
				// not copied.
				if (measure != null)
				{
					cosDictionary[PdfNames.Measure] = measure.CosDictionary;
				}
				else
				{
					cosDictionary[PdfNames.Measure] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the point data.
		/// </summary>
		/// <value>
		/// The point data.
		/// </value>
		public PdfPointData PointData
		{
			get { return pointData; }
			set
			{
				pointData = value;

				// Null removes the PtData entry. Otherwise the point data dictionary is shared.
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
	}
}
