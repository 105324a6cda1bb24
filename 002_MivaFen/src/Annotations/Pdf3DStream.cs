/*
 * Wraps a 3D stream object: a COS stream that holds the compressed 3D data alongside dictionary
 * entries for format, views, default view, animation and instantiation script. Content is
 * Flate-compressed on write and read back through the stream's decoded data. The view array under
 * VA is created if missing and handed to a Pdf3DViewCollection. The animation, default view and
 * script are kept both as cached wrapper fields and as dictionary entries. Three properties share
 * the DV entry, so the one set last decides what it holds.
 */
using System;
using System.IO;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D asset data.
    /// </summary>
    public class Pdf3DStream
    {
        // Fields declarations.
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Cached wrapper objects returned by their getters; each setter also writes the matching
        /// dictionary entry, and the internal constructor restores only views and the animation.
        /// </summary>
        private PdfJavaScriptBlock onInstantiate;
        private Pdf3DViewCollection views;
        private Pdf3DView defaultView;
        private Pdf3DAnimation animation3D;

        /// <summary>
        /// Gets or sets the format of the 3D asset data.
        /// </summary>
        public Pdf3DStreamFormat Format
        {
            get
            {
                Pdf3DStreamFormat returnValue = Pdf3DStreamFormat.Unknown;

                // A missing Subtype reads as an empty string, so both missing and unrecognised
                // formats give Unknown.
                switch (dictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty))
                {
                    case "/U3D":
                        returnValue = Pdf3DStreamFormat.U3D;
                        break;
                    case "/PRC":
                        returnValue = Pdf3DStreamFormat.PRC;
                        break;
                }

                return returnValue;
            }

            set
            {
                switch (value)
                {
                    case Pdf3DStreamFormat.U3D:
                        dictionary[PdfNames.Subtype] = new PdfCosName("/U3D");
                        break;
                    case Pdf3DStreamFormat.PRC:
                        dictionary[PdfNames.Subtype] = new PdfCosName("/PRC");
                        break;
                    // Unknown and any other value are rejected rather than written.
                    default:
                        throw new ArgumentException("Type must be U3D or PRC.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the content of 3D asset.
        /// </summary>
        public byte[] Content
        {
            get
            {
                // Relies on the dictionary being a PdfCosStream, which the public constructor
                // creates, and returns the bytes of its decoded stream.
                return ((dictionary as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(Content), "Content canot be null.");
                }

                (dictionary as PdfCosStream).InternalStream = StreamFilters.FlateEncode(new MemoryStream(value));

                // The data was Flate-compressed just above, so Filter must name FlateDecode for
                // the stream to be read back correctly.
                dictionary[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript that is run when the 3D artwork is instantiated.
        /// </summary>
        public PdfJavaScriptBlock OnInstantiate
        {
            get { return onInstantiate; }
            set
            {
                onInstantiate = value;
                if (onInstantiate != null)
                {
                    // Stores the block's JS entry, not the block's own dictionary, under
                    // OnInstantiate; the getter returns the cached block rather than reading the
                    // dictionary.
                    PdfCosDictionary eventProperties = onInstantiate.CosDictionary[PdfNames.JS] as PdfCosDictionary;
                    dictionary[PdfNames.OnInstantiate] = eventProperties;
                }
                else
                {
                    dictionary[PdfNames.OnInstantiate] = null;
                }
            }
        }

        /// <summary>
        /// Gets the animation views.
        /// </summary>
        public Pdf3DViewCollection Views => views;

        /// <summary>
        /// Gets or sets the default animation view.
        /// </summary>
        public Pdf3DView DefaultView
        {
            get { return defaultView; }
            set
            {
                defaultView = value;
                if (defaultView != null)
                {
                    // DV also backs DefaultViewIndex and DefaultViewName, so setting this replaces
                    // any index or name stored there.
                    dictionary[PdfNames.DV] = defaultView.CosDictionary;
                }
                else
                {
                    dictionary[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of default view.
        /// </summary>
        public int DefaultViewIndex
        {
            // Returns -1 when DV is absent; the same entry may instead hold a view dictionary or a
            // name written by the other default-view properties.
            get { return dictionary.GetKeyValueAsInteger(PdfNames.DV, -1); }
            // Overwrites DV without changing the cached DefaultView field, which keeps returning
            // the earlier object.
            set { dictionary[PdfNames.DV] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the name of the default view.
        /// </summary>
        public string DefaultViewName
        {
            get { return dictionary.GetKeyValueAsString(PdfNames.DV, null); }
            set
            {
                if (value != null)
                {
                    // Also replaces whatever DefaultView or DefaultViewIndex stored in DV; null
                    // removes the entry.
                    dictionary[PdfNames.DV] = new PdfCosString(value);
                }
                else
                {
                    dictionary[PdfNames.DV] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the animation.
        /// </summary>
        public Pdf3DAnimation Animation
        {
            get { return animation3D; }
            set
            {
                animation3D = value;
                if (animation3D != null)
                {
                    dictionary[PdfNames.AN] = animation3D.CosDictionary;
                }
                else
                {
                    dictionary[PdfNames.AN] = null;
                }
            }
        }

        /// <summary>
        /// Instantiate a new object.
        /// </summary>
        public Pdf3DStream()
        {
            dictionary = new PdfCosStream();

            // New streams are typed 3D and default to the U3D format.
            dictionary[PdfNames.Type] = PdfNames._3D;
            dictionary[PdfNames.Subtype] = PdfNames.U3D;

            // The same array instance is stored under VA and passed to the view collection.
            PdfCosArray viewList = new PdfCosArray();
            dictionary[PdfNames.VA] = viewList;
            views = new Pdf3DViewCollection(viewList);
        }

        // Constructor to "open" object.
        internal Pdf3DStream(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // A missing or non-array VA is replaced by a new empty array, so opening a stream can
            // add this entry to its dictionary.
            PdfCosArray viewList = dictionary[PdfNames.VA] as PdfCosArray;
            if (viewList == null)
            {
                viewList = new PdfCosArray();
                dictionary[PdfNames.VA] = viewList;
            }

            views = new Pdf3DViewCollection(viewList);

            // Only an AN dictionary is wrapped; other values leave Animation null. The default
            // view and the instantiation script are not loaded, so their getters return null until
            // set.
            PdfCosDictionary animation = dictionary[PdfNames.AN] as PdfCosDictionary;
            if (animation != null)
            {
                animation3D = new Pdf3DAnimation(animation);
            }
        }

        // Expose internal data structure.
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }

            // Replacing the dictionary does not rebuild views or the animation, which stay bound
            // to the previous dictionary's entries.
            set
            {
                dictionary = value;
            }
        }
    }
}
