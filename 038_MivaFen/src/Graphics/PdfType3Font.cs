using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Svg;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents type 3 pdf font.
	/// <note>Memory stream is used to create pdf font and glyphs. To avoid out of memory exceptions - perform all text operations as quick as possible.</note>
	/// </summary>
	public class PdfType3Font : PdfFont
	{
		private PdfTrueTypeFont parentManager;
		private PdfType3GlyphCollection glyphs;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfType3Font class. Font name is Untitled.
		/// </summary>
		public PdfType3Font() : this( "Untitled" ) { }

		/// <summary>
		/// Initializes a new instance of the PdfType3Font class.
		/// </summary>
		/// <param name="name">Name of the font.</param>
		public PdfType3Font( string name ) {
			// Trim is called on name before the check, so a null name throws here. An empty or
			// whitespace-only name falls back to "Untitled".
			if ( string.IsNullOrEmpty(name.Trim()) ) {
				name = "Untitled";
			}

			cosFont = new PdfCosDictionaryContainer();
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.Name ] = new PdfCosName( "F" + name );
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.Type ] = PdfNames.Font;
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.Subtype ] = PdfNames.Type3;
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.FirstChar ] = new PdfCosNumber( 0 );
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.LastChar ] = new PdfCosNumber( 255 );
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.Widths ] = new PdfCosArray( new double[ 256 ] );
			// The zero box and identity matrix are only defaults. The TrueType constructor
			// replaces the matrix, and also the box when a font descriptor is found.
			FontBBox = new PdfStandardRectangle( 0, 0, 0, 0 );
			FontMatrix = new PdfMatrix( 1, 0, 0, 1, 0, 0 );
			( (PdfCosDictionaryContainer)CosFont ).Items[ PdfNames.Encoding ] = CreateEncoding();
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.CharProcs ] = new PdfCosDictionaryContainer();

			// This must come after CharProcs is set, because the collection reads that dictionary
			// in its constructor and writes glyph streams into it.
			glyphs = new PdfType3GlyphCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of the PdfType3Font class.
		/// Fron TrueType font. Core glyph data copied from TrueType font.
		/// </summary>
		/// <param name="font">TrueType font.</param>
		public PdfType3Font( PdfTrueTypeFont font )
			: this( "Untitled" ) {

			if ( font == null ) {
				throw new ArgumentNullException( PdfExceptionMessages.FontNull );
			}

			parentManager = font;
			( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.Name ] = ( PdfCosObject )font.CosFont[ PdfNames.Name ];

			// The font descriptor is read from the font itself or, failing that, from the first
			// descendant font of a composite font.
			PdfCosDictionary fd = font.CosFont[ PdfNames.FontDescriptor ] as PdfCosDictionary;
			if ( fd == null ) {
				PdfCosArray da = font.CosFont[ PdfNames.DescendantFonts ] as PdfCosArray;
				if ( da != null ) {
					PdfCosDictionary d0 = da[0] as PdfCosDictionary;
					if ( d0 != null ) {
						fd = d0[ PdfNames.FontDescriptor ] as PdfCosDictionary;
					}
				}
			}

			// If no descriptor is found, FontBBox keeps the zero rectangle set by the chained
			// constructor.
			if ( fd != null ) {
				( ( PdfCosDictionaryContainer )CosFont ).Items[ PdfNames.FontBBox ] = ( PdfCosObject )fd[ PdfNames.FontBBox ];
			}

			// This maps 1000-unit glyph space to text space, so an advance of 600 becomes 0.6 text
			// units.
			FontMatrix = new PdfMatrix( 0.001, 0, 0, 0.001, 0, 0 );
		}

		#endregion
	

		#region Internal Properties

		/// <summary>
		/// Gets the TrueType font the glyphs are copied from.
		/// </summary>
		internal PdfTrueTypeFont ParentFont {
			get {
				return parentManager;
			}
		}

		#endregion
	

		#region Public Properties

		/// <summary>
		/// Collection of glyphs.
		/// </summary>
		public PdfType3GlyphCollection Glyphs {
			get {
				return glyphs;
			}
		}
		/// <summary>
		/// First character.
		/// </summary>
		public byte FirstChar {
			get {
				// The cast truncates, so a stored value above 255 would wrap.
				return (byte) CosFont.SelectSpace( PdfNames.FirstChar, 0 );
			}
			set {
				CosFont[PdfNames.FirstChar] = new PdfCosNumber( value );
			}
		}
		/// <summary>
		/// Last character.
		/// </summary>
		public byte LastChar {
			get {
				return (byte) CosFont.SelectSpace( PdfNames.LastChar, 255 );
			}
			set {
				CosFont[PdfNames.LastChar] = new PdfCosNumber( value );
			}
		}
		/// <summary>
		/// Widths array.
		/// </summary>
		public double[] Widths {
			get {
				double[] ret = null;

				PdfCosArray ca = CosFont[PdfNames.Widths] as PdfCosArray;

				if ( ca != null ) {
					ret = ca.IndexContent();
				}

				return ret;
			}
			set {
				if ( value == null ) {
					throw new ArgumentNullException( PdfExceptionMessages.WidthsArrayNullOrEmpty );
				}

				CosFont[ PdfNames.Widths ] = new PdfCosArray( value );
			}
		}
		/// <summary>
		/// Gets or sets the bounding box.
		/// </summary>
		/// <value>
		/// The bounding box.
		/// </value>
		public PdfStandardRectangle FontBBox {
			get {
				PdfStandardRectangle ret = null;

				PdfCosArray a = CosFont[PdfNames.FontBBox] as PdfCosArray;

				if ( a != null ) {
					if ( a.Length >= 4 ) {
						ret = new PdfStandardRectangle( a );
					}
				}

				return ret;
			}
			set {
				if ( value == null ) {
					throw new ArgumentNullException( PdfExceptionMessages.RectangleNull );
				}

				CosFont[ PdfNames.FontBBox ] = value.CoreObject;
			}
		}
		/// <summary>
		/// Gets or sets the font matrix.
		/// </summary>
		/// <value>
		/// The matrix.
		/// </value>
		public PdfMatrix FontMatrix {
			get {
				PdfMatrix ret = null;

				PdfCosArray a = CosFont[PdfNames.FontMatrix] as PdfCosArray;

				if ( a != null ) {
					if ( a.Length >= 6 ) {
						ret = new PdfMatrix( a.IndexContent() );
					}
				}

				return ret;
			}
			set {
				if ( value == null ) {
					throw new ArgumentNullException( PdfExceptionMessages.ValueNull );
				}

				CosFont[PdfNames.FontMatrix] = new PdfCosArray( new[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY } );
			}
		}

		#endregion
	

		#region Private Methods

		/// <summary>
		/// Creates the encoding dictionary.
		/// </summary>
		private PdfCosDictionaryContainer CreateEncoding() {
			PdfCosDictionaryContainer ret = new PdfCosDictionaryContainer();
			ret.Items[ PdfNames.Type ] = PdfNames.Encoding;

			// Differences start at code 0 with 256 names, g000 to g255, giving every code its own
			// glyph name.
			PdfCosArray differences = new PdfCosArray();
			differences.Add( new PdfCosNumber( 0 ) );

			for ( int q = 0; q < 256; q++ ) {
				string qs = q.ToString( "d3" );
				differences.Add( new PdfCosName( "g" + qs ) );
			}

			ret.Items[ PdfNames.Differences ] = differences;

			return ret;
		}

		/// <summary>
		/// Creates the ToUnicode map for text copy.
		/// </summary>
		internal PdfCosStream CreateToUnicodeMap() {
			Dictionary<int, int[]> mapTable = new Dictionary<int, int[]>();

			// When two glyphs share a CharCode, the later one wins.
			for ( int i = 0; i < glyphs.Count; i++ ) {
				// The glyph id holds the Unicode code point for glyphs made from a TrueType font,
				// so that is what text copy yields.
				mapTable[ glyphs[ i ].CharCode ] = new[] { glyphs[ i ].GlyphId };
			}

			return PdfFont.CreateUnicodeMap( mapTable );
		}

		#endregion
	

		#region Internal Properties

		internal override bool MustUseCids {
			get {
				return true;
			}
		}
		internal override double EmbedSize {
			get {
				return this.Size;
			}
		}
		internal override double RenditionSize {
			get {
				return this.Size;
			}
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Gets the width in points of the specified character.
		/// </summary>
		/// <param name="charCode">Character to measure.</param>
		/// <returns>Width of the character.</returns>
		public override double GetCharWidth( char charCode ) {
			double ret = 0;

			// The byte cast keeps only the low byte of the char; for example, U+0141 is measured
			// as code 0x41. The index is relative to FirstChar.
			int codeIndex = (byte) charCode - FirstChar;
			if ( codeIndex >= 0 && (byte) charCode <= LastChar ) {
				double[] widths = Widths;
				if ( codeIndex < widths.Length ) {
					ret = widths[ codeIndex ];
				}
			}

			double xs, ys;
			FontMatrix.GetScaleFactor( out xs, out ys );

			// The width is scaled by the matrix's horizontal factor and then by 1000. With the
			// 0.001 matrix, a stored 600 returns 600.
			return ret * xs * 1000;
		}

		/// <summary>
		/// Encodes specified string to text.
		/// </summary>
		/// <param name="textEncoding">Encoding which is used to get glyph for character.</param>
		/// <param name="value">String to encode.</param>
		/// <param name="set">Used set of characters.</param>
		internal override byte[] EncodeText( PdfEncoding textEncoding, string value, double[] set, bool isTextCopy )
		{
			return base.EncodeText( textEncoding, value, set, isTextCopy );
		}

		/// <summary>
		/// Adds the ToUnicode map to the font so that text can be copied.
		/// </summary>
		public void EnableTextCopy() {
			PdfCosStream toUnicode = CreateToUnicodeMap();
			CosFont[ PdfNames.ToUnicode ] = toUnicode;
		}

		/// <summary>
		/// Creates a colored glyph from the TrueType font glyph of a unicode code point.
		/// </summary>
		/// <param name="characterCode">Character code of the new glyph.</param>
		/// <param name="codePoint">Unicode code point.</param>
		public void CreateGlyphFromUnicodeCodePoint( byte characterCode, int codePoint ) {
			CreateGlyphFromUnicodeCodePoint( characterCode, codePoint, true );
		}

		/// <summary>
		/// Creates a glyph from the TrueType font glyph of a unicode code point.
		/// </summary>
		/// <param name="characterCode">Character code of the new glyph.</param>
		/// <param name="codePoint">Unicode code point.</param>
		/// <param name="coloredGlyph">The value indicating whether created glyph is colored.</param>
		public void CreateGlyphFromUnicodeCodePoint( byte characterCode, int codePoint, bool coloredGlyph ) {
			// A return of -1 means the font has no glyph for the code point. In that case nothing
			// is added and the widths are left untouched.
			int glyphIndex = parentManager.QuoteImage.AddProcess( codePoint, parentManager.queryHeader );
			if ( glyphIndex == -1 ) {
				return;
			}

			double advance = parentManager.QuoteNode( glyphIndex );

			// The advance is stored only when the code lies in FirstChar..LastChar and inside the
			// widths array.
			int widthIndex = characterCode - FirstChar;
			if ( widthIndex >= 0 && characterCode <= LastChar ) {
				PdfCosArray widthsArray = CosFont[ PdfNames.Widths ] as PdfCosArray;
				if ( widthIndex < widthsArray.Length ) {
					widthsArray[ widthIndex ] = new PdfCosNumber( advance );
				}
			}

			PdfType3Glyph glyph = new PdfType3Glyph( characterCode, codePoint, new PdfSize( advance, 0 ), parentManager.Metrics.BoundingBox, coloredGlyph );
			bool drawn = false;

			// Sources are tried in order: colour layers, then bitmap, then SVG, then the plain
			// outline. Each later source is used only if nothing has been drawn yet.
			if ( coloredGlyph ) {
				// COLR and CPAL tables: layered color glyphs.
				if ( parentManager.QuoteImage.ReduceMenu.ContainsKey( 1129270354 ) && parentManager.QuoteImage.ReduceMenu.ContainsKey( 1129333068 ) ) {
					OptionsSettings palette = parentManager.QuoteImage.ReduceMenu[ 1129333068 ] as OptionsSettings;
					PluginResolver colorTable = parentManager.QuoteImage.ReduceMenu[ 1129270354 ] as PluginResolver;
					GroupSerializer baseGlyph;
					if ( colorTable.RemoveProject.TryGetValue( (ushort) glyphIndex, out baseGlyph ) ) {
						// The vertical axis is flipped once before all layers are drawn, the same
						// as for the SVG and outline sources.
						glyph.Graphics.ScaleTransform( 1, -1 );
						for ( int layerIndex = 0; layerIndex < baseGlyph.ShowRegistry; layerIndex++ ) {
							ConnectionAttribute layer = colorTable.SplitImage[ layerIndex + baseGlyph.CopyXmlFile ];
							PdfPath layerPath = parentManager.QuoteImage.IncreaseFile( layer.GenerateSelection );
							if ( layerPath == null ) {
								continue;
							}

							// A palette index out of range gives 255: fully opaque and black. The
							// low byte is alpha, and red, green and blue come from bits 8-15,
							// 16-23 and 24-31.
							uint color = (uint) ( layer.ViewToolbox < palette.DisposePackage.Length ? (int) palette.DisposePackage[ layer.ViewToolbox ] : 255 );
							int alpha = (int) color & 255;
							// Graphics state is saved only for a partly transparent layer, so its
							// alpha does not carry over to the next layer.
							if ( alpha != 255 ) {
								glyph.Graphics.SaveGraphicsState();
								PdfExtendedGraphicState state = new PdfExtendedGraphicState();
								state.FillAlpha = alpha / 255.0;
								glyph.Graphics.SetExtendedGraphicState( state );
							}
							glyph.Graphics.DrawPath( new PdfBrush( new PdfRgbColor( (byte) ( color >> 8 ), (byte) ( color >> 16 ), (byte) ( color >> 24 ) ) ), layerPath );
							if ( alpha != 255 ) {
								glyph.Graphics.RestoreGraphicsState();
							}
							drawn = true;
						}
					}
				}

				// CBLC and CBDT tables: bitmap glyphs.
				if ( !drawn && parentManager.QuoteImage.ReduceMenu.ContainsKey( 1128418371 ) && parentManager.QuoteImage.ReduceMenu.ContainsKey( 1128416340 ) ) {
					MethodDictionary locationTable = parentManager.QuoteImage.ReduceMenu[ 1128418371 ] as MethodDictionary;
					ActivatorFactory dataTable = parentManager.QuoteImage.ReduceMenu[ 1128416340 ] as ActivatorFactory;
					uint imageOffset;
					ushort imageFormat;
					locationTable.BuildDatabase( (ushort) glyphIndex, out imageOffset, out imageFormat );
					SelectionSite smallMetrics;
					AssistantSet bigMetrics;
					byte[] imageData = dataTable.FindMethod( imageOffset, imageFormat, out smallMetrics, out bigMetrics );
					if ( imageData != null ) {
						double unitSize = 0;
						double imageWidth = 0;
						double imageHeight = 0;
						double offsetX = 0;
						double offsetY = 0;
						if ( smallMetrics != null ) {
							unitSize = smallMetrics.EditAction;
							imageWidth = smallMetrics.ListActivity;
							imageHeight = smallMetrics.DisposeActivity;
							offsetX = smallMetrics.BatchBuildDomain;
							offsetY = smallMetrics.CloneCondition;
						} else if ( bigMetrics != null ) {
							unitSize = bigMetrics.HideDockingPane;
							imageWidth = bigMetrics.ListActivity;
							imageHeight = bigMetrics.DisposeActivity;
							offsetX = bigMetrics.BatchBuildContext;
							offsetY = bigMetrics.PrintSymbol;
						}

						PdfPngImage image = new PdfPngImage( new MemoryStream( imageData ) );
						// Bitmap images are registered in one Resources dictionary on the font,
						// which is created on first use. Each glyph stream points to that shared
						// dictionary.
						PdfCosDictionary resources = CosFont[ PdfNames.Resources ] as PdfCosDictionary;
						if ( resources == null ) {
							resources = new PdfCosDictionary();
							CosFont[ PdfNames.Resources ] = resources;
						}
						glyph.ContentStreamContainer[ PdfNames.Resources ] = resources;

						// Without metrics, the image fills a square of advance by advance, placed
						// below the baseline in the unflipped space.
						if ( imageWidth == 0 ) {
							glyph.Graphics.DrawImage( image, 0, -advance, advance, advance );
						} else {
							// Sizes scale with advance over unitSize. For example, advance 1000,
							// unitSize 128, width 136, height 128 and offsetY 100 give drawWidth
							// 1062.5, drawHeight 1000 and drawY 781.25.
							double drawX = advance * offsetX / unitSize;
							double drawWidth = advance * imageWidth / unitSize;
							double drawHeight = drawWidth * imageHeight / imageWidth;
							double drawY = drawHeight * offsetY / imageHeight;
							glyph.Graphics.DrawImage( image, drawX, -drawY, drawWidth, drawHeight );
						}
						drawn = true;
					}
				}

				// SVG table.
				if ( !drawn && parentManager.QuoteImage.ReduceMenu.ContainsKey( 1398163232 ) ) {
					byte[] svgData = ( parentManager.QuoteImage.ReduceMenu[ 1398163232 ] as ServerScope ).GenerateFunction( (ushort) glyphIndex );
					if ( svgData != null ) {
						glyph.Graphics.ScaleTransform( 1, -1 );
						PdfSvgDrawing svg = new PdfSvgDrawing( new MemoryStream( svgData ) );
						svg.InsertDatabase( glyphIndex );
						// The SVG content stream is rewound before it is copied into the glyph's
						// stream.
						svg.Graphics.ProcessLine.InternalStream.Position = 0;
						svg.Graphics.ProcessLine.InternalStream.WriteTo( glyph.Graphics.ProcessLine.InternalStream );
						drawn = true;
					}
				}
			}

			// The outline is drawn with the default brush. It is the only source used when
			// coloredGlyph is false; if the outline is missing, the glyph stays empty.
			if ( !drawn ) {
				PdfPath outline = parentManager.QuoteImage.IncreaseFile( glyphIndex );
				if ( outline != null ) {
					glyph.Graphics.ScaleTransform( 1, -1 );
					glyph.Graphics.DrawPath( new PdfBrush(), outline );
				}
			}

			// The stream is finished before the glyph is added, so all drawing has to happen above
			// this line.
			glyph.Graphics.CompressAndClose();
			// Adding goes through the collection, which also registers the stream under CharProcs.
			glyphs.Add( glyph );
		}

		#endregion

	}
}
