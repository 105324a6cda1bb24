using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents measure dictionary for conventional cartesian coordinates.
	/// </summary>
	public class PdfRectilinearMeasure : PdfMeasure
	{
		#region .ctor
		/// <summary>
		/// Creates new PdfRectilinearMeasure instance.
		/// </summary>
		public PdfRectilinearMeasure()
		{
			// Only Subtype is written here; cosMeasure comes from the base constructor.
			this.cosMeasure[PdfNames.Subtype] = PdfNames.RL;
		}

		internal PdfRectilinearMeasure(PdfCosDictionary cosMeasure)
		{
			this.cosMeasure = cosMeasure;
		}
		#endregion

		#region instance properties
		/// <summary>
		/// Represents the scale ratio of the drawing that is to associate source units (in user space) with real-world units;
		/// for example the string (1to60) expresses the relation of (1 inch to 60 miles) with the distances represented in consistent units.
		/// </summary>
		public string ScaleRatio
		{
			get
			{
				// Null when R is absent; the setter cannot store a null.
				return cosMeasure.JoinForm("/R", null);
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ScaleRatio");
				}

				cosMeasure[PdfNames.R] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Represents the X axis number format dictionary for use in converting x-axis distances.
		/// </summary>
		public PdfNumberFormatCollection X
		{
			get
			{
				// Only set through this property; the internal constructor does not read an
				// existing X entry from the dictionary, so this stays null for a parsed measure.
				return xDatum;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("X");
				}

				xDatum = value;
				cosMeasure[PdfNames.X] = xDatum.UnregisterClient;
			}
		}
		private PdfNumberFormatCollection xDatum;

		/// <summary>
		/// Represents the Y axis number format dictionary for use in converting y-axis distances.
		/// </summary>
		public PdfNumberFormatCollection Y
		{
			get
			{
				return yDatum;
			}
			set
			{
				// Null is allowed here and removes the Y entry, unlike X, Distance and Area, which
				// throw on null.
				yDatum = value;
				if (yDatum != null)
				{
					cosMeasure[PdfNames.Y] = yDatum.UnregisterClient;
				}
				else
				{
					cosMeasure[PdfNames.Y] = null;
				}
			}
		}
		private PdfNumberFormatCollection yDatum;

		/// <summary>
		/// Represents the distance number format dictionary for use in converting distances not aligned with the x axis or y axis
		/// and not following the slope of a line
		/// </summary>
		public PdfNumberFormatCollection Distance
		{
			get
			{
				return distanceDatum;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Distance");
				}

				distanceDatum = value;
				cosMeasure[PdfNames.D] = distanceDatum.UnregisterClient;
			}
		}
		private PdfNumberFormatCollection distanceDatum;


		/// <summary>
		/// Represents the area number format dictionary for use in converting areas.
		/// </summary>
		public PdfNumberFormatCollection Area
		{
			get
			{
				return areaDatum;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Area");
				}

				areaDatum = value;
				cosMeasure[PdfNames.A] = areaDatum.UnregisterClient;
			}
		}
		private PdfNumberFormatCollection areaDatum;

		/// <summary>
		/// Represents the angle number format dictionary for specifying how to print a line, vector or direction.
		/// </summary>
		public PdfNumberFormatCollection Angle
		{
			get
			{
				return angleDatum;
			}
			set
			{
				// Null clears the T entry.
				angleDatum = value;

				if (angleDatum != null)
				{
					cosMeasure[PdfNames.T] = angleDatum.UnregisterClient;
				}
				else
				{
					cosMeasure[PdfNames.T] = null;
				}
			}
		}
		private PdfNumberFormatCollection angleDatum;

		/// <summary>
		/// Represents the slope number format dictionary for expressing changes in elevation across a distance.
		/// </summary>
		public PdfNumberFormatCollection Slope
		{
			get
			{
				return slopeDatum;
			}
			set
			{
				// Null clears the S entry.
				slopeDatum = value;
				if (slopeDatum != null)
				{
					cosMeasure[PdfNames.S] = slopeDatum.UnregisterClient;
				}
				else
				{
					cosMeasure[PdfNames.S] = null;
				}
			}
		}
		private PdfNumberFormatCollection slopeDatum;


		/// <summary>
		/// Represents the origin of the measurement coordinate system in default user space coordinates.
		/// </summary>
		public PdfPoint Origin
		{
			get
			{
				PdfPoint origin = null;

				// Null is returned when O is missing, is not an array, or has any count other than
				// two numbers.
				PdfCosArray cosArray = cosMeasure[PdfNames.O] as PdfCosArray;

				if (cosArray != null)
				{
					double[] coordinates = cosArray.DisableDeployment();

					if (coordinates.Length == 2)
					{
						origin = new PdfPoint(coordinates[0], coordinates[1]);
					}
				}

				return origin;
			}
		}

		/// <summary>
		/// The sine of the angle by which the measurement coordinate system is rotated relative to default user space
		/// (see OCS in ISO/TS 32000-1, 13.2.3). Counterclockwise rotations are expressed as negative angles, clockwise as positive angles.
		/// Default value: 0.
		/// </summary>
		public double CXY
		{
			get
			{
				// Falls back to 0 when CXY is absent, which matches the documented default.
				return cosMeasure.CleanContext("/CXY", 0d);
			}
			set 
			{
				cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
			}
		}
		#endregion
	}
}
