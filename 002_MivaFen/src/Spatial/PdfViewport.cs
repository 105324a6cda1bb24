using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// A viewport (PDF32000-1:2008 12.9.2.1) is an area (a rectangular region) of interest on a page. A viewport has an associated measure indicating the scale and units of user space coordinates towards this viewport. Viewports shall be used only in the document's catalog dictionary.
    /// </summary>
    public class PdfViewport
    {
        PdfCosDictionary cosViewport; //PDF32000-1:2008 12.9.2.2
        PdfStandardRectangle bounds;
        PdfMeasure measure;
        PdfPointData pointData;

        /// <summary>
        /// Initializes a PdfViewport class.
        /// </summary>
        public PdfViewport()
            : base()
        {
            this.cosViewport = new PdfCosDictionaryContainer();
            this.cosViewport[PdfNames.Type] = PdfNames.Viewport;
            // This goes through the setter so that BBox is written to the dictionary at once. A
            // new viewport starts with an empty rectangle at the origin.
            this.Bounds = new PdfStandardRectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Wrappers are built only for entries of the expected type. Any other entry leaves Bounds,
        /// Measure or PointData null while the raw entry stays in the dictionary.
        /// </summary>
        internal PdfViewport(PdfCosDictionary dictionary)
            : base()
        {
            this.cosViewport = dictionary;
            PdfCosArray bounds = this.cosViewport[PdfNames.BBox] as PdfCosArray;
            
            if(bounds != null)
            {
                this.bounds = new PdfStandardRectangle();
                this.bounds.Array = bounds;
            }

            PdfCosDictionary measureDictionary = this.cosViewport[PdfNames.Measure] as PdfCosDictionary;

            if(measureDictionary != null)
            {
                // The factory picks the measure type from the dictionary, for example a
                // rectilinear one.
                this.measure = PdfMeasure.CreateMeasure(measureDictionary);
            }

            PdfCosDictionary pointData = this.cosViewport[PdfNames.PtData] as PdfCosDictionary;

            if (pointData != null)
            {
                this.pointData = new PdfPointData(pointData);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return this.cosViewport; }
        }

        /// <summary>
        /// Gets or sets the rectangle that specifies the region of presentation (PDF32000-1:2008 12.9.2.2).
        /// </summary>
        public PdfStandardRectangle Bounds
        {
            get { return this.bounds; }

            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("Bounds");
                }

                this.bounds = value;
                this.cosViewport[PdfNames.BBox] = this.bounds.Array;
            }
        }

        /// <summary>
        /// Gets or sets the text string that specifies the user-visible label of the viewport (PDF32000-1:2008 12.9.2.2).
        /// </summary>
        public string Name
        {
            get { return this.cosViewport.GetKeyValueAsString("/Name", null); }

            set
            {
                if (value != null)
                {
                    // Setting null removes Name, and the getter then returns null.
                    this.cosViewport[PdfNames.Name] = new PdfCosString(value);
                }
                else
                {
                    this.cosViewport[PdfNames.Name] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the measure dictionary, which defines how to map the device space coordinates of the viewport to user space coordinates (PDF32000-1:2008 12.9.2.2).
        /// </summary>
        public PdfMeasure Measure
        {
            get { return this.measure; }

            set
            {
                this.measure = value;

                if(this.measure != null)
                {
                    // Stores the measure's own dictionary, so later edits to the measure show up
                    // in this viewport.
                    this.cosViewport[PdfNames.Measure] = this.measure.CosDictionary;
                }
                else
                {
                    this.cosViewport[PdfNames.Measure] = null;
                }
                
            }
        }

        /// <summary>
        /// Gets or sets the point data dictionary that captures information about the points of a measured feature (PDF32000-1:2008 12.9.2.2). Specifically this identifies the point type and any extended point attributes.
        /// </summary>
        public PdfPointData PointData
        {
            get { return this.pointData; }

            set
            {
                this.pointData = value;

                if (this.pointData != null)
                {
                    this.cosViewport[PdfNames.PtData] = this.pointData.CosDictionary;
                }
                else
                {
                    this.cosViewport[PdfNames.PtData] = null;
                }
            }
        }
    }
}
