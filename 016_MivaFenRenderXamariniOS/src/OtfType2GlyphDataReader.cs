/*
 * Holds three settable values: a content offset, a content length and an array of glyph locations.
 * It has no logic of its own, so whatever assigns these values is responsible for keeping them
 * consistent with one another.
 */
using MivaFen.Services;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    class OtfType2GlyphDataReader
    {
        private long _glyphContentOffset;
        private long _glyphContentLength;
        private long[] _glyphLocations;


        public OtfType2GlyphDataReader()
        {
        }

        internal long GlyphContentOffset { get { return _glyphContentOffset; } set { _glyphContentOffset = value; } }
        internal long GlyphContentLength { get { return _glyphContentLength; } set { _glyphContentLength = value; } }
        internal long[] GlyphLocations { get { return _glyphLocations; } set { _glyphLocations = value; } }

    }
}
