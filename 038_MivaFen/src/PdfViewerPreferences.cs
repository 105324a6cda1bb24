using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents a PDF viewer preferences.
    /// </summary>
    public class PdfViewerPreferences
    {
        #region Members and accessors
        private PdfCosDictionary _addressInstance;

        /// <summary>
        /// Represents a PDF viewer preferences.
        /// </summary>
        public PdfViewerPreferences()
            : this(new PdfCosDictionary())
        {
        }

        /// <summary>
        /// Represents a PDF viewer preferences.
        /// </summary>
        /// <param name="addressInstance">The underlying dictionary.</param>
        internal PdfViewerPreferences(PdfCosDictionary addressInstance)
        {
            // The dictionary is kept by reference, not copied, so every setter edits it in place
            // and changes show through CosDictionary.
            _addressInstance = addressInstance;
        }

        /// <summary>
        /// Gets the underlying COS dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            { return _addressInstance; }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets value indicating whether to hide tool-bar.
        /// </summary>
        public bool HideToolbar
        {
            // An absent key reads as false, so the getter cannot tell an explicit false from no
            // entry. The setter always writes an explicit boolean and never removes the key.
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.HideToolbar, false); }
            set { _addressInstance[PdfNames.HideToolbar] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets value indicating whether to hide menu-bar.
        /// </summary>
        public bool HideMenubar
        {
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.HideMenubar, false); }
            set { _addressInstance[PdfNames.HideMenubar] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets value indicating whether to hide user interface elements.
        /// </summary>
        public bool HideWindowUI
        {
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.HideWindowUI, false); }
            set { _addressInstance[PdfNames.HideWindowUI] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets value indicating whether to fit window.
        /// </summary>
        public bool FitWindow
        {
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.FitWindow, false); }
            set { _addressInstance[PdfNames.FitWindow] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets value indicating whether to center window.
        /// </summary>
        public bool CenterWindow
        {
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.CenterWindow, false); }
            set { _addressInstance[PdfNames.CenterWindow] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Display document title instead of viewer name in window when document is opened.
        /// </summary>
        public bool DisplayDocumentTitle
        {
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false); }
            set { _addressInstance[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the document's page mode, specifying how to display the document on exiting full-screen mode.
        /// </summary>
        public PdfDisplayMode NonFullScreenPageMode
        {
            get
            {
                PdfDisplayMode displayMode = PdfDisplayMode.UseNone;
                // The string is compared without a leading slash, so GetKeyValueAsString must
                // return the bare name. Any name not listed falls through to UseNone.
                String value = _addressInstance.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, "UseNone");
                if (value == "UseNone")
                {
                    displayMode = PdfDisplayMode.UseNone;
                }
                else if (value == "UseOutlines")
                {
                    displayMode = PdfDisplayMode.UseOutlines;
                }
                else if (value == "UseThumbs")
                {
                    displayMode = PdfDisplayMode.UseThumbs;
                }
                else if (value == "FullScreen")
                {
                    displayMode = PdfDisplayMode.FullScreen;
                }
                else if (value == "UseOC")
                {
                    displayMode = PdfDisplayMode.UseOC;
                }
                else if (value == "UseAttachments")
                {
                    displayMode = PdfDisplayMode.UseAttachments;
                }
                return displayMode;
            }
            set
            {
                if (this.NonFullScreenPageMode != value)
                {
                    // Writes only when the mode differs from what is read back. An absent or
                    // unrecognised key reads as UseNone, so setting UseNone on such a dictionary
                    // writes nothing. The stored name is "/" plus the enum member's name, e.g.
                    // UseOutlines becomes "/UseOutlines".
                    _addressInstance[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets paper handling option to use when printing the file from the print dialog.
        /// </summary>
        public PdfPrintScaling PrintScaling
        {
            get
            {
                PdfPrintScaling printScaling = PdfPrintScaling.AppDefault;
                String value = _addressInstance.GetKeyValueAsString(PdfNames.PrintScaling, "AppDefault");
                // Only the bare names AppDefault and None are recognised. Every other value maps
                // to AppDefault.
                if (value == "AppDefault")
                {
                    printScaling = PdfPrintScaling.AppDefault;
                }
                else if (value == "None")
                {
                    printScaling = PdfPrintScaling.None;
                }
                return printScaling;
            }
            set
            {
                // As with the page mode, an unrecognised stored value reads as AppDefault, so
                // assigning AppDefault does not overwrite it.
                if (this.PrintScaling != value)
                {
                    _addressInstance[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets paper handling option to use when printing the file from the print dialog.
        /// </summary>
        public PdfDuplexPrinting DuplexPrinting
        {
            get
            {
                PdfDuplexPrinting duplexPrinting = PdfDuplexPrinting.None;
                String value = _addressInstance.GetKeyValueAsString(PdfNames.Duplex, "None");
                if (value == "None")
                {
                    duplexPrinting = PdfDuplexPrinting.None;
                }
                else if (value == "Simplex")
                {
                    duplexPrinting = PdfDuplexPrinting.Simplex;
                }
                else if (value == "DuplexFlipLongEdge")
                {
                    duplexPrinting = PdfDuplexPrinting.DuplexFlipLongEdge;
                }
                else if (value == "DuplexFlipShortEdge")
                {
                    duplexPrinting = PdfDuplexPrinting.DuplexFlipShortEdge;
                }
                return duplexPrinting;
            }
            set
            {
                // The comparison goes through the getter, so a stored unrecognised value already
                // counts as None and assigning None leaves it in place.
                if (this.DuplexPrinting != value)
                {
                    if (value == PdfDuplexPrinting.None)
                    {
                        // Setting None assigns null to the key rather than writing a "/None" name,
                        // so None is represented only by the key's absence or an unrecognised
                        // value.
                        _addressInstance[PdfNames.Duplex] = null;
                    }
                    else
                    {
                        _addressInstance[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to pick the input paper source by PDF page size.
        /// </summary>
        public bool PickTrayByPdfSize
        {
            // Like the other flags, this defaults to false when absent, and the setter always
            // writes the key.
            get { return _addressInstance.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false); }
            set { _addressInstance[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the page numbers used to initialize the print dialog box when the file is printed.
        /// </summary>
        public int[] PrintPageRange
        {
            get
            {
                int[] result = null;
                // A value stored under this key that is not an array reads as null, the same as an
                // absent key.
                PdfCosArray array = _addressInstance[PdfNames.PrintPageRange] as PdfCosArray;
                if (array != null)
                {
                    result = array.ConvertTo();
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    // A null range removes the key, and the getter then returns null rather than
                    // an empty array.
                    _addressInstance[PdfNames.PrintPageRange] = null;
                }
                else
                {
                    // Entries are taken as start/end pairs, so an odd count is rejected before
                    // anything is stored and the previous range stays. For example, { 1, 3, 5, 5 }
                    // holds two pairs, but { 1, 3, 5 } throws.
                    if ((value.Length % 2) == 1)
                    {
                        throw new ArgumentException("Page range array length must be multiple of 2.");
                    }
                    else
                    {
                        _addressInstance[PdfNames.PrintPageRange] = new PdfCosArray(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the default number of copies to be printed.
        /// </summary>
        public int NumberOfCopies
        {
            // An absent key reads as 1. The setter stores any int unchecked, including zero and
            // negative values.
            get { return _addressInstance.GetKeyValueAsInt(PdfNames.NumCopies, 1); }
            set { _addressInstance[PdfNames.NumCopies] = new PdfCosNumber(value); }
        }
        #endregion
    }
}
