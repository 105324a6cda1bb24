/*
 * Serves font data to the rendering base class from an XmlFileOptions instance that SearchToolbox
 * creates, so SearchToolbox has to run before any lookup or glyph request. Encoding tables, glyph
 * names and character or name-to-glyph lookups are passed straight to that instance. Glyph
 * outlines are built on each request by a fresh NetworkEditor sharing it.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Xamarin.Android
{
	internal class XmlFileList : PathSite
	{
		private XmlFileOptions fontOptions;

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DisconnectClient
		{
			get
			{
				return this.fontOptions.DisconnectClient;
			}
		}

		internal override string[] UnregisterDatabase
		{
			get
			{
				return this.fontOptions.UnregisterDatabase;
			}
			set
			{
				this.fontOptions.UnregisterDatabase = value;
			}
		}

		internal void SearchToolbox(string fontName)
		{
			this.fontOptions = new XmlFileOptions();
			// One specific requested name loads a different stored font name instead.
			if (fontName == MenuItemOptions.ShowDomain(44615))
			{
				this.fontOptions.SearchToolbox(MenuItemOptions.ShowDomain(44646));
			}
			else
			{
				this.fontOptions.SearchToolbox(fontName);
			}
			// Gives the name table 256 null slots, the same count as the glyph indices
			// NetworkEditor accepts.
			this.fontOptions.UnregisterDatabase = new string[0x100];
			base.propStoreCollection = this.fontOptions.SaveDeployment;
			base.managerPosition = this.fontOptions.AllocateView;
		}

		internal ToolboxSettings PrintView()
		{
			return null;
		}

		internal ProjectEventArgs LoadImage
		{
			get
			{
				return ProjectEventArgs.currentHandler;
			}
		}

		internal override int CleanDisk(string glyphName)
		{
			return this.fontOptions.CleanDisk(glyphName);
		}

		internal override int PrintPage(int charCode)
		{
			return this.fontOptions.PrintPage(charCode);
		}

		protected override GlyphDefinition UpdateMethod(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			NetworkEditor networkEditor = new NetworkEditor(this.fontOptions);
			return networkEditor.ShowDomain(glyphIndex, path);
		}
	}
}
