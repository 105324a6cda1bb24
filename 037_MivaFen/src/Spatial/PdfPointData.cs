/*
 * Wraps a point data dictionary that pairs a Names array, saying what each value means, with an
 * XPTS array of value tuples. Each getter reads cosDictionary on every call and returns null when
 * its key is missing or is not an array. Each setter builds a new COS array and stores it under
 * the key, replacing what was there.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents the point data dictionary.
    /// </summary>
    public class PdfPointData
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates a new instance of <see cref="PdfPointData"/>
        /// </summary>
        public PdfPointData()
        {
            // The public constructor writes Type PtData and Subtype Cloud. The internal one keeps
            // a loaded dictionary exactly as it is.
            cosDictionary = new PdfCosDictionaryContainer();

            cosDictionary[PdfNames.Type] = PdfNames.PtData;
            cosDictionary[PdfNames.Subtype] = PdfNames.Cloud;
        }

        internal PdfPointData(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;
        }

        internal PdfCosDictionary BatchBuildMethod
        {
            get { return cosDictionary; }
        }

        public PdfPointDataType[] PointTypes
        {
            get
            {
                // Stays null when Names is absent, so callers must check for null before reading a
                // length.
                PdfPointDataType[] pointTypes = null;

                var cosNamesArray = cosDictionary[PdfNames.Names] as PdfCosArray;
                if (cosNamesArray != null)
                {
                    pointTypes = new PdfPointDataType[cosNamesArray.Length];

                    for (int i = 0; i < pointTypes.Length; i++)
                    {
                        string typeName = cosNamesArray.GetElementAsString(i);

                        // Names other than LAT, LON and ALT leave their slot at the enum's default
                        // value, so the result always has the same length as Names.
                        if (typeName == "LAT")
                        {
                            pointTypes[i] = PdfPointDataType.Latitude;
                        }
                        else if (typeName == "LON")
                        {
                            pointTypes[i] = PdfPointDataType.Longitude;
                        }
                        else if (typeName == "ALT")
                        {
                            pointTypes[i] = PdfPointDataType.Altitude;
                        }
                    }
                }
                return pointTypes;
            }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                // Values other than the three handled kinds are skipped, so the stored array can
                // be shorter than value. For example, {Latitude, Longitude} becomes [LAT LON].
                PdfCosArray cosArray = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] == PdfPointDataType.Latitude)
                    {
                        cosArray.Add(PdfNames.LAT);
                    }
                    else if (value[i] == PdfPointDataType.Longitude)
                    {
                        cosArray.Add(PdfNames.LON);
                    }
                    else if (value[i] == PdfPointDataType.Altitude)
                    {
                        cosArray.Add(PdfNames.ALT);
                    }
                }
                cosDictionary[PdfNames.Names] = cosArray;
            }
        }

        public double[][] ExtendedPoints
        {
            get
            {
                double[][] points = null;

                var cosPointsArray = cosDictionary[PdfNames.XPTS] as PdfCosArray;
                if (cosPointsArray != null)
                {
                    points = new double[cosPointsArray.Length][];
                    for (int i = 0; i < cosPointsArray.Length; i++)
                    {
                        // An entry of XPTS that is not an array leaves a null row, so the result
                        // keeps the same length as XPTS.
                        var tupleArray = cosPointsArray[i] as PdfCosArray;
                        if (tupleArray != null)
                        {
                            points[i] = tupleArray.CloneView();
                        }
                    }
                }

                return points;
            }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                PdfCosArray dstArray = new PdfCosArray();
                // The empty array is attached before the loop and then filled through dstArray.
                cosDictionary[PdfNames.XPTS] = dstArray;

                for (int i = 0; i < value.Length; i++)
                {
                    var tupleArray = value[i];
                    // Null rows are dropped. For example, {{1,2,3}, null, {4,5,6}} stores two
                    // tuples, and reading back gives a jagged array of length 2.
                    if (tupleArray != null)
                    {
                        dstArray.Add(new PdfCosArray(tupleArray));
                    }
                }
            }
        }
    }
}
