/*
 * Represents one rich media asset as an embedded-file object held in an ActionSet and exposes its
 * name, raw bytes and MIME type. New assets build an empty chain of ActionSet, then FileDesigner,
 * then DiskOptions, which the name and data setters later fill in. Existing assets wrap a
 * dictionary read from the document instead. Each setter rejects empty input before writing
 * through OpenNode into that chain.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    public class PdfRichMediaAsset
    {
        private ActionSet versionCache;

        // create new, initialize new
        public PdfRichMediaAsset()
        {
            // create embedded file without data, needs name and data file to be set
            versionCache = new ActionSet();
            // Both nested objects must exist before AssetData or MimeType are used, because those
            // properties reach through ExtractDisk.OrderMenuItem without any null checks.
            versionCache.ExtractDisk = new FileDesigner();
            versionCache.ExtractDisk.OrderMenuItem = new DiskOptions();
        }

        // create new, initialize from data
        public PdfRichMediaAsset(string assetName, byte[] assetData) : this()
        {
            // Assigning through the property setters means an empty name or a null byte array
            // throws here. The parameterless constructor has already built the chain by this
            // point.
            AssetName = assetName;
            AssetData = assetData;
        }

        // create for existing asset, get from version cache
        internal PdfRichMediaAsset(string assetName, PdfCosDictionary versionCache)
        {
            this.versionCache = new ActionSet(versionCache);
            // The name passed in is used only when the wrapped object has no name of its own, so a
            // name already stored in the dictionary takes precedence.
            if (string.IsNullOrEmpty(AssetName))
            {
                AssetName = assetName;
            }
        }

        internal ActionSet OpenNode
        {
            get
            {
                return versionCache;
            }
            set
            {
                versionCache = value;
            }
        }

        public string AssetName
        {
            get
            {
                return OpenNode.OrderMenuItem;
            }
            set
            {
                // Empty strings are rejected along with null, so this setter never stores an empty
                // name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625384));
                }

                OpenNode.OrderMenuItem = value;
            }
        }

        public byte[] AssetData
        {
            get
            {
                return OpenNode.ExtractDisk.OrderMenuItem.NavigateMenuItem;
            }
            set
            {
                // Only null is rejected here; an empty byte array is accepted.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                OpenNode.ExtractDisk.OrderMenuItem.NavigateMenuItem = value;
            }
        }

        public string MimeType
        {
            get
            {
                return OpenNode.ExtractDisk.OrderMenuItem.OrderMenuItem;
            }
            set
            {
                // Both null and empty MIME types throw.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625437), FunctionResolver.OpenNode(625454));
                }

                OpenNode.ExtractDisk.OrderMenuItem.OrderMenuItem = value;
            }
        }
    }
}
