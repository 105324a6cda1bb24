using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Functions;
using MivaFen.GraphicsModel;
using MivaFen.GraphicsModel.ColorSpaces;
using MivaFen.Resources;
using MivaFen.VectorGraphics;

namespace MivaFen
{
    /// <summary>
    /// Represents viewer preferences.
    /// </summary>
    public class PdfViewerPreferences
    {
        MivaFen.Core.Cos.PdfCosDictionary syncObjectHandle;

        /// <summary>
        /// Initializes a new instance of the PdfViewerPreferences class
        /// </summary>
        public PdfViewerPreferences()
            : this(new MivaFen.Core.Cos.PdfCosDictionary())
        {
        }

        /// <summary>
        /// The wrapper keeps the dictionary it is given rather than a copy, so every setter edits
        /// that dictionary in place and changes show through CosDictionary and any other holder of
        /// it.
        /// </summary>
        internal PdfViewerPreferences(MivaFen.Core.Cos.PdfCosDictionary syncObjectHandle)
        {
            this.syncObjectHandle = syncObjectHandle;
        }

        /// <summary>
        /// Gets dictionary object associated with current PdfViewerPreferences object
        /// </summary>
        public MivaFen.Core.Cos.PdfCosDictionary CosDictionary { get { return this.syncObjectHandle; } }

