/*
 * Holds font metrics and naming data for one font and resolves Unicode code points to character
 * codes through one selected encoding table. GetOpenTypeFont probes the supplied stream, or uses
 * the extension and font name, to decide which derived type to construct and initialise.
 * SelectEncoding stores one of the tables exposed by FontEncoding in the encoding field, which
 * GetCharacterCode and GetGlyphCharacterCode then read. AddGlyph caches glyph definitions per code
 * point and builds each one only once through the overridable CreateGlyphDefinition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Xamarin.Android
{
    internal class StoreOptions
    {
        /// <summary>
        /// Set by every AddGlyph call, including calls answered from the cache, so it reflects the
        /// font of the most recent call.
        /// </summary>
        private DiskInfo _font;
        /// <summary>
        /// Has no setter here, so only derived types can assign it.
        /// </summary>
        protected WindowTree _lineRanges;
        private int _hasUnderlineDecoration;
        private int _underlineThickness;
        private int _hasKnownUnicodes;
        private int _codePage;
        private int _encodingSize;
        private string _postScriptName;
        private string _subsetPrefix;
        private int _hasStandenedEncoding;
        /// <summary>
        /// The chosen encoding table. SelectEncoding or the Encoding setter assigns it, and
        /// GetGlyphCharacterCode returns 0 for every input while it is null.
        /// </summary>
        protected OtfEncodingRecordTable _undelineEncoding;
        protected string[] _glyphNames;
        protected BoundingBox _fontBBox;
        protected ushort _unitsPerEm;
        protected short _ascent;
        protected short _descent;
        protected short _minLeftSideBearing;
        protected short _minRightSideBearing;
        protected short _maxXExtent;
        protected short _underlinePosition;
        protected short _subscriptXSize;
        protected short _superscriptXSize;

        /// <summary>
        /// Cache of glyph definitions keyed by the code point passed to AddGlyph. Entries are never
        /// removed, so each code point is built at most once per instance.
        /// </summary>
        private Dictionary<int, GlyphDefinition> _glyphs =
            new Dictionary<int, GlyphDefinition>();

        #region // Constructors

        internal StoreOptions()
        {
        }

        #endregion

        #region // Properties

        /// <summary>
        /// Gets the font the glyphs were last added for.
        /// </summary>
        internal DiskInfo Font
        {
            get { return _font; }
        }

        internal WindowTree LineRanges
        {
            get { return _lineRanges; }
        }

        internal int HasUnderlineDecoration
        {
            get { return _hasUnderlineDecoration; }
            set { _hasUnderlineDecoration = value; }
        }

        internal int UnderlineThickness
        {
            get { return _underlineThickness; }
            set { _underlineThickness = value; }
        }

        internal int HasKnownUnicodes
        {
            get { return _hasKnownUnicodes; }
            set { _hasKnownUnicodes = value; }
        }

        internal int CodePage
        {
            get { return _codePage; }
            set { _codePage = value; }
        }

        internal int EncodingSize
        {
            get { return _encodingSize; }
            set { _encodingSize = value; }
        }

        /// <summary>
        /// Gets the font postscript name
        /// </summary>
        internal string PostScriptName
        {
            get { return _postScriptName; }
            set { _postScriptName = value; }
        }

        internal string SubsetPrefix
        {
            get { return _subsetPrefix; }
            set { _subsetPrefix = value; }
        }

        internal int HasStandenedEncoding
        {
            get { return _hasStandenedEncoding; }
            set { _hasStandenedEncoding = value; }
        }

        /// <summary>
        /// Gets Font encoding
        /// </summary>
        internal virtual OtfEncodingRecordTable[] FontEncoding
        {
            // The base returns null, which makes SelectEncoding return without changing anything;
            // an override must return the tables for SelectEncoding to have anything to choose
            // from.
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the actual encoding
        /// </summary>
        internal virtual OtfEncodingRecordTable Encoding
        {
            // This is the same field GetGlyphCharacterCode reads, so setting it replaces whatever
            // SelectEncoding chose.
            get { return _undelineEncoding; }
            set { _undelineEncoding = value; }
        }

        /// <summary>
        /// Gets the list of glyph names.
        /// </summary>
        internal virtual string[] GlyphNames
        {
            get { return _glyphNames; }
            set { _glyphNames = value; }
        }

        /// <summary>
        /// Gets the font BBox
        /// </summary>
        internal BoundingBox FontBBox
        {
            get { return _fontBBox; }
            set { _fontBBox = value; }
        }

        /// <summary>
        /// Gets a value which indicates a number of units per em
        /// in em square.
        /// </summary>
        internal ushort UnitsPerEm
        {
            get { return _unitsPerEm; }
            set { _unitsPerEm = value; }
        }

        /// <summary>
        /// Gets a value recommended for typographic ascent - a value
        /// from the baseline to the highest point in the font.
        /// </summary>
        internal short Ascent
        {
            get { return _ascent; }
            set { _ascent = value; }
        }

        /// <summary>
        /// Gets a value recommended for typographic descent - a value
        /// from the baseline to the lowest point in the font.
        /// </summary>
        internal short Descent
        {
            get { return _descent; }
            set { _descent = value; }
        }

        /// <summary>
        /// Gets a value which indicates minimum left side bearing of glyph.
        /// </summary>
        internal short MinLeftSideBearing
        {
            get { return _minLeftSideBearing; }
            set { _minLeftSideBearing = value; }
        }

        /// <summary>
        /// Gets a value which indicates minimum right side bearing of glyph.
        /// </summary>
        internal short MinRightSideBearing
        {
            get { return _minRightSideBearing; }
            set { _minRightSideBearing = value; }
        }

        /// <summary>
        /// Gets a value which indicates maximum extent of glyph.
        /// </summary>
        internal short MaxXExtent
        {
            get { return _maxXExtent; }
            set { _maxXExtent = value; }
        }

        internal short UnderlinePosition
        {
            get { return _underlinePosition; }
            set { _underlinePosition = value; }
        }

        internal short SubscriptXSize
        {
            get { return _subscriptXSize; }
            set { _subscriptXSize = value; }
        }

        internal short SuperscriptXSize
        {
            get { return _superscriptXSize; }
            set { _superscriptXSize = value; }
        }

        #endregion

        #region // Methods

        /// <summary>
        /// With a stream, this first probes the content and then checks the extension; without a
        /// stream, it decides from the extension, the font name and the flags. It returns null only
        /// when the first probe succeeds, no bytes come back and the checked table is missing or
        /// invalid; every other path returns an instance.
        /// </summary>
        internal static StoreOptions GetOpenTypeFont(Stream fontStream, string ext,
            string fontName, int codepage, bool isCodepageUserDefined, bool isEmbedded)
        {
            StoreOptions fontImpl = null;
            if (fontStream != null)
            {
                // Each probe may move the stream, so the start position is kept and restored
                // before every reader is initialised.
                long currentPosition = fontStream.Position;
                if (FunctionSet.SortProject(fontStream))
                {
                    fontStream.Position = currentPosition;
                    FunctionSet cffFont = new FunctionSet();
                    byte[] otfBytes = cffFont.ReduceActivator(fontStream, codepage);
                    // When no bytes come back, cffFont itself is returned only if the table below
                    // is present and valid; otherwise fontImpl stays null.
                    if (otfBytes == null)
                    {
                        // 'loca' table tag
                        OtfTable locaTable = cffFont.CleanSymbol.GetFontTable(1819239265);
                        if (locaTable != null && locaTable.IsValid)
                            fontImpl = cffFont;
                    }
                    else
                    {
                        // Otherwise the returned bytes replace the original stream as the input to
                        // an AssemblyEditor.
                        MemoryStream ms = new MemoryStream(otfBytes);
                        AssemblyEditor otf = new AssemblyEditor();
                        otf.ReduceActivator(ms, true);
                        fontImpl = otf;
                    }
                }
                else
                {
                    fontStream.Position = currentPosition;

                    // If this probe also fails, the extension decides. The group of three
                    // extensions leads to AssemblyEditor, the single extension below leads to
                    // PackageType, and any other extension falls back to building from the font
                    // name.
                    if (PackageType.FreeSymbol(fontStream))
                    {
                        fontStream.Position = currentPosition;
                        PackageType ttf = new PackageType();
                        ttf.ReduceActivator(fontStream);
                        fontImpl = ttf;
                    }
                    else if (ext == PackageDesigner.EditDockingPane(41855) ||
                        ext == PackageDesigner.EditDockingPane(41884) ||
                        ext == PackageDesigner.EditDockingPane(41899))
                    {
                        fontStream.Position = currentPosition;
                        AssemblyEditor otf = new AssemblyEditor();
                        otf.ReduceActivator(fontStream, true);
                        fontImpl = otf;
                    }
                    else if (ext == PackageDesigner.EditDockingPane(41918))
                    {
                        fontStream.Position = currentPosition;
                        PackageType ttf = new PackageType();
                        ttf.ReduceActivator(fontStream);
                        fontImpl = ttf;
                    }
                    else
                    {
                        // The stream is not used on this path; the reader is built from fontName
                        // alone.
                        ContextLayout systemFont = new ContextLayout();
                        systemFont.ReduceActivator(fontName);
                        fontImpl = systemFont;
                    }
                }
            }
            else if (ext == PackageDesigner.EditDockingPane(3469))
            {
                // Without a stream, this extension yields a StoreDictionary with no initialisation
                // call.
                fontImpl = new StoreDictionary();
            }
            else if (WindowList.SearchBookmark(fontName) && !isCodepageUserDefined &&
                ext != PackageDesigner.EditDockingPane(3450) && isEmbedded)
            {
                WindowList standardFont = new WindowList();
                standardFont.ReduceActivator(fontName);
                fontImpl = standardFont;
            }
            else
            {
                ContextLayout systemFont = new ContextLayout();
                systemFont.ReduceActivator(fontName);
                // CopyWindow's result is preferred; when it returns null, the ContextLayout itself
                // is returned.
                AssemblyEditor otf = systemFont.CopyWindow();
                if (otf != null)
                    fontImpl = otf;
                else
                    fontImpl = systemFont;
            }

            return fontImpl;
        }

        /// <summary>
        /// The base returns 0 for every name; only an override gives real indices.
        /// </summary>
        internal virtual int GetGlyphIndexByName(string glyphName)
        {
            return 0;
        }

        /// <summary>
        /// Tries up to three lookups in order and stops at the first non-zero result, so 0 means
        /// nothing matched. Example: if 65 finds nothing, then because 65 &lt; 4096 it retries with
        /// 61440 + 65 = 61505. Only code 8943 gets the last retry, which uses 8230.
        /// </summary>
        internal int GetCharacterCode(int unicode)
        {
            int retVal = GetGlyphCharacterCode(unicode);
            if (retVal == 0 && unicode < 4096)
                retVal = GetGlyphCharacterCode(61440 + unicode);
            if (retVal == 0 && unicode == 8943)
                retVal = GetGlyphCharacterCode(8230);

            return retVal;
        }

        /// <summary>
        /// Reads the selected encoding map, and a miss returns 0, except that 150 and 151 are
        /// retried as 8211 and 8212. The code is cast to ushort for the lookup, so only its low 16
        /// bits take part.
        /// </summary>
        internal virtual int GetGlyphCharacterCode(int unicode)
        {
            int retVal = 0;
            if (_undelineEncoding != null)
            {
                if (_undelineEncoding.EncodingMap.ContainsKey((ushort)unicode))
                {
                    retVal = _undelineEncoding.EncodingMap[(ushort)unicode];
                }
                else if (unicode == 150)
                {
                    if (_undelineEncoding.EncodingMap.ContainsKey(8211))
                        retVal = _undelineEncoding.EncodingMap[8211];
                }
                else if (unicode == 151)
                {
                    if (_undelineEncoding.EncodingMap.ContainsKey(8212))
                        retVal = _undelineEncoding.EncodingMap[8212];
                }
            }

            return retVal;
        }

        /// <summary>
        /// Records the font first, then returns the cached definition if this code point was seen
        /// before; resourceSize and path are ignored in that case. Otherwise the new definition is
        /// stored before it is returned, even when CreateGlyphDefinition gives null, so a null
        /// result is also reused on later calls.
        /// </summary>
        internal GlyphDefinition AddGlyph(int unicode, DiskInfo font,
            double resourceSize, ExtensibleGraphicPath path)
        {
            _font = font;

            if (_glyphs.ContainsKey(unicode))
                return _glyphs[unicode];

            GlyphDefinition glyph = CreateGlyphDefinition(unicode,
                resourceSize, path);

            _glyphs[unicode] = glyph;
            return glyph;
        }

        /// <summary>
        /// The base builds nothing and returns null; AddGlyph caches whatever this returns.
        /// </summary>
        protected virtual GlyphDefinition CreateGlyphDefinition(int unicode,
            double resourceSize, ExtensibleGraphicPath path)
        {
            return null;
        }

        /// <summary>
        /// The base returns -1 for every code point; an override supplies the real lookup.
        /// </summary>
        internal virtual int FindGlyph(int unicode)
        {
            return -1;
        }

        /// <summary>
        /// Scans the tables from FontEncoding in two passes, each from last to first, and stores
        /// the first match. The first pass accepts only Unicode tables with platform/encoding 3/10
        /// or 0/4 and a non-empty map; the second accepts any Unicode table with a non-empty map.
        /// If neither matches, the current encoding is kept. Example: tables [(3,1) with 200
        /// entries, (3,10) empty] fail the first pass, then the second skips the empty (3,10) and
        /// picks (3,1).
        /// </summary>
        internal void SelectEncoding()
        {
            OtfEncodingRecordTable[] encodings = FontEncoding;
            if (encodings == null)
                return;

            // Null entries are skipped in both passes, so gaps in the array do not stop the scan.
            for (int i = encodings.Length - 1; i >= 0; i--)
            {
                OtfEncodingRecordTable encoding = encodings[i];
                if (encoding == null || encoding.Encoding != PdfFontEncoding.Unicode)
                    continue;

                // These pairs are the OpenType cmap identifiers for Unicode tables covering the
                // full repertoire, so such tables win over other Unicode tables.
                bool isUnicodeFull = encoding.PlatformID == 3 && encoding.EncodingID == 10;
                bool isUnicodePlatformFull = encoding.PlatformID == 0 && encoding.EncodingID == 4;
                if (!isUnicodeFull && !isUnicodePlatformFull)
                    continue;

                if (encoding.EncodingMap.Count > 0)
                {
                    _undelineEncoding = encoding;
                    return;
                }
            }

            // Fallback pass, reached only when no full-repertoire table has entries.
            for (int i = encodings.Length - 1; i >= 0; i--)
            {
                OtfEncodingRecordTable encoding = encodings[i];
                if (encoding != null && encoding.Encoding == PdfFontEncoding.Unicode &&
                    encoding.EncodingMap.Count > 0)
                {
                    _undelineEncoding = encoding;
                    return;
                }
            }
        }

        #endregion
    }
}
