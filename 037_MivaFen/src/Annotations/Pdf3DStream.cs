namespace MivaFen.Annotations
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Wpf;
    using System;
    using System.IO;

    /// <summary>
    /// Specifies 3d stream.
    /// </summary>
    public class Pdf3DStream
    {
        private PdfCosDictionary __cosDict;
        private PdfJavaScriptBlock __onInstantiate;
        private Pdf3DViewCollection __views;
        private Pdf3DView __defaultView;
        private Pdf3DAnimation __animation;

        /// <summary>
        /// Creates new 3D stream.
        /// </summary>
        public Pdf3DStream()
        {
            // The dictionary is created as a stream so that Content can cast it to PdfCosStream; a
            // plain dictionary would make that cast yield null.
            this.__cosDict = new PdfCosStream();
            this.__cosDict[PdfNames.Type] = PdfNames._3D;
            this.__cosDict[PdfNames.Subtype] = PdfNames.U3D;
            PdfCosArray views = new PdfCosArray();
            // The view array is stored in the dictionary before the collection wraps it, so later
            // Add and Remove calls on Views edit the same array that is written out.
            this.__cosDict[PdfNames.VA] = views;
            this.__views = new Pdf3DViewCollection(views);
        }

        /// <summary>
        /// Initializes new instance of Pdf3DStream class over existing 3D stream.
        /// </summary>
        /// <param name="cosDict">Existing 3D stream.</param>
        internal Pdf3DStream(PdfCosDictionary cosDict)
        {
            this.__cosDict = cosDict;

            PdfCosArray views = this.__cosDict[PdfNames.VA] as PdfCosArray;

            // A stream without a view array gets an empty one here, so Views is never null and new
            // views always have an array to land in.
            if (views == null)
            {
                views = new PdfCosArray();
                this.__cosDict[PdfNames.VA] = views;
            }

            this.__views = new Pdf3DViewCollection(views);

            // Only a dictionary-valued animation entry is wrapped; any other value leaves
            // Animation null while the entry itself stays untouched.
            PdfCosDictionary animation = this.__cosDict[PdfNames.AN] as PdfCosDictionary;

            if (animation != null)
            {
                this.__animation = new Pdf3DAnimation(animation);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.__cosDict;
            }
            set
            {
                this.__cosDict = value;
            }
        }

        /// <summary>
        /// Gets or sets format of 3d stream.
        /// </summary>
        public Pdf3DStreamFormat Format
        {
            get
            {
                Pdf3DStreamFormat result = Pdf3DStreamFormat.Unknown;

                string subtype = this.__cosDict.GetKeyValueAsString(PdfNames.Subtype, string.Empty);

                // Any subtype other than the two recognised names, including a missing one read as
                // an empty string, maps to Unknown.
                if (subtype == MemoryInfo.BatchBuildMethod(458893))
                {
                    result = Pdf3DStreamFormat.U3D;
                }
                else if (subtype == MemoryInfo.BatchBuildMethod(613248))
                {
                    result = Pdf3DStreamFormat.PRC;
                }

                return result;
            }
            set
            {
                if (value == Pdf3DStreamFormat.U3D)
                {
                    this.__cosDict[PdfNames.Subtype] = new PdfCosName(MemoryInfo.BatchBuildMethod(458893));
                }
                else if (value == Pdf3DStreamFormat.PRC)
                {
                    this.__cosDict[PdfNames.Subtype] = new PdfCosName(MemoryInfo.BatchBuildMethod(613248));
                }
                else
                {
                    // Unknown and any other value are rejected, so Subtype always holds one of the
                    // two recognised names after a set.
                    throw new ArgumentException(MemoryInfo.BatchBuildMethod(613257));
                }
            }
        }

        /// <summary>
        /// Gets or sets content of 3d stream.
        /// </summary>
        public byte[] Content
        {
            get
            {
                // Content can only be read when the dictionary is a stream whose decoded data is a
                // PdfBlockStream; otherwise a cast yields null and the call throws
                // NullReferenceException.
                return ((this.__cosDict as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(613306), MemoryInfo.BatchBuildMethod(613321));
                }

                (this.__cosDict as PdfCosStream).InternalStream = Filter.SelectAssistant(new MemoryStream(value));
                // The Filter entry must agree with the encoding applied to the internal stream, or
                // readers would misread the bytes.
                this.__cosDict[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        /// <summary>
        /// Gets or sets JavaScript action block which is executed before an instance of annotation containing the 3D stream is instantiated and put on the page for the first time. 
        /// </summary>
        public PdfJavaScriptBlock OnInstantiate
        {
            get
            {
                return this.__onInstantiate;
            }
            set
            {
                this.__onInstantiate = value;

                if (this.__onInstantiate != null)
                {
                    // Only the JS entry of the block's dictionary is stored, so a block whose JS
                    // entry is not a dictionary clears OnInstantiate here.
                    PdfCosDictionary javaScript = this.__onInstantiate.CosDictionary[PdfNames.JS] as PdfCosDictionary;
                    // OnInstantiate is not read back when opening an existing stream, so the
                    // property stays null until it is assigned.
                    this.__cosDict[PdfNames.OnInstantiate] = javaScript;
                }
                else
                {
                    this.__cosDict[PdfNames.OnInstantiate] = null;
                }
            }
        }

        /// <summary>
        /// Gets collection of pre-defined views.
        /// </summary>
        public Pdf3DViewCollection Views
        {
            get
            {
                return this.__views;
            }
        }

        /// <summary>
        /// Gets or sets index of the view in collection of pre-defined views which is activated by default.
        /// </summary>
        public int DefaultViewIndex
        {
            get
            {
                return this.__cosDict.GetKeyValueAsInteger(MemoryInfo.BatchBuildMethod(135016), -1);
            }
            set
            {
                // DV is shared by DefaultViewIndex, DefaultViewName and DefaultView; whichever is
                // set last wins, and DefaultView's cached object is not cleared here.
                this.__cosDict[PdfNames.DV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the name of view which is activated by default.
        /// </summary>
        public string DefaultViewName
        {
            get
            {
                return this.__cosDict.GetKeyValueAsString(MemoryInfo.BatchBuildMethod(135016), null);
            }
            set
            {
                if (value != null)
                {
                    // Writing a name replaces any index or view dictionary stored in DV.
                    this.__cosDict[PdfNames.DV] = new PdfCosString(value);
                }
                else
                {
                    this.__cosDict[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets default view which is activated by default.
        /// </summary>
        public Pdf3DView DefaultView
        {
            get
            {
                return this.__defaultView;
            }
            set
            {
                this.__defaultView = value;

                if (this.__defaultView != null)
                {
                    // The view's own dictionary is stored, so later edits to that view show up in
                    // DV; the view is not added to Views.
                    this.__cosDict[PdfNames.DV] = this.__defaultView.CosDictionary;
                }
                else
                {
                    this.__cosDict[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets animation parameters.
        /// </summary>
        public Pdf3DAnimation Animation
        {
            get
            {
                return this.__animation;
            }
            set
            {
                this.__animation = value;

                if (this.__animation != null)
                {
                    this.__cosDict[PdfNames.AN] = this.__animation.CosDictionary;
                }
                else
                {
                    this.__cosDict[PdfNames.AN] = null;
                }
            }
        }
    }
}
