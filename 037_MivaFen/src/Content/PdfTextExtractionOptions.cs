using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Content
{
  /// <summary>
  /// Defines text extraction options.
  /// </summary>
  public class PdfTextExtractionOptions
  {
    #region Private variables
    private PdfVisualRectangle m_VisualExtractionBounds;
    private PdfStandardRectangle m_RebuildStore;
    private bool m_IncludePartialMatches;
    private bool m_MinVisualFactor;
    private bool m_UseActualTextIfAvailable;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="PdfTextExtractionOptions"/> class.
    /// </summary>
    public PdfTextExtractionOptions()
    {
      // Partial matches and extended information both default to true. ActualText use defaults to
      // false.
      m_IncludePartialMatches = true;
      m_MinVisualFactor = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfTextExtractionOptions"/> class.
    /// </summary>
    /// <param name="visualExtractionBounds">The visual extraction bounds used for text extraction or null to use MediaBox.</param>
    public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds)
      : this()
    {
      // A null value leaves extraction bounded by the MediaBox.
      m_VisualExtractionBounds = visualExtractionBounds;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets visual text extraction boundaries.
    /// </summary>
    public PdfVisualRectangle VisualExtractionBounds
    {
      get { return m_VisualExtractionBounds; }
      set { m_VisualExtractionBounds = value; }
    }

    /// <summary>
    /// This internal rectangle has no default and stays null until it is assigned.
    /// </summary>
    internal PdfStandardRectangle RebuildStore
    {
      get { return m_RebuildStore; }
      set { m_RebuildStore = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to include text that is partially contained in the text extraction bounds.
    /// </summary>
    /// <remarks>
    /// When <b>IncludePartialMatches</b> is set to true, and VisualExtractionBounds and MediaBox are not null, <b>PdfTextExtractor</b>
    /// class includes text that may be partially hidden because it is out of visual extraction bounds.
    /// To fix the issue, the value of the <b>IncludePartialMatches</b> shoud be set to false.
    /// </remarks>
    public bool IncludePartialMatches
    {
      get { return m_IncludePartialMatches; }
      set { m_IncludePartialMatches = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to process drawing operators when extracting text.
    /// </summary>
    public bool EnableExtendedInformation
    {
      // The m_MinVisualFactor field backs this flag despite its name, and it defaults to true.
      get { return m_MinVisualFactor; }
      set { m_MinVisualFactor = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use the actual text match operators (ActualText) when extracting text.
    /// </summary>
    public bool UseActualTextIfAvailable
    {
      get { return m_UseActualTextIfAvailable; }
      set { m_UseActualTextIfAvailable = value; }
    }
    #endregion
  }
}
