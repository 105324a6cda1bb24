/*
 * Loads an OpenType font from a stream and serves its data to the MethodLoader base class.
 * ShowPlugin checks a stream's leading value, and Register parses the listed tables into an
 * OtfFont. Register then either returns raw CFF table bytes or copies head, hhea, maxp, OS/2 and
 * post metrics into base-class fields. RemoveStub, EnableWindow and ListActivator read the font
 * that Register stores, so Register must run before them. SplitStub builds glyph outlines by
 * handing this converter to a new ViewSet.
 */
namespace MivaFen.Render.Mono
{
  using MivaFen.Core.Encodings;
  using MivaFen.Graphics.Fonts.Otf;
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.Core.Fonts;
  using MivaFen.Services;
  using System;
  using System.IO;

  internal class TeltanexConverter : MethodLoader
  {
    /// <summary>
    /// Table tag used twice: in the parser's tag list, and to look up the CFF table after loading.
    /// </summary>
    private const int TagCff = 0x43464620;

    private OtfFont font;

    internal TeltanexConverter()
    {
      this.versionInstance = ToolbarResolver.activeUserData;
    }

    internal OtfFont ToggleForm
    {
      get
      {
        return this.font;
      }
    }

    internal override OtfEncodingRecordTable[] RemoveStub
    {
      get
      {
        if (this.font.CmapTable == null)
        {
          return null;
        }

        return this.font.CmapTable.EncodingRecords;
      }
    }

    /// <summary>
    /// Reads an unsigned integer from the current stream position and accepts the stream only when
    /// it equals one of six signature values; the read advances the stream whether or not it
    /// matches.
    /// </summary>
    internal static bool ShowPlugin(Stream stream)
    {
      uint version = PdfNumberReader.ReadUInt(stream, new byte[8]);

      if (version == 0x00010000 ||
          version == 0x74746366 ||
          version == 0x4F54544F ||
          version == 0x74727565 ||
          version == 0x74797031 ||
          version == 0x00020000)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the CFF table bytes when the font has that table. Otherwise it returns null, and it
    /// fills metrics only when head, hhea and maxp are all present.
    /// </summary>
    internal byte[] Register(Stream stream, int fontIndex)
    {
      int[] tags = new int[] { 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, TagCff };
      OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tags);
      this.font = parser.LoadFont();

      OtfCffTable cffTable = this.font.GetFontTable(TagCff) as OtfCffTable;
      if (cffTable != null)
      {
        return cffTable.TableData;
      }

      if (this.font.HeadTable != null && this.font.HheaTable != null && this.font.MaxpTable != null)
      {
        this.UnregisterServer();
      }

      return null;
    }

    /// <summary>
    /// Fills the base-class metric fields and then calls SelectLine. AttachFile is ascender minus
    /// descender plus line gap, e.g. 800 - (-200) + 90 = 1090. managerDisposed, which childPath
    /// copies, is set only in the OS/2 fallback branch.
    /// </summary>
    private void UnregisterServer()
    {
      this.ToggleClient = this.font.MaxpTable.NumGlyphs;

      OtfHeadTable head = this.font.HeadTable;

      this.managerInstance = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
      this.userDataInitialized = head.UnitsPerEm;

      OtfHheaTable hhea = this.font.HheaTable;
      this.handlerAvailable = hhea.Ascender;
      this.wrapperEnabled = hhea.Descender;
      this.AttachFile = (short)(this.handlerAvailable - this.wrapperEnabled + hhea.LineGap);

      OtfOS2Table os2 = this.font.Os2Table;
      // The OS/2 fallback runs only when both hhea values are zero. Typographic values are used
      // when either is nonzero; otherwise the win values are used, with the descent negated.
      if (this.handlerAvailable == 0 && this.wrapperEnabled == 0 && os2 != null)
      {
        if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
        {
          this.handlerAvailable = os2.STypoAscender;
          this.wrapperEnabled = os2.STypoDescender;
          this.managerDisposed = (short)(this.handlerAvailable - this.wrapperEnabled + os2.STypoLineGap);
        }
        else
        {
          this.handlerAvailable = (short)os2.UsWinAscent;
          this.wrapperEnabled = (short)-os2.UsWinDescent;
          this.managerDisposed = (short)(this.handlerAvailable - this.wrapperEnabled);
        }
      }

      this.messageAvailable = (short)hhea.AdvanceWidthMax;
      this.childPath = this.managerDisposed;

      OtfPostTable post = this.font.PostTable;
      if (post != null)
      {
        // The underline offset moves down by half the thickness, e.g. position -100 and thickness
        // 50 give -100 - 25 = -125.
        this.dataInstance = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
        this.currentSession = post.UnderlineThickness;
      }

      this.SelectLine();
    }

    /// <summary>
    /// Unless bit value 4 is set in ReduceEditor, glyph 0 is replaced by -1 when LoadConnection is
    /// false.
    /// </summary>
    protected override GlyphDefinition SplitStub(int glyphIndex, double size, ExtensibleGraphicPath path)
    {
      ViewSet tool = new ViewSet(this);
      if ((this.CopySolution.ReduceEditor & 4) != 4)
      {
        if (glyphIndex == 0 && !this.CopySolution.LoadConnection)
        {
          glyphIndex = -1;
        }
      }

      return tool.ClearPlugin(glyphIndex, this.CopySolution.LoadConnection, size, path);
    }

    /// <summary>
    /// Returns the hmtx width for the glyph, or -1 when the table is absent or the index falls
    /// outside Widths.
    /// </summary>
    internal override int EnableWindow(int glyphIndex)
    {
      int value = -1;

      OtfHmtxTable hmtx = this.font.HmtxTable;
      if (hmtx != null)
      {
        if (glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length)
        {
          value = hmtx.Widths[glyphIndex];
        }
      }

      return value;
    }

    /// <summary>
    /// Looks the name up in the post glyph names first. If there is no match, it maps the name to a
    /// code through PdfAdobeGlyphList and resolves that code through DisconnectStore, truncated to
    /// ushort. Returns 0 when there is no post table or no result.
    /// </summary>
    internal override int ListActivator(string glyphName)
    {
      int value = 0;

      if (this.font.PostTable != null)
      {
        value = Array.IndexOf(this.font.PostTable.GlyphNames, glyphName);

        if (value == -1)
        {
          value = 0;
          int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
          if (unicode != 0)
          {
            value = (ushort)this.DisconnectStore(unicode);
          }
        }
      }

      return value;
    }
  }
}
