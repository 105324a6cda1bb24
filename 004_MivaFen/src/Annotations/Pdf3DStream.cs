using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System;
using System.IO;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D Stream.
    /// </summary>
    public class Pdf3DStream
    {
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// These wrappers are cached, so getters return the same objects that were assigned or
        /// built at load time.
        /// </summary>
        private PdfJavaScriptBlock onInstantiateScript;
        private Pdf3DViewCollection viewCollection;
        private Pdf3DView defaultView;
        private Pdf3DAnimation streamAnimation;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DStream"/> class.
        /// </summary>
        public Pdf3DStream()
        {
            // The dictionary is created as a stream because Content reads and writes it as a
            // PdfCosStream.
            cosDictionary = new PdfCosStream();
            cosDictionary[PdfNames.Type] = PdfNames._3D;
            cosDictionary[PdfNames.Subtype] = PdfNames.U3D;

            // The views array is created up front so Views is never null.
            PdfCosArray views = new PdfCosArray();
            cosDictionary[PdfNames.VA] = views;

            viewCollection = new Pdf3DViewCollection(views);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DStream"/> class.
        /// </summary>
        /// <param name="cosDictionary">A cos dictionary that represents the 3D stream.</param>
        internal Pdf3DStream(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            // A missing or non-array entry is replaced with an empty array, so Views is always
            // backed by an array in this dictionary.
            PdfCosArray views = this.cosDictionary[PdfNames.VA] as PdfCosArray;
            if (views == null)
            {
                views = new PdfCosArray();
                this.cosDictionary[PdfNames.VA] = views;
            }
            this.viewCollection = new Pdf3DViewCollection(views);

            // Animation stays null unless the dictionary already holds one.
            PdfCosDictionary animation = this.cosDictionary[PdfNames.AN] as PdfCosDictionary;
            if (animation != null)
            {
                this.streamAnimation = new Pdf3DAnimation(animation);
            }
        }

        /// <summary>
        /// Gets a cos dictionary that represents <see cref="Pdf3DStream"/> cos node.
        /// </summary>
        internal PdfCosDictionary ExtractDisk
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        /// <summary>
        /// Gets or sets <see cref="Pdf3DStream"/> format.
        /// </summary>
        public Pdf3DStreamFormat Format
        {
            get
            {
                // A missing subtype, or one matching neither known format, reads as Unknown.
                Pdf3DStreamFormat format = Pdf3DStreamFormat.Unknown;
                string subtype = cosDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
                if (subtype == FunctionResolver.OpenNode(457622))
                {
                    format = Pdf3DStreamFormat.U3D;
                }
                else if (subtype == FunctionResolver.OpenNode(624930))
                {
                    format = Pdf3DStreamFormat.PRC;
                }
                return format;
            }
            set
            {
                switch (value)
                {
                    case Pdf3DStreamFormat.U3D:
                        cosDictionary[PdfNames.Subtype] = new PdfCosName(FunctionResolver.OpenNode(457622));
                        break;
                    case Pdf3DStreamFormat.PRC:
                        cosDictionary[PdfNames.Subtype] = new PdfCosName(FunctionResolver.OpenNode(624930));
                        break;
                    // Only U3D and PRC can be written; Unknown and any other value throw.
                    default:
                        throw new ArgumentException(FunctionResolver.OpenNode(624939));
                }
            }
        }

        /// <summary>
        /// Gets or sets an array that represents decoded contents of 3D Stream.
        /// </summary>
        public byte[] Content
        {
            get
            {
                // This requires the dictionary to be a PdfCosStream whose decoded stream is a
                // PdfBlockStream.
                return ((cosDictionary as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(624988), FunctionResolver.OpenNode(625003));
                }

                (cosDictionary as PdfCosStream).InternalStream = Filter.RemoveStream(new MemoryStream(value));
                // The filter entry is set together with the new data, overwriting any earlier
                // filter.
                cosDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        /// <summary>
        /// Gets or sets javascript action invoked when the 3D artwork is first instantiated.
        /// </summary>
        public PdfJavaScriptBlock OnInstantiate
        {
            get { return onInstantiateScript; }
            set
            {
                this.onInstantiateScript = value;
                if (onInstantiateScript != null)
                {
                    // The script's JS entry is stored here, not the script's own dictionary; if
                    // that entry is not a dictionary, null is written.
                    PdfCosDictionary jsCosDictionary = onInstantiateScript.NavigateMenuItem[PdfNames.JS] as PdfCosDictionary;
                    this.cosDictionary[PdfNames.OnInstantiate] = jsCosDictionary;
                }
                else
                {
                    this.cosDictionary[PdfNames.OnInstantiate] = null;
                }
            }
        }

        /// <summary>
        /// Gets views collection.
        /// </summary>
        public Pdf3DViewCollection Views
        {
            get { return viewCollection; }
        }

        /// <summary>
        /// Gets or sets default view.
        /// </summary>
        public Pdf3DView DefaultView
        {
            get { return defaultView; }
            set
            {
                // DefaultView, DefaultViewIndex and DefaultViewName all write the same entry, so
                // the last one set wins. This getter returns the cached view and does not follow
                // later writes through the index or the name.
                this.defaultView = value;
                if (this.defaultView != null)
                {
                    cosDictionary[PdfNames.DV] = this.defaultView.RebuildToolbar;
                }
                else
                {
                    cosDictionary[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets index of a <see cref="Views"/> collection element that represents default view.
        /// </summary>
        public int DefaultViewIndex
        {
            // Reads as -1 when no index is stored.
            get { return cosDictionary.PublishPartition(FunctionResolver.OpenNode(134742), -1); }
            set { cosDictionary[PdfNames.DV] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the external name of <see cref="Views"/> collection element that represents default view.
        /// </summary>
        public string DefaultViewName
        {
            get { return cosDictionary.NavigateControl(FunctionResolver.OpenNode(134742), null); }
            set
            {
                if (value != null)
                {
                    cosDictionary[PdfNames.DV] = new PdfCosString(value);
                }
                else
                {
                    cosDictionary[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets 3D animation.
        /// </summary>
        public Pdf3DAnimation Animation
        {
            get { return streamAnimation; }
            set
            {
                // The cached animation and the dictionary entry are set together; null clears
                // both.
                streamAnimation = value;
                if (streamAnimation != null)
                {
                    cosDictionary[PdfNames.AN] = streamAnimation.OpenNode;
                }
                else
                {
                    cosDictionary[PdfNames.AN] = null;
                }
            }
        }
    }
}
