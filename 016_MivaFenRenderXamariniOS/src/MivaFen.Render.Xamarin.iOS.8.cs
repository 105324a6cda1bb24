/*
 * Chooses and builds a font implementation for rendering, and maps character codes to glyph
 * indexes through one selected Unicode encoding table. ShowControl looks at a stream, a font type
 * string and a font name to pick one of several PluginInvoker subclasses. UnregisterEditor picks
 * the table that TestFile and BuildSymbol consult, so it must run before lookups or they return 0.
 * NavigateDialog turns glyph indexes into GlyphDefinition objects through the overridable
 * HideMemory and caches them by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using UIKit;
using CoreGraphics;
using CoreText;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Base class for loaded fonts. The virtual members give defaults that subclasses override;
    /// HideMenu and HideMemory throw NotSupportedException here, so code that needs them relies on
    /// an override.
    /// </summary>
    internal class PluginInvoker
    {
        /// <summary>
        /// Options from the latest NavigateDialog call, exposed through BuildView; every call
        /// replaces them, cache hits included.
        /// </summary>
        private OptionsStream valuesSet;
        protected IconType activeContainer;
        private int childId;
        private int cancelCache;
        private int windowSet;
        private int dataSet;
        private int variableToken;
        private string activeSession;
        private string previousColor;
        private int logCount;

        /// <summary>
        /// Encoding table used for character-to-glyph lookup. It is null until UnregisterEditor or
        /// DisconnectMethod sets it, and while it is null every lookup yields 0.
        /// </summary>
        protected OtfEncodingRecordTable nodeHandle;
        protected string[] sessionLength;
        protected BoundingBox keywordsInitialized;
        protected UInt16 generatorCollection;
        protected Int16 handlerLength;
        protected Int16 filterID;
        protected Int16 uriDisposed;
        protected Int16 addressList;
        protected Int16 windowLength;
        protected Int16 nodeList;
        protected Int16 versionLength;

        /// <summary>
        /// Glyph cache keyed only by glyph index and filled by NavigateDialog.
        /// </summary>
        private Dictionary<int, GlyphDefinition> firstKeywords;

        internal PluginInvoker()
        {
            firstKeywords = new Dictionary<int, GlyphDefinition>();
        }

        internal OptionsStream BuildView { get { return valuesSet; } }
        internal IconType UncheckFile { get { return activeContainer; } }
        internal int BatchBuildTemplate { get { return childId; } set { childId = value; } }
        internal int IncreaseDirectory { get { return cancelCache; } set { cancelCache = value; } }
        internal int SelectProcess { get { return windowSet; } set { windowSet = value; } }
        internal int ListBuilder { get { return dataSet; } set { dataSet = value; } }
        internal int OpenPage { get { return variableToken; } set { variableToken = value; } }
        internal string ClearTemplate { get { return activeSession; } set { activeSession = value; } }
        internal string ListControl { get { return previousColor; } set { previousColor = value; } }
        internal int FindIcon { get { return logCount; } set { logCount = value; } }

        /// <summary>
        /// Candidate encoding tables that UnregisterEditor scans; the base getter throws.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] HideMenu { get { throw new NotSupportedException(); } }
        internal virtual OtfEncodingRecordTable DisconnectMethod { get { return nodeHandle; } set { nodeHandle = value; } }
        internal virtual string[] RemoveImage { get { return sessionLength; } set { sessionLength = value; } }
        internal BoundingBox FindPlugin { get { return keywordsInitialized; } set { keywordsInitialized = value; } }
        internal UInt16 ToggleActivity { get { return generatorCollection; } set { generatorCollection = value; } }
        internal Int16 FormatDisk { get { return handlerLength; } set { handlerLength = value; } }
        internal Int16 ViewClient { get { return filterID; } set { filterID = value; } }

        internal Int16 EnableXmlFile { get { return uriDisposed; } set { uriDisposed = value; } }
        internal Int16 DeployWindow { get { return addressList; } set { addressList = value; } }
        internal Int16 QuoteCommand { get { return windowLength; } set { windowLength = value; } }
        internal Int16 ShowDirectory { get { return nodeList; } set { nodeList = value; } }
        internal Int16 ProcessEditor { get { return versionLength; } set { versionLength = value; } }

        /// <summary>
        /// Factory that returns the font object for the inputs, or null. With a stream, format
        /// detectors run first, then font type matches, then lookup by name. Without a stream, the
        /// font type and name decide.
        /// </summary>
        internal static PluginInvoker ShowControl(Stream fontStream, string fontType, string fontName, int fontIndex, bool forceSubstitute, bool allowStandardFont)
        {
            PluginInvoker result = null;
            if (fontStream != null)
            {
                // Each detector reads from the stream, so the start position is restored before
                // every further probe or load.
                Int64 startPosition = fontStream.Position;
                if (OptionsProvider.BatchBuildReference(fontStream))
                {
                    fontStream.Position = startPosition;
                    OptionsProvider otfFont = new OptionsProvider();
                    Byte[] convertedData = otfFont.PublishOutline(fontStream, fontIndex);
                    // A null result means the data needs no conversion and the provider itself is
                    // used, but only if its loca table exists and is valid; otherwise result stays
                    // null and null is returned.
                    if (convertedData == null)
                    {
                        // 'loca' table tag
                        OtfTable locaTable = otfFont.UpdateToolbar.GetFontTable(1819239265);
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid)
                            {
                                result = otfFont;
                            }
                        }
                    }
                    else
                    {
                        // Converted bytes are loaded into a DomainEditor, which replaces the
                        // provider as the result.
                        MemoryStream convertedStream = new MemoryStream(convertedData);
                        DomainEditor convertedFont = new DomainEditor();
                        convertedFont.PublishOutline(convertedStream, true);
                        result = convertedFont;
                    }
                }
                else
                {
                    fontStream.Position = startPosition;
                    if (BookmarkList.ToggleMemory(fontStream))
                    {
                        fontStream.Position = startPosition;
                        BookmarkList detectedFont = new BookmarkList();
                        detectedFont.PublishOutline(fontStream);
                        result = detectedFont;
                    }
                    else if (fontType == PageSerializer.UpdateCommand(41855) || fontType == PageSerializer.UpdateCommand(41884) || fontType == PageSerializer.UpdateCommand(41899))
                    {
                        // The font type matched one of three strings from
                        // PageSerializer.UpdateCommand, so the stream is loaded as a DomainEditor
                        // without format detection.
                        fontStream.Position = startPosition;
                        DomainEditor typedFont = new DomainEditor();
                        typedFont.PublishOutline(fontStream, true);
                        result = typedFont;
                    }
                    else if (fontType == PageSerializer.UpdateCommand(41918))
                    {
                        fontStream.Position = startPosition;
                        BookmarkList typedListFont = new BookmarkList();
                        typedListFont.PublishOutline(fontStream);
                        result = typedListFont;
                    }
                    else
                    {
                        // No detector or type matched, so the stream goes unused and the font is
                        // resolved by name alone.
                        ControlLoader namedFont = new ControlLoader();
                        namedFont.PublishOutline(fontName);
                        result = namedFont;
                    }
                }
            }
            else if (fontType == PageSerializer.UpdateCommand(3225))
            {
                // With no stream, a matching font type yields a ConfigTree that needs neither
                // stream nor name.
                result = new ConfigTree();
            }
            else if (BookmarkToken.TestAssistant(fontName) && !forceSubstitute && fontType != PageSerializer.UpdateCommand(3206) && allowStandardFont)
            {
                // A standard font is used only when the name is recognized, substitution is not
                // forced, the type differs from one excluded string and standard fonts are
                // allowed.
                BookmarkToken standardFont = new BookmarkToken();
                standardFont.PublishOutline(fontName);
                result = standardFont;
            }
            else
            {
                ControlLoader systemFont = new ControlLoader();
                systemFont.PublishOutline(fontName);
                // ControlLoader may produce a DomainEditor for the name; that one is preferred,
                // and the loader itself is the fallback.
                DomainEditor loadedFont = systemFont.OrderMemory();
                if (loadedFont != null)
                {
                    result = loadedFont;
                }
                else
                {
                    result = systemFont;
                }
            }

            return result;
        }

        /// <summary>
        /// Glyph lookup by name; the base version returns 0, the same not-found value TestFile
        /// uses.
        /// </summary>
        internal virtual Int32 DisconnectTreeNode(String glyphName)
        {
            return 0;
        }

        /// <summary>
        /// Wraps TestFile with two retries. For example, code 65 missing from the table is retried
        /// as 61440 + 65 = 61505, in the 0xF000 private-use range used by symbol fonts; only codes
        /// below 4096 get this retry. Code 8943, the midline horizontal ellipsis, falls back to
        /// 8230, the horizontal ellipsis.
        /// </summary>
        internal Int32 BuildSymbol(Int32 charCode)
        {
            Int32 glyphIndex = TestFile(charCode);

            if (glyphIndex == 0 && charCode < 4096)
            {
                glyphIndex = TestFile((61440 + charCode));
            }

            if (glyphIndex == 0 && charCode == 8943)
            {
                glyphIndex = TestFile(8230);
            }

            return glyphIndex;
        }

        /// <summary>
        /// Returns 0 when no table is set or the code has no entry.
        /// </summary>
        internal virtual Int32 TestFile(Int32 charCode)
        {
            Int32 glyphIndex = 0;

            if (nodeHandle != null)
            {
                // The code is looked up as given, so codes beyond the 16-bit range can be
                // reached through a full-range table.
                if (nodeHandle.EncodingMap.ContainsKey(charCode))
                {
                    glyphIndex = nodeHandle.EncodingMap[charCode];
                }
                else if (charCode == 150)
                {
                    // Code 150 is the Windows-1252 en dash; when it is absent, it is retried as
                    // U+2013 (8211).
                    if (nodeHandle.EncodingMap.ContainsKey(8211))
                    {
                        glyphIndex = nodeHandle.EncodingMap[8211];
                    }
                }
                else if (charCode == 151)
                {
                    // Code 151 is the Windows-1252 em dash; when it is absent, it is retried as
                    // U+2014 (8212).
                    if (nodeHandle.EncodingMap.ContainsKey(8212))
                    {
                        glyphIndex = nodeHandle.EncodingMap[8212];
                    }
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Records the options, then returns the cached glyph for the index if there is one;
        /// otherwise it builds the glyph with HideMemory and stores it. The key ignores fontSize
        /// and path, so a later call with another size gets the glyph that was built first.
        /// </summary>
        internal GlyphDefinition NavigateDialog(Int32 glyphIndex, OptionsStream options, Double fontSize, ExtensibleGraphicPath path)
        {
            valuesSet = options;

            if (firstKeywords.ContainsKey(glyphIndex))
            {
                return firstKeywords[glyphIndex];
            }

            GlyphDefinition glyph = HideMemory(glyphIndex, fontSize, path);
            firstKeywords[glyphIndex] = glyph;
            return glyph;
        }

        /// <summary>
        /// Subclasses build the glyph here. The base throws, so NavigateDialog on a class without
        /// an override fails on every cache miss.
        /// </summary>
        protected virtual GlyphDefinition HideMemory(Int32 glyphIndex, Double fontSize, ExtensibleGraphicPath path)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The base returns -1 for any index.
        /// </summary>
        internal virtual Int32 ExitContext(Int32 glyphIndex)
        {
            return -1;
        }

        /// <summary>
        /// Selects the lookup table. The first pass scans from the last table to the first and
        /// takes a non-empty Unicode table with platform 3 and encoding 10, or platform 0 and
        /// encoding 4, both full-range Unicode cmaps. The second pass takes any non-empty Unicode
        /// table. If neither pass matches, nodeHandle keeps its earlier value.
        /// </summary>
        internal void UnregisterEditor()
        {
            if (HideMenu != null)
            {
                for (Int32 i = HideMenu.Length - 1; i >= 0; i--)
                {
                    if (HideMenu[i] != null)
                    {
                        if (HideMenu[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            // && binds tighter than ||, so each platform ID is paired only with
                            // its own encoding ID.
                            if (HideMenu[i].PlatformID == 3 && HideMenu[i].EncodingID == 10 || (HideMenu[i].PlatformID == 0 && HideMenu[i].EncodingID == 4))
                            {
                                if (HideMenu[i].EncodingMap.Count > 0)
                                {
                                    nodeHandle = HideMenu[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // Fallback pass: accepts any Unicode table that has entries, whatever its
                // platform, again preferring later tables.
                for (Int32 i = HideMenu.Length - 1; i >= 0; i--)
                {
                    if (HideMenu[i] != null)
                    {
                        if (HideMenu[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (HideMenu[i].EncodingMap.Count > 0)
                            {
                                nodeHandle = HideMenu[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
