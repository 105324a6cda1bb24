/*
 * Wraps a rich media configuration dictionary, exposing its media subtype as an enum and its
 * instances as a collection that edits the dictionary's Instances array. New configurations get a
 * fresh dictionary typed as a configuration with the Flash subtype, plus instances backed by a new
 * empty asset collection. Loaded configurations reuse the document dictionary and the asset
 * collection passed in. The instance collection is built last because it reads this object's
 * dictionary during its own construction and may add an Instances array to it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    public class PdfRichMediaConfiguration
    {
        private PdfCosDictionary versionCache;
        private PdfRichMediaInstanceCollection rootContainer;

        // create blank, initialize new
        public PdfRichMediaConfiguration()
        {
            // Type and Subtype are written before the instance collection below adds its Instances
            // entry to the same dictionary.
            versionCache = new PdfCosDictionaryContainer();
            versionCache[PdfNames.Type] = PdfNames.RichMediaConfiguration;
            versionCache[PdfNames.Subtype] = PdfNames.Flash;

            // this is passed in while the constructor is still running, and the instance
            // collection reads NavigateMenuItem at once, so versionCache must already be assigned.
            rootContainer = new PdfRichMediaInstanceCollection(this, new PdfRichMediaAssetCollection());
        }

        // create for existing, from versionCache
        internal PdfRichMediaConfiguration(PdfCosDictionary versionCache, PdfRichMediaAssetCollection rootContainer)
        {
            this.versionCache = versionCache;
            // versionCache is assigned on the line above for the same reason as in the public
            // constructor: the instance collection reads this configuration's dictionary straight
            // away.
            this.rootContainer = new PdfRichMediaInstanceCollection(this, rootContainer);
        }

        /// <summary>
        /// The setter swaps the wrapped dictionary but does not rebuild Instances.
        /// </summary>
        internal PdfCosDictionary NavigateMenuItem
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        public PdfRichMediaType MediaType
        {
            get
            {
                // The result is Unknown when the subtype is missing, is not a name, or matches
                // none of the four strings compared below.
                PdfRichMediaType result = PdfRichMediaType.Unknown;

                // get value from version cache convert to named value
                PdfCosName subtypeName = versionCache[PdfNames.Subtype] as PdfCosName;
                if (subtypeName != null)
                {
                    string type = subtypeName.Value;
                    // The four comparisons run in order, and the first match sets the result.
                    if (type == FunctionResolver.OpenNode(450813))
                    {
                        result = PdfRichMediaType.ThreeD;
                    }
                    else if (type == FunctionResolver.OpenNode(453424))
                    {
                        result = PdfRichMediaType.Flash;
                    }
                    else if (type == FunctionResolver.OpenNode(22996))
                    {
                        result = PdfRichMediaType.Sound;
                    }
                    else if (type == FunctionResolver.OpenNode(457813))
                    {
                        result = PdfRichMediaType.Video;
                    }
                }

                return result;
            }
            set
            {
                // Unknown writes null under the subtype key and returns early, so the switch below
                // only handles the four concrete types.
                if (value == PdfRichMediaType.Unknown)
                {
                    versionCache[PdfNames.Subtype] = null;
                    return;
                }

                // save value in version cache as named value
                switch (value)
                {
                    case PdfRichMediaType.ThreeD:
                        versionCache[PdfNames.Subtype] = PdfNames._3D;
                        break;
                    case PdfRichMediaType.Flash:
                        versionCache[PdfNames.Subtype] = PdfNames.Flash;
                        break;
                    case PdfRichMediaType.Sound:
                        versionCache[PdfNames.Subtype] = PdfNames.Sound;
                        break;
                    case PdfRichMediaType.Video:
                        versionCache[PdfNames.Subtype] = PdfNames.Video;
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only: the collection is created in the constructor and never replaced.
        /// </summary>
        public PdfRichMediaInstanceCollection Instances
        {
            get { return rootContainer; }
        }
    }
}
