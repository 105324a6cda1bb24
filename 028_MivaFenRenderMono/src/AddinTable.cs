/*
 * Turns PDF font dictionaries into PartitionToken records that the renderer uses to draw text.
 * There are three public entry points. ReduceTreeNode handles simple fonts, FreeRegistry handles
 * composite fonts through their first descendant (which ListRegistry processes), and
 * UnregisterView handles fonts built from CharProcs. Each first resolves a font program into the
 * token's SelectStub through SavePage, BatchBuildStub, BuildView or AllocateProcess, all of which
 * end in ConnectionInfo.DeployControl. Then CopyNetwork builds the 256-entry code-to-glyph table
 * and the glyph-name array, and RegisterTemplate or the W/W2 parsing fills the width tables. A
 * PdfFontSubstitution is shared across calls: its Mappings supply replacement font streams, and
 * its SavePage dictionary keeps the first token loaded for each key, so later fonts with that key
 * reuse that token's SelectStub.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// This class provides font access method - a register of abstract font objects in pdf file.
	/// </summary>
	internal class AddinTable
	{
		
		#region Methods
	/// <summary>
	/// Simple-font path. The order matters: SavePage or BatchBuildStub must set SelectStub first,
	/// because CopyNetwork reads SelectStub.ListRegistry and the descriptor flags. RegisterTemplate
	/// needs MissingWidth from SavePage, and without a Widths array it also needs the glyph names
	/// that CopyNetwork stores on the font. Returns null when no font program was resolved.
	/// </summary>
	internal static PartitionToken ReduceTreeNode ( PdfCosDictionary dataEnabled , PdfFontSubstitution wrapperDisposed )
	{
		string _basefont = dataEnabled.GetKeyValueAsString ( PdfNames.BaseFont , "" ) ;
		string _subtype = dataEnabled.GetKeyValueAsString ( PdfNames.Subtype , "" ) ;
		// True unless Encoding is a dictionary. The flag is only used when there is no
		// FontDescriptor, where it is passed as the last argument of DeployControl through
		// BatchBuildStub.
		bool _isnotembeded = ( dataEnabled [ PdfNames.Encoding ] is PdfCosDictionary )
				? false
				: true ;
		PartitionToken _result = new PartitionToken ( ) ;
		PdfCosDictionary _descriptor = dataEnabled [ PdfNames.FontDescriptor ] as PdfCosDictionary ;
		if ( _descriptor != null ) SavePage ( _result , _descriptor , _basefont , _subtype , false , wrapperDisposed ) ;
		else
		{
			// A font whose BaseFont equals the name returned by VectorProvider.FreeRegistry(35695)
			// is always flagged, whatever its Encoding entry holds.
			if ( _basefont == VectorProvider . FreeRegistry ( 35695 ) ) _isnotembeded = true ;
			BatchBuildStub ( _result , _basefont , false , _isnotembeded ) ;
		}
		if ( _result . SelectStub . ListRegistry == null ) return null ;

		CopyNetwork ( _result , dataEnabled ) ;
		RegisterTemplate ( _result , dataEnabled ) ;
		return _result ;
	}
	/// <summary>
	/// Composite-font path. Only the first DescendantFonts entry is used. The method returns null
	/// when the array is missing or empty, when that entry is not a dictionary, or when its Subtype
	/// is neither of the two accepted names. The parent's Encoding and ToUnicode are passed on to
	/// ListRegistry, but ToUnicode is not read there.
	/// </summary>
	internal static PartitionToken FreeRegistry ( PdfCosDictionary dataEnabled , PdfFontSubstitution wrapperDisposed )
	{
		PdfCosArray _descendantfontslist = dataEnabled [ PdfNames.DescendantFonts ] as PdfCosArray ;
		if ( _descendantfontslist == null || _descendantfontslist . Length == 0 ) return null ;

		PdfCosDictionary _descendant = _descendantfontslist [ 0 ] as PdfCosDictionary ;
		if ( _descendant == null ) return null ;

		string _subtype = _descendant . GetKeyValueAsString ( PdfNames.Subtype , "" ) ;
		if ( _subtype != VectorProvider . FreeRegistry ( 40102 ) && _subtype != VectorProvider . FreeRegistry ( 40129 ) ) return null ;

		PdfCosObject _encoding = dataEnabled [ PdfNames.Encoding ] ;
		PdfCosStream _tounicode = dataEnabled [ PdfNames.ToUnicode ] as PdfCosStream ;

		string _basefontdesc = dataEnabled . GetKeyValueAsString ( PdfNames.BaseFont , "" ) ;
		string _basefontdescend = _descendant . GetKeyValueAsString ( PdfNames.BaseFont , "" ) ;

		// Writes the parent BaseFont into the descendant dictionary itself, so the ListRegistry
		// lookups and the substitution keys use the parent's name. The document's dictionary stays
		// changed after this call.
		if ( _basefontdesc != _basefontdescend ) _descendant [ PdfNames.BaseFont ] = new PdfCosName ( _basefontdesc ) ;

		return ListRegistry ( _descendant , _encoding , _tounicode , wrapperDisposed ) ;
	}
		#endregion
		
		#region AuxMethods
	/// <summary>
	/// Copies descriptor metrics into the token and resolves the font program in a fixed order of
	/// precedence. First comes the mapping for FreeRegistry(40156), then the mapping for the base
	/// name plus the FreeRegistry(40209) suffix, then the embedded font file, then the mapping for
	/// the bare base name, then the mapping for FreeRegistry(40246), and last a font looked up by
	/// name. The address argument is true only for descendant fonts; it is passed on to
	/// DeployControl and it blocks the final fallback font.
	/// </summary>
	private static void SavePage ( PartitionToken dataEnabled , PdfCosDictionary wrapperDisposed , string wrapperHandle , string wrapperList , bool address , PdfFontSubstitution previousOutput )
	{
		string _fontname = wrapperHandle ;
		// wrapperHandle stays the raw BaseFont for every substitution key, while _fontname falls
		// back to the descriptor's FontName only for loading.
		if ( _fontname == "" ) _fontname = wrapperDisposed . GetKeyValueAsString ( PdfNames.FontName , "" ) ;
		// The Flags value is kept as an int. CopyNetwork tests bit value 4 of it as _isbuiltin,
		// and BatchBuildStub may overwrite it with the loaded font's own flags.
		dataEnabled . SelectMenu = ( int ) wrapperDisposed . GetKeyValueAsNumber ( PdfNames.Flags , 0 ) ;
		dataEnabled . GenerateXmlFile = wrapperDisposed . GetKeyValueAsNumber ( PdfNames.ItalicAngle , 0 ) ;
		dataEnabled . SortEditor = wrapperDisposed . GetKeyValueAsNumber ( PdfNames.Ascent , 0 ) ;
		dataEnabled . JoinToolbox = wrapperDisposed . GetKeyValueAsNumber ( PdfNames.Descent , 0 ) ;
		dataEnabled . EnableMenu = wrapperDisposed . GetKeyValueAsNumber ( PdfNames.CapHeight , 0 ) ;
		dataEnabled . ToggleAction = wrapperDisposed . GetKeyValueAsNumber ( PdfNames.XHeight , 0 ) ;
		dataEnabled . EditProcess = wrapperDisposed . GetKeyValueAsNumber ( PdfNames.MissingWidth , 0 ) ;

		PdfCosStream _fontfile1 = wrapperDisposed [ PdfNames.FontFile ] as PdfCosStream ;
		PdfCosStream _fontfile2 = wrapperDisposed [ PdfNames.FontFile2 ] as PdfCosStream ;
		PdfCosStream _fontfile3 = wrapperDisposed [ PdfNames.FontFile3 ] as PdfCosStream ;
		// Takes the first of FontFile, FontFile2 and FontFile3 that is present. BuildDomain then
		// records whether an embedded program exists, but each substitution branch below resets it
		// to false.
		PdfCosStream _fontfile = ( _fontfile1 != null )
				? _fontfile1
				: ( _fontfile2 != null )
						? _fontfile2
						: _fontfile3 ;
		dataEnabled . BuildDomain = ( _fontfile != null ) ;

		if ( previousOutput != null && previousOutput . Mappings . ContainsKey ( VectorProvider . FreeRegistry ( 40156 ) ) )
		{
			if ( ! previousOutput . SavePage . ContainsKey ( VectorProvider . FreeRegistry ( 40156 ) ) )
			{
				// The first font to use this key loads the mapped stream and stores its own token
				// in the cache. Any later font with the same key copies that token's SelectStub
				// instead of loading the stream again.
				bool _succeeded = AllocateProcess ( dataEnabled , _fontname , wrapperList , previousOutput . Mappings [ VectorProvider . FreeRegistry ( 40156 ) ] , false , address ) ;
				previousOutput . SavePage [ VectorProvider . FreeRegistry ( 40156 ) ] = dataEnabled ;
			}
			else dataEnabled . SelectStub = previousOutput . SavePage [ VectorProvider . FreeRegistry ( 40156 ) ] . SelectStub ;
			dataEnabled . BuildDomain = false ;
		}
		else if ( previousOutput != null && previousOutput . Mappings . ContainsKey ( wrapperHandle + VectorProvider . FreeRegistry ( 40209 ) ) )
		{
			if ( ! previousOutput . SavePage . ContainsKey ( wrapperHandle + VectorProvider . FreeRegistry ( 40209 ) ) )
			{
				bool _succeeded = AllocateProcess ( dataEnabled , _fontname , wrapperList , previousOutput . Mappings [ wrapperHandle + VectorProvider . FreeRegistry ( 40209 ) ] , false , address ) ;
				previousOutput . SavePage [ wrapperHandle + VectorProvider . FreeRegistry ( 40209 ) ] = dataEnabled ;
			}
			else dataEnabled . SelectStub = previousOutput . SavePage [ wrapperHandle + VectorProvider . FreeRegistry ( 40209 ) ] . SelectStub ;
			dataEnabled . BuildDomain = false ;
		}
		else if ( _fontfile != null ) AllocateProcess ( dataEnabled , _fontname , wrapperList , _fontfile , address ) ;
		else
		{
			if ( previousOutput != null && previousOutput . Mappings . ContainsKey ( wrapperHandle ) )
			{
				if ( ! previousOutput . SavePage . ContainsKey ( wrapperHandle ) )
				{
					bool _succeeded = AllocateProcess ( dataEnabled , _fontname , wrapperList , previousOutput . Mappings [ wrapperHandle ] , false , address ) ;
					previousOutput . SavePage [ wrapperHandle ] = dataEnabled ;
				}
				else dataEnabled . SelectStub = previousOutput . SavePage [ wrapperHandle ] . SelectStub ;
				dataEnabled . BuildDomain = false ;
			}
			else if ( previousOutput != null && previousOutput . Mappings . ContainsKey ( VectorProvider . FreeRegistry ( 40246 ) ) )
			{
				if ( ! previousOutput . SavePage . ContainsKey ( VectorProvider . FreeRegistry ( 40246 ) ) )
				{
					bool _succeeded = AllocateProcess ( dataEnabled , _fontname , wrapperList , previousOutput . Mappings [ VectorProvider . FreeRegistry ( 40246 ) ] , false , address ) ;
					previousOutput . SavePage [ VectorProvider . FreeRegistry ( 40246 ) ] = dataEnabled ;
				}
				else dataEnabled . SelectStub = previousOutput . SavePage [ VectorProvider . FreeRegistry ( 40246 ) ] . SelectStub ;
				dataEnabled . BuildDomain = false ;
			}
			else if ( ! address && PaneSettings . DisableFile ( _fontname ) )
			{
				if ( wrapperList != VectorProvider . FreeRegistry ( 1008 ) ) BatchBuildStub ( dataEnabled , wrapperHandle , true , false ) ;
				else BuildView ( dataEnabled , wrapperHandle , wrapperList , true , address ) ;
			}
			else BuildView ( dataEnabled , wrapperHandle , wrapperList , true , address ) ;
		}
		if ( dataEnabled . SelectStub == null || dataEnabled . SelectStub . ListRegistry == null ) //if connection on fontfile failed try system fonts instead
		{
			// Only simple fonts get the FreeRegistry(40263) fallback. A descendant font with no
			// program is left as it is, and ListRegistry then returns null for it.
			if ( ! address ) BatchBuildStub ( dataEnabled , VectorProvider . FreeRegistry ( 40263 ) , false , false ) ;
		}
	}
	/// <summary>
	/// Loads a font by name only, with no stream, and marks it as not embedded. When a program is
	/// found, its SaveMenu replaces the descriptor Flags, which changes the bit value 4 test in
	/// CopyNetwork.
	/// </summary>
	private static void BatchBuildStub ( PartitionToken dataEnabled , string wrapperDisposed , bool wrapperHandle , bool wrapperList )
	{
		dataEnabled . BuildDomain = false ;
		dataEnabled . SelectStub = ConnectionInfo . DeployControl ( null , "" , wrapperDisposed , 0 , true , false , wrapperList ) ;
		if ( dataEnabled . SelectStub . ListRegistry != null ) dataEnabled . SelectMenu = dataEnabled . SelectStub . ListRegistry . SaveMenu ;
	}
	/// <summary>
	/// Like BatchBuildStub, but it passes the PDF subtype and the descendant flag to DeployControl,
	/// and it keeps the descriptor Flags.
	/// </summary>
	private static void BuildView ( PartitionToken dataEnabled , string wrapperDisposed , string wrapperHandle , bool wrapperList , bool address )
	{
		dataEnabled . BuildDomain = false ;
		dataEnabled . SelectStub = ConnectionInfo . DeployControl ( null , wrapperHandle , wrapperDisposed , 0 , true , address , false ) ;
	}
	/// <summary>
	/// A Subtype on the font-file stream itself takes precedence over the font dictionary's
	/// subtype. The decoded data is then loaded as an embedded program, with BuildDomain set to
	/// true.
	/// </summary>
	private static bool AllocateProcess ( PartitionToken dataEnabled , string wrapperDisposed , string wrapperHandle , PdfCosStream wrapperList , bool address )
	{
		wrapperHandle = wrapperList . GetKeyValueAsString ( PdfNames.Subtype , wrapperHandle ) ;
		Stream _inputstream = wrapperList . DecodedStream ;
		return AllocateProcess ( dataEnabled , wrapperDisposed , wrapperHandle , _inputstream , true , address ) ;
	}
	/// <summary>
	/// Saves the stream position and restores it after loading, so a stream that is handed over
	/// again is read from the same offset. Returns true when DeployControl produced a SelectStub.
	/// </summary>
	private static bool AllocateProcess ( PartitionToken dataEnabled , string wrapperDisposed , string wrapperHandle , Stream wrapperList , bool address , bool previousOutput )
	{
		long _position = wrapperList . Position ;
		dataEnabled . BuildDomain = address ;
		dataEnabled . SelectStub = ConnectionInfo . DeployControl ( wrapperList , wrapperHandle , wrapperDisposed , 0 , true , previousOutput , false ) ;
		wrapperList . Position = _position ;
		return ( dataEnabled . SelectStub != null ) ;
	}

	/// <summary>
	/// Builds the byte-code-to-glyph table for single-byte fonts. It picks a cmap subtable,
	/// collects a glyph name for each code from the Encoding entry, maps codes to glyph ids
	/// according to the platform kind, then fills in names for codes that have a glyph but no name.
	/// The result is stored in RemoveMethod, and InsertPartition gets a mapping built with the
	/// arguments true and 1.
	/// </summary>
	private static void CopyNetwork ( PartitionToken dataEnabled , PdfCosDictionary wrapperDisposed )
	{
		BitmapInfo _fontfile = dataEnabled . SelectStub . ListRegistry ;
		int _i = 0 ;
		// Bit value 4 of the flags is set either by the descriptor in SavePage or by the font
		// itself in BatchBuildStub. UnregisterView never sets flags, so for those fonts this is
		// false.
		bool _isbuiltin = ( dataEnabled . SelectMenu & 4 ) == 4 ;

		OtfEncodingRecordTable _currencmap = null ;
		// The first subtable is the default. The loop keeps scanning and lets later matches win.
		// For example, under DockingPaneType.dataEnabled a list ordered (3,1) then (1,0) ends with
		// (1,0). (3,0) is only accepted when bit value 4 is set.
		if ( _fontfile . CloseNode != null && _fontfile . CloseNode . Length > 0 ) _currencmap = _fontfile . CloseNode [ 0 ] ;
		DockingPaneType _platformid = _fontfile . ListPane ;

		if ( _fontfile . CloseNode != null )
		{
			for ( _i = 0 ; _i < _fontfile . CloseNode . Length ; ++_i )
			{
				OtfEncodingRecordTable _cmap = _fontfile . CloseNode [ _i ] ;
				if ( _platformid == DockingPaneType . wrapperDisposed )
				{
					if ( _cmap . PlatformID == 7 ) _currencmap = _cmap ;
					else if ( _cmap . PlatformID == 3 )
					{
						if ( _cmap . EncodingID == 1 ) _currencmap = _cmap ;
					}
				}
				else if ( _platformid == DockingPaneType . dataEnabled )
				{
					if ( _cmap . PlatformID == 1 && _cmap . EncodingID == 0 ) _currencmap = _cmap ;
					else if ( _cmap . PlatformID == 3 && _cmap . EncodingID == 1 ) _currencmap = _cmap ;

					else if ( _isbuiltin )
					{
						if ( _cmap . PlatformID == 3 && _cmap . EncodingID == 0 ) _currencmap = _cmap ;
					}
				}
			}
		}
		if ( _currencmap != null ) _fontfile . GenerateClient = _currencmap ;

		int _presentindex = 0 ;
		// Both arrays are indexed by byte code 0 to 255. One holds glyph ids, where 0 means no
		// glyph. The other holds glyph names, where null means unnamed.
		ushort [ ] _gselectionofcoordinats = new ushort [ 256 ] ;
		string [ ] _glyphselectedbyuser = new string [ 256 ] ;

		PdfCosName _encodingname = wrapperDisposed [ PdfNames.Encoding ] as PdfCosName ;
		// When Encoding is a name, ClientSite.RegisterTemplate returns the name table for it,
		// which replaces the empty array.
		if ( _encodingname != null ) _glyphselectedbyuser = ClientSite . RegisterTemplate ( _encodingname . Value ) ;
		else
		{
			PdfCosDictionary _encodingdict = wrapperDisposed [ PdfNames.Encoding ] as PdfCosDictionary ;
			if ( _encodingdict != null )
			{
				PdfCosName _baseencodingname = _encodingdict [ PdfNames.BaseEncoding ] as PdfCosName ;
				if ( _baseencodingname != null ) _glyphselectedbyuser = ClientSite . RegisterTemplate ( _baseencodingname . Value ) ;
				else if ( ! dataEnabled . BuildDomain && ! _isbuiltin ) _glyphselectedbyuser = ClientSite . RegisterTemplate ( VectorProvider . FreeRegistry ( 35588 ) ) ;

				PdfCosArray _differences = _encodingdict [ PdfNames.Differences ] as PdfCosArray ;
				if ( _differences != null )
				{
					// A number sets the current code, and each following name fills consecutive
					// codes after its first character is dropped. For example, [32 n1 n2 65 n3]
					// names codes 32, 33 and 65. Names of length 1 neither fill a code nor advance
					// it, and codes outside the array are skipped.
					for ( _i = 0 ; _i < _differences . Length ; ++_i )
					{
						PdfCosNumber _code = _differences [ _i ] as PdfCosNumber ;
						if ( _code != null ) _presentindex = ( int ) _code . Value ;
						PdfCosName _name = _differences [ _i ] as PdfCosName ;
						if ( _name != null && _presentindex >= 0 && _presentindex < _glyphselectedbyuser . Length )
						{
							if ( _name . Value . Length > 1 ) _glyphselectedbyuser [ _presentindex ++ ] = _name . Value . Substring ( 1 ) ;
						}
					}
				}
			}
			else
			{
				// With no Encoding entry at all, the choice depends on the font. An embedded font
				// whose ListPane is DockingPaneType.wrapperDisposed keeps its own names. A font
				// that is not embedded and not flagged with bit value 4 gets the
				// FreeRegistry(35588) table. Otherwise the table is chosen by RemoveClient. If
				// nothing matches, every code stays unnamed.
				if ( dataEnabled . BuildDomain && dataEnabled . SelectStub . ListRegistry . ListPane == DockingPaneType . wrapperDisposed ) _glyphselectedbyuser = ( ( FunctionFactory ) dataEnabled . SelectStub . ListRegistry ) . CleanDockingPane ;
				else if ( ! dataEnabled . BuildDomain && ! _isbuiltin ) _glyphselectedbyuser = ClientSite . RegisterTemplate ( VectorProvider . FreeRegistry ( 35588 ) ) ;
				else if ( dataEnabled . SelectStub . ListRegistry . RemoveClient == VectorProvider . FreeRegistry ( 40286 ) ) _glyphselectedbyuser = ClientSite . RegisterTemplate ( VectorProvider . FreeRegistry ( 1073 ) ) ;
				else if ( dataEnabled . SelectStub . ListRegistry . RemoveClient == VectorProvider . FreeRegistry ( 40299 ) ) _glyphselectedbyuser = ClientSite . RegisterTemplate ( VectorProvider . FreeRegistry ( 35695 ) ) ;
			}
		}
		_fontfile . CleanDockingPane = _glyphselectedbyuser ;
		// Each code first maps straight through the font's ClonePane. The name-based passes below
		// then overwrite only the codes that have a name.
		for ( _i = 0 ; _i < 256 ; ++_i ) _gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . ClonePane ( _i ) ;

		string _subtype = wrapperDisposed . GetKeyValueAsString ( PdfNames.Subtype , "" ) ;
		// The PDF subtype, not the font's own ListPane, decides which mapping pass runs.
		// Descendant subtypes and font types such as PaneSettings, QueueSerializer, OutlineManager
		// and WindowLayout each force a specific kind.
		if ( _subtype == VectorProvider . FreeRegistry ( 978 ) || _subtype == VectorProvider . FreeRegistry ( 991 ) )
		{
			_platformid = DockingPaneType . wrapperDisposed ;
			if ( _fontfile is OutlineManager ) _platformid = ( ( OutlineManager ) _fontfile ) . ShowBitmap ;
			if ( _fontfile is WindowLayout ) _platformid = DockingPaneType . dataEnabled ;
		}
		else if ( _subtype == VectorProvider . FreeRegistry ( 1008 ) )
		{
			if ( _fontfile is PaneSettings || _fontfile is QueueSerializer ) _platformid = DockingPaneType . wrapperDisposed ;
			else if ( _fontfile is OutlineManager ) _platformid = ( ( OutlineManager ) _fontfile ) . ShowBitmap ;
			else _platformid = DockingPaneType . dataEnabled ;
		}
		else if ( _subtype == VectorProvider . FreeRegistry ( 40102 ) ) _platformid = DockingPaneType . wrapperDisposed ;
		else if ( _subtype == VectorProvider . FreeRegistry ( 40129 ) ) _platformid = DockingPaneType . dataEnabled ;

		// For this kind, each named code takes the glyph found by name through CloseDeployment.
		if ( _platformid == DockingPaneType . wrapperDisposed )
		{
			for ( _i = 0 ; _i < 256 ; ++_i )
			{
				if ( _glyphselectedbyuser [ _i ] != null )
				{
					_gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . CloseDeployment ( _glyphselectedbyuser [ _i ] ) ;
				}
			}
		}
		else if ( _platformid == DockingPaneType . dataEnabled )
		{
			// For a (3,x) cmap on a font without bit value 4, each glyph name is turned into a
			// code with PdfAdobeGlyphList and then mapped through ClonePane. A name the list does
			// not know gives glyph 0.
			if ( ! _isbuiltin && _fontfile . GenerateClient != null && _fontfile . GenerateClient . PlatformID == 3 )
			{
				for ( _i = 0 ; _i < 256 ; ++_i )
				{
					if ( _glyphselectedbyuser [ _i ] != null )
					{
						int _key = PdfAdobeGlyphList . LookupGlyphCode ( _glyphselectedbyuser [ _i ] ) ;
						if ( _key == 0 ) _gselectionofcoordinats [ _i ] = 0 ;
						else _gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . ClonePane ( _key ) ;
					}
				}
			}
			else if ( ! _isbuiltin && _fontfile . GenerateClient != null && _fontfile . GenerateClient . PlatformID == 1 )
			{
				// For a platform 1 cmap, the name's position in the ClientSite.wrapperHandle table
				// is used as the character code. A position of 0 or less, including a name that is
				// not found, falls back to a lookup by name.
				for ( _i = 0 ; _i < 256 ; ++_i )
				{
					if ( _glyphselectedbyuser [ _i ] != null )
					{
						_presentindex = Array . IndexOf ( ClientSite . wrapperHandle , _glyphselectedbyuser [ _i ] ) ;
						if ( _presentindex <= 0 ) _gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . CloseDeployment ( _glyphselectedbyuser [ _i ] ) ;
						else _gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . ClonePane ( _presentindex ) ;
					}
				}
			}
			else if ( _fontfile . GenerateClient == null || _fontfile . GenerateClient . Encoding != ( PdfFontEncoding ) 1 ) // TrueType font directly write glyph id to font
			{
				for ( _i = 0 ; _i < 256 ; ++_i )
				{
					if ( _glyphselectedbyuser [ _i ] != null )
					{
						_gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . CloseDeployment ( _glyphselectedbyuser [ _i ] ) ;
						if ( _gselectionofcoordinats [ _i ] == 0 ) _gselectionofcoordinats [ _i ] = ( ushort ) _fontfile . ClonePane ( _i ) ; //by default if glyph name is not found - assume that direct encoding is used
					}
				}
			}
		}

		// Codes that have a glyph but no name borrow a name from the font's CleanDockingPane, or
		// else from the ClientSite.address table.
		for ( _i = 0 ; _i < 256 ; ++_i )
		{
			if ( _gselectionofcoordinats [ _i ] != 0 && _glyphselectedbyuser [ _i ] == null )
			{
				if ( _fontfile . CleanDockingPane != null && _fontfile . CleanDockingPane [ _i ] != null ) _glyphselectedbyuser [ _i ] = _fontfile . CleanDockingPane [ _i ] ;
				else _glyphselectedbyuser [ _i ] = ClientSite . address [ _i ] ;
			}
		}
		_fontfile . CleanDockingPane = _glyphselectedbyuser ;

		dataEnabled . RemoveMethod = _gselectionofcoordinats ;
		dataEnabled . InsertPartition = MemoryInvoker . SelectMenu ( true , 1 ) ;
		if ( _encodingname != null ) dataEnabled . InsertPartition . CopyNetwork = _encodingname .Value ;
	}
	/// <summary>
	/// Default width scale of 1.0, used for fonts whose widths are already in thousandths of an em.
	/// </summary>
	private static void RegisterTemplate ( PartitionToken dataEnabled , PdfCosDictionary wrapperDisposed )
	{
		RegisterTemplate ( dataEnabled , wrapperDisposed , 1.0d ) ;
	}
	/// <summary>
	/// Fills the width tables. CleanEmulator is the default triple (first code, last code, width),
	/// and its width slot takes MissingWidth. AddControl takes the triples from Widths scaled by
	/// wrapperHandle. This assumes CleanEmulator already has at least three slots.
	/// </summary>
	private static void RegisterTemplate ( PartitionToken dataEnabled , PdfCosDictionary wrapperDisposed , double wrapperHandle )
	{
		dataEnabled . CleanEmulator [ 2 ] = ( ushort ) dataEnabled . EditProcess ;
		PdfCosArray _widths = wrapperDisposed [ PdfNames.Widths ] as PdfCosArray ;
		if ( _widths != null )
		{
			int _firstchar = ( int ) wrapperDisposed . GetKeyValueAsNumber ( PdfNames.FirstChar , 0 ) ;
			int _lastchar = ( int ) wrapperDisposed . GetKeyValueAsNumber ( PdfNames.LastChar , 0 ) ;
			// Values outside 0 to 255, or a FirstChar greater than LastChar, collapse the range to
			// the single code 0.
			if ( _firstchar < 0 || _lastchar > 255 || _firstchar > _lastchar )
			{
				_firstchar = 0 ;
				_lastchar = 0 ;
			}
			int _width = 0 ;
			dataEnabled . AddControl = new int [ 3 * ( _lastchar - _firstchar + 1 ) ] ;
			int _currwidthscount = _lastchar - _firstchar + 1 ;
			if ( _currwidthscount > _widths . Length ) _currwidthscount = _widths . Length ;
			// One triple per code, with its start and end both equal to the code. For example,
			// FirstChar 32, LastChar 34 and Widths [250 300 400] give [32,32,250, 33,33,300,
			// 34,34,400]. When Widths is shorter than the range, the remaining triples stay zero.
			for ( int _i = 0 ; _i < _currwidthscount ; ++_i )
			{
				_width = ( int ) ( _widths . GetElementAsNumber ( _i ) * wrapperHandle ) ;
				dataEnabled . AddControl [ 3 * _i ] = _i + _firstchar ;
				dataEnabled . AddControl [ 3 * _i + 1 ] = _i + _firstchar ;
				dataEnabled . AddControl [ 3 * _i + 2 ] = _width ;
			}
		}
		else
		{
			// With no Widths array, the default becomes 1000 over the full 0 to 65535 range,
			// replacing MissingWidth. The widths then come from PaneSettings.ClearTextFile using
			// the base font name (or FreeRegistry(944)) and the glyph names that CopyNetwork
			// stored.
			dataEnabled . CleanEmulator = new int [ ] { 0 , 65535 , 1000 } ;
			string _basefontname = wrapperDisposed . GetKeyValueAsString ( PdfNames.BaseFont , "" ) ;
			if ( _basefontname == "" ) _basefontname = VectorProvider . FreeRegistry ( 944 ) ;
			dataEnabled . AddControl = PaneSettings . ClearTextFile ( _basefontname , dataEnabled . SelectStub . ListRegistry . CleanDockingPane ) ;
		}
	}
		#endregion
		
		#region CidFonts
	/// <summary>
	/// Builds a token for a descendant CID font. It sets InsertPartition from the parent Encoding,
	/// resolves the program through SavePage in descendant mode, and reads CIDToGIDMap, DW, W and
	/// W2. It returns null when there is no descriptor or no font program.
	/// </summary>
	private static PartitionToken ListRegistry ( PdfCosDictionary dataEnabled , PdfCosObject wrapperDisposed , PdfCosStream wrapperHandle , PdfFontSubstitution wrapperList )
	{
		PartitionToken _result = new PartitionToken ( ) ;
		PdfCosDictionary _descriptor = dataEnabled [ PdfNames.FontDescriptor ] as PdfCosDictionary ;
		if ( _descriptor == null ) return null ;

		string _registryorder = "" ;
		PdfCosDictionary _cidsysteminfo = dataEnabled [ PdfNames.CIDSystemInfo ] as PdfCosDictionary ;
		if ( _cidsysteminfo != null )
		{
			string _registry = _cidsysteminfo . GetKeyValueAsString ( PdfNames.Registry , "" ) ;
			string _ordering = _cidsysteminfo . GetKeyValueAsString ( PdfNames.Ordering , "" ) ;
			// Registry and Ordering are joined with a separator into one key, which is later
			// compared against five known pairs to choose FindDialog.
			_registryorder = _registry + VectorProvider.FreeRegistry(35585) + _ordering;
		}

		PdfCosName _cmapname = wrapperDisposed as PdfCosName ;
		if ( _cmapname != null )
		{
			// Two predefined names are handled directly by SelectMenu(true/false, 2). Any other
			// name is resolved with ToggleAction. An embedded CMap stream is parsed by
			// GenerateXmlFile unless its CMapName matches one of two special names.
			if ( _cmapname . Value == VectorProvider . FreeRegistry ( 40324 ) ) _result . InsertPartition = MemoryInvoker . SelectMenu ( true , 2 ) ;
			else if ( _cmapname . Value == VectorProvider . FreeRegistry ( 40347 ) ) _result . InsertPartition = MemoryInvoker . SelectMenu ( false , 2 ) ;
			else _result . InsertPartition = MemoryInvoker . ToggleAction ( _cmapname . Value ) ;
		}
		else if ( wrapperDisposed is PdfCosStream )
		{
			PdfCosName _name = ( ( PdfCosStream ) wrapperDisposed ) [ PdfNames.CMapName ] as PdfCosName ;
			if ( _name != null )
			{
				if ( _name . Value == VectorProvider . FreeRegistry ( 40370 ) ) _result . InsertPartition = MemoryInvoker . ToggleAction ( VectorProvider . FreeRegistry ( 40389 ) ) ;
				else if ( _name . Value == VectorProvider . FreeRegistry ( 40410 ) ) _result . InsertPartition = MemoryInvoker . SelectMenu ( true , 2 ) ;
			}
			if ( _result . InsertPartition == null ) _result . InsertPartition = MemoryInvoker . GenerateXmlFile ( wrapperDisposed as PdfCosStream ) ;
		}

		string _subtype = dataEnabled . GetKeyValueAsString ( PdfNames.Subtype , "" ) ;
		SavePage ( _result , _descriptor , dataEnabled . GetKeyValueAsString ( PdfNames.BaseFont , "" ) , _subtype , true , wrapperList ) ;
		BitmapInfo _fontfile = _result . SelectStub . ListRegistry ;
		if ( _fontfile == null ) return null ;
		DockingPaneType _platformid = _fontfile . ListPane ;

		PdfCosStream _cidtogidmap = dataEnabled [ PdfNames.CIDToGIDMap ] as PdfCosStream ;
		if ( _cidtogidmap != null )
		{
			PdfStream _gidmap = _cidtogidmap . DecodedStream ;
			// The map holds one big-endian 16-bit glyph id per CID. For example, the bytes 00 05
			// at offset 2×cid give glyph 5 for that cid. A trailing odd byte is ignored.
			_result . RemoveMethod = new ushort [ _gidmap . Length / 2 ] ;
			for ( int _i = 0 ; _i < _result . RemoveMethod . Length ; ++_i )
			{
				_result . RemoveMethod [ _i ] = ( ushort ) ( ( ( _gidmap . ReadByte ( ) << 8 ) ) + _gidmap . ReadByte ( ) ) ;
			}
		}
		else if ( ! _result . BuildDomain )
		{
			// There is no map and the font is not embedded, so ToggleMethod is called on the font,
			// and FindDialog may be chosen from the registry-ordering key. Keys that match none of
			// the five leave it unset.
			_fontfile . ToggleMethod ( ) ;
			if ( _registryorder == VectorProvider . FreeRegistry ( 40431 ) ) _result . FindDialog = MemoryInvoker . ToggleAction ( VectorProvider . FreeRegistry ( 40546 ) ) ;
			else if ( _registryorder == VectorProvider . FreeRegistry ( 40452 ) ) _result . FindDialog = MemoryInvoker . ToggleAction ( VectorProvider . FreeRegistry ( 40579 ) ) ;
			else if ( _registryorder == VectorProvider . FreeRegistry ( 40471 ) ) _result . FindDialog = MemoryInvoker . ToggleAction ( VectorProvider . FreeRegistry ( 40610 ) ) ;
			else if ( _registryorder == VectorProvider . FreeRegistry ( 40496 ) ) _result . FindDialog = MemoryInvoker . ToggleAction ( VectorProvider . FreeRegistry ( 40647 ) ) ;
			else if ( _registryorder == VectorProvider . FreeRegistry ( 40521 ) ) _result . FindDialog = MemoryInvoker . ToggleAction ( VectorProvider . FreeRegistry ( 40684 ) ) ;
		}
		_result . SearchComponent = _result . InsertPartition . ListRegistry ;
		// For these two platform kinds, RemoveMethod is rebuilt from the same CIDToGIDMap using
		// PdfNumberReader.ReadUShort with a 64-byte scratch buffer. When there is no map and
		// SelectStub.UnregisterView is set, the method throws.
		if ( ( _platformid == DockingPaneType . dataEnabled || _platformid == DockingPaneType . wrapperHandle ) )
		{
			PdfCosStream _idstream = dataEnabled [ PdfNames.CIDToGIDMap ] as PdfCosStream ;
			if ( _idstream != null )
			{
				byte [ ] _buffer = new byte [ 64 ] ;
				PdfStream _gidmap = _idstream . DecodedStream ;
				_result . RemoveMethod = new ushort [ _gidmap . Length / 2 ] ;
				for ( int _i = 0 ; _i < _result . RemoveMethod . Length ; ++_i )
				{
					_result . RemoveMethod [ _i ] = PdfNumberReader . ReadUShort ( _gidmap , _buffer ) ;
				}
			}
			else if ( _result . SelectStub . UnregisterView ) throw new NotImplementedException ( ) ; // incompatible with Opentype spec
		}

		// DW defaults to 1000 and applies across the whole 0 to 65535 range as the fallback
		// triple.
		ushort _lowestwidth = ( ushort ) dataEnabled . GetKeyValueAsNumber ( PdfNames.DW , 1000 ) ;
		_result . CleanEmulator = new int [ ]{ 0 , 65535 , _lowestwidth } ;

		// Parses W into sorted (first, last, width) triples. The form c [w...] gives one triple
		// per CID, and the form cfirst clast w gives one triple. For example, /W [100 [500 500]
		// 600 700 300] gives [100,100,500, 101,101,500, 600,700,300], and then a leading 0,0,0
		// triple is added because the first start is not 0.
		PdfCosArray _w = dataEnabled [ PdfNames.W ] as PdfCosArray ;
		if ( _w != null )
		{
			int _beginnum , _endnum = 0 ;
			int _width ;
			int _length ;
			int _lastindex ;
			PdfCosArray _widtharray = null ; // /W [100 [500 500] 600 700 300]
			System.Collections.Generic.List<int> _listtypemodified = new System.Collections.Generic.List<int> ( ) ;
			int _tmpindex = 0 ;
			for ( _length = _w . Length , _lastindex = 0 ; _lastindex < _length ; )
			{
				_beginnum = ( ushort ) _w . GetElementAsNumber ( _lastindex ) ;
				_widtharray = _w [ _lastindex + 1 ] as PdfCosArray ;

				_tmpindex = _listtypemodified . Count ;
				// Walks backwards through whole triples and stops at the first one whose start is
				// not greater than the new start. The new entries are inserted after it, which
				// keeps the list ordered by start even when W is out of order.
				for ( int _i = _listtypemodified . Count - 3 ; _i >= 0 ; _i -= 3 )
				{
					if ( _beginnum >= _listtypemodified [ _i ] ) break ;
					_tmpindex = _i ;
				}

				if ( _widtharray != null )
				{
					int _init ;
					for ( int _i = 0 , _count = _widtharray . Length ; _i < _count ; ++_i )
					{
						_init = ( int ) _widtharray . GetElementAsNumber ( _i ) ;
						_listtypemodified . Insert ( _tmpindex ++ , ( ushort ) ( _beginnum + _i ) ) ;
						_listtypemodified . Insert ( _tmpindex ++ , ( ushort ) ( _beginnum + _i ) ) ;
						_listtypemodified . Insert ( _tmpindex ++ , _init ) ;
					}
					_lastindex += 2 ;
				}
				else
				{
					_endnum = ( int ) _w . GetElementAsNumber ( _lastindex + 1 ) ;
					_width = ( int ) _w . GetElementAsNumber ( _lastindex + 2 ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _beginnum ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _endnum ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _width ) ;
					_lastindex += 3 ;
				}
			}
			if ( _listtypemodified . Count > 0 )
			{
				// Adds a zero triple at the front whenever the lowest start is not 0, so that the
				// table always begins at code 0.
				if ( _listtypemodified [ 0 ] != 0 ) _listtypemodified . InsertRange ( 0 , new int [ 3 ] ) ;
			}

			_result . AddControl = _listtypemodified . ToArray ( ) ;
		}

		// W2 follows the same scheme with five-int records (first, last, and three values). The
		// array form reads values three at a time and ignores a remainder. For example, [10 [-1000
		// 500 880]] gives [0,0,0,0,0, 10,10,-1000,500,880].
		PdfCosArray _w2 = dataEnabled [ PdfNames.W2 ] as PdfCosArray ;
		if ( _w2 != null )
		{
			int _beginnum , _endnum = 0 ;
			int _width1 ;
			int _width2 ;
			int _width3 ;
			int _length ;
			int _lastindex ;
			PdfCosArray _widtharray = null ; // /W2 [100 [500 500 500] 600 700 300]
			System.Collections.Generic.List<int> _listtypemodified = new System.Collections.Generic.List<int> ( ) ;
			int _tmpindex = 0 ;
			for ( _length = _w2 . Length , _lastindex = 0 ; _lastindex < _length ; )
			{
				_beginnum = ( ushort ) _w2 . GetElementAsNumber ( _lastindex ) ;
				_widtharray = _w2 [ _lastindex + 1 ] as PdfCosArray ;

				_tmpindex = _listtypemodified . Count ;
				// The same backward insertion search as for W, stepping by the five-int record
				// size.
				for ( int _i = _listtypemodified . Count - 5 ; _i >= 0 ; _i -= 5 )
				{
					if ( _beginnum >= _listtypemodified [ _i ] ) break ;
					_tmpindex = _i ;
				}

				if ( _widtharray != null )
				{
					for ( int _limit = _widtharray . Length / 3 , _i = 0 ; _i < _limit ; ++_i )
					{
						_width1 = ( int ) _widtharray . GetElementAsNumber ( 3 * _i ) ;
						_width2 = ( int ) _widtharray . GetElementAsNumber ( 3 * _i + 1 ) ;
						_width3 = ( int ) _widtharray . GetElementAsNumber ( 3 * _i + 2 ) ;

						_listtypemodified . Insert ( _tmpindex ++ , ( ushort ) ( _beginnum + _i ) ) ;
						_listtypemodified . Insert ( _tmpindex ++ , ( ushort ) ( _beginnum + _i ) ) ;
						_listtypemodified . Insert ( _tmpindex ++ , _width1 ) ;
						_listtypemodified . Insert ( _tmpindex ++ , _width2 ) ;
						_listtypemodified . Insert ( _tmpindex ++ , _width3 ) ;
					}
					_lastindex += 2 ;
				}
				else
				{
					_endnum = ( int ) _w2 . GetElementAsNumber ( _lastindex + 1 ) ;
					_width1 = ( int ) _w2 . GetElementAsNumber ( _lastindex + 2 ) ;
					_width2 = ( int ) _w2 . GetElementAsNumber ( _lastindex + 3 ) ;
					_width3 = ( int ) _w2 . GetElementAsNumber ( _lastindex + 4 ) ;

					_listtypemodified . Insert ( _tmpindex ++ , _beginnum ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _endnum ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _width1 ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _width2 ) ;
					_listtypemodified . Insert ( _tmpindex ++ , _width3 ) ;

					_lastindex += 5 ;
				}
			}
			if ( _listtypemodified . Count > 0 )
			{
				if ( _listtypemodified [ 0 ] != 0 ) _listtypemodified . InsertRange ( 0 , new int [ 5 ] ) ;
			}

			_result . OrderConnection = _listtypemodified . ToArray ( ) ;
		}

		return _result ;
	}
		#endregion
		
		#region Type3 fonts
	/// <summary>
	/// Builds a token for a font that is defined by glyph procedures. It does not use SavePage, so
	/// Flags, BuildDomain and MissingWidth keep their defaults. FontMatrix is applied only when it
	/// has 6 numbers, and FontBBox only when it has 4, and the box is mapped through the matrix.
	/// Then CopyNetwork, the widths and the CharProcs are loaded in that order.
	/// </summary>
	internal static PartitionToken UnregisterView ( PdfCosDictionary dataEnabled )
	{
		string _basefont = dataEnabled . GetKeyValueAsString ( PdfNames.BaseFont , "" ) ;
		PartitionToken _result = new PartitionToken ( ) { SelectStub = ConnectionInfo . DeployControl ( null , VectorProvider . FreeRegistry ( 1027 ) , "" , 0 , false , false , false ) } ;
		CommandDictionary _fontfile = _result . SelectStub . ListRegistry as CommandDictionary;
		PdfCosArray _matrix = dataEnabled [ PdfNames.FontMatrix ] as PdfCosArray ;
		if ( _matrix != null && _matrix . Length == 6 )
		{
			double [ ] _dmatrix = MenuToken . FreeRegistry ( _matrix ) ;
			_fontfile . ExtractMenu = new PdfMatrix ( _dmatrix [ 0 ] , _dmatrix [ 1 ] , _dmatrix [ 2 ] , _dmatrix [ 3 ] , _dmatrix [ 4 ] , _dmatrix [ 5 ] ) ;
		}
		PdfCosArray _boundingbox = dataEnabled [ PdfNames.FontBBox ] as PdfCosArray ;
		if ( _boundingbox != null )
		{
			if ( _boundingbox . Length == 4 ) _fontfile . ToggleDisk = MenuToken . FreeRegistry ( _boundingbox ) ;
		}
		_fontfile . ToggleDisk = _fontfile . ExtractMenu . TransformRectangle ( _fontfile . ToggleDisk [ 0 ] , _fontfile . ToggleDisk [ 1 ] , _fontfile . ToggleDisk [ 2 ] , _fontfile . ToggleDisk [ 3 ] ) ;

		CopyNetwork ( _result , dataEnabled ) ;
		// Widths are in glyph space, so they are scaled by M11×1000. For example, with M11 = 0.01
		// a width of 50 becomes 500.
		RegisterTemplate ( _result , dataEnabled , _fontfile . ExtractMenu . M11 * 1000 ) ;

		PdfCosDictionary _charprocs = dataEnabled [ PdfNames.CharProcs ] as PdfCosDictionary ;
		// CharProcs are handed to the font last, after the code and width tables are in place.
		if ( _charprocs != null ) _fontfile . GenerateCondition ( _charprocs ) ;

		return _result ;
	}
		#endregion
	}
}
