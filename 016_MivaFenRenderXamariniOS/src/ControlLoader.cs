/*
 * Wraps a BookmarkToken font program and serves font data and glyph outlines from it.
 * PublishOutline creates and loads the program, allocates a 256-entry RemoveImage array and copies
 * two of its values into inherited fields. The overridden lookups forward to that program, and
 * HideMemory builds each outline with a new PageSettings over it. PublishOutline must therefore
 * run before any of them.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ControlLoader : PluginInvoker
	{
		private BookmarkToken fontProgram;
		internal override OtfEncodingRecordTable[] HideMenu
		{
			get
			{
				return fontProgram.HideMenu;
			}
		}

		internal override string[] RemoveImage
		{
			get
			{
				return fontProgram.RemoveImage;
			}
			set
			{
				fontProgram.RemoveImage = value;
			}
		}

		internal void PublishOutline(string fontName)
		{
			fontProgram = new BookmarkToken();
			// One specific font name is replaced by a different one before loading; any other name
			// is loaded as given.
			if (fontName == PageSerializer.UpdateCommand(44615))
			{
				fontProgram.PublishOutline(PageSerializer.UpdateCommand(44646));
			}
			else
			{
				fontProgram.PublishOutline(fontName);
			}
			// 256 slots match the character codes PageSettings accepts, since codes of 256 or more
			// yield empty glyphs.
			fontProgram.RemoveImage = new string[256];
			generatorCollection = fontProgram.ToggleActivity;
			keywordsInitialized = fontProgram.FindPlugin;
		}

		internal DomainEditor OrderMemory()
		{
			return null;
		}

		internal IconType BatchBuildSymbol
		{
			get
			{
				return IconType.sessionEnabled;
			}
		}

		internal override int DisconnectTreeNode(string name)
		{
			return fontProgram.DisconnectTreeNode(name);
		}

		internal override int TestFile(int code)
		{
			return fontProgram.TestFile(code);
		}

		protected override GlyphDefinition HideMemory(int charCode, double fontSize, ExtensibleGraphicPath path)
		{
			// fontSize is not passed to the builder, so the outline stays the same at any size.
			PageSettings glyphBuilder = new PageSettings(fontProgram);
			return glyphBuilder.UpdateCommand(charCode, path);
		}
	}
}
