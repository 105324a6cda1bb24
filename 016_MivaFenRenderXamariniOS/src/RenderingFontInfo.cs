/*
 * Bundles a loaded TreeNodeType font program with the flags, coordinate array, glyph bounds and
 * glyph mapping used when rendering it. LoadFont builds an instance from a stream, and any failure
 * to read the program is absorbed there. GetTransformedCoordinates returns a transformed copy of
 * the stored coordinates.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    class RenderingFontInfo
    {
        private TreeNodeType _fontProgram;
        private bool _isSymbolic;
        private bool _isFixedPitch;
        private bool _isVertical;
        private double[] _coordinates;
        private bool _useDefaultEncoding;
        private BoundingBox[] _glyphBounds;
        private int[] _glyphMapping;

        public RenderingFontInfo()
        {
        }

        internal TreeNodeType FontProgram { get { return _fontProgram; } set { _fontProgram = value; } }
        internal bool IsSymbolic { get { return _isSymbolic; } set { _isSymbolic = value; } }
        internal bool IsFixedPitch { get { return _isFixedPitch; } set { _isFixedPitch = value; } }
        internal bool IsVertical { get { return _isVertical; } set { _isVertical = value; } }
        internal double[] Coordinates { get { return _coordinates; } set { _coordinates = value; } }
        internal bool UseDefaultEncoding { get { return _useDefaultEncoding; } set { _useDefaultEncoding = value; } }
        internal BoundingBox[] GlyphBounds { get { return _glyphBounds; } set { _glyphBounds = value; } }
        internal int[] GlyphMapping { get { return _glyphMapping; } set { _glyphMapping = value; } }

        /// <summary>
        /// The clone keeps the stored coordinates unchanged, and only the copy is transformed and
        /// returned. Coordinates must be assigned before this is called.
        /// </summary>
        internal double[] GetTransformedCoordinates(int glyphIndex, PdfMatrix matrix, double[] coordinates)
        {
            coordinates = (double[])_coordinates.Clone();
            matrix.TransformPoints(coordinates);
            return coordinates;
        }

        /// <summary>
        /// The method always returns an instance. If CleanXmlFile throws, the exception is
        /// swallowed and FontProgram is left null, so callers must check it before use.
        /// </summary>
        internal static RenderingFontInfo LoadFont(Stream stream, string fontName, string encodingName, int fontType, bool useDefaultEncoding, bool isEmbedded, bool isStandard)
        {
            RenderingFontInfo info = new RenderingFontInfo();
            try
            {
                info.FontProgram = TreeNodeType.CleanXmlFile(stream, fontName, encodingName, fontType, isEmbedded, isStandard);
            }
            catch
            {
                // font program that cannot be read is ignored
            }
            info.UseDefaultEncoding = useDefaultEncoding;
            return info;
        }
    }
}
