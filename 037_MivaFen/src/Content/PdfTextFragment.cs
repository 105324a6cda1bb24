/*
 * Models one run of extracted text as an ordered collection of glyphs, together with the font,
 * size, paint and marked-content data the glyphs share. Setting the glyphs rebuilds the text.
 * CalculateCorners then derives the fragment's outline from the outer corners of its first and
 * last glyph, so the glyphs must be in place before corners are computed. The bounds properties
 * return axis-aligned boxes over the four corners. The structure element is found lazily by
 * climbing to the owning page and matching the marked content identifier through the document's
 * parent tree; the space width set with the transformed font size is the gap threshold used when
 * lines are assembled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a fragment of PDF text.
    /// </summary>
    public sealed class PdfTextFragment
    {
        /// <summary>
        /// The two corner arrays start with four points each, so CalculateCorners can overwrite
        /// their slots in place. A marked content identifier of -1 keeps StructureElement from
        /// indexing into a parent tree array.
        /// </summary>
        internal PdfTextFragment(PdfContentStreamContainer contentStreamContainer)
        {
            m_fragmentCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            m_typographicFragmentCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            m_right2left = false;
            m_mcid = -1;

            // The container is used only by the lazy structure element lookup, and it is passed on
            // to fragments created by ExtractTextFragment.
            m_contentStreamContainer = contentStreamContainer;
        }

        /// <summary>
        /// Gets PDF text string.
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
            // Setting the text directly leaves the glyphs untouched. Assigning Glyphs afterwards
            // replaces this value with the concatenated glyph text.
            internal set
            {
                m_text = value;
            }
        }

        /// <summary>
        /// Gets PostScript font name.
        /// </summary>
        public string PostScriptFontName
        {
            get
            {
                return m_fontName;
            }
            internal set
            {
                m_fontName = value;
            }
        }

        /// <summary>
        /// Gets friendly font name.
        /// </summary>
        public string FriendlyFontName
        {
            get
            {
                // Returns null when no PostScript name is set. Otherwise, style words are peeled
                // off the end of the name and remembered as flags, the family is cut at its first
                // dash, and the flags are appended in the fixed order Bold, Underline, Italic.
                // Example: "Arial-BoldOblique" matches BoldOblique, becomes "Arial-", is cut to
                // "Arial", and returns "Arial,Bold,Italic".
                string friendlyFontName = null;

                if (m_fontName != null)
                {
                    friendlyFontName = m_fontName;

                    bool boldWaitForCorrection = false;
                    bool italicWaitForCorrection = false;
                    bool underlineWaitForCorrection = false;

                    // Dashed style pairs are joined first so that the suffix checks below can
                    // match each pair as one word.
                    if (friendlyFontName.IndexOf("Bold-Italic") != -1)
                    {
                        friendlyFontName = friendlyFontName.Replace("Bold-Italic", "BoldItalic");
                    }

                    if (friendlyFontName.IndexOf("Oblique-Bold") != -1)
                    {
                        friendlyFontName = friendlyFontName.Replace("Oblique-Bold", "ObliqueBold");
                    }

                    if (friendlyFontName.EndsWith("BoldItalic"))
                    {
                        boldWaitForCorrection = true;
                        italicWaitForCorrection = true;
                        friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 11, 11);
                    }

                    // The whole matched suffix is removed here.
                    if (friendlyFontName.EndsWith("BoldOblique") || friendlyFontName.EndsWith("ObliqueBold"))
                    {
                        boldWaitForCorrection = true;
                        italicWaitForCorrection = true;
                        friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 11, 11);
                    }

                    // Each of the next two checks strips its own matched suffix.
                    if (friendlyFontName.EndsWith("Underline"))
                    {
                        underlineWaitForCorrection = true;
                        friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 9, 9);
                    }

                    // Example: "Courier-Oblique" loses "Oblique" here, is cut at the dash to
                    // "Courier", and returns "Courier,Italic".
                    if (friendlyFontName.EndsWith("Oblique"))
                    {
                        italicWaitForCorrection = true;
                        friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 7, 7);
                    }

                    // The MS and PS endings are each removed at most once, after the style words,
                    // so "ArialMS" gives "Arial".
                    if (friendlyFontName.EndsWith("MS"))
                    {
                        friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 2, 2);
                    }

                    if (friendlyFontName.EndsWith("PS"))
                    {
                        friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 2, 2);
                    }

                    // Removes everything from the first dash to the end of the name.
                    int dashIndex = friendlyFontName.IndexOf("-");
                    if (dashIndex != -1)
                    {
                        friendlyFontName = friendlyFontName.Remove(dashIndex);
                    }

                    // The flags are appended after the dash cut, so the commas they add are never
                    // affected by it.
                    if (boldWaitForCorrection)
                    {
                        friendlyFontName += ",Bold";
                    }

                    if (underlineWaitForCorrection)
                    {
                        friendlyFontName += ",Underline";
                    }

                    if (italicWaitForCorrection)
                    {
                        friendlyFontName += ",Italic";
                    }
                }

                return friendlyFontName;
            }
        }

        /// <summary>
        /// Gets the size of the font.
        /// </summary>
        public double FontSize
        {
            get
            {
                return m_fontSize;
            }
            internal set
            {
                // Assigning the font size also resets the transformed size to the same value, so
                // SetTransformedFontSize must run after this setter or its value is lost. The
                // space width is not changed here.
                m_fontSize = value;
                m_transformedFontSize = m_fontSize;
            }
        }

        /// <summary>
        /// Gets the transformed size of the font.
        /// </summary>
        public double TransformedFontSize
        {
            get
            {
                return m_transformedFontSize;
            }
        }

        /// <summary>
        /// Stores the size after transformation and derives the space width from it, taking the
        /// glyph width in thousandths of a unit. For example, 12 × 250 / 1000 gives a space width
        /// of 3. That width is what GetSpaceWidth returns and what PdfTextLine compares gaps
        /// against.
        /// </summary>
        internal void SetTransformedFontSize(double transformedFontSize, double spaceGlyphWidth)
        {
            m_transformedFontSize = transformedFontSize;
            m_spaceSize = transformedFontSize * spaceGlyphWidth / 1000.0;
        }

        /// <summary>
        /// Gets fragment corners.
        /// </summary>
        public PdfPoint[] FragmentCorners
        {
            get
            {
                return m_fragmentCorners;
            }
            internal set
            {
                m_fragmentCorners = value;
            }
        }

        /// <summary>
        /// Gets typographic fragment corners.
        /// </summary>
        public PdfPoint[] TypographicFragmentCorners
        {
            get
            {
                return m_typographicFragmentCorners;
            }
            internal set
            {
                m_typographicFragmentCorners = value;
            }
        }

        /// <summary>
        /// Gets the fragment corners visual bounds.
        /// </summary>
        public PdfVisualRectangle VisualBounds
        {
            get
            {
                PdfVisualRectangle visualBounds = null;

                // The constructor always creates this array, so it can only be null if it was
                // assigned null through the internal setter.
                if (m_fragmentCorners != null)
                {
                    PdfPoint topLeft = m_fragmentCorners[0];
                    PdfPoint bottomRight = m_fragmentCorners[3];
                    PdfPoint topRight = m_fragmentCorners[1];
                    PdfPoint bottomLeft = m_fragmentCorners[2];

                    // The box is the minimum and maximum over all four corners, so it does not
                    // depend on which slot each local variable name claims, and it still encloses
                    // rotated or skewed text. For corners (0,0), (10,2), (10,14) and (0,12) it
                    // gives x 0, y 0, width 10, height 14.
                    double minX = Math.Min(Math.Min(topLeft.X, topRight.X), Math.Min(bottomLeft.X, bottomRight.X));
                    double minY = Math.Min(Math.Min(topLeft.Y, topRight.Y), Math.Min(bottomLeft.Y, bottomRight.Y));
                    double maxX = Math.Max(Math.Max(topLeft.X, topRight.X), Math.Max(bottomLeft.X, bottomRight.X));
                    double maxY = Math.Max(Math.Max(topLeft.Y, topRight.Y), Math.Max(bottomLeft.Y, bottomRight.Y));

                    visualBounds = new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
                }

                return visualBounds;
            }
        }

        /// <summary>
        /// Gets the typographic fragment corners visual bounds.
        /// </summary>
        public PdfVisualRectangle TypographicVisualBounds
        {
            get
            {
                PdfVisualRectangle typographicVisualBounds = null;

                // Uses the same box computation as VisualBounds, applied to the typographic
                // corners.
                if (m_typographicFragmentCorners != null)
                {
                    PdfPoint topLeft = m_typographicFragmentCorners[0];
                    PdfPoint bottomRight = m_typographicFragmentCorners[3];
                    PdfPoint topRight = m_typographicFragmentCorners[1];
                    PdfPoint bottomLeft = m_typographicFragmentCorners[2];

                    double minX = Math.Min(Math.Min(topLeft.X, topRight.X), Math.Min(bottomLeft.X, bottomRight.X));
                    double minY = Math.Min(Math.Min(topLeft.Y, topRight.Y), Math.Min(bottomLeft.Y, bottomRight.Y));
                    double maxX = Math.Max(Math.Max(topLeft.X, topRight.X), Math.Max(bottomLeft.X, bottomRight.X));
                    double maxY = Math.Max(Math.Max(topLeft.Y, topRight.Y), Math.Max(bottomLeft.Y, bottomRight.Y));

                    typographicVisualBounds = new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
                }

                return typographicVisualBounds;
            }
        }

        /// <summary>
        /// Gets a collection of text glyphs.
        /// </summary>
        public PdfTextGlyphCollection Glyphs
        {
            get
            {
                return m_glyphs;
            }
            internal set
            {
                // The fragment text is rebuilt from the glyphs in collection order and replaces
                // any text set earlier. Glyphs whose text is null add nothing.
                m_glyphs = value;

                StringBuilder fragmentText = new StringBuilder();

                for (int i = 0; i < m_glyphs.Count; i++)
                {
                    fragmentText.Append(m_glyphs[i].Text);
                }

                m_text = fragmentText.ToString();
            }
        }

        /// <summary>
        /// Gets the pen used to paint the text.
        /// </summary>
        public PdfPen Pen
        {
            get
            {
                return m_pen;
            }
            internal set
            {
                m_pen = value;
            }
        }

        /// <summary>
        /// Gets the brush used to paint the text.
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return m_brush;
            }
            internal set
            {
                m_brush = value;
            }
        }

        /// <summary>
        /// Gets PDF font metrics.
        /// </summary>
        public PdfFontMetrics FontMetrics
        {
            get
            {
                return m_fontMetrics;
            }
            internal set
            {
                m_fontMetrics = value;
            }
        }

        /// <summary>
        /// Gets an associated marked content identifier.
        /// </summary>
        public int MarkedContentIdentifier
        {
            get
            {
                return m_mcid;
            }
            internal set
            {
                m_mcid = value;
            }
        }

        /// <summary>
        /// Gets a structure element with which the fragment is associated, if any.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                // The result is cached only once a structure element is found. A miss leaves the
                // field null, so the whole lookup runs again on the next read.
                if (m_structElem == null)
                {
                    if (m_contentStreamContainer != null)
                    {
                        PdfContentStreamContainer container = m_contentStreamContainer;

                        // Climbs to the outermost container, which is expected to be the page
                        // whose document owns the structure tree.
                        while (container.Container != null)
                        {
                            container = container.Container;
                        }

                        PdfPage page = container as PdfPage;

                        PdfStructureTree structureTree = page.Document.StructureTree;

                        if (structureTree != null)
                        {
                            // A parent tree key of -1 skips the lookup entirely.
                            int parentTreeKeyReference = m_contentStreamContainer.ParentTreeKey;

                            if (structureTree.Reader != null)
                            {
                                if (parentTreeKeyReference != -1)
                                {
                                    PdfCosObject parentContentStreamsCosObject = structureTree.Reader.GetObject(parentTreeKeyReference);

                                    PdfCosDictionary parentContentStreamsCosDictionary = parentContentStreamsCosObject as PdfCosDictionary;
                                    // The parent tree entry is either an array, indexed by the
                                    // marked content identifier, or a single dictionary that is
                                    // used directly.
                                    PdfCosArray parentContentStreamsCosArray = parentContentStreamsCosObject as PdfCosArray;

                                    if (parentContentStreamsCosArray != null)
                                    {
                                        // An identifier outside 0 to Length − 1 leaves the
                                        // dictionary null, because the dictionary cast of the same
                                        // array object already failed. For example, an array of 3
                                        // entries with identifier 3 finds nothing.
                                        if (m_mcid >= 0)
                                        {
                                            if (m_mcid < parentContentStreamsCosArray.Length)
                                            {
                                                parentContentStreamsCosDictionary = parentContentStreamsCosArray[m_mcid] as PdfCosDictionary;
                                            }
                                        }
                                    }

                                    if (parentContentStreamsCosDictionary != null)
                                    {
                                        // The table is keyed by the structure element's
                                        // dictionary. On a miss, TryGetValue writes null back into
                                        // the cache field.
                                        page.Document.StructureElementTable.TryGetValue(parentContentStreamsCosDictionary, out m_structElem);
                                    }
                                }
                            }
                        }
                    }
                }

                return m_structElem;
            }
        }

        /// <summary>
        /// GetEmbeddedFontData reads this dictionary, so it must be set before that method is
        /// called.
        /// </summary>
        internal PdfCosDictionary FontDictionary
        {
            get
            {
                return m_fontDictionary;
            }
            set
            {
                m_fontDictionary = value;
            }
        }

        /// <summary>
        /// Must be set before CalculateCorners runs, since it decides which glyph supplies which
        /// corner.
        /// </summary>
        internal bool Right2Left
        {
            get
            {
                return m_right2left;
            }
            set
            {
                m_right2left = value;
            }
        }

        /// <summary>
        /// Obtains space width.
        /// </summary>
        /// <returns>Returns space width.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double GetSpaceWidth()
        {
            // Returns 0 until SetTransformedFontSize has been called.
            return m_spaceSize;
        }

        /// <summary>
        /// Returns PDF text string.
        /// </summary>
        /// <returns>Returns PDF text.</returns>
        public override string ToString()
        {
            return m_text;
        }

        /// <summary>
        /// Gets an array of bytes representing the TrueType, OpenType, Type 1 or CFF embedded font file.
        /// </summary>
        /// <returns>Returns embedded font file as an array of bytes.</returns>
        public byte[] GetEmbeddedFontData()
        {
            byte[] embeddedFontData = null;

            // A composite font keeps its descriptor on its first descendant font, so the lookup
            // moves there when DescendantFonts has any entries. Otherwise the font dictionary
            // itself is searched.
            PdfCosDictionary fontCosDict = m_fontDictionary;

            PdfCosArray descendantFonts = fontCosDict[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts != null)
            {
                if (descendantFonts.Length > 0)
                {
                    fontCosDict = descendantFonts[0] as PdfCosDictionary;
                }
            }

            if (fontCosDict != null)
            {
                PdfCosDictionary fontDescriptor = fontCosDict[PdfNames.FontDescriptor] as PdfCosDictionary;

                if (fontDescriptor != null)
                {
                    // The keys are tried in the order FontFile, FontFile2, FontFile3, and the
                    // first stream found is used. If none is present, the method returns null.
                    PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;

                    if (fontFile == null)
                    {
                        fontFile = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

                        if (fontFile == null)
                        {
                            fontFile = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                        }
                    }

                    if (fontFile != null)
                    {
                        PdfStream fontDataStream = fontFile.DecodedStream;

                        // The whole decoded stream is read into an array of its length. Position
                        // is then reset to 0 so that later readers of the same decoded stream
                        // start from the beginning.
                        embeddedFontData = new byte[fontDataStream.Length];
                        int bytesRead = fontDataStream.Read(embeddedFontData, 0, embeddedFontData.Length);
                        fontDataStream.Position = 0;
                    }
                }
            }

            return embeddedFontData;
        }

        /// <summary>
        /// Creates PDF text fragment from the current instance of PDF text fragment.
        /// </summary>
        /// <param name="start">The index where text fragment should start.</param>
        /// <param name="length">The text fragment length.</param>
        /// <returns>Returns new text fragment.</returns>
        public PdfTextFragment ExtractTextFragment(int start, int length)
        {
            // Out-of-range arguments are clamped rather than rejected: a negative start becomes 0,
            // and a length running past the end is cut short. Example: with 5 glyphs, start 3 and
            // length 10 give length 2, so glyphs 3 and 4 are taken.
            if (start < 0)
            {
                start = 0;
            }

            if (start + length > m_glyphs.Count)
            {
                length = m_glyphs.Count - start;
            }

            // When the clamped range covers every glyph, this same instance is returned instead of
            // a copy, so callers must not assume they get a new object.
            if (start == 0)
            {
                if (length == m_glyphs.Count)
                {
                    return this;
                }
            }

            // The new fragment receives only the container, font name, font size, pen and brush.
            // Through the FontSize setter its transformed size equals the font size, and its other
            // fields keep the constructor defaults, including left-to-right direction.
            PdfTextFragment extractedTextFragment = new PdfTextFragment(m_contentStreamContainer);

            extractedTextFragment.PostScriptFontName = m_fontName;
            extractedTextFragment.FontSize = m_fontSize;

            extractedTextFragment.Pen = m_pen;
            extractedTextFragment.Brush = m_brush;

            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            for (int index = start; index < start + length; index++)
            {
                glyphs.Add(m_glyphs[index]);
            }

            // Glyphs must be assigned before CalculateCorners, which reads them. The assignment
            // also builds the new fragment's text.
            extractedTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
            extractedTextFragment.CalculateCorners();

            return extractedTextFragment;
        }

        internal void CalculateCorners()
        {
            // Corners are written into the existing arrays slot by slot. In left-to-right order,
            // slots 0 and 3 come from the first glyph and slots 1 and 2 from the last. In
            // right-to-left order, slots 0 and 1 come from the last glyph and slots 2 and 3 from
            // the first.
            if (m_glyphs.Count > 0)
            {
                if (m_right2left)
                {
                    m_fragmentCorners[0] = m_glyphs[m_glyphs.Count - 1].GlyphCorners[0];
                    m_fragmentCorners[1] = m_glyphs[m_glyphs.Count - 1].GlyphCorners[1];
                    m_fragmentCorners[2] = m_glyphs[0].GlyphCorners[2];
                    m_fragmentCorners[3] = m_glyphs[0].GlyphCorners[3];

                    m_typographicFragmentCorners[0] = m_glyphs[m_glyphs.Count - 1].TypographicGlyphCorners[0];
                    m_typographicFragmentCorners[1] = m_glyphs[m_glyphs.Count - 1].TypographicGlyphCorners[1];
                    m_typographicFragmentCorners[2] = m_glyphs[0].TypographicGlyphCorners[2];
                    m_typographicFragmentCorners[3] = m_glyphs[0].TypographicGlyphCorners[3];
                }
                else
                {
                    m_fragmentCorners[0] = m_glyphs[0].GlyphCorners[0];
                    m_fragmentCorners[1] = m_glyphs[m_glyphs.Count - 1].GlyphCorners[1];
                    m_fragmentCorners[2] = m_glyphs[m_glyphs.Count - 1].GlyphCorners[2];
                    m_fragmentCorners[3] = m_glyphs[0].GlyphCorners[3];

                    m_typographicFragmentCorners[0] = m_glyphs[0].TypographicGlyphCorners[0];
                    m_typographicFragmentCorners[1] = m_glyphs[m_glyphs.Count - 1].TypographicGlyphCorners[1];
                    m_typographicFragmentCorners[2] = m_glyphs[m_glyphs.Count - 1].TypographicGlyphCorners[2];
                    m_typographicFragmentCorners[3] = m_glyphs[0].TypographicGlyphCorners[3];
                }
            }
            else
            {
                // With no glyphs, all eight corners are reset to the origin, so VisualBounds then
                // yields a zero-size box at (0,0).
                m_fragmentCorners[0] = new PdfPoint(0, 0);
                m_fragmentCorners[1] = new PdfPoint(0, 0);
                m_fragmentCorners[2] = new PdfPoint(0, 0);
                m_fragmentCorners[3] = new PdfPoint(0, 0);

                m_typographicFragmentCorners[0] = new PdfPoint(0, 0);
                m_typographicFragmentCorners[1] = new PdfPoint(0, 0);
                m_typographicFragmentCorners[2] = new PdfPoint(0, 0);
                m_typographicFragmentCorners[3] = new PdfPoint(0, 0);
            }
        }

        /// <summary>
        /// True when the text starts with an ordinary space or a no-break space (character 160).
        /// Empty text gives false.
        /// </summary>
        internal bool HasLeftWordSeparator
        {
            get
            {
                bool hasLeftWordSeparator = false;

                if (m_text.Length > 0)
                {
                    hasLeftWordSeparator = m_text[0] == ' ' || m_text[0] == (char)160;
                }

                return hasLeftWordSeparator;
            }
        }

        /// <summary>
        /// The same test as HasLeftWordSeparator, applied to the last character of the text.
        /// </summary>
        internal bool HasRightWordSeparator
        {
            get
            {
                bool hasRightWordSeparator = false;

                if (m_text.Length > 0)
                {
                    hasRightWordSeparator = m_text[m_text.Length - 1] == ' ' || m_text[m_text.Length - 1] == (char)160;
                }

                return hasRightWordSeparator;
            }
        }

        /// <summary>
        /// Text contained in the text fragment.
        /// </summary>
        private string m_text;

        /// <summary>
        /// PostScript font name.
        /// </summary>
        private string m_fontName;

        /// <summary>
        /// Original font size.
        /// </summary>
        private double m_fontSize;

        /// <summary>
        /// Transformed font size i.e. taking into account current transformation matrix.
        /// </summary>
        private double m_transformedFontSize;

        /// <summary>
        /// Calculated space size threshold.
        /// </summary>
        private double m_spaceSize;

        /// <summary>
        /// Corners of the text fragment.
        /// </summary>
        private PdfPoint[] m_fragmentCorners;

        /// <summary>
        /// Typographic corners of the text fragment.
        /// </summary>
        private PdfPoint[] m_typographicFragmentCorners;

        /// <summary>
        /// Collection of the fragment chars.
        /// </summary>
        private PdfTextGlyphCollection m_glyphs;

        /// <summary>
        /// Text fragment pen.
        /// </summary>
        private PdfPen m_pen;

        /// <summary>
        /// Text fragment brush.
        /// </summary>
        private PdfBrush m_brush;

        /// <summary>
        /// PDF font metrics.
        /// </summary>
        private PdfFontMetrics m_fontMetrics;

        /// <summary>
        /// Marked content identifier.
        /// </summary>
        private int m_mcid;

        /// <summary>
        /// Structure element.
        /// </summary>
        private PdfStructureElement m_structElem;

        /// <summary>
        /// Holds reference to PDF font dictionary.
        /// </summary>
        private PdfCosDictionary m_fontDictionary;

        /// <summary>
        /// The text is from a right to left character sequence.
        /// </summary>
        private bool m_right2left;

        /// <summary>
        /// Container.
        /// </summary>
        private PdfContentStreamContainer m_contentStreamContainer;
    }
}
