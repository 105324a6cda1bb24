using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents viewport.
    /// </summary>
    public class PdfViewport
    {
        private PdfCosDictionary viewportDictionary;
        private PdfStandardRectangle bounds;
        private PdfMeasure measure;
        private PdfPointData pointData;

        /// <summary>
        /// Initializes new instance of PdfViewport class.
        /// </summary>
        public PdfViewport()
        {
            this.viewportDictionary = new PdfCosDictionaryContainer();
            this.viewportDictionary[PdfNames.Type] = PdfNames.Viewport;
            // Going through the setter stores the empty rectangle's array in the dictionary, so a
            // new viewport always has a bounds entry.
            this.Bounds = new PdfStandardRectangle(0d, 0d, 0d, 0d);
        }

        /// <summary>
        /// Initializes new instance of PdfViewport class.
        /// </summary>
        internal PdfViewport(PdfCosDictionary viewportDictionary)
        {
            this.viewportDictionary = viewportDictionary;

            // Bounds, measure and point data are each left null when the entry is missing or of
            // the wrong kind.
            var boundsArray = this.viewportDictionary[PdfNames.BBox] as PdfCosArray;
            if (boundsArray != null)
            {
                this.bounds = new PdfStandardRectangle();
                // The rectangle is bound to the existing array, so changes to it write into the
                // document.
                this.bounds.ConnectActivity = boundsArray;
            }
            var measure = this.viewportDictionary[PdfNames.Measure] as PdfCosDictionary;
            if (measure != null)
            {
                // The concrete measure type is chosen from the dictionary rather than always built
                // as a rectilinear measure.
                this.measure = PdfMeasure.FindComponent(measure);
            }
            var pointData = this.viewportDictionary[PdfNames.PtData] as PdfCosDictionary;
            if (pointData != null)
            {
                this.pointData = new PdfPointData(pointData);
            }
        }

        /// <summary>
        /// Gets viewport dictionary.
        /// </summary>
        internal PdfCosDictionary ViewportDictionary
        {
            get
            {
                return this.viewportDictionary;
            }
        }

        /// <summary>
        /// Gets or sets rectangle that specifies the extent of the viewport (the rectangular area that the view shows) in user space coordinates.
        /// </summary>
        public PdfStandardRectangle Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.bounds = value;
                // The rectangle's own array is stored, so later changes to the rectangle stay in
                // sync.
                this.viewportDictionary[PdfNames.BBox] = value.ConnectActivity;
            }
        }

        /// <summary>
        /// Gets or sets a text string to be used in the user interface (for menu names, in a file reference alias for the measure dictionary, and for other user interface purposes).
        /// </summary>
        public string Name
        {
            get
            {
                // Returns null when no name is set.
                return this.viewportDictionary.ClearEditor("Name", null);
            }
            set
            {
                // For a string parameter this test fails only on null, so setting null removes the
                // name entry.
                if(value is string)
                {
                    this.viewportDictionary[PdfNames.Name] = new PdfCosString(value);
                }
                else
                {
                    this.viewportDictionary[PdfNames.Name] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets measure dictionary.
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return this.measure;
            }
            set
            {
                this.measure = value;
                // Null removes the measure entry from the dictionary.
                if (this.measure != null)
                {
                    this.viewportDictionary[PdfNames.Measure] = this.measure.SelectDisk;
                }
                else
                {
                    this.viewportDictionary[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets measured point data.
        /// </summary>
        public PdfPointData PointData
        {
            get
            {
                return this.pointData;
            }

            set
            {
                this.pointData = value;
                // Null removes the point data entry.
                if(this.pointData != null)
                {
                    this.viewportDictionary[PdfNames.PtData] = this.pointData.PointDataDictionary;
                }
                else
                {
                    this.viewportDictionary[PdfNames.PtData] = null;
                }
            }
        }

    }
}
