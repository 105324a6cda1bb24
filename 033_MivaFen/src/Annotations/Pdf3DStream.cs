using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System;
using System.IO;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a 3D annotation stream that encapsulate 3D artwork.
    /// </summary>
    public class Pdf3DStream
    {
        /// <summary>
        /// Initializes a new instance of the Pdf3DStream class.
        /// </summary>
        public Pdf3DStream()
        {
            // A new 3D stream is typed as U3D and always gets an empty /VA array that the views
            // collection writes into.
            dict = new PdfCosStream();

            dict[PdfNames.Type] = PdfNames._3D;
            dict[PdfNames.Subtype] = PdfNames.U3D;

            PdfCosArray viewsArray = new PdfCosArray();
            dict[PdfNames.VA] = viewsArray;

            views = new Pdf3DViewCollection(viewsArray);
        }

        internal Pdf3DStream(PdfCosDictionary dict)
        {
            this.dict = dict;

            // A stream read without /VA gets an empty array added, so Views is never null and new
            // views are saved.
            PdfCosArray viewsArray = dict[PdfNames.VA] as PdfCosArray;

            if (viewsArray == null)
            {
                viewsArray = new PdfCosArray();
                dict[PdfNames.VA] = viewsArray;
            }

            views = new Pdf3DViewCollection(viewsArray);

            PdfCosDictionary animDict = dict[PdfNames.AN] as PdfCosDictionary;

            if (animDict != null)
            {
                animation = new Pdf3DAnimation(animDict);
            }
        }

        internal PdfCosDictionary Dictionary
        {
            get { return dict; }
            set { dict = value; }
        }

        ///<summary>
        /// Gets or sets the 3D stream format.
        ///</summary>
        public Pdf3DStreamFormat Format
        {
            get
            {
                Pdf3DStreamFormat format = Pdf3DStreamFormat.Unknown;

                string subtype = dict.GetKeyValueAsString(PdfNames.Subtype, "");

                // Only /U3D and /PRC are recognised; anything else reports Unknown.
                if (subtype == "/U3D")
                    format = Pdf3DStreamFormat.U3D;

                if (subtype == "/PRC")
                    format = Pdf3DStreamFormat.PRC;

                return format;
            }
            set
            {
                switch (value)
                {
                    case Pdf3DStreamFormat.U3D:
                        dict[PdfNames.Subtype] = new PdfCosName("/U3D");
                        break;
                    case Pdf3DStreamFormat.PRC:
                        dict[PdfNames.Subtype] = new PdfCosName("/PRC");
                        break;
                    default:
                        // Unknown cannot be written back, so round-tripping an unrecognised format
                        // throws.
                        throw new ArgumentException("Type must be U3D or PRC.");
                }
            }
        }

        /// <summary>
        /// Gets or sets a 3D stream content.
        ///</summary>
        public byte[] Content
        {
            get
            {
                // Content assumes the dictionary is a stream object; a plain dictionary makes the
                // cast yield null.
                PdfCosStream stream = dict as PdfCosStream;

                PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;

                return blockStream.ToArray();
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Content", "Content canot be null.");

                PdfCosStream stream = dict as PdfCosStream;

                // New content replaces the stream data, and /Filter is set to FlateDecode so it is
                // written compressed.
                stream.InternalStream = Filter.Allocate(new MemoryStream(value));

                dict[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        ///<summary>
        /// Gets or sets a JavaScript action to execute when a 3D annotation processing view
        /// is instantiated.
        ///</summary>
        public PdfJavaScriptBlock OnInstantiate
        {
            get { return onInstantiate; }
            set
            {
                onInstantiate = value;
                if (onInstantiate != null)
                {
                    // Only the /JS entry of the block's dictionary is stored; if that entry is not
                    // a dictionary, null is written.
                    PdfCosDictionary jsDict = onInstantiate.Dictionary[PdfNames.JS] as PdfCosDictionary;

                    dict[PdfNames.OnInstantiate] = jsDict;
                }
                else
                {
                    dict[PdfNames.OnInstantiate] = null;
                }
            }
        }

        ///<summary>
        /// Gets 3D stream views collection.
        ///</summary>
        public Pdf3DViewCollection Views
        {
            get { return views; }
        }

        ///<summary>
        /// Gets or sets a 3D stream default view.
        ///</summary>
        public Pdf3DView DefaultView
        {
            // DefaultView, DefaultViewIndex and DefaultViewName all share /DV, so the last one set
            // wins.
            get { return defaultView; }
            set
            {
                defaultView = value;
                if (defaultView != null)
                {
                    dict[PdfNames.DV] = defaultView.Dictionary;
                }
                else
                {
                    dict[PdfNames.DV] = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets a 3D stream default view as index in views collection.
        ///</summary>
        public int DefaultViewIndex
        {
            // Returns -1 when /DV is absent.
            get { return dict.GetKeyValueAsNumber("/DV", -1); }
            set { dict[PdfNames.DV] = new PdfCosNumber(value); }
        }

        ///<summary>
        /// Gets or sets a 3D stream default view as name of the view.
        ///</summary>
        public string DefaultViewName
        {
            get { return dict[PdfNames.DV] is PdfCosString ? dict.GetKeyValueAsString(PdfNames.DV, null) : null; }
            set
            {
                if (value != null)
                {
                    dict[PdfNames.DV] = new PdfCosString(value);
                }
                else
                {
                    dict[PdfNames.DV] = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets a 3D annotation behaviour when a 3D artwork contains animations.
        ///</summary>
        public Pdf3DAnimation Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                if (animation != null)
                {
                    dict[PdfNames.AN] = animation.Dictionary;
                }
                else
                {
                    dict[PdfNames.AN] = null;
                }
            }
        }

        private PdfCosDictionary dict;

        private PdfJavaScriptBlock onInstantiate;
        private Pdf3DViewCollection views;
        private Pdf3DView defaultView;
        private Pdf3DAnimation animation;
    }
}
