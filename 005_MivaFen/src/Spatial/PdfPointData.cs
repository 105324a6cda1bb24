using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Provides information associating the points in a sequence of points with the corresponding values of features defined by a corresponding measure dictionary on a dictionary that encloses them.
	/// </summary>
	public class PdfPointData
	{
		/// <summary>
		/// This is shared with whatever holds it, for example a viewport's PtData entry.
		/// </summary>
		private PdfCosDictionary cosDictionary;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPointData" /> class.
		/// </summary>
		public PdfPointData()
		{
			// A new instance is a Cloud subtype of the PtData type.
			cosDictionary = new PdfCosDictionaryContainer();
			cosDictionary[PdfNames.Type] = PdfNames.PtData;
			cosDictionary[PdfNames.Subtype] = PdfNames.Cloud;
		}

		internal PdfPointData(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return cosDictionary; }
		}

		/// <summary>
		/// Gets or sets the point types array.
		/// </summary>
		/// <value>
		/// The point types.
		/// </value>
		public PdfPointDataType[] PointTypes
		{
			get
			{
				PdfPointDataType[] pointTypes = null;

				// The result is null when Names is missing or is not an array.
				PdfCosArray temp = cosDictionary[PdfNames.Names] as PdfCosArray;

				if (temp != null)
				{
					pointTypes = new PdfPointDataType[temp.Length];

					// Names other than LAT, LON or ALT leave the default PdfPointDataType value in
					// that slot.
					for (int i = 0; i < pointTypes.Length; i++)
					{
						string pointType = temp.GetElementAsString(i);

						if (pointType == "LAT")
						{
							pointTypes[i] = PdfPointDataType.Latitude;
						}
						else if (pointType == "LON")
						{
							pointTypes[i] = PdfPointDataType.Longitude;
						}
						else if (pointType == "ALT")
						{
							pointTypes[i] = PdfPointDataType.Altitude;
						}
					}
				}

				return pointTypes;
			}
			set
			{
				// Enum values outside the three handled ones are dropped, so the stored array can
				// be shorter than the input.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				PdfCosArray userPointTypes = new PdfCosArray();

				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] == PdfPointDataType.Latitude)
					{
						userPointTypes.Add(PdfNames.LAT);
					}
					else if (value[i] == PdfPointDataType.Longitude)
					{
						userPointTypes.Add(PdfNames.LON);
					}
					else if (value[i] == PdfPointDataType.Altitude)
					{
						userPointTypes.Add(PdfNames.ALT);
					}
				}

				cosDictionary[PdfNames.Names] = userPointTypes;
			}
		}

		/// <summary>
		/// Gets or sets the array extended points.
		/// </summary>
		/// <value>
		/// The extended points.
		/// </value>
		public double[][] ExtendedPoints
		{
			get
			{
				double[][] extendedPoints = null;

				// The result is null without an XPTS array. A row that is not an array stays null.
				PdfCosArray cosExtendedPoints = cosDictionary[PdfNames.XPTS] as PdfCosArray;

				if (cosExtendedPoints != null)
				{
					extendedPoints = new double[cosExtendedPoints.Length][];

					for (int i = 0; i < cosExtendedPoints.Length; i++)
					{
						PdfCosArray extendedPoint = cosExtendedPoints[i] as PdfCosArray;

						if (extendedPoint != null)
						{
							extendedPoints[i] = extendedPoint.ToDoubleArray();
						}
					}
				}

				return extendedPoints;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				PdfCosArray cosExtendedPoints = new PdfCosArray();

				// The array is attached before it is filled. Null rows are skipped, so later rows
				// shift down one index each.
				cosDictionary[PdfNames.XPTS] = cosExtendedPoints;

				for (int i = 0; i < value.Length; i++)
				{
					double[] p = value[i];

					if (p != null)
					{
						cosExtendedPoints.Add(new PdfCosArray(p));
					}
				}
			}
		}
	}
}
