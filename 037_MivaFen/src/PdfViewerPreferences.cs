using System;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
  /// <summary>
  /// Represents preferences that control behavior of conforming PDF viewer applications.
  /// </summary>
  public class PdfViewerPreferences
  {
    /// <summary>
    /// All properties read and write this dictionary directly, so changes show at once through
    /// CosDictionary.
    /// </summary>
    PdfCosDictionary handlerHeader;

    public PdfViewerPreferences() : this(new PdfCosDictionary()){ }

    /// <summary>
    /// The dictionary passed in is kept, not copied, so this object and its creator share later
    /// edits.
    /// </summary>
    internal PdfViewerPreferences(PdfCosDictionary handlerHeader)
    {
      this.handlerHeader = handlerHeader;
    }

    public PdfCosDictionary CosDictionary { get { return handlerHeader;  } }

    /// <summary>
    /// A flag specifying whether to hide the conforming reader's tool bars when the document is active.
    /// </summary>
    public bool HideToolbar { get { return handlerHeader.GetKeyValueAsBool(PdfNames.HideToolbar, false); } set { handlerHeader[PdfNames.HideToolbar] = new PdfCosBoolean(value); } }

    /// <summary>
    /// A flag specifying whether to hide the conforming reader's menu bar when the document is active.
    /// </summary>
    public bool HideMenubar { get { return handlerHeader.GetKeyValueAsBool(PdfNames.HideMenubar, false); } set { handlerHeader[PdfNames.HideMenubar] = new PdfCosBoolean(value); } }

    /// <summary>
    /// A flag specifying whether to hide user interface elements in the document's window.
    /// </summary>
    public bool HideWindowUI { get { return handlerHeader.GetKeyValueAsBool(PdfNames.HideWindowUI, false); } set { handlerHeader[PdfNames.HideWindowUI] = new PdfCosBoolean(value); } }

    /// <summary>
    /// A flag specifying whether to resize the document's window to fit the size of the first displayed page.
    /// </summary>
    public bool FitWindow { get { return handlerHeader.GetKeyValueAsBool(PdfNames.FitWindow, false); } set { handlerHeader[PdfNames.FitWindow] = new PdfCosBoolean(value); } }

    /// <summary>
    /// A flag specifying whether to position the document's window in the center of the screen.
    /// </summary>
    public bool CenterWindow { get { return handlerHeader.GetKeyValueAsBool(PdfNames.CenterWindow, false); } set { handlerHeader[PdfNames.CenterWindow] = new PdfCosBoolean(value); } }

    /// <summary>
    /// A flag specifying whether the window's title bar should display the document title taken from the
    /// Title entry of the document information dictionary. If false, the title bar should instead display the name of the PDF file
    /// containing the document.
    /// </summary>
    public bool DisplayDocumentTitle { get { return handlerHeader.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false); } set { handlerHeader[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value); } }

    /// <summary>
    /// A name specifying the page mode how the document should be displayed when not in full-screen mode.
    /// </summary>
    public PdfDisplayMode NonFullScreenPageMode
    {
      get
      {
        var result = PdfDisplayMode.UseNone;

        // A missing entry falls back to the UseNone name, so an absent key and an explicit UseNone
        // give the same result.
        var nonFullScreenPageMode = handlerHeader.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, PdfDisplayModeNames.UseNone);

        // Any name not matched below keeps the UseNone initial value instead of throwing.
        if (nonFullScreenPageMode == PdfDisplayModeNames.UseNone)
        {
          result = PdfDisplayMode.UseNone;
        }
        else if (nonFullScreenPageMode == PdfDisplayModeNames.UseOutlines)
        {
          result = PdfDisplayMode.UseOutlines;
        }
        else if (nonFullScreenPageMode == PdfDisplayModeNames.UseThumbs)
        {
          result = PdfDisplayMode.UseThumbs;
        }
        else if (nonFullScreenPageMode == PdfDisplayModeNames.FullScreen)
        {
          result = PdfDisplayMode.FullScreen;
        }
        else if (nonFullScreenPageMode == PdfDisplayModeNames.UseOC)
        {
          result = PdfDisplayMode.UseOC;
        }
        else if (nonFullScreenPageMode == PdfDisplayModeNames.UseAttachments)
        {
          result = PdfDisplayMode.UseAttachments;
        }

        return result;
      }
      set
      {
        // The write happens only when the value differs from what the getter reports. If the
        // stored name is unrecognised, the getter reports UseNone, so setting UseNone leaves that
        // unrecognised name in place.
        if (NonFullScreenPageMode != value)
        {
          handlerHeader[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
        }
      }
    }

    /// <summary>
    /// A name specifying the page scaling option that shall be selected when a print dialog is displayed for this document.
    /// </summary>
    public PdfPrintScaling PrintScaling
    {
      get
      {
        var result = PdfPrintScaling.AppDefault;

        // A missing entry and any unmatched name both read as AppDefault.
        var printScaling = handlerHeader.GetKeyValueAsString(PdfNames.PrintScaling, PdfPrintScalingNames.AppDefault);

        if (printScaling == PdfPrintScalingNames.AppDefault)
        {
          result = PdfPrintScaling.AppDefault;
        }
        else if (printScaling == PdfPrintScalingNames.None)
        {
          result = PdfPrintScaling.None;
        }

        return result;
      }
      set
      {
        // As with the page mode, an unrecognised stored name reads as AppDefault, so setting
        // AppDefault leaves the entry untouched.
        if (PrintScaling != value)
        {
          handlerHeader[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
        }
      }
    }

    /// <summary>
    /// The paper handling option that should be used when printing the file from the print dialog.
    /// </summary>
    public PdfDuplexPrinting DuplexPrinting
    {
      get
      {
        var result = PdfDuplexPrinting.None;

        // A missing entry and any unmatched name both read as None.
        var duplexPrinting = handlerHeader.GetKeyValueAsString(PdfNames.Duplex, PdfDuplexPrintingNames.None);

        if (duplexPrinting == PdfDuplexPrintingNames.None)
        {
          result = PdfDuplexPrinting.None;
        }
        else if (duplexPrinting == PdfDuplexPrintingNames.Simplex)
        {
          result = PdfDuplexPrinting.Simplex;
        }
        else if (duplexPrinting == PdfDuplexPrintingNames.DuplexFlipLongEdge)
        {
          result = PdfDuplexPrinting.DuplexFlipLongEdge;
        }
        else if (duplexPrinting == PdfDuplexPrintingNames.DuplexFlipShortEdge)
        {
          result = PdfDuplexPrinting.DuplexFlipShortEdge;
        }

        return result;
      }
      set
      {
        // The value is compared with the decoded current value, so an unrecognised stored name
        // reads as None and setting None then writes nothing.
        if (DuplexPrinting != value)
        {
          if (value == PdfDuplexPrinting.None)
          {
            // None is stored as null rather than as a name. The getter falls back to the None name
            // when the entry is absent, so both forms read back as None.
            handlerHeader[PdfNames.Duplex] = null;
          }
          else
          {
            handlerHeader[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
          }          
        }
      }
    }

    /// <summary>
    /// A flag specifying whether the PDF page size should determine the input tray of the printer.
    /// </summary>
    public bool PickTrayByPdfSize { get { return handlerHeader.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false); } set { handlerHeader[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value); } }

    /// <summary>
    /// The page numbers used to initialize the print dialog box when the file is printed.
    /// </summary>
    public int[] PrintPageRange
    {
      get
      {
        int[] result = null;

        // The as-cast yields null for a missing entry and for an entry of any other type, so
        // callers cannot tell these cases apart.
        var range = this.handlerHeader[PdfNames.PrintPageRange] as PdfCosArray;

        if (range != null)
        {
          result = range.ToIntArray();
        }

        return result;
      }
      set
      {
        // Null assigns null to the entry. The getter then returns null again because no array is
        // found.
        if (value == null)
        {
          handlerHeader[PdfNames.PrintPageRange] = null;
        }
        else
        {
          // Page numbers are stored as pairs, so an odd count is rejected before anything is
          // written. An empty array passes this check and is stored as an empty array, not
          // cleared.
          if ((value.Length % 2) == 1)
          {
            throw new ArgumentException("The given argument must have an even number of page numbers.");
          }

          handlerHeader[PdfNames.PrintPageRange] = new PdfCosArray(value);
        }        
      }
    }

    /// <summary>
    /// The number of copies that should be printed when the print dialog is initially displayed for this document.
    /// </summary>
    public int NumberOfCopies
    {
      // The default of 1 applies only when the entry is absent. The setter stores any int
      // unchecked, including zero or negative values.
      get { return handlerHeader.GetKeyValueAsInt(PdfNames.NumCopies, 1); }
      set { handlerHeader[PdfNames.NumCopies] = new PdfCosNumber(value); }
    }
  }
}
