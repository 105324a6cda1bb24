namespace MivaFen.Content {
  using MivaFen.Graphics;

  /// <summary>
  /// Represents the context of the visual text extraction operation settings.
  /// </summary>
  public class PdfTextExtractionContext {
    #region Fields
    private PdfVisualRectangle visualBounds;
    private PdfStandardRectangle standardBounds;
    private bool includePartialMatches;
    private bool enableExtendedInformation;
    private bool useActualTextIfAvailable;
    #endregion

    #region Constructors
    /// <summary>
    /// Returns a new instance of the <see cref="PdfTextExtractionContext"/> class.
    /// </summary>
    public PdfTextExtractionContext() {
      // Partial matches and extended information are on by default, and ActualText use is off.
      includePartialMatches = true;
      enableExtendedInformation = true;
    }

    /// <summary>
    /// Returns a new instance of the <see cref="PdfTextExtractionContext"/> class with specified visual bounds.
    /// </summary>
    /// <param name="visualExtractionBounds">The viewport of the <see cref="MivaFen.Graphics.PdfPageContent" /> to extract.</param>
    public PdfTextExtractionContext(PdfVisualRectangle visualExtractionBounds)
      : this() {
      // Only the visual bounds are set here. The standard bounds stay null until assigned through
      // DisconnectMemory.
      visualBounds = visualExtractionBounds;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets or sets the visual extraction bounds (viewport).
    /// </summary>
    /// <value>
    /// The viewport of the <see cref="MivaFen.Graphics.PdfPageContent"/> that should be extracted.
    /// </value>
    public PdfVisualRectangle VisualExtractionBounds {
      get {
        return visualBounds;
      }

      set {
        visualBounds = value;
      }
    }
    #endregion

    #region Internal properties
    /// <summary>
    /// Holds the extraction region in standard page coordinates, alongside the visual viewport. It
    /// is null unless assigned.
    /// </summary>
    internal PdfStandardRectangle DisconnectMemory {
      get {
        return standardBounds;
      }

      set {
        standardBounds = value;
      }
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets value indicating whether to include text which is partially matched with visual extraction bounds.
    /// </summary>
    /// <value>
    /// <b>true</b> if include partial matches; otherwise,  <b>false</b>.
    /// </value>
    public bool IncludePartialMatches {
      get {
        return includePartialMatches;
      }

      set {
        includePartialMatches = value;
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether to fill extended informations.
    /// </summary>
    /// <value>
    /// <b>true</b> if extended informations are filled; otherwise,  <b>false</b>.
    /// </value>
    public bool EnableExtendedInformation {
      get {
        return enableExtendedInformation;
      }

      set {
        enableExtendedInformation = value;
      }
    }

    /// <summary>
    /// Gets or sets whether to use ActualText property if available.
    /// </summary>
    /// <value>
    /// Default value is <see langword="false"/>.
    /// </value>
    public bool UseActualTextIfAvailable {
      get {
        return useActualTextIfAvailable;
      }

      set {
        useActualTextIfAvailable = value;
      }
    }

    #endregion
  }
}
