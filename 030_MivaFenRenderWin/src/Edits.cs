/*
 * Loads font metrics and glyph data for rendering, either from a font installed on the system or
 * from a font program given as a stream, and also provides a glyph source backed by PDF streams.
 * ActivatorInvoker does the parsing: it resolves a PDF-style font name against a name map built
 * once from the installed families, or it parses a stream, and then reads the OpenType head, hhea,
 * OS/2 and post tables into the inherited metric fields. PathDesigner wraps one ActivatorInvoker
 * and forwards its lookups to it. EditorOptions keeps decoded glyph streams keyed by index.
 * PathDesigner and ActivatorInvoker need a load method to run before their lookups, because the
 * font object they read stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Globalization;
using System.Threading;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using System.IO;
using MivaFen.Services;
using System.Drawing;
using System.Security;

namespace MivaFen.Render.Win
{
  internal class PathDesigner : EditorToken
  {
    /// <summary>
    /// Set only by ClearDeployment; CleanFile and the overridden members read it, so they fail with
    /// a null reference until a font has been loaded.
    /// </summary>
    private ActivatorInvoker systemFont;

    public PathDesigner()
		{
    }

    internal override OtfEncodingRecordTable[] UncheckAssembly
    {
      get
      {
        return this.systemFont.UncheckAssembly;
      }
    }

    internal FormProvider AllocateImage
    {
      get
      {
        return FormProvider.outputAvailable;
      }
    }


    internal override OtfEncodingRecordTable NavigateView
    {
      get
      {
        return systemFont.NavigateView;
      }
      set
      {
				systemFont.NavigateView=value;
      }
    }

    /// <summary>
    /// Replaces any earlier font with a fresh ActivatorInvoker loaded by name, then copies two of
    /// its loaded values into this object's inherited fields so the wrapper reports them too;
    /// always returns true.
    /// </summary>
    internal bool ClearDeployment(string fontName)
    {
      systemFont = new ActivatorInvoker();
      systemFont.ClearDeployment(fontName);
      lineCollection = systemFont.RebuildStub;
      childNode = systemFont.DeployOutline;
      return true;
    }

		/// <summary>
		/// Parses the CFF table of the underlying font, if it has one.
		/// </summary>
    internal ProcessEventArgs CleanFile()
    {
      // Stays null when the font has no CFF table.
      ProcessEventArgs asmProps = null;
      OtfTable asmPropsTable = systemFont.AddBuilder.GetFontTable(0x43464620); // 'CFF '
      if (asmPropsTable != null)
      {
        asmProps = new ProcessEventArgs();
        asmProps.ClearDeployment(new MemoryStream(asmPropsTable.TableData), true);
      }
      return asmProps;
    }

    internal override int ExitDomain(string glyphName)
    {
      return systemFont.ExitDomain(glyphName);
    }

    internal override int AttachFile(int charCode)
    {
      return systemFont.AttachFile(charCode);
    }

    protected override GlyphDefinition FindGroup(int glyphIndex, double size)
    {
      ActionConverter gdi = new ActionConverter(systemFont);
      // Index 0 is always passed on as -1 here, whereas ActivatorInvoker.FindGroup does this only
      // when its flag checks allow it.
      if (glyphIndex == 0)
      {
        glyphIndex = -1;
      }
      return gdi.InsertDisk(glyphIndex, DisableConnection.AllocateBuilder, size);
    }

    internal override int SaveDialog(int glyphIndex)
    {
      return systemFont.SaveDialog(glyphIndex);
    }

  }

  internal class ActivatorInvoker : EditorToken
  {
    #region Private fields

    private MivaFen.Graphics.Fonts.Otf.OtfFont otfFont;
    /// <summary>
    /// Shared by all instances. Each installed family name, lowercased and with one substring
    /// removed, maps to the real family name, alongside fixed alias entries. Filled once by the
    /// static constructor and read by ClearDeployment(string).
    /// </summary>
    private static Dictionary<string, string> fontNameMap;

    #endregion Private fields

    #region Internal constructors

    internal ActivatorInvoker()
    {
      colorCollection = FormProvider.outputAvailable;
    }

    #endregion Internal constructors

    #region Static constructor

    static ActivatorInvoker()
    {
      // Both thread cultures are saved so the finally block can restore them; the names and the
      // ToLower calls below then run under the invariant culture rather than the caller's.
      CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
      CultureInfo culture = Thread.CurrentThread.CurrentCulture;
      fontNameMap = new Dictionary<string, string>();

      try
      {
        Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        InstalledFontCollection insFonts = new InstalledFontCollection();
        FontFamily[] fonts = insFonts.Families;
        for (int i = 0; i<fonts.Length; i++)
        {
          // A later family with the same reduced key overwrites an earlier one, so families that
          // differ only by case or by the removed substring map to the last one listed.
          fontNameMap[fonts[i].Name.Replace(TextFile.OrderCondition(29931), "").ToLower()] = fonts[i].Name;
        }

        // The aliases are added after the installed names, so they override any installed family
        // whose reduced name equals one of these keys; several keys share one value.
        fontNameMap[TextFile.OrderCondition(43988)] = TextFile.OrderCondition(43999);
				fontNameMap[TextFile.OrderCondition(44030)] = TextFile.OrderCondition(44051);
				fontNameMap[TextFile.OrderCondition(44074)] = TextFile.OrderCondition(44051);
        fontNameMap[TextFile.OrderCondition(44089)] = TextFile.OrderCondition(42494);
				fontNameMap[TextFile.OrderCondition(44108)] = TextFile.OrderCondition(44121);
				fontNameMap[TextFile.OrderCondition(44152)] = TextFile.OrderCondition(44121);
				fontNameMap[TextFile.OrderCondition(44177)] = TextFile.OrderCondition(44121);
				fontNameMap[TextFile.OrderCondition(43964)] = TextFile.OrderCondition(44214);
				fontNameMap[TextFile.OrderCondition(43977)] = TextFile.OrderCondition(44214);
        // This entry is added only when no installed family produced the key, so an installed
        // family keeps priority.
        if (!fontNameMap.ContainsKey(TextFile.OrderCondition(44233)))
        {
					fontNameMap[TextFile.OrderCondition(44233)]=TextFile.OrderCondition(44252);
				}
      }
      finally
      {
        // Runs even if enumerating installed fonts throws, so the thread that first touches the
        // class keeps its own cultures.
        Thread.CurrentThread.CurrentUICulture = uiCulture;
        Thread.CurrentThread.CurrentCulture = culture;
      }
 
    }

#endregion Static constructor

    #region Internal properties

    internal MivaFen.Graphics.Fonts.Otf.OtfFont AddBuilder
    {
      get
      {
        return otfFont;
      }

    }
    /// <summary>
    /// Null when the font has no cmap table, so callers must handle a missing encoding list.
    /// </summary>
    internal override OtfEncodingRecordTable[] UncheckAssembly
    {
      get
      {
        if (otfFont.CmapTable == null)
          return null;
        return otfFont.CmapTable.EncodingRecords;
      }
    }

    #endregion Internal properties

    #region Internal methods

    /// <summary>
    /// Accepts the stream only when the leading number equals one of the sfnt tags 0x00010000,
    /// 'ttcf', 'OTTO', 'true' or 'typ1', or the value 0x00020000.
    /// </summary>
    internal static bool JoinActivity(Stream stream)
    {
      byte[] buffer = new Byte[8];
      long tableType = PdfNumberReader.ReadUInt(stream, buffer);
      if ((tableType == 0x00010000) || (tableType == 0x74746366) || (tableType == 0x4F54544F) || (tableType == 0x74727565) || (tableType == 0x74797031))
        return true;
      if (tableType == 0x00020000)
      {
				return true;
      }
      return false;
    }

    /// <summary>
    /// When a CFF table is present, its raw bytes are returned and metrics are not loaded.
    /// Otherwise metrics are loaded and null is returned, so null means this object is ready to
    /// use.
    /// </summary>
    internal byte[] ClearDeployment(Stream stream, int fontIndex)
    {
      int[] tags = new int[] {
                0x636D6170, // 'cmap'
                0x68656164, // 'head'
                0x68686561, // 'hhea'
								0x686D7478, // 'hmtx'
                0x6D617870, // 'maxp'
				        0x4F532F32, // 'OS/2'
                0x6C6F6361, // 'loca'
                0x706F7374, // 'post'
                0x686D7478, // 'hmtx'
                0x676C7966, // 'glyf'
                0x43464620 }; // 'CFF '

      OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tags);
      otfFont = parser.LoadFont();
      OtfCffTable cff = otfFont.GetFontTable(0x43464620) as OtfCffTable;
      if (cff != null)
				return cff.TableData;
      LoadMetrics();
      return null;
    }

    /// <summary>
    /// Requires maxp, head and hhea tables; OS/2 and post may be absent.
    /// </summary>
    private void LoadMetrics()
    {
      PrintDialog = otfFont.MaxpTable.NumGlyphs;
      OtfHeadTable headTable = otfFont.HeadTable;
      childNode = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
      lineCollection = headTable.UnitsPerEm;
      OtfHheaTable hheaTable = otfFont.HheaTable;
      nameSet = hheaTable.Ascender;
      sessionList = hheaTable.Descender;
      // The hhea descender is negative, so ascender 800, descender -200 and line gap 90 give a
      // line height of 1090.
      this.SplitBuilder = (short)(nameSet - sessionList + hheaTable.LineGap);
      OtfOS2Table os2Table = otfFont.Os2Table;
      // When hhea gives zero for both ascender and descender, OS/2 values are used: the
      // typographic ones if either is non-zero, else the Windows ones. This branch writes
      // fontDisposed, not SplitBuilder.
      if (nameSet == 0 && sessionList == 0 && os2Table != null)
      {
        if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
        {
          nameSet = os2Table.STypoAscender;
          sessionList = os2Table.STypoDescender;
          fontDisposed = (short)(nameSet - sessionList + os2Table.STypoLineGap);
        }
        else
        {
          nameSet = (short)os2Table.UsWinAscent;
          // usWinDescent is a positive distance, so it is negated to match the hhea sign; a win
          // ascent of 900 and a descent of 250 give 900, -250 and a height of 1150.
          sessionList = (short)(0 - os2Table.UsWinDescent);
          fontDisposed = (short)(nameSet - sessionList);
        }
      }
      rootCaption = (short)hheaTable.AdvanceWidthMax;
      // fontToken copies fontDisposed, which this method sets only in the OS/2 branch above.
      fontToken = fontDisposed;
      OtfPostTable postTable = otfFont.PostTable;
      if (postTable != null)
      {
        // Integer division halves the thickness: position -100 and thickness 51 give -100 - 25 =
        // -125.
        generatorMap = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
        outputToken = postTable.UnderlineThickness;
      }
      // Runs last, after every metric field has been assigned.
      ProcessPage();
    }

    protected override GlyphDefinition FindGroup(int glyphIndex, double size)
    {
      ActionConverter gdi = new ActionConverter(this);
      // Index 0 becomes -1 only when bit 0x04 of DisableConnection.IncreaseWindow is clear and
      // DisableConnection.AllocateBuilder is false; in every other case 0 passes through.
      if ((glyphIndex==0) && ((DisableConnection.IncreaseWindow & 0x04) == 0))
			{
        if (!DisableConnection.AllocateBuilder)
        {
          glyphIndex = -1;
        }
      }
      return gdi.InsertDisk(glyphIndex, DisableConnection.AllocateBuilder, size);
    }

    /// <summary>
    /// Gives -1 when there is no hmtx table or the index is negative or past the end of the width
    /// array.
    /// </summary>
    internal override int SaveDialog(int glyphIndex)
    {
      int glyphWidth = -1;
      OtfHmtxTable hmtxTbl = otfFont.HmtxTable;
      if (hmtxTbl != null)
      {
        if (glyphIndex >= 0 && glyphIndex < hmtxTbl.Widths.Length)
        {
          glyphWidth = hmtxTbl.Widths[glyphIndex];
        }
      }
      return glyphWidth;
    }

    /// <summary>
    /// Looks for the name in the post table's name list first. If it is absent, the name's Adobe
    /// Glyph List code is mapped through UpdateRegistry. The result is 0 when there is no post
    /// table, the name is unknown, or its code is 0.
    /// </summary>
    internal override int ExitDomain(string glyphName)
    {
      int result = 0;
      if (otfFont.PostTable != null)
      {
        result = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
        if (result == -1)
        {
          result = 0;
          int num = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
          if (num != 0)
          {
            result = (ushort)UpdateRegistry(num);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Reduces a font name as it appears in a PDF to an installed family plus a style, creates a
    /// size-10 GDI font from them, and parses its tables through OtfGdiParser.
    /// </summary>
    [SecuritySafeCritical]
    internal void ClearDeployment(string fontName)
    {
      if (fontName.StartsWith(TextFile.OrderCondition(41963)))
      {
        fontName = fontName.Substring(1);
      }

      // Three lookup keys are taken before any trimming: the lowercased full name, and that name
      // with one of two substrings removed.
      string face1 = fontName.ToLower();
      string face2 = face1.Replace(TextFile.OrderCondition(36489), "");
      string face3 = face1.Replace(TextFile.OrderCondition(29931), "");

      fontName = fontName.Replace('-', ',');

      // The style flags are read from the whole name before the comma cut and the suffix removal,
      // so a style written after a hyphen or comma still counts.
      bool isBold = fontName.IndexOf(TextFile.OrderCondition(36391)) != -1;
      bool isOblique = fontName.IndexOf(TextFile.OrderCondition(43899)) != -1 || fontName.IndexOf(TextFile.OrderCondition(43912)) != -1;

      // Hyphens are now commas, so this cut also drops everything after the first hyphen.
      int commaPos = fontName.IndexOf(',');
      if (commaPos != -1)
      {
        fontName = fontName.Substring(0, commaPos);
      }

      // Everything up to and including the first '+' is dropped.
      commaPos = fontName.IndexOf('+');
      if (commaPos != -1)
      {
        fontName = fontName.Substring(commaPos + 1);
      }

      // The two-character suffixes are removed in this order; the 6- and 4-character removals
      // below use the same strings that set isOblique and isBold.
      if (	fontName.EndsWith(TextFile.OrderCondition(43927)) )
	  {
        fontName = fontName.Remove(fontName.Length - 2, 2);
      }

      if (fontName.EndsWith(TextFile.OrderCondition(43932)))
      {
        fontName = fontName.Remove(fontName.Length - 2, 2);
      }

      if ( fontName.EndsWith(TextFile.OrderCondition(43899)) )
      {
        fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
      }

      if (fontName.EndsWith(TextFile.OrderCondition(36391)))
      {
        fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
      }

      string face = fontName.Replace(TextFile.OrderCondition(29931), "").ToLower();
      FontStyle style = FontStyle.Regular;
      if (isBold)
      {
        style |= FontStyle.Bold;
      }
      if (isOblique)
      {
        style |= FontStyle.Italic;
      }

      // An empty name after trimming goes straight to a fixed default, with no map lookup.
      if (fontName.Length == 0)
      {
        fontName = TextFile.OrderCondition(43937);
      }
      else
      {
        // Keys are tried from the least to the most trimmed, and the first hit wins. Names
        // starting with either of two fixed prefixes use the entry the static constructor added
        // for the first prefix; anything else gets a fixed fallback family.
        if (fontNameMap.ContainsKey(face1))
        {
          fontName = fontNameMap[face1];
        }
        else
        if (fontNameMap.ContainsKey(face2))
        {
          fontName = fontNameMap[face2];
        }
        else
        if (fontNameMap.ContainsKey(face3))
        {
          fontName = fontNameMap[face3];
        }
        else
        if (fontNameMap.ContainsKey(face))
        {
          fontName = fontNameMap[face];
        }
        else
        if (fontNameMap.ContainsKey(fontName.ToLower()))
        {
          fontName = fontNameMap[fontName.ToLower()];
        }
				else if (face.StartsWith(TextFile.OrderCondition(43964)) || face.StartsWith(TextFile.OrderCondition(43977)))
        {
          fontName = fontNameMap[TextFile.OrderCondition(43964)];
        }
        else
        {
					fontName = TextFile.OrderCondition(42494);
        }
      }

      // The GDI font lives only for this block; the parsed otfFont outlives it, and LoadMetrics
      // fills the fields from that parsed object.
      using (System.Drawing.Font ft = new System.Drawing.Font(fontName, 10, style))
      {
        OtfGdiParser parser = new OtfGdiParser(
         ft,
         new int[] {
                0x636D6170, // 'cmap'
                0x68656164, // 'head'
                0x68686561, // 'hhea'
                0x686D7478, // 'hmtx'
                0x6D617870, // 'maxp'
                0x4F532F32, // 'OS/2'
                0x6C6F6361, // 'loca'
                0x706F7374, // 'post'
                0x686D7478, // 'hmtx'
                0x676C7966, // 'glyf'
                0x43464620 }); // 'CFF '
        otfFont = parser.LoadFont();
        LoadMetrics();
      }
    }
    #endregion Internal methods
  }

  internal class EditorOptions : EditorToken
  {
    /// <summary>
    /// Decoded streams keyed by their index in variableInstance; ExtractEditor fills this and
    /// SavePlugin reads it.
    /// </summary>
    private Dictionary<int, MivaFen.Core.PdfStream> glyphStreams;
    private MivaFen.Graphics.PdfMatrix fontMatrix;
    private double[] bounds;
    private OtfEncodingRecordTable[] encodingRecords;

    internal EditorOptions()
    {
      colorCollection = FormProvider.previousFilter;
			fontMatrix=new MivaFen.Graphics.PdfMatrix();
      // Bounds default to the unit square 0,0,1,1; the one-slot encoding array keeps a null
      // element.
      bounds = new double[4] { 0, 0, 1, 1 };
      glyphStreams = new Dictionary<int, MivaFen.Core.PdfStream>();
      encodingRecords = new OtfEncodingRecordTable[1];
    }

    internal MivaFen.Graphics.PdfMatrix SplitBitmap
    {
      get
      {
        return fontMatrix;
      }

      set
      {
        fontMatrix = value;
      }
    }

    internal double[] ClearDockingPane
    {
      get
      {
        return bounds;
      }
      set
      {
        bounds = value;
      }
    }

    internal override OtfEncodingRecordTable[] UncheckAssembly
    {
      get
      {
        return encodingRecords;
      }
    }

    /// <summary>
    /// Returns null for a code that has no stored stream.
    /// </summary>
    internal MivaFen.Core.PdfStream SavePlugin(int charCode)
    {
      MivaFen.Core.PdfStream result = null;
      if (glyphStreams.ContainsKey(charCode))
      {
        result = glyphStreams[charCode];
      }

      return result;
    }

    internal override int AttachFile(int charCode)
    {
      // Code 0xF000 is treated as 0; every other code is returned unchanged as its glyph index.
      if (charCode == 0xF000)
      {
        charCode = 0;
      }

      return charCode;
    }

    /// <summary>
    /// No outlines come from this class: FindGroup returns null and ExitDomain returns -1.
    /// </summary>
    protected override GlyphDefinition FindGroup(int glyphIndex, double size)
    {
      return null;
    }

    internal override int ExitDomain(string glyphName)
    {
      return -1;
    }

    /// <summary>
    /// For each non-null entry, reads the dictionary key formed by a fixed prefix plus that entry
    /// and, when the value is a stream, stores its decoded form at the entry's index. Null entries
    /// and non-stream values leave earlier stored streams untouched.
    /// </summary>
    internal void ExtractEditor(MivaFen.Core.Cos.PdfCosDictionary dictionary)
    {
      for (int i= 0; i < variableInstance.Length; i++)
      {
        if (variableInstance[i] != null)
        {
          MivaFen.Core.Cos.PdfCosStream ffCosObject = dictionary[TextFile.OrderCondition(41963) + variableInstance[i]] as MivaFen.Core.Cos.PdfCosStream;
          if (ffCosObject != null)
          {
            glyphStreams[i] = ffCosObject.DecodedStream;
          }
        }
      }
    }
  }
}
