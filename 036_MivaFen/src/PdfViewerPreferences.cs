using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
  /// <summary>
  /// Specifies viewer preferences. Viewer preferences shall not affect the semantics of the document.
  /// </summary>
  public class PdfViewerPreferences
  {
    #region Fields

    private PdfCosDictionary viewerPreferences;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfViewerPreferences "/> class.
    /// </summary>
    public PdfViewerPreferences()
      : this(new PdfCosDictionary())
    { }

    /// <summary>
    /// The dictionary is kept by reference, not copied, so every setter changes the caller's
    /// dictionary directly. The same object is exposed through CosDictionary.
    /// </summary>
    internal PdfViewerPreferences(PdfCosDictionary viewerPreferences)
    {
      this.viewerPreferences = viewerPreferences;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Gets the COS dictionary.
    /// </summary>
    public PdfCosDictionary CosDictionary
    {
      get { return viewerPreferences; }
    }

    /// <summary>
    /// Gets or sets hide toolbar.
    /// </summary>
    public bool HideToolbar
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.HideToolbar, false); }
      // Every boolean setter always writes an explicit entry, even for false. After that, the
      // value is no longer distinguishable from an absent key that defaults to false.
      set { viewerPreferences[PdfNames.HideToolbar] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets hide menubar.
    /// </summary>
    public bool HideMenubar
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.HideMenubar, false); }
      set { viewerPreferences[PdfNames.HideMenubar] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets hide windows UI.
    /// </summary>
    public bool HideWindowUI
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.HideWindowUI, false); }
      set { viewerPreferences[PdfNames.HideWindowUI] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets fit window.
    /// </summary>
    public bool FitWindow
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.FitWindow, false); }
      set { viewerPreferences[PdfNames.FitWindow] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets center window.
    /// </summary>
    public bool CenterWindow
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.CenterWindow, false); }
      set { viewerPreferences[PdfNames.CenterWindow] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets display document title.
    /// </summary>
    public bool DisplayDocumentTitle
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false); }
      set { viewerPreferences[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets display mode of left panel.
    /// </summary>
    public PdfDisplayMode NonFullScreenPageMode
    {
      get
      {
        PdfDisplayMode viewMode = PdfDisplayMode.UseNone;
        // A missing entry falls back to the UseNone text, so an absent key and an explicit UseNone
        // read the same. Any text that matches no member also yields UseNone.
        string mode = viewerPreferences.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, PdfDisplayMode.UseNone.ToString());

        if (mode == PdfDisplayMode.UseNone.ToString())
          viewMode = PdfDisplayMode.UseNone;
        else if (mode == PdfDisplayMode.UseOutlines.ToString())
          viewMode = PdfDisplayMode.UseOutlines;
        else if (mode == PdfDisplayMode.UseThumbs.ToString())
          viewMode = PdfDisplayMode.UseThumbs;
        else if (mode == PdfDisplayMode.FullScreen.ToString())
          viewMode = PdfDisplayMode.FullScreen;
        else if (mode == PdfDisplayMode.UseOC.ToString())
          viewMode = PdfDisplayMode.UseOC;
        else if (mode == PdfDisplayMode.UseAttachments.ToString())
          viewMode = PdfDisplayMode.UseAttachments;

        return viewMode;
      }
      set
      {
        // The setter writes only when the value differs from what the getter reports. Assigning
        // UseNone while the entry is absent therefore adds no key.
        if (NonFullScreenPageMode != value)
          viewerPreferences[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value.ToString());
      }
    }

    /// <summary>
    /// Gets or sets default paper handling option to use when printing the file from print dialog.
    /// </summary>
    public PdfPrintScaling PrintScaling
    {
      get
      {
        PdfPrintScaling printScaling = PdfPrintScaling.AppDefault;
        // Only AppDefault and None are recognised. An absent entry or any other text reads back as
        // AppDefault.
        string scaling = viewerPreferences.GetKeyValueAsString(PdfNames.PrintScaling, PdfPrintScaling.AppDefault.ToString());

        if (scaling == PdfPrintScaling.AppDefault.ToString())
          printScaling = PdfPrintScaling.AppDefault;
        else if (scaling == PdfPrintScaling.None.ToString())
          printScaling = PdfPrintScaling.None;

        return printScaling;
      }
      set
      {
        // Assigning AppDefault when nothing is stored leaves the dictionary unchanged, because the
        // getter already reports AppDefault.
        if (PrintScaling != value)
          viewerPreferences[PdfNames.PrintScaling] = new PdfCosName("/" + value.ToString());
      }
    }

    /// <summary>
    /// Gets or sets duplex printing option to use when printing the file from print dialog.
    /// </summary>
    public PdfDuplexPrinting DuplexPrinting
    {
      get
      {
        PdfDuplexPrinting duplex = PdfDuplexPrinting.None;
        // An absent entry or unrecognised text both read back as None.
        string printing = viewerPreferences.GetKeyValueAsString(PdfNames.Duplex, PdfDuplexPrinting.None.ToString());

        if (printing == PdfDuplexPrinting.None.ToString())
          duplex = PdfDuplexPrinting.None;
        else if (printing == PdfDuplexPrinting.Simplex.ToString())
          duplex = PdfDuplexPrinting.Simplex;
        else if (printing == PdfDuplexPrinting.DuplexFlipLongEdge.ToString())
          duplex = PdfDuplexPrinting.DuplexFlipLongEdge;
        else if (printing == PdfDuplexPrinting.DuplexFlipShortEdge.ToString())
          duplex = PdfDuplexPrinting.DuplexFlipShortEdge;

        return duplex;
      }
      set
      {
        // Reading DuplexPrinting here runs the getter, so the setter compares against the decoded
        // value and not against the raw stored text.
        if (DuplexPrinting != value)
        {
          // None is written by assigning null to the entry rather than storing a "/None" name. The
          // getter's fallback then reports None again.
          if (value == PdfDuplexPrinting.None)
          {
            viewerPreferences[PdfNames.Duplex] = null;
          }
          else
          {
            viewerPreferences[PdfNames.Duplex] = new PdfCosName("/" + value.ToString());
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets pick tray by pdf pagesize. 
    /// </summary>
    public bool PickTrayByPdfSize
    {
      get { return viewerPreferences.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false); }
      set { viewerPreferences[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value); }
    }

    /// <summary>
    /// Gets or sets print page range of the file to use when printing the file from print dialog.
    /// </summary>
    public int[] PrintPageRange
    {
      get
      {
        int[] range = null;
        // Any entry that is not an array, including an absent one, reads back as null.
        PdfCosArray pageRange = viewerPreferences[PdfNames.PrintPageRange] as PdfCosArray;

        if (pageRange != null)
          range = pageRange.FormatCondition();

        return range;
      }
      set
      {
        // Assigning null here mirrors the getter, which returns null when the entry is not an
        // array.
        if (value == null)
          viewerPreferences[PdfNames.PrintPageRange] = null;
        else
        {
          // Ranges are stored as flat start/end pairs, so an odd length leaves a start with no
          // end. An empty array has even length and is accepted.
          if ((value.Length % 2) == 1)
            throw new ArgumentException("Page range array length cannot be an odd number.");

          viewerPreferences[PdfNames.PrintPageRange] = new PdfCosArray(value);
        }
      }
    }

    /// <summary>
    /// Gets or sets the number of copies to print when printing the file from print dialog.
    /// </summary>
    public int NumberOfCopies
    {
      // The default of 1 is returned when no copy count is stored.
      get { return viewerPreferences.SplitCommand(PdfNames.NumCopies, 1); }
      // The value is stored without any range check, so zero or negative counts are written as
      // given.
      set { viewerPreferences[PdfNames.NumCopies] = new PdfCosNumber(value); }
    }

    #endregion
  }
}
