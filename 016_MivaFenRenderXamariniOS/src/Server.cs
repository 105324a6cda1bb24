using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents OpenType font program loader.
    /// </summary>
    internal class Server : OptionsLoader
    {
        /// <summary>
        /// Represents OpenType font program.
        /// </summary>
        private FunctionProvider fontProgram;

        /// <summary>
        /// Initializes new instance of OpenType font program loader.
        /// </summary>
        public Server()
        {
        }


        /// <summary>
        /// Gets encoding records.
        /// </summary>
        internal override OtfEncodingRecordTable[] RemoveDevice
        {
            get
            {
                return fontProgram.RemoveDevice;
            }
        }

        /// <summary>
        /// Gets or sets array of full glyph names.
        /// </summary>
        internal override string[] GenerateWindow
        {
            get
            {
                return fontProgram.GenerateWindow;
            }
            set
            {
                fontProgram.GenerateWindow = value;
            }
        }

        /// <summary>
        /// Loads OpenType font program.
        /// </summary>
        /// <param name="fontName">Name of the font program to load.</param>
        internal void EditCommand(string fontName)
        {
            // A fresh program object is created on every load, so state from a previously loaded
            // font never carries over.
            fontProgram = new FunctionProvider();

            // "None" is not a loadable font name; it falls back to the "WMT" program instead.
            if (fontName == "None")
            {
                fontProgram.EditCommand("WMT");
            }
            else
            {
                fontProgram.EditCommand(fontName);
            }

            // The glyph name table starts as 256 null entries, one per single-byte code, and is
            // filled in later through GenerateWindow.
            fontProgram.GenerateWindow = new string[256];

            // Metrics are copied from the program only after it is loaded, so they reflect the
            // font just chosen.
            parentName = fontProgram.TogglePackage;
            nameEnabled = fontProgram.HideTeltanex;
        }

        /// <summary>
        /// Gets OpenType CFF font program.
        /// </summary>
        /// <returns>OpenType CFF font program.</returns>
        internal NodeEditor HideFile()
        {
            return null;
        }

        /// <summary>
        /// Gets how to map symbols.
        /// </summary>
        internal MemoryOptions ListPartition
        {
            get
            {
                return MemoryOptions.urlDisposed;
            }
        }

        internal override int GenerateSelection(string glyphName)
        {
            return fontProgram.GenerateSelection(glyphName);
        }

        internal override int RebuildControl(int code)
        {
            return fontProgram.RebuildControl(code);
        }

        /// <summary>
        /// A new VectorQueue is built for every glyph, so nothing from one outline carries over to
        /// the next.
        /// </summary>
        protected override GlyphDefinition DisconnectComponent(int glyphIndex, double scale, ExtensibleGraphicPath path)
        {
            VectorQueue b = new VectorQueue(fontProgram);
            return b.TestLine(glyphIndex, path);
        }
    }
}
