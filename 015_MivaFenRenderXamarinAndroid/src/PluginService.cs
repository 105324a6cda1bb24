/*
 * Pairs a loaded font with flags and per-glyph data for the renderer. CreateFontData is the
 * factory: it loads the font through TextFileQueue.LoadFont and records whether glyph verification
 * is suppressed.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	
	internal class PluginService
	{
		/// <summary>
		/// Null when loading threw or no format matched; ImageOptions.MapCode checks for this
		/// before using it.
		/// </summary>
		private TextFileQueue _font = null;
		private bool _isSymbol = false;
		private bool _isSymbolicTrueypeFont = false;
		private bool _isMicrosoftSymbolEncoding = false;
		private double[] _points = null;
		private bool _suppressGlyphVerification = false;
		private BoundingBox[] _bb = null;
		private Int32[] _advanceWidths = null;

		public PluginService()
		{

		}

		internal TextFileQueue Font
		{
			get { return this._font; }
			set { this._font = value; }
		}

		internal bool IsSymbol
		{
			get { return this._isSymbol; }
			set { this._isSymbol = value; }
		}

		internal bool IsSymbolicTrueypeFont
		{
			get { return this._isSymbolicTrueypeFont; }
			set { this._isSymbolicTrueypeFont = value; }
		}

		internal bool IsMicrosoftSymbolEncoding
		{
			get { return this._isMicrosoftSymbolEncoding; }
			set { this._isMicrosoftSymbolEncoding = value; }
		}

		internal double[] Points
		{
			get { return this._points; }
			set { this._points = value; }
		}

		internal bool SuppressGlyphVerification
		{
			get { return this._suppressGlyphVerification; }
			set { this._suppressGlyphVerification = value; }
		}

		internal BoundingBox[] BoundingBoxes
		{
			get { return this._bb; }
			set { this._bb = value; }
		}

		internal Int32[] AdvanceWidths
		{
			get { return this._advanceWidths; }
			set { this._advanceWidths = value; }
		}

		/// <summary>
		/// Clones Points and transforms the copy with matrix, so the stored Points keep their
		/// values. The result depends only on Points and matrix; the glyphCode and pnts arguments
		/// are not read. Points must be set first.
		/// </summary>
		internal double[] GetTransformedPoints(Int32 glyphCode, PdfMatrix matrix, double[] pnts)
		{
			pnts = (double[])_points.Clone();
			matrix.TransformPoints(pnts);
			return pnts;
		}

		internal static PluginService CreateFontData(Stream fontStream, string fontFile, string mimePackage, Int32 platformTypefaceCount, bool isForEmbeding, bool isForCompressionSubsetting)
		{
			PluginService ff = new PluginService();

			// Any exception from LoadFont is swallowed and leaves Font null, so callers must check
			// Font rather than expect an error.
			try
			{
                ff.Font = TextFileQueue.LoadFont(fontStream, fontFile, mimePackage, platformTypefaceCount, isForCompressionSubsetting);
			}
			catch { }

			ff.SuppressGlyphVerification = isForEmbeding;

			return ff;
		}
	}
}
