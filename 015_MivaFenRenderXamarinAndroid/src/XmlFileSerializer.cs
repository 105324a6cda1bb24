/*
 * Base for font faces: stores metrics and names, picks a Unicode cmap, maps character codes to
 * glyph indices and caches glyph definitions per code. ToggleEditor is the factory that probes a
 * stream, or else a type string and name, to choose which subclass to load. The base virtual
 * members return null, 0 or -1, so real lookups depend on subclasses. DisconnectMenuItem must run,
 * or TestStream be set, before DetachContext can return anything but 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Operations;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Clipping;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Tilings;
using MivaFen.Graphics.Fonts.Otf.Shaping;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Android {
	/// <summary>
	/// Represents font face.
	/// </summary>
	internal class XmlFileSerializer {
		/// <summary>
		/// Every UpdateAddin call sets this, including cache hits, so ProcessPage exposes the
		/// resolver of the latest glyph request.
		/// </summary>
		private AddinResolver resolver;
		protected ProjectHelper lockID;
		private int unregisterEmulator;
		private int updateTeltanex;
		private int sortOptions;
		private int saveReference;
		private int unregisterToolbox;
		private string showAspect;
		private string selectEditor;
		private int processTemplate;
		/// <summary>
		/// Gets or sets current font cmap.
		/// </summary>
		/// <remarks>
		/// OTF or embedded cmap.
		/// </remarks>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable lastUserData;
		protected string[] sessionMap;
		protected MivaFen.Rendering.Core.BoundingBox dataHandle;
		protected ushort activeUri;
		protected short reason;
		protected short containerList;
		protected short outputDisposed;
		protected short handlerHandle;
		protected short rootUrl;
		protected short parentValues;
		protected short firstCategory;
		/// <summary>
		/// Keyed only by code: size and path from later calls never change a cached entry, and null
		/// results are cached too.
		/// </summary>
		private Dictionary<int, GlyphDefinition> glyphCache;
		/// <summary>
		/// Constructor.
		/// </summary>
		internal XmlFileSerializer() {
			glyphCache = new Dictionary<int, GlyphDefinition>();
		}
		internal AddinResolver ProcessPage {
			get {
				return resolver;
			}
		}
		internal ProjectHelper UpdateStub {
			get {
				return lockID;
			}
		}
		internal int UnregisterEmulator {
			get {
				return unregisterEmulator;
			}
			set {
				unregisterEmulator = value;
			}
		}
		internal int UpdateTeltanex {
			get {
				return updateTeltanex;
			}
			set {
				updateTeltanex = value;
			}
		}
		internal int SortOptions {
			get {
				return sortOptions;
			}
			set {
				sortOptions = value;
			}
		}
		internal int SaveReference {
			get {
				return saveReference;
			}
			set {
				saveReference = value;
			}
		}
		internal int UnregisterToolbox {
			get {
				return unregisterToolbox;
			}
			set {
				unregisterToolbox = value;
			}
		}
		internal string ShowAspect {
			get {
				return showAspect;
			}
			set {
				showAspect = value;
			}
		}
		internal string SelectEditor {
			get {
				return selectEditor;
			}
			set {
				selectEditor = value;
			}
		}
		internal int ProcessTemplate {
			get {
				return processTemplate;
			}
			set {
				processTemplate = value;
			}
		}
		/// <summary>
		/// Gets OpenType font cmaps collection.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] CopyClient {
			get {
				return null;
			}
		}
		/// <summary>
		/// Gets or sets current OpenType font cmap.
		/// </summary>
		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable TestStream {
			get {
				return lastUserData;
			}
			set {
				lastUserData = value;
			}
		}
		internal virtual string[] EditSolution {
			get {
				return sessionMap;
			}
			set {
				sessionMap = value;
			}
		}
		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		internal MivaFen.Rendering.Core.BoundingBox EditDrive {
			get {
				return dataHandle;
			}
			set {
				dataHandle = value;
			}
		}
		internal ushort ReduceEmulator {
			get {
				return activeUri;
			}
			set {
				activeUri = value;
			}
		}
		internal short SplitTreeNode {
			get {
				return reason;
			}
			set {
				reason = value;
			}
		}
		internal short IncreaseServer {
			get {
				return containerList;
			}
			set {
				containerList = value;
			}
		}
		internal short SelectForm {
			get {
				return outputDisposed;
			}
			set {
				outputDisposed = value;
			}
		}
		internal short DisposeForm {
			get {
				return handlerHandle;
			}
			set {
				handlerHandle = value;
			}
		}
		internal short BuildDockingPane {
			get {
				return rootUrl;
			}
			set {
				rootUrl = value;
			}
		}
		internal short FreeTeltanex {
			get {
				return parentValues;
			}
			set {
				parentValues = value;
			}
		}
		internal short SearchPage {
			get {
				return firstCategory;
			}
			set {
				firstCategory = value;
			}
		}
		/// <summary>
		/// Creates font from stream.
		/// </summary>
		internal static XmlFileSerializer ToggleEditor(Stream stream, string fontType, string fontName, int faceIndex, bool firstOption, bool secondOption) {
			// Stays null when the stream is detected as the DiskSite format but yields neither
			// converted data nor a valid table, so callers may receive null.
			XmlFileSerializer font = null;
			if (stream != null) {
				// Each format probe may move the stream, so the start position is restored before
				// every probe and every load.
				long position = stream.Position;
				if (DiskSite.UncheckStore(stream)) {
					stream.Position = position;
					DiskSite openTypeFont = new DiskSite();
					// ChangeBuilder either loads the face in place and returns null, or returns
					// bytes that are reloaded as a FileSet below.
					byte[] converted = openTypeFont.ChangeBuilder(stream, faceIndex);
					if (converted == null) {
						// The loaded face is kept only if the table fetched by this fixed tag
						// exists and reports IsValid.
						OtfTable table = openTypeFont.RegisterConfig.GetFontTable(1819239265);
						if (table != null) {
							if (table.IsValid) {
								font = openTypeFont;
							}
						}
					} else {
						System.IO.MemoryStream convertedStream = new System.IO.MemoryStream(converted);
						FileSet convertedFont = new FileSet();
						convertedFont.ChangeBuilder(convertedStream, true);
						font = convertedFont;
					}
				} else {
					stream.Position = position;
					// Content probes take precedence over the caller's fontType string, which is
					// consulted only when neither probe recognises the data.
					if (GroupDesigner.ClearControl(stream)) {
						stream.Position = position;
						GroupDesigner groupFont = new GroupDesigner();
						groupFont.ChangeBuilder(stream);
						font = groupFont;
					} else if (fontType == ConfigSerializer.FormatMethod(41721) || (fontType == ConfigSerializer.FormatMethod(41750) || fontType == ConfigSerializer.FormatMethod(41765))) {
						stream.Position = position;
						FileSet fileSetFont = new FileSet();
						fileSetFont.ChangeBuilder(stream, true);
						font = fileSetFont;
					} else if (fontType == ConfigSerializer.FormatMethod(41784)) {
						stream.Position = position;
						GroupDesigner typedGroupFont = new GroupDesigner();
						typedGroupFont.ChangeBuilder(stream);
						font = typedGroupFont;
					} else {
						// With an unrecognised type, the stream is ignored and the font is loaded
						// by name.
						ResourceType fallbackFont = new ResourceType();
						fallbackFont.ChangeBuilder(fontName);
						font = fallbackFont;
					}
				}
			} else if (fontType == ConfigSerializer.FormatMethod(3335)) {
				// Because it is assigned to font, this MemoryStream resolves to a type derived
				// from XmlFileSerializer, not to System.IO.MemoryStream.
				font = new MemoryStream();
			} else if (FunctionCollection.FreeRegistry(fontName) && !firstOption && fontType != ConfigSerializer.FormatMethod(3316) && secondOption) {
				FunctionCollection functionFont = new FunctionCollection();
				functionFont.ChangeBuilder(fontName);
				font = functionFont;
			} else {
				ResourceType resourceFont = new ResourceType();
				resourceFont.ChangeBuilder(fontName);
				// A FileSet produced by CleanDrive replaces the ResourceType that found it;
				// otherwise the ResourceType itself is returned.
				FileSet fileSet = resourceFont.CleanDrive();
				if (fileSet != null) {
					font = fileSet;
				} else {
					font = resourceFont;
				}
			}
			return font;
		}
		internal virtual int HideCondition(string name) {
			return 0;
		}
		/// <summary>
		/// Gets glyph index for the Unicode value.
		/// </summary>
		internal int DetachContext(int unicode) {
			// Up to three lookups are made: the code itself, then for codes below 0x1000 the code
			// offset by 0xF000 (0x41 is retried as 0xF041), then the ellipsis substitute. 0x22EF
			// skips the second step because it is not below 0x1000.
			int glyphIndex = UpdateImage(unicode);
			if (glyphIndex == 0 && unicode < 0x1000) {
				glyphIndex = UpdateImage((0xF000 + unicode)); // Microsoft recommended
			}
			if (glyphIndex == 0) {
				if (unicode == 0x22EF) { // midline ellipsis falls back to horizontal ellipsis
					glyphIndex = UpdateImage(0x2026);
				}
			}
			return glyphIndex;
		}
		/// <summary>
		/// Gets glyph index from the current cmap.
		/// </summary>
		internal virtual int UpdateImage(int code) {
			// Codes are cast to ushort, so only their low 16 bits reach the map. The substitutes
			// for 150 and 151 are tried only when the code itself is absent, and 0 means no glyph.
			int glyphIndex = 0;
			if (lastUserData != null) {
				if (lastUserData.EncodingMap.ContainsKey((ushort)code)) {
					glyphIndex = lastUserData.EncodingMap[(ushort)code];
				} else if (code == 150) { // try en-dash
					if (lastUserData.EncodingMap.ContainsKey(0x2013)) {
						glyphIndex = lastUserData.EncodingMap[0x2013];
					}
				} else if (code == 151) { // try em-dash
					if (lastUserData.EncodingMap.ContainsKey(0x2014)) {
						glyphIndex = lastUserData.EncodingMap[0x2014];
					}
				}
			}
			return glyphIndex;
		}
		/// <summary>
		/// Gets a cached font glyph definition by its code point.
		/// </summary>
		internal GlyphDefinition UpdateAddin(int code, AddinResolver glyphResolver, double size, ExtensibleGraphicPath path) {
			resolver = glyphResolver;
			// A cache hit skips UncheckToolbox entirely; in this base class every entry is the
			// null it returns.
			if (glyphCache.ContainsKey(code)) {
				return glyphCache[code];
			} else {
				GlyphDefinition glyph = UncheckToolbox(code, size, path);
				glyphCache[code] = glyph;
				return glyph;
			}
		}
		/// <summary>
		/// Gets a font glyph definition by its code point.
		/// </summary>
		protected virtual GlyphDefinition UncheckToolbox(int code, double size, ExtensibleGraphicPath path) {
			return null;
		}
		/// <summary>
		/// The base returns -1 for every code.
		/// </summary>
		internal virtual int SaveGroup(int code) {
			return -1;
		}
		/// <summary>
		/// Selects the preferred Unicode cmap.
		/// </summary>
		internal void DisconnectMenuItem() {
			// Scans twice from the last cmap to the first, so later entries win. Only full-Unicode
			// cmaps with at least one mapping qualify, and the first pass also requires platform
			// and encoding (3, 10) or (0, 4). If nothing qualifies, lastUserData keeps its
			// previous value.
			if (CopyClient != null) {
				for (int index = CopyClient.Length - 1; index >= 0; index--) {
					if (CopyClient[index] != null) {
						// Example: a (3, 1) full-Unicode cmap is skipped in this pass but can
						// still win the second, while (0, 4) and (3, 10) go on to the count check.
						if (CopyClient[index].Encoding == PdfFontEncoding.UnicodeFull) {
							// priority 1: Windows (3, 10) or Unicode (0, 4), contains at least one glyph
							if (CopyClient[index].PlatformID != 3 || CopyClient[index].EncodingID != 10) {
								if (CopyClient[index].PlatformID != 0) {
									continue;
								} else if (CopyClient[index].EncodingID != 4) {
									continue;
								}
							}
							if (CopyClient[index].EncodingMap.Count > 0) {
								lastUserData = CopyClient[index];
								return;
							}
						}
					}
				}
				for (int index = CopyClient.Length - 1; index >= 0; index--) {
					if (CopyClient[index] != null) {
						if (CopyClient[index].Encoding == PdfFontEncoding.UnicodeFull) { // priority 2: any full Unicode cmap
							if (CopyClient[index].EncodingMap.Count > 0) {
								lastUserData = CopyClient[index];
								return;
							}
						}
					}
				}
			}
		}
	}
}
