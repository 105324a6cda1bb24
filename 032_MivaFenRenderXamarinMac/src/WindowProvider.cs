/*
 * Adapts a GroupTree font to the RegistryHelper members: encodings, glyph names, name lookups and
 * code lookups are forwarded to it, and each glyph outline is built by a new ToolbarDesigner.
 * CleanSymbol must run first, because it creates the font that every other member reads.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowProvider : RegistryHelper
	{
		GroupTree font;

		public WindowProvider() : base()
		{
		}

		internal override OtfEncodingRecordTable[] DetachProject
		{
			get { return font.DetachProject; }
		}

		internal override string[] RemoveDialog
		{
			get { return font.RemoveDialog; }
			set { font.RemoveDialog = value; }
		}

		internal void CleanSymbol(string fontName)
		{
			font = new GroupTree();
			// One stored font name is replaced by another stored name before loading; all other
			// names load as given.
			if (fontName == DatabaseSet.AttachAction(44615))
			{
				font.CleanSymbol(DatabaseSet.AttachAction(44646));
			}
			else
			{
				font.CleanSymbol(fontName);
			}

			// Gives the font 256 glyph-name slots, all null at first.
			font.RemoveDialog = new string[1 << 8];
			activeKeywords = font.AttachDockingPane;
			lineSet = font.SaveSymbol;
		}

		internal PageInvoker AddSolution()
		{
			return null;
		}

		internal RegistryInfo SelectIcon
		{
			get { return RegistryInfo.uriLength; }
		}

		internal override int SplitToolbox(string name)
		{
			return font.SplitToolbox(name);
		}

		internal override int DisableProcess(int code)
		{
			return font.DisableProcess(code);
		}

		protected override GlyphDefinition ConnectNode(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			ToolbarDesigner g = new ToolbarDesigner(font);
			return g.AttachAction(glyphIndex, path);
		}
	}
}
