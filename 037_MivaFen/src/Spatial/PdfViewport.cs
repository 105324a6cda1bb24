/*
 * Wraps a viewport dictionary and keeps typed wrappers for its BBox, Measure and PtData entries.
 * The loading constructor builds each wrapper only when its key holds the right COS type. Each
 * setter updates the field and the dictionary together, so the wrapper and the key it was built
 * from stay paired.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents data view portion.
    /// </summary>
    public class PdfViewport
    {
        private PdfCosDictionary cosDictionary;
        private PdfStandardRectangle bounds;
        private PdfMeasure measure;
        private PdfPointData pointData;

        /// <summary>
        /// Creates a new instance of <see cref="PdfViewport"/>
        /// </summary>
        public PdfViewport()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames.Viewport;

            // Setting Bounds through the property, not the field, also writes a zero-size BBox, so
            // a new viewport always has that key.
            Bounds = new PdfStandardRectangle(0, 0, 0, 0);
        }

        internal PdfViewport(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;

            // A missing or non-array BBox leaves bounds null. After the public constructor, by
            // contrast, Bounds is never null.
            var bboxArray = dictionary[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                bounds = new PdfStandardRectangle();
                bounds.BatchBuildMethod = bboxArray;
            }

            var measureDictionary = dictionary[PdfNames.Measure] as PdfCosDictionary;
            if (measureDictionary != null)
            {
                // PdfMeasure.SelectAssistant picks the measure wrapper for the loaded dictionary.
                // A non-dictionary Measure value leaves measure null.
                measure = PdfMeasure.SelectAssistant(measureDictionary);
            }

            var ptDataDictionary = dictionary[PdfNames.PtData] as PdfCosDictionary;
            if (ptDataDictionary != null)
            {
                pointData = new PdfPointData(ptDataDictionary);
            }
        }

        internal PdfCosDictionary LoadDisk
        {
            get { return cosDictionary; }
        }

        public PdfStandardRectangle Bounds
        {
            get { return bounds; }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                bounds = value;
                cosDictionary[PdfNames.BBox] = value.BatchBuildMethod;
            }
        }

        public string Name
        {
            get { return cosDictionary.DetachIcon("Name", null); }
            set
            {
                // Assigning null writes null under Name instead of storing an empty string.
                if (value != null)
                    cosDictionary[PdfNames.Name] = new PdfCosString(value);
                else
                    cosDictionary[PdfNames.Name] = null;
            }
        }

        /// <summary>
        /// Geospatial measure dictionary.
        /// </summary>
        public PdfMeasure Measure
        {
            get { return measure; }
            set
            {
                measure = value;
                // The dictionary receives measure.CloseConnection, and null clears the Measure
                // key.
                if (measure != null)
                    cosDictionary[PdfNames.Measure] = measure.CloseConnection;
                else
                    cosDictionary[PdfNames.Measure] = null;
            }
        }

        /// <summary>
        /// Geospatial point data dictionary.
        /// </summary>
        public PdfPointData PointData
        {
            get { return pointData; }
            set
            {
                pointData = value;
                // The point data's own dictionary is stored under PtData, and null clears the key.
                if (pointData != null)
                    cosDictionary[PdfNames.PtData] = pointData.BatchBuildMethod;
                else
                    cosDictionary[PdfNames.PtData] = null;
            }
        }
    }
}
