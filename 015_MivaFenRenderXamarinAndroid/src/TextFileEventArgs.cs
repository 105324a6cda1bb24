/*
 * Base type for loaded fonts, plus the factory that picks which subtype to load. FormatPlugin
 * inspects a stream, or without one the subtype and name, and returns one of several subclasses.
 * Callers then use the shared members to map characters to glyph indices and to fetch outlines.
 * LoadToolbar, or the CheckResource setter, supplies the map OrderPane reads; until one runs,
 * OrderPane returns 0. DisposeResource caches outlines by glyph index and calls the overridable
 * RegisterAssembly only on a first request. Most metrics are plain fields that subclasses fill in
 * and that are exposed through properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
  #region TextFileEventArgs

  internal class TextFileEventArgs
  {
    #region Fields

    private ContextSite renderContext;
    protected ConfigStack lastSyncObject;

    private int previousCancel;
    private int nextNames;
    private int sessionCollection;
    private int lastOptions;
    private int addressID;
    private string firstCategory;
    private string timerMap;
    private int filterAvailable;

    protected OtfEncodingRecordTable managerMap;
    protected string[] parentWrapper;
    protected BoundingBox previousUserData;
    /// <summary>
    /// Exposed as RebuildImage; StubScope fills it from its wrapped font, whose own value
    /// DockingPaneCollection uses as the outline divisor.
    /// </summary>
    protected ushort colorHeader;
    protected short firstOutput;
    protected short parentFont;
    protected short optionsInstance;
    protected short nameCollection;
    protected short versionCount;
    protected short valuesHandle;
    protected short childPath;
    #endregion //Fields

    #region Private Fields

    /// <summary>
    /// Keyed by glyph index only; font size and path play no part in the key. A null result is
    /// cached like any other value.
    /// </summary>
    private Dictionary<int, GlyphDefinition> glyphCache;

    #endregion // Private Fields

    #region Constructors

    internal TextFileEventArgs()
    {
      this.glyphCache = new Dictionary<int, GlyphDefinition>();
    }
    #endregion //Constructors

    #region Properties

    /// <summary>
    /// Context passed to the most recent DisposeResource call; null before the first call.
    /// </summary>
    internal ContextSite SearchOutline
    {
      get { return this.renderContext; }
    }

    internal ConfigStack BatchBuildAction
    {
      get { return this.lastSyncObject; }
    }

    internal int EnableResource
    {
      get { return this.previousCancel; }
      set { this.previousCancel = value; }
    }

    internal int PublishAssembly
    {
      get { return this.nextNames; }
      set { this.nextNames = value; }
    }

    internal int RegisterDatabase
    {
      get { return this.sessionCollection; }
      set { this.sessionCollection = value; }
    }

    internal int HidePackage
    {
      get { return this.lastOptions; }
      set { this.lastOptions = value; }
    }

    internal int DisposeDatabase
    {
      get { return this.addressID; }
      set { this.addressID = value; }
    }

    internal string RemoveCommand
    {
      get { return this.firstCategory; }
      set { this.firstCategory = value; }
    }

    internal string ReduceNetwork
    {
      get { return this.timerMap; }
      set { this.timerMap = value; }
    }

    internal int JoinFunction
    {
      get { return this.filterAvailable; }
      set { this.filterAvailable = value; }
    }

    /// <summary>
    /// The base value is null, which makes LoadToolbar leave managerMap unchanged; subtypes
    /// override it to supply their encoding tables.
    /// </summary>
    internal virtual OtfEncodingRecordTable[] ReduceReference
    {
      get { return null; }
    }

    internal virtual OtfEncodingRecordTable CheckResource
    {
      get { return this.managerMap; }
      set { this.managerMap = value; }
    }

    internal virtual string[] RemoveActivity
    {
      get { return this.parentWrapper; }
      set { this.parentWrapper = value; }
    }

    internal BoundingBox BatchBuildXmlFile
    {
      get { return this.previousUserData; }
      set { this.previousUserData = value; }
    }

    internal ushort RebuildImage
    {
      get { return this.colorHeader; }
      set { this.colorHeader = value; }
    }

    internal short AttachImage
    {
      get { return this.firstOutput; }
      set { this.firstOutput = value; }
    }

    internal short ConnectStream
    {
      get { return this.parentFont; }
      set { this.parentFont = value; }
    }

    internal short RegisterIcon
    {
      get { return this.optionsInstance; }
      set { this.optionsInstance = value; }
    }

    internal short GenerateWindow
    {
      get {return this.nameCollection; }
      set { this.nameCollection = value; }
    }

    internal short FindStore
    {
      get { return this.versionCount; }
      set { this.versionCount = value; }
    }

    internal short OpenActivator
    {
      get { return this.valuesHandle; }
      set { this.valuesHandle = value; }
    }

    internal short SearchStore
    {
      get { return this.childPath; }
      set { this.childPath = value; }
    }
    #endregion //Properties

    #region Methods

    /// <summary>
    /// Returns null when SelectionHelper recognises the stream but yields no program and has no
    /// valid 'loca' table. With a stream, it tries in order: SelectionHelper detection,
    /// DirectoryList detection, three subtype names for QueueContext, one subtype name for
    /// DirectoryList, and finally a StubScope loaded by name. Without a stream, the subtype and the
    /// two metrics flags choose between DomainLoader, ToolbarScope and StubScope. The ToolbarScope
    /// branch needs includeMetrics true and excludeMetrics false.
    /// </summary>
    internal static TextFileEventArgs FormatPlugin(Stream fontStream, string fontSubtype, string fontName, int fontIndex, bool excludeMetrics, bool includeMetrics)
    {
      TextFileEventArgs textFileEventArgs = null;

      if (fontStream != null)
      {
        // Detectors may read from the stream, so the starting position is restored before every
        // detector and loader that follows.
        long originalPosition = fontStream.Position;

        if (SelectionHelper.RebuildTreeNode(fontStream))
        {
          fontStream.Position = originalPosition;

          SelectionHelper otfFontProvider = new SelectionHelper();

          // A returned program is reloaded from memory as a QueueContext. A null result keeps the
          // SelectionHelper itself, but only if its 'loca' table exists and is valid.
          byte[] otfFontProgram = otfFontProvider.GenerateEditor(fontStream, fontIndex);

          if (otfFontProgram == null)
          {
            // 'loca'
            OtfTable locaTable = otfFontProvider.DisableProject.GetFontTable(0x6C6F6361);

            if (locaTable != null)
            {
              if (locaTable.IsValid)
              {
                textFileEventArgs = otfFontProvider;
              }
            }
          }
          else
          {
            MemoryStream otfFontProgramStream = new MemoryStream(otfFontProgram);

            QueueContext cffFontProvider = new QueueContext();
            cffFontProvider.GenerateEditor(otfFontProgramStream, true);

            textFileEventArgs = cffFontProvider;
          }
        }
        else
        {
          fontStream.Position = originalPosition;

          if (DirectoryList.UnregisterDirectory(fontStream))
          {
            fontStream.Position = originalPosition;

            DirectoryList pfaDocumentProvider = new DirectoryList();
            pfaDocumentProvider.GenerateEditor(fontStream);

            textFileEventArgs = pfaDocumentProvider;
          }
          else if (fontSubtype == NodeTree.ListMethod(41855) ||
            fontSubtype == NodeTree.ListMethod(41884) ||
            fontSubtype == NodeTree.ListMethod(41899))
          {
            fontStream.Position = originalPosition;

            QueueContext cffFontProvider = new QueueContext();
            cffFontProvider.GenerateEditor(fontStream, true);

            textFileEventArgs = cffFontProvider;
          }
          else if (fontSubtype == NodeTree.ListMethod(41918))
          {
            fontStream.Position = originalPosition;

            DirectoryList pfaDocumentProvider = new DirectoryList();
            pfaDocumentProvider.GenerateEditor(fontStream);

            textFileEventArgs = pfaDocumentProvider;
          }
          else
          {
            StubScope otfLibrary = new StubScope();
            otfLibrary.GenerateEditor(fontName);
            textFileEventArgs = otfLibrary;
          }
        }
      }
      else if (fontSubtype == NodeTree.ListMethod(3469))
      {
        textFileEventArgs = new DomainLoader();
      }
      else if (ToolbarScope.RegisterMethod(fontName) && !excludeMetrics && fontSubtype != NodeTree.ListMethod(3450) && includeMetrics)
      {
        ToolbarScope pfmFontProvider = new ToolbarScope();
        pfmFontProvider.GenerateEditor(fontName);

        textFileEventArgs = pfmFontProvider;
      }
      else
      {
        StubScope otfLibrary = new StubScope();
        otfLibrary.GenerateEditor(fontName);

        // DetachMenuItem on StubScope returns null, so this branch ends with the StubScope itself.
        QueueContext cffFontProgram = otfLibrary.DetachMenuItem();

        if (cffFontProgram != null)
        {
          textFileEventArgs = cffFontProgram;
        }
        else
        {
          textFileEventArgs = otfLibrary;
        }
      }

      return textFileEventArgs;
    }

    internal virtual int EnablePartition(string glyphName)
    {
      return 0;
    }

    /// <summary>
    /// Falls back first to the 0xF000 range and then, for 0x22EF only, to 0x2026; for example an
    /// unmapped 0x41 is retried as 0xF041. A result of 0 means no glyph was found.
    /// </summary>
    internal int UncheckActivity(int charCode)
    {
      int code = this.OrderPane(charCode);

      if (code == 0)
      {
        code = this.OrderPane(0xf000 + charCode);
        // symbol font private use area
      }

      if (code == 0 && charCode == 0x22ef)
      {
        code = this.OrderPane(0x2026);
        // horizontal ellipsis
      }

      return code;
    }

    /// <summary>
    /// The code is cast to ushort before lookup, so 0x10041 is looked up as 0x0041. Unmapped 0x96
    /// and 0x97 are retried as 0x2013 and 0x2014. Returns 0 when managerMap is null or nothing
    /// matches.
    /// </summary>
    internal virtual int OrderPane(int charCode)
    {
      int glyphIndex = 0;

      if (this.managerMap != null)
      {
        if (this.managerMap.EncodingMap.ContainsKey((ushort)charCode))
        {
          glyphIndex = this.managerMap.EncodingMap[(ushort)charCode];
        }
        else if (charCode == 0x0096)
        {
          //en dash
          if (this.managerMap.EncodingMap.ContainsKey(0x2013))
          {
            glyphIndex = this.managerMap.EncodingMap[0x2013];
          }
        }
        else if (charCode == 0x0097)
        {
          //emdash
          if (this.managerMap.EncodingMap.ContainsKey(0x2014))
          {
            glyphIndex = this.managerMap.EncodingMap[0x2014];
          }
        }
      }

      return glyphIndex;
    }

    /// <summary>
    /// The context is stored on every call, cache hits included. On a hit, fontSize and path are
    /// ignored, and the same GlyphDefinition instance is returned to every caller asking for that
    /// glyph.
    /// </summary>
    internal GlyphDefinition DisposeResource(int glyphIndex, ContextSite context, double fontSize, ExtensibleGraphicPath path)
    {
      this.renderContext = context;

      if (this.glyphCache.ContainsKey(glyphIndex))
      {
        return this.glyphCache[glyphIndex];
      }
      else
      {
        GlyphDefinition glyphDefinition = this.RegisterAssembly(glyphIndex, fontSize, path);
        this.glyphCache[glyphIndex] = glyphDefinition;
        return glyphDefinition;
      }
    }

    /// <summary>
    /// Base instances have no outline source, so DisposeResource caches null for every glyph they
    /// are asked for.
    /// </summary>
    protected virtual GlyphDefinition RegisterAssembly(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
    {
      return null;
    }

    /// <summary>
    /// Types that do not override this answer -1 for every code.
    /// </summary>
    internal virtual int DisableConnection(int code)
    {
      return -1;
    }

    /// <summary>
    /// Picks the Unicode character map that OrderPane uses, scanning tables from last to first. The
    /// first pass accepts only platform 3 with encoding 10 or platform 0 with encoding 4. The
    /// second pass accepts any Unicode table. Both passes skip null entries and empty maps. When
    /// nothing qualifies, managerMap keeps its previous value.
    /// </summary>
    internal void LoadToolbar()
    {
      if (this.ReduceReference != null)
      {
        for (int i = this.ReduceReference.Length - 1; i >= 0; i--)
        {
          if (this.ReduceReference[i] != null)
          {
            if (this.ReduceReference[i].Encoding == PdfFontEncoding.Unicode)
            {
              if ((this.ReduceReference[i].PlatformID == 3 && this.ReduceReference[i].EncodingID == 10) ||
                (this.ReduceReference[i].PlatformID == 0 && this.ReduceReference[i].EncodingID == 4))
              {
                if (this.ReduceReference[i].EncodingMap.Count > 0)
                {
                  this.managerMap = this.ReduceReference[i];
                  return;
                }
              }
            }
          }
        }

        for (int i = this.ReduceReference.Length - 1; i >= 0; i--)
        {
          if (this.ReduceReference[i] != null)
          {
            if (this.ReduceReference[i].Encoding == PdfFontEncoding.Unicode)
            {
              if (this.ReduceReference[i].EncodingMap.Count > 0)
              {
                this.managerMap = this.ReduceReference[i];
                return;
              }
            }
          }
        }
      }
    }

    #endregion //Methods
  }

  #endregion //TextFileEventArgs
}
