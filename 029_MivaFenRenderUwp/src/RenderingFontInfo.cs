namespace MivaFen.Render.Uwp
{
    class RenderingFontInfo
    {
        FontProgram fontProgram;
        bool isSymbolic;
        bool isFixedPitch;
        bool isVertical;
        double[] coordinates;
        bool useDefaultEncoding;
        MivaFen.Rendering.Core.BoundingBox[] glyphBounds;
        int[] glyphMapping;
        internal FontProgram FontProgram { get => fontProgram; set => fontProgram = value; }
        internal bool IsSymbolic { get => isSymbolic; set => isSymbolic = value; }
        internal bool IsFixedPitch { get => isFixedPitch; set => isFixedPitch = value; }
        internal bool IsVertical { get => isVertical; set => isVertical = value; }
        internal double[] Coordinates { get => coordinates; set => coordinates = value; }
        internal bool UseDefaultEncoding { get => useDefaultEncoding; set => useDefaultEncoding = value; }
        internal MivaFen.Rendering.Core.BoundingBox[] GlyphBounds { get => glyphBounds; set => glyphBounds = value; }
        internal int[] GlyphMapping { get => glyphMapping; set => glyphMapping = value; }

        /// <summary>
        /// The index and incoming points arguments are never read; the result is always a fresh
        /// copy of Coordinates transformed by the matrix.
        /// </summary>
        internal double[] GetTransformedCoordinates(int index, MivaFen.Graphics.PdfMatrix matrix, double[] points)
        {
            // Cloning keeps the stored points unchanged, since TransformPoints writes into the
            // array it is given.
            points = (double[])coordinates.Clone();
            matrix.TransformPoints(points);
            return points;
        }
        internal static RenderingFontInfo LoadFont(System.IO.Stream stream, string fontSubtype, string fontName, int flags, bool useDefaultEncoding, bool symbolic, bool allowBuiltInGlyphs)
        {
            var info = new RenderingFontInfo();
            try
            {
                info.FontProgram = FontProgram.Create(stream, fontSubtype, fontName, flags, symbolic, allowBuiltInGlyphs);
            }
            catch { }
            // Set after the try block, so this flag is kept even when opening fails.
            info.UseDefaultEncoding = useDefaultEncoding;
            return info;
        }
    }
}
