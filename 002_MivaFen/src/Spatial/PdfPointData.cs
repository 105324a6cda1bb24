/*
 * Wraps a point data dictionary and converts between its entries and typed arrays. The public
 * constructor builds a new dictionary with Type PtData and Subtype Cloud, while the internal one
 * adopts an existing dictionary. CosDictionary hands out that same object to the enclosing
 * structure, so property setters change it in place. Each setter replaces its whole entry with a
 * freshly built array rather than editing the old one.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents cloud annotation point data dictionary (PDF32000-1:2008 12.9.4.1).
    /// </summary>
    public class PdfPointData
    {
        /// <summary>
        /// Every property reads and writes this dictionary directly, with no cached values.
        /// </summary>
        PdfCosDictionary cosPointData; //PDF32000-1:2008 12.9.4.1

        /// <summary>
        /// Initializes new instance of the PdfPointData class.
        /// </summary>
        public PdfPointData()
            : base()
        {
            this.cosPointData = new PdfCosDictionaryContainer();
            this.cosPointData[PdfNames.Type] = PdfNames.PtData;
            this.cosPointData[PdfNames.Subtype] = PdfNames.Cloud;
        }

        internal PdfPointData(PdfCosDictionary dictionary)
            : base()
        {
            // No Type or Subtype is added, so a wrapped dictionary keeps exactly the entries it
            // already has.
            this.cosPointData = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return this.cosPointData; }
        }

        /// <summary>
        /// Enumerates and sets the point types in order specified by the Names array.
        /// </summary>
        public PdfPointDataType[] PointTypes
        {
            get
            {
                // Stays null when Names is missing or not an array, which lets callers tell a
                // missing entry from an empty array of length zero.
                PdfPointDataType[] result = null;
                PdfCosArray pointTypes = this.cosPointData[PdfNames.Names] as PdfCosArray;

                if (pointTypes != null)
                {
                    result = new PdfPointDataType[pointTypes.Length];

                    for (int i = 0; i < result.Length; i++)
                    {
                        // Strings carry a leading slash, as in /LAT. A string matching none of the
                        // three leaves its slot at the enum's default value, so the result length
                        // always equals the Names array length.
                        string pointType = pointTypes.GetElementAsString(i);

                        if (pointType == "/LAT")
                        {
                            result[i] = PdfPointDataType.Latitude;
                        }
                        else if (pointType == "/LON")
                        {
                            result[i] = PdfPointDataType.Longitude;
                        }
                        else if (pointType == "/ALT")
                        {
                            result[i] = PdfPointDataType.Altitude;
                        }
                    }
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("PointTypes");
                }

                // Enum values other than the three known types are skipped, so setting {Latitude,
                // (PdfPointDataType)99, Altitude} writes a two-element Names array, and reading it
                // back returns two entries.
                PdfCosArray pointTypes = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] == PdfPointDataType.Latitude)
                    {
                        pointTypes.Add(PdfNames.LAT);
                    }
                    else if (value[i] == PdfPointDataType.Longitude)
                    {
                        pointTypes.Add(PdfNames.LON);
                    }
                    else if (value[i] == PdfPointDataType.Altitude)
                    {
                        pointTypes.Add(PdfNames.ALT);
                    }
                }

                this.cosPointData[PdfNames.Names] = pointTypes;
            }
        }

        /// <summary>
        /// Gets or sets the 3D point extended information. Each array is a tuple containing a set of extended information for the corresponding point.
        /// </summary>
        public double[][] ExtendedPoints
        {
            get
            {
                double[][] result = null;
                PdfCosArray extendedPoints = this.cosPointData[PdfNames.XPTS] as PdfCosArray;

                if (extendedPoints != null)
                {
                    // One slot per XPTS element; an element that is not an array leaves its slot
                    // null.
                    result = new double[extendedPoints.Length][];

                    for (int i = 0; i < extendedPoints.Length; i++)
                    {
                        PdfCosArray point3D = extendedPoints[i] as PdfCosArray;

                        if (point3D != null)
                        {
                            result[i] = point3D.ToDoubleArray();
                        }
                    }
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ExtendedPoints");
                }

                PdfCosArray extendedPoints = new PdfCosArray();
                // The new array is stored before it is filled, so the entry already points at it
                // while elements are added.
                this.cosPointData[PdfNames.XPTS] = extendedPoints;

                for (int i = 0; i < value.Length; i++)
                {
                    double[] extendedPoint = value[i];

                    // Null tuples are dropped, so indices shift: setting {a, null, b} stores two
                    // tuples and the getter returns {a, b}.
                    if (extendedPoint != null)
                    {
                        extendedPoints.Add(new PdfCosArray(extendedPoint));
                    }
                }
            }
        }
    }
}
