/*
 * Builds font converters from a stream or a name and maps character codes to glyph indices.
 * AddComponent probes the stream with several format checks, rewinding to the saved position
 * before each parser reads it, and otherwise falls back to converters built from names. FreeAction
 * picks one encoding table into nodeDisposed, which DisableAssembly and ReplaceControl read to
 * turn codes into glyph indices, returning 0 when nothing matches. nodeDisposed must be set, by
 * FreeAction or AttachVector, before lookups can return non-zero indices. SortDrive records the
 * current session and caches each resolved glyph by its code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ControlConverter
  {
    #region Private Fields

    /// <summary>
    /// Overwritten on every SortDrive call, including calls answered from the cache.
    /// </summary>
    private FileToken activeSession;

    private int containerAvailable;

    private int previousOptions;

    private int handlerInstance;

    private int logMap;

    private int firstSession;

    private string nameLength;

    private string outputLength;

    private int variablePosition;

    /// <summary>
    /// Encoding table that DisableAssembly looks codes up in; null makes every lookup return 0.
    /// </summary>
    protected OtfEncodingRecordTable nodeDisposed;

    protected string[] lockCount;

    protected BoundingBox colorDisposed;

    protected ushort pathID;

    protected short colorHeader;

    protected short caption;

    protected short variableHandle;

    protected short captionToken;

    protected short valuesEnabled;

    protected short lastNode;

    protected short outputMap;

    protected MethodCollection nextCaption;

    /// <summary>
    /// Glyph cache keyed only by the code passed to SortDrive.
    /// </summary>
    private Dictionary<int, GlyphDefinition> childWindow;

    #endregion

    #region Internal Constructors

    internal ControlConverter()
    {
      childWindow = new Dictionary<int, GlyphDefinition>();
    }

    #endregion

    #region Internal Properties

    internal FileToken InsertToolbar {
      get => activeSession;
    }

    internal MethodCollection BatchBuildConfig {
      get => nextCaption;
    }

    internal int ConnectBookmark {
      get {
        return containerAvailable;
      }
      set {
        containerAvailable = value;
      }
    }

    internal int AddCondition {
      get {
        return previousOptions;
      }
      set {
        previousOptions = value;
      }
    }

    internal int ReduceDeployment {
      get {
        return handlerInstance;
      }
      set {
        handlerInstance = value;
      }
    }

    internal int TogglePage {
      get {
        return logMap;
      }
      set {
        logMap = value;
      }
    }

    internal int ExtractConnection {
      get {
        return firstSession;
      }
      set {
        firstSession = value;
      }
    }

    internal string DisableEmulator {
      get {
        return nameLength;
      }
      set {
        nameLength = value;
      }
    }

    internal string IncreaseSolution {
      get {
        return outputLength;
      }
      set {
        outputLength = value;
      }
    }

    internal int AddConfig {
      get {
        return variablePosition;
      }
      set {
        variablePosition = value;
      }
    }

    internal virtual OtfEncodingRecordTable AttachVector {
      get {
        return nodeDisposed;
      }
      set {
        nodeDisposed = value;
      }
    }

    internal virtual string[] TestDisk {
      get {
        return lockCount;
      }
      set {
        lockCount = value;
      }
    }

    internal BoundingBox SortWindow {
      get {
        return colorDisposed;
      }
      set {
        colorDisposed = value;
      }
    }

    internal ushort IncreaseAction {
      get {
        return pathID;
      }
      set {
        pathID = value;
      }
    }

    internal short EditBuilder {
      get {
        return colorHeader;
      }
      set {
        colorHeader = value;
      }
    }

    internal short EditForm {
      get {
        return caption;
      }
      set {
        caption = value;
      }
    }

    internal short FindPlugin {
      get {
        return variableHandle;
      }
      set {
        variableHandle = value;
      }
    }

    internal short CopyImage {
      get {
        return captionToken;
      }
      set {
        captionToken = value;
      }
    }

    internal short ProcessPartition {
      get {
        return valuesEnabled;
      }
      set {
        valuesEnabled = value;
      }
    }

    internal short BuildDisk {
      get {
        return lastNode;
      }
      set {
        lastNode = value;
      }
    }

    internal short UnregisterConnection {
      get {
        return outputMap;
      }
      set {
        outputMap = value;
      }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Factory that picks a ControlConverter subclass. With a stream, the start position is saved
    /// and restored before each probe or parse, because a failed check may have moved it. If
    /// BuildNode on an AssemblyService returns no data, that instance is kept only when its font
    /// table is found and valid, so the result can be null; returned data is reparsed as a
    /// BuilderStack from memory. Without a stream, firstValues and lockHandle choose the type, and
    /// a symbol font from RemoveSymbol is preferred over the plain DeviceDesigner.
    /// </summary>
    internal static ControlConverter AddComponent(Stream previousFilter, string firstValues, string lockHandle, int nextPath, bool childManager, bool variableDisposed)
    {
      ControlConverter converter = null;
      if (previousFilter !=  null) {
        long startPosition = previousFilter.Position;
        if (AssemblyService.HideDeployment(previousFilter)) {
          previousFilter.Position = startPosition;
          AssemblyService otfFont = new AssemblyService();
          byte[] convertedData = otfFont.BuildNode(previousFilter, nextPath);
          if (convertedData == null) {
            OtfTable locaTable = otfFont.RemovePackage.GetFontTable(1819239265);
            if (locaTable != null) {
              if (locaTable.IsValid) {
                converter = otfFont;
              }
            }
          } else {
            MemoryStream dataStream = new MemoryStream(convertedData);
            BuilderStack convertedFont = new BuilderStack();
            convertedFont.BuildNode(dataStream, true);
            converter = convertedFont;
          }
        } else {
          previousFilter.Position = startPosition;
          if (PartitionAttribute.ProcessAction(previousFilter)) {
            previousFilter.Position = startPosition;
            PartitionAttribute detectedFont = new PartitionAttribute();
            detectedFont.BuildNode(previousFilter);
            converter = detectedFont;
          } else if (firstValues == ComponentLoader.AttachToolbar(41855) || (firstValues == ComponentLoader.AttachToolbar(41884) || firstValues == ComponentLoader.AttachToolbar(41899))) {
            previousFilter.Position = startPosition;
            BuilderStack streamFont = new BuilderStack();
            streamFont.BuildNode(previousFilter, true);
            converter = streamFont;
          } else if (firstValues == ComponentLoader.AttachToolbar(41918)) {
            previousFilter.Position = startPosition;
            PartitionAttribute namedFont = new PartitionAttribute();
            namedFont.BuildNode(previousFilter);
            converter = namedFont;
          } else {
            // This fallback reads only lockHandle, so the stream is not rewound here.
            DeviceDesigner fallbackFont = new DeviceDesigner();
            fallbackFont.BuildNode(lockHandle);
            converter = fallbackFont;
          }
        }
      } else if (firstValues == ComponentLoader.AttachToolbar(3225)) {
        converter = new DirectoryOptions();
      } else if (TreeNodeHelper.RebuildRegistry(lockHandle) && !childManager && firstValues != ComponentLoader.AttachToolbar(3206) & variableDisposed) {
        TreeNodeHelper standardFont = new TreeNodeHelper();
        standardFont.BuildNode(lockHandle);
        converter = standardFont;
      } else {
        DeviceDesigner systemFont = new DeviceDesigner();
        systemFont.BuildNode(lockHandle);
        BuilderStack symbolFont = systemFont.RemoveSymbol();
        if (symbolFont != null) {
          converter = symbolFont;
        } else {
          converter = systemFont;
        }
      }
      return converter;
    }

    /// <summary>
    /// Base converters report 0; subclasses may override.
    /// </summary>
    internal virtual int InsertProject(string previousFilter)
    {
      return 0;
    }

    /// <summary>
    /// Tries the code as given, then shifted by 61440, then one extra substitution for 8943.
    /// Example: 65 missing from the table leads to a lookup of 61505. A result of 0 means every
    /// attempt failed.
    /// </summary>
    internal int ReplaceControl(int previousFilter)
    {
      int glyphIndex = DisableAssembly(previousFilter);
      if (glyphIndex == 0) {
        glyphIndex = DisableAssembly(61440 + previousFilter);
      }
      if (glyphIndex == 0 && previousFilter == 8943) {
        glyphIndex = DisableAssembly(8230);
      }
      return glyphIndex;
    }

    /// <summary>
    /// The code is truncated to 16 bits before lookup, so 65601 finds the entry for 65. Codes 150
    /// and 151 fall back to 8211 and 8212 only when their own entry is missing.
    /// </summary>
    internal virtual int DisableAssembly(int previousFilter)
    {
      int glyphIndex = 0;
      if (nodeDisposed != null) {
        if (nodeDisposed.EncodingMap.ContainsKey((int) (ushort) previousFilter)) {
          glyphIndex = nodeDisposed.EncodingMap[(int) (ushort) previousFilter];
        } else if (previousFilter == 150) {
          if (nodeDisposed.EncodingMap.ContainsKey(8211)) {
            glyphIndex = nodeDisposed.EncodingMap[8211];
          }
        } else if (previousFilter == 151 && nodeDisposed.EncodingMap.ContainsKey(8212)) {
          glyphIndex = nodeDisposed.EncodingMap[8212];
        }
      }
      return glyphIndex;
    }

    /// <summary>
    /// A cache hit returns the stored glyph even if lockHandle or nextPath differ from the first
    /// call, since neither is part of the key.
    /// </summary>
    internal GlyphDefinition SortDrive(int previousFilter, FileToken firstValues, double lockHandle, ExtensibleGraphicPath nextPath)
    {
      activeSession = firstValues;
      if (childWindow.ContainsKey(previousFilter)) {
        return childWindow[previousFilter];
      }
      GlyphDefinition glyph = ResolveClient(previousFilter, lockHandle, nextPath);
      childWindow[previousFilter] = glyph;
      return glyph;
    }

    /// <summary>
    /// Default of -1 for converters that do not override this.
    /// </summary>
    internal virtual int PublishOptions(int previousFilter)
    {
      return -1;
    }

    /// <summary>
    /// Scans the tables from last to first, so later entries win. The first pass accepts only
    /// Encoding 2 tables with platform/encoding pair (3,10) or (0,4) and a non-empty map. If none
    /// qualifies, the second pass takes any Encoding 2 table with entries. If neither pass finds
    /// one, nodeDisposed keeps its previous value.
    /// </summary>
    internal void FreeAction()
    {
      if (SortStore !=  null) {
        for (int i = SortStore.Length - 1; i >= 0; i--) {
          if (SortStore[i] !=  null) {
            if (SortStore[i].Encoding == (PdfFontEncoding) 2) {
              // Continues only for pair (3,10) or (0,4); any other pair skips to the next table.
              if (SortStore[i].PlatformID != 3 || SortStore[i].EncodingID != 10) {
                if (SortStore[i].PlatformID != 0) {
                  continue;
                }
                if (SortStore[i].EncodingID != 4) {
                  continue;
                }
              }
              if (SortStore[i].EncodingMap.Count > 0) {
                nodeDisposed = SortStore[i];
                return;
              }
            }
          }
        }
        for (int j = SortStore.Length - 1; j >= 0; j--) {
          if (SortStore[j] !=  null) {
            if (SortStore[j].Encoding == (PdfFontEncoding) 2) {
              if (SortStore[j].EncodingMap.Count > 0) {
                nodeDisposed = SortStore[j];
                return;
              }
            }
          }
        }
      }
    }
    #endregion
  }
}
