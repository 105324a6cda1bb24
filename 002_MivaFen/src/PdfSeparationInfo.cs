/*
 * Wraps a separation-info dictionary that names a device colorant, the pages it applies to and an
 * optional alternate color space. When the dictionary is read from a file, its /Pages entries are
 * references to page objects, and the reader turns them into page indices. The color space is
 * parsed once into a field at the same time. The colorant and color-space properties write into
 * the dictionary, while Pages only replaces the cached array.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen
{
    /// <summary>
    /// Represents a separation information for PostScript handling.
    /// </summary>
    public class PdfSeparationInfo
    {
        private PdfCosDictionary cosDictionary;
        private int[] pages;
        /// <summary>
        /// Parsed from /ColorSpace only when that entry is an array; null otherwise.
        /// </summary>
        private PdfColorSpace colorSpace;

        #region public PdfSeparationInfo()

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSeparationInfo"/> class.
        /// </summary>
        public PdfSeparationInfo()
        {
            // A new instance has pages and colorSpace still null; only the colorant entry is set.
            cosDictionary = new PdfCosDictionary();
            cosDictionary["/DeviceColorant"] = new PdfCosName("/Black");
        }

        #endregion public PdfSeparationInfo()

        internal PdfSeparationInfo(PdfCosDictionary cosDictionary, PdfFileReader document)
        {
            this.cosDictionary = cosDictionary;
            // The /Pages entry is required here, since its Length is read directly.
            var pageArray = cosDictionary[PdfNames.Pages] as PdfCosArray;
            pages = new int[pageArray.Length];
            for (int i = 0; i < pages.Length; i++)
            {
                // Each entry is either an indirect reference, giving its object number, or a
                // direct dictionary container carrying the number it had in the file; any other
                // entry keeps -1, which skips the lookup and is stored as -1.
                long o = -1;
                var reference = pageArray[i] as PdfCosIndirectReference;
                if (reference != null)
                {
                    o = reference.ObjectNumber;
                }
                else
                {
                    var dictionary = pageArray[i] as PdfCosDictionaryContainer;
                    if (dictionary != null)
                    {
                        o = dictionary.OriginalObjectNumber;
                    }
                }

                if (o != -1)
                {
                    // Maps the object number to the page's index in the document, which is then
                    // narrowed to int for the array.
                    o = document.GetPageIndex(o);
                }

                pages[i] = (int)o;
            }

            var colorSpaceArray = cosDictionary[PdfNames.ColorSpace] as PdfCosArray;
            if (colorSpaceArray != null)
            {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceArray);
            }
        }

        internal PdfCosDictionary CosObject
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        /// <summary>
        /// Gets or sets embedded page numbers where color separation should be applied.
        /// </summary>
        public int[] Pages
        {
            get { return pages; }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Pages", "Pages cannot be null.");
                }

                pages = value;
            }
        }

        #region public string DeviceColorant

        /// <summary>
        /// Gets or sets the name of a device colorant that should be used for the extraction of color information for specified pages.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value cannot be null or empty.</exception>
        public string DeviceColorant
        {
            get
            {
                // A name value comes back without its leading slash and passed through DecodeName,
                // so the default /Black reads as Black; a string value is returned as stored.
                var dc = cosDictionary.GetKeyValueAsString("/DeviceColorant", "");
                if (dc.Length > 0)
                {
                    if (dc[0] == '/')
                    {
                        dc = dc.Substring(1);
                        dc = PdfSyntaxHelper.DecodeName(dc);
                    }
                }

                return dc;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("DeviceColorant", "DeviceColorant cannot be null or empty.");
                }

                // The leading slash picks the type: /Cyan is stored as a name and read back as
                // Cyan, while Cyan is stored as a PDF string.
                if (value.StartsWith("/"))
                {
                    cosDictionary["/DeviceColorant"] = new PdfCosName(value);
                }
                else
                {
                    cosDictionary["/DeviceColorant"] = new PdfCosString(value);
                }
            }
        }

        #endregion public string DeviceColorant

        /// <summary>
        /// Gets or sets alternate color space for specified colorant.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return colorSpace; }
            set
            {
                colorSpace = value;
                if (colorSpace == null)
                {
                    cosDictionary.RemoveKey("/ColorSpace");
                }
                else
                {
                    cosDictionary[PdfNames.ColorSpace] = value.CosObject;
                }
            }
        }
    }
}