        /// <summary>
        /// A flag specifying whether to hide the viewer application's tool bars when the document is active. Default value: false.
        /// </summary>
        public bool HideToolbar {
            get {
                // When the key is absent the getter returns false, so an unset flag and an
                // explicit false read the same.
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.HideToolbar, false);
            }
            set {
                // Unlike the enum properties, boolean setters always write the key, even when the
                // value equals the default.
                this.syncObjectHandle[MivaFen.Core.PdfNames.HideToolbar] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A flag specifying whether to hide the viewer application's menu bar when the document is active. Default value: false.
        /// </summary>
        public bool HideMenubar {
            get {
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.HideMenubar, false);
            }
            set {
                this.syncObjectHandle[MivaFen.Core.PdfNames.HideMenubar] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A flag specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), 
        /// leaving only the document's contents displayed. Default value: false.
        /// </summary>
        public bool HideWindowUI {
            get {
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.HideWindowUI, false);
            }
            set {
                this.syncObjectHandle[MivaFen.Core.PdfNames.HideWindowUI] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A flag specifying whether to resize the document's window to fit the size of the first displayed page. Default value: false.
        /// </summary>
        public bool FitWindow {
            get {
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.FitWindow, false);
            }
            set {
                this.syncObjectHandle[MivaFen.Core.PdfNames.FitWindow] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A flag specifying whether to position the document's window in the center of the screen. Default value: false.
        /// </summary>
        public bool CenterWindow {
            get {
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.CenterWindow, false);
            }
            set {
                this.syncObjectHandle[MivaFen.Core.PdfNames.CenterWindow] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A flag specifying whether the window's title bar should display the document title taken from the Title entry of the document information dictionary. 
        /// If false, the title bar should instead display the name of the PDF file containing the document. Default value: false.
        /// </summary>
        public bool DisplayDocumentTitle {
            get {
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.DisplayDocTitle, false);
            }
            set {
                this.syncObjectHandle[MivaFen.Core.PdfNames.DisplayDocTitle] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// The document's page mode, specifying how to display the document on exiting full-screen mode.
        /// </summary>
        public PdfDisplayMode NonFullScreenPageMode {
            get {
                PdfDisplayMode result = PdfDisplayMode.UseNone;
                // A missing key is read as "UseNone"; any name the chain below does not list also
                // falls through to UseNone.
                string keyValueAsName = this.syncObjectHandle.GetKeyValueAsString(MivaFen.Core.PdfNames.NonFullScreenPageMode, "UseNone");
                if (keyValueAsName == "UseNone") {
                    result = PdfDisplayMode.UseNone;
                }
                else if (keyValueAsName == "UseOutlines") {
                    result = PdfDisplayMode.UseOutlines;
                }
                else if (keyValueAsName == "UseThumbs") {
                    result = PdfDisplayMode.UseThumbs;
                }
                else if (keyValueAsName == "FullScreen") {
                    result = PdfDisplayMode.FullScreen;
                }
                else if (keyValueAsName == "UseOC") {
                    result = PdfDisplayMode.UseOC;
                }
                else if (keyValueAsName == "UseAttachments") {
                    result = PdfDisplayMode.UseAttachments;
                }
                return result;
            }
            set {
                // Comparing against the decoded current value means assigning UseNone to a
                // dictionary without the key writes nothing, keeping the default implicit.
                if (this.NonFullScreenPageMode != value) {
                    // The written name is the enum member's identifier prefixed with a slash, so
                    // each member name must match the string the getter compares against.
                    this.syncObjectHandle[MivaFen.Core.PdfNames.NonFullScreenPageMode] = new MivaFen.Core.Cos.PdfCosName(@"/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// The page scaling option to be selected when a print dialog is displayed for this PDF file.
        /// </summary>
        public PdfPrintScaling PrintScaling {
            get {
                PdfPrintScaling result = PdfPrintScaling.AppDefault;
                // Any stored name other than AppDefault or None also yields AppDefault.
                string keyValue = this.syncObjectHandle.GetKeyValueAsString(MivaFen.Core.PdfNames.PrintScaling, "AppDefault");
                if (keyValue == "AppDefault") {
                    result = PdfPrintScaling.AppDefault;
                }
                else if (keyValue == "None") {
                    result = PdfPrintScaling.None;
                }
                return result;
            }
            set {
                // As with the other enum setters, the name is written only when it differs from
                // what the getter reports, so AppDefault is never added to a dictionary that lacks
                // the key.
                if (this.PrintScaling != value) {
                    this.syncObjectHandle[MivaFen.Core.PdfNames.PrintScaling] = new MivaFen.Core.Cos.PdfCosName(@"/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// The paper handling option to be 
        /// used when printing the file from the print dialog.
        /// </summary>
        public PdfDuplexPrinting DuplexPrinting {
            get {
                PdfDuplexPrinting result = PdfDuplexPrinting.None;
                // A missing key and any unrecognized name both decode to None, matching how the
                // setter stores None by removal.
                string keyValue = this.syncObjectHandle.GetKeyValueAsString(MivaFen.Core.PdfNames.Duplex, "None");
                if (keyValue == "None") {
                    result = PdfDuplexPrinting.None;
                }
                else if (keyValue == "Simplex") {
                    result = PdfDuplexPrinting.Simplex;
                }
                else if (keyValue == "DuplexFlipLongEdge") {
                    result = PdfDuplexPrinting.DuplexFlipLongEdge;
                }
                else if (keyValue == "DuplexFlipShortEdge") {
                    result = PdfDuplexPrinting.DuplexFlipShortEdge;
                }
                return result;
            }
            set {
                // The current value is read first, so assigning the value already in effect leaves
                // the dictionary untouched and adds no entry for a default.
                if (this.DuplexPrinting != value) {
                    // None is the getter's fallback for a missing or unrecognized entry, so it is
                    // stored by removing the key rather than by writing a name.
                    if (value == PdfDuplexPrinting.None) {
                        this.syncObjectHandle[MivaFen.Core.PdfNames.Duplex] = null;
                    }
                    else {
                        this.syncObjectHandle[MivaFen.Core.PdfNames.Duplex] = new MivaFen.Core.Cos.PdfCosName(@"/" + value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// A flag specifying whether the PDF page size should be used to select the input paper tray. 
        /// This setting influences only the preset values used to populate the print dialog presented for a PDF file; 
        /// it has no effect if the Print dialog is suppressed programmatically.
        /// </summary>
        public bool PickTrayByPdfSize {
            get {
                return this.syncObjectHandle.GetKeyValueAsBool(MivaFen.Core.PdfNames.PickTrayByPDFSize, false);
            }
            set {
                this.syncObjectHandle[MivaFen.Core.PdfNames.PickTrayByPDFSize] = new MivaFen.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// The page numbers used to initialize the print dialog box when the file is printed. The first page of the PDF file has the index 1.
        /// </summary>
        public int[] PrintPageRange {
            get {
                int[] pageRanges = null;
                // An entry that is present but not an array is treated like a missing entry and
                // yields null.
                MivaFen.Core.Cos.PdfCosArray rangeArray = this.syncObjectHandle[MivaFen.Core.PdfNames.PrintPageRange] as MivaFen.Core.Cos.PdfCosArray;
                if (rangeArray != null) {
                    pageRanges = rangeArray.InsertEmulator();
                }
                return pageRanges;
            }
            set {
                // A null value removes the entry from the dictionary, so the getter returns null
                // again instead of an empty array.
                if (value == null) {
                    this.syncObjectHandle[MivaFen.Core.PdfNames.PrintPageRange] = null;
                }
                else if (value.Length % 2 == 1) {
                    // Odd lengths are rejected so the flat array always splits into start and end
                    // pairs; for example { 1, 3, 7, 9 } means pages 1 to 3 and 7 to 9.
                    throw new System.ArgumentException("Page range array must contain even number of elements - one digit for start page and onbe digit for end page.");
                }
                else {
                    this.syncObjectHandle[MivaFen.Core.PdfNames.PrintPageRange] = new MivaFen.Core.Cos.PdfCosArray(value);;
                }
            }
        }

        /// <summary>
        /// The number of copies to be printed when the print dialog is opened for this file. 
        /// Default value: 1.
        /// </summary>
        public int NumberOfCopies {
            get {
                // When the entry is absent this falls back to 1, so a fresh dictionary reports one
                // copy.
                return this.syncObjectHandle.ChangeConnection("NumCopies", 1);
            }
            set {
                // The value is stored as given, with no range check, so zero or negative counts
                // reach the dictionary unchanged.
                this.syncObjectHandle[MivaFen.Core.PdfNames.NumCopies] = new MivaFen.Core.Cos.PdfCosNumber(value);
            }
        }
    }
}
