/*
 * Wraps a point-data dictionary and converts between its entries and .NET values: PointTypes maps
 * the Names array to PdfPointDataType values, and ExtendedPoints maps the XPTS array of arrays to
 * double[][]. An instance either builds a fresh dictionary or wraps one read from existing data.
 * Every setter writes straight into that dictionary, so PdfViewport.PointData, which stores
 * PointDataDictionary, sees each change.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents measured point data.
    /// </summary>
    public class PdfPointData
    {
        /// <summary>
        /// Backing dictionary for every property; it is assigned only in the constructors.
        /// </summary>
        private PdfCosDictionary pointDataDictionary;

        /// <summary>
        /// Initializes new instance of PdfPointData class.
        /// </summary>
        public PdfPointData()
        {
            // A new instance starts with Type PtData and Subtype Cloud but no Names or XPTS
            // entries, so both property getters return null until they are set.
            this.pointDataDictionary = new PdfCosDictionaryContainer();

            pointDataDictionary[Core.PdfNames.Type] = Core.PdfNames.PtData;
            pointDataDictionary[Core.PdfNames.Subtype] = Core.PdfNames.Cloud;
        }

        /// <summary>
        /// Initializes new instance of PdfPointData class.
        /// </summary>
        internal PdfPointData(PdfCosDictionary pointDataDictionary)
        {
            // Wraps the given dictionary as is, without checking its Type or Subtype.
            this.pointDataDictionary = pointDataDictionary;
        }

        /// <summary>
        /// Gets point data dictionary.
        /// </summary>
        internal PdfCosDictionary PointDataDictionary
        {
            get
            {
                return pointDataDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the types of the data values measured at each point (latitude, longitude or altitude).
        /// </summary>
        public PdfPointDataType[] PointTypes
        {
            get
            {
                PdfPointDataType[] array = null;
                // Returns null when the Names entry is absent or is not an array.
                var pdfArray = this.pointDataDictionary[PdfNames.Names] as PdfCosArray;

                if (pdfArray != null)
                {
                    // The result has one slot per array element; a name other than LAT, LON or ALT
                    // leaves its slot at the enum's default value.
                    array = new PdfPointDataType[pdfArray.Length];

                    for (var i = 0; i < array.Length; i++)
                    {
                        var pdfPoint = pdfArray.GetElementAsString(i);
                        if (pdfPoint == PdfNames.LAT)
                        {
                            array[i] = PdfPointDataType.Latitude;
                        }
                        else if (pdfPoint == PdfNames.LON)
                        {
                            array[i] = PdfPointDataType.Longitude;
                        }
                        else if (pdfPoint == PdfNames.ALT)
                        {
                            array[i] = PdfPointDataType.Altitude;
                        }
                    }
                }

                return array;
            }

            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // A new array replaces the Names entry rather than editing the existing one.
                // Values other than the three known types are skipped, so the stored array can be
                // shorter than the input.
                PdfCosArray pdfArray = new PdfCosArray();

                for (var i = 0; i < value.Length; i++)
                {
                    if(value[i] == PdfPointDataType.Latitude)
                    {
                        pdfArray.Add(PdfNames.LAT);
                    }
                    else if (value[i] == PdfPointDataType.Longitude)
                    {
                        pdfArray.Add(PdfNames.LON);
                    }
                    else if (value[i] == PdfPointDataType.Altitude)
                    {
                        pdfArray.Add(PdfNames.ALT);
                    }
                }

                this.pointDataDictionary[PdfNames.Names] = pdfArray;
            }
        }

        /// <summary>
        /// Gets or sets array of arrays that represents all extendedPoints.
        /// </summary>
        public double[][] ExtendedPoints
        {
            get
            {
                double[][] array = null;
                // Returns null when XPTS is absent or is not an array; an element that is not
                // itself an array leaves a null row.
                PdfCosArray pdfArray = this.pointDataDictionary[PdfNames.XPTS] as PdfCosArray;

                if (pdfArray != null)
                {
                    array = new double[pdfArray.Length][];
                    for (var i = 0; i < pdfArray.Length; i++)
                    {
                        var pointData = pdfArray[i] as PdfCosArray;
                        if (pointData != null)
                            array[i] = pointData.ExtractCommand();
                    }
                }

                return array;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                var pdfArray = new PdfCosArray();
                // The array is attached before it is filled; the loop then adds rows to this same
                // instance.
                this.pointDataDictionary[PdfNames.XPTS] = pdfArray;

                for (var i = 0; i < value.Length; i++)
                {
                    double[] point = value[i];
                    // Null rows are skipped, so later rows shift down: {[1,2], null, [3,4]} is
                    // stored as two rows, and the getter then returns a length-2 array.
                    if (point != null)
                    {
                        pdfArray.Add(new PdfCosArray(point));
                    }
                }
            }
        }

    }
}
