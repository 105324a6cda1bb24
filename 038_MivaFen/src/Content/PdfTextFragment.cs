using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using System.Collections.Generic;

namespace MivaFen.Content
{
#if !WPF && !SILVERLIGHT
    /// <summary>
    /// Represents a sequence of glyphs in PDF page.
    /// </summary>
#else
	/// <summary>
	/// Represents a sequence of glyphs in PDF page.
	/// </summary>
#endif
    public sealed class PdfTextFragment
    {
        #region Members

        private PdfContentStreamContainer _contentStreamContainer;

        private string _text;

        private string _fontName;

        private double _fontSize;

        private double _transformedFontSize;

        private PdfPoint[] _corners;

        private PdfPoint[] _typographicCorners;

        private PdfTextGlyphCollection _glyphs;

        private PdfPen _pen;

        private PdfBrush _brush;

        private PdfFontMetrics _fontMetrics;

        private int _markedContentIdentifier;

        private PdfStructureElement _structrureElement;

        private PdfCosDictionary _fontCosObject;

        private bool _renderRtl;

        private double _spaceWidth;

        #endregion Members

        /// <summary>
        /// Creates PdfTextFragment class instance.
        /// </summary>
        internal PdfTextFragment(PdfContentStreamContainer contentStreamContainer)
        {
            _corners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            _typographicCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            _renderRtl = false;
            _markedContentIdentifier = -1;
            _contentStreamContainer = contentStreamContainer;
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Represents a text in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Represents a text in the fragment.
		/// </summary>
#endif
        public string Text
        {
            get
            {
                return _text;
            }
            internal set
            {
                _text = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies font name in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies font name in the fragment.
		/// </summary>
#endif
        public string PostScriptFontName
        {
            get
            {
                return _fontName;
            }
            internal set
            {
                _fontName = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies font name in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies font name in the fragment.
		/// </summary>
#endif
        public string FriendlyFontName
        {
            get
            {
                string name = null;

                if (_fontName != null)
                {
                    name = _fontName;

                    bool isBold = false;
                    bool isBoldItalic = false;
                    bool isLight = false;

                    if (name.IndexOf("-") != -1)
                    {
                        name = name.Replace("-", ",");
                    }

                    if (name.IndexOf("_") != -1)
                    {
                        name = name.Replace("_", ",");
                    }

                    if (name.EndsWith(",BoldItalic"))
                    {
                        isBold = true;
                        isBoldItalic = true;
                        name = name.Remove(name.Length - 11, 11);
                    }

                    if (name.EndsWith(",Bold"))
                    {
                        isBold = true;
                        name = name.Remove(name.Length - 5, 5);
                    }

                    if (name.EndsWith(",Italic"))
                    {
                        isLight = true;
                        name = name.Remove(name.Length - 9, 9);
                    }

                    if (name.EndsWith(",It"))
                    {
                        isBoldItalic = true;
                        name = name.Remove(name.Length - 7, 7);
                    }

                    if (name.EndsWith(",I"))
                    {
                        name = name.Remove(name.Length - 2, 2);                        
                    }

                    if (name.EndsWith(",B"))
                    {
                        name = name.Remove(name.Length - 2, 2);
                    }

                    int pos = name.IndexOf(",Regular");
                    if (pos != -1)
                    {
                        name = name.Remove(pos, 3);
                    }

                    if (isBold)
                    {
                        name += ", Bold";
                    }

                    if (isLight)
                    {
                        name += ", Italic";
                    }
                    
                    if (isBoldItalic)
                    {
                        name += ", Bold, Italic";
                    }
                }

                return name;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies font size in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies font size in the fragment.
		/// </summary>
#endif
        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            internal set
            {
                _fontSize = value;
                _transformedFontSize = _fontSize;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies font size in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies font size in the fragment.
		/// </summary>
#endif
        public double TransformedFontSize
        {
            get
            {
                return _transformedFontSize;
            }
        }

        internal void SetFontSize(double fontSize, double horizontalScaling)
        {
            _transformedFontSize = fontSize;
            _spaceWidth = (fontSize * horizontalScaling) / 1000.0;
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Fragment glyphs corners coordinates.
        /// </summary>
#else
		/// <summary>
		/// Fragment glyphs corners coordinates.
		/// </summary>
#endif
        public PdfPoint[] FragmentCorners
        {
            get
            {
                return _corners;
            }
            internal set
            {
                _corners = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Fragment glyphs corners coordinates.
        /// </summary>
#else
		/// <summary>
		/// Fragment glyphs corners coordinates.
		/// </summary>
#endif
        public PdfPoint[] TypographicFragmentCorners
        {
            get
            {
                return _typographicCorners;
            }
            internal set
            {
                _typographicCorners = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// A bounding rectangle that fully enclosing the fragment.
        /// </summary>
#else
		/// <summary>
		/// A bounding rectangle that fully enclosing the fragment.
		/// </summary>
#endif
        public PdfVisualRectangle VisualBounds
        {
            get
            {
                PdfVisualRectangle _bounds = null;

                if (_corners != null)
                {
                    PdfPoint c0 = _corners[0];
                    PdfPoint c1 = _corners[3];
                    PdfPoint c2 = _corners[1];
                    PdfPoint c3 = _corners[2];

                    double xMin = Math.Min(Math.Min(c0.X, c2.X), Math.Min(c3.X, c1.X));
                    double yMin = Math.Min(Math.Min(c0.Y, c2.Y), Math.Min(c3.Y, c1.Y));

                    double xMax = Math.Max(Math.Max(c0.X, c2.X), Math.Max(c3.X, c1.X));
                    double yMax = Math.Max(Math.Max(c0.Y, c2.Y), Math.Max(c3.Y, c1.Y));

                    _bounds = new PdfVisualRectangle(xMin, yMin, xMax - xMin, yMax - yMin);
                }

                return _bounds;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// A bounding rectangle that fully enclosing the fragment.
        /// </summary>
#else
		/// <summary>
		/// A bounding rectangle that fully enclosing the fragment.
		/// </summary>
#endif
        public PdfVisualRectangle TypographicVisualBounds
        {
            get
            {
                PdfVisualRectangle _bounds = null;

                if (_typographicCorners != null)
                {
                    PdfPoint c0 = _typographicCorners[0];
                    PdfPoint c1 = _typographicCorners[3];
                    PdfPoint c2 = _typographicCorners[1];
                    PdfPoint c3 = _typographicCorners[2];

                    double xMin = Math.Min(Math.Min(c0.X, c2.X), Math.Min(c3.X, c1.X));
                    double yMin = Math.Min(Math.Min(c0.Y, c2.Y), Math.Min(c3.Y, c1.Y));

                    double xMax = Math.Max(Math.Max(c0.X, c2.X), Math.Max(c3.X, c1.X));
                    double yMax = Math.Max(Math.Max(c0.Y, c2.Y), Math.Max(c3.Y, c1.Y));

                    _bounds = new PdfVisualRectangle(xMin, yMin, xMax - xMin, yMax - yMin);
                }

                return _bounds;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// A collection of glyphs that form the fragment.
        /// </summary>
#else
		/// <summary>
		/// A collection of glyphs that form the fragment.
		/// </summary>
#endif
        public PdfTextGlyphCollection Glyphs
        {
            get
            {
                return _glyphs;
            }
            internal set
            {
                _glyphs = value;

                StringBuilder sb = new StringBuilder();

                int i = 0;
                while (i < _glyphs.Count)
                {
                    sb.Append(_glyphs[i].Text);
                    i++;
                }

                _text = sb.ToString();
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies a PdfPen in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies a PdfPen in the fragment.
		/// </summary>
#endif
        public PdfPen Pen
        {
            get
            {
                return _pen;
            }
            internal set
            {
                _pen = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies a PdfBrush in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies a PdfBrush in the fragment.
		/// </summary>
#endif
        public PdfBrush Brush
        {
            get
            {
                return _brush;
            }
            internal set
            {
                _brush = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies font metrics in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies font metrics in the fragment.
		/// </summary>
#endif
        public PdfFontMetrics FontMetrics
        {
            get
            {
                return _fontMetrics;
            }
            internal set
            {
                _fontMetrics = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies a marked content id in the fragment content stream.
        /// </summary>
#else
		/// <summary>
		/// Specifies a marked content id in the fragment content stream.
		/// </summary>
#endif
        public int MarkedContentIdentifier
        {
            get
            {
                return _markedContentIdentifier;
            }
            internal set
            {
                _markedContentIdentifier = value;
            }
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Specifies a PdfStructureElement in the fragment.
        /// </summary>
#else
		/// <summary>
		/// Specifies a PdfStructureElement in the fragment.
		/// </summary>
#endif
        public PdfStructureElement StructureElement
        {
            get
            {
                if ((_structrureElement == null) && (_contentStreamContainer != null))
                {
                    PdfContentStreamContainer cont = _contentStreamContainer;

                    while (cont.Parent != null)
                    {
                        cont = cont.Parent;
                    }

                    PdfPage pg = cont as PdfPage;

                    PdfStructureTree structTree = pg.Document.StructureTree;
                    if (structTree != null)
                    {
                        int pageIndex = _contentStreamContainer.MarkedContentParentId;
                        PdfNumberTree numberTree = structTree.ParentTree;

                        if ((numberTree != null) && (pageIndex != -1))
                        {
                            PdfCosObject parents = numberTree.GetValue(pageIndex);
                            PdfCosDictionary parentsDict = parents as PdfCosDictionary;
                            PdfCosArray parentsArray = parents as PdfCosArray;

                            if ((parentsArray != null) && (_markedContentIdentifier >= 0) && (_markedContentIdentifier < parentsArray.Length))
                            {
                                parentsDict = parentsArray[_markedContentIdentifier] as PdfCosDictionary;
                            }

                            if (parentsDict != null)
                            {
                                pg.Document.ParentMap.TryGetValue(parentsDict, out _structrureElement);
                            }
                        }
                    }
                }

                return _structrureElement;
            }
        }

        internal PdfCosDictionary FontCosObject
        {
            get
            {
                return _fontCosObject;
            }
            set
            {
                _fontCosObject = value;
            }
        }

        internal bool RenderRtl
        {
            get
            {
                return _renderRtl;
            }
            set
            {
                _renderRtl = value;
            }
        }

        /// <summary>
        /// Get fragment space character width.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double GetSpaceWidth()
        {
            return _spaceWidth;
        }

        #region Methods

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Return a string that represents the current Object.
        /// </summary>
        /// <returns></returns>
#else
		/// <summary>
		/// Return a string that represents the current Object.
		/// </summary>
		/// <returns></returns>
#endif
        public override string ToString()
        {
            return _text;
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Gets the embedded font data. The foremost embedded font is used (the one from a type0 font).
        /// The method could return null if there is no embedded font data.
        /// </summary>
        /// <returns></returns>
#else
		/// <summary>
		/// Gets the embedded font data. The foremost embedded font is used (the one from a type0 font).
		/// The method could return null if there is no embedded font data.
		/// </summary>
		/// <returns></returns>
#endif
        public byte[] GetEmbeddedFontData()
        {
            byte[] fontData = null;

            PdfCosDictionary cosFont = _fontCosObject;

            PdfCosArray descendants = (cosFont != null) ? cosFont[PdfNames.DescendantFonts] as PdfCosArray : null;
            if ((descendants != null) && (descendants.Length > 0))
            {
                cosFont = descendants[0] as PdfCosDictionary;
            }

            if (cosFont != null)
            {
                // get font descriptor
                PdfCosDictionary cosDictDsc = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

                if (cosDictDsc != null)
                {
                    PdfCosStream cosStream = cosDictDsc[PdfNames.FontFile] as PdfCosStream;
                    if (cosStream == null)
                    {
                        cosStream = cosDictDsc[PdfNames.FontFile2] as PdfCosStream;

                        if (cosStream == null)
                        {
                            cosStream = cosDictDsc[PdfNames.FontFile3] as PdfCosStream;
                        }
                    }

                    if (cosStream != null)
                    {
                        PdfStream szStream = cosStream.DecodedStream;
                        fontData = new byte[szStream.Length];
                        int bytesRead = szStream.Read(fontData, 0, fontData.Length);
                        szStream.Position = 0;
                    }
                }
            }

            return fontData;
        }

#if !WPF && !SILVERLIGHT
        /// <summary>
        /// Extracts text fragment from current one.
        /// </summary>
        /// <param name="start">Text fragment position inside fragment glyphs.</param>
        /// <param name="length">Number of of text fragment glyphs.</param>
        /// <returns></returns>
#else
		/// <summary>
		/// Extracts text fragment from current one.
		/// </summary>
		/// <param name="start">Text fragment position inside fragment glyphs.</param>
		/// <param name="length">Number of of text fragment glyphs.</param>
		/// <returns></returns>
#endif
        public PdfTextFragment ExtractTextFragment(int start, int length)
        {
            if (start < 0)
            {
                start = 0;
            }

            if (start + length > _glyphs.Count)
            {
                length = _glyphs.Count - start;
            }

            if (start == 0)
            {
                if (length == _glyphs.Count)
                {
                    return this;
                }
            }

            PdfTextFragment resultFragment = new PdfTextFragment(_contentStreamContainer);

            resultFragment.PostScriptFontName = _fontName;
            resultFragment.FontSize = _fontSize;
            resultFragment.Pen = _pen;
            resultFragment.Brush = _brush;

            List<PdfTextGlyph> list = new List<PdfTextGlyph>();

            for (int i = start; i < start + length; i++)
            {
                list.Add(_glyphs[i]);
            }

            resultFragment.Glyphs = new PdfTextGlyphCollection(list);

            resultFragment.BatchBuildTemplate();

            return resultFragment;
        }

        internal void BatchBuildTemplate()
        {
            if (_glyphs.Count > 0)
            {
                if (_renderRtl)
                {
                    _corners[0] = _glyphs[_glyphs.Count - 1].GlyphCorners[0];
                    _corners[1] = _glyphs[_glyphs.Count - 1].GlyphCorners[1];

                    _corners[2] = _glyphs[0].GlyphCorners[2];
                    _corners[3] = _glyphs[0].GlyphCorners[3];

                    _typographicCorners[0] = _glyphs[_glyphs.Count - 1].TypographicGlyphCorners[0];
                    _typographicCorners[1] = _glyphs[_glyphs.Count - 1].TypographicGlyphCorners[1];

                    _typographicCorners[2] = _glyphs[0].TypographicGlyphCorners[2];
                    _typographicCorners[3] = _glyphs[0].TypographicGlyphCorners[3];
                }
                else
                {
                    _corners[0] = _glyphs[0].GlyphCorners[0];
                    _corners[1] = _glyphs[_glyphs.Count - 1].GlyphCorners[1];

                    _corners[2] = _glyphs[_glyphs.Count - 1].GlyphCorners[2];
                    _corners[3] = _glyphs[0].GlyphCorners[3];


                    _typographicCorners[0] = _glyphs[0].TypographicGlyphCorners[0];
                    _typographicCorners[1] = _glyphs[_glyphs.Count - 1].TypographicGlyphCorners[1];

                    _typographicCorners[2] = _glyphs[_glyphs.Count - 1].TypographicGlyphCorners[2];
                    _typographicCorners[3] = _glyphs[0].TypographicGlyphCorners[3];
                }
            }
            else
            {
                _corners[0] = new PdfPoint(0, 0);
                _corners[1] = new PdfPoint(0, 0);
                _corners[2] = new PdfPoint(0, 0);
                _corners[3] = new PdfPoint(0, 0);

                _typographicCorners[0] = new PdfPoint(0, 0);
                _typographicCorners[1] = new PdfPoint(0, 0);
                _typographicCorners[2] = new PdfPoint(0, 0);
                _typographicCorners[3] = new PdfPoint(0, 0);
            }
        }

        #endregion Methods

        internal bool NavigateConnection
        {
            get
            {
                bool b = false;

                if (_text.Length > 0)
                {
                    b = _text[0] == ' ' || _text[0] == (char)160;
                }

                return b;
            }
        }

        internal bool CloseResource
        {
            get
            {
                bool b = false;

                if (_text.Length > 0)
                {
                    b = _text[_text.Length - 1] == ' ' || _text[_text.Length - 1] == (char)160;
                }

                return b;
            }
        }
    }
}
