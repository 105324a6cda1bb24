using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Wpf;


namespace MivaFen.Content
{
  /// <summary>
  /// PdfTextVisualObject
  /// </summary>
  public class PdfTextVisualObject : PdfVisualObject
  {
    #region Fields

    private PdfTextFragment m_textFragment;
    private PdfTextRenderingMode m_renderingMode;
    private double m_characterSpacing;
    private double m_wordSpacing;
    private double m_horizontalScaling;
    private double m_textLeading;
    private double m_textRise;
    private PdfMatrix m_textMatrix;

    /// <summary>
    /// Both substitution fields are reached only through the internal properties below and are not
    /// part of the public surface.
    /// </summary>
    private string m_substitutionFontName;
    private PdfCosDictionary m_substitutionFontDictionary;

    #endregion

    /// <summary>
    /// The fragment is fixed at construction; VisualBounds needs it non-null, while ToString allows
    /// null.
    /// </summary>
    internal PdfTextVisualObject(PdfTextFragment textFragment, PdfContentStreamContainer owner)
      : base(owner)
    {
      m_textFragment = textFragment;
      type = PdfVisualObjectType.Text;
    }

    /// <summary>
    /// Gets the text fragment.
    /// </summary>
    public PdfTextFragment TextFragment
    {
      get
      {
        return m_textFragment;
      }
    }

    /// <summary>
    /// Gets the rendering mode.
    /// </summary>
    public PdfTextRenderingMode RenderingMode
    {
      get
      {
        return m_renderingMode;
      }
      internal set
      {
        m_renderingMode = value;
      }
    }

    /// <summary>
    /// Gets the character spacing.
    /// </summary>
    public double CharacterSpacing
    {
      get
      {
        return m_characterSpacing;
      }
      internal set
      {
        m_characterSpacing = value;
      }
    }

    /// <summary>
    /// Gets the word spacing.
    /// </summary>
    public double WordSpacing
    {
      get
      {
        return m_wordSpacing;
      }
      internal set
      {
        m_wordSpacing = value;
      }
    }

    /// <summary>
    /// Gets the horizontal scaling.
    /// </summary>
    public double HorizontalScaling
    {
      get
      {
        return m_horizontalScaling;
      }
      internal set
      {
        m_horizontalScaling = value;
      }
    }

    /// <summary>
    /// Gets the text leading.
    /// </summary>
    public double TextLeading
    {
      get
      {
        return m_textLeading;
      }
      internal set
      {
        m_textLeading = value;
      }
    }

    /// <summary>
    /// Gets the text rise.
    /// </summary>
    public double TextRise
    {
      get
      {
        return m_textRise;
      }
      internal set
      {
        m_textRise = value;
      }
    }

    /// <summary>
    /// Gets the text matrix.
    /// </summary>
    public PdfMatrix TextMatrix
    {
      get
      {
        return m_textMatrix;
      }
      internal set
      {
        m_textMatrix = value;
      }
    }

    /// <summary>
    /// Gets visual bounds.
    /// </summary>
    public override PdfVisualRectangle VisualBounds
    {
      get
      {
        // Throws NullReferenceException when the fragment is null, unlike ToString.
        return SelectionList.GenerateIcon(m_textFragment.FragmentCorners);
      }
    }

    internal string ResolveSolution
    {
      get
      {
        return m_substitutionFontName;
      }
      set
      {
        m_substitutionFontName = value;
      }
    }

    internal PdfCosDictionary UnregisterTreeNode
    {
      get
      {
        return m_substitutionFontDictionary;
      }
      set
      {
        m_substitutionFontDictionary = value;
      }
    }

    /// <summary>
    /// Returns a text content representation of the path text visual object.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // A null fragment gives an empty string, not null.
      if (m_textFragment == null)
      {
        return "";
      }

      return m_textFragment.ToString();
    }
  }
}
