/*
 * Wraps a PDF separation-info dictionary for one or more pages and exposes its page list, device
 * colorant and color space. The public constructor starts an empty dictionary with a default
 * colorant name. The internal constructor reads an existing dictionary: it turns each page entry
 * into an object number, remaps it through the given reference map, and builds a color space when
 * one is stored as an array. DeviceColorant reads and writes the dictionary directly, and
 * ColorSpace keeps its cached object in step with the dictionary. The Pages setter only changes
 * the field.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen
{
    /// <summary>
    /// Provides PDF separation information for particular PDF page(s).
    /// </summary>
    public class PdfSeparationInfo
    {
        #region Private fields
        private PdfCosDictionary _cosDictionary;
        private int[] _pages;
        private PdfColorSpace _colorSpace;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes PDF separation information for particular PDF page(s).
        /// </summary>
        public PdfSeparationInfo()
        {
            // Only the colorant is filled in here, so Pages and ColorSpace stay null until the
            // caller sets them.
            _cosDictionary = new PdfCosDictionary();
            _cosDictionary["/DeviceColorant"] = new PdfCosName("/Black");
        }

        internal PdfSeparationInfo(PdfCosDictionary cosDictionary, ObjectReferenceMap refMap)
        {
            _cosDictionary = cosDictionary;

            // The dictionary must hold a Pages array, because its Length is read with no null
            // check.
            PdfCosArray pagesCosArray = _cosDictionary[PdfNames.Pages] as PdfCosArray;
            _pages = new int[pagesCosArray.Length];

            for (int i = 0; i < _pages.Length; i++)
            {
                // -1 marks an entry that is neither an indirect reference nor a dictionary
                // container. It skips the remap and is stored as -1.
                long pageIndex = -1;

                PdfCosIndirectReference cosIndirectReference = pagesCosArray[i] as PdfCosIndirectReference;
                if (cosIndirectReference != null)
                {
                    pageIndex = cosIndirectReference.ObjectNumber;
                }
                else
                {
                    PdfCosDictionaryContainer cosDictionaryContainer = pagesCosArray[i] as PdfCosDictionaryContainer;
                    if (cosDictionaryContainer != null)
                    {
                        pageIndex = cosDictionaryContainer.OriginalObjectNumber;
                    }
                }

                if (pageIndex != -1)
                {
                    // The object number from the source file is translated through refMap, so
                    // _pages holds mapped numbers rather than the raw ones.
                    pageIndex = refMap.MapObjectNumber(pageIndex);
                }

                _pages[i] = (int)pageIndex;
            }

            // A color space is built only when the entry is an array; any other form leaves
            // _colorSpace null.
            PdfCosArray colorSpaceCosArray = _cosDictionary[PdfNames.ColorSpace] as PdfCosArray;
            if (colorSpaceCosArray != null)
            {
                _colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceCosArray);
            }
        }

        #endregion
        #region Internal properties

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return _cosDictionary;
            }
            set
            {
                _cosDictionary = value;
            }
        }

        #endregion
        #region Public properties
        /// <summary>
        /// Gets or sets indexes of pages (0 based values).
        /// </summary>
        public int[] Pages
        {
            get
            {
                return _pages;
            }
            set
            {
                // Null is rejected, but an empty array is accepted.
                if (value == null)
                {
                    throw new ArgumentNullException("Pages", "Pages cannot be null.");
                }

                _pages = value;
            }
        }

        /// <summary>
        /// Gets or sets device colorant.
        /// </summary>
        public string DeviceColorant
        {
            get
            {
                // A missing key yields "". A leading slash marks a name, which is stripped and
                // decoded, so "/Black" reads back as "Black"; other strings are returned
                // unchanged.
                string result = _cosDictionary.GetKeyValueAsString("/DeviceColorant", "");

                if (result.Length > 0)
                {
                    if (result[0] == '/')
                    {
                        result = result.Substring(1);

                        result = PdfNameHelper.DecodeName(result);
                    }
                }

                return result;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("DeviceColorant", "DeviceColorant cannot be null or empty.");
                }

                // The leading slash chooses the stored type: "/Cyan" becomes a name and reads back
                // as "Cyan", while "Cyan" is stored as a string.
                if (value.StartsWith("/"))
                {
                    _cosDictionary["/DeviceColorant"] = new PdfCosName(value);
                }
                else
                {
                    _cosDictionary["/DeviceColorant"] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return _colorSpace;
            }
            set
            {
                _colorSpace = value;

                // Clearing the property also removes the dictionary entry, so the field and the
                // dictionary never disagree.
                if (_colorSpace == null)
                {
                    _cosDictionary.Remove("/ColorSpace");
                }
                else
                {
                    // The dictionary receives the color space's own Cos object.
                    _cosDictionary[PdfNames.ColorSpace] = value.CosObject;
                }
            }
        }

        #endregion
    }
}
