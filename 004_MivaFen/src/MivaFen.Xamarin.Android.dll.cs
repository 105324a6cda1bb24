using System;
using SCG = System.Collections.Generic;
namespace MivaFen
{
    /// <summary>
    /// Container for viewer preferences.
    /// </summary>
    public class PdfViewerPreferences
    {
        Core.Cos.PdfCosDictionary dictionary;

        public PdfViewerPreferences() : this(new Core.Cos.PdfCosDictionary()) { }
        /// <summary>
        /// Wraps the given dictionary without copying it, so every setter writes straight into the
        /// caller's dictionary.
        /// </summary>
        internal PdfViewerPreferences(Core.Cos.PdfCosDictionary dictionary) { this.dictionary = dictionary; }
        public Core.Cos.PdfCosDictionary CosDictionary { get { return this.dictionary; } }
        /// <summary>
        /// Gets or sets hide toolbar flag.
        /// </summary>
        public bool HideToolbar
        {
            // An absent key reads as false. The setter always writes an explicit entry, even for
            // false, and never removes the key. The same holds for the other flags.
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.HideToolbar, false); }
            set { this.dictionary[Core.PdfNames.HideToolbar] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets hide menubar flag.
        /// </summary>
        public bool HideMenubar
        {
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.HideMenubar, false); }
            set { this.dictionary[Core.PdfNames.HideMenubar] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets hide window ui.
        /// </summary>
        public bool HideWindowUI
        {
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.HideWindowUI, false); }
            set { this.dictionary[Core.PdfNames.HideWindowUI] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets fit window.
        /// </summary>
        public bool FitWindow
        {
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.FitWindow, false); }
            set { this.dictionary[Core.PdfNames.FitWindow] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets center window.
        /// </summary>
        public bool CenterWindow
        {
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.CenterWindow, false); }
            set { this.dictionary[Core.PdfNames.CenterWindow] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets display document title flag.
        /// </summary>
        public bool DisplayDocumentTitle
        {
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.DisplayDocTitle, false); }
            set { this.dictionary[Core.PdfNames.DisplayDocTitle] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets document display mode when document is not in full screen mode.
        /// </summary>
        public PdfDisplayMode NonFullScreenPageMode
        {
            get
            {
                PdfDisplayMode mode = PdfDisplayMode.UseNone;

                // An absent key, or a name not listed below, yields UseNone.
                string name = (string)this.dictionary.GetKeyValueAsString(Core.PdfNames.NonFullScreenPageMode, "UseNone");
                if (name == "UseNone") mode = PdfDisplayMode.UseNone;
                else if (name == "UseOutlines") mode = PdfDisplayMode.UseOutlines;
                else if (name == "UseThumbs") mode = PdfDisplayMode.UseThumbs;
                else if (name == "FullScreen") mode = PdfDisplayMode.FullScreen;
                else if (name == "UseOC") mode = PdfDisplayMode.UseOC;
                else if (name == "UseAttachments") mode = PdfDisplayMode.UseAttachments;

                return mode;
            }
            set
            {
                // The key is written only when the value differs from the current reading. Setting
                // UseNone on a dictionary without the key leaves it absent.
                if (this.NonFullScreenPageMode != value)
                {
                    // The stored name is the enum member's name. It must match one of the strings
                    // the getter compares, or it reads back as UseNone.
                    this.dictionary[Core.PdfNames.NonFullScreenPageMode] = new Core.Cos.PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets default print scaling for to be printed documents.
        /// </summary>
        public PdfPrintScaling PrintScaling
        {
            get
            {
                PdfPrintScaling scaling = PdfPrintScaling.AppDefault;

                // Any name other than None, including an absent key, reads as AppDefault.
                string name = (string)this.dictionary.GetKeyValueAsString(Core.PdfNames.PrintScaling, "AppDefault");
                if (name == "AppDefault") scaling = PdfPrintScaling.AppDefault;
                else if (name == "None") scaling = PdfPrintScaling.None;

                return scaling;
            }
            set
            {
                // As with the page mode, the key is written only on a change, so setting
                // AppDefault leaves an absent key absent.
                if (this.PrintScaling != value)
                {
                    this.dictionary[Core.PdfNames.PrintScaling] = new Core.Cos.PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets default duplex printing to be used by print dialogs after PDF document is loaded.
        /// </summary>
        public PdfDuplexPrinting DuplexPrinting
        {
            get
            {
                PdfDuplexPrinting duplex = PdfDuplexPrinting.None;

                string name = (string)this.dictionary.GetKeyValueAsString(Core.PdfNames.Duplex, "None");
                if (name == "None") duplex = PdfDuplexPrinting.None;
                else if (name == "Simplex") duplex = PdfDuplexPrinting.Simplex;
                else if (name == "DuplexFlipLongEdge") duplex = PdfDuplexPrinting.DuplexFlipLongEdge;
                else if (name == "DuplexFlipShortEdge") duplex = PdfDuplexPrinting.DuplexFlipShortEdge;

                return duplex;
            }
            set
            {
                if (this.DuplexPrinting != value)
                {
                    // Choosing None removes the key instead of writing a name; the getter's "None"
                    // default makes an absent key read back as None.
                    this.dictionary[Core.PdfNames.Duplex] = value == PdfDuplexPrinting.None ? null : new Core.Cos.PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets whether printer should pick paper by PDF page size or by printer size.
        /// </summary>
        public bool PickTrayByPdfSize
        {
            get { return this.dictionary.GetKeyValueAsBool(Core.PdfNames.PickTrayByPDFSize, false); }
            set { this.dictionary[Core.PdfNames.PickTrayByPDFSize] = new Core.Cos.PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets default page range to be printed.
        /// </summary>
        public int[] PrintPageRange
        {
            get
            {
                // Returns null when the key is absent or holds something other than an array.
                int[] range = null;
                Core.Cos.PdfCosArray array = this.dictionary[Core.PdfNames.PrintPageRange] as Core.Cos.PdfCosArray;
                if (array != null) range = (array.AttachTemplate());

                return range;
            }
            set
            {
                // Null removes the key, and the getter then returns null.
                if (value == null)
                {
                    this.dictionary[Core.PdfNames.PrintPageRange] = null;
                }
                else if (value.Length % 2 == 1)
                {
                    throw new ArgumentException("Invalid page range");
                }
                else
                {
                    this.dictionary[Core.PdfNames.PrintPageRange] = new Core.Cos.PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets default number of copies to be printed.
        /// </summary>
        public int NumberOfCopies
        {
            // Reads 1 when no copy count is stored.
            get { return (int)this.dictionary.PublishPartition("/NumCopies", 1); }
            set { this.dictionary[Core.PdfNames.NumCopies] = new Core.Cos.PdfCosNumber(value); }
        }
    }
}
