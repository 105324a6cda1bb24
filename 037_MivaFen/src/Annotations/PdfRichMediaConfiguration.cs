/*
 * Wraps a PDF rich media configuration dictionary and exposes its media subtype and the list of
 * instances it holds. The instance collection writes each insert, replacement and removal back
 * into the Instances array of this object's Dictionary, reading Dictionary anew on each edit. Its
 * constructor reads configuration.Dictionary, so the dictionary field must be assigned before the
 * collection is created, as both constructors do.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a settings for rich media presentation.
    /// </summary>
    public class PdfRichMediaConfiguration
    {
        private PdfCosDictionary dictionary;
        private PdfRichMediaInstanceCollection instances;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaConfiguration"/> class.
        /// </summary>
        public PdfRichMediaConfiguration()
        {
            // New configurations default to Subtype Flash, so MediaType reads back Flash until it
            // is changed.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaConfiguration;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;

            // Passes a fresh, empty asset collection that no content's Assets refers to; the new
            // dictionary has no Instances array yet, so the collection creates an empty one.
            instances = new PdfRichMediaInstanceCollection(this, new PdfRichMediaAssetCollection());
        }

        internal PdfRichMediaConfiguration(PdfCosDictionary dictionary, PdfRichMediaAssetCollection assets)
        {
            this.dictionary = dictionary;
            // Existing entries of the Instances array become instances built with the supplied
            // assets, and entries that are not dictionaries are skipped.
            this.instances = new PdfRichMediaInstanceCollection(this, assets);
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }

            // Reassigning keeps the current instance list, but later edits through Instances go to
            // the new dictionary's Instances array, created on the next insert or replace if
            // absent.
            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that identifies the type of media.
        /// </summary>
        public PdfRichMediaType MediaType
        {
            get
            {
                var subType = PdfRichMediaType.Unknown;
                // A missing Subtype, one that is not a name, or a name matching none of the four
                // looked-up strings all yield Unknown.
                PdfCosName x = dictionary[PdfNames.Subtype] as PdfCosName;
                if (x != null)
                {
                    string sType = x.Value;
                    if (sType == MemoryInfo.BatchBuildMethod(452371))
                    {
                        subType = PdfRichMediaType.ThreeD;
                    }
                    else if (sType == MemoryInfo.BatchBuildMethod(454872))
                    {
                        subType = PdfRichMediaType.Flash;
                    }
                    else if (sType == MemoryInfo.BatchBuildMethod(22996))
                    {
                        subType = PdfRichMediaType.Sound;
                    }
                    else if (sType == MemoryInfo.BatchBuildMethod(459084))
                    {
                        subType = PdfRichMediaType.Video;
                    }
                }
                return subType;
            }
            set
            {
                // Unknown stores null under Subtype, so the getter then reports Unknown. Every
                // other member maps to one name, for example ThreeD writes PdfNames._3D, and a
                // value outside these cases leaves Subtype unchanged.
                if (value == PdfRichMediaType.Unknown)
                {
                    dictionary[PdfNames.Subtype] = null;
                }
                else
                {
                    switch (value)
                    {
                        case PdfRichMediaType.ThreeD:
                            dictionary[PdfNames.Subtype] = PdfNames._3D;
                            break;
                        case PdfRichMediaType.Flash:
                            dictionary[PdfNames.Subtype] = PdfNames.Flash;
                            break;
                        case PdfRichMediaType.Sound:
                            dictionary[PdfNames.Subtype] = PdfNames.Sound;
                            break;
                        case PdfRichMediaType.Video:
                            dictionary[PdfNames.Subtype] = PdfNames.Video;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a collection of instances associated with this configuration.
        /// </summary>
        public PdfRichMediaInstanceCollection Instances
        {
            get
            {
                return instances;
            }
        }
    }
}
