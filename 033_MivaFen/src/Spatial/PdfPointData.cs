using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents the optional point data dictionary for a geospatial point feature. Contains values associated with individual points.
	/// </summary>
	public class PdfPointData
	{
		#region private fields
		/// <summary>
		/// Holds the wrapped point data dictionary; every property reads and writes it directly, so
		/// changes show up in the document at once.
		/// </summary>
		private PdfCosDictionary cosDictionary = null;
		#endregion

		#region .ctor
		/// <summary>
		/// Creates new PdfPointData instance.
		/// </summary>
		public PdfPointData()
		{
			// A new dictionary gets Type PtData and Subtype Cloud; the internal constructor keeps
			// whatever keys the given dictionary already has.
			this.cosDictionary = new PdfCosDictionaryContainer();
			this.cosDictionary[PdfNames.Type] = PdfNames.PtData;
			this.cosDictionary[PdfNames.Subtype] = PdfNames.Cloud;
		}

		internal PdfPointData(PdfCosDictionary dictionary)
		{
			this.cosDictionary = dictionary;
		}
		#endregion

		#region internal fields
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
		/// Array of point type tags associated with the point features.
		/// </summary>
		public PdfPointDataType[] PointTypes
		{
			get
			{
				// Stays null when the Names entry is missing or is not an array, so callers have
				// to tell "absent" apart from an empty array.
				PdfPointDataType[] types = null;

				PdfCosArray cosTypesArray = cosDictionary[PdfNames.Names] as PdfCosArray;

				if (cosTypesArray != null)
				{
					types = new PdfPointDataType[cosTypesArray.Length];

					for (int i = 0; i < types.Length; i++)
					{
						string sType = cosTypesArray.GetElementAsString(i);

						// Tags other than LAT, LON and ALT keep the enum default, so the result
						// always has the same length as the stored array.
						if (sType == "/LAT")
						{
							types[i] = PdfPointDataType.Latitude;
						}
						else if (sType == "/LON")
						{
							types[i] = PdfPointDataType.Longitude;
						}
						else if (sType == "/ALT")
						{
							types[i] = PdfPointDataType.Altitude;
						}
					}
				}


				return types;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("PointTypes");
				}

				PdfCosArray cosTypesArray = new PdfCosArray();

				// Values outside the three known types are dropped, so the stored array can come
				// out shorter than the input.
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] == PdfPointDataType.Latitude)
					{
						cosTypesArray.Add(PdfNames.LAT);
					}
					else if (value[i] == PdfPointDataType.Longitude)
					{
						cosTypesArray.Add(PdfNames.LON);
					}
					else if (value[i] == PdfPointDataType.Altitude)
					{
						cosTypesArray.Add(PdfNames.ALT);
					}
				}

				cosDictionary[PdfNames.Names] = cosTypesArray;
			}
		}

		/// <summary>
		/// Array specifying extended point values associated with each vertex of the feature.
		/// Each element of the array is itself an array whose length is equal to the number of ponit types.
		/// </summary>
		public double[][] ExtendedPoints
		{
			get
			{
				double[][] points = null;

				PdfCosArray cosPointsArray = cosDictionary[PdfNames.XPTS] as PdfCosArray;

				if (cosPointsArray != null)
				{
					// A non-array element leaves a null slot at its index, which keeps indices
					// matching the stored vertices.
					points = new double[cosPointsArray.Length][];

					for (int i = 0; i < cosPointsArray.Length; i++)
					{
						PdfCosArray cosPointArray = cosPointsArray[i] as PdfCosArray;

						if (cosPointArray != null)
						{
							points[i] = cosPointArray.DisableDeployment();
						}
					}
				}

				return points;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ExtendedPoints");
				}

				PdfCosArray cosPointsArray = new PdfCosArray();
				// The new array is attached before it is filled, so the XPTS entry is replaced
				// even when the input is empty.
				cosDictionary[PdfNames.XPTS] = cosPointsArray;

				for (int i = 0; i < value.Length; i++)
				{
					double[] point = value[i];

					// Null rows are skipped, so reading back gives fewer rows than were set; for
					// example, three rows with the middle one null come back as two.
					if (point != null)
					{
						cosPointsArray.Add(new PdfCosArray(point));
					}
				}
			}
		}
		#endregion
	}
}
