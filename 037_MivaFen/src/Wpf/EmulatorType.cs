namespace MivaFen.Wpf
{
	/// <summary>
    /// Font AFM file.
    /// </summary>
    internal class EmulatorType
    {
		// FontName  
		private string _fontName;

		// FullName  
		private string _fullName;

		// FamilyName  
		private string _familyName;

		// Weight  
		private string _weight;

		// ItalicAngle in degress CCW from vertical  
		private double _italicAngle;

		// IsFixedPitch  
		private bool _isFixedPitch;

		// CharacterSet  
		private string _characterSet;

		// FontBBox  
		private double[] _fontBBox;

		// UnderlinePosition  
		private double _underlinePosition;

		// UnderlineThickness  
		private double _underlineThickness;

		// EncodingScheme  
		private string _encodingScheme = FunctionContext.SearchEditor(73394);

		// CapHeight unreliable value  
		private double _capHeight;

		// XHeight unreliable value  
		private double _xHeight;

		// Ascender Max value  
		private double _ascender;

		// Descender  
		private double _descender;

		// StdHW  
		private double _stdHW;

		// StdVW  
		private double _stdVW;

		/// <summary>  
		/// Constructor  
		/// </summary>  
		internal EmulatorType()
		{
			_fontName = "";
			_fullName = "";
			_familyName = "";
			_weight = "";
			_italicAngle = 0;
			_isFixedPitch = false;
			_characterSet = "";
			// These defaults stand in for any metric that the AFM file leaves out.
			_fontBBox = new double[] { -50, -200, 1000, 900 };
			_underlinePosition = -100;
			_underlineThickness = 50;
			_encodingScheme = FunctionContext.SearchEditor(73394);
			_capHeight = 700;
			_xHeight = 480;
			_ascender = 800;
			_descender = -200;
			_stdHW = 0;
			_stdVW = 80;
			// The widths are keyed by character code; ActivitySet fills this dictionary while it
			// reads the char metrics.
			_widths = new System.Collections.Generic.Dictionary<int, double>();
		}

		/// <summary>  
		/// FontName  
		/// </summary>  
		internal string FindPage
		{
			get { return _fontName; }
			set { _fontName = value; }
		}

		/// <summary>  
		/// FullName  
		/// </summary>  
		internal string UncheckEditor
		{
			get { return _fullName; }
			set { _fullName = value; }
		}

		/// <summary>  
		/// FamilyName  
		/// </summary>  
		internal string ReduceNode
		{
			get { return _familyName; }
			set { _familyName = value; }
		}
		/// <summary>  
		/// Weight  
		/// </summary>  
		internal string ReduceMenuItem
		{
			get { return _weight; }
			set { _weight = value; }
		}

		/// <summary>  
		/// ItalicAngle in degress CCW from vertical  
		/// </summary>  
		internal double PrintDrive
		{
			get { return _italicAngle; }
			set { _italicAngle = value; }
		}

		/// <summary>  
		/// IsFixedPitch  
		/// </summary>  
		internal bool ViewXmlFile
		{
			get { return _isFixedPitch; }
			set { _isFixedPitch = value; }
		}

		/// <summary>  
		/// CharacterSet  
		/// </summary>  
		internal string ViewAspect
		{
			get { return _characterSet; }
			set { _characterSet = value; }
		}

		/// <summary>  
		/// FontBBox  
		/// </summary>  
		internal double[] FindSymbol
		{
			get { return _fontBBox; }
			set { _fontBBox = value; }
		}

		/// <summary>  
		/// UnderlinePosition  
		/// </summary>  
		internal double DetachOutline
		{
			get { return _underlinePosition; }
			set { _underlinePosition = value; }
		}

		/// <summary>  
		/// UnderlineThickness  
		/// </summary>  
		internal double DisablePackage
		{
			get { return _underlineThickness; }
			set { _underlineThickness = value; }
		}

		/// <summary>  
		/// EncodingScheme  
		/// </summary>  
		internal string ResolveSelection
		{
			get { return _encodingScheme; }
			set { _encodingScheme = value; }
		}

		/// <summary>  
		/// CapHeight unreliable value  
		/// </summary>  
		internal double UncheckMethod
		{
			get { return _capHeight; }
			set { _capHeight = value; }
		}

		/// <summary>  
		/// XHeight unreliable value  
		/// </summary>  
		internal double ToggleToolbar
		{
			get { return _xHeight; }
			set { _xHeight = value; }
		}

		/// <summary>  
		/// Ascender Max value  
		/// </summary>  
		internal double RebuildTeltanex
		{
			get { return _ascender; }
			set { _ascender = value; }
		}

		/// <summary>  
		/// Descender  
		/// </summary>  
		internal double HideAddin
		{
			get { return _descender; }
			set { _descender = value; }
		}

		/// <summary>  
		/// StdHW  
		/// </summary>  
		internal double CheckPath
		{
			get { return _stdHW; }
			set { _stdHW = value; }
		}

		/// <summary>  
		/// StdVW  
		/// </summary>  
		internal double AttachBitmap
		{
			get { return _stdVW; }
			set { _stdVW = value; }
		}

		private System.Collections.Generic.Dictionary<int, double> _widths;
		/// <summary>  
		/// Glyph widths  
		/// </summary>  
		internal System.Collections.Generic.Dictionary<int, double> ChangeVector
		{
			get { return _widths; }
		}

		/// <summary>  
		/// Flags  
		/// </summary>  
		internal int CopyForm
		{
			get
			{
				// The flags are built as PDF font descriptor flag bits: 1 means fixed pitch, 32
				// nonsymbolic, 4 symbolic, 64 italic, 131072 small caps, and 262144 force bold.
				int flags = 0;
				if (ViewXmlFile)
				{
					flags |= 1;
				}
				// Only the two named encoding schemes count as nonsymbolic; every other scheme
				// sets the symbolic bit instead, so exactly one of 32 or 4 is always set.
				if (ResolveSelection == FunctionContext.SearchEditor(73309) || ResolveSelection == FunctionContext.SearchEditor(73352))
				{
					flags |= 32;
				}
				else
				{
					flags |= 4;
				}
				// A negative italic angle marks the font as italic; a positive angle does not.
				if (PrintDrive < 0)
				{
					flags |= 64;
				}
				// The small-caps bit depends only on the font name text, not on the glyph data.
				if (FindPage.IndexOf(FunctionContext.SearchEditor(73385)) >= 0 || FindPage.EndsWith(FunctionContext.SearchEditor(35256)))
				{
					flags |= 131072;
				}
				if (ReduceMenuItem == FunctionContext.SearchEditor(73247))
				{
					flags |= 262144;
				}
				return flags;
			}
		}

		private double _spaceWidth;
		/// <summary>
		/// Gets or sets the advance width of the space character.
		/// </summary>
		/// <value>The space advance width.</value>
		internal double SelectSolution
		{
			get
			{
				return _spaceWidth;
			}
			set
			{
				_spaceWidth = value;
			}
		}

		private double _maxWidth;

		/// <summary>
		/// Gets or sets the maximum advance width of all glyphs in the font document.
		/// </summary>
		/// <value>The maximum advance width.</value>
		internal double ToggleActivator
		{
			get
			{
				return _maxWidth;
			}
			set
			{
				_maxWidth = value;
			}
		}

		private int _firstChar;

		/// <summary>
		/// Gets or sets the lowest character code of all glyphs in the font document.
		/// </summary>
		/// <value>The lowest character code.</value>
		internal int NavigateReference
		{
			get
			{
				return _firstChar;
			}
			set
			{
				_firstChar = value;
			}
		}

		private int _lastChar;
		/// <summary>
		/// Gets or sets the highest character code of all glyphs in the font document.
		/// </summary>
		/// <value>The highest character code.</value>
		internal int RebuildOptions
		{
			get
			{
				return _lastChar;
			}
			set
			{
				_lastChar = value;
			}
		}
    }
}
