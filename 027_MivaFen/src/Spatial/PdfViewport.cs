using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents Viewport embedded in PDF document.
    /// </summary>
    public class PdfViewport
    {
        private PdfCosDictionary cosDictionary;
        PdfStandardRectangle bounds;
        PdfMeasure measure;
        PdfPointData pointData;

        /// <summary>
        /// Initializes new instance of PdfViewport class.
        /// </summary>
        public PdfViewport()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames.Viewport;
            // A new viewport always has a BBox, starting as an all-zero rectangle.
            Bounds = new PdfStandardRectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Wraps an existing dictionary; missing BBox, Measure or PtData entries leave the matching
        /// fields null.
        /// </summary>
        internal PdfViewport(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            PdfCosArray bbox = cosDictionary[PdfNames.BBox] as PdfCosArray;
            if (null != bbox)
            {
                this.bounds = new PdfStandardRectangle();
                this.bounds.CloneDirectory = bbox;
            }

            PdfCosDictionary measure = cosDictionary[PdfNames.Measure] as PdfCosDictionary;
            if (null != measure)
            {
                // The measure wrapper type is chosen from the dictionary by PdfMeasure.
                this.measure = PdfMeasure.SelectTreeNode(measure);
            }

            PdfCosDictionary pointData = cosDictionary[PdfNames.PtData] as PdfCosDictionary;
            if (null != pointData)
            {
                this.pointData = new PdfPointData(pointData);
            }
        }

        internal PdfCosDictionary AddOutline
        {
            get
            {
                return cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets bounding box for viewport.
        /// </summary>
        public PdfStandardRectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                
                bounds = value;                
                // The dictionary holds the rectangle's own array, so the property and the BBox
                // entry stay linked.
                cosDictionary[PdfNames.BBox] = bounds.CloneDirectory;
            }
        }

        /// <summary>
        /// Gets or sets a name that is displayed for the viewport in a viewer's graphical user interface.
        /// </summary>
        public string Name
        {
            get
            {
                return cosDictionary.ViewCommand("Name", null);
            }
            set
            {
                if (null != value)
                {
                    cosDictionary[PdfNames.Name] = new PdfCosString(value);
                }
                else
                {
                    // Null removes the Name entry.
                    cosDictionary[PdfNames.Name] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets measure dictionary which provides measurement parameters for the viewport.
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return measure;
            }
            set
            {
                measure = value;
                if (null != measure)
                {
                    // The measure's dictionary is stored directly; null removes the Measure entry.
                    cosDictionary[PdfNames.Measure] = measure.DisposeMethod;
                }
                else
                {
                    cosDictionary[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets point data dictionary which provides additional attributes and parameters objects that specify the digital
        /// measurement of points associated with a viewport.
        /// </summary>
        public PdfPointData PointData
        {
            get
            {
                return pointData;
            }
            set
            {
                pointData = value;
                if (null != pointData)
                {
                    cosDictionary[PdfNames.PtData] = pointData.CloneDirectory;
                }
                else
                {
                    // Null removes the PtData entry.
                    cosDictionary[PdfNames.PtData] = null;
                }
            }
        }
    }
}
