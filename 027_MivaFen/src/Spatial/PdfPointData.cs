/*
 * Wraps a point data dictionary and converts its Names and XPTS entries to and from .NET arrays. A
 * new instance starts with Type PtData and Subtype Cloud. The internal constructor wraps an
 * existing dictionary unchanged, and CloneDirectory exposes it so a viewport can store it under
 * PtData. Each setter builds a new COS array and puts it in the dictionary, replacing any earlier
 * one.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents Point Data subtype used in PD-UTM embedded in PDF documents.
    /// </summary>
    public class PdfPointData
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Initializes a new instance of PdfPointData class.
        /// </summary>
        public PdfPointData()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames.PtData;
            cosDictionary[PdfNames.Subtype] = PdfNames.Cloud;
        }

        internal PdfPointData(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary CloneDirectory
        {
            get
            {
                return cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets PointTypes array.
        /// </summary>
        public PdfPointDataType[] PointTypes
        {
            get
            {
                PdfPointDataType[] pointTypes = null;
                // Without a Names array the getter returns null rather than an empty array.
                PdfCosArray names = cosDictionary[PdfNames.Names] as PdfCosArray;
                if (null != names)
                {
                    pointTypes = new PdfPointDataType[names.Length];
                    for (int i = 0; i < pointTypes.Length; i++)
                    {
                        // Names other than LAT, LON and ALT leave that element at the enum's
                        // default value, so the result has one element per Names entry.
                        string value = names.GetElementAsString(i);                        
                        if (value == "LAT")
                        {
                            pointTypes[i] = PdfPointDataType.Latitude;
                        }
                        else if (value == "LON")
                        {
                            pointTypes[i] = PdfPointDataType.Longitude;
                        }
                        else if (value == "ALT")
                        {
                            pointTypes[i] = PdfPointDataType.Altitude;
                        }
                    }
                }

                return pointTypes;
            }
            set
            {
                // Null is rejected; to write an empty Names array, pass an empty array.
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                // Values other than the three handled ones are dropped, so Names can be shorter
                // than the input; for example { Latitude, Longitude, Altitude } becomes [LAT LON
                // ALT].
                PdfCosArray names = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {                   
                    if (value[i] == PdfPointDataType.Latitude)
                    {
                        names.Add(PdfNames.LAT);
                    }
                    else if (value[i] == PdfPointDataType.Longitude)
                    {
                        names.Add(PdfNames.LON);
                    }
                    else if (value[i] == PdfPointDataType.Altitude)
                    {
                        names.Add(PdfNames.ALT);
                    }
                }

                cosDictionary[PdfNames.Names] = names;
            }
        }

        /// <summary>
        /// Gets or sets ExtendedPoints array.
        /// </summary>
        public double[][] ExtendedPoints
        {
            get
            {
                double[][] xpts = null;
                // Without an XPTS array the getter returns null; an element that is not an array
                // leaves a null row at its index, so row indexes still match XPTS.
                PdfCosArray extendedPoints = cosDictionary[PdfNames.XPTS] as PdfCosArray;
                if (null != extendedPoints)
                {
                    xpts = new double[extendedPoints.Length][];
                    for (int i = 0; i < xpts.Length; i++)
                    {
                        PdfCosArray extendedPointInstance = extendedPoints[i] as PdfCosArray;
                        if (null != extendedPointInstance)
                        {
                            xpts[i] = extendedPointInstance.UnregisterSymbol();
                        }
                    }
                }

                return xpts;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                PdfCosArray extendedPoints = new PdfCosArray();
                // The new array is stored before it is filled. A null row in the input is skipped,
                // so { {1, 2, 3}, null } yields an XPTS array with one row.
                cosDictionary[PdfNames.XPTS] = extendedPoints;

                for (int i = 0; i < value.Length; i++)
                {
                    double[] extendedPoint = value[i];
                    if (null != extendedPoint)
                    {
                        extendedPoints.Add(new PdfCosArray(extendedPoint));
                    }
                }
            }
        }
    }
}
