namespace MivaFen
{
  /// <summary>
  /// Specifies load options for PDF documents.
  /// </summary>
  public class PdfDocumentFeatures
  {
    /// <summary>
    /// Each property reads or writes only its own field. No flag checks or changes another, so
    /// combinations such as graphics on with pages off are stored as given.
    /// </summary>
    private bool enablePages;
    private bool enablePageGraphics;
    private bool enablePageAnnotations;
    private bool enableDocumentOutline;
    private bool enableDocumentFormFields;
    private bool enableDocumentJavaScriptBlocks;
    private bool enableDocumentFileAttachments;
    private bool enableDocumentNamedDestinations;
    private bool enableDocumentThreads;
    private bool enableDocumentStructureTree;
    private bool incrementalViewLoad;

    /// <summary>
    /// Initializes an instance of the PdfDocumentFeatures class.
    /// </summary>
    public PdfDocumentFeatures()
    {
      // These two assignments restate the default of false and change nothing. Pages is the only
      // flag the public constructor turns on, so a default instance loads the page collection and
      // drops graphics, annotations, outline, form fields, scripts, attachments and named
      // destinations.
      enableDocumentThreads = false;
      enableDocumentStructureTree = false;
      enablePages = true;
    }

    /// <summary>
    /// Sets all ten flags, including the internal EnableDocumentThreads and EnableDocumentStructureTree, to the same value,
    /// so new(true) keeps every feature and new(false) turns pages off as well. A flag added to
    /// this class must also be assigned here, or it will keep its default of false in both forms.
    /// </summary>
    internal PdfDocumentFeatures(bool value)
    {
      enableDocumentFileAttachments = value;
      enableDocumentFormFields = value;
      enableDocumentJavaScriptBlocks = value;
      enableDocumentNamedDestinations = value;
      enableDocumentOutline = value;
      enableDocumentStructureTree = value;
      enableDocumentThreads = value;
      enablePageAnnotations = value;
      enablePageGraphics = value;
      this.enablePages = value;
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the document's page collection
    /// will be populated when the source file is loaded into the document.
    /// <para>Default value is true.</para>
    /// </summary>
    public bool EnablePages
    {
      get
      {
        return enablePages;
      }
      set
      {
        enablePages = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether page graphics will be preserved when
    /// the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnablePageGraphics
    {
      get
      {
        return enablePageGraphics;
      }
      set
      {
        enablePageGraphics = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether page annotations will be preserved
    /// when the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnablePageAnnotations
    {
      get
      {
        return enablePageAnnotations;
      }
      set
      {
        enablePageAnnotations = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the document's bookmark (outline) collection
    /// will be populated when the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnableDocumentOutline
    {
      get
      {
        return enableDocumentOutline;
      }
      set
      {
        enableDocumentOutline = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether AcroForm form fields will be preserved when
    /// the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnableDocumentFormFields
    {
      get
      {
        return enableDocumentFormFields;
      }
      set
      {
        enableDocumentFormFields = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the document's JavaScript blocks will be preserved
    /// when the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnableDocumentJavaScriptBlocks
    {
      get
      {
        return enableDocumentJavaScriptBlocks;
      }
      set
      {
        enableDocumentJavaScriptBlocks = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the document's file atachments will be populated when
    /// the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnableDocumentFileAttachments
    {
      get
      {
        return enableDocumentFileAttachments;
      }
      set
      {
        enableDocumentFileAttachments = value;
      }
    }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the document's destination presets (Dests) and names
    /// (NamedDests) will be preserved when the source file is loaded into the document.
    /// <para>Default value is false.</para>
    /// </summary>
    public bool EnableDocumentNamedDestinations
    {
      get
      {
        return enableDocumentNamedDestinations;
      }
      set
      {
        enableDocumentNamedDestinations = value;
      }
    }

    /// <summary>
    /// Hidden from IntelliSense but still public, so callers can set it. Turning it on also turns
    /// on pages, form fields and annotations, which a viewer loading step by step needs; turning
    /// it off leaves those three as they are.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IncrementalViewLoad
    {
      get
      {
        return this.incrementalViewLoad;
      }
      set
      {
        this.incrementalViewLoad = value;
        if (this.incrementalViewLoad)
        {
          this.enablePages = true;
          this.enableDocumentFormFields = true;
          this.enablePageAnnotations = true;
        }
      }
    }

    /// <summary>
    /// Not visible outside the assembly, so callers of the public API cannot set it. It is false
    /// after the public constructor and follows the argument of the internal one.
    /// </summary>
    internal bool EnableDocumentThreads
    {
      get
      {
        return enableDocumentThreads;
      }
      set
      {
        enableDocumentThreads = value;
      }
    }

    /// <summary>
    /// Internal like EnableDocumentThreads, with the same defaults: false from the public constructor and
    /// equal to the argument of the internal one.
    /// </summary>
    internal bool EnableDocumentStructureTree
    {
      get
      {
        return enableDocumentStructureTree;
      }
      set
      {
        enableDocumentStructureTree = value;
      }
    }
  }
}
