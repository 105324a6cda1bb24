/*
 * Chooses and builds a font reader from a stream or, when there is no stream, from a name and
 * flags, and holds the font-wide metrics plus a per-instance glyph cache that every reader shares.
 * ExitBuilder probes the stream with SolutionManager.AllocateProcess and then
 * BookmarkContext.CheckActivator, rewinding before each reader, and falls back on comparing
 * currentVariable and on previousToken. Once IncreaseQueue yields tables, BuildTeltanex picks the
 * default encoding table, which SplitMethod and ReplaceTeltanex then use to turn code points into
 * glyph indexes. ConnectPage caches what SelectTextFile returns, keyed by glyph index.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Win
{
    class DirectoryToken {
        internal DirectoryToken() {
            // Created here so that ConnectPage can look up and store glyphs without a null check.
            glyphs=new Dictionary<int, GlyphDefinition>();
        }
 private DomainAttribute _fontName;
 internal DomainAttribute QuoteDeployment { get { return _fontName; } } protected PathStream _fileName;
 internal PathStream IncreaseControl { get { return _fileName; } } int _numGlyphs;
 internal int SortPartition { get { return _numGlyphs; } set { _numGlyphs = value; } }
 int _unitsPerEM;
 internal int ViewPath { get { return _unitsPerEM; } set { _unitsPerEM = value; } }
 int _indexToLocFormat;
 internal int OpenComponent { get { return _indexToLocFormat; } set { _indexToLocFormat = value; } }
 int _glyphDataFormat;
 internal int UnregisterPane { get { return _glyphDataFormat; } set { _glyphDataFormat = value; } }
 int _macStyle=0;
 internal int UpdateToolbox { get { return _macStyle; } set { _macStyle = value; } }
 string _fontFace;
 internal string RemoveSelection { get { return _fontFace; } set { _fontFace = value; } }
 string _fontType;
 internal string ProcessActivity { get { return _fontType; } set { _fontType = value; } }
 int _flags;
 internal int SplitProcess { get { return _flags; } set { _flags = value; } }
 /// <summary>
 /// Returns null in this class, so BuildTeltanex leaves the default table unset unless an override
 /// supplies tables or DetachBookmark is set directly.
 /// </summary>
 internal virtual OtfEncodingRecordTable[] IncreaseQueue { get { return null; } } protected OtfEncodingRecordTable _defaultEncodingTable;
 internal virtual OtfEncodingRecordTable DetachBookmark { get { return _defaultEncodingTable; } set { _defaultEncodingTable = value; } } protected string[] _weightClass;
 internal virtual string[] ToggleAspect { get { return _weightClass; } set { _weightClass = value; } } protected BoundingBox _ascenderDescender;
 internal MivaFen.Rendering.Core.BoundingBox DetachToolbox { get { return _ascenderDescender; } set { _ascenderDescender = value; } } protected ushort _lineGap=0;
 internal ushort SaveTeltanex { get { return _lineGap; } set { _lineGap = value; } } protected short _ascender=0;
 internal short ViewControl { get { return _ascender; } set { _ascender = value; } } protected short _descender=0;
 internal short ChangeTreeNode { get { return _descender; } set { _descender = value; } } protected short _hKernTable=0;
 internal short BatchBuildDirectory { get { return _hKernTable; } set { _hKernTable = value; } }
 protected short _vMtxTable=0;
 internal short ViewAspect { get { return _vMtxTable; } set { _vMtxTable = value; } } protected short _isFixedPitch=0;
 internal short ExitMenu { get { return _isFixedPitch; } set { _isFixedPitch = value; } }
 protected short _lastCharIndex;
 internal short SavePage { get { return _lastCharIndex; } set { _lastCharIndex = value; } }
 protected short _startCharIndex = 0;
 internal short LoadAssembly { get { return _startCharIndex; } set { _startCharIndex = value; } }

 private Dictionary<int, GlyphDefinition> glyphs;
 /// <summary>
 /// Returns null when there is a stream, AllocateProcess accepts it, EditSolution yields no bytes,
 /// and the table fetched by GetFontTable is missing or not valid; every other path assigns a
 /// reader.
 /// </summary>
 internal static DirectoryToken ExitBuilder (Stream currentStyle, string currentVariable, string previousToken, int syncEvent, bool messageType, bool categoryOpen) {
	DirectoryToken _OtfFont = null;
	if (currentStyle != null) {
				// Each probe reads from the stream, so the starting position is saved and restored
				// before every probe and every reader.
				long _originalStreamPosition = currentStyle.Position;

				if (SolutionManager.AllocateProcess(currentStyle) == true) {
					currentStyle.Position = _originalStreamPosition;

					SolutionManager _OTF = new SolutionManager();
					// A non-null byte array is parsed by MethodEditor through its own
					// MemoryStream; a null result keeps _OTF itself, but only after the table
					// check below passes.
					byte[] _cffFontData = _OTF.EditSolution(currentStyle, syncEvent);

					if (_cffFontData == null) {
						OtfTable _locaTable = _OTF.ExtractContext.GetFontTable(1819239265);
						if (_locaTable != null) {
							if (_locaTable.IsValid == true) {
								_OtfFont = _OTF;
							}
						}
					}
					else {
						MemoryStream _cffFontStream = new MemoryStream(_cffFontData);

						MethodEditor _cff = new MethodEditor();
						_cff.EditSolution(_cffFontStream, true);

						_OtfFont = _cff;
					}
				}
				else {
					currentStyle.Position = _originalStreamPosition;
					if (BookmarkContext.CheckActivator(currentStyle) == true) {
						currentStyle.Position = _originalStreamPosition;

						BookmarkContext _ttc = new BookmarkContext();
						_ttc.EditSolution(currentStyle);

						_OtfFont = _ttc;
					}
					else {
						// Neither probe matched, so the reader is chosen by comparing
						// currentVariable with the FindBitmap strings, and previousToken is the
						// last resort.
						if (currentVariable == ActivityQueue.FindBitmap(41002) || currentVariable == ActivityQueue.FindBitmap(41031) || currentVariable == ActivityQueue.FindBitmap(41046)) {
							currentStyle.Position = _originalStreamPosition;

							MethodEditor _cff = new MethodEditor();
							_cff.EditSolution(currentStyle, true);

							_OtfFont = _cff;
						}
						else if (currentVariable == ActivityQueue.FindBitmap(41065)) {


                            currentStyle.Position = _originalStreamPosition;

                            BookmarkContext _ttc = new BookmarkContext();
                            _ttc.EditSolution(currentStyle);

							_OtfFont = _ttc;
						}
						else {
							ReferenceStack _OtfFontLoader = new ReferenceStack();
							_OtfFontLoader.EditSolution(previousToken);

							_OtfFont = _OtfFontLoader;
						}
					}
				}
			}
			else {
				// With no stream, the choice rests only on currentVariable, previousToken and the
				// two flags.
				if (currentVariable == ActivityQueue.FindBitmap(28650)) {
					_OtfFont = new StreamConverter();
				}
				else if (QueueCollection.RemoveTemplate(previousToken) == true && messageType == false && currentVariable != ActivityQueue.FindBitmap(28631) && categoryOpen == true) {
					QueueCollection _SystemFontLoader = new QueueCollection();
					_SystemFontLoader.EditSolution(previousToken);

					_OtfFont = _SystemFontLoader;
				}
				else {
					ReferenceStack _OtfFontLoader = new ReferenceStack();
					bool _otfFontLoaded = _OtfFontLoader.EditSolution(previousToken);

					// If the loader yields a MethodEditor through DeployPath, that object is
					// returned in place of the loader.
					MethodEditor _cff = _OtfFontLoader.DeployPath();
					if (_cff != null) {
						_OtfFont = _cff;
					}
					else {
						_OtfFont = _OtfFontLoader;
					}
				}
			}

			return _OtfFont;
 }
 internal virtual int GenerateAction (string _glyphName) {
	return 0;
}
 /// <summary>
 /// A result of 0 means no glyph. The lookup retries at 0xF000 plus the code point, so 0x41 becomes
 /// 0xF041. If that also fails, U+22EF falls back to U+2026.
 /// </summary>
 internal int ReplaceTeltanex (int unicode) {
	int glyphIndex = SplitMethod( unicode);
			if (glyphIndex == 0) {
				glyphIndex = SplitMethod(0xF000 + unicode);
			}

			if (glyphIndex == 0) {
				if (unicode == 0x22EF) {
					glyphIndex = SplitMethod(0x2026);
				}
			}
			
			return glyphIndex;
 }
 internal virtual int SplitMethod (int unicode) {
	int glyphIndex = 0;

			// Without a default table, every lookup returns 0, so BuildTeltanex or the
			// DetachBookmark setter must run first.
			if (_defaultEncodingTable != null) {
				if (_defaultEncodingTable.EncodingMap.ContainsKey((ushort)unicode) == true) {
					glyphIndex = _defaultEncodingTable.EncodingMap[(ushort)unicode];
				}
				else {
					// Only on a miss, 0x96 and 0x97 are retried as U+2013 and U+2014. These are
					// the Windows-1252 positions of the en and em dash.
					if (unicode == 0x96) {
						if (_defaultEncodingTable.EncodingMap.ContainsKey(0x2013) == true) {
							glyphIndex = _defaultEncodingTable.EncodingMap[0x2013];
						}
					}
					else if (unicode == 0x97) {
						if (_defaultEncodingTable.EncodingMap.ContainsKey(0x2014) == true) {
							glyphIndex = _defaultEncodingTable.EncodingMap[0x2014];
						}
					}
				}
			}

			return glyphIndex;
 }
 /// <summary>
 /// _fontName is overwritten on every call, including cache hits. defaultAdvanceWidth and
 /// glyphAccessor only matter the first time an index is requested.
 /// </summary>
 internal MivaFen.Rendering.Core.Fonts.GlyphDefinition ConnectPage (int glyphIndex, DomainAttribute fontName, double defaultAdvanceWidth, MivaFen.Rendering.Core.ExtensibleGraphicPath glyphAccessor) {
	 _fontName = fontName;

			if (glyphs.ContainsKey(glyphIndex) == true) {
				return glyphs[glyphIndex];
			}
			else {
				GlyphDefinition _glyphDefinition =

				SelectTextFile(glyphIndex, defaultAdvanceWidth, glyphAccessor);

				// The result is stored even when it is null, which is what this class's
				// SelectTextFile returns. A later call then returns that cached null without
				// calling SelectTextFile again.
				glyphs[glyphIndex] = _glyphDefinition;
				return _glyphDefinition;

			}
 }
 protected virtual MivaFen.Rendering.Core.Fonts.GlyphDefinition SelectTextFile (int glyphIndex, double defaultAdvanceWidth, MivaFen.Rendering.Core.ExtensibleGraphicPath glyphAccessor) {
	return null;
 }
 internal virtual int CopyComponent (int _fontAscent) {
	return -1;
 }
 /// <summary>
 /// Scans the tables from last to first in two passes and keeps _defaultEncodingTable unchanged if
 /// neither pass finds one. The first pass wants a WindowsUnicode table with platform 3 and
 /// encoding 10, or platform 0 and encoding 4, and a non-empty map. The second pass takes any
 /// non-empty WindowsUnicode table. For tables [A(3,1), B(3,10)], both non-empty, the first pass
 /// picks B.
 /// </summary>
 internal void BuildTeltanex () {
		int ii=0;
			if (IncreaseQueue != null) {

				for (ii=IncreaseQueue.Length-1; ii>=0; ii--) {
					if (IncreaseQueue[ii] != null) {
						if (IncreaseQueue[ii].Encoding == PdfFontEncoding.WindowsUnicode) {
							if ((IncreaseQueue[ii].PlatformID == 3 && IncreaseQueue[ii].EncodingID == 10) || (IncreaseQueue[ii].PlatformID == 0 && IncreaseQueue[ii].EncodingID == 4)) {
								if (IncreaseQueue[ii].EncodingMap.Count > 0) {
									_defaultEncodingTable = IncreaseQueue[ii];
									return;
								}
							}
						}
					}
				}

				for (ii = IncreaseQueue.Length - 1; ii >= 0; ii--) {
					if (IncreaseQueue[ii] != null) {
						if (IncreaseQueue[ii].Encoding == PdfFontEncoding.WindowsUnicode) {
							if (IncreaseQueue[ii].EncodingMap.Count > 0) {
								_defaultEncodingTable = IncreaseQueue[ii];
								return;
							}
						}
					}
				}
			}
}
    }
}
