using System;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Defines how the document is presented on the screen or in print.
    /// </summary>
    public class PdfViewerPreferences
    {
        #region Private fields

        /// <summary>
        /// All preferences are read from and written into this one dictionary; a getter on an
        /// absent key returns the stated default.
        /// </summary>
        private PdfCosDictionary _cosDictionary;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes PdfViewerPreferences.
        /// </summary>
        public PdfViewerPreferences()
            : this(new PdfCosDictionary())
        {
        }

        internal PdfViewerPreferences(PdfCosDictionary cosDictionary)
        {
            _cosDictionary = cosDictionary;
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Gets a PdfCosDictionary stored in this viewer preferences.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return _cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether to hide the viewer application's tool bars when the document is active.
        /// </summary>
        public bool HideToolbar
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.HideToolbar, false);
            }
            set
            {
                _cosDictionary[PdfNames.HideToolbar] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether to hide the viewer application's menu bar when the document is active.
        /// </summary>
        public bool HideMenubar
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.HideMenubar, false);
            }
            set
            {
                _cosDictionary[PdfNames.HideMenubar] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), leaving only the document's 
        /// contents displayed.
        /// </summary>
        public bool HideWindowUI
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.HideWindowUI, false);
            }
            set
            {
                _cosDictionary[PdfNames.HideWindowUI] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether to resize the document's window to fit the size of the first displayed page.
        /// </summary>
        public bool FitWindow
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.FitWindow, false);
            }
            set
            {
                _cosDictionary[PdfNames.FitWindow] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether to position the document's window in the center of the screen.
        /// </summary>
        public bool CenterWindow
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.CenterWindow, false);
            }
            set
            {
                _cosDictionary[PdfNames.CenterWindow] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether the window's title bar should display the document title taken from
        /// the Title entry of the document information dictionary. If false, the title bar should instead display the name of
        /// the Pdf file containing the document.
        /// </summary>
        public bool DisplayDocumentTitle
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false);
            }
            set
            {
                _cosDictionary[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a PdfDisplayMode value specifying the document to be displayed when exiting full-screen mode.
        /// </summary>
        public PdfDisplayMode NonFullScreenPageMode
        {
            get
            {
                PdfDisplayMode result = PdfDisplayMode.UseNone;

                // Any unrecognised name falls through to UseNone, the same as a missing entry.
                string value = _cosDictionary.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, "/UseNone");

                if (value == "/UseNone")
                {
                    result = PdfDisplayMode.UseNone;
                }
                else if (value == "/UseOutlines")
                {
                    result = PdfDisplayMode.UseOutlines;
                }
                else if (value == "/UseThumbs")
                {
                    result = PdfDisplayMode.UseThumbs;
                }
                else if (value == "/FullScreen")
                {
                    result = PdfDisplayMode.FullScreen;
                }
                else if (value == "/UseOC")
                {
                    result = PdfDisplayMode.UseOC;
                }
                else if (value == "/UseAttachments")
                {
                    result = PdfDisplayMode.UseAttachments;
                }

                return result;
            }
            set
            {
                // Skipped when the value already equals what the getter reports, so assigning the
                // default to a missing entry writes nothing; the stored name is "/" plus the enum
                // member name, which must match the recognised names.
                if (NonFullScreenPageMode != value)
                {
                    _cosDictionary[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets a PdfPrintScaling value that indicates the default paper size handling that should be used when printing the file from within Pdf viewer applications.
        /// </summary>
        public PdfPrintScaling PrintScaling
        {
            get
            {
                PdfPrintScaling result = PdfPrintScaling.AppDefault;

                // Only /AppDefault and /None are recognised; other names read back as AppDefault.
                string value = _cosDictionary.GetKeyValueAsString(PdfNames.PrintScaling, "/AppDefault");

                if (value == "/AppDefault")
                {
                    result = PdfPrintScaling.AppDefault;
                }
                else if (value == "/None")
                {
                    result = PdfPrintScaling.None;
                }

                return result;
            }
            set
            {
                if (PrintScaling != value)
                {
                    _cosDictionary[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets a PdfDuplexPrinting value that indicates the paper handling option to use when printing the file from the print dialog.
        /// </summary>
        public PdfDuplexPrinting DuplexPrinting
        {
            get
            {
                PdfDuplexPrinting result = PdfDuplexPrinting.None;

                string value = _cosDictionary.GetKeyValueAsString(PdfNames.Duplex, "/None");

                if (value == "/None")
                {
                    result = PdfDuplexPrinting.None;
                }
                else if (value == "/Simplex")
                {
                    result = PdfDuplexPrinting.Simplex;
                }
                else if (value == "/DuplexFlipLongEdge")
                {
                    result = PdfDuplexPrinting.DuplexFlipLongEdge;
                }
                else if (value == "/DuplexFlipShortEdge")
                {
                    result = PdfDuplexPrinting.DuplexFlipShortEdge;
                }

                return result;
            }
            set
            {
                if (DuplexPrinting != value)
                {
                    // None is written as a null entry instead of a /None name, and the getter
                    // treats an absent entry as None.
                    if (value == PdfDuplexPrinting.None)
                    {
                        _cosDictionary[PdfNames.Duplex] = null;
                    }
                    else
                    {
                        _cosDictionary[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value specifying whether the Pdf page size is used to select paper trays purpose-
        /// for-purpose-fitting into print media at the time of Pdf file printing by the Pdf viewer.
        /// </summary>
        public bool PickTrayByPdfSize
        {
            get
            {
                return _cosDictionary.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false);
            }
            set
            {
                _cosDictionary[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets an pair of integers representing the starting and ending pages in the Print Pages dialog box that is initially presented for the Pdf file.
        /// </summary>
        public int[] PrintPageRange
        {
            get
            {
                int[] pageRange = null;

                PdfCosArray printPageRangeCosArray = _cosDictionary[PdfNames.PrintPageRange] as PdfCosArray;
                if (printPageRangeCosArray != null)
                {
                    // Returned as a new int array of start and end pairs each time, or null when
                    // the entry is absent or not an array.
                    pageRange = printPageRangeCosArray.ToIntArray();
                }

                return pageRange;
            }
            set
            {
                if (value == null)
                {
                    _cosDictionary[PdfNames.PrintPageRange] = null;
                }
                else
                {
                    // Entries form start and end pairs, so an odd length is rejected before
                    // anything is stored; an empty array passes and is stored.
                    if (value.Length % 2 == 1)
                    {
                        throw new ArgumentException("PrintPageRange array must have an even number of elements.");
                    }

                    _cosDictionary[PdfNames.PrintPageRange] = new PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of copies to be printed when the print dialog is opened for this file. The default number of copies when this entry is not present is 1.
        /// </summary>
        public int NumberOfCopies
        {
            get
            {
                return _cosDictionary.GetKeyValueAsInt("/NumCopies", 1);
            }
            set
            {
                // No range check is made, so zero or negative counts are stored as given.
                _cosDictionary[PdfNames.NumCopies] = new PdfCosNumber(value);
            }
        }

        #endregion
    }
}
