namespace MivaFen.Spatial
{
	using MivaFen.Core.Cos;
	using MivaFen.Core;
	using System;
	using MivaFen;
	using MivaFen.Graphics;
	/// <summary>
	/// Represents rectilinear measure which is object for recording measurements and geometric quantities in a rectilinear coordinate system that maps Cartesian coordinates into real-world distances and areas.
	/// </summary>
	public class PdfRectilinearMeasure : PdfMeasure
	{
		private PdfNumberFormatCollection xCollection;
		private PdfNumberFormatCollection yCollection;
		private PdfNumberFormatCollection distanceCollection;
		private PdfNumberFormatCollection areaCollection;
		private PdfNumberFormatCollection angleCollection;
		private PdfNumberFormatCollection slopeCollection;

		/// <summary>
		/// Creates new instance of PdfRectilinearMeasure.
		/// </summary>
		public PdfRectilinearMeasure()
		{
			this.cosMeasure[PdfNames.Subtype] = PdfNames.RL;
		}

		/// <summary>
		/// Wraps an existing dictionary; the six collection fields stay null here, so their getters
		/// return null until a setter runs.
		/// </summary>
		internal PdfRectilinearMeasure(PdfCosDictionary addressInstance)
		{
			this.cosMeasure = addressInstance;
		}

		/// <summary>
		/// Gets or sets scale ratio.
		/// </summary>
		public string ScaleRatio
		{
			get
			{
				// Returns null when the R entry is missing.
				return this.cosMeasure.AddDomain("R", null);
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}
				this.cosMeasure[PdfNames.R] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets x axis number formats.
		/// </summary>
		public PdfNumberFormatCollection X
		{
			get
			{
				return this.xCollection;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.xCollection = value;
				// The setter stores the collection's own array, so later edits to the collection
				// show up in the dictionary without setting it again.
				this.cosMeasure[PdfNames.X] = this.xCollection.DetachQueue;
			}
		}

		/// <summary>
		/// Gets or sets y axis number formats.
		/// </summary>
		public PdfNumberFormatCollection Y
		{
			get
			{
				return this.yCollection;
			}
			set
			{
				this.yCollection = value;
				// Y, Angle and Slope accept null and then clear their entry; X, Distance and Area
				// reject null.
				if(this.yCollection != null)
				{
					this.cosMeasure[PdfNames.Y] = this.yCollection.DetachQueue;
				}
				else
				{
					this.cosMeasure[PdfNames.Y] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets distance number formats.
		/// </summary>
		public PdfNumberFormatCollection Distance
		{
			get
			{
				return this.distanceCollection;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.distanceCollection = value;
				this.cosMeasure[PdfNames.D] = this.distanceCollection.DetachQueue;
			}
		}

		/// <summary>
		/// Gets or sets area number formats.
		/// </summary>
		public PdfNumberFormatCollection Area
		{
			get
			{
				return this.areaCollection;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.areaCollection = value;
				this.cosMeasure[PdfNames.A] = this.areaCollection.DetachQueue;
			}
		}

		/// <summary>
		/// Gets or sets angle number formats.
		/// </summary>
		public PdfNumberFormatCollection Angle
		{
			get
			{
				return this.angleCollection;
			}
			set
			{
				this.angleCollection = value;
				if(this.angleCollection != null)
				{
					this.cosMeasure[PdfNames.T] = this.angleCollection.DetachQueue;
				}
				else
				{
					this.cosMeasure[PdfNames.T] = null;
				}
			}
		}

		/// <summary>
		/// gets or sets slope number formats.
		/// </summary>
		public PdfNumberFormatCollection Slope
		{
			get
			{
				return this.slopeCollection;
			}
			set
			{
				this.slopeCollection = value;
				if(this.slopeCollection != null)
				{
					this.cosMeasure[PdfNames.S] = this.slopeCollection.DetachQueue;
				}
				else
				{
					this.cosMeasure[PdfNames.S] = null;
				}
			}
		}

		/// <summary>
		/// Gets the user space coordinates of the origin of the measurement coordinate system.
		/// </summary>
		public PdfPoint Origin
		{
			get
			{
				PdfPoint retVal = null;
				PdfCosArray origin = this.cosMeasure[PdfNames.O] as PdfCosArray;

				if(origin != null)
				{
					double[] values = origin.SelectDialog();
					// Only a two-element array yields a point; any other length gives null, as
					// does a missing O entry.
					if(values.Length == 2)
					{
						retVal = new PdfPoint(values[0], values[1]);
					}
				}
				return retVal;
			}
		}

		/// <summary>
		/// Gets or sets a number that shall specify the minimum relative error, expressed as a decimal fraction, that is expected between the cartesian and converted values.
		/// </summary>
		public double CXY
		{
			get
			{
				// Reads 0 when CXY is absent.
				return this.cosMeasure.UnregisterAddin("CXY", 0);
			}
			set
			{
				this.cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
			}
		}
	}
}
