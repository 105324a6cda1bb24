/*
 * Presents a ToolbarScope as a TextFileEventArgs. GenerateEditor creates and loads the wrapped
 * font. After that, encoding tables, names, glyph-name lookups and character lookups are forwarded
 * to it, while outlines come from a DockingPaneCollection. GenerateEditor must run before any
 * forwarded member, because baseFont is assigned only there.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
  #region StubScope

  internal class StubScope : TextFileEventArgs
  {
    #region Fields

    private ToolbarScope baseFont;
    #endregion //Fields

    #region Constructors

    public StubScope()
    {
    }
    #endregion //Constructors

    #region Properties

    internal override OtfEncodingRecordTable[] ReduceReference
    {
      get { return this.baseFont.ReduceReference; }
    }

    internal override string[] RemoveActivity
    {
      get { return this.baseFont.RemoveActivity; }
      set { this.baseFont.RemoveActivity = value; }
    }
    #endregion //Properties

    #region Methods

    internal void GenerateEditor(string fontName)
    {
      // Each call replaces the wrapped font; one particular font name is loaded under a different
      // name, and any other name is passed through unchanged.
      this.baseFont = new ToolbarScope();

      if (fontName == NodeTree.ListMethod(44615))
      {
        this.baseFont.GenerateEditor(NodeTree.ListMethod(44646));
      }
      else
      {
        this.baseFont.GenerateEditor(fontName);
      }

      // A fresh 256-entry name array is installed after loading, so the names start empty whatever
      // the load produced.
      this.baseFont.RemoveActivity = new string[256];

      // Copied into the base-class fields so that RebuildImage and BatchBuildXmlFile on this
      // object match the wrapped font.
      this.colorHeader = this.baseFont.RebuildImage;
      this.previousUserData = this.baseFont.BatchBuildXmlFile;
    }

    internal QueueContext DetachMenuItem()
    {
      return null;
    }

    internal ConfigStack RebuildXmlFile
    {
      get { return ConfigStack.childReason; }
    }

    internal override int EnablePartition(string glyphName)
    {
      return this.baseFont.EnablePartition(glyphName);
    }

    internal override int OrderPane(int charCode)
    {
      return this.baseFont.OrderPane(charCode);
    }

    protected override GlyphDefinition RegisterAssembly(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
    {
      // A new DockingPaneCollection is built on each call. The glyph index is passed on as a
      // character code, so indices of 256 and above give an empty glyph. The base class caches the
      // result per index.
      DockingPaneCollection fontGlyphOutlineProvider = new DockingPaneCollection(this.baseFont);

      GlyphDefinition glyphOutlineDefinition = fontGlyphOutlineProvider.ListMethod(glyphIndex, path);
      return glyphOutlineDefinition;
    }
    #endregion //Methods
  }

  #endregion //StubScope
}
