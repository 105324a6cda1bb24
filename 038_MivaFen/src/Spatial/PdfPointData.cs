/*
 * Wraps a PDF dictionary that holds geospatial point data, either a new one stamped with Type
 * PtData and Subtype Cloud or an existing one that it reads and writes in place. PointTypes
 * converts the Names array to and from PdfPointDataType values, and ExtendedPoints converts the
 * XPTS array of arrays to and from jagged double arrays. Both getters build a new outer array on
 * each call, so editing a returned array changes nothing until it is assigned back.
 */
namespace MivaFen.Spatial
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System;

	/// <summary>
	/// Represents geospatial point data.
	/// </summary>
	public class PdfPointData
	{
		/// <summary>
		/// Every property works directly on this dictionary, and DetachQueue hands out the same
		/// instance so a parent dictionary can embed it.
		/// </summary>
		private PdfCosDictionary addressInstance;

		/// <summary>
		/// Creates and instance of PdfPointData.
		/// </summary>
		public PdfPointData()
		{
			this.addressInstance = new PdfCosDictionaryContainer();
			this.addressInstance[PdfNames.Type] = PdfNames.PtData;
			this.addressInstance[PdfNames.Subtype] = PdfNames.Cloud;
		}

		/// <summary>
		/// Wraps the dictionary without checking its Type or Subtype, so entries already present
		/// are read as they are.
		/// </summary>
		internal PdfPointData(PdfCosDictionary addressInstance)
		{
			this.addressInstance = addressInstance;	
		}

		internal PdfCosDictionary DetachQueue
		{
			get
			{
				return this.addressInstance;
			}
		}
        
        /// <summary>
        /// Gets or sets the point data types.
        /// </summary>
        public PdfPointDataType[] PointTypes
		{
			get
			{
				// Stays null when Names is missing or is not an array, so callers get null rather
				// than an empty array.
				PdfPointDataType[] retVal = null;

				PdfCosArray names = this.addressInstance[PdfNames.Names] as PdfCosArray;

				if(names != null)
				{
					retVal = new PdfPointDataType[names.Length];

					for(int i = 0; i < retVal.Length; ++i)
					{
						// A name other than LAT, LON or ALT leaves that slot at the enum's zero
						// value, which keeps the result as long as Names; for example ["LAT", "X",
						// "ALT"] gives Latitude, the zero value, then Altitude.
						string name = names.GetElementAsString(i);

						if(name == "LAT")
						{ 
							retVal[i] = PdfPointDataType.Latitude;
						}
						else if(name == "LON")
						{
							retVal[i] = PdfPointDataType.Longitude;
						}
						else if(name == "ALT")
						{
							retVal[i] = PdfPointDataType.Altitude;
						}
					}
				}

				return retVal;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}

				PdfCosArray array = new PdfCosArray();

				// Enum values outside the three handled ones are skipped, so the stored array can
				// be shorter than value.
				for(int i = 0; i < value.Length; ++i)
				{
					if(value[i] == PdfPointDataType.Latitude)
					{
						array.Add(PdfNames.LAT);
					}
					else if(value[i] == PdfPointDataType.Longitude)
					{
						array.Add(PdfNames.LON);
					}
					else if(value[i] == PdfPointDataType.Altitude)
					{
						array.Add(PdfNames.ALT);
					}
				}

				this.addressInstance[PdfNames.Names] = array;
			}
		}

		/// <summary>
		/// Gets or sets extended points definition.
		/// </summary>
		public double[][] ExtendedPoints
		{
			get
			{
				double[][] retVal = null;

				PdfCosArray xpts = this.addressInstance[PdfNames.XPTS] as PdfCosArray;

				if(xpts != null)
				{
					// Entries that are not arrays stay null, which keeps result indexes aligned
					// with XPTS.
					retVal = new double[xpts.Length][];

					for(int i = 0; i < xpts.Length; ++i)
					{
						PdfCosArray point = xpts[i] as PdfCosArray;

						if(point != null)
						{
							retVal[i] = point.SelectDialog();
						}
					}
				}

				return retVal;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}

				PdfCosArray xpts = new PdfCosArray();
				// The new array is stored before it is filled; it is the same instance, so the
				// points added below still end up in the dictionary.
				this.addressInstance[PdfNames.XPTS] = xpts;

				for(int i = 0; i < value.Length; ++i)
				{
					double[] point = value[i];

					// Null points are skipped, so three points with a null middle one store two
					// arrays and read back as two entries.
					if (point != null)
					{
						xpts.Add(new PdfCosArray(point));
					}
				}
			}
		}
	}
}
