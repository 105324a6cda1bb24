/*
 * Turns glyph outlines stored as compact byte command streams into path outlines.
 * BookmarkSerializer loads a DialogCollection for a font name and forwards encoding, name and code
 * lookups to it. For each glyph request it creates a TextFileProvider, which fetches the command
 * bytes, replays them onto the path and scales the result into unit space.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	class TextFileProvider
	{
	    private DialogCollection font;
	    
	    internal TextFileProvider(DialogCollection font)
        {
            this.font = font;
        }
        
        /// <summary>
        /// Returns an empty GlyphDefinition, without touching the path, for codes 256 and above or
        /// when there are no command bytes. Otherwise the path is prepared, filled from the
        /// commands, finished, scaled by 1/SearchPackage and added as the glyph's only outline;
        /// with SearchPackage 1000, a coordinate of 500 becomes 0.5.
        /// </summary>
        internal GlyphDefinition CloneDirectory(int code, ExtensibleGraphicPath path) 
        {
            GlyphDefinition glyph = new GlyphDefinition();
            if (code >= 256)
            {
                return glyph;
            }
            byte[] commands = this.font.GenerateToolbar(code);
            if (commands == null || commands.Length == 0)
            {
                return glyph;
            }
            path.ResolveActivity();
            ParseCommands(commands, path);
            path.FindPlugin();
            PdfMatrix scale = new PdfMatrix(1d/this.font.SearchPackage, 0, 0, 1d/this.font.SearchPackage, 0, 0);
            path.SelectTreeNode(scale);
            glyph.CloneDirectory.Add(path.Enable());
            return glyph; 
        }
		
		/// <summary>
		/// Each command is one byte followed by big-endian signed 16-bit operands: 'm' and 'l' take
		/// one point (5 bytes in all), 'c' takes three points (13 bytes) and 'h' takes none.
		/// Operands are rebuilt as 256*high+low cast to short, so bytes 0xFF,0x38 give 65336 and
		/// then -200.
		/// </summary>
		private void ParseCommands(byte[] commands, ExtensibleGraphicPath path)
        {
            int i = 0; 
            while (i < commands.Length)
            {
                switch(commands[i])
                {
                    case (byte)'m':
                        double x = (short)(256 * commands[i + 1] + commands[i + 2]);
                        double y = (short)(256 * commands[i + 3] + commands[i + 4]);
                        path.ExitActivity(x, y);
                        i += 5;
                        break;
                    case (byte)'l':
                        x = (short)(256 * commands[i + 1] + commands[i + 2]);
                        y = (short)(256 * commands[i + 3] + commands[i + 4]);
                        path.ListBuilder(x, y);
                        i += 5;
                        break;
                    case (byte)'c':
                        double points11, points12, points2x, points2y, points31, points32;
                        points11 = (short)(256 * commands[i + 1] + commands[i + 2]);
                        points12 = (short)(256 * commands[i + 3] + commands[i + 4]);
                        points2x = (short)(256 * commands[i + 5] + commands[i + 6]);
                        points2y = (short)(256 * commands[i + 7] + commands[i + 8]);
                        points31 = (short)(256 * commands[i + 9] + commands[i + 10]);
                        points32 = (short)(256 * commands[i + 11] + commands[i + 12]);
                        path.CleanSolution(points11, points12, points2x, points2y, points31, points32);
                        i += 13;
                        break;
                    case (byte)'h':
                        path.DisconnectFile();
                        i++;
                        break;
                }
            }
        }
		
	}
	
	
	class BookmarkSerializer : PluginResolver
	{
		private DialogCollection standardFont;
		
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReplaceOptions
		{
			get
			{
				return standardFont.ReplaceOptions;
			}
		}
		
		/// <summary>
		/// Every call replaces the wrapped DialogCollection, so later glyph lookups use the most
		/// recently loaded font. One specific name is redirected to a different resolved name
		/// before loading.
		/// </summary>
		internal void ResolveAssistant(string fontName)
        {
            standardFont = new DialogCollection();
            if (fontName == PaneStack.CloneDirectory(42998))
            {
                standardFont.ResolveAssistant(PaneStack.CloneDirectory(43029));
            }
            else
            {
                standardFont.ResolveAssistant(fontName);
            }
            // After loading, the name table is reset to 256 null entries, one for each single-byte
            // code.
            standardFont.GenerateEditor = new string[256];
            // childFont receives SearchPackage, the same divisor that TextFileProvider scales
            // outlines by.
            childFont = standardFont.SearchPackage;
            parentFilter = standardFont.DisposeStore;
        }
        
        internal TextFileEventArgs QuoteBitmap()
        {
            return null;
        }
        
        internal FormFactory DeployClient
        {
            get
            {
                return FormFactory.firstNode;
            }
        }
		
		internal override string[] GenerateEditor
		{ 
            get
            {
                return standardFont.GenerateEditor;
            }
            set
            {
                standardFont.GenerateEditor = value;
            }
        }
        
        internal override int ConnectDrive(string glyphName)
        {
            return standardFont.ConnectDrive(glyphName);
        }
		
		internal override int DetachView(int code)
        {
            return standardFont.DetachView(code);
        }
		
		/// <summary>
		/// size is not used. A new TextFileProvider is built for each glyph around the current
		/// font, so ResolveAssistant must have run first.
		/// </summary>
		protected override GlyphDefinition ClearReference(int code, double size, ExtensibleGraphicPath path)
        {
            TextFileProvider glyphDefinition = new TextFileProvider(standardFont);
            return glyphDefinition.CloneDirectory(code, path);
        }
        
	}
}
