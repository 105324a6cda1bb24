using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// State for in-device text rendering.
    /// Contains all information required to draw multiple glyphs into one device.
    /// </summary>
    internal class DeviceList 
    {
        /// <summary>
        /// The cached font for quicker access
        /// </summary>
        private FormDesigner cachedFont;
        
        /// <summary>
        /// True if in a cluster (no separate positioning for this glyph)
        /// </summary>
        private bool clustered;
        /// <summary>
        /// Used together with HasCsKerning and CachedOffsets to track character-spacing kerning
        /// across a glyph run.
        /// </summary>
        private bool firstGlyph;
        private bool hasCsKerning;
        private double[] cachedOffsets;
        /// <summary>
        /// True in Unicode mode
        /// </summary>
        private bool unicode;
        /// <summary>
        /// One bounding box per glyph is expected, matching the order of OpCodes.
        /// </summary>
        private MivaFen.Rendering.Core.BoundingBox[] boundingBox;
        /// <summary>
        /// Opcodes for the glyphs
        /// </summary>
        private int[] opCodes;
        /// <summary>
        /// Fields start at defaults; CreateInstance sets the font and Unicode mode.
        /// </summary>
        public DeviceList()
        {
        }

        /// <summary>
        /// The cached font for quicker access
        /// </summary>
        internal FormDesigner CachedFont
        {
            get
            {
                return cachedFont;
            }
            set
            {
                cachedFont = value;
            }
        }

        /// <summary>
        /// True if in a cluster (no separate positioning for this glyph)
        /// </summary>
        internal bool Clustered
        {
            get
            {
                return clustered;
            }
            set
            {
                clustered = value;
            }
        }
        #region csKerning

        internal bool FirstGlyph
        {
            get
            {
                return firstGlyph;
            }
            set
            {
                firstGlyph = value;
            }
        }
        internal bool HasCsKerning
        {
            get
            {
                return hasCsKerning;
            }
            set
            {
                hasCsKerning = value;
            }
        }

        internal double[] CachedOffsets
        {
            get
            {
                return cachedOffsets;
            }
            set
            {
                cachedOffsets = value;
            }
        }
        #endregion


        /// <summary>
        /// True in Unicode mode
        /// </summary>
        internal bool Unicode
        {
            get
            {
                return unicode;
            }
            set
            {
                unicode = value;
            }
        }

        internal MivaFen.Rendering.Core.BoundingBox[] BoundingBox
        {
            get
            {
                return boundingBox;
            }
            set
            {
                boundingBox = value;
            }
        }

        /// <summary>
        /// Opcodes for the glyphs
        /// </summary>
        internal int[] OpCodes
        {
            get
            {
                return opCodes;
            }
            set
            {
                opCodes = value;
            }
        }

        /// <summary>
        /// Transforms the glyph coordinates according to the matrix.
        /// </summary>
        internal double[] TransformGlyphOffset(int glyphIndex, PdfMatrix transform, double[] tmp)
        {
            // The caller's tmp array is ignored and replaced by a copy, so the cached offsets are
            // never changed by the transform; glyphIndex is not used, and the whole cached array
            // is transformed each call.
            tmp = (double[])cachedOffsets.Clone();

            // Throws if CachedOffsets was never set, since the clone above needs a non-null array.
            transform.TransformPoints(tmp);

            return tmp;
        }

        /// <summary>
        /// Creates a font state instance for faster layout rendering.
        /// </summary>
        /// <param name="stream">Renderer input stream.</param>
        /// <param name="fontName">Font name.</param>
        /// <param name="cachedName">Cached font name.</param>
        /// <param name="style">Font style.</param>
        /// <param name="unicode">True in Unicode (OpenType-based) mode.</param>
        /// <returns>Instance of the created-font state.</returns>
        internal static DeviceList CreateInstance(Stream stream, 
            string fontName, string cachedName, 
            int style, bool unicode, 
            bool isTrueType, bool hasXpsKerning)
        {
            // Every other field keeps its default here: flags false, arrays null, until the caller
            // sets them.
            DeviceList state = new DeviceList();
          
            try
            {
              // Any exception while loading the font is swallowed, so the returned state may have
              // a null CachedFont; callers must check it before drawing.
              state.CachedFont = FormDesigner.ChangePath(stream, fontName, cachedName, style, isTrueType, hasXpsKerning);
            }

            catch
            {
            }

            // Unicode is set after the font attempt, so it is recorded even when loading the font
            // failed.
            state.Unicode = unicode;

            return state;
        }
    }
}
